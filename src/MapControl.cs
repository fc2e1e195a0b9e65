/*
 * Base component for a map prefab: it holds type, level and index numbers, a new Guid per
 * instance, the background pieces and floor references, and state fields hidden from the
 * Inspector. GetMapBGInfo and GetBGInfoListCount read BGInfoList.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;


public class MapControl : MonoBehaviour
{
    [HideInInspector]
    public Guid GUID = Guid.NewGuid();

    [HideInInspector]
    public int mapType = 1;

    [HideInInspector]
    public int mapLevel = 1;

    [HideInInspector]
    public int mapIndex = 1;


    public List<MapBGInfo> BGInfoList;
    public RectTransform FirstFloor;
    public RectTransform EndFloor;

    [HideInInspector]
    public Rect CherkRect;
    [HideInInspector]
    public float FollowX;
    [HideInInspector]
    public float FollowY;

    private List<BoxCollider> ColliderList;

    [HideInInspector]
    public List<RectTransform> BlankList;

    [HideInInspector]
    public List<RectTransform> HorizontalList;

    [HideInInspector]
    public Vector3 EndInPos;

    // Use this for initialization
    protected void Start()
    {
    }

    /// <summary>
    /// iIndex must be from 0 to GetBGInfoListCount() - 1; List indexing throws otherwise.
    /// </summary>
    public MapBGInfo GetMapBGInfo(int iIndex)
    {
        return BGInfoList[iIndex];
    }

    public int GetBGInfoListCount()
    {
        return BGInfoList.Count;
    }
}
