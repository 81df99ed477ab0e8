using UnityEngine;

/// <summary>
/// The player's hand: taps and drags on the screen as a touch screen or a mouse would give them,
/// and key presses, one frame each step.
/// </summary>
public static class Player
{
    /// <summary>One finger at a screen point in the given phase, for one frame.</summary>
    public static void Finger(Vector2 screen, TouchPhase phase)
    {
        Host.SetTouches(new Touch { fingerId = 0, position = screen, phase = phase });
        Host.Frame();
    }

    /// <summary>The finger lifted at a screen point: its touch ends one frame, none the next.</summary>
    public static void Lift(Vector2 screen)
    {
        Finger(screen, TouchPhase.Ended);
        Host.SetTouches();
        Host.Frame();
    }

    /// <summary>A quick tap with one finger at a screen point: down one frame, up the next.</summary>
    public static void Tap(Vector2 screen)
    {
        Finger(screen, TouchPhase.Began);
        Lift(screen);
    }

    /// <summary>A mouse click at a screen point: the left button down one frame, up the next.</summary>
    public static void Click(Vector2 screen)
    {
        Host.SetMousePosition(screen);
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.SetMouseButton(0, false);
        Host.Frame();
    }

    /// <summary>A finger dragged from one screen point to another over the given frames, then lifted.</summary>
    public static void Drag(Vector2 from, Vector2 to, int frames = 10)
    {
        Finger(from, TouchPhase.Began);
        Vector2 last = from;
        for (int i = 1; i <= frames; i++)
        {
            Vector2 p = Vector2.Lerp(from, to, (float)i / frames);
            Host.SetTouches(new Touch { fingerId = 0, position = p, deltaPosition = p - last, phase = TouchPhase.Moved });
            Host.Frame();
            last = p;
        }
        Lift(to);
    }

    /// <summary>Keys pressed together for one frame, then released.</summary>
    public static void Press(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            Host.SetKey(key, true);
        }
        Host.Frame();
        foreach (KeyCode key in keys)
        {
            Host.SetKey(key, false);
        }
        Host.Frame();
    }

    /// <summary>Where a world point shows on the screen, through the main camera.</summary>
    public static Vector2 ScreenOf(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>Where a UI element's centre shows on the screen.</summary>
    public static Vector2 ScreenOf(RectTransform rect)
    {
        return RectTransformUtility.WorldToScreenPoint(null, rect.TransformPoint(rect.rect.center));
    }
}
