/*
 * Rotates an object about z in one of three ways: a continuous spin, a sine swing, or an angle set
 * from outside. With automatic on and sineAngle zero, it spins one full turn per loopTime. With a
 * nonzero sineAngle, it swings around a centre angle and reports the phase in currentValue.
 * SetRotation maps an external value onto the swing range instead. The swing and set angles are
 * applied on top of the local rotation captured in Awake.
 */
using UnityEngine;
using MiniatureTools;

public class Rotator : ValueBehaviour {

	public bool automatic = true;
	[HideWhenFalse("automatic")]
	public bool clockwise = true;
	[HideWhenFalse("automatic")]
	public float loopTime = 1f;
	[HideWhenFalse("automatic")]
	public bool randomOffsetLoopTime = false;
	private float speed = 1;

	[Range(0, 360)]
	public float spriteAngle;
	[Range(0, 360)]
	public float sineAngle;
	[Range(0, 360)]
	public float baseAngle;
	private float rotationT;
	[HideWhenFalse("automatic")]
	public bool offsetByPi;

	private Quaternion originalRotation;
	
	void Awake () {
		originalRotation = transform.localRotation;
	}

	void Start () {
		if(randomOffsetLoopTime) {
			loopTime *= Random.Range(0.7f, 1.3f);
		}
		if(offsetByPi) {
			// Adding pi starts the swing half a cycle ahead, mirroring an instance without the
			// offset.
			rotationT += Mathf.PI;
		}
	}

	void Update () {
		// The loopTime check guards the division below against zero and negative values.
		if(automatic && loopTime>0) {
			if(sineAngle == 0) {
				// Turns 360/loopTime degrees per second times speed, negative when clockwise; e.g.
				// loopTime 2 clockwise gives -180 degrees per second.
				transform.Rotate(Vector3.forward, ((clockwise?-1:1) * (1/loopTime) * 360) * (Time.deltaTime) * speed);
			}
			else {
				// The phase advances 2π per loopTime and wraps after one full cycle.
				rotationT += Time.deltaTime * (1 / loopTime) * Mathf.PI * 2 * speed;
				if(rotationT > Mathf.PI * 2) {
					rotationT -= Mathf.PI * 2;
				}
				// As rotationT runs from 0 to 2π, currentValue runs from 0 to 4.
				currentValue = (rotationT / Mathf.PI) * 2;

				// The centre is baseAngle minus spriteAngle, negated for clockwise, and the swing
				// is half of sineAngle each way; e.g. base 90, sprite 0 and sine 60,
				// counter-clockwise, swings from 60 to 120 degrees.
				float rotation = (baseAngle - spriteAngle) * (clockwise?-1:1) + sineAngle * (Mathf.Sin(rotationT) / 2f);
				transform.localRotation = originalRotation * Quaternion.AngleAxis(rotation, Vector3.forward);
			}
		}
	}

	public void SetAutomatic(bool a) {
		automatic = a;
	}

	public void ToggleAutomatic() {
		automatic = !automatic;
	}

	public void SetLoopTime(float val) {
		loopTime = val;
	}

	public void SetSpeed(float val) {
		speed = val;
	}

	public void SetSineAngle(float val) {
		sineAngle = val;
	}

	public void SetRotationInverse(float val) {
		SetRotation(1 - val);
	}

	public void SetRotation(float val) {
		currentValue = val;
		// Maps 0 to 1 onto -baseAngle ± sineAngle/2, so 0.5 gives -baseAngle; spriteAngle and
		// clockwise play no part here.
		transform.localRotation = originalRotation * Quaternion.AngleAxis(-baseAngle + (currentValue-0.5f) * sineAngle, Vector3.forward);
	}

	void OnDrawGizmosSelected() {
		if (automatic && sineAngle == 0) {
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere(transform.position, 0.2f);
		}
		else {
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(transform.position, transform.position + (spriteAngle.ToVector3() * 0.5f));
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, transform.position + (baseAngle.ToVector3() * 0.5f));
			Gizmos.color = Color.cyan;
			Gizmos.DrawLine(transform.position, transform.position + (baseAngle + (sineAngle * 0.5f)).ToVector3() * 0.35f);
			Gizmos.DrawLine(transform.position, transform.position + (baseAngle - (sineAngle * 0.5f)).ToVector3() * 0.35f);
		}
	}
}
