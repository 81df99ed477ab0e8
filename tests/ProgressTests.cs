/*
 * Drives the game through its real start-up (Game.Start) and through simulated taps, key presses
 * and button clicks, then checks the save (SaveGame), level progress (Findable, the progress popup
 * and panel), scene travel (LevelManager), analytics and achievements. The helpers at the top find
 * scene objects by name, tap a findable at its projected screen position, load a level and wait
 * out its fade, and read the popup's state. Every test begins with Game.Start, which leaves
 * JungleTutorial loaded, and Host.Frames advances the game frame by frame so fades and loads can
 * finish before the checks. Host.Quit followed by Game.Start(keepSave: true) tests what survives a
 * restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 3: the save, the level progress, the scene travel and the start, through the game as it
/// starts (tests/Game.cs) and the player's taps.
/// </summary>
public class ProgressTests
{
    static GameObject Named(string name)
    {
        // First throws if no transform has this name; with duplicates it takes whichever one
        // FindObjectsOfType lists first.
        return Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
    }

    static void Press(string button)
    {
        // Calls the onClick listeners directly rather than simulating a pointer, so the button's
        // interactable state is not checked.
        Named(button).GetComponent<Button>().onClick.Invoke();
    }

    static void Find(Findable target)
    {
        // Projects the findable's world position to the screen and taps there, so the find takes
        // the same input path as a player's tap.
        Player.Tap(Player.ScreenOf(target.transform.position));
    }

    /// <summary>Loads the level as the game does and waits until its fade from white is over.</summary>
    static void Load(string level)
    {
        LevelManager.LoadLevel(level);
        Settle();
        // Fails if the 60 frames of Settle were not enough for the scene to change.
        Assert.Equal(level, LevelManager.CurrentLevel());
    }

    /// <summary>Time for a fade to white, a load and the fade back.</summary>
    static void Settle()
    {
        // Sixty frames is the fixed budget these tests allow for a fade, a load and the fade back;
        // tests that use Game.WaitForScene wait on the scene name instead.
        Host.Frames(60);
    }

    static bool PopupOpen(string title)
    {
        LevelProgressPopup popup = LevelProgressPopup.instance;
        // Compares the title label's term string, not the text it displays, and counts the popup
        // as open only while its window is active.
        return popup.window.activeSelf && popup.titleLabel.mTerm == title;
    }

    static void ClosePopup()
    {
        LevelProgressPopup.instance.closeButton.onClick.Invoke();
    }

    /// <summary>Every level but the given ones counts as completed (its challenge is done).</summary>
    static void CompleteAllBut(params string[] levels)
    {
        // Each level gets a session entry and is then unlocked and flagged challenge-completed,
        // which the tests treat as completed; Except also drops duplicate names.
        foreach (string level in LevelManager.levelSequence.Except(levels))
        {
            SaveGame.AddLevelSessionData(level);
            SaveGame.SetLevelUnlocked(level, true);
            SaveGame.SetLevelChallengeCompleted(level, true);
        }
    }

    // ---- the jobs ----

    [Fact]
    public void StartSetsUpTheFirstLevelAndTheNextRunContinues()
    {
        Game.Start();
        Assert.Equal("JungleTutorial", LevelManager.CurrentLevel());
        Assert.NotNull(InGameInterface.instance);
        Assert.True(SaveGame.GetLevelVisited("JungleTutorial") && SaveGame.GetLevelUnlocked("JungleTutorial"));
        // Where keeps levelSequence order, so this also checks that the five unlocked levels
        // appear in this order.
        Assert.Equal(new[] { "JungleTutorial", "FarmTutorial", "SuburbTutorial", "SnowTutorial", "LabTutorial" },
            LevelManager.levelSequence.Where(SaveGame.GetLevelUnlocked));
        Assert.False(SaveGame.GetLevelVisited("FarmTutorial"));

        Load("Jungle");
        // After a second scene has loaded there is still exactly one LevelManager, so it carries
        // over between scenes without duplicating.
        Assert.Single(Object.FindObjectsOfType<LevelManager>());
        Find(Game.Targets()[0]);
        Host.Quit();

        // The restart resumes Jungle, the last level, and keeps the first find while the second
        // target stays unfound.
        Game.Start(keepSave: true);
        Assert.True(Game.WaitForScene("Jungle"));
        Assert.NotNull(InGameInterface.instance);
        Assert.True(Game.Targets()[0].wasFound);
        Assert.False(Game.Targets()[1].wasFound);
    }

    [Fact]
    public void FindsUnlockTheNextLevelAtTheThresholdThenCompleteTheLevel()
    {
        Game.Start();
        Load("Jungle");
        Findable[] targets = Game.Targets();
        for (int i = 0; i < 3; i++)
        {
            Find(targets[i]);
        }
        // Jungle has five targets and unlocks at four, so three finds leave 4 - 3 = 1 on the panel
        // and open no popup yet.
        Assert.Equal(3, Findable.FoundCount());
        Assert.False(SaveGame.GetLevelUnlocked("TreetopWalk"));
        Assert.Equal("1", LevelProgressPanel.instance.targetsLeftText.text);
        Assert.False(LevelProgressPopup.instance.window.activeSelf);

        // The fourth find reaches the threshold: it unlocks TreetopWalk, opens the enough-found
        // popup with the new-level message and shows the panel's load button.
        Find(targets[3]);
        Assert.True(SaveGame.GetLevelUnlocked("TreetopWalk"));
        Assert.True(PopupOpen("Interface/PopupEnoughFound"));
        Assert.Equal("Interface/PopupNewLevelUnlocked", LevelProgressPopup.instance.messageLabel.mTerm);
        Assert.True(LevelProgressPanel.instance.loadLevelButton.gameObject.activeSelf);
        ClosePopup();

        // The fifth and last find marks Jungle completed for Set.One and sends an AllTargetsFound
        // event naming the level.
        Find(targets[4]);
        Assert.True(PopupOpen("Interface/PopupAllFound"));
        Assert.True(SaveGame.GetLevelCompleted("Jungle", Findable.Set.One));
        Assert.Contains(UnityEngine.Analytics.Analytics.events, e => e.name == "AllTargetsFound" && (string)e.values["level"] == "Jungle");

        // The panel's button then loads the level unlocked at the threshold.
        LevelProgressPanel.instance.loadLevelButton.onClick.Invoke();
        Assert.True(Game.WaitForScene("TreetopWalk"));
    }

    [Fact]
    public void PressingAChallengesGoalCompletesItOnceAndMovesOn()
    {
        Game.Start();
        Load("TreetopWalk");
        Vector2 goal = Player.ScreenOf(Named("Goal").transform.position);
        // The first tap on the goal completes the challenge, unlocks CampingTutorial and opens the
        // challenge popup.
        Player.Tap(goal);
        Assert.True(SaveGame.GetLevelCompleted("TreetopWalk", Findable.Set.One));
        Assert.True(SaveGame.GetLevelUnlocked("CampingTutorial"));
        Assert.True(PopupOpen("Interface/PopupChallengeCompleted"));
        ClosePopup();

        // a second press doesn't complete it again, but still moves on
        Player.Tap(goal);
        Assert.False(LevelProgressPopup.instance.window.activeSelf);
        // The scene is still TreetopWalk right after the second tap; the move to CampingTutorial
        // only lands after the fade.
        Assert.Equal("TreetopWalk", LevelManager.CurrentLevel());
        Assert.True(Game.WaitForScene("CampingTutorial"));
    }

    [Fact]
    public void LevelsLoadThroughTheFadeSavingTheLastLevelAndPausingSaves()
    {
        Game.Start();
        Settle();
        LevelManager.LoadLevel("Jungle");
        Host.Frames(3);
        // Three frames after LoadLevel the old level is still current and the fade image is
        // showing, so the load waits for the fade out.
        Assert.Equal("JungleTutorial", LevelManager.CurrentLevel());
        Assert.True(Object.FindObjectOfType<ScreenFade>().image.enabled);
        Assert.True(Game.WaitForScene("Jungle", 1f));
        // The last level is saved once the new scene has arrived.
        Assert.Equal("Jungle", SaveGame.GetLastLevel());

        Camera.main.transform.position = new Vector3(1, 2, -10);
        // Pausing writes the save; the assertions below then check the camera size, last level and
        // visited flag as read back.
        Host.Pause(true);
        Host.SetDataPath(Application.persistentDataPath); // read back what was written
        Assert.Equal(Camera.main.orthographicSize, SaveGame.GetLastCameraOrthographicSize("Jungle"));
        Assert.Equal("Jungle", SaveGame.GetLastLevel());
        Assert.True(SaveGame.GetLevelVisited("Jungle"));

        // the credits aren't kept as the last level, the menu and the levels are
        Load(LevelManager.menuCredits);
        // The credits leave the last level unchanged, while the level selection menu replaces it
        // below.
        Assert.Equal("Jungle", SaveGame.GetLastLevel());
        LevelManager.LoadFirstLevel();
        Assert.True(Game.WaitForScene("JungleTutorial"));
        LevelManager.LoadMenu();
        Assert.True(Game.WaitForScene(LevelManager.menuLevelSelection));
        Assert.Equal(LevelManager.menuLevelSelection, SaveGame.GetLastLevel());
    }

    [Fact]
    public void LevelSelectionShowsEachLevelsStateAndLoadsTheUnlockedOnes()
    {
        Game.Start();
        // Completes the first five levels of the sequence and leaves the rest untouched.
        CompleteAllBut(LevelManager.levelSequence.Skip(5).ToArray()); // the forest
        SaveGame.SetLevelVisited("FarmTutorial", true);
        Load(LevelManager.menuLevelSelection);

        LevelSelectionInterface menu = LevelSelectionInterface.instance;
        Image State(string level)
        {
            return Named(level).GetComponent<LevelSelectionButton>().stateImage;
        }
        // Completed shows levelDone, visited but not completed shows levelInProgress, unlocked but
        // unvisited shows levelAvailable, and locked shows levelLock.
        Assert.Same(menu.levelDone, State("Jungle").sprite);
        Assert.Same(menu.levelInProgress, State("FarmTutorial").sprite);
        Assert.Same(menu.levelAvailable, State("SuburbTutorial").sprite);
        Assert.Same(menu.levelLock, State("Farm").sprite);
        // scrolled to the first unlocked level not yet completed
        Assert.Equal("DryLands", menu.scroller.GetRectClosestToCenter().name);

        Press("Farm");
        Host.Frames(60);
        // A locked level plays the Error sound and, even after 60 frames, leaves the menu in
        // place.
        Assert.Equal("Error", AudioSource.played.Last().clip.name);
        Assert.Equal(LevelManager.menuLevelSelection, LevelManager.CurrentLevel());

        Press("Options");
        // Opening the settings hides the level scroller; CloseSettings hides the settings panel
        // again.
        Assert.True(menu.settingsPanel.activeSelf);
        Assert.False(menu.scroller.gameObject.activeSelf);
        menu.settingsPanel.GetComponent<SettingsPanel>().CloseSettings();
        Assert.False(menu.settingsPanel.activeSelf);

        Press("Subscribe");
        // Subscribing stores 1 under the Subscribed pref and opens the sign-up page.
        Assert.Equal(1, PlayerPrefs.GetInt("Subscribed", 0));
        Assert.Equal("https://game.example/subscribe", Application.lastOpenedURL);

        Press("FarmTutorial");
        // An unlocked level plays the Toot sound and loads.
        Assert.Equal("Toot", AudioSource.played.Last().clip.name);
        Assert.True(Game.WaitForScene("FarmTutorial"));
    }

    [Fact]
    public void QuitInTheMenuFadesThenQuits()
    {
        Game.Start();
        Load(LevelManager.menuLevelSelection);
        Press("Quit");
        Host.Frames(10);
        // Quit waits for the fade: no quit is requested after 10 frames, and one is requested by
        // 30.
        Assert.False(Host.quitRequested);
        Host.Frames(20);
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void ResetInALevelResetsItAndInTheMenuClearsAllProgress()
    {
        Game.Start();
        Load("Jungle");
        Findable[] targets = Game.Targets();
        for (int i = 0; i < 4; i++)
        {
            Find(targets[i]);
        }
        ClosePopup();
        // In a level, Settings.ResetGame clears its finds and reloads it, so the panel counts 4
        // left again while the TreetopWalk unlock earned earlier is kept.
        Game.Settings.ResetGame();
        Settle();
        Assert.DoesNotContain(Game.Targets(), t => t.wasFound);
        Assert.Equal("4", LevelProgressPanel.instance.targetsLeftText.text);
        Assert.True(SaveGame.GetLevelUnlocked("TreetopWalk"));

        Load(LevelManager.menuLevelSelection);
        // From the menu, the reset wipes all progress and restarts at JungleTutorial in the same
        // state a fresh start gives.
        LevelSelectionInterface.instance.settingsPanel.GetComponent<SettingsPanel>().ResetGame();
        Assert.True(Game.WaitForScene("JungleTutorial"));
        Assert.False(SaveGame.GetLevelUnlocked("TreetopWalk"));
        Assert.False(SaveGame.GetLevelVisited("Jungle"));
        Assert.True(SaveGame.GetLevelUnlocked("FarmTutorial"));
        Assert.True(SaveGame.GetLevelVisited("JungleTutorial"));
    }

    [Fact]
    public void DebugShortcutsFinishResetAndSkipLevelsOnlyWhenEnabled()
    {
        Game.Start();
        Load("Jungle");
        Player.Press(KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.R);
        // With the debug flag off, Ctrl+Shift+R changes nothing.
        Assert.False(Findable.AllFound());

        Sett.ings.enableDebugShortkeys = true;
        Player.Press(KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.R);
        // With it on, Ctrl+Shift+R finds every target, which also unlocks the next level and opens
        // the all-found popup.
        Assert.True(Findable.AllFound());
        Assert.True(SaveGame.GetLevelUnlocked("TreetopWalk"));
        Assert.True(PopupOpen("Interface/PopupAllFound"));

        // Ctrl+R resets the level: the popup closes and, after the reload, no find remains.
        Player.Press(KeyCode.LeftControl, KeyCode.R);
        Settle();
        Assert.False(LevelProgressPopup.instance.window.activeSelf);
        Assert.Equal(0, Findable.FoundCount());

        // Ctrl+Period goes to the next level and Ctrl+Comma to the previous one; in TreetopWalk,
        // Ctrl+Shift+R completes the challenge instead.
        Player.Press(KeyCode.LeftControl, KeyCode.Period);
        Assert.True(Game.WaitForScene("TreetopWalk"));
        Player.Press(KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.R);
        Assert.True(SaveGame.GetLevelChallengeCompleted("TreetopWalk"));
        Player.Press(KeyCode.LeftControl, KeyCode.Comma);
        Assert.True(Game.WaitForScene("Jungle"));
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void ALevelIsCompletedWhenEverySavedFindableOfItsSetIsFound()
    {
        Game.Start();
        Assert.False(SaveGame.GetLevelCompleted("Jungle", Findable.Set.One)); // nothing saved for it
        CompleteAllBut("JungleTutorial");
        // The set is not complete while one of its levels, JungleTutorial, is unfinished.
        Assert.False(SaveGame.GetSetCompleted(Findable.Set.One));

        // a findable the level's layout no longer holds stays in the save
        GameObject old = new GameObject("Old");
        // Adding a Findable here gives the loaded level an extra saved entry; Host.Frame lets the
        // Destroy take effect, and the entry outlives the object.
        old.AddComponent<SpriteRenderer>();
        old.AddComponent<Findable>();
        Object.Destroy(old);
        Host.Frame();
        foreach (Findable target in Game.Targets())
        {
            target.wasFound = true;
        }
        // Finding every target still in the scene is not enough while the destroyed one's entry is
        // unfound.
        Assert.False(SaveGame.GetLevelCompleted("JungleTutorial", Findable.Set.One));

        // the next visit drops it
        Load("JungleTutorial");
        // Reloading the level rebuilds its saved findables from the scene, so the stale entry is
        // dropped and the level and Set.One count as completed, while Set.Two stays incomplete.
        Assert.True(SaveGame.GetLevelCompleted("JungleTutorial", Findable.Set.One));
        Assert.False(SaveGame.GetLevelCompleted("JungleTutorial", Findable.Set.Two));
        Assert.True(SaveGame.GetSetCompleted(Findable.Set.One));
        Assert.False(SaveGame.GetSetCompleted(Findable.Set.Two));
    }

    [Fact]
    public void TheUnlockThresholdFollowsTheTargetCountOrTheLevelsOwn()
    {
        Game.Start();
        foreach ((string level, string next, int needed) in new[] { ("JungleTutorial", "Jungle", 3), ("Farm", "Desert", 3) })
        {
            // Game.Start already leaves JungleTutorial loaded, so the first pass skips loading.
            if (level != LevelManager.CurrentLevel())
            {
                Load(level);
            }
            Findable[] targets = Game.Targets();
            for (int i = 0; i < needed - 1; i++)
            {
                Find(targets[i]);
            }
            // One find short of the threshold, the next level is still locked.
            Assert.False(SaveGame.GetLevelUnlocked(next));
            Find(targets[needed - 1]);
            Assert.True(SaveGame.GetLevelUnlocked(next), next);
            // When the threshold equals the target count, the threshold find is also the last one,
            // so the all-found popup opens instead of the enough-found one.
            Assert.True(PopupOpen(needed == targets.Length ? "Interface/PopupAllFound" : "Interface/PopupEnoughFound"));
        }
    }

    [Fact]
    public void FinishingTheSetShowsTheGameCompletedThenTheMenuOnEachStart()
    {
        Game.Start();
        Settle();
        CompleteAllBut("JungleTutorial");
        foreach (Findable target in Game.Targets())
        {
            Find(target);
        }
        Assert.True(PopupOpen("Interface/PopupGameCompleted"));
        // Finishing the set opens the game-completed popup, queues the Signup detour and reports
        // both achievements in this order.
        Assert.Equal("Signup", LevelManager.loadInBetween);
        Assert.Equal(new[] { "ForestCompleted", "AllTargetsCompleted" }, Social.reportedAchievements.Select(a => a.id));

        // the panel's button leads to the credits, through the sign-up detour once
        LevelProgressPanel.instance.loadLevelButton.onClick.Invoke();
        // The detour goes to the in-between menu first; pressing No continues to the credits.
        Assert.True(Game.WaitForScene(LevelManager.menuInBetween));
        Settle();
        Press("No");
        Assert.True(Game.WaitForScene(LevelManager.menuCredits));
        Settle();
        LevelManager.LoadFirstLevel();
        Assert.True(Game.WaitForScene("JungleTutorial"));
        // After the game is completed, the last level stays the level selection menu even while a
        // level is played, so the next start opens the menu.
        Assert.Equal(LevelManager.menuLevelSelection, SaveGame.GetLastLevel());
        Host.Quit();

        Game.Start(keepSave: true);
        Assert.True(Game.WaitForScene(LevelManager.menuLevelSelection));
        Settle();
        // subscribed, replaying the level ends without the detour, and no achievement twice
        Press("Subscribe");
        Load("JungleTutorial");
        // Resetting the level clears its finds so the set can be finished again.
        Game.Settings.ResetGame();
        Settle();
        foreach (Findable target in Game.Targets())
        {
            Find(target);
        }
        Assert.True(PopupOpen("Interface/PopupGameCompleted"));
        Assert.Equal(string.Empty, LevelManager.loadInBetween);
        Assert.Empty(Social.reportedAchievements);
    }

    [Fact]
    public void EachWayOfTravelLoadsItsScenesAndClearsItsFlags()
    {
        Game.Start();
        Settle();
        var loads = new System.Collections.Generic.List<string>();
        // Records every scene the SceneManager loads, additive ones included, in the order they
        // arrive.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.name);
        void Travel(System.Action go, string level, params string[] expected)
        {
            loads.Clear();
            go();
            Assert.True(Game.WaitForScene(level), level);
            Settle();
            // Compares the exact ordered list: the main scene first, then its additive scene.
            Assert.Equal(expected, loads);
        }

        // The custom level editor adds the custom builder scene and leaves
        // loadCustomTargetsEditorNext cleared.
        Travel(() => LevelManager.LoadCustomLevelEditor("Jungle"), "Jungle", "Jungle", "Additive-CustomBuilder");
        Assert.False(LevelManager.loadCustomTargetsEditorNext);
        Travel(() => LevelManager.LoadLevel("Camping"), "Camping", "Camping", "Additive-InGame");

        LevelManager.loadInBetween = "Rate";
        // With loadInBetween set, the load goes to the in-between menu alone; pressing Yes carries
        // on to Farm and stores the app version as rated.
        Travel(() => LevelManager.LoadLevel("Farm"), LevelManager.menuInBetween, LevelManager.menuInBetween);
        Travel(() => Press("Yes"), "Farm", "Farm", "Additive-InGame");
        Assert.Equal(Application.version, PlayerPrefs.GetString("RatedGame"));
        // Desert then loads directly, which shows the in-between flag was cleared.
        Travel(() => LevelManager.LoadLevel("Desert"), "Desert", "Desert", "Additive-InGame");

        Travel(LevelManager.LoadCustomTargetsWaitingRoom, "Menu-CustomLevelWaitingRoom", "Menu-CustomLevelWaitingRoom");
        Travel(() => LevelManager.LoadCustomTargetsLevel("Jungle"), "Jungle", "Jungle", "Additive-InGame");
        // A custom-targets level switches to the Custom set, which has no findables here; leaving
        // it restores Set.One and Jungle's five targets.
        Assert.Equal(Findable.Set.Custom, LevelManager.targetSet);
        Assert.Empty(Game.Targets());
        Travel(() => LevelManager.ExitCustomLevel("Jungle"), "Jungle", "Jungle", "Additive-InGame");
        Assert.Equal(Findable.Set.One, LevelManager.targetSet);
        Assert.Equal(5, Game.Targets().Length);

        Load("FactoryPuzzle");
        // From FactoryPuzzle the next level is the level selection menu, which loads without an
        // additive scene.
        Travel(() => LevelManager.LoadNextLevel(), LevelManager.menuLevelSelection, LevelManager.menuLevelSelection);
        Travel(() => LevelManager.LoadScene("Lab"), "Lab", "Lab", "Additive-InGame");
    }

    [Fact]
    public void AnalyticsTimeEachVisitAndSendItsEvents()
    {
        Game.Start();
        Find(Game.Targets()[1]);
        Load("Jungle");
        Host.Frames(120);
        LevelManager.LoadLevel("JungleTutorial");
        var events = UnityEngine.Analytics.Analytics.events;
        // The find in JungleTutorial sends a single TargetFound event, naming the target and the
        // level.
        var found = events.Single(e => e.name == "TargetFound");
        Assert.Equal(("Dog", "JungleTutorial"), ((string)found.values["target"], (string)found.values["level"]));
        // Both visits, in order, send a LevelStarted event.
        Assert.Equal(new object[] { "JungleTutorial", "Jungle" }, events.Where(e => e.name == "LevelStarted").Select(e => e.values["level"]));
        // each event carries the level's time so far: this visit's is the difference
        var started = events.Last(e => e.name == "LevelStarted");
        var left = events.Last(e => e.name == "TimeInLevel");
        Assert.Equal("Jungle", left.values["level"]);
        // The test expects the 120 waited frames plus the fade to come to between 2 and 3 seconds
        // of time in Jungle.
        Assert.InRange((float)left.values["time"] - (float)started.values["time"], 2f, 3f);
    }

    [Fact]
    public void TurningTheScreenRelaysOutTheMenu()
    {
        Game.Start();
        Load(LevelManager.menuLevelSelection);
        ScrollViewSnappable scroller = LevelSelectionInterface.instance.scroller;
        Assert.True(scroller.scrollHorizontally);
        // Turning to a portrait 1080 by 1920 screen and running one frame switches the scroller to
        // vertical scrolling, gives its content a vertical layout and centers Forest.
        Host.SetScreen(1080, 1920, 96);
        Host.Frame();
        Assert.False(scroller.scrollHorizontally);
        Assert.NotNull(scroller.content.GetComponent<VerticalLayoutGroup>());
        Assert.Equal("Forest", scroller.GetRectClosestToCenter().name);
    }
}
