// Stand-in for the Unity engine's scene management. Scenes are not written: a load creates no
// objects; it destroys the roots of the scenes it replaces at the end of the frame and raises
// sceneLoaded, where the host creates the roots that the scene holds, as the engine would.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal sealed class Data
        {
            internal string name;
            internal bool loaded;
        }

        internal Data data;

        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;
    }

    public static class SceneManager
    {
        static readonly List<Scene.Data> scenes = new List<Scene.Data>();
        static readonly List<KeyValuePair<Scene.Data, LoadSceneMode>> pending = new List<KeyValuePair<Scene.Data, LoadSceneMode>>();
        static Scene.Data activeScene, loadingScene;
        internal static readonly Scene.Data keptScene = new Scene.Data { name = "DontDestroyOnLoad", loaded = true };
        internal static readonly List<string> history = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // New roots belong to the scene being loaded while its roots are made, else to the active one.
        internal static Scene.Data sceneForNewObjects => loadingScene ?? activeScene;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var data = new Scene.Data { name = sceneName };
            if (mode == LoadSceneMode.Additive) scenes.Add(data);
            pending.Add(new KeyValuePair<Scene.Data, LoadSceneMode>(data, mode));
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (Scene.Data s in scenes)
                if (s.name == name) return new Scene { data = s };
            return new Scene();
        }

        // A scene that is not loaded yet cannot be made active: the answer is false.
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            activeScene = scene.data;
            return true;
        }

        internal static void LoadPending()
        {
            foreach (KeyValuePair<Scene.Data, LoadSceneMode> load in pending.ToArray())
            {
                pending.Remove(load);
                if (load.Value == LoadSceneMode.Single)
                {
                    foreach (GameObject root in Engine.roots.ToArray())
                        if (root.scene != keptScene) Engine.DestroyNow(root);
                    scenes.Clear();
                    scenes.Add(load.Key);
                    activeScene = load.Key;
                }
                load.Key.loaded = true;
                history.Add(load.Key.name);
                Debug.Log("Scene loaded: " + load.Key.name + " (" + load.Value + ")");
                loadingScene = load.Key;
                try { sceneLoaded?.Invoke(new Scene { data = load.Key }, load.Value); }
                finally { loadingScene = null; }
            }
        }

        internal static void Reset(string firstScene)
        {
            scenes.Clear();
            pending.Clear();
            history.Clear();
            sceneLoaded = null;
            activeScene = new Scene.Data { name = firstScene, loaded = true };
            scenes.Add(activeScene);
            history.Add(firstScene);
        }
    }
}
