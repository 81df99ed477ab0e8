/// <summary>
/// Inspector hint: the method gets a button in the inspector that calls it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class InspectorButton : System.Attribute
{
}
