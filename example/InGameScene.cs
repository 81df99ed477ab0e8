/*
 * Builds the in-game interface that is laid over each level by creating objects and wiring their
 * components as the editor would. Build makes the input and cursor objects, then a canvas, and
 * hands objects from one helper to the next: the TargetInfo from BuildTargetInfo becomes the
 * target of the scroller events set in BuildTargetsPanel, and BuildTvOS reads the scroller, the
 * settings panel and the hint's buttons to pick its first-selected controls. So the settings panel
 * and the target info must exist before BuildTvOS runs. Every listener is persistent, except the
 * level menu's, which is added in code.
 */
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
    public static void Build()
    {
        // Without an EventSystem, the canvas buttons and sliders get no pointer events.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // Always here: it only takes over the level's Custom findables when that set is played.
        new GameObject("Custom Targets").AddComponent<CustomTargetInterface>();

        CustomCursor cursor = new GameObject("Custom Cursor").AddComponent<CustomCursor>();
        // One cursor state: a blank 32 by 32 texture with its hotspot 4 pixels in on each axis.
        cursor.cursors = new[]
        {
            new CustomCursor.CursorState { cursor = new Texture2D(32, 32), hotspot = new Vector2(4, 4) },
        };

        new GameObject("Interaction Manager").AddComponent<InteractionManager>().tapSmoke = Common.TapSmoke();

        RectTransform canvas = Common.Canvas("Interface Canvas");
        CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
        // ScaleWithScreenSize makes the canvas use the 1920 by 1080 reference that Common.Canvas
        // sets. A match of 0.5 weighs width and height equally on a log scale: at 3840 by 1080 the
        // ratios are 2 and 1, so the scale is 2^0.5, about 1.41.
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.matchWidthOrHeight = 0.5f;

        // Children added to the canvas later are drawn over earlier ones, so the popup covers the
        // targets panel and the settings panel covers both.
        TargetInfo info = BuildTargetInfo(canvas);
        ScrollViewSnappable scroller = BuildTargetsPanel(canvas, info);
        BuildPopup(canvas);
        SettingsPanel settings = Common.Settings(canvas);

        InGameInterface inGame = new GameObject("In-Game Interface").AddComponent<InGameInterface>();
        // InGameInterface needs the panel's GameObject, not the SettingsPanel component.
        inGame.settingsPanel = settings.gameObject;
        // The hint's options: the settings and the level menu.
        UnityEventTools.AddPersistentListener(info.optionsButtons[0].GetComponent<Button>().onClick, inGame.OpenSettings);

        FoundFeedback feedback = Common.Stretch("Found Feedback", canvas).gameObject.AddComponent<FoundFeedback>();
        feedback.canvasRect = canvas;
        GameObject circlePrefab = Host.Prefab("Found Circle");
        // The RectTransform lets the circle be placed in canvas space. Because the image catches
        // no raycasts, a circle over the level never blocks a tap.
        circlePrefab.AddComponent<RectTransform>();
        circlePrefab.AddComponent<Image>().raycastTarget = false;
        feedback.foundCirclePrefab = circlePrefab;

        // This comes last because it reads the settings panel's volume slider and language panel,
        // and the hint's first option button.
        BuildTvOS(canvas, scroller, settings, info);
    }

    static TargetInfo BuildTargetInfo(RectTransform canvas)
    {
        // The pivot is at the bottom edge, 217.5 above the screen bottom, so the box rests 17.5
        // above the top of the 200-high targets strip.
        RectTransform rect = Common.Ui("Target Info", canvas, new Vector2(0.5f, 0f), new Vector2(0.5f, 0f), new Vector2(700, 200));
        rect.pivot = new Vector2(0.5f, 0f);
        rect.anchoredPosition = new Vector2(0, 217.5f);
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(rect.gameObject, 0, TextAnchor.LowerCenter, true, true, false, false);

        RectTransform background = Common.Centred("Background", rect, new Vector2(700, 200));
        background.gameObject.AddComponent<Image>();
        VerticalLayoutGroup group = InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(background.gameObject, 20, TextAnchor.LowerCenter, true, true, false, false);
        // The padding is 50 on the left and right and 30 on the top and bottom.
        group.padding = new RectOffset(50, 50, 30, 30);

        Image arrow = Common.Picture("Arrow", background, new Vector2(40, 20));
        arrow.raycastTarget = false;
        // With ignoreLayout, the vertical group leaves the arrow alone, so its own anchor holds.
        // The 20-high arrow, centred 7 below the background's bottom, reaches down to 17, nearly
        // meeting the strip 17.5 below.
        arrow.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;
        arrow.rectTransform.anchorMin = arrow.rectTransform.anchorMax = new Vector2(0.5f, 0f);
        arrow.rectTransform.anchoredPosition = new Vector2(0, -7);

        TargetInfo info = rect.gameObject.AddComponent<TargetInfo>();
        // The term starts empty, and the Text is kept as well, so both can be set once a target is
        // chosen.
        info.descriptionLocalize = Common.Term("Description", background, new Vector2(600, 120), string.Empty);
        info.description = info.descriptionLocalize.GetComponent<Text>();
        info.description.alignment = TextAnchor.MiddleCenter;
        // Build and BuildTvOS find these buttons by position: 0 is the settings button and 1 is
        // the level menu. A null onClick leaves each button without a persistent listener.
        info.optionsButtons = new[]
        {
            Common.ButtonOf(Common.LabelledButton("Settings", background, "Interface/Options", null)),
            Common.ButtonOf(Common.LabelledButton("Level Menu", background, "Interface/LevelMenu", null)),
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
        // Anchored along the bottom edge, the offsets make a full-width strip 200 high.
        panel.offsetMax = new Vector2(0, 200);

        RectTransform background = Common.Stretch("Background", panel);
        // The background reaches 100 past each side and 400 below the strip.
        background.offsetMin = new Vector2(-100, -400);
        background.offsetMax = new Vector2(100, 0);
        background.gameObject.AddComponent<Image>();

        // The window is 200 square, the same as a preview's minimum size, so one preview fills it.
        Image window = Common.Picture("Window", panel, new Vector2(200, 200));
        window.raycastTarget = false;

        RectTransform content = Common.Ui("Content", panel, new Vector2(0.5f, 0f), new Vector2(0.5f, 1f), Vector2.zero);
        // The content is centred and as tall as the strip. Its preferred-size fit lets it grow in
        // width with each options, progress and preview slot.
        content.gameObject.AddComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        InterfaceTools.AddLayoutGroup<HorizontalLayoutGroup>(content.gameObject, 0, TextAnchor.MiddleCenter, true, true, false, false);

        // The content's first two children: the options, then the progress element that the
        // panel moves behind the previews.
        RectTransform options = Common.Centred("Options", content, new Vector2(250, 200));
        // The minimum size reserves a 250 by 200 slot for the options in the horizontal group.
        SetSize(options.gameObject.AddComponent<LayoutElement>(), 250, 200);
        GameObject optionsLabel = Common.Term("Label", options, new Vector2(230, 80), "Interface/Options").gameObject;
        Image cog = Common.Picture("Cog", options, new Vector2(100, 100));
        cog.raycastTarget = false;
        // The cog starts hidden and the label shows. TargetsPanel holds both objects.
        cog.gameObject.SetActive(false);

        RectTransform progress = Common.Centred("LevelProgress", content, new Vector2(250, 200));
        SetSize(progress.gameObject.AddComponent<LayoutElement>(), 250, 200);
        LevelProgressPanel progressPanel = progress.gameObject.AddComponent<LevelProgressPanel>();
        progressPanel.targetsLeftText = Common.Label("Targets Left", progress, new Vector2(200, 120));
        progressPanel.targetsLeftText.raycastTarget = false;
        progressPanel.loadLevelButton = Common.Button("Next Level", progress, new Vector2(220, 160));
        progressPanel.loadLevelButtonLabel = Common.Term("Label", progressPanel.loadLevelButton.transform, new Vector2(200, 80), "Interface/NextLevel");

        ScrollViewSnappable scroller = panel.gameObject.AddComponent<ScrollViewSnappable>();
        scroller.content = content;
        scroller.window = window.rectTransform;
        // Both events get new instances here, before the persistent listeners below are added to
        // them.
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
        // Only the minimum sizes are set. Preferred and flexible sizes keep their defaults.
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
        preview.findableLocator = Common.Centred("Locator", prefab.transform, new Vector2(160, 160));
        Image found = Common.Picture("Found", prefab.transform, new Vector2(80, 80));
        found.raycastTarget = false;
        // Offset 60 from the centre, the 80-wide mark spans 20 to 100 on each axis, which puts it
        // in the preview's upper-right corner, flush with the 200-wide edge.
        found.rectTransform.anchoredPosition = new Vector2(60, 60);
        // The mark stays hidden until its target is found.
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
        popup.titleLabel = Common.Term("Title", window, new Vector2(860, 50), string.Empty);
        // Inside the 120-high window, the title sits 25 above the centre and the message 25 below
        // it.
        popup.titleLabel.transform.localPosition = new Vector3(0, 25, 0);
        popup.messageLabel = Common.Term("Message", window, new Vector2(860, 50), string.Empty);
        popup.messageLabel.transform.localPosition = new Vector3(0, -25, 0);
        popup.closeButton = Common.Button("Close", window, new Vector2(80, 80));
        ((RectTransform)popup.closeButton.transform).anchoredPosition = new Vector2(450, 0);
    }

    static void BuildTvOS(RectTransform canvas, ScrollViewSnappable scroller, SettingsPanel settings, TargetInfo info)
    {
        RectTransform rect = Common.Stretch("TvOS Interface", canvas);
        TvOSInterface tv = rect.gameObject.AddComponent<TvOSInterface>();
        tv.scroller = scroller;
        tv.settingsPanel = settings.gameObject;
        tv.settingsFirstSelected = settings.volumeSlider.gameObject;
        tv.optionsFirstSelected = info.optionsButtons[0];
        // Common.Settings adds one button per language before Back, so child 0 is the first
        // language. With no languages, child 0 is the Back button.
        tv.languageFirstSelected = settings.languagePanel.transform.GetChild(0).gameObject;

        // Anchored top left with its centre at 320 right and 220 down, the 600 by 400 box keeps 20
        // clear of the left and top edges.
        RectTransform hints = Common.Ui("Hints", rect, new Vector2(0f, 1f), new Vector2(0f, 1f), new Vector2(600, 400), new Vector2(320, -220));
        InterfaceTools.AddLayoutGroup<VerticalLayoutGroup>(hints.gameObject, 0, TextAnchor.UpperLeft, true, true, false, false);
        tv.hintsPanel = hints.gameObject;
        // Each hint is a term from the Interface set, stacked by the panel's vertical group.
        GameObject Hint(string name, string term)
        {
            return Common.Term(name, hints, new Vector2(600, 50), "Interface/" + term).gameObject;
        }
        tv.pressTouchAreaToContinue = Hint("Press Touch Area To Continue", "TvPressTouchArea");
        tv.doubleTapToZoom = Hint("Double Tap To Zoom", "TvDoubleTapToZoom");
        tv.pressMenuForHints = Hint("Press Menu For Hints", "TvMenuForHints");
        tv.pressMenuForOptions = Hint("Press Menu For Options", "TvMenuForOptions");
        tv.pressMenuForLevelSelect = Hint("Press Menu For Level Select", "TvMenuForLevelSelect");
        tv.pressPlayPauseForNextArea = Hint("Press Play Pause For Next Area", "TvPlayPauseForNextArea");
        tv.pressPlayPauseForMenu = Hint("Press Play Pause For Menu", "TvPlayPauseForMenu");
        // This hint starts hidden, while the other six start shown.
        tv.pressPlayPauseForMenu.SetActive(false);

        // The pointer drawn by the interface: only the tvOS build holds it (elsewhere the system
        // cursor shows, and this would hide it on Start).
        RawImage pointer = Common.Centred("TvOS Cursor", canvas, new Vector2(64, 64)).gameObject.AddComponent<RawImage>();
        pointer.raycastTarget = false;
        pointer.gameObject.AddComponent<TvOSCursor>();
        pointer.gameObject.SetActive(Application.platform == RuntimePlatform.tvOS);
    }
}
