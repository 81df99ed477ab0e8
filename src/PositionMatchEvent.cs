/*
 * Checks listed transforms against their target 2D positions about every eleventh frame. It fires
 * one event for each arrival and another once none are left, then disables itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class PositionMatchEvent : ValueBehaviour {
	public UnityEvent onEachPositionMatch;
	[FormerlySerializedAs("onPositionMatch")]
	public UnityEvent onAllPositionsMatch;

	public List<Positions> transforms = new List<Positions>();

	private int frameCounter;

	private void Start () {
		// Random.Range with ints gives a 0 to 9 head start, which staggers the checks of different
		// instances.
		frameCounter += Random.Range(0, 10);
	}

	void Update () {
		// The counter counts 0 to 9 before a check and resets after it, so checks come once every
		// 11 frames.
		if(frameCounter < 10) {
			frameCounter++;
			return;
		}

		frameCounter = 0;

		// Iterating backwards keeps RemoveAt from skipping the entry that follows a removed one.
		for(int i= transforms.Count-1; i >= 0; i--) {
			// An entry counts as arrived within 0.1 units; only x and y are compared.
			if(Vector2.Distance(transforms[i].transform.position, transforms[i].matchPosition) < 0.1f) {
				transforms.RemoveAt(i);
				onEachPositionMatch.Invoke();
			}
		}
		// A list that is empty from the start fires at the first check.
		if(transforms.Count == 0) {
			onAllPositionsMatch.Invoke();
			this.enabled = false;
		}
	}

	[System.Serializable]
	public class Positions {
		public Transform transform;
		public Vector2 matchPosition;
	}
}
