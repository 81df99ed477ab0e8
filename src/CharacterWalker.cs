/*
 * Moves a character along a LinePath at a signed speed whose sign sets the direction. It keeps the
 * Animator and the limb sorting in step with that motion. Update counts down to random pauses and
 * advances the position along the path. At an end it raises onWalkerAtEnd, then reverses,
 * teleports back across the path, or stops. Pauses and reversals go through a coroutine that stops
 * walking, waits four seconds and starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CharacterWalker : MonoBehaviour
{
    public LinePath path;
    public bool walking = true;
    public float speed = 0.2f;
    public bool walkBackAndForth = true;
    [HideWhenFalse("walkBackAndForth")] public bool walkBackAndForthOnce = false;
    [HideWhenTrue("walkBackAndForth")] public bool teleportBack = false;

    public bool pauseAtRandom = true;
    [HideWhenFalse("pauseAtRandom")] public float minTimeUntilPause = 2f;
    [HideWhenFalse("pauseAtRandom")] public float maxTimeUntilPause = 10f;
    [HideWhenFalse("pauseAtRandom")] public bool randomDirectionAfterPause = true;

    Animator animator;
    Character character;
    /// <summary>
    /// Marks the outward leg of a once-only back-and-forth walk as done. ResetWalkedBack clears it.
    /// </summary>
    bool walkedBack;

    float timeUntilPause = 0f;
    public UnityEvent onWalkerAtEnd;

    /// <summary>
    /// A listener of onWalkerAtEnd can set this to skip the default end handling for that one
    /// arrival. Update then clears it.
    /// </summary>
    [System.NonSerialized] public bool walkAfterEndInvoke = false;

    void Awake()
    {
        animator = GetComponent<Animator>();
        character = GetComponent<Character>();
        
        character.customAnimationName = "Idle";
        character.currentAnimation = "Idle";
        character.hasCustomAnimation = true;
    }

    void OnEnable()
    {
        if (path == null)
        {
            UnityEngine.Debug.LogError("This Walker has no path!", gameObject);
            enabled = false;
            return;
        }

        if (pauseAtRandom)
        {
            // Chosen uniformly between the two limits. For example, limits of 2 and 10 with
            // Random.value 0.5 give 6 seconds.
            timeUntilPause = minTimeUntilPause + Random.value * (maxTimeUntilPause - minTimeUntilPause);
        }

        if (walking)
        {
            UpdateAnimation();
        }
    }

    void Update()
    {
        if (!walking)
        {
            return;
        }
        
        if (pauseAtRandom)
        {
            timeUntilPause -= Time.deltaTime;
            if (timeUntilPause <= 0f)
            {
                // In order for the characters to not stand at the same start/end position, I provide a little randomness
                speed = randomDirectionAfterPause ? (Random.value > 0.5f ? speed : -speed) : speed;
                // The coroutine clears walking, so Update returns early until walking restarts
                // four seconds later.
                StartCoroutine(WaitAndContinueWalking());
                return;
            }
        }

        Vector3 charPos = transform.position;

        // Returns true on reaching an end; the new position is only written back when it did not.
        bool hasReachedEnd = path.GetNextPosition(ref charPos, speed);

        if(!hasReachedEnd)
        {
            transform.position = charPos;
        }
        else
        {
            OnPathEnd();

            if (walkAfterEndInvoke)
            {
                walkAfterEndInvoke = false;
                return;
            }

            if (walkBackAndForth)
            {
                speed *= -1;

                // In once mode, the first arrival waits and walks back, and the second arrival
                // stops for good.
                if (walkBackAndForthOnce)
                {
                    if (!walkedBack)
                    {
                        walkedBack = true;
                        StartCoroutine(WaitAndContinueWalking());
                    }
                    else
                    {
                        StopWalking();
                    }
                }
                else
                {
                    StartCoroutine(WaitAndContinueWalking());
                }
            }
            else if (teleportBack)
            {
                if (speed > 0f)
                {
                    // Speed above zero runs from the lower point toward the higher one, so this
                    // jumps the path's full span back to the starting end while keeping the same
                    // direction.
                    transform.Translate(-path.lowerToHigher, Space.World);
                }
                else
                {
                    transform.Translate(path.lowerToHigher, Space.World);
                }
            }
            else
            {
                StopWalking();
            }
        }
    }

    protected virtual void OnPathEnd()
    {
        // In once mode, the outward arrival raises no event; only the return arrival does.
        if (walkBackAndForth && walkBackAndForthOnce && !walkedBack)
        {
            return;
        }

        onWalkerAtEnd.Invoke();
    }

    IEnumerator WaitAndContinueWalking()
    {
        StopWalking();

        yield return new WaitForSeconds(4f);

        StartWalking();

        // Randomize time until pause
        if (pauseAtRandom && timeUntilPause <= 0f)
        {
            timeUntilPause = minTimeUntilPause + Random.value * (maxTimeUntilPause - minTimeUntilPause);
        }
    }

    public void UpdateAnimation()
    {
        if (walking)
        {
            if (path.isHorizontal)
            {
                // Only the parameter for the path's axis is set to plus or minus 1, and stopping
                // zeroes both.
                animator.SetFloat("speedLeftRight", speed > 0f ? 1 : -1);
            }
            else
            {
                animator.SetFloat("speedUpDown", speed > 0f ? 1 : -1);
            }
        }
        else
        {
            animator.SetFloat("speedLeftRight", 0);
            animator.SetFloat("speedUpDown", 0);
        }

        // Animation rate follows the size of the speed. For example, speed 0.2 gives 0.8.
        animator.SetFloat("walkSpeed", Mathf.Abs(speed * 4f));

        OnSort();
    }

    public void OnSort()
    {
        if (path.isHorizontal)
        {

        }
        else
        {
            // On vertical paths the legs always stay behind the body. Arms and head go one step
            // behind it for positive speed and one step in front of it for negative speed.
            if (speed > 0)
            {
                character.legL.sortingOrder = character.body.sortingOrder - 1;
                character.legR.sortingOrder = character.body.sortingOrder - 2;

                character.armL.sortingOrder = character.body.sortingOrder - 1;
                character.armR.sortingOrder = character.body.sortingOrder - 1;

                character.head.sortingOrder = character.body.sortingOrder - 1;
            }
            else
            {
                character.legL.sortingOrder = character.body.sortingOrder - 1;
                character.legR.sortingOrder = character.body.sortingOrder - 2;

                character.armL.sortingOrder = character.body.sortingOrder + 1;
                character.armR.sortingOrder = character.body.sortingOrder + 1;

                character.head.sortingOrder = character.body.sortingOrder + 1;
            }
        }
    }

    /// <summary>
    /// Each change to speed or walking calls UpdateAnimation so the Animator and the sorting follow
    /// it.
    /// </summary>
    public void InvertSpeed()
    {
        speed *= -1;
        UpdateAnimation();
    }

    public void StartWalking()
    {
        walking = true;
        UpdateAnimation();
    }

    public void ResetWalkedBack()
    {
        walkedBack = false;
    }

    public void StopWalking()
    {
        walking = false;
        UpdateAnimation();
    }

    void OnDrawGizmosSelected()
    {
        if (path == null)
        {
            return;
        }

        Gizmos.color = Color.blue;

        Gizmos.DrawLine(path.lowerPointWorldSpace, path.higherPointWorldSpace);

        if(speed == 0f)
        {
            return;
        }

        // The red gizmo points the way the walker is moving, with a length equal to the speed's
        // size.
        Vector3 moveDir = (path.higherPointWorldSpace - path.lowerPointWorldSpace).normalized;
        moveDir = (speed > 0f) ? moveDir : -moveDir;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + moveDir * Mathf.Abs(speed));
    }
}
