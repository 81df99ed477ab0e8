/*
 * Drives the settings screen: on Awake it shows or hides controls for the current build, level and
 * device, and each time it is enabled it reloads the sliders and toggle labels from PlayerPrefs.
 * Slider and button handlers save the new value to PlayerPrefs, push it to a live system such as
 * the camera, sound or localization when one exists, refresh the matching label and play a click.
 * The slider panel swaps between horizontal and vertical layout on orientation or resolution
 * changes. Clicks, errors and closing go through InGameInterface when it exists, otherwise through
 * LevelSelectionInterface.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using MiniatureTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour
{
    public GameObject sliderPanel;
    public Slider volumeSlider;
    public Slider scrollSensitivitySlider;
    public Slider brightnessSlider;
    public Localize changeLanguageButtonLabel;
    public GameObject languagePanel;
    public GameObject updateLanguageButton;
    public Localize updateLanguageButtonLabel;
    public Localize interfacePositionButtonLabel;
    public Localize interfaceScaleButtonLabel;
    public GameObject enableInvertedControlsLabel;
    public GameObject disableInvertedControlsLabel;
    public GameObject onScreenControlsVisibleLabel;
    public GameObject onScreenControlsInvisibleLabel;
    public Localize googlePlaySigninButtonLabel;
    public Localize googlePlaySigninStatusLabel;
    public GameObject resetButton;
    public Localize resetButtonLabel;
    public GameObject resetAreYouSure;
    public Localize resetAreYouSureLabel;
    public GameObject resetButtonNo;
    public GameObject vibrationsButton;
    public Localize vibrationsLabel;
    public GameObject creditsButton;

    /// <summary>
    /// True from the moment a language download starts until it reports back or times out. While it
    /// is set, UpdateLanguage ignores further presses.
    /// </summary>
    private bool isUpdating;
    /// <summary>
    /// Mail template whose [version] and [language] placeholders are filled in by
    /// ReportTranslationProblem.
    /// </summary>
    private string translationFeedbackURL = "mailto:feedback@studio.example?Subject=Feedback%20on%20Hidden%20Folks&Body=%0A%0A--%0AVersion%3A%20[version]%0ALanguage%3A%20[language]";

    void Awake()
    {
        // The language update button only appears in translation builds. A missing Sett.ings
        // counts as not a translation build.
        if (Sett.ings && Sett.ings.translationBuild)
        {
            updateLanguageButton.SetActive(true);
        }
        else
        {
            updateLanguageButton.SetActive(false);
        }

        // Outside the menu, reset affects only the current level, so the labels switch to
        // level-reset wording and credits are hidden.
        if (!LevelManager.CurrentLevelIsMenu())
        {
            resetButtonLabel.SetTerm("Interface/ResetLevelProgress");
            resetAreYouSureLabel.SetTerm("Interface/ResetLevelAreYouSure");
            creditsButton.SetActive(false);
        }

        // The sign-in button's parent and its status label are always hidden here, whatever the
        // platform.
        googlePlaySigninButtonLabel.transform.parent.gameObject.SetActive(false);
        googlePlaySigninStatusLabel.gameObject.SetActive(false);

        if (!MobileVibrate.DeviceHasHapticVibration())
        {
            vibrationsButton.SetActive(false);
        }

        // Run once now so the layout matches the current orientation, then again on every
        // orientation or resolution change. OnDestroy removes both listeners.
        UpdateOrientation();
        ApplicationManager.onOrientationChange.AddListener(UpdateOrientation);
        ApplicationManager.onResolutionChange.AddListener(UpdateOrientation);
    }

    void OnEnable()
    {
        // Runs each time the panel is shown, so the controls reflect stored values. Sliders work
        // in 0..1, so stored values are mapped back. For example, the default scroll sensitivity
        // 0.2 becomes (0.2 - 0.01) / 0.39 ≈ 0.49, and the default brightness 1 becomes 1.
        volumeSlider.value = SoundManager.GetVolume();
        scrollSensitivitySlider.value = Mathf.InverseLerp(0.01f, 0.4f, PlayerPrefs.GetFloat("ScrollSensitivity", 0.2f));
        brightnessSlider.value = Mathf.InverseLerp(0.25f, 1f, PlayerPrefs.GetFloat("Brightness", 1f));

        ToggleOnScreenControlsLabel(PlayerPrefs.GetInt("ShowOnScreenControls", 1) == 1);
        ToggleInvertControlsLabel(PlayerPrefs.GetInt("InvertMoveDirection", 0) == 1);
        ToggleVibrationsLabel(PlayerPrefs.GetInt("VibrationsEnabled", 1) == 1);

        languagePanel.SetActive(false);
    }

    void Update()
    {
        // Escape, which is also the Android back button, closes the innermost open layer first:
        // the language panel, then the reset confirmation, and only then the whole settings
        // screen.
        if (ApplicationManager.isDesktop || Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (languagePanel.activeSelf)
                {
                    CloseLanguagePanel();
                }
                else
                {
                    if(resetAreYouSure.activeSelf)
                        ToggleResetInterface();
                    else
                        CloseSettings();
                }
            }
        }        
    }

    /// <summary>
    /// Only the wrong group is swapped out. If the panel already has the group that fits the
    /// orientation, or has neither group, no layout is added. DestroyImmediate removes the old
    /// group at once rather than at the end of the frame, before the new group is added.
    /// </summary>
    void UpdateOrientation()
    {
        VerticalLayoutGroup vrect = sliderPanel.GetComponent<VerticalLayoutGroup>();
        HorizontalLayoutGroup hrect = sliderPanel.GetComponent<HorizontalLayoutGroup>();

        if (ApplicationManager.isLandscape)
        {
            if (vrect != null)
            {
                DestroyImmediate(vrect);
                InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(sliderPanel, 40, TextAnchor.MiddleCenter, true, true, false, false);
            }
        }
        else
        {
            if (hrect != null)
            {
                DestroyImmediate(hrect);
                InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(sliderPanel, 40, TextAnchor.MiddleCenter, true, true, false, false);
            }
        }

        // The position label depends on orientation on phones, so it is refreshed together with
        // the layout.
        UpdateInterfacePositionLabel();
    }

    //Volume
    public void SetVolume(float volume)
    {
        SoundManager.SetVolume(volume);
    }

    //Language
    public void OpenLanguagePanel()
    {
        // A coroutine shows the loading label for one frame before the panel opens.
        StartCoroutine(DelayEnableLanguagePanel());
        PlayButtonSound();
    }

    IEnumerator DelayEnableLanguagePanel()
    {
        // The label change becomes visible during the yielded frame, before enabling the language
        // panel does its work.
        changeLanguageButtonLabel.SetTerm("Interface/LoadingLanguages");
        yield return null;
        changeLanguageButtonLabel.SetTerm("Interface/ChangeLanguage");
        languagePanel.SetActive(true);

        if (TvOSInterface.instance)
        {
            TvOSInterface.instance.SetSelectedLanguagePanel();
        }
    }

    public void ChangeLanguage()
    {
        // Cycles to the next language in the list and wraps to the start. If the current language
        // is not in the list, IndexOf gives -1, so next is 0 and the first language is picked.
        List<string> languages = LocalizationManager.GetAllLanguages();
        int index = languages.IndexOf(LocalizationManager.CurrentLanguage);
        int next = index + 1;
        if (next >= languages.Count)
            next = 0;

        LocalizationManager.SetLanguageAndCode(languages[next], LocalizationManager.GetLanguageCode(languages[next]));
    }

    public void SetLanguage(string lang)
    {
        LocalizationManager.SetLanguageAndCode(lang, LocalizationManager.GetLanguageCode(lang));
        CloseLanguagePanel();

        PlayButtonSound();
    }

    public void CloseLanguagePanel()
    {
        languagePanel.SetActive(false);

        if (TvOSInterface.instance != null)
        {
            TvOSInterface.instance.SetSelectedSettings();
        }
    }

    public void UpdateLanguage()
    {
        // Repeated presses during a download are dropped.
        if(isUpdating) {
            return;
        }

        updateLanguageButtonLabel.SetTerm("Interface/Downloading");
        // Starts a download into the first localization source. OnLanguageUpdate is then
        // subscribed so the label is restored when localization next refreshes.
        LocalizationManager.Sources[0].Import_Google(true);
        LocalizationManager.OnLocalizeEvent += OnLanguageUpdate;

        // This also stops a pending DelayEnableLanguagePanel. The new coroutine runs up to its
        // first yield at once, so isUpdating is already true when this method returns.
        StopAllCoroutines();
        StartCoroutine(ResetUpdateLanguageLabel());

        PlayButtonSound();
    }

    IEnumerator ResetUpdateLanguageLabel()
    {
        isUpdating = true;
        // After 15 seconds without a localization event, the button is reset as if the update had
        // finished.
        yield return new WaitForSeconds(15f);
        if(isUpdating) {
            OnLanguageUpdate();
        }
    }

    void OnLanguageUpdate()
    {
        // Ends the update from either the event or the timeout. Unsubscribing here means a later
        // language change does not rerun it.
        isUpdating = false;
        updateLanguageButtonLabel.SetTerm("Interface/UpdateLanguage");
        LocalizationManager.OnLocalizeEvent -= OnLanguageUpdate;
    }

    //Scroll Sensitivity
    public void SetScrollSensitivity(float scrollSensitivity)
    {
        // Maps the 0..1 slider onto 0.01..0.4 before storing it. For example, 0.5 gives 0.205.
        scrollSensitivity = Mathf.Lerp(0.01f, 0.4f, scrollSensitivity);
        PlayerPrefs.SetFloat("ScrollSensitivity", scrollSensitivity);
        if (CameraBehaviour.instance)
        {
            CameraBehaviour.instance.SetScrollSensitivity(scrollSensitivity);
        }
    }

    //Invert Controls
    public void ToggleInvertControls()
    {
        // Flips the stored flag. It defaults to 0 (not inverted) when it was never saved, so the
        // first toggle turns inversion on.
        bool invertMoveDirection = PlayerPrefs.GetInt("InvertMoveDirection", 0) == 1 ? false : true;
        PlayerPrefs.SetInt("InvertMoveDirection", invertMoveDirection ? 1 : 0);
        if (CameraBehaviour.instance)
        {
            CameraBehaviour.instance.SetInvertMoveDirection(invertMoveDirection);
        }
        ToggleInvertControlsLabel(invertMoveDirection);
        PlayButtonSound();
    }

    void ToggleInvertControlsLabel(bool inverted)
    {
        // Exactly one of the two labels is shown. The one named for disabling is shown while
        // inversion is on.
        disableInvertedControlsLabel.SetActive(inverted);
        enableInvertedControlsLabel.SetActive(!inverted);
    }

    public void ToggleOnScreenControls()
    {
        // On-screen controls default to shown (1), so the first toggle hides them.
        bool show = PlayerPrefs.GetInt("ShowOnScreenControls", 1) == 1 ? false : true;
        PlayerPrefs.SetInt("ShowOnScreenControls", show ? 1 : 0);
        if (TvOSInterface.instance)
        {
            TvOSInterface.instance.ShowOnScreenControls(show);
        }
        ToggleOnScreenControlsLabel(show);
        PlayButtonSound();
    }

    void ToggleOnScreenControlsLabel(bool show)
    {
        onScreenControlsVisibleLabel.SetActive(show);
        onScreenControlsInvisibleLabel.SetActive(!show);
    }

    public void TogglePostProcessingEffect()
    {
        // Steps through the effect enum and wraps to 0 after the last name. For example, with
        // three effects the value goes 2 → 3, which is reset to 0. Enum values are taken to run
        // from 0 to count-1.
        int activeEffect = (int)CameraPostProcessing.GetActiveEffect();

        activeEffect++;
        if (activeEffect >= System.Enum.GetNames(typeof(CameraPostProcessing.PostProcessingEffect)).Length)
        {
            activeEffect = 0;
        }

        CameraPostProcessing.SetEffect((CameraPostProcessing.PostProcessingEffect)activeEffect);

        PlayButtonSound();
    }

    //Brightness
    public void SetBrightness(float brightness)
    {
        // Maps the 0..1 slider to 0.25..1, so 0 gives 0.25 and 0.5 gives 0.625. This value is not
        // saved here.
        float scrollSensitivity = Mathf.Lerp(0.25f, 1f, brightness);
        CameraPostProcessing.SetBrightness(scrollSensitivity);
    }

    public void ReportTranslationProblem()
    {
        // Fills the template placeholders with the app version and the current language name
        // before handing the mail link to the OS.
        string url = translationFeedbackURL.Replace("[version]", Application.version);
        url = url.Replace("[language]", LocalizationManager.CurrentLanguage);
        Application.OpenURL(url);
    }

    public void ToggleResetInterface()
    {
        // Shows or hides the confirmation. On tvOS, focus moves to the No button when it opens and
        // back to the reset button when it closes.
        if (!resetAreYouSure.activeSelf)
        {
            resetAreYouSure.SetActive(true);
            if (Application.platform == RuntimePlatform.tvOS)
            {
                EventSystem.current.SetSelectedGameObject(resetButtonNo);
            }
        }
        else
        {
            resetAreYouSure.SetActive(false);
            if (Application.platform == RuntimePlatform.tvOS)
            {
                EventSystem.current.SetSelectedGameObject(resetButton);
            }
        }
        PlayButtonSound();
    }

    public void ResetGame()
    {
        // In a level only that level's first target set is reset and the level reloads. From the
        // menu all save data is cleared and play restarts at the first level.
        if (InGameInterface.instance)
        {
            SaveGame.ResetLevel(LevelManager.CurrentLevel(), Findable.Set.One);
            LevelManager.LoadLevel(LevelManager.CurrentLevel());
        }
        else
        {
            SaveGame.ClearAllData(false);
            LevelManager.LoadFirstLevel();
        }

        PlayButtonSound();
    }

    public void LoadCredits()
    {
        LevelManager.LoadCredits();
        PlayButtonSound();
    }

    void SetGooglePlayText(bool signedIn)
    {
        if (signedIn)
        {
            googlePlaySigninButtonLabel.SetTerm("Interface/GooglePlaySignOut");
            googlePlaySigninStatusLabel.SetTerm("Interface/GooglePlaySavedGameEnabled");
        }
        else
        {
            googlePlaySigninButtonLabel.SetTerm("Interface/GooglePlaySignIn");
            googlePlaySigninStatusLabel.SetTerm("Interface/GooglePlaySavedGameDisabled");
        }
    }

    public void ToggleGooglePlaySignIn()
    {
    }

    public void ToggleVibrations()
    {
        // Vibrations default to enabled when never saved. The new state goes to MobileVibrate at
        // once and is also stored.
        bool vibrationsEnabled = PlayerPrefs.GetInt("VibrationsEnabled", 1) == 1 ? true : false;
        vibrationsEnabled = !vibrationsEnabled;
        MobileVibrate.enabled = vibrationsEnabled;
        PlayerPrefs.SetInt("VibrationsEnabled", vibrationsEnabled ? 1 : 0);
        ToggleVibrationsLabel(vibrationsEnabled);
        PlayButtonSound();
    }

    void ToggleVibrationsLabel(bool vibrationsEnabled)
    {

        if(vibrationsEnabled)
        {
            vibrationsLabel.SetTerm("Interface/VibrationsEnabled");
        }
        else
        {
            vibrationsLabel.SetTerm("Interface/VibrationsDisabled");
        }
    }

    public void ToggleInterfacePosition()
    {
        // Phones (mobile, not tablet) in landscape alternate between Left and Right, with a stored
        // Bottom treated as Right. In portrait they are fixed to Bottom. Other devices cycle
        // Bottom → Right → Left → Bottom.
        TargetsPanel.PanelPosition currentPosition = (TargetsPanel.PanelPosition)PlayerPrefs.GetInt("TargetsPanelPosition", (int)TargetsPanel.PanelPosition.Bottom);
        TargetsPanel.PanelPosition newPosition = currentPosition;

        if (Application.isMobilePlatform && !ApplicationManager.isTablet)
        {
            if (ApplicationManager.isLandscape)
            {
                if (currentPosition == TargetsPanel.PanelPosition.Bottom || currentPosition == TargetsPanel.PanelPosition.Right)
                {
                    newPosition = TargetsPanel.PanelPosition.Left;
                }
                else
                {
                    newPosition = TargetsPanel.PanelPosition.Right;
                }
            }
            else
            {
                newPosition = TargetsPanel.PanelPosition.Bottom;
            }
        }
        else
        {
            // Each if tests the original position, so only one of the three assignments takes
            // effect. For example, Bottom becomes Right and the next if does not then move it to
            // Left.
            if (currentPosition == TargetsPanel.PanelPosition.Bottom) newPosition = TargetsPanel.PanelPosition.Right;
            if (currentPosition == TargetsPanel.PanelPosition.Right) newPosition = TargetsPanel.PanelPosition.Left;
            if (currentPosition == TargetsPanel.PanelPosition.Left) newPosition = TargetsPanel.PanelPosition.Bottom;
        }

        // Occurs on a portrait phone already at Bottom, or for any stored value the branches above
        // do not match. Nothing is saved and the error sound plays instead.
        if(newPosition == currentPosition)
        {
            PlayErrorSound();
            return;
        }

        PlayerPrefs.SetInt("TargetsPanelPosition", (int)newPosition);
        // The targets panel and camera bounds are refreshed right away so a running level reflects
        // the change.
        if (TargetsPanel.instance != null) TargetsPanel.instance.DetermineTargetPanelPosition();
        if (CameraBehaviour.instance != null) CameraBehaviour.instance.UpdateCameraBounds();
        UpdateInterfacePositionLabel();
        PlayButtonSound();
    }

    public void UpdateInterfacePositionLabel()
    {
        // Prefers the live panel's position over the stored one. On phones it shows what will
        // actually apply: Bottom in portrait, and Right instead of Bottom in landscape. A value
        // that matches none of the three leaves the label as it was.
        TargetsPanel.PanelPosition targetPosition = TargetsPanel.instance != null ? TargetsPanel.instance.currentTargetsPanelPosition : (TargetsPanel.PanelPosition)PlayerPrefs.GetInt("TargetsPanelPosition", (int)TargetsPanel.PanelPosition.Bottom);

        if (Application.isMobilePlatform && !ApplicationManager.isTablet)
        {
            if (ApplicationManager.isLandscape)
            {
                if (targetPosition == TargetsPanel.PanelPosition.Bottom)
                {
                    targetPosition = TargetsPanel.PanelPosition.Right;
                }
            }
            else
            {
                targetPosition = TargetsPanel.PanelPosition.Bottom;
            }
        }

        if (targetPosition == TargetsPanel.PanelPosition.Bottom)
        {
            interfacePositionButtonLabel.SetTerm("Interface/InterfaceBottom");
        }

        if (targetPosition == TargetsPanel.PanelPosition.Right)
        {
            interfacePositionButtonLabel.SetTerm("Interface/InterfaceRight");
        }

        if (targetPosition == TargetsPanel.PanelPosition.Left)
        {
            interfacePositionButtonLabel.SetTerm("Interface/InterfaceLeft");
        }
    }

    public void ToggleInterfaceScale()
    {
    }

    public void CloseSettings()
    {
        // Routes closing to whichever interface owns this panel: the in-game one when present,
        // otherwise level selection.
        if (InGameInterface.instance)
        {
            InGameInterface.instance.CloseSettings();
        }
        else
        {
            LevelSelectionInterface.instance.ToggleSettingsPanel();
        }

        PlayButtonSound();
    }

    /// <summary>
    /// Uses the level-locked sound as the error cue on the menu.
    /// </summary>
    void PlayErrorSound()
    {
        if (InGameInterface.instance)
        {
            InGameInterface.instance.PlaySoundError();
        }
        else
        {
            LevelSelectionInterface.instance.PlayLevelStillLockedSound();
        }
    }
    
    void PlayButtonSound()
    {
        if (InGameInterface.instance)
        {
            InGameInterface.instance.PlaySoundButton();
        }
        else
        {
            LevelSelectionInterface.instance.PlayButtonSound();
        }
    }

    private void OnDestroy()
    {
        ApplicationManager.onOrientationChange.RemoveListener(UpdateOrientation);
        ApplicationManager.onResolutionChange.RemoveListener(UpdateOrientation);
        // Also drops a pending language-update handler. Removing a handler that is not subscribed
        // has no effect.
        LocalizationManager.OnLocalizeEvent -= OnLanguageUpdate;
    }
}
