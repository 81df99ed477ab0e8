/*
 * Moves an object in a direction at a set speed until it has travelled travelDistance, then moves
 * it back by the distance covered and starts again. The restart happens either at once or after a
 * random pause within timeAfterLoop. currentValue reports progress through the current run, and
 * onEnd and onStart fire around each reset. With randomOffsetOnStart, the first run waits for a
 * random delay; otherwise it begins from distance zero on the first frame.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Serialization;
using MiniatureTools;

public class MovementLoop : ValueBehaviour {

	[Range(0, 360)]
	public float direction = 0;
	[FormerlySerializedAs("dieDistance")]
	public float travelDistance = 1;
	[MinMax(0, 30)]
	public Vector2 timeAfterLoop = Vector2.zero;
	public float speed = 0.5f;
	private float speedMultiplier = 1;
	public UnityEvent onStart = new UnityEvent();
	public UnityEvent onEnd = new UnityEvent();
	public bool randomOffsetOnStart;

	private float currentDistance;

	void Start () {
		if (randomOffsetOnStart) {
			// Putting the distance past the end keeps Update idle until WaitAndStart resets it.
			currentDistance = travelDistance + 0.1f;
			StartCoroutine(WaitAndStart());
		}
	}

	void Update () {
		if (currentDistance >= travelDistance || speed == 0 || speedMultiplier == 0) {
			return;
		}

		var delta = Time.deltaTime * speed * speedMultiplier;
		currentDistance += delta;
		currentValue = currentDistance / travelDistance;
		// Translate works in local space by default, so the direction turns with the object, as
		// the gizmo draws it.
		transform.Translate(delta * direction.ToVector3());

		if (currentDistance >= travelDistance) {
			onEnd.Invoke();

			// Only an upper bound of zero skips the pause, and then the reset happens in the same
			// frame.
			if (timeAfterLoop.y == 0) {
				BackToStart();
			}
			else {
				// During the wait, currentDistance stays at or past travelDistance, so Update does
				// nothing.
				StartCoroutine(WaitAndRepeat());
			}
		}
	}

	private IEnumerator WaitAndStart() {
		// Picks linearly between x and y; e.g. (1,3) with Random.value 0.5 waits 2 seconds.
		var waitTime = timeAfterLoop.x + (timeAfterLoop.y - timeAfterLoop.x)*Random.value;
		yield return new WaitForSeconds(waitTime);
		currentDistance = 0;
		currentValue = 0;
		onStart.Invoke();
	}

	private IEnumerator WaitAndRepeat() {
		var waitTime = timeAfterLoop.x + (timeAfterLoop.y - timeAfterLoop.x)*Random.value;
		yield return new WaitForSeconds(waitTime);
		BackToStart();
	}

	private void BackToStart() {
		// Undoes the whole run, including any overshoot past travelDistance in the last frame.
		transform.Translate(-currentDistance * direction.ToVector3());
		currentDistance = 0;
		currentValue = 0;
		onStart.Invoke();
	}

	public void SetSpeedMultiplier(float m) {
		speedMultiplier = m;
	}

	public void SelfDestruct() {
		Destroy(this.gameObject);
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position + transform.TransformDirection(direction.ToVector3()) * travelDistance);
	}
}
