/*
 * Stands in for the Unity player so game code can run under xUnit. Tests call Start first: it
 * resets EngineHost, points the Application paths at the source tree and at per-process temp
 * folders, fakes an Android or editor platform, and clears cached statics. Time advances only
 * through Frames or FramesUntil, which step EngineHost. All of this state is static and shared, so
 * the assembly attribute turns off parallel tests.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the Unity player's part for a test: host settings on fresh folders, a reset world, frames.</summary>
static class World
{
    public static readonly string Src = FindSrc();
    /// <summary>
    /// The process id keeps folders from concurrent test runs apart.
    /// </summary>
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    /// <summary>
    /// CallerFilePath fills in this file's path at build time, so Src resolves to the src folder
    /// beside tests.
    /// </summary>
    static string FindSrc([System.Runtime.CompilerServices.CallerFilePath] string here = "") =>
        Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "src"));

    /// <summary>Resets the engine and the game's statics; persistent data and StreamingAssets start empty.</summary>
    public static void Start(string dataPath = null, bool device = true)
    {
        EngineHost.Reset();
        Application.dataPath = dataPath ?? Src;
        Application.persistentDataPath = Fresh("persistent");
        Application.streamingAssetsPath = Fresh("StreamingAssets");
        Application.platform = device ? RuntimePlatform.Android : RuntimePlatform.LinuxEditor;
        Application.isEditor = !device;
        Application.isMobilePlatform = device;
        Application.systemLanguage = SystemLanguage.English;
        Screen.width = 750;
        Screen.height = 1334;
        LuaConst.luaDir = Application.dataPath + "/LuaFramework/Lua";
        LuaConst.luaResDir = Application.persistentDataPath + "/Android/Lua";
        // Nulling these fields stops cached objects from an earlier test from leaking into this
        // one.
        SetStatic(typeof(GlobalSettings), "_so", null);
        GlobalSettings.isLangBack = false;
        SetStatic(typeof(AppFacade), "_instance", null);
    }

    /// <summary>A data folder whose Resources hold a copy of the shipped settings with the given replacements.</summary>
    public static string DataWithSettings(params string[] replacements)
    {
        string json = File.ReadAllText(Path.Combine(Src, "Resources", "globalsetting.json"));
        // Replacements come in pairs: ["a","b","c"] replaces every "a" with "b" and ignores the
        // unpaired "c".
        for (int i = 0; i + 1 < replacements.Length; i += 2) json = json.Replace(replacements[i], replacements[i + 1]);
        // This uses Dir rather than Fresh, so files already in this folder survive.
        string data = Dir("data");
        Directory.CreateDirectory(Path.Combine(data, "Resources"));
        File.WriteAllText(Path.Combine(data, "Resources", "globalsetting.json"), json);
        return data;
    }

    static string Fresh(string name)
    {
        string path = Path.Combine(Root, name);
        if (Directory.Exists(path)) Directory.Delete(path, true);
        return Dir(name);
    }

    public static string Dir(string name)
    {
        string path = Path.Combine(Root, name);
        Directory.CreateDirectory(path);
        return path;
    }

    public static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame(deltaTime);
    }

    /// <summary>Runs frames until the condition holds (or fails the test after the limit).</summary>
    public static void FramesUntil(Func<bool> done, int limit = 600, float deltaTime = 0.1f)
    {
        // done is checked before each frame. The default 600 frames at 0.1 is 60 simulated
        // seconds, and the sleep gives other threads real time.
        for (int i = 0; i < limit && !done(); i++)
        {
            EngineHost.Frame(deltaTime);
            System.Threading.Thread.Sleep(2);
        }
        Xunit.Assert.True(done(), "condition not reached in " + limit + " frames");
    }

    /// <summary>
    /// If no field has that name, GetField returns null and SetValue throws.
    /// </summary>
    public static void SetStatic(Type type, string field, object value) =>
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
}
