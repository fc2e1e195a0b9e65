// The engine's part and no more: host settings, the boot scene (or the map editor or Spine test scene),
// MainScene when it loads, the device's input typed on standard input, and frames until Application.Quit()
// or the optional limit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using HedgehogTeam.EasyTouch;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        // Defaults used when a flag is absent: game data from "src", writable folders under "run",
        // and the Boot scene; skeleton stays null unless --skeleton supplies it.
        string data = "src", persistent = "run/persistent", streaming = "run/StreamingAssets", firstScene = "Boot", skeleton = null;
        int maxFrames = 0;
        double maxSeconds = 0;
        // Arguments are read as flag/value pairs, and the loop stops once i + 1 reaches
        // args.Length, so a trailing flag with no value is ignored. For example, with three
        // arguments only the first pair is read. Any unrecognised flag returns Usage's exit code 2
        // at once.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--persistent": persistent = args[i + 1]; break;
                case "--streaming": streaming = args[i + 1]; break;
                // Enum.Parse, int.Parse and double.Parse throw on a bad value (ArgumentException
                // or FormatException), and Main does not catch them.
                case "--language": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1]); break;
                case "--frames": maxFrames = int.Parse(args[i + 1]); break;
                case "--seconds": maxSeconds = double.Parse(args[i + 1]); break;
                case "--scene": firstScene = args[i + 1]; break;
                case "--skeleton": skeleton = args[i + 1]; break;
                default: return Usage();
            }
        }
        // SpineTest needs a skeleton file; otherwise only Boot and EditorMap are accepted. A
        // --skeleton given with another scene is read but unused.
        if (firstScene == "SpineTest" ? skeleton == null : firstScene != "Boot" && firstScene != "EditorMap") return Usage();
        Application.dataPath = Path.GetFullPath(data);
        Application.persistentDataPath = Path.GetFullPath(persistent);
        Application.streamingAssetsPath = Path.GetFullPath(streaming);
        // The host presents itself as an Android player, not the editor; for example, LuaManager
        // then searches LuaConst.luaResDir rather than LuaConst.luaDir.
        Application.platform = RuntimePlatform.Android;
        Application.isEditor = false;
        Application.isMobilePlatform = true;
        Directory.CreateDirectory(Application.persistentDataPath);

        // This handler is registered before any scene is built, so a later load of MainScene gets
        // a "Main" object. Its Main component starts the framework through AppFacade, and a
        // TouchManager is added beside it. Other scene names are ignored.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "MainScene") return;
            GameObject main = new GameObject("Main");
            main.AddComponent<global::Main>();
            main.AddComponent<TouchManager>();
        };
        if (firstScene == "EditorMap") BuildEditorMap();
        else if (firstScene == "SpineTest") BuildSpineTest(skeleton);
        else BuildBootScene();

        // The device's input: a command a line, one applied after each frame.
        ConcurrentQueue<string> input = new ConcurrentQueue<string>();
        // Console.ReadLine blocks, so it runs on its own thread and frames keep going while
        // waiting for input. IsBackground lets the process exit while the thread still waits. The
        // queue is concurrent because this thread enqueues while the frame loop dequeues.
        new Thread(() => { for (string line; (line = Console.ReadLine()) != null;) input.Enqueue(line); }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        // Each pass runs one frame with the time since the previous one (the first delta counts
        // from when the stopwatch started), applies at most one queued command, checks the limits
        // and sleeps about 16 ms. A "quit" command sets quitRequested, which ends the loop before
        // the next frame.
        for (int frame = 1; !EngineHost.quitRequested; frame++)
        {
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.Frame((float)(now - last));
            last = now;
            // Only one command is taken per frame, so several lines typed at once are applied over
            // consecutive frames.
            if (input.TryDequeue(out string command)) Apply(command);
            // A limit of 0 means no limit, and when both are set the first one reached ends the
            // run; with --frames 3, frames 1, 2 and 3 run and then the loop breaks.
            if ((maxFrames > 0 && frame >= maxFrames) || (maxSeconds > 0 && now >= maxSeconds)) break;
            Thread.Sleep(16);
        }
        return 0;
    }

    /// <summary>
    /// Builds what ResUpdate is wired to: a hidden download panel holding a slider with its fill
    /// area and a progress text, plus a ThirdPluginMgr object.
    /// </summary>
    static void BuildBootScene()
    {
        GameObject panel = new GameObject("DownloadPanel", typeof(RectTransform));
        panel.SetActive(false);
        Slider slider = new GameObject("Slider").AddComponent<Slider>();
        slider.transform.SetParent(panel.transform);
        RectTransform fill = new GameObject("Fill Area", typeof(RectTransform)).GetComponent<RectTransform>();
        fill.SetParent(slider.transform);
        Text text = new GameObject("ProgressText").AddComponent<Text>();
        text.transform.SetParent(panel.transform);

        ResUpdate update = new GameObject("ResUpdate").AddComponent<ResUpdate>();
        update.dlPanel = panel;
        update.dlProgressSlider = slider;
        update.dlProgressNum = text;
        update.dlSliderFillArea = fill;
        new GameObject("ThirdPluginMgr").AddComponent<ThirdPluginMgr>();
    }

    static int Usage()
    {
        Console.Error.WriteLine("usage: [--data DIR] [--persistent DIR] [--streaming DIR] [--language NAME] [--frames N] [--seconds S]"
            + " [--scene Boot|EditorMap|SpineTest --skeleton FILE]");
        return 2;
    }

    // The map editor scene: the map with its buttons, path text, item grid and selection marker, the
    // background behind it; the item prefabs (blank placeholders) and the grid's slot template lie under an
    // inactive holder, as assets do.
    static void BuildEditorMap()
    {
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        Transform prefabs = new GameObject("Prefabs").transform;
        // The holder is inactive, so the prefabs and slot template under it are not found by Find,
        // and Show does not descend into them.
        prefabs.gameObject.SetActive(false);
        EditorMapUI map = Child<EditorMapUI>("Map", canvas);
        map.SaveDataBtn = Child<UIButton>("Save", canvas);
        map.ReadDataBtn = Child<UIButton>("Open", canvas);
        map.ClearDataBtn = Child<UIButton>("Clear", canvas);
        map.NewDataBtn = Child<UIButton>("New", canvas);
        map.Path_text = Child<Text>("Path", canvas);
        // Range(1, 4) yields 1 to 4, giving placeholders named Item1 to Item4.
        map.AllItems = Enumerable.Range(1, 4).Select(i => Child<RectTransform>("Item" + i, prefabs).gameObject).ToArray();
        map.AllItems_Grid = Child<UIScrollGrid>("Grid", canvas);
        map.AllItems_Grid.item = Child<UIButton>("Slot", prefabs).gameObject;
        Child<RectTransform>("Data", map.AllItems_Grid.item.transform);
        map.Select_Obj = Child<RectTransform>("Select", canvas).gameObject;
        map.Select_Obj.SetActive(false);
        // z = 1 places the background behind the map.
        new GameObject("BG").AddComponent<EditorMapBG>().transform.position = new Vector3(0, 0, 1);
    }

    // SpineTest with a button per field, named after it, and the model showing the given skeleton.
    static void BuildSpineTest(string skeleton)
    {
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        SpineTest test = Child<SpineTest>("SpineTest", canvas);
        // Every public field of type UIButton gets a child named after that field, so a new
        // UIButton field on SpineTest gets its button without changes here.
        foreach (var f in typeof(SpineTest).GetFields().Where(f => f.FieldType == typeof(UIButton)))
            f.SetValue(test, Child<UIButton>(f.Name, canvas));
        test.model = Child<SkeletonGraphic>("Model", canvas);
        test.model.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        // A missing or unreadable skeleton file throws from File.ReadAllText before any frame
        // runs.
        test.model.skeletonDataAsset.skeletonJSON = new TextAsset(File.ReadAllText(skeleton));
    }

    /// <summary>
    /// Creates a named child with a RectTransform. If that object already has a T, it is returned
    /// instead of adding a second one; Child&lt;RectTransform&gt; returns the RectTransform created
    /// with it.
    /// </summary>
    static T Child<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go.GetComponent<T>() ?? (T)go.AddComponent(typeof(T));
    }

    // One typed command; an unknown command or name prints one line.
    static void Apply(string line)
    {
        // The line is split into at most four words, so the last word keeps its spaces: "send Obj
        // Method a b" gives w[3] = "a b".
        string[] w = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        GameObject go;
        try
        {
            // A blank line yields no words, so FirstOrDefault returns null and the line does
            // nothing.
            switch (w.FirstOrDefault())
            {
                // When a guard's word count does not match, the command falls through to default
                // and is reported as unknown.
                case "click" when w.Length == 2:
                    if (Find(w[1], out go)) ExecuteEvents.Execute(go, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
                    break;
                case "mouse" when w.Length == 3: EngineHost.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2])); break;
                case "down": EngineHost.SetKey(KeyCode.Mouse0, true); break;
                case "up": EngineHost.SetKey(KeyCode.Mouse0, false); break;
                case "touch" when w.Length == 4:
                    // Example: "touch TouchStart 1 Btn" raises On_TouchStart with touchCount 1 and
                    // pickedObject Btn.
                    if (Find(w[3], out go)) EasyTouch.RaiseEvent("On_" + w[1], new Gesture { touchCount = int.Parse(w[2]), pickedObject = go });
                    break;
                case "send" when w.Length >= 3:
                    // The optional fourth word is passed as a string argument; without it, null is
                    // passed.
                    if (Find(w[1], out go)) go.SendMessage(w[2], w.Length == 4 ? w[3] : null);
                    break;
                case "show": Show(); break;
                case "gizmos": Console.WriteLine(EngineHost.DrawSceneView().Count + " lines"); break;
                case "quit": Application.Quit(); break;
                case null: break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            Console.WriteLine(e.Message);
        }
    }

    static bool Find(string name, out GameObject go)
    {
        // The names must match exactly. If several active objects share a name, whichever
        // FindObjectsOfType lists first is used.
        go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        if (go == null) Console.WriteLine("no active object named " + name);
        return go != null;
    }

    // Each active object's path, with a Text's text and a SkeletonGraphic's animation on track 0.
    static void Show()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.parent == null) Show(t, t.name);
    }

    static void Show(Transform t, string path)
    {
        Text text = t.GetComponent<Text>();
        SkeletonGraphic model = t.GetComponent<SkeletonGraphic>();
        // Prints the path, then the quoted text and the bracketed animation name. When track 0 is
        // empty, ?. yields null and the brackets print empty.
        Console.WriteLine(path + (text != null ? " \"" + text.text + "\"" : "")
            + (model != null ? " [" + model.AnimationState.GetCurrent(0)?.Animation.Name + "]" : ""));
        // Only children that are active themselves are visited, so an inactive child hides its
        // whole subtree.
        foreach (Transform c in t) if (c.gameObject.activeSelf) Show(c, path + "/" + c.name);
    }
}
