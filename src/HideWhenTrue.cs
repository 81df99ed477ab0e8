using UnityEngine;

/// <summary>
/// Inspector hint: the field is hidden while the named bool field is true.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class HideWhenTrue : PropertyAttribute
{
    public readonly string hideBoolean;

    public HideWhenTrue(string booleanName)
    {
        hideBoolean = booleanName;
    }
}
