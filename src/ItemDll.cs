/*
 * SpriteOutline pushes outline shader properties onto its SpriteRenderer every frame and clears
 * them when disabled. StaticDataManger is a stateless toolbox apart from a lazily seeded random
 * generator. It XOR-masks ints and scaled floats, splits bracketed list text, saves and loads
 * whole text files, and opens a Windows file dialog through WindowDll. It also tests rectangle
 * overlap or containment and computes frustum sizes and parabola points.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// ExecuteInEditMode makes the outline show in the editor too; OnEnable caches the renderer before
/// UpdateOutline uses it.
/// </summary>
[ExecuteInEditMode]
public class SpriteOutline : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public Color color = Color.white;
    void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateOutline(true);
    }

    void OnDisable()
    {
        UpdateOutline(false);
    }

    void Update()
    {
        UpdateOutline(true);
    }

    /// <summary>
    /// Reads the renderer's current block first so other per-renderer properties survive, then sets
    /// the flag and color without creating a material instance.
    /// </summary>
    void UpdateOutline(bool outline)
    {
        MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        spriteRenderer.GetPropertyBlock(mpb);
        mpb.SetFloat("_Outline", outline ? 1f : 0);
        mpb.SetColor("_OutlineColor", color);
        spriteRenderer.SetPropertyBlock(mpb);
    }
}
public class StaticDataManger
{

    static System.Random random;

    static int EnCodeKey = 154096856;
    static int fEnCodeKey = 169310;
    /// <summary>
    /// Four bytes from the crypto RNG become the seed, so each run gets a different sequence.
    /// </summary>
    private static int GetRandomSeed()
    {
        byte[] bytes = new byte[4];
        System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }
    /// <summary>
    /// Min is inclusive and max exclusive: (0,3) yields 0, 1 or 2.
    /// </summary>
    public static int getRandomNum(int min, int max)//(m,n) 左闭右开
    {
        if (random == null)
        {
            random = new System.Random(GetRandomSeed());
        }
        return random.Next(min, max);
    }

    /// <summary>
    /// Scales by 1000, truncates toward zero, then XORs: 1.2345 becomes 1234 before masking, so
    /// digits past the third decimal are lost.
    /// </summary>
    public static float EnFloatValue(float value)
    {
        float val = value * 1000;
        int c = ((int)val) ^ fEnCodeKey;
        return c;
    }

    /// <summary>
    /// XORing again restores the scaled int; a stored 0 gives c == fEnCodeKey and decodes to 0. For
    /// example, EnFloatValue(1.5) decodes back to 1500 / 1000 = 1.5.
    /// </summary>
    public static float DesFloatValue(float value)
    {
        int c = ((int)value) ^ fEnCodeKey;
        if (c == fEnCodeKey)
        {
            return 0;
        }
        float val = c / 1000f;
        return val;
    }
    //加密
    public static int EnValue(int value)
    {
        // XOR with the same key is its own inverse, so DesValue undoes this.
        return value ^ EnCodeKey;
    }
    //解密
    public static int DesValue(int value)
    {
        int c = value ^ EnCodeKey;
        // An input of 0 decodes to 0 rather than to EnCodeKey.
        if (c == EnCodeKey)
        {
            return 0;
        }
        return c;
    }
    //检验
    private static int CheckValue(int mmValue, int needValue)
    {
        int checkValue = mmValue ^ needValue;
        return checkValue;
    }

    //字符串分割
    public static List<string> splitByStr(string orgString, string splitStr)
    {

        // Strips backslashes, quotes and brackets, then swaps every splitStr for U+FFFF so a
        // multi-character separator can be split on one char; ["a","b"] with "," gives a and b.
        StringBuilder sb = new StringBuilder(orgString);
        string[] replaceStrs = new string[] { @"\", "\"", "[", "]" };//字符串中会有不用到的字符，先去掉
        for (int i = 0; i < replaceStrs.Length; i++)
        {
            sb.Replace(replaceStrs[i], string.Empty);//先去掉不用的字符，后续分割
        }
        //根据Str替换成新的分隔符
        sb.Replace(splitStr, System.Convert.ToChar(0xFFFF) + string.Empty);
        //字符串为空的话
        string str = sb.ToString();
        // Text "null", or text left empty after stripping (such as "[]"), gives an empty list.
        if (str.Equals("null") || sb.Length == 0)
        {
            return new List<string>();
        }
        //根据新的分隔符进行分割并转换为列表
        List<string> result = new List<string>(str.Split(char.Parse(System.Convert.ToChar(0xFFFF) + string.Empty)));
        return result;
    }
    //保存读取资源

    public static void SaveStrDataToFile(string path, string WriteData)
    {
        FileStream fs;
        // Both branches create or truncate, so old content is always replaced; the writer is
        // closed before the stream so it flushes.
        if (!File.Exists(path))
        {
            fs = File.Create(path);
        }
        else
        {
            fs = new FileStream(path, FileMode.Create);
        }
        StreamWriter sw = new StreamWriter(fs);
        sw.Write(WriteData);
        sw.Close();
        fs.Close();
    }
    public static string ReadDataWithStrData(string path)
    {
        // FileMode.Open throws when the file is missing.
        FileStream fs = new FileStream(path, FileMode.Open);
        StreamReader sr = new StreamReader(fs);
        string value = sr.ReadToEnd();
        sr.Close();
        fs.Close();
        return value;

    }

    /// <summary>
    /// Windows-only dialog; the 256-char buffer caps the returned path length.
    /// </summary>
    public static void OpenSystemFile(Action<string> calledBack)
    {
        OpenFileName open_file = new OpenFileName();

        open_file.structSize = Marshal.SizeOf(open_file);
        open_file.filter = "All Files\0*.*\0\0";
        open_file.file = new string(new char[256]);
        open_file.maxFile = open_file.file.Length;
        open_file.fileTitle = new string(new char[64]);
        open_file.maxFileTitle = open_file.fileTitle.Length;
        open_file.initialDir = Application.dataPath + "/EditorMapData/";//默认路径 
        open_file.title = "Open Project";
        open_file.defExt = "JPG";
        //OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST|OFN_NOCHANGEDIR
        open_file.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x0008;

        // The call returns false on cancel, so calledBack only runs for a chosen file.
        if (WindowDll.GetOpenFileName(open_file))
        {
            UnityEngine.Debug.Log(string.Format("Selected file with full path: {0}", open_file.file));
            calledBack(open_file.file);
        }
    }

    //结果true为 r1Rt与r2Rt重叠 ；false为 r1Rt与r2Rt不重叠
    public static bool isRectOverlap(RectTransform r1, RectTransform r2)
    {
        // Treats anchoredPosition3D as the centre and sizeDelta as the full size; touching edges
        // count as overlap: centres 0 and 10 with widths 10 meet at 5.
        return !(r1.anchoredPosition3D.x - (r1.sizeDelta.x / 2) > r2.anchoredPosition3D.x + (r2.sizeDelta.x / 2) || r1.anchoredPosition3D.y - r1.sizeDelta.y / 2 > r2.anchoredPosition3D.y + (r2.sizeDelta.y / 2) || r2.anchoredPosition3D.x - r2.sizeDelta.x / 2 > r1.anchoredPosition3D.x + r1.sizeDelta.x / 2 || r2.anchoredPosition3D.y - r2.sizeDelta.y / 2 > r1.anchoredPosition3D.y + r1.sizeDelta.y / 2);
    }

    //结果true为r1重叠 ；false为不重叠
    public static bool isRectOverlap(Rect r1, Rect r2)
    {
        // Reads x and y as the centre here, while isRectContainRect uses Rect's min/max edges.
        return !(r1.x - (r1.size.x / 2) > r2.x + (r2.size.x / 2) || r1.y - r1.size.y / 2 > r2.y + (r2.size.y / 2) || r2.x - r2.size.x / 2 > r1.x + r1.size.x / 2 || r2.y - r2.size.y / 2 > r1.y + r1.size.y / 2);
    }
    //是否Rect1包含Rect2
    public static bool isRectContainRect(Rect r1, Rect r2)
    {
        // Equal edges count as contained, so a rect contains itself.
        if (r1.xMin <= r2.xMin && r1.xMax >= r2.xMax && r1.yMin <= r2.yMin && r1.yMax >= r2.yMax)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    //用透视相机的话，得到在相机中距离absY y的相机画面宽和高
    public static Vector2 get3DWinSize(Camera theCamera, float distance)
    {
        // Unity's fieldOfView is vertical: 60 degrees at distance 10 gives a height of about
        // 11.55, and the width is that times aspect.
        float halfFOV = theCamera.fieldOfView * 0.5f * Mathf.Deg2Rad;

        float halfHeight = distance * Mathf.Tan(halfFOV);
        float halfWidth = halfHeight * theCamera.aspect;
        return new Vector2(halfWidth * 2, halfHeight * 2);

    }
    //topPos默认为左上角为原点
    public static float getBeiserPosY(Vector3 topPos, float lineX)
    {
        // Parabola with vertex topPos passing through the origin; top (2,4) at x = 1 gives 3;
        // topPos.x must be nonzero.
        float y = -topPos.y / (topPos.x * topPos.x) * (lineX - topPos.x) * (lineX - topPos.x) + topPos.y;
        return y;
    }
    public static float getBeiserPosX(Vector3 topPos, float lineY, int dir)
    {
        // Inverse of getBeiserPosY: dir (±1) picks the side of the vertex; top (2,4), y = 3, dir
        // -1 gives x = 1.
        float x = dir * Mathf.Pow(((lineY - topPos.y) / (-topPos.y / (topPos.x * topPos.x))), 0.5f) + topPos.x;

        return x;
    }
}
