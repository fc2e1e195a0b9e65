using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A list of slots cloned from a template. item is the slot template (only cloned, never shown by
// the grid); slots go under content, or under the grid's own transform when content is not set.
public class UIScrollGrid : MonoBehaviour
{
    public GameObject item;
    public Transform content;
    List<GameObject> slots = new List<GameObject>();

    // Shows count slots named by their index ("0", "1", ...), hides the rest and fills each with
    // onItem. reset scrolls a ScrollRect on this object back to its top/left.
    public void TabShow(bool reset, int count, Action<GameObject, int> onItem)
    {
        Transform parent = content != null ? content : transform;
        while (slots.Count < count)
        {
            slots.Add(Instantiate(item, parent));
        }
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].name = i.ToString();
            slots[i].SetActive(i < count);
        }
        if (reset)
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            if (scrollRect != null) scrollRect.normalizedPosition = new Vector2(0, 1);
        }
        for (int i = 0; i < count; i++)
        {
            onItem(slots[i], i);
        }
    }
}
