using I2.Loc;
using MiniatureTools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEditor.Events;

/// <summary>
/// Small builders shared by the scene layouts: what an editor would place by hand in a scene file.
/// Art is missing, so sprites are blank placeholders of a given size.
/// </summary>
public static class Common
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A blank placeholder sprite, width by height world units at 100 pixels a unit, pivot in the centre.</summary>
    public static Sprite Sprite(float width, float height)
    {
        Texture2D texture = new Texture2D(Mathf.RoundToInt(width * 100), Mathf.RoundToInt(height * 100));
        return UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>An object with a placeholder sprite of that size.</summary>
    public static SpriteRenderer Figure(string name, Transform parent, Vector3 position, float width = 1f, float height = 1f, int sortingOrder = 0)
    {
        SpriteRenderer renderer = Obj(name, parent, position).AddComponent<SpriteRenderer>();
        renderer.sprite = Sprite(width, height);
        renderer.sortingOrder = sortingOrder;
        return renderer;
    }

    /// <summary>
    /// A character built from parts as the levels' characters are, sorted as CharacterWalker.OnSort
    /// keeps them around the body, with the Animator that plays it.
    /// </summary>
    public static Character Person(string name, Transform parent, Vector2 place)
    {
        GameObject go = Obj(name, parent, place);
        Character character = go.AddComponent<Character>();
        character.body = Figure("Body", go.transform, new Vector2(0, 0.2f), 0.4f, 0.5f, 0);
        character.head = Figure("Head", go.transform, new Vector2(0, 0.6f), 0.35f, 0.35f, 1);
        character.armL = Figure("ArmL", go.transform, new Vector2(-0.25f, 0.2f), 0.1f, 0.4f, -1);
        character.armR = Figure("ArmR", go.transform, new Vector2(0.25f, 0.2f), 0.1f, 0.4f, -1);
        character.legL = Figure("LegL", go.transform, new Vector2(-0.1f, -0.25f), 0.12f, 0.4f, -1);
        character.legR = Figure("LegR", go.transform, new Vector2(0.1f, -0.25f), 0.12f, 0.4f, -2);
        go.AddComponent<Animator>();
        return character;
    }

    /// <summary>The scene's main camera: orthographic, looking at the level from z = -10.</summary>
    public static Camera MainCamera(float orthographicSize = 4f)
    {
        GameObject go = Obj("Main Camera", null, new Vector3(0, 0, -10));
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = orthographicSize;
        go.AddComponent<AudioListener>();
        // The colour modes and brightness the settings panel sets, in the levels and the menus.
        go.AddComponent<CameraPostProcessing>().onRenderImageEffect = go.GetComponent<OnRenderImageEffect>();
        return camera;
    }

    /// <summary>A screen-space canvas scaled from a 1920 by 1080 reference.</summary>
    public static RectTransform Canvas(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        return (RectTransform)go.transform;
    }

    /// <summary>A UI element anchored in its parent, with a size and a place from its anchor.</summary>
    public static RectTransform Ui(string name, Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 size, Vector2 position = default(Vector2))
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(parent, false);
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;
        rect.sizeDelta = size;
        rect.anchoredPosition = position;
        return rect;
    }

    /// <summary>A UI element anchored at its parent's centre.</summary>
    public static RectTransform Centred(string name, Transform parent, Vector2 size, Vector2 position = default(Vector2))
    {
        return Ui(name, parent, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), size, position);
    }

    /// <summary>A UI element stretched over its whole parent.</summary>
    public static RectTransform Stretch(string name, Transform parent)
    {
        return Ui(name, parent, Vector2.zero, Vector2.one, Vector2.zero);
    }

    public static Text Label(string name, Transform parent, Vector2 size, string text = "")
    {
        Text label = Centred(name, parent, size).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Picture(string name, Transform parent, Vector2 size)
    {
        return Centred(name, parent, size).gameObject.AddComponent<Image>();
    }

    /// <summary>A button whose click calls the given method as a persistent listener, as the editor sets it.</summary>
    public static Button Button(string name, Transform parent, Vector2 size, UnityAction onClick = null)
    {
        RectTransform rect = Centred(name, parent, size);
        rect.gameObject.AddComponent<Image>();
        Button button = rect.gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            UnityEventTools.AddPersistentListener(button.onClick, onClick);
        }
        return button;
    }

    /// <summary>The white overlay every scene fades through, with its loading text.</summary>
    public static ScreenFade Fade()
    {
        RectTransform canvas = Canvas("Fade Canvas");
        GameObject go = Stretch("Screen Fade", canvas).gameObject;
        go.SetActive(false);
        ScreenFade fade = go.AddComponent<ScreenFade>();
        fade.image = go.AddComponent<Image>();
        fade.image.raycastTarget = false;
        fade.loadingText = Label("Loading", canvas, new Vector2(400, 80), "Loading").gameObject;
        fade.loadingText.SetActive(false);
        go.SetActive(true);
        return fade;
    }

    /// <summary>The puff shown where a tap hits nothing.</summary>
    public static GameObject TapSmoke()
    {
        GameObject smoke = Host.Prefab("Tap Smoke");
        smoke.AddComponent<SpriteRenderer>().sprite = Sprite(0.6f, 0.4f);
        return smoke;
    }

    /// <summary>A text that takes a term's text, not catching the pointer.</summary>
    public static Localize Term(string name, Transform parent, Vector2 size, string term)
    {
        Text text = Label(name, parent, size);
        text.raycastTarget = false;
        Localize localize = text.gameObject.AddComponent<Localize>();
        localize.mTerm = term;
        return localize;
    }

    /// <summary>A button with a label taking a term; gives the label (the button is its parent).</summary>
    public static Localize LabelledButton(string name, Transform parent, string term, UnityAction onClick)
    {
        return Term("Label", Button(name, parent, new Vector2(360, 90), onClick).transform, new Vector2(340, 80), term);
    }

    public static GameObject ButtonOf(Localize label)
    {
        return label.transform.parent.gameObject;
    }

    /// <summary>A slider under a label taking a term.</summary>
    public static Slider LabelledSlider(string name, Transform parent, string term, UnityAction<float> onChange)
    {
        RectTransform rect = Centred(name, parent, new Vector2(460, 120));
        Term("Label", rect, new Vector2(440, 50), term).transform.localPosition = new Vector3(0, 35, 0);
        Slider slider = Centred("Slider", rect, new Vector2(440, 40), new Vector2(0, -25)).gameObject.AddComponent<Slider>();
        slider.gameObject.AddComponent<Image>();
        UnityEventTools.AddPersistentListener(slider.onValueChanged, onChange);
        return slider;
    }

    /// <summary>
    /// The settings panel the menu and the in-game interface hold, over the whole screen while
    /// open, with every control SettingsPanel drives wired to it. Its reset labels carry the
    /// menu's terms; in a level SettingsPanel puts the level's.
    /// </summary>
    public static SettingsPanel Settings(Transform canvas)
    {
        RectTransform rect = Stretch("Settings Panel", canvas);
        rect.gameObject.AddComponent<Image>();
        SettingsPanel settings = rect.gameObject.AddComponent<SettingsPanel>();
        RectTransform column = Stretch("Column", rect);
        InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(column.gameObject, 10, TextAnchor.MiddleCenter, false, false, false, false);

        RectTransform sliders = Centred("Sliders", column, new Vector2(1500, 160));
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

        Button invert = Button("Invert Controls", column, new Vector2(360, 90), settings.ToggleInvertControls);
        settings.enableInvertedControlsLabel = Term("Enable", invert.transform, new Vector2(340, 80), "Interface/InvertControls").gameObject;
        settings.disableInvertedControlsLabel = Term("Disable", invert.transform, new Vector2(340, 80), "Interface/NormalControls").gameObject;
        Button onScreen = Button("On-Screen Controls", column, new Vector2(360, 90), settings.ToggleOnScreenControls);
        settings.onScreenControlsVisibleLabel = Term("Visible", onScreen.transform, new Vector2(340, 80), "Interface/HideOnScreenControls").gameObject;
        settings.onScreenControlsInvisibleLabel = Term("Invisible", onScreen.transform, new Vector2(340, 80), "Interface/ShowOnScreenControls").gameObject;

        settings.googlePlaySigninButtonLabel = LabelledButton("Google Play", column, "Interface/GooglePlaySignIn", settings.ToggleGooglePlaySignIn);
        settings.googlePlaySigninStatusLabel = Term("Google Play Status", column, new Vector2(600, 60), "Interface/GooglePlaySavedGameDisabled");
        settings.vibrationsLabel = LabelledButton("Vibrations", column, "Interface/VibrationsEnabled", settings.ToggleVibrations);
        settings.vibrationsButton = ButtonOf(settings.vibrationsLabel);
        settings.creditsButton = ButtonOf(LabelledButton("Credits", column, "Interface/Credits", settings.LoadCredits));

        settings.resetButtonLabel = LabelledButton("Reset", column, "Interface/ResetGameProgress", settings.ToggleResetInterface);
        settings.resetButton = ButtonOf(settings.resetButtonLabel);
        RectTransform sure = Centred("Reset Are You Sure", rect, new Vector2(900, 300));
        sure.gameObject.AddComponent<Image>();
        settings.resetAreYouSure = sure.gameObject;
        settings.resetAreYouSureLabel = Term("Label", sure, new Vector2(860, 100), "Interface/ResetGameAreYouSure");
        LabelledButton("Yes", sure, "Interface/Yes", settings.ResetGame);
        settings.resetButtonNo = ButtonOf(LabelledButton("No", sure, "Interface/No", settings.ToggleResetInterface));
        sure.gameObject.SetActive(false);

        LabelledButton("Close", column, "Interface/Back", settings.CloseSettings);
        Text version = Label("Version", column, new Vector2(400, 50));
        version.raycastTarget = false;
        version.gameObject.AddComponent<VersionNumberUpdater>().label = version;

        // A button a language, named in that language (Arabic set right to left).
        RectTransform languages = Stretch("Language Panel", rect);
        languages.gameObject.AddComponent<Image>();
        InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(languages.gameObject, 10, TextAnchor.MiddleCenter, false, false, false, false);
        foreach (string name in LocalizationManager.GetAllLanguages())
        {
            Button button = Button(name, languages, new Vector2(360, 90));
            UnityEventTools.AddStringPersistentListener(button.onClick, settings.SetLanguage, name);
            Text label = Label("Label", button.transform, new Vector2(340, 80), name);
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
}
