using UnityEngine;

/// <summary>
/// Handles logic to load, restart, or complete a (challenge) level - can be triggered through Events!
/// </summary>
public class LoadLevelHelper : MonoBehaviour {

    public float loadLevelDelay;

    public void LoadNextLevel()
    {
        if (LevelManager.instance)
        {
            LevelManager.LoadNextLevel(loadLevelDelay);
        }
        else
        {
            Debug.Log("No LevelManager was found, so we can't load a level!");
        }
    }

    public void FinishChallenge()
    {
        // fix for completing level where a challenge was already gotten!
        if (SaveGame.HasLevelSessionData(LevelManager.CurrentLevel()) && SaveGame.GetLevelChallengeCompleted(LevelManager.CurrentLevel()))
        {
            return;
        }

        if (LevelManager.instance)
        {
            LevelManager.ChallengeCompleted();
        }
        else
        {
            Debug.Log("No LevelManager was found, so we can't finish this challenge!");
        }
    }
}
