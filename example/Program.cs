using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: registers the scenes, keeps the save in the user's local application data (so the
/// next run continues), starts the first scene, plays the level it lands in (taps every target,
/// printing what the game says) and runs ten seconds of frames, printing each scene as it loads
/// and then what the save holds.
/// </summary>
static class Program
{
    static void Main()
    {
        string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hidden-object-example");
        Host.SetDataPath(save);
        Scenes.RegisterAll();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Loaded " + scene.name + (mode == LoadSceneMode.Additive ? " (added)" : ""));

        Console.WriteLine("Save kept in " + save);
        Console.WriteLine("Started " + Scenes.First);
        Host.StartScene(Scenes.First);
        PlayLevel();
        for (int i = 0; i < 600 && !Host.quitRequested; i++)
        {
            Host.Frame();
        }
        Host.Quit();

        Console.WriteLine("The save holds:");
        foreach (string level in LevelManager.levelSequence)
        {
            if (SaveGame.HasLevelSessionData(level))
            {
                Console.WriteLine("  " + level + ": " + (SaveGame.GetLevelVisited(level) ? "visited" : "not visited")
                    + ", " + (SaveGame.GetLevelUnlocked(level) ? "unlocked" : "locked")
                    + (SaveGame.GetLevelCompleted(level, LevelManager.targetSet) ? ", completed" : "")
                    + (level == LevelManager.CurrentLevel() ? ", found " + Findable.FoundCount() + " of " + Findable.targets.Count : ""));
            }
        }
        Console.WriteLine("  last level: " + SaveGame.GetLastLevel());
    }

    /// <summary>
    /// Once the level is up (faded in, its targets list popped up), taps each target at its place
    /// on the screen as a touch screen would and prints what the game then says, then presses the
    /// next level button and runs frames until the next level loads.
    /// </summary>
    static void PlayLevel()
    {
        Host.Frames(180);
        string level = LevelManager.CurrentLevel();
        if (!LevelManager.HasLevel(level))
        {
            return;
        }
        foreach (Findable target in Findable.targets.OrderBy(f => f.listOrder).ToList())
        {
            bool before = target.wasFound;
            Player.Tap(Player.ScreenOf(target.transform.position));
            Console.WriteLine("Tapped " + target.name + ": " + (before ? "already found" : target.wasFound ? "found" : "not found") + "; " + Says());
            Host.Frames(30);
        }
        // a challenge has no targets but a goal to press, which loads the next level itself
        foreach (TriggerButton goal in UnityEngine.Object.FindObjectsOfType<TriggerButton>())
        {
            Player.Tap(Player.ScreenOf(goal.transform.position));
            Console.WriteLine("Tapped " + goal.name + ": " + Says());
        }
        Button next = LevelProgressPanel.instance.loadLevelButton;
        if (Findable.LevelHasTargets() && next.gameObject.activeInHierarchy)
        {
            // the stand-in's interface takes clicks through onClick, as the host gives them
            Console.WriteLine("Pressed the next level button");
            next.onClick.Invoke();
        }
        for (int i = 0; i < 300 && LevelManager.CurrentLevel() == level; i++)
        {
            Host.Frame();
        }
    }

    /// <summary>What the interface shows of the level's progress: the popup, else the progress element.</summary>
    static string Says()
    {
        LevelProgressPopup popup = LevelProgressPopup.instance;
        if (popup.window.activeSelf)
        {
            string message = popup.messageLabel.gameObject.activeSelf ? " " + popup.messageLabel.GetComponent<Text>().text : "";
            return "\"" + popup.titleLabel.GetComponent<Text>().text + message + "\"";
        }
        LevelProgressPanel panel = LevelProgressPanel.instance;
        return panel.targetsLeftText.gameObject.activeInHierarchy ? panel.targetsLeftText.text + " left to unlock the next level" : "next level button shown";
    }
}
