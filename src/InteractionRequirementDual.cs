/*
 * Adds a second range. The value passes if it lies in either range, or, when valueMustBeInside is
 * false, only if it is outside both. Bounds count as outside, so 0.7 passes against 0.7–1.
 */
using UnityEngine;

public class InteractionRequirementDual : InteractionRequirement
{
	[MinMax(-1f, 1f)]
	public Vector2 triggerRange2 = new Vector2(-1, -0.7f);
	public bool valueMustBeInside = true;

	public override bool IsInRange (float val)
	{
		if(valueMustBeInside)
		{
			return val>=triggerRange.x && val<=triggerRange.y || val>=triggerRange2.x && val<=triggerRange2.y;
		}else{
			return (val<=triggerRange.x || val>=triggerRange.y) && (val<=triggerRange2.x || val>=triggerRange2.y);
		}
	}

	[InspectorButton]
	void DebugValues ( )
	{
		float val = valueBehaviour.GetCurrentValue();
		Debug.Log("Value for "+valueBehaviour.gameObject.name+": "+val);
	}
}
