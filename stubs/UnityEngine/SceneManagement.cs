// Stand-in for the Unity engine: SceneManager. Scenes are not files: the host builds a scene's objects when
// sceneLoaded is raised.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "";
        static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void FinishLoad()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            foreach (GameObject go in EngineHost.gameObjects.ToList())
                if (go && go.transform.parent == null && !go.keepOnLoad) Object.DestroyImmediate(go);
            Debug.Log("Loaded scene " + active);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void ResetScenes() { active = ""; pending = null; sceneLoaded = null; }
    }
}
