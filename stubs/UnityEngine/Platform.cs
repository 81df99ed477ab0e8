// Engine stand-in: what calls out of the game (vibration, achievements, analytics, screenshots,
// the system cursor). Nothing leaves the process: each keeps what it is given in public static
// members a test can read, and Host.Reset clears them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Handheld
    {
        public static int vibrateCount { get; set; }

        public static void Vibrate() { vibrateCount++; }
    }

    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        /// <summary>Every ReportProgress, oldest first.</summary>
        public static readonly List<(string id, double progress)> reportedAchievements = new List<(string id, double progress)>();

        public static ILocalUser localUser { get { return user; } }

        /// <summary>Keeps the report and calls back with success.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reportedAchievements.Add((achievementID, progress));
            if (callback != null) callback(true);
        }

        internal static void Reset()
        {
            reportedAchievements.Clear();
            user.authenticated = false;
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null) callback(true);
            }
        }
    }

    public static class ScreenCapture
    {
        /// <summary>The file name of the last CaptureScreenshot (no file is written), null before any.</summary>
        public static string lastPath { get; set; }
        public static int lastSuperSize { get; set; }

        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            lastPath = filename;
            lastSuperSize = superSize;
        }
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>What the last SetCursor gave; a null texture is the system's arrow.</summary>
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }
        public static CursorMode mode { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            mode = cursorMode;
        }
    }

    /// <summary>The world part's statics, cleared on every Host.Reset.</summary>
    internal static class WorldStandIn
    {
#pragma warning disable CA2255 // the stand-in hooks itself to the host when it is loaded
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook()
        {
            Host.resetting += Reset;
        }

        static void Reset()
        {
            Handheld.vibrateCount = 0;
            Social.Reset();
            Analytics.Analytics.events.Clear();
            ScreenCapture.lastPath = null;
            ScreenCapture.lastSuperSize = 0;
            Cursor.visible = true;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            AudioSource.played.Clear();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Gizmos.color = Color.white;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        /// <summary>The stand-in's user signs in at once and calls back with success.</summary>
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>Every custom event sent, oldest first, with a copy of its values (empty when none).</summary>
        public static readonly List<(string name, Dictionary<string, object> values)> events = new List<(string name, Dictionary<string, object> values)>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add((customEventName, eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>()));
            return AnalyticsResult.Ok;
        }
    }
}
