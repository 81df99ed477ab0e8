/*
 * Moves an object along the segments of a MultiLinePath one segment at a time, easing its speed
 * with SmoothDamp. Start picks the segment nearest the object and remembers the object's offset
 * from it. Update advances along the current segment. At the segment's end it fires that segment's
 * PathEvent, then either stops, when a stop was requested or the event demands it, or steps to the
 * next segment. Passing either end of the segment list wraps the index, fires onEndOfAllPaths and,
 * after an optional random pause, teleports the object to the far end of the path. StartMoving
 * resumes after a stop.
 */
using MiniatureTools;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class StoppableVehicle : MonoBehaviour
{
    [System.Serializable]
    public class PathEvent
    {
        /// <summary>
        /// Index into multiLinePath.linePaths. An out-of-range value only logs a warning in
        /// ValidatePathEndEvents; if several entries share an index, GetPathEvent returns the
        /// first.
        /// </summary>
        public int pathIndex;
        [FormerlySerializedAsAttribute("stop")]
        public bool alwaysStop;
        public UnityEvent onPass;
        [FormerlySerializedAsAttribute("onEndEvent")]
        public UnityEvent onStop;
    }


    /// <summary>
    /// The smoothed actual speed; its sign decides which way NextPath steps the index.
    /// </summary>
    private float moveSpeed;
    private float targetMoveSpeed;
    private float moveSmoothDampVelocity;


    /// <summary>
    /// the speed this thing moves by
    /// </summary>
    public float speed = 1f;
    /// <summary>
    /// time to arrive at the "speed" variable from a standstill. Just imagine that acceleration is inverted.
    /// </summary>
    private float timeToAccelerate = 0.3f;

    [HideWhenFalse("pauseAtEnd")]
    public float maxPauseTime = 10f;
    /// <summary>
    /// define the multiline path that this stops will use. This is how they know where to stop, too!
    /// </summary>
    public MultiLinePath multiLinePath;
    public List<PathEvent> pathEvents;
    /// <summary>
    /// The event that is fired every time we stop. It's global and i wish i didn't do it before the pathEvents thing.
    /// </summary>
    [FormerlySerializedAs("onStopped")]
    public UnityEvent onEveryStop;
    public UnityEvent onEndOfAllPaths;

    /// <summary>
    /// if we reach the end of the linepath we're driving along, wait for a bit until we drive back
    /// </summary>
    public bool pauseAtEnd;

    /// <summary>
    /// Set by StopMovingAtEndOfPath or by an alwaysStop event, and cleared in NextPath, so it
    /// applies to one segment end only.
    /// </summary>
    bool stopAtEndOfCurrentPath;

    int linePathIndex;
    List<LinePath> linePaths;

    /// <summary>
    /// Object position minus the nearest point on the chosen segment at Start; TeleportToPath adds
    /// it back so the object keeps its distance from the path.
    /// </summary>
    Vector3 offsetToMultiLinePath;
    /// <summary>
    /// Indexes linePaths directly; NextPath wraps linePathIndex back into range before it is used
    /// here.
    /// </summary>
    LinePath currentStopPath => linePaths[linePathIndex];

    /// <summary>
    /// True from arrival at a segment end until NextPath or TeleportToPath clears it. While true,
    /// the target speed is zero and the end handling in Update is skipped, so the events fire once
    /// per arrival.
    /// </summary>
    bool waitingForPathToStart = false;

    void Start()
    {
        linePaths = multiLinePath.linePaths;

        // Distances are compared in XY only; on a tie the earlier segment wins. For distances 2,
        // 1, 1, index 1 is chosen.
        float closest = float.MaxValue;
        for (int i = 0; i < linePaths.Count; i++)
        {
            LinePath path = linePaths[i];

            Vector2 pos = this.transform.position;

            Vector2 closestPoint = MathVector.ClosestPointOnLineSegment(path.lowerPointWorldSpace, path.higherPointWorldSpace, pos);
            float dist = (closestPoint - pos).magnitude;
            if (dist < closest)
            {
                closest = dist;
                linePathIndex = i;
                offsetToMultiLinePath = pos - closestPoint;
            }
        }

        targetMoveSpeed = this.speed;
        
        ValidatePathEndEvents();
    }

    void Update()
    {
        if (linePaths == null || linePaths.Count == 0) return;

        if(waitingForPathToStart)
        {
            targetMoveSpeed = 0f;
        }
        else
        {
            targetMoveSpeed = speed;
        }

        // moveSpeed starts at 0, so the object accelerates over roughly timeToAccelerate seconds,
        // and it slows the same way when the target drops to zero.
        moveSpeed = Mathf.SmoothDamp(moveSpeed, targetMoveSpeed, ref moveSmoothDampVelocity, timeToAccelerate);

        Vector3 pos = transform.position;
        bool reachedEnd = currentStopPath.GetNextPosition(ref pos, moveSpeed);
        transform.position = pos;

        if (reachedEnd && !waitingForPathToStart)
        {
            waitingForPathToStart = true;

            PathEvent pathEvent = GetPathEvent(linePathIndex);
            if (pathEvent != null)
            {
                pathEvent.onPass.Invoke();
                // alwaysStop sets the same flag that StopMovingAtEndOfPath sets, so onStop and
                // onEveryStop fire below.
                if(pathEvent.alwaysStop)
                {
                    stopAtEndOfCurrentPath = true;
                }
            }

            if (stopAtEndOfCurrentPath)
            {
                if(pathEvent != null)
                {
                    pathEvent.onStop.Invoke();
                }
                onEveryStop.Invoke();
            }
            else
            {
                NextPath();
            }
        }
    }

    void NextPath()
    {
        waitingForPathToStart = false;
        stopAtEndOfCurrentPath = false;
        // Positive speed walks toward lower indices. With 3 segments: 2 -> 1 -> 0 -> -1, and the
        // block below wraps -1 to 2.
        linePathIndex = (moveSpeed >= 0f? linePathIndex - 1: linePathIndex + 1);

        // Drawn on every call but used only when an end of the list is crossed.
        float waitForSeconds = pauseAtEnd ? Random.value * maxPauseTime : 0f;
        if (linePathIndex < 0)
        {
            linePathIndex = linePaths.Count - 1;
            // Holds the object still until TeleportToPath clears the flag. If the object is
            // inactive, no coroutine starts and it stays waiting.
            waitingForPathToStart = true;
            onEndOfAllPaths.Invoke();

            if (gameObject.activeInHierarchy)
            {
                // Passes false, so the object lands on the lower point of the last segment.
                StartCoroutine(TeleportToPath(waitForSeconds, linePathIndex, false));
            }
        }
        // A separate if rather than else; after the wrap above, this test is false, so only one
        // branch runs per call.
        if (linePathIndex >= linePaths.Count)
        {
            linePathIndex = 0;
            waitingForPathToStart = true;
            onEndOfAllPaths.Invoke();

            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(TeleportToPath(waitForSeconds, linePathIndex, true));
            }
        }
    }


    public void StartMoving()
    {
        // Steps on exactly as at an ordinary segment end, including the wrap and teleport.
        NextPath();
    }

    public void StopMovingAtEndOfPath()
    {
        stopAtEndOfCurrentPath = true;
    }

    void ValidatePathEndEvents()
    {
        foreach (PathEvent pathEvent in pathEvents)
        {
            if (pathEvent.pathIndex >= linePaths.Count)
            {
                string warning = $"Path end event defined for path index {pathEvent.pathIndex} in {transform.name}" +
                    $"but there are only {linePaths.Count} path(s)!";
                Debug.LogWarning(warning);
            }
        }
    }

    PathEvent GetPathEvent(int pathIndex)
    {
        // A null or empty list means no events; FirstOrDefault returns null when no entry matches.
        if (pathEvents == null || pathEvents.Count == 0) return null;
        PathEvent pathEvent = pathEvents.FirstOrDefault(x => x.pathIndex == pathIndex);

        return pathEvent;
    }

    /// <summary>
    /// After [waitForSeconds] this thing will jump to the given linepath of the multiLinePath and navigate along it
    /// </summary>
    IEnumerator TeleportToPath(float waitForSeconds, int pathIndex, bool higherPoint)
    {
        yield return new WaitForSeconds(waitForSeconds);

        waitingForPathToStart = false;

        // pathIndex is the value NextPath has already wrapped into range.
        LinePath pathToJumpTo = linePaths[pathIndex];

        // Rebuilt from the MultiLinePath's transform position plus the stored offset; the next
        // line adds the segment's non-WorldSpace end point.
        transform.position = multiLinePath.transform.position + offsetToMultiLinePath;
        transform.position += (Vector3)(higherPoint ? pathToJumpTo.higherPoint : pathToJumpTo.lowerPoint);
    }



    private void OnDrawGizmosSelected()
    {
        if (multiLinePath == null || multiLinePath.linePaths == null) return;
        foreach (var linepath in multiLinePath.linePaths)
        {
            Gizmos.DrawLine(linepath.lowerPointWorldSpace, linepath.higherPointWorldSpace);
            Gizmos.DrawWireSphere(linepath.higherPointWorldSpace, 0.2f);
        }
    }
}
