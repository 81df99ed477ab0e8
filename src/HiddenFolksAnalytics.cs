using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics: times the player's stay in each level between StartRecordingTimeInLevel
/// and StopRecordingTimeInLevel, and sends each event through the engine's analytics with its
/// values, the level and the seconds spent in that level so far.
/// </summary>
public static class HiddenFolksAnalytics
{
    // seconds banked per level by earlier recordings
    private static readonly Dictionary<string, float> timeInLevel = new Dictionary<string, float>();
    private static string recordingLevel;
    private static float recordingStartTime;

    public static void StartRecordingTimeInLevel(string level)
    {
        // A recording still running is banked before the new one starts.
        if (recordingLevel != null)
        {
            timeInLevel[recordingLevel] = GetTimeInLevel(recordingLevel);
        }
        recordingLevel = level;
        recordingStartTime = Time.time;
    }

    /// <summary>
    /// Banks the time of the running recording of this level and sends it as "TimeInLevel".
    /// </summary>
    public static void StopRecordingTimeInLevel(string level)
    {
        if (recordingLevel != level)
        {
            return;
        }
        timeInLevel[level] = GetTimeInLevel(level);
        recordingLevel = null;
        Send("TimeInLevel", level, new Dictionary<string, object>());
    }

    public static void SendLevelStarted(string level)
    {
        Send("LevelStarted", level, new Dictionary<string, object>());
    }

    public static void SendTargetFound(string level, string target)
    {
        Send("TargetFound", level, new Dictionary<string, object> { { "target", target } });
    }

    public static void SendAllTargetsFound(string level)
    {
        Send("AllTargetsFound", level, new Dictionary<string, object>());
    }

    /// <summary>
    /// A quick tap in the world, at its world position.
    /// </summary>
    public static void SendTap(Vector3 position)
    {
        Send("Tap", LevelManager.CurrentLevel(), new Dictionary<string, object> { { "x", position.x }, { "y", position.y } });
    }

    private static float GetTimeInLevel(string level)
    {
        float time;
        timeInLevel.TryGetValue(level, out time);
        if (level == recordingLevel)
        {
            time += Mathf.Max(0f, Time.time - recordingStartTime);
        }
        return time;
    }

    private static void Send(string eventName, string level, Dictionary<string, object> data)
    {
        data["level"] = level;
        data["time"] = GetTimeInLevel(level);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, data);
    }
}
