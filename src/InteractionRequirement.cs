/*
 * Gates the TriggerBehaviours on its GameObject: Start adds itself to each one's requirements.
 * IsMet passes when the linked value lies inside triggerRange, bounds included, or when no value
 * source is set.
 */
using UnityEngine;

public class InteractionRequirement : MonoBehaviour
{
	public ValueBehaviour valueBehaviour;
	[MinMax(-1f, 1f)]
	public Vector2 triggerRange = new Vector2(0.7f, 1f);

	void Start ()
	{
		if(valueBehaviour==null){
			Debug.LogWarning("Missing valuebehaviour for InteractionRequirement - "+name, this);
		}
		TriggerBehaviour[] triggers = gameObject.GetComponents<TriggerBehaviour>();
		foreach(TriggerBehaviour trigger in triggers){
			// Only triggers already on the object at Start get this requirement.
			trigger.requirements.Add(this);
		}
	}

	[InspectorButton]
	void DebugValues ( )
	{
		float value = valueBehaviour.GetCurrentValue();
		Debug.Log("Value for "+valueBehaviour.gameObject.name+": "+value);
	}

	public bool IsMet ( )
	{
		if(valueBehaviour==null){
			return true;
		}
		return IsInRange(valueBehaviour.GetCurrentValue());
	}

	public virtual bool IsInRange (float val)
	{
		return val>=triggerRange.x && val<=triggerRange.y;
	}

	public void Remove ( )
	{
		Destroy(this);
	}
}
