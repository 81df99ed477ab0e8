using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 6: walkers, vehicles, the motion and value components, the credits scene. Objects are
/// built as a scene file holds them and run frame by frame.
/// </summary>
public class MotionTests
{
    /// <summary>Loads a scene of what build makes, as from a scene file, and runs its first frame.</summary>
    static void Load(System.Action build)
    {
        Host.Reset();
        Random.InitState(6);
        SoundManager.SetVolumeMultiplier(1f);
        Host.RegisterScene("Test", build);
        Host.StartScene("Test");
        Host.Frame();
    }

    /// <summary>Runs frames until done holds, at most max seconds; gives the seconds run.</summary>
    static float Until(System.Func<bool> done, float max = 10f)
    {
        float t = 0f;
        for (; !done() && t < max; t += 1f / 60f)
        {
            Host.Frame();
        }
        return t;
    }

    static T Obj<T>(string name, float x = 0, float y = 0) where T : Component => Common.Obj(name, null, new Vector3(x, y)).AddComponent<T>();

    static LinePath Path(float x0, float y0, float x1, float y1, Transform parent = null)
    {
        LinePath path = Common.Obj("Path", parent).AddComponent<LinePath>();
        (path.lowerPoint, path.higherPoint) = (new Vector2(x0, y0), new Vector2(x1, y1));
        return path;
    }

    /// <summary>Paths under one MultiLinePath, each given as x0, y0, x1, y1.</summary>
    static MultiLinePath Route(params float[][] paths)
    {
        MultiLinePath route = Obj<MultiLinePath>("Route");
        route.linePaths = paths.Select(p => Path(p[0], p[1], p[2], p[3], route.transform)).ToList();
        return route;
    }

    static Character Person(float x, float y) => Common.Person("Person", null, new Vector2(x, y));

    static T Walker<T>(LinePath path, float x, float y, float speed) where T : CharacterWalker
    {
        T walker = Person(x, y).gameObject.AddComponent<T>();
        (walker.path, walker.speed, walker.pauseAtRandom) = (path, speed, false);
        return walker;
    }

    static void Near(float x, float y, Component c) => Assert.True(Mathf.Abs(X(c) - x) + Mathf.Abs(Y(c) - y) < 1e-4f, x + ", " + y + " != " + c.transform.position);

    static float X(Component c) => c.transform.position.x;

    static float Y(Component c) => c.transform.position.y;

    static float Z(Component c) => c.transform.rotation.eulerAngles.z;

    static float Float(Component c, string name) => c.GetComponent<Animator>().GetFloat(name);

    // ---- job 1: walkers ----

    [Fact]
    public void WalkerWalksPausesAndTurnsAtTheEnd()
    {
        CharacterWalker w = null;
        int ends = 0;
        Load(() =>
        {
            w = Walker<CharacterWalker>(Path(-1, 0, 1, 0), 0.6f, 0, 0.5f);
            w.pauseAtRandom = true;
            w.minTimeUntilPause = w.maxTimeUntilPause = 0.5f;
            w.randomDirectionAfterPause = false;
            w.onWalkerAtEnd.AddListener(() => ends++);
        });
        Assert.Equal(1f, Float(w, "speedLeftRight"));
        Assert.Equal(2f, Float(w, "walkSpeed"));
        Assert.InRange(Until(() => !w.walking), 0.45f, 0.5f);
        Assert.InRange(X(w), 0.82f, 0.86f);
        Assert.Equal(0f, Float(w, "speedLeftRight"));
        Assert.InRange(Until(() => w.walking), 3.95f, 4.05f);

        // the end: the event, a turn and a pause there, then back the other way
        Until(() => ends == 1, 1f);
        Assert.False(w.walking);
        Assert.InRange(X(w), 0.99f, 1f);
        Until(() => w.walking);
        Assert.Equal(-1f, Float(w, "speedLeftRight"));
        Host.Frames(6);
        Assert.True(X(w) < 0.99f);
    }

