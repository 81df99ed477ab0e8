using I2.Loc;
using MiniatureTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEditor.Events;

/// <summary>
/// The "Additive-InGame" scene, added over every playable level: the targets list at the bottom of
/// the screen with the hint popup above it, the progress popup, the settings panel, the found
/// feedback, the tvOS controls, the cursor and the interaction manager. Only the targets panel,
/// the open hint and the open popups catch the pointer; the rest of the screen is the level's.
/// </summary>
public static class InGameScene
{
    static readonly Vector2 centre = new Vector2(0.5f, 0.5f);

    public static void Build()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // Always here: it only takes over the level's Custom findables when that set is played.
        new GameObject("Custom Targets").AddComponent<CustomTargetInterface>();

        CustomCursor cursor = new GameObject("Custom Cursor").AddComponent<CustomCursor>();
        cursor.cursors = new[]
        {
            new CustomCursor.CursorState { cursor = new Texture2D(32, 32), hotspot = new Vector2(4, 4) },
            new CustomCursor.CursorState { cursor = new Texture2D(32, 32), hotspot = new Vector2(16, 16) },
        };

        InteractionManager interaction = new GameObject("Interaction Manager").AddComponent<InteractionManager>();
        GameObject smoke = Host.Prefab("Tap Smoke");
        smoke.AddComponent<SpriteRenderer>().sprite = Common.Sprite(0.6f, 0.4f);
        interaction.tapSmoke = smoke;

        RectTransform canvas = Common.Canvas("Interface Canvas");
        CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.matchWidthOrHeight = 0.5f;

        TargetInfo info = BuildTargetInfo(canvas);
        ScrollViewSnappable scroller = BuildTargetsPanel(canvas, info);
        BuildPopup(canvas);
        SettingsPanel settings = BuildSettings(canvas);

        InGameInterface inGame = new GameObject("In-Game Interface").AddComponent<InGameInterface>();
        inGame.settingsPanel = settings.gameObject;
        // The hint's options: the settings and the level menu.
        UnityEventTools.AddPersistentListener(info.optionsButtons[0].GetComponent<Button>().onClick, inGame.OpenSettings);

        FoundFeedback feedback = Common.Stretch("Found Feedback", canvas).gameObject.AddComponent<FoundFeedback>();
        feedback.canvasRect = canvas;
        GameObject circlePrefab = Host.Prefab("Found Circle");
        circlePrefab.AddComponent<RectTransform>();
        circlePrefab.AddComponent<Image>().raycastTarget = false;
        feedback.foundCirclePrefab = circlePrefab;

