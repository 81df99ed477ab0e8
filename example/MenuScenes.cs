using I2.Loc;
using MiniatureTools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEditor.Events;

/// <summary>
/// The menus: the level selection ("Menu-LevelSelection"), with a button per level grouped by
/// theme in its snapping scroller, and the in-between menu ("Menu-InBetween") that a queued
/// detour (LevelManager.loadInBetween) passes through. Also the settings panel, as both the menu
/// and the in-game interface hold one.
/// </summary>
public static class MenuScenes
{
    static readonly Vector2 centre = new Vector2(0.5f, 0.5f);

    public static void LevelSelection()
    {
        Common.MainCamera();
        Common.Fade();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        RectTransform canvas = Common.Canvas("Menu Canvas");
        LevelSelectionInterface menu = canvas.gameObject.AddComponent<LevelSelectionInterface>();
        menu.levelLock = Named(Common.Sprite(1.6f, 1.6f), "LevelLock");
        menu.levelAvailable = Named(Common.Sprite(1.6f, 1.6f), "LevelAvailable");
        menu.levelInProgress = Named(Common.Sprite(1.6f, 1.6f), "LevelInProgress");
        menu.levelDone = Named(Common.Sprite(1.6f, 1.6f), "LevelDone");

        menu.header = Common.Ui("Header", canvas, centre, centre, new Vector2(1200, 160));
        Common.Label("Title", menu.header, new Vector2(1200, 160), "Choose a level");

        // The scroller's rect is its viewport; its picture catches the drags.
        RectTransform viewport = Common.Ui("Levels", canvas, new Vector2(0, 0.5f), new Vector2(1, 0.5f), new Vector2(0, 440));
        viewport.gameObject.AddComponent<Image>().color = Color.clear;
        ScrollViewSnappable scroller = viewport.gameObject.AddComponent<ScrollViewSnappable>();
        scroller.window = Common.Stretch("Window", viewport);
        scroller.content = Common.Ui("Content", viewport, centre, centre, new Vector2(0, 400));
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(scroller.content.gameObject, 100, TextAnchor.MiddleCenter, true, true);
        scroller.content.gameObject.AddComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        menu.scroller = scroller;

        // One set per theme, the scroller's children; the buttons in it are named after their levels.
        string[] themeNames = { "Forest", "DryLands", "City", "Snow", "Factory" };
        int[][] themes = { LevelManager.themeForest, LevelManager.themeDryLands, LevelManager.themeCity, LevelManager.themeSnow, LevelManager.themeFactory };
        for (int t = 0; t < themes.Length; t++)
        {
            RectTransform set = Common.Ui(themeNames[t], scroller.content, centre, centre, new Vector2(0, 400));
            InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(set.gameObject, 20, TextAnchor.MiddleCenter, false, false, false, false);
            foreach (int index in themes[t])
            {
                Button button = Common.Button(LevelManager.levelSequence[index], set, new Vector2(160, 160));
                button.gameObject.AddComponent<LevelSelectionButton>().stateImage = button.GetComponent<Image>();
                Common.Label("Number", button.transform, new Vector2(160, 160), (index + 1).ToString()).raycastTarget = false;
                if (menu.levelSelectionFirstSelected == null)
                {
                    menu.levelSelectionFirstSelected = button.gameObject;
                }
            }
        }

        menu.footer = Common.Ui("Footer", canvas, centre, centre, new Vector2(1200, 160));
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(menu.footer.gameObject, 40, TextAnchor.MiddleCenter, false, false, false, false);
        TextButton("Options", menu.footer, "Interface/Options", menu.ToggleSettingsPanel);
        Button subscribe = Common.Button("Subscribe", menu.footer, new Vector2(300, 70), menu.OpenSubscribeForm);
        UnityEventTools.AddPersistentListener(subscribe.onClick, menu.PlayButtonSound);
        Common.Label("Label", subscribe.transform, new Vector2(300, 70), "Get news of new levels").raycastTarget = false;
        Common.Label("Label", Common.Button("Quit", menu.footer, new Vector2(300, 70), menu.QuitGame).transform, new Vector2(300, 70), "Quit").raycastTarget = false;

        SettingsPanel settings = Settings(canvas);
        menu.settingsPanel = settings.gameObject;
        menu.settingsFirstSelected = settings.volumeSlider.gameObject;
    }