    [Fact]
    public void WalkerEndsTurnOnceTeleportBackOrStop()
    {
        CharacterWalker once = null, teleport = null, stop = null;
        int onceEnds = 0, teleportEnds = 0, stopEnds = 0;
        Load(() =>
        {
            once = Walker<CharacterWalker>(Path(-1, 0, 1, 0), 0.9f, 0, 1f);
            once.walkBackAndForthOnce = true;
            once.onWalkerAtEnd.AddListener(() => onceEnds++);
            teleport = Walker<CharacterWalker>(Path(-1, 3, 1, 3), 0.9f, 3, 1f);
            (teleport.walkBackAndForth, teleport.teleportBack) = (false, true);
            teleport.onWalkerAtEnd.AddListener(() => teleportEnds++);
            stop = Walker<CharacterWalker>(Path(-1, -3, 1, -3), 0.9f, -3, 1f);
            stop.walkBackAndForth = false;
            stop.onWalkerAtEnd.AddListener(() => stopEnds++);
        });
        Host.Frames(12);
        // the first end of a walk back and forth once turns without the event
        Assert.False(once.walking);
        Assert.Equal(0, onceEnds);
        Assert.InRange(X(teleport), -1f, -0.9f);

        Host.Frames(60 * 6);
        Assert.False(once.walking);
        Assert.Equal(1, onceEnds);
        Assert.InRange(X(once), -1f, -0.98f);
        Assert.Equal(4, teleportEnds);
        Assert.Equal(1, stopEnds);
        Assert.InRange(X(stop), 0.98f, 1f);
    }

    [Fact]
    public void RedirectableWalkerTakesTheNextPathItsSelectorGives()
    {
        CharacterWalkerRedirectable w = null;
        int ends = 0;
        Load(() =>
        {
            LinePath along = Path(-1, 0, 1, 0);
            // the next path runs from its higher point, where the first ends, upwards
            LinePath up = Path(1, 2, 1, 0);
            w = Walker<CharacterWalkerRedirectable>(along, 0.5f, 0, 1f);
            w.currentSelector = along.gameObject.AddComponent<LinePathSelector>();
            w.onWalkerAtEnd.AddListener(() => ends++);
            LinePathSelectorHelper helper = along.gameObject.AddComponent<LinePathSelectorHelper>();
            (helper.currentSelector, helper.nextPath) = (w.currentSelector, up);
            helper.SetNextSelector();
        });
        Character c = w.GetComponent<Character>();
        Host.Frames(40);
        Assert.Equal(1, ends);
        Assert.True(w.walking);
        Assert.Equal(-1f, Float(w, "speedUpDown"));
        Assert.True(Y(w) > 0.1f);
        // on a vertical path, walking to the lower point, the head goes in front of the body
        Assert.Equal(c.body.sortingOrder + 1, c.head.sortingOrder);

        // the end of the next path, without a selector: an ordinary turn
        Host.Frames(120);
        Assert.Equal(2, ends);
        Assert.False(w.walking);
        Assert.InRange(Y(w), 1.95f, 2f);
    }

