/*
 * Hands a stored next selector and path to the current selector when SetNextSelector is called, so
 * an event can trigger the switch.
 */
using UnityEngine;

public class LinePathSelectorHelper : ValueBehaviour {

	public LinePathSelector currentSelector;
	public LinePathSelector nextSelector;
	public LinePath nextPath;

	public void SetNextSelector() {
		currentSelector.SetNextSelector(nextSelector, nextPath);
	}
}
