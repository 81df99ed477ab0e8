using UnityEngine;
using MiniatureTools;

/// <summary>
/// A generic animator component that contains logic to animate a specific property
/// </summary>
public class TriggerAnimator : TriggerBehaviour
{
    public Animator animator;
    [HideWhenTrue("playOnce")]
    public bool disableAnimatorOnStop;
    public string animationStateToPlay = string.Empty;
    public bool playOnce = true;

    bool isPlaying;
    float animationLength;


    public override bool TriggerQuickTap()
    {
        if (isPlaying)
        {
            return false;
        }

        PlayAnimation();
        return true;
    }


    /// <summary>
    /// Start the animation, but only if it's not already playing. Note that this animation can repeat (based on a setting),
    /// but shouldn't necessarily be queued up to keep playing!
    /// </summary>
    public void PlayAnimation()
    {
        // Guards direct calls and events as well as taps.
        if (isPlaying)
        {
            return;
        }

        if (!animator.gameObject.activeSelf)
        {
            animator.gameObject.SetActive(true);
        }
        animator.Play(animationStateToPlay);

        isPlaying = true;
        currentValue = 1;

        // With playOnce, isPlaying is never reset, so the animation cannot be triggered again.
        if (!playOnce) // do nothing if this animation can only be played once!
        {
            if (animationLength == 0)
            {
                // The length is looked up on the first play only and cached afterwards.
                animationLength = AnimationTools.GetAnimationLength(animator, animationStateToPlay);
            }

            // Started by name, so the coroutine name must match the method.
            StartCoroutine("ResetIsPlaying");
        }
    }

    System.Collections.IEnumerator ResetIsPlaying()
    {
        yield return new WaitForSeconds(animationLength);
        isPlaying = false;
        currentValue = 0;

        if (disableAnimatorOnStop)
        {
            animator.gameObject.SetActive(false);
        }
    }
}
