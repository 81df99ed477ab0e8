using UnityEngine;
using UnityEngine.SceneManagement;
using MiniatureTools;

/// <summary>
/// Manages everything related the current level, including loading other levels, saving progress for the current level, 
/// and providing additional information about the Scene.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; the static helpers below still work without it, but the popups and
    /// achievement calls rely on other singletons being loaded.
    /// </summary>
    public static LevelManager instance;

    // naming all levels in the sequence purely for debug purposes
    // make sure to update the sequence here if you decide to add/remove levels!
    public static readonly string[] levelSequence = new string[]
    {
        "JungleTutorial",       // 0
        "Jungle",
        "TreetopWalk",
        "CampingTutorial",      // 3
        "Camping",
        "FarmTutorial",         // 5
        "Farm",
        "Desert",
        "SuburbTutorial",       // 8
        "Suburb",
        "BusStation",
        "City",
        "SnowTutorial",         // 12
        "SnowSki",
        "SnowMountain",
        "LabTutorial",          // 15
        "Lab",
        "FactoryTutorial",      // 17
        "Factory",
        "FactoryPuzzle"
    };

    // index numbers, based on the above sequence!
    private static readonly int[] unlockedLevels = new int[] { 0, 5, 8, 12, 15 };

    /// <summary>
    /// Theme arrays hold indices into levelSequence, so inserting or removing a level shifts every
    /// index after it and all theme arrays must be updated together.
    /// </summary>
    public static readonly int[] themeForest = new int[] { 0, 1, 2, 3, 4 };
    public static readonly int[] themeDryLands = new int[] { 5, 6, 7 };
    public static readonly int[] themeCity = new int[] { 8, 9, 10, 11 };
    public static readonly int[] themeSnow = new int[] { 12, 13, 14 };
    public static readonly int[] themeFactory = new int[] { 15, 16, 17, 18, 19 };

    /// <summary>
    /// These menu names all contain "Menu", which CurrentLevelIsMenu relies on; a new menu scene
    /// needs that substring too.
    /// </summary>
    public const string menuLevelSelection = "Menu-LevelSelection";
    public const string menuInBetween = "Menu-InBetween";
    public const string menuCredits = "Menu-Credits";

    // the set of targets that is currently being played
    public static Findable.Set targetSet = Findable.Set.One;

    // Make sure to set this to the name of the desired level - this level will have different feedback when all targets are found!
    public const string showRateGameAfterLevel = "Camping";

    // load in between other scenes
    public static string loadInBetween = string.Empty; // Signup, Rate, Quit
    /// <summary>
    /// Set by LoadLevel when a detour through the in-between menu is queued, so that menu knows
    /// where to continue.
    /// </summary>
    public static string levelToLoadAfterInBetween = string.Empty;

    // set to true to load the custom targets editor along with the next level!
    public static bool loadCustomTargetsEditorNext = false;

    /// <summary>
    /// Any scene whose name contains this substring counts as a menu, so a playable level must
    /// never include it in its name.
    /// </summary>
    private const string menuString = "Menu";


    /// <summary>
    /// Runs in the first scene of each launch; duplicate managers arriving with later scenes
    /// destroy themselves before subscribing to sceneLoaded, so the handler is registered only
    /// once.
    /// </summary>
    void Awake()
    {
        // every time a Scene is loaded, execute logic, such as checking which level we're on, checking timing values, and handling targets.
        // instantiate the LevelManager as a Singleton (loaded in once, then persisted across all levels)
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        // Persisting this object keeps the sceneLoaded subscription and static state alive across
        // single-mode scene loads.
        DontDestroyOnLoad(gameObject);

        SceneManager.sceneLoaded += OnSceneLoaded;

        // every time the game is loaded, we check to see if the game should load our last level. If so, we load it, but otherwise, we just
        // play the scene that we intended to!
        SaveGame.VerifyLevels();

        // In the editor with playOpenSceneInEditor on, the inspector's target set wins over the
        // saved one so the open scene can be tested directly.
        if (Application.isEditor && Sett.ings && Sett.ings.playOpenSceneInEditor)
        {
            targetSet = Sett.ings.targetSetInEditor;
        }
        else
        {
            targetSet = SaveGame.GetLastTargetSet();
        }

        string firstLevelToLoad = SaveGame.GetLastLevel();
        // Only jump to the saved level if it differs from the open scene and is a known level or
        // the level selection menu, and never while the editor is set to play the open scene.
        if (firstLevelToLoad != CurrentLevel() && (HasLevel(firstLevelToLoad) || firstLevelToLoad == menuLevelSelection)
            && (!Application.isEditor || Sett.ings && !Sett.ings.playOpenSceneInEditor))
        {
                // The new scene's load fires OnSceneLoaded through the subscription above, so it
                // is not called manually here.
                SceneManager.LoadScene(firstLevelToLoad, LoadSceneMode.Single);
        }
        else
        {
            // The first scene was already loaded before this subscription existed, so its setup
            // has to be run by hand.
            OnSceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        }
    }


    void Update()
    {
        if (Sett.ings && Sett.ings.enableDebugShortkeys)
        {
            // A fifth simultaneous touch acts as a debug shortcut to the signup detour.
            if (Input.touchCount > 4 && Input.GetTouch(4).phase == TouchPhase.Began)
            {
                loadInBetween = "Signup";
                LoadMenu();
            }

            if (Input.GetKey(KeyCode.LeftControl))
            {
                // force finish level
                if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
                {
                    if (!HasLevel(CurrentLevel()))
                    {
                        return;
                    }

                    // if there are any targets, find all of them
                    if (Findable.LevelHasTargets())
                    {
                        // Marking every target found before reporting one makes TargetFound see
                        // the level as fully completed.
                        foreach (Findable findable in Findable.targets)
                        {
                            findable.wasFound = true;
                        }
                        // Assumes LevelHasTargets guarantees at least one entry in targets.
                        TargetFound(Findable.targets[0]);
                    }
                    else
                    {
                        ChallengeCompleted(); // there are no targets, so we can simply complete this level
                    }

                    // The next level is unlocked here as well so the shortcut does not depend on
                    // TargetFound's unlock threshold.
                    if (!CurrentLevelIsLastLevel())
                    {
                        if (!SaveGame.HasLevelSessionData(NextLevel()))
                        {
                            SaveGame.AddLevelSessionData(NextLevel());
                        }
                        SaveGame.SetLevelUnlocked(NextLevel(), true);
                    }
                }
                // restart level (reset targets)
                else if (Input.GetKeyDown(KeyCode.R))
                {
                    if (Findable.targets.Count > 0)
                    {
                        foreach (Findable findable in Findable.targets)
                        {
                            findable.wasFound = false;
                        }
                    }
                    else
                    {
                        SaveGame.SetLevelChallengeCompleted(CurrentLevel(), false);
                    }
                    // Reloading the same scene re-runs OnSceneLoaded and the in-game additive
                    // scene.
                    LoadLevel(CurrentLevel());
                }

                // next level
                if (Input.GetKeyDown(KeyCode.Period))
                {
                    LoadLevel(NextLevel());
                }

                // previous level
                if (Input.GetKeyDown(KeyCode.Comma))
                {
                    LoadLevel(PreviousLevel());
                }

                // load a level directly
                if (Input.GetKey(KeyCode.L))
                {
                    // Trailer Levels
                    if (Input.GetKeyDown(KeyCode.Alpha1))
                    {
                        LoadLevel("Trailer-Snow");
                    }
                    else if (Input.GetKeyDown(KeyCode.M))
                    {
                        LoadLevel("iMessage");
                    }
                }
            }
        }
    }


    /// <summary>
    /// Records the find, unlocks the next level once the unlock threshold is reached, shows
    /// progress feedback, then saves; saving last keeps all flags in one write.
    /// </summary>
    public static void TargetFound(Findable findable)
    {
        HiddenFolksAnalytics.SendTargetFound(CurrentLevel(), findable.name);
        if (Findable.AllFound())
        {
            HiddenFolksAnalytics.SendAllTargetsFound(CurrentLevel());
        }


        bool justUnlockedNextLevel = false;
        // Exactly zero means this find crossed the threshold; later finds keep setting the flag,
        // which is harmless since it is already true.
        if (Findable.TargetsLeftForUnlock() == 0)
        {
            SaveGame.SetLevelEnoughFound(CurrentLevel(), true, targetSet);
            justUnlockedNextLevel = true;
            // The last level has no successor, and NextLevel would index past the end of
            // levelSequence.
            if (!CurrentLevelIsLastLevel())
            {
                // Session data must exist before the unlocked flag can be stored for that level.
                if (!SaveGame.HasLevelSessionData(NextLevel()))
                {
                    SaveGame.AddLevelSessionData(NextLevel());
                }
                if (!SaveGame.GetLevelUnlocked(NextLevel()))
                {
                    SaveGame.SetLevelUnlocked(NextLevel(), true);
                }
            }
        }

        DetermineProgressFeedback(justUnlockedNextLevel, false);
        SaveGame.SaveAllData();
    }

    
    /// <summary>
    /// Levels without targets finish through this path; it always counts as unlocking the next
    /// level for feedback purposes.
    /// </summary>
    public static void ChallengeCompleted()
    {
        HiddenFolksAnalytics.SendAllTargetsFound(CurrentLevel());
        SaveGame.SetLevelChallengeCompleted(CurrentLevel(), true);

        if (!CurrentLevelIsLastLevel())
        {
            if (!SaveGame.HasLevelSessionData(NextLevel()))
            {
                SaveGame.AddLevelSessionData(NextLevel());
            }
            if (!SaveGame.GetLevelUnlocked(NextLevel()))
            {
                SaveGame.SetLevelUnlocked(NextLevel(), true);
            }
        }

        DetermineProgressFeedback(true, true);
        SaveGame.SaveAllData();
    }


    /// <summary>
    /// Picks which popup or panel to show; the set-completed case replaces the normal level popup
    /// and also routes the next launch to the level selection menu.
    /// </summary>
    private static void DetermineProgressFeedback(bool unlockedNextLevelNow, bool completedAsChallenge)
    {
        bool levelCompletedBeforeUpdate = SaveGame.GetLevelCompleted(CurrentLevel(), targetSet); // check if all targets were found before the SaveGame is updated!
        bool nextLevelCompletedAlready = false;
        if (levelCompletedBeforeUpdate && !CurrentLevelIsLastLevel())
        {
            nextLevelCompletedAlready = SaveGame.GetLevelCompleted(NextLevel(), targetSet); // check if next level was completed already before the SaveGame is updated!
        }
        // The popup announces a new level only when the next one exists and was not already
        // completed in this target set.
        bool newLevelUnlocked = !nextLevelCompletedAlready && !CurrentLevelIsLastLevel();

        // if we found all targets
        if (levelCompletedBeforeUpdate)
        {
            // Theme achievements are only checked when this level counts as completed, since a
            // theme needs every one of its levels completed.
            CheckAllAchievements();

            // @HiddenFolks if the whole set is completed, present a special feedback popup rather than the default "level completed" status.
            if (SaveGame.GetSetCompleted(targetSet))
            {
                LevelProgressPopup.instance.OpenForGameCompleted();
                LevelProgressPanel.instance.ShowCreditsNext();
                AchievementManager.instance.UnlockAchievement(AchievementManager.AvailableAchievement.AllTargetsCompleted);

                // send players to sign up to the newsletter!
                if (PlayerPrefs.GetInt("Subscribed", 0) == 0)
                {
                    loadInBetween = "Signup";
                }
                // if players return to the game, they will be notified that there's a new set of targets waiting for them!
                SaveGame.SetLastLevel(menuLevelSelection);
            }
            // otherwise, show the default case!
            else
            {
                LevelProgressPopup.instance.Open(!completedAsChallenge, completedAsChallenge, newLevelUnlocked);
                LevelProgressPanel.instance.ShowLoadLevelButton();
            }
        }
        else if (unlockedNextLevelNow)
        {
            LevelProgressPopup.instance.Open(false, false, newLevelUnlocked);
            LevelProgressPanel.instance.ShowLoadLevelButton();
        }
        else
        {
            // No threshold crossed on this find; a level unlocked earlier keeps offering the load
            // button, otherwise the remaining count is shown.
            if (Findable.TargetsLeftForUnlock() <= 0)
            {
                LevelProgressPanel.instance.ShowLoadLevelButton();
            }
            else
            {
                LevelProgressPanel.instance.ShowTargetsLeft();
            }
        }
    }


    /// <summary>
    /// Move to the first level in the game, based on the LevelManager progression sequence.
    /// </summary>
    public static void LoadFirstLevel()
    {
        LoadLevel(levelSequence[0]);
    }

    public static void LoadMenu()
    {
        LoadLevel(menuLevelSelection);
    }

    public static void LoadCredits()
    {
        LoadLevel(menuCredits);
    }
    
    public static void LoadLevelAfterInBetween()
    {
        loadInBetween = string.Empty; // the detour is done; left set, LoadLevel would queue it again
        LoadLevel(levelToLoadAfterInBetween);
    }

    /// <summary>
    /// Move to the next level in the game, based on the LevelManager progression sequence. If this is the last level, than move to the level selection screen!
    /// </summary>
    /// <param name="delay">delay time between unloading current level and loading the new level</param>
    public static void LoadNextLevel(float delay = 0f)
    {
        if (CurrentLevelIsLastLevel())
        {
            LoadLevel(menuLevelSelection, delay);
        }
        else
        {
            LoadLevel(NextLevel(), delay);
        }
    }


    /// <summary>
    /// Load a level that already exists within the boundaries of the LevelManager.
    /// </summary>
    /// <param name="levelToLoad">name of the level/scene to load.</param>
    /// <param name="delay">delay time between unloading current level and loading the new level</param>
    public static void LoadLevel(string levelToLoad, float delay = 0f)
    {
        // Menus have no time recording or camera to save, so both are skipped when leaving one.
        if (!CurrentLevelIsMenu())
        {
            HiddenFolksAnalytics.StopRecordingTimeInLevel(CurrentLevel());

            // A zero stored size is used as the marker for no camera data, so only levels that
            // already have saved camera data get it updated.
            if (SaveGame.GetLastCameraOrthographicSize(CurrentLevel()) != 0f)
            {
                SaveGame.SetCameraData(CurrentLevel(), Camera.main.transform.position, Camera.main.orthographicSize);
            }
        }

        // ignore the "credits" and "inbetween" levels when we save the last level the player visited!
        if (levelToLoad != menuCredits && levelToLoad != menuInBetween && (Application.platform != RuntimePlatform.tvOS 
            || Application.platform == RuntimePlatform.tvOS && levelToLoad != menuLevelSelection) && !SaveGame.GetSetCompleted(targetSet))
        {
            SaveGame.SetLastLevel(levelToLoad);
        }

        // @HiddenFolks show Rate Game signup if 1) game hasn't been rated yet & 2) the current version hasn't been rated yet. uses string parsing to 
        // observe x.y.z versions and whether the values of x and y match!
        if (Application.platform == RuntimePlatform.IPhonePlayer && Application.installMode != ApplicationInstallMode.Enterprise
            && LevelManager.CurrentLevel() == showRateGameAfterLevel && Sett.ings && !Sett.ings.eventMode 
            && PlayerPrefs.GetString("RatedGame", "1.0").Substring(0, 3) != Application.version.Substring(0, 3))
        {
            loadInBetween = "Rate";
        }

        // Any queued detour loads the in-between menu first and stores the real destination for
        // LoadLevelAfterInBetween.
        if (loadInBetween != string.Empty)
        {
            levelToLoadAfterInBetween = levelToLoad;
            ScreenFade.FadeInAndLoadLevel(menuInBetween, delay);
        }
        else
        {
            ScreenFade.FadeInAndLoadLevel(levelToLoad, delay);
        }
    }

    public static void LoadCustomLevelEditor(string levelToLoad)
    {
        // Camera and time are saved only for regular levels, since a custom set has no tracked
        // progress.
        if (targetSet != Findable.Set.Custom && !CurrentLevelIsMenu())
        {
            HiddenFolksAnalytics.StopRecordingTimeInLevel(CurrentLevel());
            SaveGame.SetCameraData(CurrentLevel(), Camera.main.transform.position, Camera.main.orthographicSize);
        }

        // Consumed in OnSceneLoaded to add the builder scene instead of the in-game scene.
        loadCustomTargetsEditorNext = true;
        ScreenFade.FadeInAndLoadLevel(levelToLoad, 0);
    }

    public static void LoadCustomTargetsWaitingRoom()
    {
        ScreenFade.FadeInAndLoadLevel("Menu-CustomLevelWaitingRoom");
    }

    public static void LoadCustomTargetsLevel(string levelToLoad)
    {
        targetSet = Findable.Set.Custom;
        ScreenFade.FadeInAndLoadLevel(levelToLoad);
    }

    public static void ExitCustomLevel(string levelToLoad)
    {
        targetSet = Findable.Set.One;
        ScreenFade.FadeInAndLoadLevel(levelToLoad);
    }

    /// <summary>
    /// Instantly loads a new level, without analytics, session data, visual/progress tracking.
    /// </summary>
    public static void LoadScene(string levelToLoad)
    {
        // Saving first, since this path skips the bookkeeping done by LoadLevel.
        SaveGame.SaveAllData();
        SceneManager.LoadScene(levelToLoad, LoadSceneMode.Single);
    }


    /// <summary>
    /// Single loads decide which additive scene to add; the order of checks matters because the
    /// builder flag wins over menus and waiting room names.
    /// </summary>
    private void OnSceneLoaded(Scene s, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Single)
        {
            if (loadCustomTargetsEditorNext)
            {
                loadCustomTargetsEditorNext = false; // consumed: only the next level gets the builder
                // The builder takes the place of the in-game scene, and returning early skips
                // analytics and visit tracking.
                SceneManager.LoadScene("Additive-CustomBuilder", LoadSceneMode.Additive); // always named Additive-CustomBuilder
                return;
            }
            else if (CurrentLevelIsCustomTargetsWaitingRoom())
            {
                return;
            }
            else if (CurrentLevelIsMenu())
            {
                // platforms other than tvOS always show the cursor in the main menu.
                if (Application.platform != RuntimePlatform.tvOS)
                {
                    CustomCursor.SetCursorVisible(true);
                }
                return;
            }

            // all playable levels need the in-game scene.
            else
            {
                // Additive loads fire this handler again with mode Additive, which is handled by
                // the final else branch.
                SceneManager.LoadScene("Additive-InGame", LoadSceneMode.Additive); // always named Additive-INGame
            }


            // @HiddenFolksAnalytics
            if (targetSet == Findable.Set.Custom)
            {
                // Custom target runs are kept out of analytics and level progress.
                return;
            }

            HiddenFolksAnalytics.SendLevelStarted(CurrentLevel());
            HiddenFolksAnalytics.StartRecordingTimeInLevel(CurrentLevel());

            // if this level hasn't been visited, add it to the Save Game list (only when starting a new game, where this completed list is empty)
            if (!SaveGame.HasLevelSessionData(s.name))
            {
                SaveGame.AddLevelSessionData(s.name);
            }

            SaveGame.SetLevelVisited(s.name, true);

            // if we're visiting the first level, unlock that level as well!
            if (s.name == levelSequence[0])
            {
                // The first level has no predecessor to unlock it, so visiting it unlocks it.
                SaveGame.SetLevelUnlocked(CurrentLevel(), true);
            }
        }
        else // Additive!
        {
            CustomCursor.SetCursorVisible(true); // in case this didn't happen already!
        }
    }

    /// <summary>
    /// Uses the active scene; additively loaded scenes do not change the result as long as the
    /// level scene stays active.
    /// </summary>
    public static string CurrentLevel()
    {
        return SceneManager.GetActiveScene().name;
    }

    public static bool CurrectLevelIsFirstLevel()
    {
        return CurrentLevel() == levelSequence[0];
    }

    /// <summary>
    /// Returns true if the current level is not any of the main playable levels.
    /// </summary>
    public static bool CurrentLevelIsMenu()
    {
        return CurrentLevel().Contains(menuString);
    }

    /// <summary>
    /// Returns true if the current level is the last level in the LevelManager's level sequence.
    /// </summary>
    public static bool CurrentLevelIsLastLevel()
    {
        return CurrentLevel() == levelSequence[levelSequence.Length - 1];
    }

    /// <summary>
    /// Returns true if the current level is the Custom Targets Level as played on an actual Level.
    /// </summary>
    public static bool CurrentLevelIsCustomTargetsWaitingRoom()
    {
        return CurrentLevel().Contains("WaitingRoom");
    }


    /// <summary>
    /// Check if the level is a initial playable level, in case we got 'back' to the level progression screen when we should not be able to.
    /// </summary>
    public static bool CurrentLevelNeedsReloadAfterProgressUpdate()
    {
        return HasLevel(CurrentLevel()) || CurrentLevel() == menuLevelSelection;
    }

    /// <summary>
    /// Returns a string of the previous level in the LevelManager's level sequence.
    /// </summary>
    public static string PreviousLevel()
    {
        // Throws for the first level (index -1) and for scenes not in the sequence; the overload
        // with a reference level guards these cases.
        return levelSequence[System.Array.IndexOf(levelSequence, CurrentLevel()) - 1];
    }

    /// <summary>
    /// Returns a string of the previous level in the LevelManager's level sequence.
    /// </summary>
    public static string PreviousLevel(string referenceLevel)
    {
        if (referenceLevel == levelSequence[0])
        {
            return levelSequence[0];
        }

        int levelIndex = System.Array.IndexOf(levelSequence, referenceLevel);
        if (levelIndex == -1)
        {
            Debug.LogError("Tried getting a previous level based on a reference level (" + referenceLevel + ") that's not in the required level sequence!");
            return string.Empty;
        }
        return levelSequence[levelIndex - 1];
    }

    /// <summary>
    /// Returns a string of the next level in the LevelManager's level sequence.
    /// </summary>
    public static string NextLevel()
    {
        // Throws on the last level and returns the first level for scenes outside the sequence,
        // because IndexOf gives -1 and adding 1 makes 0; callers check CurrentLevelIsLastLevel
        // first.
        return levelSequence[System.Array.IndexOf(levelSequence, CurrentLevel()) + 1];
    }

    /// <summary>
    /// Returns a string of the next level in the LevelManager's level sequence.
    /// </summary>
    public static string NextLevel(string referenceLevel)
    {
        // The last level returns itself rather than running past the end of the array.
        if (referenceLevel == levelSequence[levelSequence.Length - 1])
        {
            return levelSequence[levelSequence.Length - 1];
        }

        int levelIndex = System.Array.IndexOf(levelSequence, referenceLevel);
        if (levelIndex == -1)
        {
            Debug.LogError("Tried getting a next level based on a reference level (" + referenceLevel + ") that's not in the required level sequence!");
            return string.Empty;
        }
        return levelSequence[levelIndex + 1];
    }

    /// <summary>
    /// Returns a string of the last level in the LevelManager's level sequence.
    /// </summary>
    public static string LastLevel()
    {
        return levelSequence[levelSequence.Length - 1];
    }

    /// <summary>
    /// Returns a boolean indicating whether a level (scene) exists. This can only be used for sequence levels (the actual playable levels)!
    /// </summary>
    public static bool HasLevel(string levelName)
    {
        return System.Array.IndexOf(levelSequence, levelName) != -1;
    }

    /// <summary>
    /// Returns a boolean indicating whether a playable level is normally unlocked when starting the game.
    /// </summary>
    public static bool IsUnlockedLevel(string levelName)
    {
        // An unknown name gives index -1, which is not in unlockedLevels, so the result is false.
        int index = System.Array.IndexOf(levelSequence, levelName);
        if (System.Array.IndexOf(unlockedLevels, index) != -1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Call this method when you find a new target, at the end of a level, or at any other possible moments where you want to check for
    /// achievement status.
    /// </summary>
    private static void CheckAllAchievements()
    {
        // Each theme array is matched by index, so a level only triggers the check for its own
        // theme.
        int current = System.Array.IndexOf(levelSequence, CurrentLevel());
        if (current == -1)
        {
            Debug.LogWarning("level isn't in required level sequence. skipping achievements check.");
            return;
        }

        // if the current level belongs to the forest theme, check whether the whole theme has been completed.
        if (System.Array.IndexOf(themeForest, current) != -1)
        {
            CheckAchievement(themeForest, AchievementManager.AvailableAchievement.ForestCompleted);
        }

        if (System.Array.IndexOf(themeDryLands, current) != -1)
        {
            CheckAchievement(themeDryLands, AchievementManager.AvailableAchievement.DryLandsCompleted);
        }

        if (System.Array.IndexOf(themeCity, current) != -1)
        {
            CheckAchievement(themeCity, AchievementManager.AvailableAchievement.CityCompleted);
        }

        if (System.Array.IndexOf(themeFactory, current) != -1)
        {
            CheckAchievement(themeFactory, AchievementManager.AvailableAchievement.FactoryCompleted);
        }

        if (System.Array.IndexOf(themeSnow, current) != -1)
        {
            CheckAchievement(themeSnow, AchievementManager.AvailableAchievement.SnowCompleted);
        }
    }

    private static void CheckAchievement(int[] themeArray, AchievementManager.AvailableAchievement achievement)
    {
        bool allLevelsInThemeCompleted = true;
        for (int i = 0; i < themeArray.Length; i++)
        {
            // Stops at the first incomplete level; every level in the theme must be completed in
            // the current target set.
            if (!SaveGame.GetLevelCompleted(LevelManager.levelSequence[themeArray[i]], targetSet))
            {
                allLevelsInThemeCompleted = false;
                break;
            }
        }

        if (allLevelsInThemeCompleted)
        {
            AchievementManager.instance.UnlockAchievement(achievement);
        }
    }


    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (!CurrentLevelIsMenu())
            {
                HiddenFolksAnalytics.StopRecordingTimeInLevel(CurrentLevel());

                // Camera data is written only for levels that already have session data to store
                // it in.
                if (SaveGame.HasLevelSessionData(CurrentLevel()))
                {
                    SaveGame.SetCameraData(CurrentLevel(), Camera.main.transform.position, Camera.main.orthographicSize);
                }
            }

            SaveGame.SaveAllData();
        }

        // when returning to the game after startup, we only track the time in regular levels...
        else if (Time.time > 1f && targetSet != Findable.Set.Custom && !CurrentLevelIsMenu())
        {
            HiddenFolksAnalytics.StartRecordingTimeInLevel(CurrentLevel());
        }
    }

    void OnApplicationQuit()
    {
        // Quitting goes through the same save path as pausing.
        OnApplicationPause(true);
    }
}
