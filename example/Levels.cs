using UnityEngine;
using UnityEditor.Events;

/// <summary>
/// The layout every level of LevelManager.levelSequence shares: the managers, the camera, the
/// fade, the level's resources, some scenery and the targets. Tutorials hide three targets, the
/// other levels five (four of them unlock the next level), "Farm" six of which three unlock it;
/// the challenge levels hide none and are finished by pressing their button.
/// </summary>
public static class Levels
{
    public static readonly string[] challenges = { "TreetopWalk", "FactoryPuzzle" };

    static readonly string[] targetNames = { "Hiker", "Dog", "Kite", "Hat", "Bird", "Ball" };

    /// <summary>Distinct places in the camera's view, clear of the targets panel at the bottom.</summary>
    static readonly Vector2[] targetPlaces =
    {
        new Vector2(-5f, 2f), new Vector2(-2.5f, 0.5f), new Vector2(0f, 2.5f),
        new Vector2(2.5f, 0f), new Vector2(5f, 1.5f), new Vector2(-4.5f, -1f)
    };

    public static int TargetCount(string level)
    {
        if (System.Array.IndexOf(challenges, level) != -1)
        {
            return 0;
        }
        if (level.Contains("Tutorial"))
        {
            return 3;
        }
        return level == "Farm" ? 6 : 5;
    }

    public static void Build(string level)
    {
        // First, so the settings and the level manager wake before the camera and the targets
        // that read them.
        GameObject managers = Common.Obj("Managers");
        managers.AddComponent<Sett>();
        managers.AddComponent<ApplicationManager>();
        managers.AddComponent<LevelManager>();

        Camera camera = Common.MainCamera();
        camera.gameObject.AddComponent<CameraFixed>();
        Common.Fade();

        LevelResources resources = Common.Obj("LevelResources").AddComponent<LevelResources>();
        if (level == "Farm")
        {
            resources.overrideTargetsToBeFound = true;
            resources.targetsToBeFound = 3;
        }

        Transform scenery = Common.Obj("Scenery").transform;
        Common.Figure("Ground", scenery, new Vector3(0, -2.5f, 5), 14f, 3f);
        Common.Figure("Tree", scenery, new Vector3(-1f, -1.2f, 2), 1.2f, 2f);
        Common.Figure("House", scenery, new Vector3(4f, -1.5f, 2), 2f, 1.5f);
        Common.Figure("Rock", scenery, new Vector3(1.2f, 1.3f, 2), 0.8f, 0.6f);

        Transform targets = Common.Obj("Targets").transform;
        int count = TargetCount(level);
        for (int i = 0; i < count; i++)
        {
            Findable findable = Common.Figure(targetNames[i], targets, targetPlaces[i]).gameObject.AddComponent<Findable>();
            findable.listOrder = i;
        }

        if (count == 0)
        {
            // The goal of a challenge: pressing it completes the level, and the next one loads a
            // little later.
            LoadLevelHelper helper = Common.Obj("LevelHelper").AddComponent<LoadLevelHelper>();
            helper.loadLevelDelay = 2f;
            TriggerButton goal = Common.Figure("Goal", targets, new Vector3(0, 0.5f, 0)).gameObject.AddComponent<TriggerButton>();
            UnityEventTools.AddPersistentListener(goal.OnButtonPress, helper.FinishChallenge);
            UnityEventTools.AddPersistentListener(goal.OnButtonPress, helper.LoadNextLevel);
        }
    }
}
