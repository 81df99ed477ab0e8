/*
 * Runs a single shared popup that shows either a target's description, level progress text, or a
 * set of option buttons, depending on what was tapped. OpenForRect checks the components on the
 * tapped rect and picks a mode. EnableDescription switches between the description text and the
 * option buttons, and openedType records the current mode. Square brackets in target hints become
 * bold or larger text depending on the current language. When the language changes while the popup
 * is open for a rect, the popup is rebuilt for that same rect. On platforms other than tvOS,
 * Update closes it based on input state.
 */
using I2.Loc;
using MiniatureTools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TargetInfo : MonoBehaviour
{
    public static TargetInfo instance;

    public Localize descriptionLocalize;
    public Text description;

    public GameObject[] optionsButtons;

    public UnityEvent onOpen;
    public UnityEvent onClose;

    [System.NonSerialized]
    public Findable connectedFindable;
    [System.NonSerialized]
    public RectTransform openedRect;
    [System.NonSerialized]
    public InfoType openedType;

    /// <summary>
    /// Language names are compared exactly against LocalizationManager.CurrentLanguage to choose
    /// how hint brackets are rendered.
    /// </summary>
    private static readonly string[] asianFonts = { "Chinese (Simplified)", "Chinese (Traditional)", "Japanese", "Korean" };
    private static readonly string[] rtlLanguages = { "Arabic" };

    void Awake()
    {
        // The popup registers itself and then hides at once. The localization handler stays
        // subscribed while hidden, and description mode is the starting state.
        instance = this;
        gameObject.SetActive(false);
        LocalizationManager.OnLocalizeEvent += OnFindableDescriptionUpdate;
        EnableDescription(true);
    }

    // Update is called once per frame
    void Update()
    {
        // tvOS never closes the popup here. Elsewhere it closes when both Inp.ut conditions hold.
        if (Application.platform == RuntimePlatform.tvOS) return;

        if (Inp.ut.firstDown && !Inp.ut.isOverUI)
        {
            Close();
        }
    }

    public void OpenForRect(RectTransform rect)
    {
        if (!rect) return;

        // Target previews are checked before progress panels. Any other rect opens options, which
        // clears openedRect, so a language change will not reopen it.
        TargetPreview preview = rect.GetComponent<TargetPreview>();

        if (preview != null)
        {
            openedRect = rect;
            OpenForTargetPreview(preview);
            return;
        }

        LevelProgressPanel progressPanel = rect.GetComponent<LevelProgressPanel>();

        if(progressPanel != null)
        {
            openedRect = rect;
            OpenForProgressPanel(progressPanel);
            return;
        }

        //Assume we're opening Options menu
        OpenOptions();
    }

    void OpenForTargetPreview(TargetPreview preview)
    {
        openedType = InfoType.Target;
        connectedFindable = preview.connectedFindable;
        EnableDescription(true);

        // Custom findables get their text from CustomTargetInterface instead of a localization
        // term.
        if(!connectedFindable.isCustom)
            descriptionLocalize.SetTerm(connectedFindable.GetLocalisationKey("description"));
        else
            description.text = CustomTargetInterface.instance.GetFindableProperty(connectedFindable, "description");

        gameObject.SetActive(true);

        //text parsing for square bracket hints
        if (System.Array.IndexOf(rtlLanguages, LocalizationManager.CurrentLanguage) != -1) //RTL languages
        {
            //in an rtl language, the following lines need to be swapped
            string[] lines = this.description.text.Split('\n');
            // start and end keep the last line that contains '[' or ']'.
            int start = -1;
            int end = -1;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains("["))
                {
                    start = i;
                }
                if (lines[i].Contains("]"))
                {
                    end = i;
                }
            }

            //this hint has no emphasis
            if (start == -1 && end == -1)
            {

            }
            //this hint is bad
            else if (start == -1 || end == -1)
            {
                Debug.Log("Hint with unparsable tag found, and not making anything bold. Findable: " + connectedFindable.name + ". Raw hint:" + this.description.text);
                // With only one kind of bracket, the brackets are stripped and nothing is
                // emphasized.
                this.description.text = this.description.text.Replace("[", string.Empty).Replace("]", string.Empty);
            }
            else
            {
                //standard replacement
                if (start == end)
                {
                    this.description.text = this.description.text.Replace("[", "<b>").Replace("]", "</b>");
                }
                else
                {
                    // A bracket span across two lines is closed on each line. For example, "a [b"
                    // and "c] d" become "a [b]" and "[c] d", so each line gets its own <b>...</b>
                    // pair.
                    lines[start] = lines[start] + "]";
                    lines[end] = "[" + lines[end];
                    string replaced = string.Join("\n", lines);
                    replaced = replaced.Replace("[", "<b>").Replace("]", "</b>");
                    this.description.text = replaced;
                }
            }
        }
        else if (System.Array.IndexOf(asianFonts, LocalizationManager.CurrentLanguage) != -1)
        {
            // These languages enlarge the bracketed text to size 50 instead of bolding it.
            this.description.text = this.description.text.Replace("[", "<size=50>").Replace("]", "</size>");
        }
        else
        {
            this.description.text = this.description.text.Replace("[", "<b>").Replace("]", "</b>");
        }


        onOpen.Invoke();
    }

    void OpenForProgressPanel(LevelProgressPanel progressPanel)
    {
        openedType = InfoType.Progress;
        EnableDescription(true);
        descriptionLocalize.SetTerm(progressPanel.GetProgressTerm());
        gameObject.SetActive(true);

        // With more than one target left, %count% is filled in. For example, 3 left gives "3".
        // With 0 or 1 left, or in a level without targets, the localized term's text is kept.
        if (Findable.LevelHasTargets() && Findable.TargetsLeftForUnlock() > 1)
        {
            description.text = InterfaceTools.GetReplacedText(progressPanel.GetProgressTerm(),
                                                            "%count%",
                                                            Findable.TargetsLeftForUnlock().ToString());
        }
    }

    public void OpenOptions()
    {
        openedType = InfoType.Options;
        openedRect = null;
        EnableDescription(false);
        gameObject.SetActive(true);
    }

    void EnableDescription(bool enable)
    {
        // The description and the option buttons are mutually exclusive: showing one hides the
        // other.
        description.gameObject.SetActive(enable);

        foreach (GameObject go in optionsButtons)
            go.SetActive(!enable);
    }

    public void Close()
    {
        openedType = InfoType.None;
        gameObject.SetActive(false);
        onClose.Invoke();
    }

    void OnFindableDescriptionUpdate()
    {
        // Runs on each localization change. It does nothing while hidden or in options mode.
        // Otherwise it reopens for the same rect so text and hint markup are rebuilt in the new
        // language.
        if (!gameObject.activeSelf || openedRect == null) return;

        OpenForRect(openedRect);
    }

    private void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= OnFindableDescriptionUpdate;
    }

    public enum InfoType
    {
        None,
        Target,
        Options,
        Progress
    }
}