    [Fact]
    public void SkierKeepsItsOffsetThroughTheRouteTurningGearAndTrail()
    {
        CharacterSkier skier = null;
        VehicleMultiLinePath ride = null;
        int loops = 0;
        Load(() =>
        {
            Character c = Person(-1.5f, 0.3f);
            // turned on a slope: it still drives and jumps along the route, not its own axes
            c.transform.rotation = Quaternion.Euler(0, 0, 20);
            skier = c.gameObject.AddComponent<CharacterSkier>();
            skier.character = c;
            // positive speed drives from the last path to the first: along, then up right
            ride = c.GetComponent<VehicleMultiLinePath>();
            ride.multiLinePath = Route(new[] { 0f, 0, 2, 1 }, new[] { -2f, 0, 0, 0 });
            (ride.loop, ride.maxPauseTime) = (true, 0.5f);
            ride.onEnd.AddListener(() => loops++);
            skier.turnSound = c.GetComponent<PlaySound>();
            skier.turnSound.sound = new Sound("Cut");
            skier.skis = new[] { Common.Obj("SkiL", c.transform).transform, Common.Obj("SkiR", c.transform).transform };
            skier.snowTrail = Common.Obj("Trail", c.transform).transform;
        });
        // (its first frame turns from where it has never been: the origin)
        AudioSource.played.Clear();
        Host.Frames(30);
        Assert.Equal(0.3f, Y(skier), 4);
        Assert.Equal(90f, Z(skier.skis[1]), 2);
        Assert.True(skier.character.head.flipX);
        Assert.Single(AudioSource.played);

        Until(() => X(skier) > 1f);
        float up = Mathf.Round(Mathf.Atan2(1, 2) * Mathf.Rad2Deg);
        Assert.Equal(up + 90f, Z(skier.skis[0]), 2);
        Assert.Equal(up + 45f, Z(skier.snowTrail), 2);
        Assert.Equal(2, AudioSource.played.Count(p => p.clip.name == "Cut"));
        Assert.Equal(0.3f, Y(skier) - X(skier) / 2f, 4);

        // at the end of the last path it waits up to its pause, then jumps to the start
        Until(() => loops == 1);
        Near(2f, 1.3f, skier);
        Assert.InRange(Until(() => X(skier) < 0f, 1f), 0f, 0.5f);
        Near(-2f, 0.3f, skier);
        // put on another route, of fewer paths than the index it is on, at its start, without the offset
        ride.SetPathAndTeleport(Route(new[] { 0f, 5, 1, 5 }));
        Host.Frames(30);
        Near(0.5f, 5f, skier);
    }

    [Fact]
    public void SortWhileMovingSortsByDepthOrAroundWhatItOverlaps()
    {
        Character standing = null, hiding = null;
        SpriteRenderer basket = null, front = null, bird = null, mole = null, far = null;
        Load(() =>
        {
            SpriteRenderer tree = Common.Figure("Tree", null, new Vector3(6, 0), 2, 2, 10);
            SpriteRenderer rock = Common.Figure("Rock", null, new Vector3(7.5f, 0), 2, 2, 20);
            T Mover<T>(T r, bool push, params SpriteRenderer[] around) where T : Component
            {
                r.gameObject.AddComponent<SortWhileMoving>().SetRenderers(around, push);
                return r;
            }
            standing = Mover(Person(0, 0.7f), false);
            basket = Mover(Common.Figure("Basket", standing.transform, new Vector3(0.4f, 0)), false);
            front = Mover(Common.Figure("Front", null, new Vector3(3, 0.6f)), false);
            bird = Mover(Common.Figure("Bird", null, new Vector3(6.5f, 0.5f)), false, tree, rock);
            mole = Mover(Common.Figure("Mole", null, new Vector3(5.5f, 0)), true, tree, rock);
            far = Mover(Common.Figure("Far", null, new Vector3(12, 0)), true, tree, rock);
            far.sortingOrder = 100;
            hiding = Mover(Person(8, -0.5f), true, tree, rock);
        });
        // lower is nearer; a character stands in front of what it carries at its height, its parts keeping their order
        SpriteRenderer[] parts = { standing.body, standing.head, standing.armL, standing.armR, standing.legL, standing.legR };
        Assert.All(parts, p => Assert.InRange(p.sortingOrder, basket.sortingOrder + 1, front.sortingOrder - 1));
        Assert.Equal(standing.body.sortingOrder - 2, standing.legR.sortingOrder);

        // just in front of the highest it overlaps, just behind the lowest, or left as it is
        Assert.Equal(21, bird.sortingOrder);
        Assert.Equal(9, mole.sortingOrder);
        Assert.Equal(100, far.sortingOrder);
        Assert.Equal(15, hiding.legR.sortingOrder);
        Assert.Equal(17, hiding.body.sortingOrder);
    }

