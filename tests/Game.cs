using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game as the program does (example's scenes, the first scene), with a fresh save
/// folder unless asked to continue the previous run.
/// </summary>
static class Game
{
    static string dataPath;

    public static void Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, bool keepSave = false)
    {
        Host.Reset();
        if (!keepSave || dataPath == null)
        {
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(dataPath);
            // the language is the localisation's static state, which outlives a reset
            I2.Loc.LocalizationManager.SetLanguageAndCode("English", "en");
        }
        Host.SetDataPath(dataPath);
        Host.SetPlatform(platform);
        LevelManager.targetSet = Findable.Set.One;
        LevelManager.loadInBetween = string.Empty;
        LevelManager.levelToLoadAfterInBetween = string.Empty;
        LevelManager.loadCustomTargetsEditorNext = false;
        Scenes.RegisterAll();
        Host.StartScene(Scenes.First);
        Host.Frames(3);
    }

    /// <summary>
    /// Starts the game and runs until its level is up (faded in, the targets list popped in), then
    /// forgets the sounds played so far.
    /// </summary>
    public static void StartLevel(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
    {
        Start(platform);
        Host.Frames(180);
        AudioSource.played.Clear();
    }

    /// <summary>The in-game interface's settings panel.</summary>
    public static SettingsPanel Settings => InGameInterface.instance.settingsPanel.GetComponent<SettingsPanel>();

    /// <summary>The level's targets in their list order.</summary>
    public static Findable[] Targets()
    {
        return Findable.targets.OrderBy(f => f.listOrder).ToArray();
    }

    /// <summary>Runs frames until the active scene has the given name, at most the given seconds of game time.</summary>
    public static bool WaitForScene(string name, float seconds = 10f)
    {
        for (float t = 0; t < seconds; t += 1f / 60f)
        {
            if (LevelManager.CurrentLevel() == name)
            {
                Host.Frames(2);
                return true;
            }
            Host.Frame();
        }
        return LevelManager.CurrentLevel() == name;
    }
}
