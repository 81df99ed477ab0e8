using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs: session data per level, the found state of each
/// findable per level and target set, and the last level and target set. Every change goes into
/// PlayerPrefs at once; SaveAllData writes them to disk.
/// </summary>
/// <remarks>
/// Keys: "Levels" lists every level with saved data ('|' between names). A level's session data
/// is marked by "Level/&lt;level&gt;" and its values sit under it ("Level/Jungle/Unlocked",
/// "Level/Jungle/EnoughFound/One", "Level/Jungle/CameraSize", ...). The findables saved for a level
/// and set are listed in "Level/&lt;level&gt;/Findables/&lt;set&gt;", each found state in
/// "Level/&lt;level&gt;/Found/&lt;set&gt;/&lt;findable&gt;". Then "LastLevel" and "LastTargetSet".
/// </remarks>
public static class SaveGame
{
    private const string levelsKey = "Levels";
    private const string lastLevelKey = "LastLevel";
    private const string lastTargetSetKey = "LastTargetSet";

    private const string visited = "Visited";
    private const string unlocked = "Unlocked";
    private const string challengeCompleted = "ChallengeCompleted";
    private const string forceAllFound = "ForceAllFound";
    private const string enoughFound = "EnoughFound/";
    private static readonly string[] levelValues =
        { visited, unlocked, challengeCompleted, forceAllFound, "CameraX", "CameraY", "CameraZ", "CameraSize" };

    private const char separator = '|';

    /////////////////////////////////////////////////////////////////////////
    // Level session data

    public static bool HasLevelSessionData(string level)
    {
        return PlayerPrefs.HasKey(LevelKey(level));
    }

    public static void AddLevelSessionData(string level)
    {
        PlayerPrefs.SetInt(LevelKey(level), 1);
        AddToList(levelsKey, level);
    }

    public static bool GetLevelVisited(string level)
    {
        return GetFlag(level, visited);
    }

    public static void SetLevelVisited(string level, bool value)
    {
        SetFlag(level, visited, value);
    }

    public static bool GetLevelUnlocked(string level)
    {
        return GetFlag(level, unlocked);
    }

    public static void SetLevelUnlocked(string level, bool value)
    {
        SetFlag(level, unlocked, value);
    }

    public static bool GetLevelChallengeCompleted(string level)
    {
        return GetFlag(level, challengeCompleted);
    }

    public static void SetLevelChallengeCompleted(string level, bool value)
    {
        SetFlag(level, challengeCompleted, value);
    }

    public static void SetLevelEnoughFound(string level, bool value, Findable.Set set)
    {
        SetFlag(level, enoughFound + set, value);
    }

    public static bool GetLevelForceAllFound(string level)
    {
        return GetFlag(level, forceAllFound);
    }

    /// <summary>
    /// 0 when no camera data is saved for the level.
    /// </summary>
    public static float GetLastCameraOrthographicSize(string level)
    {
        return PlayerPrefs.GetFloat(LevelKey(level, "CameraSize"), 0f);
    }

    public static void SetCameraData(string level, Vector3 position, float orthographicSize)
    {
        if (!CanStore(level))
        {
            return;
        }
        PlayerPrefs.SetFloat(LevelKey(level, "CameraX"), position.x);
        PlayerPrefs.SetFloat(LevelKey(level, "CameraY"), position.y);
        PlayerPrefs.SetFloat(LevelKey(level, "CameraZ"), position.z);
        PlayerPrefs.SetFloat(LevelKey(level, "CameraSize"), orthographicSize);
    }

    /// <summary>
    /// Completed when its challenge is, or when it has findables saved in the set and all are found.
    /// </summary>
    public static bool GetLevelCompleted(string level, Findable.Set set)
    {
        if (GetLevelChallengeCompleted(level))
        {
            return true;
        }
        List<string> findables = GetList(FindablesKey(level, set));
        foreach (string findable in findables)
        {
            if (PlayerPrefs.GetInt(FoundKey(level, set, findable), 0) != 1)
            {
                return false;
            }
        }
        return findables.Count > 0;
    }