    /// <summary>
    /// The detour's menu. No script of the game drives it, so its buttons call the level manager
    /// directly: the first does what the detour asks (sign up, rate, quit), both continue to the
    /// level the detour stood before.
    /// </summary>
    public static void InBetween()
    {
        Common.MainCamera();
        Common.Fade();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        RectTransform canvas = Common.Canvas("InBetween Canvas");

        string reason = LevelManager.loadInBetween;
        string message = reason == "Signup" ? "Sign up for news of new levels?" : reason == "Rate" ? "Enjoying the game? Please rate it!" : "Leave the game?";
        Common.Label("Message", canvas, new Vector2(1200, 200), message);

        Button yes = Common.Button("Yes", canvas, new Vector2(300, 80));
        ((RectTransform)yes.transform).anchoredPosition = new Vector2(-200, -200);
        Term(yes.transform, "Interface/Yes");
        yes.onClick.AddListener(() =>
        {
            if (reason == "Quit")
            {
                ScreenFade.FadeInAndQuitGame();
                return;
            }
            if (reason == "Signup")
            {
                Application.OpenURL("https://game.example/subscribe");
                PlayerPrefs.SetInt("Subscribed", 1);
            }
            else if (reason == "Rate")
            {
                Application.OpenURL("https://game.example/rate");
                PlayerPrefs.SetString("RatedGame", Application.version);
            }
            LevelManager.LoadLevelAfterInBetween();
        });

        Button no = Common.Button("No", canvas, new Vector2(300, 80));
        ((RectTransform)no.transform).anchoredPosition = new Vector2(200, -200);
        Term(no.transform, "Interface/No");
        no.onClick.AddListener(LevelManager.LoadLevelAfterInBetween);
    }

