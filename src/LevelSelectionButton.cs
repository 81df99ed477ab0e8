using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A level button of the level selection menu, named after its level: it shows the menu's sprite
/// for the level's state (locked, available, in progress, done) and, tapped, loads the level with
/// the button sound, or plays the locked sound while the level is locked.
/// </summary>
[RequireComponent(typeof(Button))]
public class LevelSelectionButton : MonoBehaviour, ISelectHandler
{
    public Image stateImage;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void Start()
    {
        LevelSelectionInterface menu = LevelSelectionInterface.instance;
        // Progress is read in the first set, as the menu does when it picks the level to scroll to.
        if (!SaveGame.GetLevelUnlocked(name))
        {
            stateImage.sprite = menu.levelLock;
        }
        else if (SaveGame.GetLevelCompleted(name, Findable.Set.One))
        {
            stateImage.sprite = menu.levelDone;
        }
        else if (SaveGame.GetLevelVisited(name))
        {
            stateImage.sprite = menu.levelInProgress;
        }
        else
        {
            stateImage.sprite = menu.levelAvailable;
        }
    }

    void OnClick()
    {
        if (SaveGame.GetLevelUnlocked(name))
        {
            LevelSelectionInterface.instance.PlayButtonSound();
            LevelManager.LoadLevel(name);
        }
        else
        {
            LevelSelectionInterface.instance.PlayLevelStillLockedSound();
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        LevelSelectionInterface.instance.OnLevelButtonSelected(this);
    }
}
