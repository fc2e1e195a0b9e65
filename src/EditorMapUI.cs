/*
 * A uGUI map painter. The item grid shows a preview of each AllItems prefab, clicking one selects
 * it, and holding the left mouse over the map places that prefab in the clicked cell. MapData
 * mirrors the placed cells, and the children of this transform are the placed models, named
 * Model_col_row so a cell's model can be found again. Save writes MapData as comma-separated
 * pairs, Read rebuilds both the children and MapData from such a file, and New clears both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class EditorMapUI : MonoBehaviour {

    public UIButton SaveDataBtn;
    public UIButton ReadDataBtn;
    public UIButton ClearDataBtn;
    public UIButton NewDataBtn;

    public Text Path_text;

    public GameObject[] AllItems;
    public UIScrollGrid AllItems_Grid;

    public GameObject Select_Obj;

    /// <summary>
    /// Index into AllItems of the selected item; -1 means nothing is selected, and painting then
    /// only removes the model in the cell.
    /// </summary>
    private int SelectItemIndex = -1;
    /// <summary>
    /// Key is row * NumOfCol + col, value the AllItems index, or -1 for a cell that was erased.
    /// </summary>
    Dictionary<int, int> MapData = new Dictionary<int, int>();
    /// <summary>
    /// File of the last load or save; while null, Save makes a new file named with the current
    /// time.
    /// </summary>
    string Path_Str = null;

    // Use this for initialization
    void Start()
    {
        AllItems_Grid.TabShow(true, AllItems.Length, (GameObject go, int realIndex) =>
        {
            // Removes the preview left under Data before adding the one for realIndex, so a cell
            // shows one prefab.
            Transform Data = go.transform.Find("Data");
            if (Data.childCount > 0)
            {
                Transform c = Data.GetChild(0);
                if (c != null)
                {
                    DestroyImmediate(c.gameObject);
                }
            }
            GameObject obj = Instantiate(AllItems[realIndex], Data);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;

            UIButton uibtn = go.GetComponent<UIButton>();
            uibtn.onClick = (GameObject btn) =>
            {
                // The grid cell's object name must parse as an integer, and it is used as the
                // AllItems index.
                SelectItemIndex = int.Parse(go.name);
                Select_Obj.transform.SetParent(go.transform);
                Select_Obj.SetActive(true);
                Select_Obj.transform.localPosition = Vector3.zero;
                Select_Obj.transform.localScale = Vector3.one;
            };
        });

        SaveDataBtn.onClick = (GameObject go) =>
        {
            string dataStr = string.Empty;
            foreach (int key in MapData.Keys)
            {
                // Erased cells (-1) are skipped, so {3:1, 60:-1, 61:0} saves as "3,1,61,0" once
                // the trailing comma is cut; if nothing is left, no file is written.
                if (MapData[key] >= 0)
                {
                    dataStr += key + "," + MapData[key] + ",";
                }
            }
            if (dataStr.Length > 0)
            {
                string Date = System.DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
                var path = Application.dataPath + "/EditorMapData/Map-" + Date + ".txt";
                if (Path_Str != null)
                {
                    path = Path_Str;
                }
                StaticDataManger.SaveStrDataToFile(path, dataStr.Substring(0, dataStr.Length - 1));
                Path_text.text = "当前目录:" + path;
				Path_Str = path;
            }
        };

        ReadDataBtn.onClick = (GameObject go) =>
        {
            StaticDataManger.OpenSystemFile((path) =>
            {
                // Clears the current map first, so the file's pairs replace it rather than merge;
                // with NumOfCol 50 the pair "61,0" becomes col 11, row 1, placed at (1092.5,
                // 142.5) as Model_11_1.
                ClearMapDataAndUI();
                string dataStr = StaticDataManger.ReadDataWithStrData(path);
                List<string> modelStrList = StaticDataManger.splitByStr(dataStr, ",");
                for (int i = 0; i < modelStrList.Count; i += 2)
                {
                    int mapIndex = int.Parse(modelStrList[i]);
                    int itemIndex = int.Parse(modelStrList[i + 1]);
                    MapData[mapIndex] = itemIndex;
                    GameObject go1 = Instantiate(AllItems[itemIndex], this.transform);
                    go1.transform.localScale = Vector3.one;
                    Vector2 pos = MapConfig.getUnitPosByIndex(mapIndex);
                    go1.transform.localPosition = MapConfig.getWorldPos(pos);
                    go1.name = "Model_" + (int)pos.x + "_" + (int)pos.y;
                }
                Path_text.text = "当前目录:" + path;
				Path_Str = path;
            });
        };

        // Only deselects; clicks on the map afterwards erase cells instead of painting.
        ClearDataBtn.onClick = (GameObject go) =>
        {
            SelectItemIndex = -1;
            Select_Obj.SetActive(false);
        };

        NewDataBtn.onClick = (GameObject go) =>
        {
            ClearMapDataAndUI();
        };

        Path_text.text = "当前目录:无";
    }

    private void ClearMapDataAndUI()
    {
        Path_text.text = "当前目录:无";
		Path_Str = null;
        // DestroyImmediate is needed here: with a deferred Destroy childCount would not drop and
        // the loop would not end.
        while (this.transform.childCount > 0)
        {
            DestroyImmediate(this.transform.GetChild(0).gameObject);
        }
        MapData.Clear();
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

    /// <summary>
    /// Time of the last paint; Update paints at most once every 0.05 s while the button is held.
    /// </summary>
    float keydownTimes;
    // Update is called once per frame
    void Update()
    {
        float NowTime = Time.realtimeSinceStartup;
        if (Input.GetKey(KeyCode.Mouse0) && NowTime - keydownTimes > 0.05f)
        {

            keydownTimes = NowTime;
            Vector2 ModelWorldPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out ModelWorldPos);
            Debug.Log("pos:" + ModelWorldPos);

            Vector2 unitPos = MapConfig.getUnitPos(ModelWorldPos);
            int col = (int)unitPos.x;
            int row = (int)unitPos.y;
            if (col >= 0 && col < MapConfig.NumOfCol && row >= 0 && row < MapConfig.NumOfRow)
            {
                string name = "Model_" + col + "_" + row;
                // Any model already in the cell is removed first, so a cell holds at most one
                // model, and with no selection the cell is left empty and recorded as -1.
                Transform t = this.transform.Find(name);
                if (t != null)
                {
                    DestroyImmediate(t.gameObject);
                }

                if (SelectItemIndex >= 0)
                {
                    GameObject go = Instantiate(AllItems[SelectItemIndex], this.transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = MapConfig.getWorldPos(unitPos);
                    go.name = name;
                }
                MapData[row * MapConfig.NumOfCol + col] = SelectItemIndex;

            }
        }
    }
}
