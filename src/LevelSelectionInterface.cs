/*
 * Drives the level selection screen. Awake reads the last played version, hides the settings panel
 * and lays out the scroller for the current orientation. The layout is rebuilt whenever
 * ApplicationManager reports an orientation or resolution change. Start picks the level to show
 * first, centers the scroller on that level's container and, on tvOS, gives its button focus. The
 * UI-facing methods toggle the settings panel, play sounds, open a subscribe page and quit through
 * ScreenFade, and OnDestroy stores the current version for the next launch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using MiniatureTools;

public class LevelSelectionInterface : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the latest instance so other scripts can reach the screen.
	/// </summary>
	public static LevelSelectionInterface instance;

	public Sprite levelLock;
    public Sprite levelAvailable;
	public Sprite levelInProgress;
	public Sprite levelDone;
	public GameObject labelPrefab;
    public Sprite rectangleWithBottomLine;

    public GameObject levelSelectionFirstSelected;
    /// <summary>
    /// Button chosen in ScrollToCorrectLevel; on tvOS focus returns to it when the settings panel
    /// closes.
    /// </summary>
    GameObject preferredSelectedLevel;

	public GameObject settingsPanel;

	public RectTransform header;
	public RectTransform footer;

	public GameObject settingsFirstSelected;
	public GameObject bottomCanvas;

	public ScrollViewSnappable scroller;

    /// <summary>
    /// Not serialized, so the inspector cannot override the value read from PlayerPrefs in Awake.
    /// </summary>
    [NonSerialized]
    public float lastPlayedVersion = 1f;

	/////////////////////////////////////////////////////////////////////////

	void Awake () {
		instance = this;

        // With nothing stored, the running version is parsed. A string that does not parse as a
        // float, such as 1.2.3 with two dots, falls back to 100.
        if (!float.TryParse(PlayerPrefs.GetString("LastPlayedVersion", Application.version), out lastPlayedVersion))
        {
            lastPlayedVersion = 100;
        }

        settingsPanel.SetActive(false);

		UpdateOrientation();

		// OnDestroy removes both listeners again, so the static events stop calling into this
		// object after it is destroyed.
		ApplicationManager.onOrientationChange.AddListener(UpdateOrientation);
		ApplicationManager.onResolutionChange.AddListener(UpdateOrientation);
    }

    void Start()
    {
        ScrollToCorrectLevel();
    }

    void Update () {
	
	}

	/// <summary>
	/// Switches the scroller's axis, layout group, size fitting and header and footer placement
	/// between landscape and portrait, keeping the same item centered across the switch.
	/// </summary>
	void UpdateOrientation(){
		VerticalLayoutGroup existingVerticalLayout = scroller.content.GetComponent<VerticalLayoutGroup>();
		HorizontalLayoutGroup existingHorizontalLayout = scroller.content.GetComponent<HorizontalLayoutGroup>();
		ContentSizeFitter existingContentFitter = scroller.content.GetComponent<ContentSizeFitter>();

		// store centered rect so we don't jump to weird positions after switch orientation
		RectTransform rectClosestToCenter = scroller.GetRectClosestToCenter();

		if (ApplicationManager.isLandscape){
			scroller.scrollHorizontally = true;

			// The layout group is only swapped when the opposite one is present, so repeated calls
			// in one orientation leave it alone. DestroyImmediate removes it before the
			// replacement is added in the same call.
			if (existingVerticalLayout != null) {
				DestroyImmediate(existingVerticalLayout);
				InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(scroller.content.gameObject, 100, TextAnchor.MiddleCenter, true, true);
			}

			existingContentFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
			existingContentFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

			// In landscape the header and footer hang from the screen center: the header's bottom
			// edge sits 250 units above it and the footer's top edge 200 units below.
			header.anchorMin = header.anchorMax = new Vector2(0.5f, 0.5f);
			header.pivot = new Vector2(0.5f, 0f);
			header.anchoredPosition = new Vector2(0, 250f);

			footer.anchorMin = footer.anchorMax = new Vector2(0.5f, 0.5f);
			footer.pivot = new Vector2(0.5f, 1f);
			footer.anchoredPosition = new Vector2(0, -200f);

		}
		else {
			scroller.scrollHorizontally = false;

			if (existingHorizontalLayout != null) {
				DestroyImmediate(existingHorizontalLayout);
				InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(scroller.content.gameObject, 50, TextAnchor.MiddleCenter, true, true);
			}

			existingContentFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
			existingContentFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			
			// In portrait they are pinned flush to the top and bottom edges instead.
			header.anchorMin = header.anchorMax = new Vector2(0.5f, 1f);
			header.pivot = new Vector2(0.5f, 1f);
			header.anchoredPosition = new Vector2(0, 0);

			footer.anchorMin = footer.anchorMax = new Vector2(0.5f, 0f);
			footer.pivot = new Vector2(0.5f, 0f);
			footer.anchoredPosition = new Vector2(0, 0);

		}

		// we need a frame for the transform positions to update
		Canvas.ForceUpdateCanvases();

		// center the list again
		scroller.SetTo(rectClosestToCenter);

    }

    /// <summary>
    /// Centers the first level, in LevelManager order, that has session data, is unlocked and is
    /// not completed for Findable.Set.One. When none qualifies it uses the first level in the
    /// sequence.
    /// </summary>
    void ScrollToCorrectLevel()
    {
        string levelNameToCenter = string.Empty;

        for (int i = 0; i < LevelManager.levelSequence.Length; i++)
        {
            if (!SaveGame.HasLevelSessionData(LevelManager.levelSequence[i]))
                continue;

            if (SaveGame.GetLevelUnlocked(LevelManager.levelSequence[i]) && levelNameToCenter == string.Empty
                && !SaveGame.GetLevelCompleted(LevelManager.levelSequence[i], Findable.Set.One))
            {
                levelNameToCenter = LevelManager.levelSequence[i];
            }
        }

        if (levelNameToCenter == string.Empty)
            levelNameToCenter = LevelManager.levelSequence[0];

        var foundButtons = FindObjectsOfType<LevelSelectionButton>();
        RectTransform rectToScrollTo = null;
        foreach (var button in foundButtons)
        {
            // Buttons are matched by GameObject name, so each button must be named exactly after
            // its level.
            if (button.name == levelNameToCenter)
            {
                preferredSelectedLevel = button.gameObject;
                // The scroller targets the button's parent, the container holding the level, not
                // the button itself.
                rectToScrollTo = button.transform.parent.GetComponent<RectTransform>();
                break;
            }
        }
        if (preferredSelectedLevel == null)
        {
            Debug.LogWarning("Couldn't find a level button for " + levelNameToCenter + " so can't scroll there...");
            if (Application.platform == RuntimePlatform.tvOS)
            {
                EventSystem.current.SetSelectedGameObject(levelSelectionFirstSelected);
            }
            return;
        }

        ScrollToLevelSet(rectToScrollTo);
        
        if (Application.platform == RuntimePlatform.tvOS)
        {
            EventSystem.current.SetSelectedGameObject(preferredSelectedLevel);
        }
    }

    /// <summary>
    /// Only acts when the rect is a direct child of the scroller's content. The forced canvas
    /// update lets fresh layout positions be read before SetTo jumps there.
    /// </summary>
    void ScrollToLevelSet(RectTransform rectToScrollTo)
    {
        for (int i = 0; i < scroller.content.childCount; i++)
        {
            var child = scroller.content.GetChild(i);
            if (rectToScrollTo == child)
            {
                Canvas.ForceUpdateCanvases();
                scroller.SetTo(rectToScrollTo);
                break;
            }
        }
    }

    public void OnLevelButtonSelected(LevelSelectionButton button)
    {
		if (Application.platform == RuntimePlatform.tvOS)
		{
			ScrollToLevelSet(button.transform.parent as RectTransform);
		} 
    }

    /// <summary>
    /// The scroller and settings panel are shown alternately. On tvOS focus moves to the first
    /// settings control, or back to the preferred level.
    /// </summary>
    public void ToggleSettingsPanel(){
		if (settingsPanel.activeSelf){
			scroller.gameObject.SetActive(true);

			settingsPanel.SetActive(false);
            if (Application.platform == RuntimePlatform.tvOS)
            {
                EventSystem.current.SetSelectedGameObject(preferredSelectedLevel);
            }
        }
		else {
			scroller.gameObject.SetActive(false);

			settingsPanel.SetActive(true);
            if (Application.platform == RuntimePlatform.tvOS)
            {
                EventSystem.current.SetSelectedGameObject(settingsFirstSelected);
            }
        }
	}

    public void OpenSubscribeForm() {
		Application.OpenURL("https://game.example/subscribe");
		// The flag is written as soon as the page is opened.
		PlayerPrefs.SetInt("Subscribed", 1);
	}

	public void PlayButtonSound() {
		SoundManager.PlayInterfaceSound(new Sound("Toot"));
    }

	public void PlayLevelStillLockedSound()
	{
		SoundManager.PlayInterfaceSound(new Sound("Error"));
    }

	public void QuitGame(){
		ScreenFade.FadeInAndQuitGame();
    }

	void OnDestroy(){
		ApplicationManager.onOrientationChange.RemoveListener(UpdateOrientation);
		ApplicationManager.onResolutionChange.RemoveListener(UpdateOrientation);
		// The version saved here is what Awake reads as lastPlayedVersion on the next run.
		PlayerPrefs.SetString("LastPlayedVersion", Application.version);
		PlayerPrefs.Save();
	}
}
