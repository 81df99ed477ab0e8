/*
 * Places the object on the segment between two points given relative to its starting position,
 * using a normalized value that is also stored as currentValue.
 */
using UnityEngine;

public class MoveAtoB : ValueBehaviour {

	private Vector2 a = new Vector2(0, 0);
	public Vector2 b = new Vector2(0, 0.5f);

	private Vector2 _aWorldSpace;
	private Vector2 _bWorldSpace;

	/// <summary>
	/// While playing, returns the endpoint fixed in Awake; in the editor it follows the live
	/// transform, so the path moves with the object.
	/// </summary>
	public Vector2 aWorldSpace {
		get {
			if (Application.isPlaying) {
				return _aWorldSpace;
			}
			else {
				return a + (Vector2)transform.position;
			}
		}
	}
	public Vector2 bWorldSpace {
		get {
			if (Application.isPlaying) {
				return _bWorldSpace;
			}
			else {
				return b + (Vector2)transform.position;
			}
		}
	}

	void Awake() {
		_aWorldSpace = a + (Vector2)transform.position;
		_bWorldSpace = b + (Vector2)transform.position;
	}

	void Start () {
		transform.position = aWorldSpace;
	}

	public void SetNormalizedPosition(float nPos) {
		// Negative input is mirrored, so -0.3 places the object as 0.3 does; Vector3.Lerp clamps
		// the position to the segment, while currentValue keeps the magnitude given.
		nPos = Mathf.Abs(nPos);
		transform.position = Vector3.Lerp(aWorldSpace, bWorldSpace, nPos);
		currentValue = nPos;
	}
}
