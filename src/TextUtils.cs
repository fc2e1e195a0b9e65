/*
 * On enable, passes the Text and strkey to the Lua function SetString in TextUtils. CreateNewLink
 * underlines a Text with a thin Image child named Link, placed from its alignment and pivot and
 * matched to its colour, Outline and Shadow; CreateLink turns a child Text into a row of
 * underscores about as wide as the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using LuaInterface;
using LuaFramework;

public class TextUtils : MonoBehaviour
{
    public string strkey;
    void OnEnable()
    {
        Text text = (Text)transform.GetComponent(typeof(Text));
        LuaFramework.Util.CallMethod("TextUtils", "SetString", new object[] { text, strkey });
    }
    static Font defaultFont = null;
    /// <summary>
    /// The static cache is shared by all instances; with no Arial loaded, each call searches again.
    /// </summary>
    private Font FindDefaultFont()
    {
        if (defaultFont != null)
            return defaultFont;

        foreach (UnityEngine.Object res in Resources.FindObjectsOfTypeAll(typeof(Font)))
        {
            if (res.name == "Arial")
            {
                defaultFont = res as Font;
                break;
            }
        }
        return defaultFont;
    }

    public bool bUnderline; //是否要下面下划线
    public void CreateNewLink(Text text)
    {
        if (text == null)
            return;

        RectTransform rt = text.GetComponent<RectTransform>();
        Vector2 anchorPos = Text.GetTextAnchorPivot(text.alignment);
        Vector2 size = rt.sizeDelta;
        ContentSizeFitter contentSizeFitter = text.GetComponent<ContentSizeFitter>();
        // With a ContentSizeFitter the rect fits the text, so its pivot and preferred size replace
        // the alignment anchor and sizeDelta.
        if (contentSizeFitter)
        {
            anchorPos = rt.pivot;
            size = new Vector2(text.preferredWidth, text.preferredHeight);
        }
        float x = 0f;
        // x is the underline centre relative to the rect centre: left aligned, 200 wide, text 80
        // wide gives -100 + 40 = -60.
        if (anchorPos.x == 0f)// 0 左
        {
            x = -size.x / 2f + text.preferredWidth * 0.5f;
        }
        else if (anchorPos.x == 0.5f)// 0.5 中
        {
            x = 0f;
        }
        else// 1 右
        {
            x = size.x / 2f - text.preferredWidth * 0.5f;
        }

        // localPosition is measured from the parent's pivot, so this shifts from rect centre to
        // pivot; a pivot x of 0 on a 200-wide rect adds 100.
        if (contentSizeFitter == false)
        {
            x += rt.sizeDelta.x * (0.5f - rt.pivot.x);
        }
        else
        {
            x += rt.sizeDelta.x * (0.5f - rt.pivot.x);
        }
        // The line sits half a font size below the pivot: font size 30 puts its centre at -15 - 1
        // = -16 for the 2-pixel height.
        float y = text.resizeTextForBestFit ? -text.resizeTextMaxSize * 0.5f : -text.fontSize * 0.5f;

        Image underline = null;
        Transform underlineTrans = text.transform.Find("Link");
        if (underlineTrans == null)
        {
            GameObject obj = new GameObject("Link");
            obj.transform.SetParent(text.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
            underline = obj.AddComponent<Image>();
            underlineTrans = underline.transform;
        }
        else
        {
            underline = underlineTrans.GetComponent<Image>();
        }

        underline.color = text.color;
        float height = 2f;
        underline.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(text.preferredWidth, height);
        underline.transform.localPosition = new Vector3(x, y - height * 0.5f, 0f);

        Outline outline = text.gameObject.GetComponent<Outline>();
        if (outline != null)
        {
            Outline outline2 = underline.gameObject.GetComponent<Outline>();
            if (outline2 == null)
            {
                outline2 = underline.gameObject.AddComponent<Outline>();
            }
            outline2.effectColor = outline.effectColor;
        }

        // Outline derives from Shadow, so this can find an Outline, and on the underline it may
        // return the Outline added just above.
        Shadow shadow = text.gameObject.GetComponent<Shadow>();
        if (shadow != null)
        {
            Shadow shadow2 = underline.gameObject.GetComponent<Shadow>();
            if (shadow2 == null)
            {
                shadow2 = underline.gameObject.AddComponent<Shadow>();
            }
            shadow2.effectColor = shadow.effectColor;
        }
    }

    public void CreateLink(Text text)
    {
        if (text == null)
        {
            return;
        }

        // Requires a child named Text holding a Text; it is renamed Underline, so another call
        // needs a new child named Text.
        Text shrinkText = text.transform.Find("Text").GetComponent<Text>();
        shrinkText.name = "Underline";
        shrinkText.transform.SetParent(text.transform);
        RectTransform rect = shrinkText.rectTransform;
        rect.anchoredPosition3D = Vector3.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.anchorMin = Vector2.zero;

        shrinkText.text = "_";
        float lineLen = shrinkText.preferredWidth;
        float letterLen = text.preferredWidth;
        // Enough underscores to match the width, e.g. text 100 wide and one underscore 10 wide
        // gives 10; the loop starts at 1 since one is already set.
        int repeat = (int)Mathf.Round(letterLen / lineLen);
        for (int i = 1; i < repeat; i++)
        {
            shrinkText.text += "_";
        }
    }
}