    // ---- job 2: vehicles ----

    [Fact]
    public void VehiclesDriveBackAndForthOrPauseAndJumpToTheStart()
    {
        Vehicle bus = null, tram = null;
        MultiLinePath lines = null;
        int busEnds = 0, tramEnds = 0;
        Load(() =>
        {
            lines = Route(new[] { -1f, 0, 1, 0 });
            bus = Common.Figure("Bus", null, new Vector3(0, 0.5f)).gameObject.AddComponent<Vehicle>();
            (bus.path, bus.backAndForth) = (lines.linePaths[0], true);
            bus.onEnd.AddListener(() => busEnds++);
            tram = Obj<Vehicle>("Tram", 0.9f, 3.5f);
            tram.transform.rotation = Quaternion.Euler(0, 180, 0);
            (tram.path, tram.speed, tram.pauseAtEnd) = (Path(-1, 3, 1, 3), -1f, true);
            tram.onEnd.AddListener(() => tramEnds++);
        });
        lines.SetSpeedMultiplier(2f);
        Host.Frames(14);
        Near(29f / 60f, 0.5f, bus);
        // held at the end it passed, then back
        Until(() => busEnds == 1, 1f);
        Near(1f, 0.5f, bus);
        lines.ResetSpeedMultiplier();
        Host.Frames(30);
        Near(0.5f, 0.5f, bus);
        bus.SetSpeedMultiplier(0f);
        bus.FlipSprite();
        Host.Frames(5);
        Near(0.5f, 0.5f, bus);
        Assert.True(bus.GetComponent<SpriteRenderer>().flipX);

        // waits at its end up to maxPauseTime, then jumps a path's length back
        Until(() => tramEnds == 1, 1f);
        Near(-1f, 3.5f, tram);
        Assert.InRange(Until(() => tram.speed != 0f, 11f), 0f, 10f);
        Near(1f, 3.5f, tram);
        Host.Frame();
        Assert.True(X(tram) < 1f);
    }

    [Fact]
    public void StoppableVehicleStopsWherePathEventsOrCallsSay()
    {
        StoppableVehicle car = null;
        int passes = 0, stops = 0, everyStop = 0, allEnds = 0;
        Load(() =>
        {
            car = Obj<StoppableVehicle>("Car", -2.5f, 0.2f);
            car.multiLinePath = Route(new[] { 1f, 0, 3, 0 }, new[] { -1f, 0, 1, 0 }, new[] { -3f, 0, -1, 0 });
            car.speed = 2f;
            var pass = new StoppableVehicle.PathEvent { pathIndex = 1, onPass = new UnityEvent(), onStop = new UnityEvent() };
            pass.onPass.AddListener(() => passes++);
            var stop = new StoppableVehicle.PathEvent { pathIndex = 0, alwaysStop = true, onPass = new UnityEvent(), onStop = new UnityEvent() };
            stop.onStop.AddListener(() => stops++);
            car.pathEvents = new List<StoppableVehicle.PathEvent> { pass, stop };
            car.onEveryStop.AddListener(() => everyStop++);
            car.onEndOfAllPaths.AddListener(() => allEnds++);
        });
        Until(() => stops == 1);
        Assert.Equal(1, passes);
        Assert.Equal(1, everyStop);
        Host.Frames(60);
        Near(3f, 0.2f, car);

        // on from the end of all paths: back to the start
        car.StartMoving();
        Host.Frames(2);
        Assert.Equal(1, allEnds);
        Assert.Equal(-3f, X(car), 1);
        car.StopMovingAtEndOfPath();
        Until(() => everyStop == 2);
        Assert.Equal(1, stops);
        Host.Frames(30);
        Near(-1f, 0.2f, car);
        car.StartMoving();
        Host.Frames(30);
        Assert.True(X(car) > -0.8f);

        // a pause at the end of all paths: the car stands where it arrived until it jumps
        allEnds = 0;
        Load(() =>
        {
            car = Obj<StoppableVehicle>("Car", 2.5f, 0.2f);
            car.multiLinePath = Route(new[] { 1f, 0, 3, 0 }, new[] { -1f, 0, 1, 0 }, new[] { -3f, 0, -1, 0 });
            (car.speed, car.pauseAtEnd, car.maxPauseTime) = (-2f, true, 1f);
            car.onEndOfAllPaths.AddListener(() => allEnds++);
        });
        Until(() => allEnds == 1);
        float arrived = X(car);
        Assert.True(Until(() => X(car) != arrived) > 0.1f);
        Assert.Equal(3f, X(car), 1);
    }

