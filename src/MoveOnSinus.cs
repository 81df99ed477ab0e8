/*
 * Bobs an object along a fixed direction on a sine wave, with currentValue as the phase of the
 * current cycle in [0,1). Start moves the object once to its starting phase, and Update then adds
 * only the change in sine offset between the last frame and this one, so movement from other
 * sources is kept. With flipSpriteOnEnds, the sprite is mirrored from the start state while the
 * phase is between 0.25 and 0.75, where the sine falls from its peak to its trough.
 */
using UnityEngine;
using UnityEngine.Serialization;
using MiniatureTools;

public class MoveOnSinus : ValueBehaviour {

	[Range(0, 360)]
	public float angle;
	[Range(0, 1)]
	public float startOffset;

	public float height = 0.03f;
	[FormerlySerializedAs("speed")]
	public float loopTime = 2f;
	public bool addRandomOffset = true;
	public bool flipSpriteOnEnds = false;
	private float speedMultiplier = 1;

	private SpriteRenderer sr;
	private bool flippedOnStart = false;

	private Vector3 up;
	private Vector3 down;
	private Vector3 dir;

	void Start () {
		currentValue += startOffset;
		// dir covers half the height, so the full swing equals height; e.g. 0.03 gives ±0.015.
		dir = (angle).ToVector3() * height/2f;

		// A random offset overrides the phase set from startOffset, and loopTime varies by up to
		// ±20%.
		if(addRandomOffset) {
			currentValue = Random.value;
			loopTime *= Random.Range(0.8f, 1.2f);
		}

		// Moves to the starting phase's position once, since Update only adds per-frame
		// differences.
		transform.Translate(dir * Mathf.Sin(currentValue * Mathf.PI * 2f), Space.World);

		if (flipSpriteOnEnds) {
			sr = GetComponent<SpriteRenderer>();
			flippedOnStart = sr.flipX;
		}
	}

	void Update () {
		// A zero multiplier freezes both the phase and the position.
		if (speedMultiplier == 0) {
			return;
		}
		
		float sinus1 = currentValue;
		// The phase advances by 1/loopTime per second, so loopTime 2 takes two seconds per cycle.
		currentValue += Time.deltaTime * (1 / loopTime) * speedMultiplier;
		if(currentValue > 1) {
			// Wrapping keeps the phase in range; because sine is periodic, the per-frame
			// difference stays correct across the wrap.
			currentValue -= 1;
		}
		if (flipSpriteOnEnds) {
			if(currentValue > 0.25f && currentValue < 0.75f && sr.flipX==flippedOnStart) {
				sr.flipX = !flippedOnStart;
			}
			else if (currentValue<0.25f || currentValue>0.75f) {
				if(sr.flipX != flippedOnStart) {
					sr.flipX = flippedOnStart;
				}
			}
		}

		float sinus0 = sinus1 * Mathf.PI * 2f;
		sinus1 = currentValue * Mathf.PI * 2f;
		
		var offset1 = dir * Mathf.Sin(sinus0);
		var offset2 = dir * Mathf.Sin(sinus1);
		
		var diff = offset2 - offset1;
		
		transform.position += diff;
	
	}

	/// <summary>
	/// The multiplier is clamped to [0,1]; the inverted form below stops the motion at 1 and runs
	/// at full speed at 0.
	/// </summary>
	public void SetSpeedMultiplier(float mult) {
		speedMultiplier = Mathf.Clamp01(mult);
	}

	public void SetSpeedMultiplierInverted(float mult) {
		speedMultiplier = 1 - Mathf.Clamp01(mult);
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position + angle.ToVector3() * (height / 2f), transform.position - angle.ToVector3() * (height / 2f));
	}
}
