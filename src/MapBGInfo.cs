/*
 * Serializable so Unity stores the unit position and direction vectors.
 */
using UnityEngine;
[System.Serializable]
public struct MapBGInfo
{
    public Vector2 unitPos;
    public Vector2 dir_accmt;//方向与重力加速度合速度
}
