using UnityEngine;

/// <summary>
/// A figure built from separate parts, animated by the Animator on the same object. Walkers,
/// skiers and the sorting tools reach the parts through it.
/// </summary>
public class Character : MonoBehaviour
{
    public SpriteRenderer body;
    public SpriteRenderer head;
    public SpriteRenderer armL;
    public SpriteRenderer armR;
    public SpriteRenderer legL;
    public SpriteRenderer legR;

    /// <summary>
    /// The part renderers, always in the order head, body, arms, legs; a part not set is null.
    /// </summary>
    public SpriteRenderer[] parts
    {
        get { return new[] { head, body, armL, armR, legL, legR }; }
    }

    /// <summary>
    /// When set, the figure plays customAnimationName instead of the controller's default state.
    /// </summary>
    public bool hasCustomAnimation = false;
    public string customAnimationName;

    /// <summary>
    /// The state the figure plays now.
    /// </summary>
    [System.NonSerialized] public string currentAnimation;

    /// <summary>
    /// Set by Findable when the figure is a target.
    /// </summary>
    [System.NonSerialized] public bool isFindable = false;

    void Start()
    {
        if (hasCustomAnimation && !string.IsNullOrEmpty(customAnimationName))
        {
            Animator animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.Play(customAnimationName);
            }
            currentAnimation = customAnimationName;
        }
    }
}
