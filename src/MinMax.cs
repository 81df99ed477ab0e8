using UnityEngine;

/// <summary>
/// Inspector hint: a Vector2 field edited as a range (x the minimum, y the maximum) between min and max.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class MinMax : PropertyAttribute
{
    public readonly float min;
    public readonly float max;

    public MinMax(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