    /// <summary>
    /// The settings panel with every control SettingsPanel drives, its buttons wired to it. Its
    /// reset labels carry the menu's terms; in a level SettingsPanel puts the level's.
    /// </summary>
    public static SettingsPanel Settings(Transform canvas)
    {
        RectTransform panel = Common.Stretch("Settings", canvas);
        panel.gameObject.AddComponent<Image>();
        SettingsPanel settings = panel.gameObject.AddComponent<SettingsPanel>();

        RectTransform sliders = Common.Ui("Sliders", panel, new Vector2(0.5f, 1), new Vector2(0.5f, 1), new Vector2(1500, 120), new Vector2(0, -100));
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(sliders.gameObject, 40, TextAnchor.MiddleCenter, true, true, false, false);
        settings.sliderPanel = sliders.gameObject;
        settings.volumeSlider = Slider(sliders, "Volume", settings.SetVolume);
        settings.scrollSensitivitySlider = Slider(sliders, "ScrollSensitivity", settings.SetScrollSensitivity);
        settings.brightnessSlider = Slider(sliders, "Brightness", settings.SetBrightness);

        RectTransform buttons = Common.Ui("Buttons", panel, centre, centre, new Vector2(640, 820), new Vector2(0, -80));
        InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(buttons.gameObject, 10, TextAnchor.UpperCenter, true, false, true, false);
        settings.changeLanguageButtonLabel = TextButton("ChangeLanguage", buttons, "Interface/ChangeLanguage", settings.OpenLanguagePanel);
        settings.updateLanguageButtonLabel = TextButton("UpdateLanguage", buttons, "Interface/UpdateLanguage", settings.UpdateLanguage);
        settings.updateLanguageButton = settings.updateLanguageButtonLabel.transform.parent.gameObject;
        TextButton("ReportTranslation", buttons, "Interface/ReportTranslationProblem", settings.ReportTranslationProblem);
        settings.interfacePositionButtonLabel = TextButton("InterfacePosition", buttons, "Interface/InterfaceBottom", settings.ToggleInterfacePosition);
        TextButton("ColourMode", buttons, "Interface/ColourMode", settings.TogglePostProcessingEffect);
        settings.enableInvertedControlsLabel = TextButton("InvertControls", buttons, "Interface/InvertControls", settings.ToggleInvertControls).gameObject;
        settings.disableInvertedControlsLabel = Term(settings.enableInvertedControlsLabel.transform.parent, "Interface/NormalControls", "Other").gameObject;
        settings.onScreenControlsVisibleLabel = TextButton("OnScreenControls", buttons, "Interface/HideOnScreenControls", settings.ToggleOnScreenControls).gameObject;
        settings.onScreenControlsInvisibleLabel = Term(settings.onScreenControlsVisibleLabel.transform.parent, "Interface/ShowOnScreenControls", "Other").gameObject;
        settings.vibrationsLabel = TextButton("Vibrations", buttons, "Interface/VibrationsEnabled", settings.ToggleVibrations);
        settings.vibrationsButton = settings.vibrationsLabel.transform.parent.gameObject;
        settings.googlePlaySigninButtonLabel = TextButton("GooglePlay", buttons, "Interface/GooglePlaySignIn", settings.ToggleGooglePlaySignIn);
        settings.googlePlaySigninStatusLabel = Term(buttons, "Interface/GooglePlaySavedGameDisabled", "GooglePlayStatus");
        settings.resetButtonLabel = TextButton("Reset", buttons, "Interface/ResetGameProgress", settings.ToggleResetInterface);
        settings.resetButton = settings.resetButtonLabel.transform.parent.gameObject;
        settings.creditsButton = TextButton("Credits", buttons, "Interface/Credits", settings.LoadCredits).transform.parent.gameObject;
        TextButton("Back", buttons, "Interface/Back", settings.CloseSettings);

        settings.resetAreYouSure = Common.Stretch("ResetAreYouSure", panel).gameObject;
        settings.resetAreYouSure.AddComponent<Image>();
        settings.resetAreYouSureLabel = Term(settings.resetAreYouSure.transform, "Interface/ResetGameAreYouSure", "Question");
        ((RectTransform)TextButton("Yes", settings.resetAreYouSure.transform, "Interface/Yes", settings.ResetGame).transform.parent).anchoredPosition = new Vector2(-350, -150);
        settings.resetButtonNo = TextButton("No", settings.resetAreYouSure.transform, "Interface/No", settings.ToggleResetInterface).transform.parent.gameObject;
        ((RectTransform)settings.resetButtonNo.transform).anchoredPosition = new Vector2(350, -150);
        settings.resetAreYouSure.SetActive(false);

        settings.languagePanel = Common.Stretch("Languages", panel).gameObject;
        settings.languagePanel.AddComponent<Image>();
        InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(settings.languagePanel, 10, TextAnchor.MiddleCenter, false, false, false, false);
        foreach (string language in LocalizationManager.GetAllLanguages())
        {
            Button button = Common.Button(language, settings.languagePanel.transform, new Vector2(600, 70));
            UnityEventTools.AddStringPersistentListener(button.onClick, settings.SetLanguage, language);
            Common.Label("Label", button.transform, new Vector2(600, 70), language).raycastTarget = false;
        }
        return settings;
    }

    static Sprite Named(Sprite sprite, string name)
    {
        sprite.name = name;
        return sprite;
    }

    /// <summary>A button calling the given method, its label showing the term; gives the label.</summary>
    static Localize TextButton(string name, Transform parent, string term, UnityAction onClick)
    {
        return Term(Common.Button(name, parent, new Vector2(600, 70), onClick).transform, term);
    }

    static Localize Term(Transform parent, string term, string name = "Label")
    {
        Text text = Common.Label(name, parent, new Vector2(600, 70));
        text.raycastTarget = false;
        Localize label = text.gameObject.AddComponent<Localize>();
        label.mTerm = term;
        return label;
    }

    static Slider Slider(Transform parent, string name, UnityAction<float> onChange)
    {
        Slider slider = Common.Ui(name, parent, centre, centre, new Vector2(400, 100)).gameObject.AddComponent<Slider>();
        UnityEventTools.AddPersistentListener(slider.onValueChanged, onChange);
        Term(slider.transform, "Interface/" + name);
        return slider;
    }
}
