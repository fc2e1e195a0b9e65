// Stand-in for the Unity engine: the player loop, coroutines, Time, Application, Screen, Input, Debug.
// EngineHost is the host-facing surface (not Unity API): the example and the tests drive the engine through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>HOST SURFACE: what the Unity player does -- runs frames, draws the scene view, resets the world.</summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Object> assets = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool inEndOfFrame;

        /// <summary>Set by Application.Quit().</summary>
        public static bool quitRequested;
        public static Vector3 mousePosition;
        /// <summary>Every line written by Debug.Log*, in order.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>The lines Gizmos.DrawLine recorded during the last DrawSceneView().</summary>
        public static readonly List<KeyValuePair<Vector3, Vector3>> gizmoLines = new List<KeyValuePair<Vector3, Vector3>>();

        public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }

        /// <summary>Runs one frame that took deltaTime seconds: Start, Update, coroutines, LateUpdate, end of frame, destroys, scene load.</summary>
        public static void Frame(float deltaTime)
        {
            Application.isPlaying = true;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;
            foreach (Behaviour b in Live().Where(b => !b.started).ToList())
                if (b.isActiveAndEnabled && !b.destroyed) { b.started = true; Lifecycle.Send(b, "Start"); }
            foreach (Behaviour b in Live().Where(b => b.started).ToList())
                if (b.isActiveAndEnabled && !b.destroyed) Lifecycle.Send(b, "Update");
            foreach (Coroutine co in coroutines.ToList()) if (!co.endOfFrame) co.Resume();
            foreach (Behaviour b in Live().Where(b => b.started).ToList())
                if (b.isActiveAndEnabled && !b.destroyed) Lifecycle.Send(b, "LateUpdate");
            inEndOfFrame = true;
            foreach (Coroutine co in coroutines.ToList()) if (co.endOfFrame) co.Resume();
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.done);
            foreach (KeyValuePair<Object, float> d in pendingDestroy.ToList())
                if (d.Value <= Time.time) { pendingDestroy.Remove(d); Object.DestroyImmediate(d.Key); }
            SceneManager.FinishLoad();
        }

        static IEnumerable<Behaviour> Live() =>
            gameObjects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<Behaviour>();

        /// <summary>Calls OnDrawGizmos on every enabled behaviour, as the editor's scene view does; returns the lines drawn.</summary>
        public static List<KeyValuePair<Vector3, Vector3>> DrawSceneView()
        {
            gizmoLines.Clear();
            foreach (Behaviour b in Live().ToList()) if (b.enabled) Lifecycle.Send(b, "OnDrawGizmos");
            return gizmoLines;
        }

        /// <summary>Destroys every object and clears time, input, logs and the pending scene load (tests start with it).</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToList()) if (go.transform.parent == null) go.DestroyTree();
            gameObjects.Clear();
            assets.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            keys.Clear();
            log.Clear();
            gizmoLines.Clear();
            quitRequested = false;
            mousePosition = Vector3.zero;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Application.isPlaying = false;
            SceneManager.ResetScenes();
            PlayerPrefs.Forget();
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>
    /// No FixedUpdate step runs in this stub, unlike Unity, so yielding this only waits for the
    /// next frame, like any other unrecognised yield value.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        object waitingFor;
        float resumeAt;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Resume()
        {
            if (done) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (Time.frameCount < resumeFrame || Time.time < resumeAt) return;
            if (waitingFor is Coroutine c && !c.done) return;
            if (waitingFor is CustomYieldInstruction y && y.keepWaiting) return;
            Step();
        }

        /// <summary>Runs the routine until its next yield and records what it waits for.</summary>
        internal void Step()
        {
            waitingFor = null;
            endOfFrame = false;
            resumeAt = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { stack.Push(nested); continue; }
                resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                else if (current is WaitForEndOfFrame)
                {
                    endOfFrame = true;
                    if (!EngineHost.inEndOfFrame) resumeFrame = Time.frameCount;
                }
                else waitingFor = current;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Advances only by the deltaTime passed to EngineHost.Frame, not by the wall clock as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>The setters are the host's: it sets them before the first frame.</summary>
    public static class Application
    {
        public static string dataPath { get; set; } = "";
        public static string persistentDataPath { get; set; } = "";
        public static string streamingAssetsPath { get; set; } = "";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
        public static bool isEditor { get; set; } = true;
        public static bool isMobilePlatform { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isPlaying { get; internal set; }
        /// <summary>
        /// Only sets a flag for the host to read, unlike Unity, where a built player exits.
        /// </summary>
        public static void Quit() { EngineHost.quitRequested = true; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed defaults with public setters, unlike Unity, where width and height are read-only
        /// and report the real window.
        /// </summary>
        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;
        /// <summary>
        /// Mirrors the screen size, unlike Unity, where this reports the display's own resolution.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public static class Input
    {
        public static Vector3 mousePosition => EngineHost.mousePosition;
        public static bool GetKey(KeyCode key) => EngineHost.keys.Contains(key);
    }

    public static class Debug
    {
        static readonly object gate = new object();
        static void Write(string line)
        {
            lock (gate)
            {
                EngineHost.log.Add(line);
                Console.WriteLine(line);
            }
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        /// <summary>
        /// Writes the text with an "Error: " prefix and drops the context, unlike Unity, which
        /// keeps the message as given and marks it with error severity.
        /// </summary>
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Write("Exception: " + e);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, D = 100, S = 115, W = 119, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
