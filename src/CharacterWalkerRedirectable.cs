using UnityEngine;
using UnityEngine.Events;

public class CharacterWalkerRedirectable : CharacterWalker
{
    public LinePathSelector currentSelector;

    [System.NonSerialized]
    public bool walkingForward = true;

    void Start()
    {
        // Selector can also be null when we don't want to use an active path
        if (currentSelector == null)
        {
            // Only a warning; the walker still runs and OnPathEnd skips the selector.
            Debug.LogWarning("This Redirectable walker doesn't have a selector!", gameObject);
        }
    }

    protected override void OnPathEnd()
    {
        // The selector hears of the end before base.OnPathEnd raises onWalkerAtEnd.
        if (currentSelector != null)
        {
            currentSelector.ArrivedAtEnd(this);
        }

        base.OnPathEnd();
    }
}
