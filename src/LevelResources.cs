using UnityEngine;

/// <summary>
/// Provides additional resources for level management, including setting custom quantities of targets for individual levels!
/// </summary>
public class LevelResources : MonoBehaviour {

    public static LevelResources instance;

    public bool overrideTargetsToBeFound;
    [HideWhenFalse("overrideTargetsToBeFound")]
    public int targetsToBeFound;

    public bool noInterface;

    void Awake()
    {
        // Each level scene replaces the static reference on load, so it always points at the most
        // recently awakened level's resources.
        instance = this;

        // Enabling the override with no positive count leaves no valid target total for the level.
        if (overrideTargetsToBeFound && targetsToBeFound <= 0)
        {
            Debug.LogWarning("targetsToBeFound still needs to be set!", gameObject);
        }
    }
}
