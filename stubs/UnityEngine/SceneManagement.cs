// Stand-in for the Unity engine's SceneManagement (UnityEngine.SceneManagement): scenes are named builders run in code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>A loaded (or once loaded) scene, known by its handle.</summary>
    public struct Scene
    {
        internal int handle;

        internal Scene(int handle)
        {
            this.handle = handle;
        }

        public string name => SceneManager.NameOf(handle);

        /// <summary>The live root objects of this scene, in creation order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in EngineLoop.objects)
            {
                if (!go.destroyed && go.transform.parent == null && go.sceneHandle == handle) list.Add(go);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// Scenes are registered by name with a builder that creates their objects. Loads end at the
    /// start of the next frame. A single load destroys every object not kept with DontDestroyOnLoad.
    /// The game starts in a scene named "Main".
    /// </summary>
    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static readonly List<int> loaded = new List<int>();
        static int nextHandle;
        static int active;
        static int building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            Reset();
        }

        /// <summary>Makes a scene loadable by name; build creates its objects.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        internal static int NewObjectHandle => building != 0 ? building : active;

        internal static string NameOf(int handle) => names.TryGetValue(handle, out var n) ? n : null;

        public static Scene GetActiveScene() => new Scene(active);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        /// <summary>Queues the load; it runs the builder at the start of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return new AsyncOperation(() => Load(sceneName, build, mode));
        }

        static void Load(string sceneName, Action build, LoadSceneMode mode)
        {
            int handle = ++nextHandle;
            names[handle] = sceneName;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in EngineLoop.objects.ToArray())
                {
                    if (go.transform.parent == null && go.sceneHandle != DontDestroyHandle) Lifecycle.DestroyNow(go);
                }
                loaded.Clear();
            }
            loaded.Add(handle);
            int old = active;
            if (mode == LoadSceneMode.Single) active = handle;
            building = handle;
            try
            {
                build();
            }
            finally
            {
                building = 0;
            }
            if (old != active) activeSceneChanged?.Invoke(new Scene(old), new Scene(active));
            sceneLoaded?.Invoke(new Scene(handle), mode);
        }

        /// <summary>Queues the unload: its root objects are destroyed at the start of the next frame.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!loaded.Contains(scene.handle)) return null;
            return new AsyncOperation(() => Unload(scene.handle));
        }

        static void Unload(int handle)
        {
            if (!loaded.Contains(handle)) return;
            foreach (var go in new Scene(handle).GetRootGameObjects())
            {
                Lifecycle.DestroyNow(go);
            }
            loaded.Remove(handle);
            if (active == handle && loaded.Count > 0)
            {
                active = loaded[0];
                activeSceneChanged?.Invoke(new Scene(handle), new Scene(active));
            }
        }

        /// <summary>Back to the start: only the "Main" scene, no listeners; registered builders stay.</summary>
        internal static void Reset()
        {
            names.Clear();
            loaded.Clear();
            names[DontDestroyHandle] = "DontDestroyOnLoad";
            nextHandle = 1;
            active = 1;
            building = 0;
            names[active] = "Main";
            loaded.Add(active);
            sceneLoaded = null;
            activeSceneChanged = null;
        }
    }
}
