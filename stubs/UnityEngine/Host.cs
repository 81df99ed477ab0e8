// Engine stand-in: written from the game's calls, not the engine's source.
// Host is the stand-in's own entry, not the engine's API: a program or a test drives the game
// through it (scenes, frames, input, device settings).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Set by Application.Quit: the host's loop should end.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Destroys every object (OnDisable/OnDestroy are sent; an exception there is logged) and
        /// forgets scenes, pending loads, sceneLoaded subscribers, builders, in-memory PlayerPrefs (not
        /// the file), input, time, platform (WindowsPlayer, not the editor, version "1.0"), screen
        /// (1920x1080 at 96 dpi), opened URLs, the log, the quit flag and what the plain stand-ins kept
        /// (vibrations, achievements, analytics events, the screenshot path, sounds played). An empty
        /// active scene remains.
        /// </summary>
        public static void Reset()
        {
            Debug.logs.Clear();
            foreach (Component c in Component.all.ToArray())
            {
                if (!c.destroyed && c is Transform t && t.parent == null)
                {
                    try
                    {
                        t.gameObject.DestroyNow();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            foreach (Component c in Component.all)
            {
                c.destroyed = c.gameObject.destroyed = true;
            }
            Component.all.Clear();
            Coroutine.running.Clear();
            MonoBehaviour.invocations.Clear();
            Object.ForgetPending();
            SceneManager.Reset();
            PlayerPrefs.Forget();
            Input.Reset();
            Time.Reset();
            Application.Reset();
            SetScreen(1920, 1080, 96f);
            quitRequested = false;
            Handheld.vibrateCount = 0;
            Social.reportedAchievements.Clear();
            Analytics.Analytics.events.Clear();
            ScreenCapture.lastPath = null;
            AudioSource.played.Clear();
            Cursor.visible = true;
            Cursor.texture = null;
        }

        // ---- scenes ----

        /// <summary>
        /// The stand-in for a scene file: build creates what the scene holds. While it runs, new
        /// objects go into that scene and get no messages; afterwards the active ones get Awake and
        /// OnEnable in creation order.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            SceneManager.builders[name] = build;
        }

        /// <summary>Loads the first scene at once (Single) and makes it active; no sceneLoaded, as for the engine's first scene.</summary>
        public static void StartScene(string name)
        {
            SceneManager.Load(name, LoadSceneMode.Single, false);
        }

        /// <summary>
        /// A GameObject in no scene: no messages, not found by Find*, nor are its children. Give a
        /// prefab parent to make a child of it. Object.Instantiate of it gives a live copy.
        /// </summary>
        public static GameObject Prefab(string name, Transform parent = null)
        {
            var go = new GameObject(name, (SceneData)null);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        // ---- frames ----

        /// <summary>
        /// One frame: the input set for it, pending scene loads (then sceneLoaded), Start for new
        /// behaviours, Update, coroutines (yield null, WaitForSeconds), Invoke timers, LateUpdate,
        /// the canvases' layout, WaitForEndOfFrame, then the Destroy calls made.
        /// </summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Input.BeginFrame();
            Time.Advance(dt);
            SceneManager.ApplyPendingLoads();
            RunStarts();
            SendToRunning("Update");
            Coroutine.RunPhase(false);
            MonoBehaviour.RunInvocations();
            SendToRunning("LateUpdate");
            Canvas.ForceUpdateCanvases();
            Coroutine.RunPhase(true);
            Object.FlushDestroyed();
        }

        public static void Frames(int n, float dt = 1f / 60f)
        {
            for (int i = 0; i < n; i++)
            {
                Frame(dt);
            }
        }

        /// <summary>Start for every enabled live behaviour that has not had it, including those the Starts create.</summary>
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component c in Component.all.ToArray())
                {
                    if (c is Behaviour b && b.isLive && !b.started && !Object.DestroyDue(b))
                    {
                        b.started = true;
                        any = true;
                        Messages.Send(b, "Start");
                    }
                }
            }
        }

        static void SendToRunning(string message)
        {
            foreach (Component c in Component.all.ToArray())
            {
                if (c is Behaviour b && b.isLive && b.started)
                {
                    Messages.Send(b, message);
                }
            }
        }

        // ---- application events ----

        /// <summary>OnApplicationPause(paused) to the behaviours of active objects.</summary>
        public static void Pause(bool paused)
        {
            SendToAwake("OnApplicationPause", paused);
        }

        /// <summary>OnApplicationQuit to the behaviours of active objects; PlayerPrefs are saved, as the engine does on quitting.</summary>
        public static void Quit()
        {
            SendToAwake("OnApplicationQuit");
            PlayerPrefs.Save();
            quitRequested = true;
        }

        static void SendToAwake(string message, params object[] args)
        {
            foreach (Component c in Component.all.ToArray())
            {
                if (c is Behaviour b && b.awoken && !b.gone && b.gameObject.IsLive)
                {
                    Messages.Send(b, message, args);
                }
            }
        }

        // ---- input for the coming frame ----

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                Input.nextKeys.Add(key);
            }
            else
            {
                Input.nextKeys.Remove(key);
            }
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (held)
            {
                Input.nextMouseButtons.Add(button);
            }
            else
            {
                Input.nextMouseButtons.Remove(button);
            }
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.nextMousePosition = position;
        }

        /// <summary>The scroll of the coming frame only.</summary>
        public static void SetScroll(Vector2 delta)
        {
            Input.nextScroll = delta;
        }

        /// <summary>The touches of the coming frame only.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.nextTouches = touches;
        }

        // ---- device ----

        public static void SetPlatform(RuntimePlatform platform)
        {
            Application.platform = platform;
        }

        public static void SetEditor(bool isEditor)
        {
            Application.isEditor = isEditor;
        }

        public static void SetVersion(string version)
        {
            Application.version = version;
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        /// <summary>Application.persistentDataPath; PlayerPrefs are read from there on first use. Reset keeps it, so saved data survives a restart.</summary>
        public static void SetDataPath(string path)
        {
            Application.persistentDataPath = path;
            PlayerPrefs.Forget();
        }
    }

    /// <summary>Finds and calls methods by name (messages, Invoke, persistent listeners), private ones included, as the engine does.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The instance method of that name and parameter count, searched up the class chain.</summary>
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (!cache.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == parameterCount)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                cache[key] = found;
            }
            return found;
        }

        /// <summary>Calls the message if the behaviour has it; one returning IEnumerator (Start) runs as a coroutine.</summary>
        internal static void Send(Behaviour target, string message, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), message, args.Length);
            if (method != null && Call(method, target, args) is IEnumerator routine && target is MonoBehaviour mb)
            {
                mb.StartCoroutine(routine);
            }
        }

        /// <summary>Invokes, letting the method's own exception through rather than the reflection wrapper.</summary>
        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