    [Fact]
    public void TrafficJamDrivesItsCarsInTurnAndWrapsThosePastGreen()
    {
        TrafficJam jam = null;
        Transform first = null, second = null;
        Load(() =>
        {
            jam = Obj<TrafficJam>("Jam");
            (jam.redPointInWorldSpace, jam.greenPointInWorldSpace, jam.speed) = (new Vector2(-4, 0), new Vector2(2, 0), 3f);
            first = Common.Figure("First", jam.transform, new Vector3(1.5f, 0), 1f, 0.5f).transform;
            second = Common.Figure("Second", jam.transform, new Vector3(-1f, 0), 1f, 0.5f).transform;
        });
        jam.DriveVehicle(second);
        jam.DriveNextVehicle();
        Host.Frames(30);
        Assert.Equal(-1f, X(second));
        // the curve is the speed over time: half a second in, speed times its area so far
        Assert.InRange(X(first), 1.75f, 1.82f);
        // a whole drive is about 1.5; past green it goes round and drives again
        Host.Frames(40);
        Assert.InRange(X(first), -3.1f, -2.9f);
        Host.Frames(70);
        Assert.InRange(X(first), -1.45f, -1.25f);
        jam.DriveVehicle(second);
        Host.Frames(80);
        Assert.InRange(X(second), 0.45f, 0.65f);
        Assert.Equal(0, jam.drivableVehicle);
    }

    // ---- job 3: motion and values ----

    [Fact]
    public void MachinesSpinSwingStretchBobAndLoopFrameByFrame()
    {
        Rotator mill = null, swing = null;
        Stretcher spring = null;
        MoveOnSinus buoy = null;
        MovementLoop belt = null;
        int loops = 0;
        Load(() =>
        {
            mill = Obj<Rotator>("Mill");
            swing = Obj<Rotator>("Swing");
            (mill.loopTime, swing.loopTime, swing.sineAngle) = (2f, 2f, 40f);
            spring = Obj<Stretcher>("Spring");
            buoy = Obj<MoveOnSinus>("Buoy");
            (buoy.angle, buoy.height, buoy.addRandomOffset) = (90f, 0.4f, false);
            belt = Obj<MovementLoop>("Belt");
            belt.speed = 1f;
            belt.onStart.AddListener(() => loops++);
        });
        Host.Frames(29);
        Assert.Equal(270f, Z(mill), 1);
        Assert.Equal(20f, Z(swing), 1);
        Assert.Equal(2f, spring.transform.localScale.y, 3);
        Assert.Equal(0.2f, Y(buoy), 3);
        Assert.Equal(0.5f, X(belt), 3);
        Host.Frames(60);
        Assert.Equal(340f, Z(swing), 1);
        Assert.Equal(-0.2f, Y(buoy), 3);
        Assert.InRange(X(belt), 0.47f, 0.51f);
        Assert.Equal(1, loops);
    }

