using UnityEngine;

/// <summary>
/// Inspector hint: the field is hidden while the named bool field is false.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class HideWhenFalse : PropertyAttribute
{
    public readonly string hideBoolean;

    public HideWhenFalse(string booleanName)
    {
        hideBoolean = booleanName;
    }
}
