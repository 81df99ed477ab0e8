/*
 * Eases currentValue toward a target every frame and sends each intermediate value through onPass.
 * SmoothToValue animates toward the value. SetValue jumps, and because the value then equals the
 * target, Update sends nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class ValuePassSmooth : ValueBehaviour {
    public float smoothTime = 1f;
    public SendValueEvent onPass;

    float targetValue;
    float velocity;

    const float threshold = 0.003f;

    void Start()
    {
        // Sends the initial target, which is 0 unless a value was set before Start.
        onPass.Invoke(targetValue);
    }

    public void SmoothToValue(float val)
    {
        targetValue = val;
    }

    public void SetValue(float val)
    {
        targetValue = val;
        currentValue = val;
    }

    void Update()
    {
        if(currentValue != targetValue)
        {
            currentValue = Mathf.SmoothDamp(currentValue, targetValue, ref velocity, smoothTime);
            // Snaps once within 0.003 of the target, so easing stops and the final onPass sends
            // the exact target.
            if(Mathf.Abs(currentValue - targetValue) < threshold)
            {
                currentValue = targetValue;
            }
            onPass.Invoke(currentValue);
        }
    }
}