    [Fact]
    public void ValuesPassFromSliderToGateSmootherAndVisibility()
    {
        SlideManual lever = null;
        MoveAtoB gate = null;
        ValuePassSmooth smooth = null;
        VisibilityCheck spot = null;
        SpriteRenderer box = null;
        float passed = -1f;
        Load(() =>
        {
            lever = Obj<SlideManual>("Lever", 0.5f, 0);
            (lever.point0Red, lever.point1Green) = (new Vector2(-0.5f, 0), new Vector2(1.5f, 0));
            gate = Obj<MoveAtoB>("Gate", 5, 0);
            lever.onValueSet.AddListener(gate.SetNormalizedPosition);
            smooth = Obj<ValuePassSmooth>("Smooth");
            smooth.smoothTime = 0.2f;
            smooth.onPass.AddListener(v => passed = v);
            spot = Obj<VisibilityCheck>("Spot", 8, 0);
            box = Common.Figure("Box", null, new Vector3(8.3f, 0));
            spot.renderersToCheck = new[] { box };
        });
        Assert.Equal(0.25f, lever.currentValue, 4);
        Assert.Equal(0f, passed);

        // a push slides on, slowing by itself; the gate follows the lever's value
        lever.ChangeValue(1f);
        Host.Frames(60);
        Assert.InRange(lever.currentValue, 0.3f, 0.4f);
        Assert.Equal(0.5f + (lever.currentValue - 0.25f) * 2f, X(lever), 4);
        Assert.Equal(0.5f * lever.currentValue, Y(gate), 4);

        smooth.SmoothToValue(1f);
        Host.Frames(6);
        Assert.InRange(passed, 0.05f, 0.95f);
        Host.Frames(120);
        Assert.Equal(1f, passed);

        Assert.Equal(0f, spot.GetCurrentValue());
        box.transform.position = new Vector3(9, 0);
        Assert.Equal(1f, spot.GetCurrentValue());
    }

    [Fact]
    public void AnimatorsSwitchesAndRandomizersKeepTheirRules()
    {
        SpriteSwapAnimator swap = null, lone = null;
        ToggleChildren lamps = null;
        Timer stopped = null, restarted = null;
        int stops = 0, restarts = 0;
        CharacterRandomizerSelect mixer = null, broken = null;
        Sprite[] frames = { Common.Sprite(1, 1), Common.Sprite(1, 2), Common.Sprite(1, 3) }, heads = null;
        Load(() =>
        {
            swap = Common.Figure("Flag", null, Vector3.zero).gameObject.AddComponent<SpriteSwapAnimator>();
            (swap.frames, swap.framesPerSecond, swap.loop, swap.randomTimeOffset) = (frames, 4, false, false);
            // its only frame is the sprite it shows, kept for the stop
            lone = Common.Figure("Pennant", null, new Vector3(3, 0)).gameObject.AddComponent<SpriteSwapAnimator>();
            (lone.frames, lone.setOriginalSpriteOnStop) = (new[] { lone.GetComponent<SpriteRenderer>().sprite }, true);
            // repeating timers that their own end stops, or starts again
            stopped = Obj<Timer>("Stopped");
            (stopped.repeat, stopped.isRunning, stopped.defaultTime) = (true, true, 0.5f);
            stopped.onTimerEnd.AddListener(() => { if (++stops == 2) stopped.StopTimer(false); });
            restarted = Obj<Timer>("Restarted");
            (restarted.repeat, restarted.isRunning, restarted.defaultTime) = (true, true, 0.5f);
            restarted.onTimerEnd.AddListener(() => { if (++restarts == 1) restarted.StartTimer(); });
            lamps = Obj<ToggleChildren>("Lamps");
            Common.Obj("Lamp", lamps.transform);
            mixer = Obj<CharacterRandomizerSelect>("Mixer");
            mixer.selectedCharacters = Enumerable.Range(0, 6).Select(i => Person(i, 5)).ToArray();
            heads = mixer.selectedCharacters.Select(c => c.head.sprite).ToArray();
            broken = Obj<CharacterRandomizerSelect>("Broken");
            broken.selectedCharacters = new[] { Person(0, -5), null };
        });
        SpriteRenderer flag = swap.GetComponent<SpriteRenderer>();
        GameObject lamp = lamps.transform.GetChild(0).gameObject;
        Assert.False(lamp.activeSelf);
        lamps.EnableChildren();
        Assert.True(lamp.activeSelf);

        // at 60 frames a second the timer lands on the delay of a quarter second, and moves on from there
        Host.Frames(20);
        Assert.Same(frames[1], flag.sprite);
        Host.Frames(20);
        Assert.Same(frames[2], flag.sprite);
        Host.Frames(20);
        Assert.False(swap.playing);
        Assert.Same(frames[2], flag.sprite);
        Assert.Same(lone.frames[0], lone.GetComponent<SpriteRenderer>().sprite);
        Host.Frames(40);
        Assert.Equal((2, false, 3, true), (stops, stopped.isRunning, restarts, restarted.isRunning));

        // each part trades only with the same part of another; a missing character stops it all
        Sprite[] nowHeads = mixer.selectedCharacters.Select(c => c.head.sprite).ToArray();
        Assert.NotEqual(heads, nowHeads);
        Assert.Empty(heads.Except(nowHeads));
        Assert.False(broken.enabled);

        // a shuffle of frames that all show one sprite takes them as they are
        Assert.True(System.Threading.Tasks.Task.Run(() => Load(() =>
        {
            swap = Common.Figure("Same", null, Vector3.zero).gameObject.AddComponent<SpriteSwapAnimator>();
            (swap.frames, swap.randomFrameOrder) = (new[] { frames[0], frames[0] }, true);
        })).Wait(5000));
    }

