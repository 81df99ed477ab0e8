using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup of the in-game interface that tells the player a level is done (all found, challenge
/// completed, or enough found), whether a new level is unlocked, or that the whole game is done.
/// Sits on an active object and shows or hides its window.
/// </summary>
public class LevelProgressPopup : MonoBehaviour
{
    public static LevelProgressPopup instance;

    public GameObject window;
    public Localize titleLabel;
    public Localize messageLabel;
    public Button closeButton;

    void Awake()
    {
        instance = this;
        window.SetActive(false);
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// The title says how the level was done; the message, shown only then, that a new level is unlocked.
    /// </summary>
    public void Open(bool allFound, bool challengeCompleted, bool newLevelUnlocked)
    {
        string title = allFound ? "Interface/PopupAllFound" : challengeCompleted ? "Interface/PopupChallengeCompleted" : "Interface/PopupEnoughFound";
        Show(title, newLevelUnlocked ? "Interface/PopupNewLevelUnlocked" : null);
    }

    public void OpenForGameCompleted()
    {
        Show("Interface/PopupGameCompleted", "Interface/PopupGameCompletedMessage");
    }

    void Close()
    {
        window.SetActive(false);
        SoundManager.PlayInterfaceSound(new Sound("Toot", true));
    }

    void Show(string titleTerm, string messageTerm)
    {
        window.SetActive(true);
        titleLabel.SetTerm(titleTerm);
        messageLabel.gameObject.SetActive(messageTerm != null);
        if (messageTerm != null)
        {
            messageLabel.SetTerm(messageTerm);
        }
    }
}
