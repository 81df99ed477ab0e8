using UnityEngine;

namespace MiniatureTools
{
    public static class AnimationTools
    {
        /// <summary>
        /// The length in seconds of the clip that plays in the animator's state of that name: the
        /// controller's clip named as the state. 0 (with a warning) when there is none.
        /// </summary>
        public static float GetAnimationLength(Animator animator, string stateName)
        {
            if (animator == null || animator.runtimeAnimatorController == null)
            {
                Debug.LogWarning("No animator controller to find the length of '" + stateName + "' in.");
                return 0f;
            }

            foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip != null && clip.name == stateName)
                {
                    return clip.length;
                }
            }

            Debug.LogWarning("No animation clip named '" + stateName + "' in " + animator.runtimeAnimatorController.name);
            return 0f;
        }
    }
}
