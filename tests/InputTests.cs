/*
 * Plays the started game through Player's simulated touches, clicks and keys, advances it with
 * Host.Frames, and checks what changed: targets' wasFound, interface objects, trigger events, the
 * camera, and the stubs' logs of played clips and vibrations. Each test first calls Game.Start or
 * Game.StartLevel. StartLevel runs 180 frames and then clears AudioSource.played, so sound counts
 * start from the playable level. The helpers find a target by name, turn a component's world
 * position into the screen point a finger touches, and count or read logged plays of one clip by
 * name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 4: taps on the world, world triggers, custom targets, tvOS controls, the camera, sound and
/// vibration. The game is started as the program starts it and played with the player's hand.
/// </summary>
public class InputTests
{
    /// <summary>
    /// First throws when no target has the name, so a renamed target fails here rather than at a
    /// later assert.
    /// </summary>
    static Findable Target(string name) => Findable.targets.First(f => f.name == name);
    /// <summary>
    /// The finger lands on the transform's position projected to screen pixels, not on the centre
    /// of the object's bounds.
    /// </summary>
    static Vector2 At(Component c) => Player.ScreenOf(c.transform.position);
    /// <summary>
    /// Counts over the whole log since StartLevel, so the asserts compare running totals: a later
    /// check of 1 means nothing added a play in between.
    /// </summary>
    static int Plays(string clip) => AudioSource.played.Count(p => p.clip.name == clip);
    /// <summary>
    /// Last throws when the clip never played; otherwise gives the volume of its most recent play.
    /// </summary>
    static float LastVolume(string clip) => AudioSource.played.Last(p => p.clip.name == clip).volume;

    /// <summary>A world object as a level holds it: a placeholder sprite with the trigger's collider.</summary>
    static T Place<T>(string name, Vector3 at) where T : Component
    {
        // The component goes onto the figure's own GameObject, so it shares the figure's
        // SpriteRenderer and collider, as the button's look check relies on.
        return Common.Figure(name, null, at).gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Sends one Began and then frames Stationary reports, with no Ended; the caller lifts with
    /// Player.Lift. With frames 0 only the press is sent, which the invokeOnDown step uses.
    /// </summary>
    static void Hold(Vector2 screen, int frames)
    {
        Player.Finger(screen, TouchPhase.Began);
        for (int i = 0; i < frames; i++)
        {
            Player.Finger(screen, TouchPhase.Stationary);
        }
    }

    [Fact]
    public void TappingOrClickingATargetFindsIt()
    {
        // The default WindowsPlayer platform is why no vibration is expected after this find.
        Game.StartLevel();
        Findable hiker = Target("Hiker");
        Player.Tap(At(hiker));

        Assert.True(hiker.wasFound);
        Assert.True(hiker.interfacePreview.foundImage.activeSelf);
        // the feedback circle over it
        Assert.InRange((Player.ScreenOf((RectTransform)FoundFeedback.instance.transform.GetChild(0)) - At(hiker)).magnitude, 0f, 2f);
        // One find leaves "2" in the progress text.
        Assert.Equal("2", LevelProgressPanel.instance.targetsLeftText.text);
        // no haptics on a desktop
        Assert.Equal(0, Handheld.vibrateCount);
        // 120 frames give the list time to scroll to the found preview and the feedback circle
        // time to go away.
        Host.Frames(120);
        // the list scrolled to its preview (which then shows its hint) and the feedback ended
        Assert.Same(hiker.interfacePreview.rectTransform, ScrollViewSnappable.instance.GetRectClosestToCenter());
        Assert.Same(hiker, TargetInfo.instance.connectedFindable);
        Assert.Equal(0, FoundFeedback.instance.transform.childCount);

        // Click is the mouse path and is expected to find a target just as a tap does.
        Player.Click(At(Target("Dog")));
        Assert.True(Target("Dog").wasFound);

        // keepSave reuses the same data folder, so the found flags and the preview's found image
        // come back from the save, and the untouched Kite stays unfound.
        Game.Start(keepSave: true);
        Assert.True(Target("Hiker").wasFound && Target("Dog").wasFound && !Target("Kite").wasFound);
        Assert.True(Target("Hiker").interfacePreview.foundImage.activeSelf);
    }

    [Fact]
    public void ATapOnNothingPuffsAndAFoundTargetAnswersAgain()
    {
        // Android, so vibrations are counted here, unlike on the desktop default.
        Game.StartLevel(RuntimePlatform.Android);
        Player.Tap(Player.ScreenOf(new Vector3(1f, -0.8f)));
        Assert.Equal(1, Plays("Tap"));
        // Assert.Single fails on zero or several smoke clones, then gives the one clone whose
        // position is checked.
        SpriteRenderer smoke = Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Tap Smoke(Clone)");
        Assert.InRange(Vector3.Distance(new Vector3(1f, -0.8f), smoke.transform.position), 0f, 0.01f);
        Assert.Equal(1, Handheld.vibrateCount);

        Findable kite = Target("Kite");
        // The first tap on the kite finds it without a "Hallo"; only the second tap on the already
        // found kite plays it. Neither kite tap adds a "Tap", so that count stays 1.
        Player.Tap(At(kite));
        Assert.Equal(0, Plays("Hallo"));
        Player.Tap(At(kite));
        Assert.Equal(1, Plays("Hallo"));
        Assert.Equal(1, Plays("Tap"));
        // a tap each, and the found-again success
        Assert.Equal(4, Handheld.vibrateCount);
    }

    [Fact]
    public void DragsHoldsHiddenInterfaceAndTheInterfaceFindNothing()
    {
        Game.StartLevel();
        Findable hiker = Target("Hiker"), dog = Target("Dog"), kite = Target("Kite");
        // A 100 pixel drag that starts on the hiker does not count as a tap.
        Player.Drag(At(hiker), At(hiker) + new Vector2(100, 0));
        Assert.False(hiker.wasFound);
        // Thirty stationary reports before the lift make a long press, which also finds nothing.
        Hold(At(dog), 30);
        Player.Lift(At(dog));
        Assert.False(dog.wasFound);
        // Neither the drag nor the hold counts as a tap on nothing, so no "Tap" sound is logged.
        Assert.Equal(0, Plays("Tap"));

        // Turned off again before the next step, so the list check below tests only the panel
        // covering the target.
        Sett.ings.hideInterface = true;
        Player.Tap(At(kite));
        Assert.False(kite.wasFound);
        Sett.ings.hideInterface = false;

        // a target behind the targets list
        kite.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(960, 60, 10));
        Player.Tap(At(kite));
        Assert.False(kite.wasFound);
        // A tap on the list is neither a find nor a tap on nothing.
        Assert.Equal(0, Plays("Tap"));
    }

    [Fact]
    public void TriggerButtonPressesWithItsLookSoundsCooldownAndHolding()
    {
        Game.StartLevel();
        TriggerButton button = Place<TriggerButton>("Button", new Vector3(1f, -0.8f));
        SpriteRenderer look = button.GetComponent<SpriteRenderer>();
        Sprite normal = look.sprite;
        // Set after Place, so the button's normal sprite is still the placeholder kept in normal.
        button.pressedSprite = Common.Sprite(1, 1);
        // Children shift by this offset while the button is held down, so the knob child moves to
        // y -0.1 and then back to 0.
        button.pressDeltaForChildren = new Vector2(0, -0.1f);
        Transform knob = Common.Obj("Knob", button.transform).transform;
        int presses = 0;
        button.OnButtonPress.AddListener(() => presses++);
        Vector2 at = At(button);

        // While held, the pressed sprite shows, the knob moves and "Click01" plays, but the press
        // event waits for the release.
        Hold(at, 5);
        Assert.Same(button.pressedSprite, look.sprite);
        Assert.Equal(-0.1f, knob.localPosition.y, 4);
        Assert.Equal(1, Plays("Click01"));
        Assert.Equal(0, presses);
        Player.Lift(at);
        Assert.Equal(1, presses);
        Assert.Same(normal, look.sprite);
        Assert.Equal(0f, knob.localPosition.y, 4);
        Assert.Equal(1, Plays("Click02"));
        // A press on a trigger button is not a tap on nothing.
        Assert.Equal(0, Plays("Tap"));

        // released within the cooldown: the press comes when it ends
        button.hasCooldown = true;
        // Tap presses and releases at once. With the cooldown the press count stays 1 and the
        // sprite stays pressed until the 60 frames (one second) that follow.
        Player.Tap(at);
        Assert.Equal(1, presses);
        Assert.Same(button.pressedSprite, look.sprite);
        Host.Frames(60);
        Assert.Equal(2, presses);
        Assert.Same(normal, look.sprite);

        button.hasCooldown = false;
        button.invokeOnDown = true;
        // With invokeOnDown the bare Began alone raises the press, bringing it to 3, and the lift
        // adds none.
        Hold(at, 0);
        Assert.Equal(3, presses);
        Player.Lift(at);
        Assert.Equal(3, presses);

        button.invokeOnDown = false;
        button.triggerWhileHolding = true;
        // The finger is held down through twenty stationary reports. The range 23 to 25 allows up
        // to two presses beyond one per report.
        Hold(at, 20);
        Assert.InRange(presses, 3 + 20, 3 + 22);
    }

    [Fact]
    public void AnimatorAndCurveTriggersPlayOnTap()
    {
        Game.StartLevel();
        TriggerAnimator windmill = Place<TriggerAnimator>("Windmill", new Vector3(1f, -0.8f));
        windmill.animator = windmill.gameObject.AddComponent<Animator>();
        // Gives the windmill a one second "Spin" clip. With playOnce false it may play again once
        // the clip has run out.
        windmill.animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Spin", length = 1f } } };
        windmill.animationStateToPlay = "Spin";
        windmill.playOnce = false;
        TriggerAnimator bell = Place<TriggerAnimator>("Bell", new Vector3(2.5f, -1f));
        // The bell gets no controller and keeps its default playOnce; it is expected to play once
        // in two taps.
        bell.animator = bell.gameObject.AddComponent<Animator>();
        bell.animationStateToPlay = "Ring";

        Player.Tap(At(windmill));
        Player.Tap(At(bell));
        Assert.Equal("Spin", windmill.animator.playedState);
        // An immediate second tap during the one second clip does not replay it. After 60 more
        // frames the next tap does, so the count becomes 2.
        Player.Tap(At(windmill));
        Assert.Equal(1, windmill.animator.playCount);
        Host.Frames(60);
        Player.Tap(At(windmill));
        Player.Tap(At(bell));
        Assert.Equal(2, windmill.animator.playCount);
        Assert.Equal(1, bell.animator.playCount);

        TriggerAnimationCurve door = Place<TriggerAnimationCurve>("Door", new Vector3(-1f, -1f));
        door.autoAnimateBack = true;
        door.autoAnimateTime = 1f;
        var values = new System.Collections.Generic.List<float>();
        // values logs every value the door sends. ends adds 1 for each forward end and 10 for each
        // backward end, so 11 means one of each.
        door.sendValue.AddListener(values.Add);
        int ends = 0;
        door.onForwardEnd.AddListener(() => ends += 1);
        door.onBackwardEnd.AddListener(() => ends += 10);
        // one that sends its changes sends the curve's whole change in all
        TriggerAnimationCurve nudge = Place<TriggerAnimationCurve>("Nudge", new Vector3(4f, 4f));
        (nudge.sendValueChange, nudge.playOnAwake, nudge.animationLength) = (true, true, 0.7f);
        float moved = 0f;
        nudge.sendValue.AddListener(change => moved += change);
        Host.Frame();
        // After one frame the door has only sent its starting value, 0.
        Assert.Equal(new[] { 0f }, values);

        Player.Tap(At(door));
        Host.Frames(20);
        // Twenty frames into the run, this value is caught mid-way.
        float half = values.Last();
        // a tap while it plays changes nothing
        Player.Tap(At(door));
        Host.Frames(60);
        Assert.InRange(half, 0.05f, 0.95f);
        Assert.Equal(1f, values.Last());
        Assert.Equal(1f, door.GetCurrentValue());
        // Zip pairs each value with the next, so this holds only if the forward run never went
        // down; the run back has not begun yet.
        Assert.True(values.Zip(values.Skip(1), (a, b) => b >= a).All(up => up));
        Assert.Equal(0, ends);
        // 60 frames cover the one second autoAnimateTime wait, and 70 more cover the run back to
        // 0.
        Host.Frames(60 + 70);
        // back by itself after autoAnimateTime
        Assert.Equal(0f, values.Last());
        Assert.Equal(11, ends);
        // Assert.Equal with precision 4 compares the sum of the nudge's changes after rounding to
        // four decimals.
        Assert.Equal(1f, moved, 4);
    }

    [Fact]
    public void RequirementsHoldTriggersBackAndInGameTapsAreSeen()
    {
        Game.StartLevel();
        // The lever's value starts at 0, and both requirements read it.
        ValueBehaviour lever = Common.Obj("Lever").AddComponent<ValueBehaviour>();
        TriggerSoundQuickTap bell = Place<TriggerSoundQuickTap>("Bell", new Vector3(1f, -0.8f));
        bell.soundOnQuickTap = new Sound("Bell");
        bell.gameObject.AddComponent<InteractionRequirement>().valueBehaviour = lever;
        TriggerSoundQuickTap gong = Place<TriggerSoundQuickTap>("Gong", new Vector3(-1f, -1f));
        gong.soundOnQuickTap = new Sound("Gong");
        InteractionRequirementDual dual = gong.gameObject.AddComponent<InteractionRequirementDual>();
        dual.valueBehaviour = lever;
        // With valueMustBeInside false, the gong answers only while the lever's value is outside
        // its ranges.
        dual.valueMustBeInside = false;
        TriggerOnInGameTap onTap = Common.Obj("On Tap").AddComponent<TriggerOnInGameTap>();
        int taps = 0;
        onTap.onTap.AddListener(() => taps++);
        Host.Frame();

        // at 0 only the gong (outside both ranges) answers; the bell's tap is a tap on nothing
        Player.Tap(At(bell));
        Player.Tap(At(gong));
        // The three counts are compared as one array: no bell, one gong, and one "Tap" for the
        // unanswered bell tap.
        Assert.Equal(new[] { 0, 1, 1 }, new[] { Plays("Bell"), Plays("Gong"), Plays("Tap") });
        // At 0.8 the roles swap: the bell answers, and the gong's tap becomes the second tap on
        // nothing, while the gong's own count stays 1.
        lever.currentValue = 0.8f;
        Player.Tap(At(bell));
        Player.Tap(At(gong));
        Assert.Equal(new[] { 1, 1, 2 }, new[] { Plays("Bell"), Plays("Gong"), Plays("Tap") });
        // The in-game tap trigger counts all four world taps, answered or not.
        Assert.Equal(4, taps);

        // a tap on the targets list is no in-game tap
        Player.Tap(new Vector2(960, 100));
        Assert.Equal(4, taps);
    }

    [Fact]
    public void CustomTargetsAreFoundThroughTheirInterface()
    {
        // Start rather than StartLevel, because the custom targets level is loaded next.
        Game.Start();
        string level = Scenes.First;
        // Registers a new builder for the first scene: the normal level plus a Balloon in the
        // Custom set.
        Host.RegisterScene(level, () =>
        {
            Levels.Build(level);
            Findable custom = Common.Figure("Balloon", null, new Vector3(-2.5f, 2.5f)).gameObject.AddComponent<Findable>();
            custom.targetSet = Findable.Set.Custom;
        });
        // A key of the form CustomTargets/level/target/description holds a custom target's hint.
        PlayerPrefs.SetString("CustomTargets/" + level + "/Balloon/description", "A red balloon");
        LevelManager.LoadCustomTargetsLevel(level);
        // 240 frames (four seconds) give the level time to load and come up.
        Host.Frames(240);

        // Only the balloon is listed; Game.Start set the target set to One, and the level's normal
        // targets are not in the list.
        Findable balloon = Assert.Single(Findable.targets);
        Assert.True(balloon.isCustom);
        Assert.False(balloon.interfacePreview.foundImage.activeSelf);
        Player.Tap(At(balloon));
        // The find is kept by CustomTargetInterface, so the preview shows found and feedback
        // appears, while the target's own wasFound stays false.
        Assert.True(CustomTargetInterface.instance.GetFindableFound(balloon));
        Assert.True(balloon.interfacePreview.foundImage.activeSelf);
        Assert.Equal(1, FoundFeedback.instance.transform.childCount);
        Assert.False(balloon.wasFound);

        // Waits for the found feedback and list scroll to end before the preview is tapped for its
        // hint.
        Host.Frames(120);
        Player.Tap(Player.ScreenOf(balloon.interfacePreview.rectTransform));
        Assert.Equal("A red balloon", TargetInfo.instance.description.text);
    }

    [Fact]
    public void TvOSMenuStepsTheInterfaceAndTheRemoteIsRead()
    {
        Game.StartLevel(RuntimePlatform.tvOS);
        TvOSInterface tv = TvOSInterface.instance;
        Findable hiker = Target("Hiker");
        // On tvOS the remote's on-screen cursor shows the first custom cursor texture.
        Assert.Same(CustomCursor.instance.cursors[0].cursor, TvOSCursor.instance.GetComponent<RawImage>().texture);
        Assert.True(tv.doubleTapToZoom.activeSelf && tv.pressMenuForHints.activeSelf && !tv.pressMenuForOptions.activeSelf);

        // JoystickButton0 steps the interface on: the continue prompt and options label show, and
        // while it does a tap on the hiker finds nothing.
        Player.Press(KeyCode.JoystickButton0);
        Assert.True(tv.pressTouchAreaToContinue.activeSelf && tv.pressMenuForOptions.activeSelf && !tv.doubleTapToZoom.activeSelf);
        Player.Tap(At(hiker));
        Assert.False(hiker.wasFound);
        // JoystickButton14 brings back the hints label and lets the next tap find the hiker.
        Player.Press(KeyCode.JoystickButton14);
        Assert.True(tv.pressMenuForHints.activeSelf && !tv.pressTouchAreaToContinue.activeSelf);
        Player.Tap(At(hiker));
        Assert.True(hiker.wasFound);

        // a second quick tap soon after the first is a double tap, for its frame
        Vector2 empty = Player.ScreenOf(new Vector3(1f, -0.8f));
        // A second apart, so the earlier find tap and this tap do not pair up.
        Host.Frames(60);
        Player.Tap(empty);
        Player.Finger(empty, TouchPhase.Began);
        Player.Finger(empty, TouchPhase.Ended);
        Assert.True(tv.doubleQuickTap);
        Host.Frame();
        Assert.False(tv.doubleQuickTap);

        // Turning the on-screen controls off also hides the hints panel.
        Game.Settings.ToggleOnScreenControls();
        Assert.False(tv.hintsPanel.activeSelf);

        // Three more presses of JoystickButton0 go on to the level select prompt and then load the
        // level select menu within WaitForScene's ten seconds.
        Player.Press(KeyCode.JoystickButton0);
        Player.Press(KeyCode.JoystickButton0);
        Assert.True(tv.pressMenuForLevelSelect.activeSelf);
        Player.Press(KeyCode.JoystickButton0);
        Assert.True(Game.WaitForScene(LevelManager.menuLevelSelection));

        // Back on the Windows default, no tvOS interface exists and the system cursor takes the
        // first custom cursor texture.
        Game.StartLevel();
        Assert.Null(Object.FindObjectOfType<TvOSInterface>());
        Assert.Same(CustomCursor.instance.cursors[0].cursor, Cursor.texture);
    }

    [Fact]
    public void CameraFollowsZoomsInsideItsLimitsAndTakesScreenshots()
    {
        Game.StartLevel();
        CameraFixed follower = (CameraFixed)CameraBehaviour.instance;
        Camera cam = Camera.main;
        follower.allowZooming = true;
        // One scroll step gives 3.8. Steps of 50 either way stop at the desktop limits 2.5 and 6.
        Host.SetScroll(new Vector2(0, 1));
        Host.Frame();
        Assert.Equal(3.8f, cam.orthographicSize, 4);
        Host.SetScroll(new Vector2(0, 50));
        Host.Frame();
        Assert.Equal(2.5f, cam.orthographicSize);
        Host.SetScroll(new Vector2(0, -50));
        Host.Frame();
        Assert.Equal(6f, cam.orthographicSize);

        follower.followTarget = Target("Dog").transform;
        Host.Frame();
        // The camera takes the dog's x and y and keeps its own z of -10.
        Assert.Equal(new Vector3(-2.5f, 0.5f, -10f), cam.transform.position);

        // Control, Alt and S together take a screenshot under the data path's Screenshots folder,
        // named with the scene.
        Player.Press(KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.S);
        Assert.StartsWith(Application.persistentDataPath + "/Screenshots/", ScreenCapture.lastPath);
        Assert.Contains(Scenes.First, ScreenCapture.lastPath);

        // a phone turned upright, 1920 pixels high at 480 dpi: 4 inches, so sizes 1.6 to 4.4
        Game.Start(RuntimePlatform.Android);
        Host.SetScreen(1080, 1920, 480f);
        Host.Frame();
        // Game.Start built a new scene, so the camera component is read again and zooming is
        // enabled again.
        follower = (CameraFixed)CameraBehaviour.instance;
        follower.allowZooming = true;
        Assert.Equal(1.6f, CameraBehaviour.minimumOrthographicSize, 4);
        Assert.Equal(4.4f, CameraBehaviour.maximumOrthographicSize, 4);
        // past a limit the pinch goes on, damped, and the size eases back once the fingers lift
        Pinch(800, 100);
        // The fingers move from 800 to 100 pixels apart, which pushes the size past 4.4 to between
        // 4.6 and 7. After 60 frames it settles to 4.4 when both are rounded to one decimal.
        Assert.InRange(Camera.main.orthographicSize, 4.6f, 7f);
        Host.Frames(60);
        Assert.Equal(4.4f, Camera.main.orthographicSize, 1);
        // Spreading the fingers pushes the size below 1.6, to between 0.5 and 1.5, and it then
        // eases back up to 1.6.
        Pinch(100, 800);
        Assert.InRange(Camera.main.orthographicSize, 0.5f, 1.5f);
        Host.Frames(60);
        Assert.Equal(1.6f, Camera.main.orthographicSize, 1);
    }

    /// <summary>Two fingers moved from one gap to another across the middle of the screen.</summary>
    static void Pinch(float fromGap, float toGap)
    {
        // Sends 21 steps, i 0 to 20: Began first, then Moved. The lerped gap is halved to give
        // each finger's offset from the middle; for Pinch(800, 100) at i 10 that is 450 / 2 = 225
        // pixels each side.
        for (int i = 0; i <= 20; i++)
        {
            float gap = Mathf.Lerp(fromGap, toGap, i / 20f) / 2f;
            TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
            // Recomputed each step from Screen, so the pinch stays centred after SetScreen.
            Vector2 middle = new Vector2(Screen.width, Screen.height) / 2f;
            Host.SetTouches(new Touch { fingerId = 0, position = middle - new Vector2(gap, 0), phase = phase },
                new Touch { fingerId = 1, position = middle + new Vector2(gap, 0), phase = phase });
            Host.Frame();
        }
        // SetTouches with no touches lifts both fingers, and a frame lets the camera see the lift.
        Host.SetTouches();
        Host.Frame();
    }

    [Fact]
    public void VolumeFadeZoomAndSettingsShapeSoundsAndVibration()
    {
        // Start rather than StartLevel, so the first Play happens while the screen is still white.
        Game.Start(RuntimePlatform.Android);
        PlaySound horn = Common.Obj("Horn", null, new Vector3(1f, 0f)).AddComponent<PlaySound>();
        horn.sound = new Sound("Horn");
        // silent while the screen is white, heard once it has faded
        horn.Play();
        Assert.Equal(0, Plays("Horn"));
        Host.Frames(180);
        ((CameraFixed)CameraBehaviour.instance).allowZooming = true;
        // Spreading from 100 to 1800 pixels zooms in fully, where a sound plays at volume 1.
        // Pinching back to 100 gives SoundManager.zoomedOutVolume.
        Pinch(100, 1800);
        Host.Frames(60);
        horn.Play();
        Assert.Equal(1f, LastVolume("Horn"), 2);
        Pinch(1800, 100);
        Host.Frames(60);
        horn.Play();
        Assert.Equal(SoundManager.zoomedOutVolume, LastVolume("Horn"), 2);

        SettingsPanel settings = Game.Settings;
        // The volume slider multiplies every sound: 0.5 times zoomedOutVolume for the horn here.
        settings.volumeSlider.value = 0.5f;
        horn.Play();
        Assert.Equal(0.5f * SoundManager.zoomedOutVolume, LastVolume("Horn"), 2);
        // a preview's found sound is an interface sound
        Player.Tap(Player.ScreenOf(Target("Hiker").interfacePreview.rectTransform));
        // A preview's sound uses interfaceVolume instead of the zoom-based volume, but the slider
        // still scales it by 0.5.
        Assert.Equal(0.5f * SoundManager.interfaceVolume, LastVolume("Hallo"), 2);

        // out of view only the player's own sounds play
        horn.transform.position = new Vector3(40f, 0f);
        horn.Play();
        Assert.Equal(3, Plays("Horn"));
        horn.isInteraction = true;
        horn.Play();
        Assert.Equal(4, Plays("Horn"));

        Vector2 empty = Player.ScreenOf(new Vector3(1f, -0.8f));
        Player.Tap(empty);
        Assert.Equal(1, Handheld.vibrateCount);
        // The vibrations button turns vibration off, so the second tap on nothing leaves the count
        // at 1.
        settings.vibrationsButton.GetComponent<Button>().onClick.Invoke();
        Player.Tap(empty);
        Assert.Equal(1, Handheld.vibrateCount);
    }
}
