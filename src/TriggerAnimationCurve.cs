/*
 * Plays an animation curve forward or backward over time and streams the values through sendValue,
 * either as absolute curve values or as per-frame changes. Each accepted tap toggles direction:
 * the first plays forward, the next plays backward. The Animate coroutine owns the timing, sets
 * isPlaying while running, and updates currentValue with progress. Forward playback can schedule
 * an automatic return after autoAnimateTime.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TriggerAnimationCurve : TriggerBehaviour
{
    public bool playOnAwake;

    public UnityEvent onForwardEnd;
    public UnityEvent onBackwardEnd;

    public AnimationCurve curveForward = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public AnimationCurve curveBackward = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);

    public bool overrideLength = true;
    
    [HideWhenFalse("overrideLength")]
    public float animationLength = 1f;
    [HideWhenFalse("overrideLength")]
    public float maxRandomLengthOffset;
    public ValueBehaviour.SendValueEvent sendValue;
    public bool interactForwardOnly;
    public bool autoAnimateBack;
    [HideWhenFalse("autoAnimateBack")]
    public float autoAnimateTime = 5f;

    public bool sendValueChange;


    bool played;
    bool isPlaying = false;


    void Awake()
    {
        if (maxRandomLengthOffset > 0)
        {
            // Gives a random length between animationLength minus the offset and animationLength,
            // e.g. 1 and 0.2 give 0.8 to 1.0.
            animationLength = animationLength - maxRandomLengthOffset + Random.value * maxRandomLengthOffset;
        }
    }


    void Start()
    {
        sendValue.Invoke(curveForward.Evaluate(0));

        if (playOnAwake)
        {
            Trigger();
        }
    }


    public override bool TriggerQuickTap()
    {
        // This reads as (interactForwardOnly && played) || isPlaying, so taps are refused
        // mid-animation.
        if (interactForwardOnly && played || isPlaying)
        {
            return false;
        }

        if (played)
        {
            played = false;
            // This cancels a pending automatic return, so that wait's onForwardEnd never fires.
            StopAllCoroutines();
            StartCoroutine(Animate(false, false));
        }
        else
        {
            played = true;
            StartCoroutine(Animate(true, autoAnimateBack));
        }
        return true;
    }


    public void Trigger()
    {
        TriggerQuickTap();
    }

    public void ReEnable()
    {
        played = false;
    }

    
    IEnumerator Animate(bool forward, bool enableAutoAnimateBack = false)
    {
        isPlaying = true;

        AnimationCurve curve = forward ? curveForward : curveBackward;
        currentValue = forward ? 0 : 1;

        float t = 0;
        float v = curve.Evaluate(0);
        float lastV = v;
        if (!sendValueChange) sendValue.Invoke(v);

        // With the last key at time 1 and a length of 2, t advances 0.5 per second.
        float stepScale = overrideLength ? curve[curve.length - 1].time / animationLength : 1f;
        yield return new WaitForEndOfFrame();
        while (t < 1)
        {
            t += Time.deltaTime * stepScale;
            if (t > 1)
            {
                t = 1;
            }

            lastV = v;
            v = curve.Evaluate(t);
            // In change mode the deltas add up to curve(1) minus curve(0).
            sendValue.Invoke(sendValueChange ? v - lastV : v);

            currentValue = forward ? t : 1 - t;

            yield return new WaitForEndOfFrame();
        }

        // Re-sends the last value after the loop ends; in change mode the deltas already sum up.
        if (!sendValueChange) sendValue.Invoke(v);

        isPlaying = false;

        // The end event comes after this wait.
        if (autoAnimateBack && enableAutoAnimateBack)
        {
            yield return new WaitForSeconds(autoAnimateTime);
            played = false;
            StartCoroutine(Animate(false, false));
        }

        if (forward)
        {
            onForwardEnd.Invoke();
        }
        else
        {
            onBackwardEnd.Invoke();
        }
    }
}
