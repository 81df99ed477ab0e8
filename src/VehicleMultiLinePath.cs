/*
 * Moves an object along the segments of a MultiLinePath while keeping the fixed offset from them
 * found in Start. Segments are walked by decreasing index for positive speed and increasing index
 * for negative speed. Passing the last segment either loops, by teleporting back the summed length
 * of all segments (optionally after a random pause), or stops driving; onEnd fires in both cases.
 * SetPathAndTeleport swaps the path at runtime and places the object directly on its first
 * segment.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using MiniatureTools;

public class VehicleMultiLinePath : MonoBehaviour {
    public MultiLinePath multiLinePath;
    public bool drive = true;
    public float speed = 1.0f;
    float multiplier = 1f;
    public bool loop;

    [HideWhenFalse("loop")]
    public float maxPauseTime;

    public UnityEvent onEnd;

    Vector3 offsetToLine = Vector3.zero;

    /// <summary>
    /// Set by DetermineOffsetToLine and wrapped by the end handling in Update.
    /// </summary>
    int currentPathId;

    void Start () {
        // Disabling the component stops Update, which indexes linePaths without further checks.
        if (multiLinePath == null || multiLinePath.linePaths.Count == 0)
        {
            Debug.LogError("This VehicleMultiLinePath doesn't have any paths!", gameObject);
            this.enabled = false;
            return;
        }

        DetermineOffsetToLine();
    }

    void Update () {
        if (!drive || speed == 0f || multiplier == 0 || multiLinePath == null || multiLinePath.linePaths.Count == 0)
        {
            return;
        }

        // offsetToLine points from the object to the path, so adding it gives the point on the
        // path; subtracting it after the step restores the offset.
        Vector3 newWorldPos = transform.position + offsetToLine;
        float forSpeed = speed * multiplier;
        bool reachedEnd = multiLinePath.linePaths[currentPathId].GetNextPosition(ref newWorldPos, forSpeed);

        transform.position = newWorldPos - offsetToLine;

        if (reachedEnd)
        {
            bool end = false;

            if(speed > 0f)
            {
                if(currentPathId > 0)
                {
                    currentPathId--;
                }
                else
                {
                    // The index is wrapped before the end is handled, so it already points at the
                    // far segment even when driving then stops.
                    currentPathId = multiLinePath.linePaths.Count - 1;

                    end = true;
                }
            }
            else
            {
                if (currentPathId + 1 < multiLinePath.linePaths.Count)
                {
                    currentPathId++;
                }
                else
                {
                    currentPathId = 0;
                    end = true;
                }
            }

            if(end)
            {
                if(loop)
                {
                    // A maxPauseTime of 0 or less teleports at once.
                    if(maxPauseTime > 0f)
                    {
                        StartCoroutine(WaitAndTeleport(Random.value * maxPauseTime));
                    }
                    else
                    {
                        TeleportToStart();
                    }
                }
                else
                {
                    // Update now returns early; SetDrive(true) resumes from the wrapped index.
                    drive = false;
                }
                onEnd.Invoke();
            }
        }
    }

    /// <summary>
    /// find the linePath in multiLinePath which is closest to this.transform.position to determine the point i static offset to the line
    /// </summary>
    void DetermineOffsetToLine()
    {
        float closest = float.PositiveInfinity;
        for (int i = 0; i < multiLinePath.linePaths.Count; i++)
        {
            // The nearest point on each segment; the shortest distance wins, and on a tie the
            // earlier segment is kept.
            Vector2 hoodIntersection = MathVector.ClosestPointOnLineSegment(multiLinePath.linePaths[i].lowerPointWorldSpace,
                multiLinePath.linePaths[i].higherPointWorldSpace, transform.position);

            Vector3 startToClosestPointVector = hoodIntersection.ToVector3() - transform.position;
            float len = startToClosestPointVector.magnitude;

            if (len < closest)
            {
                closest = len;
                offsetToLine = startToClosestPointVector;
                currentPathId = i;
            }
        }
    }

    /// <summary>
    /// teleports us to the start of our MultiLinePath. If you for some reason would want to move to a specific node of your linepath, this can be easily adapted.
    /// </summary>
    void TeleportToStart()
    {
        Vector3 translation = Vector3.zero;
        // Sums every segment's lowerToHigher. Segments (2,0) and (3,1) give (5,1), which is
        // negated below for positive speed.
        for (int i = 0; i < multiLinePath.linePaths.Count; i++)
        {
            translation += multiLinePath.linePaths[i].lowerToHigher;
        }
        if (speed > 0)
        {
            translation *= -1f;
        }
        transform.Translate(translation, Space.World);

        if(speed > 0f)
        {
            currentPathId = multiLinePath.linePaths.Count - 1;
        }
        else
        {
            currentPathId = 0;
        }
    }

    IEnumerator WaitAndTeleport(float waitTime)
    {
        // Zeroing speed makes Update return early, so the end cannot be handled again during the
        // wait.
        float origSpeed = speed;
        speed = 0f;
        yield return new WaitForSeconds(waitTime);

        this.speed = origSpeed;
        TeleportToStart();
    }

    public void SetDrive(bool d)
    {
        drive = d;
    }

    public void SetSpeedMultiplier(float m)
    {
        multiplier = m;
    }

    public void FlipSprite()
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        renderer.flipX = !renderer.flipX;
    }

    /// <summary>
    /// Places the vehicle straight on path 0 with no offset.
    /// </summary>
    public void SetPathAndTeleport(MultiLinePath newPath)
    {
        this.multiLinePath = newPath;
        currentPathId = 0;
        // The offset is cleared so the object rides exactly on the new path.
        offsetToLine = Vector3.zero;

        if(speed > 0f)
        {
            // The starting point is chosen by the sign of speed: the lower point for positive
            // speed, the higher point otherwise.
            transform.position = (Vector3)multiLinePath.linePaths[0].lowerPointWorldSpace;
        }
        else
        {
            transform.position = (Vector3)multiLinePath.linePaths[0].higherPointWorldSpace;
        }
    }
}
