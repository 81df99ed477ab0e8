using UnityEngine;

/// <summary>
/// A straight path between two points local to this transform, along which walkers and vehicles
/// move. A positive speed heads from the lower point toward the higher point.
/// </summary>
public class LinePath : MonoBehaviour
{
    public Vector2 lowerPoint = new Vector2(-1f, 0f);
    public Vector2 higherPoint = new Vector2(1f, 0f);

    /// <summary>
    /// Scales every speed handed to GetNextPosition; 1 unless set.
    /// </summary>
    private float speedMultiplier = 1f;

    public Vector2 lowerPointWorldSpace
    {
        get { return transform.TransformPoint(lowerPoint); }
    }

    public Vector2 higherPointWorldSpace
    {
        get { return transform.TransformPoint(higherPoint); }
    }

    /// <summary>
    /// The world vector from the lower to the higher point: the jump of one whole path.
    /// </summary>
    public Vector3 lowerToHigher
    {
        get { return higherPointWorldSpace - lowerPointWorldSpace; }
    }

    /// <summary>
    /// True when the path runs more sideways than up or down (a 45 degree path counts as horizontal).
    /// </summary>
    public bool isHorizontal
    {
        get
        {
            Vector3 d = lowerToHigher;
            return Mathf.Abs(d.x) >= Mathf.Abs(d.y);
        }
    }

    public void SetSpeedMultiplier(float multiplier)
    {
        speedMultiplier = multiplier;
    }

    public void ResetSpeedMultiplier()
    {
        speedMultiplier = 1f;
    }

    /// <summary>
    /// Moves position parallel to the path by speed * multiplier * Time.deltaTime (its sideways
    /// distance to the line and its z stay). Returns true when this step passed the end it heads
    /// for; the step then stops at that end, or where the position stands when it is already past it.
    /// </summary>
    public bool GetNextPosition(ref Vector3 position, float speed)
    {
        float step = speed * speedMultiplier * Time.deltaTime;
        Vector2 lower = lowerPointWorldSpace;
        Vector2 path = higherPointWorldSpace - lower;
        float length = path.magnitude;
        if (length <= 0f)
        {
            // A path without length has its ends everywhere.
            return step != 0f;
        }

        Vector2 dir = path.normalized;
        Vector2 fromLower = (Vector2)position - lower;
        float along = fromLower.x * dir.x + fromLower.y * dir.y + step;

        bool passedEnd = false;
        if (step > 0f && along > length)
        {
            step = Mathf.Max(0f, step - (along - length));
            passedEnd = true;
        }
        else if (step < 0f && along < 0f)
        {
            step = Mathf.Min(0f, step - along);
            passedEnd = true;
        }

        position += (Vector3)(dir * step);
        return passedEnd;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(lowerPointWorldSpace, higherPointWorldSpace);
        Gizmos.DrawWireSphere(higherPointWorldSpace, 0.1f);
    }
}
