/*
 * Drives the map editor through a scene built by hand, then checks the tiles it parents under the
 * map object, the file it saves and the grid lines it draws. Scene resets the data folder and
 * wires every field the editor reads. Pick clicks a slot of the item grid to choose a brush, and
 * Paint holds the mouse over a cell for one frame. Tiles sorts the children's name and layer
 * pairs, so the assertions don't depend on creation order. Each test calls Scene first, because
 * the fields hold its objects.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MapEditorTests
{
    // The dialog stand-in reads the process environment, which Environment.SetEnvironmentVariable leaves alone on Linux.
    [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);
    [DllImport("libc")] static extern int unsetenv(string name);

    EditorMapUI map;
    Transform grid;
    GameObject marker;
    Text path;
    /// <summary>
    /// Full path of the EditorMapData folder that saves land in; the save tests expect exactly one
    /// file here.
    /// </summary>
    string dir;

    // The scene as a host builds it: the map, four buttons, the path text, the item grid with its slot
    // template (a UIButton and a child "Data"), the selection marker and three item prefabs told apart by layer.
    void Scene()
    {
        // The whole mapdata tree is deleted first so that a save from an earlier test can't make
        // Directory.GetFiles find two files.
        string data = Path.Combine(World.Root, "mapdata");
        if (Directory.Exists(data)) Directory.Delete(data, true);
        dir = Directory.CreateDirectory(Path.Combine(data, "EditorMapData")).FullName;
        World.Start(data);
        map = new GameObject("Map", typeof(RectTransform)).AddComponent<EditorMapUI>();
        map.SaveDataBtn = Btn("Save");
        map.ReadDataBtn = Btn("Open");
        map.ClearDataBtn = Btn("Clear");
        map.NewDataBtn = Btn("New");
        map.Path_text = path = new GameObject("Path", typeof(RectTransform)).AddComponent<Text>();
        // Item i gets layer i (1 to 3), so a tile's layer tells which brush painted it, and Tiles
        // prints that layer.
        map.AllItems = Enumerable.Range(1, 3).Select(i => new GameObject("Item" + i) { layer = i }).ToArray();
        UIScrollGrid g = new GameObject("Grid").AddComponent<UIScrollGrid>();
        g.item = Btn("Slot").gameObject;
        new GameObject("Data").transform.SetParent(g.item.transform);
        map.AllItems_Grid = g;
        grid = g.transform;
        map.Select_Obj = marker = new GameObject("Marker");
        // The marker starts hidden; the tests read activeSelf to see whether a brush is selected.
        marker.SetActive(false);
        // One frame runs the components' start-up before any test clicks or paints.
        World.Frames(1);
    }

    static UIButton Btn(string name) => new GameObject(name).AddComponent<UIButton>();
    static void Click(Component c) => ExecuteEvents.Execute(c.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
    void Pick(int item) => Click(grid.GetChild(item));

    // Holds the left button over cell (col, row) for one frame of dt seconds.
    static void Paint(int col, int row, float dt = 0.1f)
    {
        // Cell (4, 3) maps to x = 4 * CellSpaceX + 10 and y = 3 * CellSpaceY + 10; the +10 keeps
        // the point off the border between two cells.
        EngineHost.mousePosition = new Vector3(col * MapConfig.CellSpaceX + 10, row * MapConfig.CellSpaceY + 10);
        EngineHost.SetKey(KeyCode.Mouse0, true);
        World.Frames(1, dt);
        EngineHost.SetKey(KeyCode.Mouse0, false);
    }

    /// <summary>
    /// Each tile becomes "name:layer", the entries are sorted as strings and joined by spaces, and
    /// an empty map gives "".
    /// </summary>
    string Tiles() => string.Join(" ", map.transform.Cast<Transform>().Select(t => t.name + ":" + t.gameObject.layer).OrderBy(s => s));

    [Fact]
    public void GridHoldsOneNamedSlotPerItemAndClickSelects()
    {
        Scene();
        // Slots are named by their index, and the child under each slot's Data has the layer of
        // the item at that index, in AllItems order.
        Assert.Equal(new[] { "0", "1", "2" }, grid.Cast<Transform>().Select(s => s.name));
        Assert.Equal(new[] { 1, 2, 3 }, grid.Cast<Transform>().Select(s => s.Find("Data").GetChild(0).gameObject.layer));
        Pick(2);
        Assert.True(marker.activeSelf);
        // Picking re-parents the marker under the chosen slot and shows it.
        Assert.Same(grid.GetChild(2), marker.transform.parent);
        Paint(4, 3);
        // The third item (layer 3) painted at column 4, row 3 gives a single tile, Model_4_3, on
        // layer 3.
        Assert.Equal("Model_4_3:3", Tiles());
    }

    [Fact]
    public void PaintEraseSaveThenOpenRebuildsTheTiles()
    {
        Scene();
        Pick(0);
        Paint(3, 2);
        Paint(0, 9);
        Pick(1);
        Paint(3, 2, 0.04f); // within 0.05 s of the last paint: ignored
        // Both tiles still show layer 1: the 0.04 s frame fell inside the repaint interval, so
        // switching to item 1 painted nothing.
        Assert.Equal("Model_0_9:1 Model_3_2:1", Tiles());
        Paint(3, 2);        // replaces the tile
        Paint(MapConfig.NumOfCol, 0); // outside the grid
        // Clear drops the brush and hides the marker, which turns the next paint into an erase.
        Click(map.ClearDataBtn);
        Assert.False(marker.activeSelf);
        Paint(0, 9);        // no brush: erases
        Pick(2);
        Paint(7, 1);
        string tiles = Tiles();
        Assert.Equal("Model_3_2:2 Model_7_1:3", tiles);
        Click(map.SaveDataBtn);
        string file = Assert.Single(Directory.GetFiles(dir));
        // The save file sits in EditorMapData and is named Map- followed by two digit-and-dash
        // groups.
        Assert.Matches(@"/EditorMapData/Map-[\d-]+ [\d-]+\.txt$", file);
        // The text holds pairs of a cell number and an AllItems index: item 1 (layer 2) gives ",1"
        // and item 2 (layer 3) gives ",2".
        Assert.Equal("103,1,57,2", File.ReadAllText(file));
        // The path label shows its fixed prefix followed by the full path of the saved file.
        Assert.Equal("当前目录:" + file, path.text);
        Paint(1, 0);
        Click(map.SaveDataBtn); // overwrites the same file
        Assert.Equal(file, Assert.Single(Directory.GetFiles(dir)));
        // The new tile at (1, 0) with item index 2 adds the pair 1,2 after the earlier pairs.
        Assert.Equal("103,1,57,2,1,2", File.ReadAllText(file));

        Click(map.NewDataBtn);
        // New empties the map and puts the label back to its prefix with no path.
        Assert.Equal("", Tiles());
        Assert.Equal("当前目录:无", path.text);
        // The dialog answer is in the process environment only for this click and is removed in
        // finally, so the next click sees a cancelled dialog.
        setenv("OPEN_FILE_DIALOG_ANSWER", file, 1);
        try { Click(map.ReadDataBtn); }
        finally { unsetenv("OPEN_FILE_DIALOG_ANSWER"); }
        tiles = Tiles();
        // Opening rebuilds all three tiles and turns each saved index back into the item's layer.
        Assert.Equal("Model_1_0:3 Model_3_2:2 Model_7_1:3", tiles);
        Assert.Equal("当前目录:" + file, path.text);
        Click(map.ReadDataBtn); // cancelled dialog
        Assert.Equal(tiles, Tiles());
        Assert.Equal("当前目录:" + file, path.text);
    }

    [Fact]
    public void BackgroundAndMapDrawTheGridLines()
    {
        Scene();
        // The background is placed at z = 1 so its lines can be told apart from the map's lines at
        // z = 0.
        new GameObject("BG").AddComponent<EditorMapBG>().transform.position = new Vector3(0, 0, 1);
        var lines = EngineHost.DrawSceneView();
        foreach (float z in new[] { 0f, 1f })
        {
            // A line whose ends share y is horizontal, and NumOfRow + 1 of them bound NumOfRow
            // rows; lines whose ends share x are vertical, and there are NumOfCol + 1 of them.
            Assert.Equal(MapConfig.NumOfRow + 1, lines.Count(l => l.Key.z == z && l.Key.y == l.Value.y));
            Assert.Equal(MapConfig.NumOfCol + 1, lines.Count(l => l.Key.z == z && l.Key.x == l.Value.x));
        }
        // The two layers draw nothing else: 2 * ((NumOfRow + 1) + (NumOfCol + 1)) lines in all.
        Assert.Equal(2 * (MapConfig.NumOfRow + MapConfig.NumOfCol + 2), lines.Count);
    }
}
