/*
 * Drives the in-game interface: the targets list panel, the TargetInfo hint and options box, the
 * snapping scroller, the settings panel and the sliding panels. Asserts read anchors, anchored
 * positions, shader names, label terms and localised texts. The helpers wrap gestures and waits.
 * Tap and Lift run 30 frames after the gesture; Load waits for the scene and then 240 frames; Turn
 * sets a 440 dpi screen and runs one frame. AssertPanelAt checks every value a panel position
 * implies at once. Settings comes from Game through using static Game, and hidden and shown are
 * the panel's anchored positions out and in.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Position = TargetsPanel.PanelPosition;
using static Game;

/// <summary>Issue 5: the targets list, hints, scroller, settings, panels and labels of the in-game scene.</summary>
public class InterfaceTests
{
    static RectTransform Panel => (RectTransform)TargetsPanel.instance.transform;
    static RectTransform Content => TargetsPanel.instance.previewContainer;
    static ScrollViewSnappable Scroller => TargetsPanel.instance.GetComponent<ScrollViewSnappable>();
    /// <summary>
    /// Find gives null for a missing child; the cast passes null on, and the failure shows where
    /// the element is first used.
    /// </summary>
    static RectTransform Element(string name) => (RectTransform)Content.Find(name);
    static RectTransform PreviewOf(Findable target) => target.interfacePreview.rectTransform;
    static string Hint => TargetInfo.instance.description.text;
    /// <summary>
    /// The most recent play of any clip, whichever played last.
    /// </summary>
    static string LastSound => AudioSource.played.Last().clip.name;
    static readonly Vector2 hidden = new Vector2(0, -210), shown = new Vector2(0, 100);

    /// <summary>
    /// The 30 frames (half a second at 60 frames per second) let the list centre itself or the hint
    /// box open.
    /// </summary>
    static void Tap(RectTransform rect)
    {
        Player.Tap(Player.ScreenOf(rect));
        Host.Frames(30);
    }

    /// <summary>
    /// Sends Began at at and one Moved to at + by, with no lift, and returns the finger's position
    /// so Lift can release it there.
    /// </summary>
    static Vector2 Hold(Vector2 at, Vector2 by)
    {
        Player.Finger(at, TouchPhase.Began);
        Player.Finger(at + by, TouchPhase.Moved);
        return at + by;
    }

    static void Lift(Vector2 at)
    {
        Player.Lift(at);
        Host.Frames(30);
    }

    // A 5 inch phone's screen.
    static void Turn(int width, int height)
    {
        // At 440 dpi, a 1080 by 1920 screen has a diagonal of about 2203 pixels, which is 5.0
        // inches.
        Host.SetScreen(width, height, 440);
        Host.Frame();
    }

    /// <summary>
    /// WaitForScene gives up after ten seconds of game time, and the 240 frames after it let the
    /// level fade in and the list appear.
    /// </summary>
    static void Load(string level)
    {
        LevelManager.LoadLevel(level);
        Assert.True(Game.WaitForScene(level));
        Host.Frames(240);
    }

    /// <summary>
    /// The Options element opens the hint box with its option buttons, and the first of those opens
    /// the settings panel.
    /// </summary>
    static void OpenSettings()
    {
        Tap(Element("Options"));
        TargetInfo.instance.optionsButtons[0].GetComponent<Button>().onClick.Invoke();
        Host.Frame();
    }

    /// <summary>
    /// The true argument also finds inactive buttons. First throws when no button has the name. The
    /// click is invoked directly, not through a tap.
    /// </summary>
    static void Click(string button)
    {
        Settings.GetComponentsInChildren<Button>(true).First(b => b.name == button).onClick.Invoke();
        Host.Frame();
    }

    /// <summary>
    /// Worked cases: Right gives x 1, so anchors (1,0) to (1,1), a column on the right edge; Left
    /// gives (0,0) to (0,1); Bottom gives (0,0) to (1,0), a row that scrolls horizontally with a
    /// HorizontalLayoutGroup, while the side columns scroll vertically with a VerticalLayoutGroup.
    /// Tuples are compared whole, so a failure shows every value.
    /// </summary>
    static void AssertPanelAt(Position position)
    {
        bool bottom = position == Position.Bottom;
        float x = position == Position.Right ? 1 : 0;
        Assert.Equal((position, new Vector2(x, 0), bottom ? Vector2.right : new Vector2(x, 1)), (TargetsPanel.instance.currentTargetsPanelPosition, Panel.anchorMin, Panel.anchorMax));
        Assert.Equal((bottom, bottom, !bottom), (Scroller.scrollHorizontally, Content.GetComponent<HorizontalLayoutGroup>() != null, Content.GetComponent<VerticalLayoutGroup>() != null));
    }

    [Fact]
    public void TargetsListShowsTheTargetsAndPopsInOnTheFirstToFind()
    {
        Game.StartLevel();
        // Finds the first target and restarts with its save, so the first preview comes back
        // already marked found.
        Player.Tap(Player.ScreenOf(Game.Targets()[0].transform.position));
        Host.Quit();
        Game.Start(keepSave: true);
        Findable[] targets = Game.Targets();
        Assert.Equal(Levels.TargetCount(LevelManager.CurrentLevel()), targets.Length);
        // The content holds Options first, one preview per target, and LevelProgress last, hence
        // the target count plus 2.
        Assert.Equal(targets.Length + 2, Content.childCount);
        Assert.Equal(("Options", "LevelProgress"), (Content.GetChild(0).name, Content.GetChild(targets.Length + 1).name));
        for (int i = 0; i < targets.Length; i++)
        {
            TargetPreview preview = Content.GetChild(i + 1).GetComponent<TargetPreview>();
            // Each preview shows a clone of its target, and the clone has no Collider2D.
            Transform copy = preview.findableLocator.GetChild(0);
            Assert.Equal((targets[i], i == 0, targets[i].name + "(Clone)"), (preview.connectedFindable, preview.foundImage.activeSelf, copy.name));
            Assert.Null(copy.GetComponent<Collider2D>());
        }

        // At frame 100 after the restart the panel is still out; by frame 180 it is in. The list
        // then centres targets[1], the first one left to find, since the first is already found.
        Host.Frames(100);
        Assert.Equal(hidden, Panel.anchoredPosition);
        Host.Frames(80);
        Assert.Equal(shown, Panel.anchoredPosition);
        Assert.Same(PreviewOf(targets[1]), Scroller.GetRectClosestToCenter());
        Assert.Same(targets[1], TargetInfo.instance.connectedFindable);
    }

    [Fact]
    public void PanelTurnsWithAPhoneNotATablet()
    {
        Game.StartLevel(RuntimePlatform.Android); // 1920 by 1080 at 96 dpi: a 23 inch tablet
        AssertPanelAt(Position.Bottom);
        // Kept so each turn can be checked to leave the same preview centred.
        RectTransform centred = Scroller.GetRectClosestToCenter();
        RectTransform info = (RectTransform)TargetInfo.instance.transform;
        // Portrait keeps the bottom, landscape can't have it.
        Turn(1080, 1920);
        AssertPanelAt(Position.Bottom);
        Assert.NotNull(Settings.sliderPanel.GetComponent<VerticalLayoutGroup>());
        // A landscape phone moves the list to the right edge, 100 in from it, keeps the centred
        // preview, and right-aligns the hint box.
        Turn(1920, 1080);
        AssertPanelAt(Position.Right);
        Assert.Equal((new Vector2(-100, 0), centred), (Panel.anchoredPosition, Scroller.GetRectClosestToCenter()));
        Assert.Equal((new Vector2(1, 0.5f), TextAnchor.MiddleRight), (info.pivot, info.GetComponent<VerticalLayoutGroup>().childAlignment));
        Assert.NotNull(Settings.sliderPanel.GetComponent<HorizontalLayoutGroup>());
        Turn(1080, 1920);
        AssertPanelAt(Position.Bottom);
        // Back in portrait the hint box's pivot returns to the bottom centre, (0.5, 0).
        Assert.Equal((new Vector2(0.5f, 0), centred), (info.pivot, Scroller.GetRectClosestToCenter()));
    }

    [Fact]
    public void PanelStaysOutWhenTheInterfaceIsOffAndDebugKeysMoveIt()
    {
        Game.Start();
        Sett.ings.hideInterface = Sett.ings.enableDebugShortkeys = true;
        // With the interface hidden before the level loads, the panel stays out.
        Load("Jungle");
        Assert.Equal(hidden, Panel.anchoredPosition);
        // Left Control stays down across the presses below, so each H press is Ctrl+H, which flips
        // hideInterface.
        Host.SetKey(KeyCode.LeftControl, true);
        Player.Press(KeyCode.H);
        Host.Frames(60);
        Assert.Equal((false, shown), (Sett.ings.hideInterface, Panel.anchoredPosition));
        Tap(Element("Options"));
        // Hiding again moves the panel out and also closes the hint box opened by the Options tap.
        Player.Press(KeyCode.H);
        Host.Frames(60);
        Assert.Equal((true, hidden, false), (Sett.ings.hideInterface, Panel.anchoredPosition, TargetInfo.instance.gameObject.activeSelf));
        Host.SetKey(KeyCode.LeftControl, false);
        // With Control released, Return steps the panel from Bottom to Left, Right and back to
        // Bottom.
        foreach (Position position in new[] { Position.Left, Position.Right, Position.Bottom })
        {
            Player.Press(KeyCode.Return);
            AssertPanelAt(position);
        }

        Sett.ings.hideInterface = false;
        // Rebuilds Camping with noInterface set, so its panel stays out even with hideInterface
        // false.
        Host.RegisterScene("Camping", () =>
        {
            Levels.Build("Camping");
            Object.FindObjectOfType<LevelResources>().noInterface = true;
        });
        Load("Camping");
        Assert.Equal(hidden, Panel.anchoredPosition);
    }

    [Fact]
    public void TappingAPreviewShowsItsHintUntilATapInTheWorld()
    {
        Game.StartLevel();
        Findable dog = Game.Targets()[1];
        Tap(PreviewOf(dog));
        Assert.Equal("A <b>dog</b> looking for its ball.", Hint);
        // The open hint is retranslated at once, without being opened again.
        LocalizationManager.SetLanguageAndCode("French", "fr");
        Assert.Equal("Un <b>chien</b> cherche sa balle.", Hint);

        Tap(Element("LevelProgress"));
        string left = Findable.TargetsLeftForUnlock().ToString();
        // The progress hint is its translation with %count% replaced by the number of targets left
        // to unlock.
        Assert.Equal(LocalizationManager.GetTranslation("Interface/ProgressTargetsLeft").Replace("%count%", left), Hint);
        Tap(Element("Options"));
        // the options stay when the language changes
        LocalizationManager.SetLanguageAndCode("English", "en");
        Assert.False(TargetInfo.instance.description.gameObject.activeSelf);
        Assert.All(TargetInfo.instance.optionsButtons, b => Assert.True(b.activeSelf));
        // A tap in the world, near the top left, closes the hint box.
        Player.Tap(new Vector2(100, 1000));
        Assert.False(TargetInfo.instance.gameObject.activeSelf);
    }

    [Fact]
    public void HintBracketsFollowTheScript()
    {
        Game.StartLevel();
        // A custom target's hint is its own saved description, so any text can be given.
        Findable dog = Game.Targets()[1];
        dog.isCustom = true;
        System.Func<string, string, string> hint = (language, raw) =>
        {
            // Sets the language, saves the raw description, and opens the box for the dog's
            // preview again, so each call reads a freshly built hint.
            LocalizationManager.SetLanguageAndCode(language, "", false);
            PlayerPrefs.SetString("CustomTargets/" + LevelManager.CurrentLevel() + "/Dog/description", raw);
            TargetInfo.instance.OpenForRect(PreviewOf(dog));
            return Hint;
        };
        Assert.Equal("A <b>red</b> dog", hint("English", "A [red] dog"));
        // Japanese and Chinese (Traditional) set bracketed text at size 50 instead of bold.
        Assert.Equal("A <size=50>red</size>", hint("Japanese", "A [red]"));
        Assert.Equal("<size=50>A</size>", hint("Chinese (Traditional)", "[A]"));
        // In Arabic, a pair that spans a line break is closed at the line end and reopened on the
        // next line. When ] comes before [, each outer part is bolded up to its line end. A lone [
        // whose later lines hold no ] is dropped.
        Assert.Equal("a <b>b</b>\n<b>c</b> d", hint("Arabic", "a [b\nc] d"));
        Assert.Equal("<b>c</b>\na <b>b</b>", hint("Arabic", "c]\na [b"));
        Assert.Equal("a b\nc", hint("Arabic", "a [b\nc"));
        Assert.Equal("a b", hint("Arabic", "a b"));
    }

    [Fact]
    public void DraggingScrollsAndSnapsTheListAndATapCentres()
    {
        Game.StartLevel();
        Findable[] targets = Game.Targets();
        Button next = LevelProgressPanel.instance.loadLevelButton;
        // The list starts at 200, so a 150 pixel drag leaves it at 50. That brings targets[1] to
        // the centre, plays its sound and disables the next-level button until the lift.
        Vector2 at = Hold(Player.ScreenOf(PreviewOf(targets[0])), new Vector2(-150, 0));
        Assert.Equal((50f, false, targets[1]), (Content.anchoredPosition.x, next.interactable, TargetInfo.instance.connectedFindable));
        Assert.Equal(targets[1].foundSound.name, LastSound);
        Lift(at);
        // The lift snaps the list to 0, which centres targets[1]. Across these asserts the
        // centring offsets are 425 for Options, 200 for targets[0], 0 for targets[1], -200 for
        // targets[2] and -425 for LevelProgress.
        Assert.Equal((0f, true), (Content.anchoredPosition.x, next.interactable));

        Tap(Element("LevelProgress"));
        Assert.Equal((-425f, "Toot", TargetInfo.InfoType.Progress), (Content.anchoredPosition.x, LastSound, TargetInfo.instance.openedType));
        // SetTo(0) jumps straight to the first element, Options, at 425. AnimateTo moves there
        // over time: still on its way after 10 frames, arrived at -200 after 30.
        Scroller.SetTo(0);
        Assert.Equal(425, Content.anchoredPosition.x);
        Scroller.AnimateTo(PreviewOf(targets[2]));
        Host.Frames(10);
        Assert.InRange(Content.anchoredPosition.x, -200f, 425f);
        Host.Frames(20);
        Assert.Equal(-200, Content.anchoredPosition.x);
    }

    [Fact]
    public void ListRubberBandsPastEitherEnd()
    {
        Game.StartLevel();
        // The list (1100 wide, at 200) dragged 650 right passes the window's edge (-100) by 400: shown as 179.
        Vector2 at = Hold(Player.ScreenOf(PreviewOf(Game.Targets()[0])), new Vector2(650, 0));
        // Precision 1 rounds both values to one decimal. The lift snaps the list back to 425, the
        // Options end.
        Assert.Equal(628.98f, Content.anchoredPosition.x, 1);
        Lift(at);
        Assert.Equal(425, Content.anchoredPosition.x);
        // From 425, 1300 left passes the other edge (100) by 425.
        at = Hold(Player.ScreenOf(Element("Options")), new Vector2(-1300, 0));
        // The same happens past the other end: the list is shown at about -637.98 and snaps back
        // to -425, the LevelProgress end.
        Assert.Equal(-637.98f, Content.anchoredPosition.x, 1);
        Lift(at);
        Assert.Equal(-425, Content.anchoredPosition.x);
    }

    [Fact]
    public void SettingsSlidersAndColourModes()
    {
        Game.StartLevel();
        OpenSettings();
        Settings.volumeSlider.value = 0.3f;
        Assert.Equal(0.3f, SoundManager.GetVolume(), 3);
        // At sensitivity 1, one scroll step shrinks the size by 0.4. The scroll is set back to
        // zero before the second frame, so only one step counts.
        Settings.scrollSensitivitySlider.value = 1f;
        ((CameraFixed)CameraBehaviour.instance).allowZooming = true; // a level that can be zoomed
        float size = Camera.main.orthographicSize;
        Host.SetScroll(new Vector2(0, 1));
        Host.Frame();
        Host.SetScroll(Vector2.zero);
        Host.Frame();
        Assert.Equal(size - 0.4f, Camera.main.orthographicSize, 3);

        // A local function, so the material is read fresh each time, after a colour mode change.
        Material Effect() => CameraPostProcessing.instance.onRenderImageEffect.material;
        // Brightness 0 gives the shader 0.25, and that value stays when the mode changes.
        Settings.brightnessSlider.value = 0f;
        Assert.Equal((0.25f, "PostProcessing/NormalMode"), (Effect().GetFloat("_Brightness"), Effect().shader.name));
        // Each click steps NormalMode, FluxMode, NightMode and then back to NormalMode.
        Click("Colour Mode");
        Assert.Equal((0.25f, "PostProcessing/FluxMode"), (Effect().GetFloat("_Brightness"), Effect().shader.name));
        Click("Colour Mode");
        Assert.Equal("PostProcessing/NightMode", Effect().shader.name);
        Player.Press(KeyCode.Escape);
        Assert.False(Settings.gameObject.activeSelf);
        // Restarting with the save keeps NightMode, and the next click wraps round to NormalMode.
        Host.Quit();
        Game.Start(keepSave: true);
        Assert.Equal("PostProcessing/NightMode", Effect().shader.name);
        Click("Colour Mode");
        Assert.Equal("PostProcessing/NormalMode", Effect().shader.name);

        // the menu's camera takes it too
        LevelManager.LoadLevel(LevelManager.menuLevelSelection);
        Assert.True(Game.WaitForScene(LevelManager.menuLevelSelection));
        // The level select menu has its own settings panel, and its Colour Mode button sets the
        // mode on the menu camera's effect.
        LevelSelectionInterface.instance.settingsPanel.GetComponentsInChildren<Button>(true).First(b => b.name == "Colour Mode").onClick.Invoke();
        Assert.Equal("PostProcessing/FluxMode", Camera.main.GetComponent<OnRenderImageEffect>().material.shader.name);
    }

    [Fact]
    public void SettingsTogglesAndEscape()
    {
        Game.StartLevel(RuntimePlatform.Android);
        OpenSettings();
        // On Android the credits button is hidden and the vibrations button shown.
        Assert.Equal((false, true), (Settings.creditsButton.activeSelf, Settings.vibrationsButton.activeSelf));
        Click("Invert Controls");
        Assert.Equal((true, true, false), (CameraBehaviour.instance.invertMoveDirection, Settings.disableInvertedControlsLabel.activeSelf, Settings.enableInvertedControlsLabel.activeSelf));
        Click("On-Screen Controls");
        Assert.Equal((false, true), (Settings.onScreenControlsVisibleLabel.activeSelf, Settings.onScreenControlsInvisibleLabel.activeSelf));
        Click("Vibrations");
        Assert.Equal((false, "Interface/VibrationsDisabled"), (MobileVibrate.enabled, Settings.vibrationsLabel.mTerm));

        Click("Reset");
        Assert.Equal((true, "Interface/ResetLevelAreYouSure"), (Settings.resetAreYouSure.activeSelf, Settings.resetAreYouSureLabel.mTerm));
        // Escape closes only the innermost layer: first the reset question, then the language
        // panel, and only the third press closes settings.
        Player.Press(KeyCode.Escape);
        Assert.Equal((false, true), (Settings.resetAreYouSure.activeSelf, Settings.gameObject.activeSelf));
        Click("Change Language");
        Host.Frame();
        Assert.True(Settings.languagePanel.activeSelf);
        Player.Press(KeyCode.Escape);
        Assert.Equal((false, true), (Settings.languagePanel.activeSelf, Settings.gameObject.activeSelf));
        Player.Press(KeyCode.Escape);
        Assert.False(Settings.gameObject.activeSelf);
    }

    [Fact]
    public void LanguageChoiceAndLabels()
    {
        Game.StartLevel();
        Host.SetVersion("2.5");
        OpenSettings();
        // Kept across the language change, so the same label is checked as it is translated.
        Text back = Settings.transform.Find("Column/Close/Label").GetComponent<Text>();
        Assert.Equal("Back", back.text);
        Click("Change Language");
        Host.Frame();
        Click("French");
        // Choosing a language closes the language panel and relabels the button at once.
        Assert.Equal(("French", false, "Retour"), (LocalizationManager.CurrentLanguage, Settings.languagePanel.activeSelf, back.text));
        Click("Reset");
        Assert.Equal(LocalizationManager.GetTranslation("Interface/ResetLevelAreYouSure"), Settings.resetAreYouSureLabel.GetComponent<Text>().text);
        Click("Report Translation Problem");
        Assert.StartsWith("mailto:", Application.lastOpenedURL);
        // Percent-encoded, the text reads "Version: 2.5", a line break, "Language: French".
        Assert.Contains("Version%3A%202.5%0ALanguage%3A%20French", Application.lastOpenedURL);

        List<string> languages = LocalizationManager.GetAllLanguages();
        Assert.Equal("French", languages.Last());
        // French is the last language, so Next Language wraps round to the first in the list.
        Click("Next Language");
        Assert.Equal((languages[0], "Back"), (LocalizationManager.CurrentLanguage, back.text));

        Settings.updateLanguageButton.GetComponent<Button>().onClick.Invoke();
        // The label shows the downloading term until one frame later.
        Assert.Equal("Interface/Downloading", Settings.updateLanguageButtonLabel.mTerm);
        Host.Frame();
        Assert.Equal("Interface/UpdateLanguage", Settings.updateLanguageButtonLabel.mTerm);
    }

    [Fact]
    public void InterfacePositionCyclesAsTheDeviceAllows()
    {
        Game.StartLevel();
        OpenSettings();
        // On the desktop each click steps Bottom to Right, Left and Bottom, and the label term is
        // "Interface/Interface" followed by the position's name.
        foreach (Position position in new[] { Position.Right, Position.Left, Position.Bottom })
        {
            Click("Interface Position");
            AssertPanelAt(position);
            Assert.Equal("Interface/Interface" + position, Settings.interfacePositionButtonLabel.mTerm);
        }

        // A phone in landscape swaps sides; in portrait there is nowhere else to go.
        Game.Start(RuntimePlatform.Android);
        Turn(1080, 1920);
        Turn(1920, 1080);
        // 179 more frames let the level come up after the turns.
        Host.Frames(179);
        AssertPanelAt(Position.Right);
        OpenSettings();
        // A landscape phone only swaps sides, Left and Right.
        Click("Interface Position");
        AssertPanelAt(Position.Left);
        Click("Interface Position");
        AssertPanelAt(Position.Right);
        Turn(1080, 1920);
        // In portrait the first click plays "Toot" and the next plays "Error", and the panel stays
        // at the bottom.
        Click("Interface Position");
        Assert.Equal("Toot", LastSound);
        Click("Interface Position");
        Assert.Equal("Error", LastSound);
        AssertPanelAt(Position.Bottom);
    }

    [Fact]
    public void PanelsSlideAndRaiseTheirEvents()
    {
        Game.StartLevel();
        AnimatableInterfacePanel panel = TargetsPanel.instance.animatablePanel;
        List<string> events = new List<string>();
        panel.onStartAnimatingToZero.AddListener(() => events.Add("out"));
        panel.onPositionAtZero.AddListener(() => events.Add("at zero"));
        panel.onStartAnimatingToOne.AddListener(() => events.Add("in"));
        panel.onPositionAtOne.AddListener(() => events.Add("at one"));
        // The panel runs out within 50 frames and back in within 46, raising the events in the
        // order out, at zero, in, at one.
        panel.AnimateOut();
        Host.Frames(50);
        Assert.Equal(hidden, Panel.anchoredPosition);
        panel.AnimateIn();
        Host.Frames(46);
        Assert.Equal(shown, Panel.anchoredPosition);
        Assert.Equal(new[] { "out", "at zero", "in", "at one" }, events);

        // Placed from its own size: at one, its width and the margin to the right.
        GameObject prefab = Host.Prefab("Sheet");
        prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
        AnimatableInterfacePanel sheet = prefab.AddComponent<AnimatableInterfacePanel>();
        sheet.animateRelativeToFullscreen = true;
        sheet.fullscreenPositionAtOne = AnimatableInterfacePanel.Position.Right;
        sheet.fullscreenMargin = 20;
        // sheet now holds the copy's component. It starts at zero and ends 800 (its width) plus 20
        // (its margin), that is 820, to the right.
        sheet = Object.Instantiate(sheet);
        Assert.Equal(Vector2.zero, ((RectTransform)sheet.transform).anchoredPosition);
        sheet.AnimateIn();
        Host.Frames(46);
        Assert.Equal(new Vector2(820, 0), ((RectTransform)sheet.transform).anchoredPosition);
    }

    [Fact]
    public void VersionAndArabicLabels()
    {
        // A local function, so the label is found again after the level reload builds a new
        // settings panel.
        Text Version() => Settings.transform.Find("Column/Version").GetComponent<Text>();
        Game.Start(RuntimePlatform.Android);
        // The label reads the platform's name, then v and the version.
        Assert.Equal("Android v1.0", Version().text);
        Host.SetEditor(true);
        LevelManager.LoadLevel(LevelManager.CurrentLevel());
        Host.Frames(120);
        Assert.Equal("Editor v1.0", Version().text);

        GameObject prefab = Host.Prefab("Arabic");
        ArabicFixForText fix = prefab.AddComponent<ArabicFixForText>();
        fix.text = prefab.AddComponent<Text>();
        // Set on the prefab before Instantiate, so the copy is built from this raw text. The
        // expected text puts the Arabic word's letters in reverse order and the digits first, in
        // their own order.
        fix.rawText = "عربي 12";
        Assert.Equal("12 يبرع", Object.Instantiate(fix).text.text);
    }
}
