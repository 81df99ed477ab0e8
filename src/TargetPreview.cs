/*
 * Shows one findable in the targets list. SetFindable links the findable and this preview in both
 * directions, builds its icon under findableLocator, and sets the found mark from the findable's
 * own flag or, for custom target sets, from CustomTargetInterface.
 */
using MiniatureTools;
using UnityEngine;

public class TargetPreview : MonoBehaviour
{
    public RectTransform findableLocator;
    public GameObject foundImage;

    [System.NonSerialized]
    public RectTransform rectTransform;
    [System.NonSerialized]
    public Findable connectedFindable;

    void Awake()
    {
        // Cached so other code can use the rect without calling GetComponent again.
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetFindable(Findable findable)
    {
        connectedFindable = findable;
        findable.interfacePreview = this;
        InterfaceTools.CreateInterfaceFindable(findableLocator, findable);

        if (LevelManager.targetSet != Findable.Set.Custom)
        {
            SetFound(findable.wasFound);
        }
        else
        {
            SetFound(CustomTargetInterface.instance.GetFindableFound(findable));
        }
    }

    public void SetFound(bool isFound)
    {
        foundImage.SetActive(isFound);
    }
}
