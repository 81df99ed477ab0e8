/*
 * Moves the object along the segment from point0Red to point1Green relative to where it was
 * placed, keeping its position as a 0 to 1 value. Awake projects the object's local origin onto
 * that line, so the slider starts at the value matching its placement. ChangeValue stores a
 * direction that Update applies once, or lets decay over several frames when inertia is on. Each
 * position change raises onValueSet.
 */
using UnityEngine;
using MiniatureTools;

public class SlideManual : ValueBehaviour {

	public Vector2 point0Red;
	public Vector2 point1Green;
	public float maxSpeed = 0.5f;
	public bool inertia = true;
	public bool invertedValue = false;
	private float direction = 0;
	private bool shouldUpdateValue;

	private Vector3 startLocalPosition = Vector3.zero;
	private Vector3 offsetToLine = Vector3.zero;
	public SendValueEvent onValueSet;

	private void Awake() {
		if (point0Red == point1Green) {
			Debug.LogWarning("Both points on this slider are on the same position! That can't be right...", gameObject);
		}
		// The projection of the origin is subtracted again in SetSliderValue, so the placed
		// position corresponds to the value computed here.
		offsetToLine = (Vector3)MathVector.ClosestPointOnLine(point1Green, point0Red, Vector2.zero);
		// The value is distance along the line as a fraction; e.g. points (0,0) and (2,0) with a
		// projection at (0.5,0) give 0.25.
		currentValue = ((Vector2)offsetToLine - point0Red).magnitude / (point1Green - point0Red).magnitude;
		if (invertedValue) {
			currentValue = 1 - currentValue;
		}
		startLocalPosition = transform.localPosition;
	}
	
	void Update () {
		if(shouldUpdateValue || (inertia && direction != 0)) {
			// Each frame moves by maxSpeed times direction per second, clamped to the 0 to 1
			// range.
			SetSliderValue(Mathf.Clamp01(currentValue + maxSpeed * direction * Time.deltaTime));
			if (inertia) {
				// Decays by 10% per frame and snaps to zero below 0.01; a direction of 1 stops
				// after about 44 frames.
				direction *= 0.9f;
				if (Mathf.Abs(direction) < 0.01f) {
					direction = 0;
				}
			}
			shouldUpdateValue = false;
		}
	}

	public void SetSliderValue(float val) {
		currentValue = val;
		// currentValue keeps the value as given, while the position and the event use the inverted
		// value when invertedValue is set.
		val = invertedValue ? 1 - val : val;
		transform.localPosition = startLocalPosition - offsetToLine + Vector3.Lerp(point0Red, point1Green, val);
		onValueSet.Invoke(val);
	}

	public void ChangeValue(float direction) {
		shouldUpdateValue = true;
		this.direction = direction;
	}
}