        BuildTvOS(canvas, scroller, settings, info);
    }

    /// <summary>A text that takes a term's text, not catching the pointer.</summary>
    static Localize Term(string name, Transform parent, Vector2 size, string term)
    {
        Text text = Common.Label(name, parent, size);
        text.raycastTarget = false;
        Localize localize = text.gameObject.AddComponent<Localize>();
        localize.mTerm = term;
        return localize;
    }

    /// <summary>A button with a label taking a term; gives the label (the button is its parent).</summary>
    static Localize LabelledButton(string name, Transform parent, string term, UnityEngine.Events.UnityAction onClick)
    {
        Button button = Common.Button(name, parent, new Vector2(360, 90), onClick);
        return Term("Label", button.transform, new Vector2(340, 80), term);
    }

    static GameObject ButtonOf(Localize label)
    {
        return label.transform.parent.gameObject;
    }

    static TargetInfo BuildTargetInfo(RectTransform canvas)
    {
        RectTransform rect = Common.Ui("Target Info", canvas, new Vector2(0.5f, 0f), new Vector2(0.5f, 0f), new Vector2(700, 200));
        rect.pivot = new Vector2(0.5f, 0f);
        rect.anchoredPosition = new Vector2(0, 217.5f);
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(rect.gameObject, 0, TextAnchor.LowerCenter, true, true, false, false);

        RectTransform background = Common.Ui("Background", rect, centre, centre, new Vector2(700, 200));
        background.gameObject.AddComponent<Image>();
        VerticalLayoutGroup group = InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(background.gameObject, 20, TextAnchor.LowerCenter, true, true, false, false);
        group.padding = new RectOffset(50, 50, 30, 30);

        Image arrow = Common.Picture("Arrow", background, new Vector2(40, 20));
        arrow.raycastTarget = false;
        arrow.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;
        arrow.rectTransform.anchorMin = arrow.rectTransform.anchorMax = new Vector2(0.5f, 0f);
        arrow.rectTransform.anchoredPosition = new Vector2(0, -7);

        TargetInfo info = rect.gameObject.AddComponent<TargetInfo>();
        info.descriptionLocalize = Term("Description", background, new Vector2(600, 120), string.Empty);
        info.description = info.descriptionLocalize.GetComponent<Text>();
        info.description.alignment = TextAnchor.MiddleCenter;
        info.optionsButtons = new[]
        {
            ButtonOf(LabelledButton("Settings", background, "Interface/Options", null)),
            ButtonOf(LabelledButton("Level Menu", background, "Interface/LevelMenu", null)),
        };
        // A static method can't be a persistent target, so the scene's code adds it.
        info.optionsButtons[1].GetComponent<Button>().onClick.AddListener(LevelManager.LoadMenu);
        return info;
    }

    static ScrollViewSnappable BuildTargetsPanel(RectTransform canvas, TargetInfo info)
    {
        // The bottom layout, the one TargetsPanel keeps when the wanted place is the bottom.
        RectTransform panel = Common.Ui("Targets Panel", canvas, Vector2.zero, new Vector2(1f, 0f), Vector2.zero);
        panel.offsetMin = Vector2.zero;
        panel.offsetMax = new Vector2(0, 200);

        RectTransform background = Common.Stretch("Background", panel);
        background.offsetMin = new Vector2(-100, -400);
        background.offsetMax = new Vector2(100, 0);
        background.gameObject.AddComponent<Image>();

        Image window = Common.Picture("Window", panel, new Vector2(200, 200));
        window.raycastTarget = false;

        RectTransform content = Common.Ui("Content", panel, new Vector2(0.5f, 0f), new Vector2(0.5f, 1f), Vector2.zero);
        content.gameObject.AddComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(content.gameObject, 0, TextAnchor.MiddleCenter, true, true, false, false);

        // The content's first two children: the options, then the progress element that the
        // panel moves behind the previews.
        RectTransform options = Common.Ui("Options", content, centre, centre, new Vector2(250, 200));
        SetSize(options.gameObject.AddComponent<LayoutElement>(), 250, 200);
        GameObject optionsLabel = Term("Label", options, new Vector2(230, 80), "Interface/Options").gameObject;
        Image cog = Common.Picture("Cog", options, new Vector2(100, 100));
        cog.raycastTarget = false;
        cog.gameObject.SetActive(false);

        RectTransform progress = Common.Ui("LevelProgress", content, centre, centre, new Vector2(250, 200));
        SetSize(progress.gameObject.AddComponent<LayoutElement>(), 250, 200);
        LevelProgressPanel progressPanel = progress.gameObject.AddComponent<LevelProgressPanel>();
        progressPanel.targetsLeftText = Common.Label("Targets Left", progress, new Vector2(200, 120));
        progressPanel.targetsLeftText.raycastTarget = false;
        progressPanel.loadLevelButton = Common.Button("Next Level", progress, new Vector2(220, 160));
        progressPanel.loadLevelButtonLabel = Term("Label", progressPanel.loadLevelButton.transform, new Vector2(200, 80), "Interface/NextLevel");

        ScrollViewSnappable scroller = panel.gameObject.AddComponent<ScrollViewSnappable>();
        scroller.content = content;
        scroller.window = window.rectTransform;
        scroller.OnRectCentered = new ScrollViewSnappable.ScrollRectEvent();
        scroller.OnRectQuickTap = new ScrollViewSnappable.ScrollRectEvent();

        AnimatableInterfacePanel animatable = panel.gameObject.AddComponent<AnimatableInterfacePanel>();
        animatable.positionAtZero = new Vector2(0, -210);
        animatable.positionAtOne = new Vector2(0, 100);

        TargetsPanel targets = panel.gameObject.AddComponent<TargetsPanel>();
        targets.targetPreviewPrefab = PreviewPrefab();
        targets.previewContainer = content;
        targets.windowPanel = window.rectTransform;
        targets.animatablePanel = animatable;
        targets.optionsButtonLabel = optionsLabel;
        targets.optionsButtonCog = cog.gameObject;

        // The centred element shows its hint and sounds; a quick tap on one does the same.
        UnityEventTools.AddPersistentListener(scroller.OnRectCentered, info.OpenForRect);
        UnityEventTools.AddPersistentListener(scroller.OnRectCentered, targets.PlaySoundForRect);
        UnityEventTools.AddPersistentListener(scroller.OnRectQuickTap, info.OpenForRect);
        UnityEventTools.AddPersistentListener(scroller.OnRectQuickTap, targets.PlaySoundForRect);
        return scroller;
    }

    static void SetSize(LayoutElement element, float width, float height)
    {
        element.minWidth = width;
        element.minHeight = height;
    }

    /// <summary>A preview: the locator the target's copy is fitted in, and the found mark over it.</summary>
    static GameObject PreviewPrefab()
    {
        GameObject prefab = Host.Prefab("Target Preview");
        prefab.AddComponent<RectTransform>();
        SetSize(prefab.AddComponent<LayoutElement>(), 200, 200);
        TargetPreview preview = prefab.AddComponent<TargetPreview>();
        preview.findableLocator = Common.Ui("Locator", prefab.transform, centre, centre, new Vector2(160, 160));
        Image found = Common.Picture("Found", prefab.transform, new Vector2(80, 80));
        found.raycastTarget = false;
        found.rectTransform.anchoredPosition = new Vector2(60, 60);
        found.gameObject.SetActive(false);
        preview.foundImage = found.gameObject;
        return prefab;
    }

    static void BuildPopup(RectTransform canvas)
    {
        LevelProgressPopup popup = Common.Stretch("Level Progress Popup", canvas).gameObject.AddComponent<LevelProgressPopup>();
        // A band along the top edge, above the level's targets.
        RectTransform window = Common.Ui("Window", popup.transform, new Vector2(0.5f, 1f), new Vector2(0.5f, 1f), new Vector2(1000, 120), new Vector2(0, -70));
        window.gameObject.AddComponent<Image>();
        popup.window = window.gameObject;
        popup.titleLabel = Term("Title", window, new Vector2(860, 50), string.Empty);
        popup.titleLabel.transform.localPosition = new Vector3(0, 25, 0);
        popup.messageLabel = Term("Message", window, new Vector2(860, 50), string.Empty);
        popup.messageLabel.transform.localPosition = new Vector3(0, -25, 0);
        popup.closeButton = Common.Button("Close", window, new Vector2(80, 80));
        ((RectTransform)popup.closeButton.transform).anchoredPosition = new Vector2(450, 0);
    }

    static SettingsPanel BuildSettings(RectTransform canvas)
    {
        // Over the whole screen while open.
        RectTransform rect = Common.Stretch("Settings Panel", canvas);
        rect.gameObject.AddComponent<Image>();
        SettingsPanel settings = rect.gameObject.AddComponent<SettingsPanel>();
        RectTransform column = Common.Stretch("Column", rect);
        InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(column.gameObject, 10, TextAnchor.MiddleCenter, false, false, false, false);

        RectTransform sliders = Common.Ui("Sliders", column, centre, centre, new Vector2(1500, 160));
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(sliders.gameObject, 40, TextAnchor.MiddleCenter, true, true, false, false);
        settings.sliderPanel = sliders.gameObject;
        settings.volumeSlider = LabelledSlider("Volume", sliders, "Interface/Volume", settings.SetVolume);
        settings.scrollSensitivitySlider = LabelledSlider("Scroll Sensitivity", sliders, "Interface/ScrollSensitivity", settings.SetScrollSensitivity);
        settings.brightnessSlider = LabelledSlider("Brightness", sliders, "Interface/Brightness", settings.SetBrightness);

        settings.changeLanguageButtonLabel = LabelledButton("Change Language", column, "Interface/ChangeLanguage", settings.OpenLanguagePanel);
        LabelledButton("Next Language", column, "Interface/NextLanguage", settings.ChangeLanguage);
        settings.updateLanguageButtonLabel = LabelledButton("Update Language", column, "Interface/UpdateLanguage", settings.UpdateLanguage);
        settings.updateLanguageButton = ButtonOf(settings.updateLanguageButtonLabel);
        LabelledButton("Report Translation Problem", column, "Interface/ReportTranslationProblem", settings.ReportTranslationProblem);
        settings.interfacePositionButtonLabel = LabelledButton("Interface Position", column, "Interface/InterfaceBottom", settings.ToggleInterfacePosition);
        settings.interfaceScaleButtonLabel = LabelledButton("Interface Scale", column, "Interface/InterfaceScale", settings.ToggleInterfaceScale);
        LabelledButton("Colour Mode", column, "Interface/ColourMode", settings.TogglePostProcessingEffect);

        Button invert = Common.Button("Invert Controls", column, new Vector2(360, 90), settings.ToggleInvertControls);
        settings.enableInvertedControlsLabel = Term("Enable", invert.transform, new Vector2(340, 80), "Interface/InvertControls").gameObject;
        settings.disableInvertedControlsLabel = Term("Disable", invert.transform, new Vector2(340, 80), "Interface/NormalControls").gameObject;
        Button onScreen = Common.Button("On-Screen Controls", column, new Vector2(360, 90), settings.ToggleOnScreenControls);
        settings.onScreenControlsVisibleLabel = Term("Visible", onScreen.transform, new Vector2(340, 80), "Interface/HideOnScreenControls").gameObject;
        settings.onScreenControlsInvisibleLabel = Term("Invisible", onScreen.transform, new Vector2(340, 80), "Interface/ShowOnScreenControls").gameObject;

        settings.googlePlaySigninButtonLabel = LabelledButton("Google Play", column, "Interface/GooglePlaySignIn", settings.ToggleGooglePlaySignIn);
        settings.googlePlaySigninStatusLabel = Term("Google Play Status", column, new Vector2(600, 60), "Interface/GooglePlaySavedGameDisabled");
        settings.vibrationsLabel = LabelledButton("Vibrations", column, "Interface/VibrationsEnabled", settings.ToggleVibrations);
        settings.vibrationsButton = ButtonOf(settings.vibrationsLabel);
        settings.creditsButton = ButtonOf(LabelledButton("Credits", column, "Interface/Credits", settings.LoadCredits));

        settings.resetButtonLabel = LabelledButton("Reset", column, "Interface/ResetGameProgress", settings.ToggleResetInterface);
        settings.resetButton = ButtonOf(settings.resetButtonLabel);
        RectTransform sure = Common.Ui("Reset Are You Sure", rect, centre, centre, new Vector2(900, 300));
        sure.gameObject.AddComponent<Image>();
        settings.resetAreYouSure = sure.gameObject;
        settings.resetAreYouSureLabel = Term("Label", sure, new Vector2(860, 100), "Interface/ResetGameAreYouSure");
        LabelledButton("Yes", sure, "Interface/Yes", settings.ResetGame);
        settings.resetButtonNo = ButtonOf(LabelledButton("No", sure, "Interface/No", settings.ToggleResetInterface));
        sure.gameObject.SetActive(false);

        LabelledButton("Close", column, "Interface/Back", settings.CloseSettings);
        Text version = Common.Label("Version", column, new Vector2(400, 50));
        version.raycastTarget = false;
        version.gameObject.AddComponent<VersionNumberUpdater>().label = version;

        // A button a language, named in that language (Arabic set right to left).
        RectTransform languages = Common.Stretch("Language Panel", rect);
        languages.gameObject.AddComponent<Image>();
        InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(languages.gameObject, 10, TextAnchor.MiddleCenter, false, false, false, false);
        foreach (string name in LocalizationManager.GetAllLanguages())
        {
            string chosen = name;
            Button button = Common.Button(name, languages, new Vector2(360, 90));
            UnityEventTools.AddStringPersistentListener(button.onClick, settings.SetLanguage, chosen);
            Text label = Common.Label("Label", button.transform, new Vector2(340, 80), name);
            label.raycastTarget = false;
            if (name == "Arabic")
            {
                ArabicFixForText fix = label.gameObject.AddComponent<ArabicFixForText>();
                fix.rawText = "العربية";
                fix.text = label;
            }
        }
        LabelledButton("Back", languages, "Interface/Back", settings.CloseLanguagePanel);
        settings.languagePanel = languages.gameObject;
        return settings;
    }

    static Slider LabelledSlider(string name, Transform parent, string term, UnityEngine.Events.UnityAction<float> onChange)
    {
        RectTransform rect = Common.Ui(name, parent, centre, centre, new Vector2(460, 120));
        Term("Label", rect, new Vector2(440, 50), term).transform.localPosition = new Vector3(0, 35, 0);
        Slider slider = Common.Ui("Slider", rect, centre, centre, new Vector2(440, 40), new Vector2(0, -25)).gameObject.AddComponent<Slider>();
        slider.gameObject.AddComponent<Image>();
        UnityEventTools.AddPersistentListener(slider.onValueChanged, onChange);
        return slider;
    }

    static void BuildTvOS(RectTransform canvas, ScrollViewSnappable scroller, SettingsPanel settings, TargetInfo info)
    {
        RectTransform rect = Common.Stretch("TvOS Interface", canvas);
        TvOSInterface tv = rect.gameObject.AddComponent<TvOSInterface>();
        tv.scroller = scroller;
        tv.settingsPanel = settings.gameObject;
        tv.settingsFirstSelected = settings.volumeSlider.gameObject;
        tv.optionsFirstSelected = info.optionsButtons[0];
        tv.languageFirstSelected = settings.languagePanel.transform.GetChild(0).gameObject;

        RectTransform hints = Common.Ui("Hints", rect, new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(600, 400), new Vector2(320, -220));
        InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(hints.gameObject, 0, TextAnchor.UpperLeft, true, true, false, false);
        tv.hintsPanel = hints.gameObject;
        tv.pressTouchAreaToContinue = Term("Press Touch Area To Continue", hints, new Vector2(600, 50), "Interface/TvPressTouchArea").gameObject;
        tv.doubleTapToZoom = Term("Double Tap To Zoom", hints, new Vector2(600, 50), "Interface/TvDoubleTapToZoom").gameObject;
        tv.pressMenuForHints = Term("Press Menu For Hints", hints, new Vector2(600, 50), "Interface/TvMenuForHints").gameObject;
        tv.pressMenuForOptions = Term("Press Menu For Options", hints, new Vector2(600, 50), "Interface/TvMenuForOptions").gameObject;
        tv.pressMenuForLevelSelect = Term("Press Menu For Level Select", hints, new Vector2(600, 50), "Interface/TvMenuForLevelSelect").gameObject;
        tv.pressPlayPauseForNextArea = Term("Press Play Pause For Next Area", hints, new Vector2(600, 50), "Interface/TvPlayPauseForNextArea").gameObject;
        tv.pressPlayPauseForMenu = Term("Press Play Pause For Menu", hints, new Vector2(600, 50), "Interface/TvPlayPauseForMenu").gameObject;
        tv.pressPlayPauseForMenu.SetActive(false);

        // The pointer drawn by the interface: only the tvOS build holds it (elsewhere the system
        // cursor shows, and this would hide it on Start).
        RawImage pointer = Common.Ui("TvOS Cursor", canvas, centre, centre, new Vector2(64, 64)).gameObject.AddComponent<RawImage>();
        pointer.raycastTarget = false;
        pointer.gameObject.AddComponent<TvOSCursor>();
        pointer.gameObject.SetActive(Application.platform == RuntimePlatform.tvOS);
    }
}
