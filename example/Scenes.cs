using UnityEngine;

/// <summary>
/// Every scene the game loads, registered with the engine stand-in by name: the levels of
/// LevelManager.levelSequence, the in-game interface, the menus and the credits.
/// </summary>
public static class Scenes
{
    /// <summary>The scene the game starts in: the first level, which holds the level manager as every level does.</summary>
    public static readonly string First = LevelManager.levelSequence[0];

    public static void RegisterAll()
    {
        foreach (string level in LevelManager.levelSequence)
        {
            string name = level;
            Host.RegisterScene(name, () => Levels.Build(name));
        }
        Host.RegisterScene("Additive-InGame", InGameScene.Build);
        Host.RegisterScene(LevelManager.menuLevelSelection, MenuScenes.LevelSelection);
        Host.RegisterScene(LevelManager.menuInBetween, MenuScenes.InBetween);
        Host.RegisterScene(LevelManager.menuCredits, CreditsScene.Build);
        // No scripts of the game exist for these two: the builder is added to a level, and the
        // waiting room only has what every menu has.
        Host.RegisterScene("Additive-CustomBuilder", () => { });
        Host.RegisterScene("Menu-CustomLevelWaitingRoom", () =>
        {
            Common.MainCamera();
            Common.Fade();
        });
    }
}
