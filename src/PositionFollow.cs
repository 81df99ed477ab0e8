/*
 * Ties this object's position to another transform with an offset, either following a target or
 * dragging a follower along, on every LateUpdate until Detach clears both links.
 */
using UnityEngine;

public class PositionFollow : MonoBehaviour {

	public bool maintainOffset = false;
	public Transform meFollowObject;
	public Transform objectToFollowMe;

	private Vector3 offset = Vector3.zero;

	private void Awake () {
		if (maintainOffset) {
			SetOffsetToCurrent();
		}
	}

	/// <summary>
	/// The offset is target minus self when following and self minus follower when leading, and
	/// LateUpdate subtracts it in both cases, so the current spacing is kept.
	/// </summary>
	public void SetOffsetToCurrent() {
		if (meFollowObject) {
			offset = meFollowObject.position - transform.position;
		}
		else {
			offset = transform.position - objectToFollowMe.position;
		}
	}

	/// <summary>
	/// Runs after Update, so the link uses positions that have already moved this frame.
	/// </summary>
	void LateUpdate () {
		if(meFollowObject != null) {
			transform.position = meFollowObject.position - offset;
		}

		if(objectToFollowMe != null) {
			objectToFollowMe.position = transform.position - offset;
		}
	}

	public void Detach() {
		meFollowObject = null;
		objectToFollowMe = null;
	}
}
