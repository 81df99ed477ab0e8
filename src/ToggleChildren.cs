/*
 * Collects the direct children in Awake and switches them all on or off together. The state is
 * mirrored as currentValue, 1 when enabled and 0 when disabled, for readers of ValueBehaviour.
 */
using UnityEngine;


public class ToggleChildren : ValueBehaviour  {
    private GameObject[] objectsToToggle;

    public bool disableAfterAwake = true;

    void Awake()
    {
        // Children are captured once, so children added later are not toggled.
        objectsToToggle = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            objectsToToggle[i] = transform.GetChild(i).gameObject;
        }

        if (disableAfterAwake)
        {
            // The disable is deferred through Invoke, while currentValue reads 0 immediately.
            Invoke("DisableChildren", 0f);
            currentValue = 0f;
        }
        else
        {
            currentValue = 1f;
        }
    }

    public void EnableChildren()
    {
        foreach(GameObject go in objectsToToggle)
        {
            go.SetActive(true);
        }
        currentValue = 1f;
    }

    public void DisableChildren()
    {
        foreach (GameObject go in objectsToToggle)
        {
            go.SetActive(false);
        }
        currentValue = 0f;
    }
}
