/*
 * Draws the map grid as scene-view gizmos, also in edit mode: NumOfRow+1 horizontal and NumOfCol+1
 * vertical lines from this object's position, each offset being MapConfig cell spacing scaled by
 * 0.01. Start stores the instance in M_Instance.
 */
using UnityEngine;

/// <summary>
/// 地图场景编辑器
/// </summary>
[ExecuteInEditMode]
public class EditorMapBG : MonoBehaviour {

    public static EditorMapBG M_Instance;


    void Start()
    {
        M_Instance = this;
    }

    void OnDrawGizmos()
    {
        Vector3 startpos = this.transform.position;
        for (int i = 0; i <= MapConfig.NumOfRow; i++)
        {
            Gizmos.DrawLine(startpos + new Vector3(0, MapConfig.CellSpaceY * i, 0) * 0.01f, startpos + new Vector3(MapConfig.NumOfCol * MapConfig.CellSpaceX, MapConfig.CellSpaceY * i, 0) * 0.01f);
        }
        for (int i = 0; i <= MapConfig.NumOfCol; i++)
        {
            Gizmos.DrawLine(startpos + new Vector3(MapConfig.CellSpaceX * i, 0, 0) * 0.01f, startpos + new Vector3(MapConfig.CellSpaceX * i, MapConfig.NumOfRow * MapConfig.CellSpaceY, 0) * 0.01f);
        }
    }
	

	
}
