using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "LevelProgress" element at the end of the targets list: it shows how many more finds
/// unlock the next level, or a button that loads the next level (the credits once the whole set
/// is done). A tap on it shows GetProgressTerm's text in TargetInfo.
/// </summary>
public class LevelProgressPanel : MonoBehaviour
{
    public static LevelProgressPanel instance;

    public Text targetsLeftText;
    public Button loadLevelButton;
    public Localize loadLevelButtonLabel;

    private bool creditsNext;

    void Awake()
    {
        instance = this;
        loadLevelButton.onClick.AddListener(LoadNext);
    }

    void Start()
    {
        // The saved progress decides what shows on arrival; LevelManager updates it on each find.
        bool hasTargets = Findable.LevelHasTargets();
        if (hasTargets ? Findable.TargetsLeftForUnlock() <= 0 : SaveGame.GetLevelChallengeCompleted(LevelManager.CurrentLevel()))
        {
            ShowLoadLevelButton();
        }
        else if (hasTargets)
        {
            ShowTargetsLeft();
        }
        else
        {
            Show(false, false);
        }
    }

    public void ShowTargetsLeft()
    {
        Show(true, false);
        targetsLeftText.text = Findable.TargetsLeftForUnlock().ToString();
    }

    public void ShowLoadLevelButton()
    {
        creditsNext = false;
        Show(false, true);
        loadLevelButtonLabel.SetTerm("Interface/NextLevel");
    }

    public void ShowCreditsNext()
    {
        creditsNext = true;
        Show(false, true);
        loadLevelButtonLabel.SetTerm("Interface/Credits");
    }

    /// <summary>
    /// The load button's action: the credits when they are next, else the next level (the menu
    /// after the last level).
    /// </summary>
    void LoadNext()
    {
        SoundManager.PlayInterfaceSound(new Sound("Toot", true));
        if (creditsNext)
        {
            LevelManager.LoadCredits();
        }
        else
        {
            LevelManager.LoadNextLevel();
        }
    }

    /// <summary>
    /// The term that tells the level's progress; "Interface/ProgressTargetsLeft" holds "%count%"
    /// where TargetInfo puts the number of finds still needed.
    /// </summary>
    public string GetProgressTerm()
    {
        if (creditsNext)
        {
            return "Interface/ProgressCreditsNext";
        }
        if (!Findable.LevelHasTargets())
        {
            return SaveGame.GetLevelChallengeCompleted(LevelManager.CurrentLevel()) ? "Interface/ProgressNextLevelUnlocked" : "Interface/ProgressChallenge";
        }
        int targetsLeft = Findable.TargetsLeftForUnlock();
        if (targetsLeft > 1)
        {
            return "Interface/ProgressTargetsLeft";
        }
        return targetsLeft == 1 ? "Interface/ProgressOneTargetLeft" : "Interface/ProgressNextLevelUnlocked";
    }

    void Show(bool targetsLeft, bool button)
    {
        targetsLeftText.gameObject.SetActive(targetsLeft);
        loadLevelButton.gameObject.SetActive(button);
    }
}
