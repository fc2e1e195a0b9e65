using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;

// A vertical grid list in a ScrollRect that keeps a few item copies and re-uses them while
// scrolling. Kept row r shows the data row that is r modulo the kept rows inside the visible
// window, so scrolling by one row moves one row of copies.
public class InfinityGridLayoutGroup : MonoBehaviour
{
    // Called with (data index from 0, child transform) whenever a kept child shows a new index.
    public LuaFunction updateChildrenCallback;

    int amount;
    int columns = 1;
    ScrollRect scrollRect;
    RectTransform content;
    Vector2 cell;
    Vector2 origin;
    List<RectTransform> children = new List<RectTransform>();
    List<int> shown = new List<int>();

    // itemCount is rounded up to whole rows; item is only cloned, cell size is its sizeDelta and
    // its anchoredPosition is where the first cell sits.
    public void SetGroupInfo(int amount, int columns, int itemCount, ScrollRect scrollRect, Transform content, Transform item)
    {
        this.amount = amount;
        this.columns = columns;
        this.content = (RectTransform)content;
        RectTransform template = (RectTransform)item;
        cell = template.sizeDelta;
        origin = template.anchoredPosition;
        foreach (RectTransform child in children) Destroy(child.gameObject);
        children.Clear();
        shown.Clear();
        int count = (itemCount + columns - 1) / columns * columns;
        for (int i = 0; i < count; i++)
        {
            RectTransform child = (RectTransform)Instantiate(item, content);
            child.name = i.ToString();
            children.Add(child);
            shown.Add(-1);
        }
        if (this.scrollRect != null) this.scrollRect.onValueChanged.RemoveListener(OnScroll);
        this.scrollRect = scrollRect;
        scrollRect.onValueChanged.AddListener(OnScroll);
        SetAmount(amount);
    }

    public void SetAmount(int amount)
    {
        this.amount = amount;
        int rows = (amount + columns - 1) / columns;
        content.sizeDelta = new Vector2(content.sizeDelta.x, rows * cell.y);
        UpdateChildren(true);
    }

    public void addLuaCallback(LuaFunction luafunc)
    {
        updateChildrenCallback = luafunc;
    }

    // Back to the first row at the top, every child shown again.
    public void RestPosition()
    {
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0);
        UpdateChildren(true);
    }

    void OnScroll(Vector2 value)
    {
        UpdateChildren(false);
    }

    // all: report every child, even one whose index did not change.
    void UpdateChildren(bool all)
    {
        int keptRows = children.Count / columns;
        if (keptRows == 0) return;
        int rows = (amount + columns - 1) / columns;
        int first = cell.y > 0 ? (int)Math.Floor(content.anchoredPosition.y / cell.y) : 0;
        first = Math.Clamp(first, 0, Math.Max(0, rows - keptRows));
        for (int i = 0; i < children.Count; i++)
        {
            int r = i / columns, c = i % columns;
            int row = first + ((r - first) % keptRows + keptRows) % keptRows;
            int index = row * columns + c;
            RectTransform child = children[i];
            child.anchoredPosition = origin + new Vector2(c * cell.x, -row * cell.y);
            child.gameObject.SetActive(index < amount);
            if (index < amount && (all || shown[i] != index) && updateChildrenCallback != null)
            {
                updateChildrenCallback.Call(index, child);
            }
            shown[i] = index;
        }
    }
}
