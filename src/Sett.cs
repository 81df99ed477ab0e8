using UnityEngine;

/// <summary>
/// The game's settings, set in the first scene and reached through Sett.ings.
/// </summary>
public class Sett : MonoBehaviour
{
    public static Sett ings;

    // Hides the targets panel; taps then mark nothing found.
    public bool hideInterface = false;
    public bool enableDebugShortkeys = false;
    // Lets the camera zoom and move past the level's limits.
    public bool allowAnyZoomAndPosition = false;
    // In the editor, plays the open scene instead of the saved last level.
    public bool playOpenSceneInEditor = false;
    public Findable.Set targetSetInEditor = Findable.Set.One;
    // For events: no rate-the-game prompt.
    public bool eventMode = false;
    // Shows the button that fetches the latest translations.
    public bool translationBuild = false;

    void Awake()
    {
        // The first one stays: a copy arriving with a reloaded first scene does not take over.
        if (ings != null && ings != this)
        {
            return;
        }
        ings = this;
    }

    void OnDestroy()
    {
        if (ings == this)
        {
            ings = null;
        }
    }
}
