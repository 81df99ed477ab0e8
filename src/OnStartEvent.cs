/*
 * Raises a configurable event once, from the component's Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnStartEvent : MonoBehaviour {
	public UnityEvent onStart;

	private void Start() {
		onStart.Invoke();
	}
}
