// Engine stand-in: what calls out of the game (vibration, achievements, analytics, screenshots,
// the system cursor). Nothing leaves the process: what a test reads is kept in public static
// members, and Host.Reset clears them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Handheld
    {
        public static int vibrateCount { get; internal set; }

        public static void Vibrate() { vibrateCount++; }
    }

    public static class Social
    {
        /// <summary>Every ReportProgress, oldest first.</summary>
        public static readonly List<(string id, double progress)> reportedAchievements = new List<(string id, double progress)>();

        /// <summary>Keeps the report and calls back with success.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reportedAchievements.Add((achievementID, progress));
            if (callback != null) callback(true);
        }
    }

    public static class ScreenCapture
    {
        /// <summary>The file name of the last CaptureScreenshot (no file is written), null before any.</summary>
        public static string lastPath { get; internal set; }

        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            lastPath = filename;
        }
    }

    public enum CursorMode
    {
        Auto
    }

    /// <summary>The system cursor: nothing is drawn.</summary>
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>The cursor image last set, kept for reading; nothing is drawn.</summary>
        public static Texture2D texture { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
        }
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

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add((customEventName, eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>()));
            return AnalyticsResult.Ok;
        }
    }
}
