using UnityEngine;

/// <summary>
/// Reports the game's achievements to the platform's social service, each once: an unlocked
/// achievement is remembered in PlayerPrefs ("Achievement/&lt;name&gt;"), and forgotten again if the
/// report fails so a later unlock retries it.
/// </summary>
public class AchievementManager
{
    public static readonly AchievementManager instance = new AchievementManager();

    public enum AvailableAchievement
    {
        ForestCompleted,
        DryLandsCompleted,
        CityCompleted,
        SnowCompleted,
        FactoryCompleted,
        AllTargetsCompleted
    }

    private AchievementManager()
    {
    }

    public void UnlockAchievement(AvailableAchievement achievement)
    {
        string key = "Achievement/" + achievement;
        if (PlayerPrefs.GetInt(key, 0) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt(key, 1);
        Social.ReportProgress(achievement.ToString(), 100.0, success =>
        {
            if (!success)
            {
                PlayerPrefs.DeleteKey(key);
            }
        });
    }
}