    // ---- job 4: credits ----

    [Fact]
    public void CreditsShuffleFiguresShowTheirCircleAndGoBackToTheMenu()
    {
        Game.Start();
        Random.InitState(6);
        LevelManager.LoadCredits();
        Assert.True(Game.WaitForScene(LevelManager.menuCredits));
        Host.Frames(60);

        // figures swapped places; each sound stayed with its place
        TriggerCredits[] figures = Object.FindObjectsOfType<TriggerCredits>();
        string SoundAt(Vector3 p) => CreditsScene.credits.Single(c => c.place == (Vector2)p).sound;
        Assert.All(figures, f => Assert.Equal(SoundAt(f.transform.position), f.GetComponent<TriggerSoundQuickTap>().soundOnQuickTap.name));
        Assert.Contains(figures, f => (Vector2)f.transform.position != CreditsScene.credits.Single(c => c.name == f.GetName()).place);

        TriggerCredits cleo = figures.Single(f => f.GetName() == "Cleo");
        Vector3 centre = (Vector3)cleo.GetComponent<BoxCollider2D>().offset;
        Player.Tap(Player.ScreenOf(cleo.transform.position + centre));
        CreditsCircle circle = Object.FindObjectOfType<CreditsCircle>();
        Assert.Equal("Cleo", circle.targetName.text);
        Assert.Equal("Programming", circle.targetRole.GetComponent<Text>().text);

        // it follows the figure: the panel sits where the figure's centre shows on the canvas
        cleo.transform.position += new Vector3(1f, -0.5f);
        Host.Frame();
        Vector3 view = Camera.main.WorldToViewportPoint(cleo.transform.position + centre);
        Vector2 canvas = CreditsFeedback.instance.canvasRect.sizeDelta;
        Assert.Equal(new Vector2(canvas.x * (view.x - 0.5f), canvas.y * (view.y - 0.5f)), circle.panelToPosition.anchoredPosition);

        // a second tap while it shows makes no second circle; it is gone after about 3.8 seconds
        Player.Tap(Player.ScreenOf(cleo.transform.position + centre));
        Assert.Single(Object.FindObjectsOfType<CreditsCircle>());
        Assert.InRange(Until(() => circle == null), 3.6f, 3.9f);
        Player.Tap(Player.ScreenOf(cleo.transform.position + centre));
        Assert.Single(Object.FindObjectsOfType<CreditsCircle>());

        Object.FindObjectsOfType<Button>().Single(b => b.name == "Back").onClick.Invoke();
        Assert.True(Game.WaitForScene(LevelManager.menuLevelSelection));
    }
}
