// Engine stand-in: written from the game's calls, not the engine's source.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>A loaded scene: its root objects in order. Scene (the public handle) points to one.</summary>
    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool isLoaded = true, building;

        internal SceneData(string name)
        {
            this.name = name;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name
        {
            get { return data?.name; }
        }
    }

    /// <summary>
    /// Scenes are built by code registered under their name (Host.RegisterScene). A LoadScene call
    /// takes effect at the start of the next frame, then sceneLoaded is raised.
    /// </summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
        internal static SceneData active, building, dontDestroyScene;

        static SceneManager()
        {
            Reset();
        }

        /// <summary>The scene a new GameObject goes into: the one being built, else the active one.</summary>
        internal static SceneData sceneForNewObjects
        {
            get { return building ?? active; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(active);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
        }

        /// <summary>Loads the scenes asked for before this frame; loads asked for meanwhile wait for the next one.</summary>
        internal static void ApplyPendingLoads()
        {
            var loads = pending.ToArray();
            pending.Clear();
            foreach (var load in loads)
            {
                Load(load.Key, load.Value, true);
            }
        }

        /// <summary>
        /// Single: every object outside the DontDestroyOnLoad scene goes, and the new scene becomes
        /// active. The builder runs with messages held back; then its objects get Awake and OnEnable
        /// in creation order, and sceneLoaded is raised if asked.
        /// </summary>
        internal static void Load(string sceneName, LoadSceneMode mode, bool raiseLoaded)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings; an empty scene is loaded instead.");
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in loaded.ToArray())
                {
                    if (old != dontDestroyScene)
                    {
                        Unload(old);
                    }
                }
            }
            var scene = new SceneData(sceneName);
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || active == null)
            {
                active = scene;
            }
            scene.building = true;
            building = scene;
            try
            {
                build?.Invoke();
            }
            finally
            {
                scene.building = false;
                building = null;
            }
            foreach (Component c in Component.all.ToArray())
            {
                (c as Behaviour)?.Refresh();
            }
            if (raiseLoaded)
            {
                sceneLoaded?.Invoke(new Scene(scene), mode);
            }
        }

        internal static void Unload(SceneData scene)
        {
            foreach (GameObject root in scene.roots.ToArray())
            {
                root.DestroyNow();
            }
            scene.isLoaded = false;
            loaded.Remove(scene);
            if (active == scene)
            {
                active = null;
            }
        }

        /// <summary>Forgets every scene, load, builder and subscriber; leaves an empty active scene.</summary>
        internal static void Reset()
        {
            sceneLoaded = null;
            builders.Clear();
            pending.Clear();
            loaded.Clear();
            building = null;
            dontDestroyScene = new SceneData("DontDestroyOnLoad");
            active = new SceneData("Untitled");
            loaded.Add(dontDestroyScene);
            loaded.Add(active);
        }
    }
}
