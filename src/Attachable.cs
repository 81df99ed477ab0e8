/*
 * Base component whose Attach hook does nothing unless a subclass overrides it.
 */
using UnityEngine;
using MiniatureTools;

public class Attachable : ValueBehaviour {

	virtual public void Attach (Transform obj) {

	}

}