    public static bool GetSetCompleted(Findable.Set set)
    {
        foreach (string level in LevelManager.levelSequence)
        {
            if (!GetLevelCompleted(level, set))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Gives each level that starts unlocked its session data and unlocks it.
    /// </summary>
    public static void VerifyLevels()
    {
        foreach (string level in LevelManager.levelSequence)
        {
            if (LevelManager.IsUnlockedLevel(level))
            {
                if (!HasLevelSessionData(level))
                {
                    AddLevelSessionData(level);
                }
                SetLevelUnlocked(level, true);
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////
    // Findables, saved for the current level and their own target set

    public static bool HasFindableData(Findable findable)
    {
        return PlayerPrefs.HasKey(FoundKey(findable));
    }

    public static void AddFindableData(Findable findable)
    {
        string level = LevelManager.CurrentLevel();
        PlayerPrefs.SetInt(FoundKey(findable), 0);
        AddToList(FindablesKey(level, findable.targetSet), findable.name);
        AddToList(levelsKey, level);
    }

    public static bool GetFindableFound(Findable findable)
    {
        return PlayerPrefs.GetInt(FoundKey(findable), 0) == 1;
    }

    public static void SetFindableFound(Findable findable, bool found)
    {
        PlayerPrefs.SetInt(FoundKey(findable), found ? 1 : 0);
    }

    /// <summary>
    /// Drops the findables saved for the level in the current target set that the level no longer
    /// holds, so they can't keep it from counting as completed.
    /// </summary>
    public static void VerifyFindables(string level)
    {
        Findable.Set set = LevelManager.targetSet;
        string key = FindablesKey(level, set);
        List<string> saved = GetList(key);
        List<string> held = saved.FindAll(name => Findable.targets.Exists(findable => findable.name == name));
        foreach (string name in saved)
        {
            if (!held.Contains(name))
            {
                PlayerPrefs.DeleteKey(FoundKey(level, set, name));
            }
        }
        SetList(key, held);
    }

    /////////////////////////////////////////////////////////////////////////
    // Last level and target set

    public static string GetLastLevel()
    {
        return PlayerPrefs.GetString(lastLevelKey, LevelManager.levelSequence[0]);
    }

    public static void SetLastLevel(string level)
    {
        PlayerPrefs.SetString(lastLevelKey, level);
    }

    public static Findable.Set GetLastTargetSet()
    {
        return (Findable.Set)PlayerPrefs.GetInt(lastTargetSetKey, (int)Findable.Set.One);
    }

    /////////////////////////////////////////////////////////////////////////
    // Saving and clearing

    /// <summary>
    /// Writes everything to disk, with the target set being played as the last one (a custom set
    /// has no progress, so it is never the one the next start continues).
    /// </summary>
    public static void SaveAllData()
    {
        if (LevelManager.targetSet != Findable.Set.Custom)
        {
            PlayerPrefs.SetInt(lastTargetSetKey, (int)LevelManager.targetSet);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Marks every findable saved for the level in the set not found, and clears the level's
    /// challenge and its enough-found flag for the set.
    /// </summary>
    public static void ResetLevel(string level, Findable.Set set)
    {
        foreach (string findable in GetList(FindablesKey(level, set)))
        {
            PlayerPrefs.SetInt(FoundKey(level, set, findable), 0);
        }
        if (HasLevelSessionData(level))
        {
            SetLevelChallengeCompleted(level, false);
            SetLevelEnoughFound(level, false, set);
        }
    }

    /// <summary>
    /// Clears all progress (and with includeSettings every other PlayerPrefs value too), leaving the
    /// save as a new game's: only the levels that start unlocked are.
    /// </summary>
    public static void ClearAllData(bool includeSettings)
    {
        if (includeSettings)
        {
            PlayerPrefs.DeleteAll();
        }
        else
        {
            foreach (string level in GetList(levelsKey))
            {
                ClearLevel(level);
            }
            PlayerPrefs.DeleteKey(levelsKey);
            PlayerPrefs.DeleteKey(lastLevelKey);
            PlayerPrefs.DeleteKey(lastTargetSetKey);
        }
        VerifyLevels();
    }

    private static void ClearLevel(string level)
    {
        PlayerPrefs.DeleteKey(LevelKey(level));
        foreach (string value in levelValues)
        {
            PlayerPrefs.DeleteKey(LevelKey(level, value));
        }
        foreach (Findable.Set set in System.Enum.GetValues(typeof(Findable.Set)))
        {
            foreach (string findable in GetList(FindablesKey(level, set)))
            {
                PlayerPrefs.DeleteKey(FoundKey(level, set, findable));
            }
            PlayerPrefs.DeleteKey(FindablesKey(level, set));
            PlayerPrefs.DeleteKey(LevelKey(level, enoughFound + set));
        }
    }

    /////////////////////////////////////////////////////////////////////////
    // Keys and stored lists

    private static string LevelKey(string level, string value = null)
    {
        return value == null ? "Level/" + level : "Level/" + level + "/" + value;
    }

    private static string FindablesKey(string level, Findable.Set set)
    {
        return LevelKey(level, "Findables/" + set);
    }

    private static string FoundKey(string level, Findable.Set set, string findable)
    {
        return LevelKey(level, "Found/" + set + "/" + findable);
    }

    private static string FoundKey(Findable findable)
    {
        return FoundKey(LevelManager.CurrentLevel(), findable.targetSet, findable.name);
    }

    private static bool GetFlag(string level, string value)
    {
        return PlayerPrefs.GetInt(LevelKey(level, value), 0) == 1;
    }

    private static void SetFlag(string level, string value, bool on)
    {
        if (CanStore(level))
        {
            PlayerPrefs.SetInt(LevelKey(level, value), on ? 1 : 0);
        }
    }

    /// <summary>
    /// A level's values are kept in its session data, so without it they are not stored.
    /// </summary>
    private static bool CanStore(string level)
    {
        if (HasLevelSessionData(level))
        {
            return true;
        }
        Debug.LogWarning("Level " + level + " has no session data, so this value isn't saved.");
        return false;
    }

    private static List<string> GetList(string key)
    {
        string stored = PlayerPrefs.GetString(key, string.Empty);
        return stored == string.Empty ? new List<string>() : new List<string>(stored.Split(separator));
    }

    private static void SetList(string key, List<string> list)
    {
        if (list.Count == 0)
        {
            PlayerPrefs.DeleteKey(key);
        }
        else
        {
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), list));
        }
    }

    private static void AddToList(string key, string item)
    {
        List<string> list = GetList(key);
        if (!list.Contains(item))
        {
            list.Add(item);
            SetList(key, list);
        }
    }
}
