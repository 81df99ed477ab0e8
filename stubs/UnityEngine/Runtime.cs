// Engine stand-in: written from the game's calls, not the engine's source.
// Time, input, platform, screen, saved preferences, resources and the log. The host (Host) sets
// what the engine would get from the device; the game reads it through the engine's names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        // summed in double, so that a float sum of many frames does not drift behind the frames
        static double now;
        public static float time { get { return (float)now; } }
        public static int frameCount { get; private set; }

        /// <summary>
        /// deltaTime takes whatever the host passes, with no clamp; Unity caps it at
        /// Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            now += dt;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            now = 0d;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Comma = 44,
        Period = 46,
        Alpha1 = 49,
        H = 104,
        L = 108,
        M = 109,
        R = 114,
        S = 115,
        LeftShift = 304,
        LeftControl = 306,
        LeftAlt = 308,
        LeftCommand = 310,
        JoystickButton0 = 330,
        JoystickButton14 = 344
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// The state of the current frame, taken from what the host set for it. Key and button
    /// presses/releases are the differences with the previous frame.
    /// </summary>
    public static class Input
    {
        /// <summary>The input manager's buttons: the remote's touch area click and menu button.</summary>
        public static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>
        {
            { "tvOS-TouchAreaClick", KeyCode.JoystickButton14 },
            { "tvOS-Menu", KeyCode.JoystickButton0 }
        };

        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> nextMouseButtons = new HashSet<int>();
        internal static Vector3 nextMousePosition;
        internal static Vector2 nextScroll;
        internal static Touch[] nextTouches = new Touch[0];

        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();
        static HashSet<int> mouseButtons = new HashSet<int>(), previousMouseButtons = new HashSet<int>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) && !previousKeys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButtons.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtons.Contains(button) && !previousMouseButtons.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !mouseButtons.Contains(button) && previousMouseButtons.Contains(button);
        }

        public static bool GetButtonDown(string buttonName)
        {
            if (!buttons.TryGetValue(buttonName, out KeyCode key))
            {
                throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            }
            return GetKeyDown(key);
        }

        /// <summary>Held keys, buttons and the mouse position carry on; scroll and touches last one frame.</summary>
        internal static void BeginFrame()
        {
            previousKeys = keys;
            keys = new HashSet<KeyCode>(nextKeys);
            previousMouseButtons = mouseButtons;
            mouseButtons = new HashSet<int>(nextMouseButtons);
            mousePosition = nextMousePosition;
            mouseScrollDelta = nextScroll;
            nextScroll = Vector2.zero;
            touches = nextTouches;
            nextTouches = new Touch[0];
        }

        /// <summary>Nothing set for the coming frame, nor held in the current or previous one.</summary>
        internal static void Reset()
        {
            nextKeys.Clear();
            nextMouseButtons.Clear();
            nextMousePosition = Vector3.zero;
            nextScroll = Vector2.zero;
            nextTouches = new Touch[0];
            BeginFrame();
            BeginFrame();
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        tvOS = 31
    }

    public enum ApplicationInstallMode
    {
        Unknown,
        Enterprise
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
        public static bool isEditor { get; internal set; }
        public static string version { get; internal set; } = "1.0";
        public static ApplicationInstallMode installMode { get; }
        /// <summary>
        /// Defaults to a folder under the system temp path; Unity builds this path per platform
        /// from the company and product names.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in-data");

        /// <summary>Every URL the game asked to open, oldest first.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static string lastOpenedURL
        {
            get { return openedURLs.Count > 0 ? openedURLs[openedURLs.Count - 1] : null; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android; }
        }

        /// <summary>
        /// Always true here, unlike Unity, where it is false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// Only appends to openedURLs; Unity hands the URL to the operating system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
        }

        /// <summary>Asks the host to end its loop (Host.quitRequested).</summary>
        public static void Quit()
        {
            Host.quitRequested = true;
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.WindowsPlayer;
            isEditor = false;
            version = "1.0";
            openedURLs.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed defaults until the host sets them; Unity reports the real window or device values.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi { get; internal set; } = 96f;
    }

    /// <summary>
    /// Kept in memory; Save writes them to PlayerPrefs.json in Application.persistentDataPath, and
    /// the first use after a Host.Reset reads that file back, as a restarted game would.
    /// </summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static Store store;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, options));
        }

        /// <summary>Drops the in-memory values (not the file).</summary>
        internal static void Forget()
        {
            store = null;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset reads the file of that name (any extension) under Resources/ next to the
        /// running program; an AudioClip is a blank clip of that name (the sounds are missing art).
        /// Anything else, or a missing file, gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string fileName = Path.GetFileName(path);
            if (typeof(T) == typeof(AudioClip))
            {
                return (T)(Object)AudioClip.Blank(fileName);
            }
            if (typeof(T) != typeof(TextAsset))
            {
                return null;
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, fileName + ".*") : new string[0];
            if (files.Length == 0)
            {
                return null;
            }
            return (T)(Object)new TextAsset(File.ReadAllText(files[0])) { name = fileName };
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    /// <summary>Keeps the last messages for reading.</summary>
    public static class Debug
    {
        public static readonly List<(LogType type, string message)> logs = new List<(LogType, string)>();
        const int kept = 1000;

        /// <summary>
        /// The context argument is ignored here; in Unity it ties the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context = null)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message, Object context = null)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message, Object context = null)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            logs.Add((type, text));
            if (logs.Count > kept)
            {
                logs.RemoveAt(0);
            }
        }
    }
}
