/*
 * Draws a cursor texture on a UI RawImage, hides the system cursor and exposes static setters that
 * do nothing before an instance has awoken.
 */
using UnityEngine;
using UnityEngine.UI;

public class TvOSCursor : MonoBehaviour {

	public static TvOSCursor instance;

	private RectTransform rect;
	private RawImage cursorRenderer;

	void Awake () {

		instance = this;

		rect = GetComponent<RectTransform>();
		cursorRenderer = GetComponent<RawImage>();

		if (CustomCursor.instance) {
			SetCursor(CustomCursor.instance.cursors[0]);
		}

	}

	void Start () {
		Cursor.visible = false;
	}

	public static void SetCursorVisible (bool visible) {
		if (!instance) return;
		instance.cursorRenderer.enabled = visible;
	}

	public static void SetCursor (CustomCursor.CursorState state) {

		if (!instance) return;

		instance.cursorRenderer.texture = state.cursor;
		// Turns the pixel hotspot into a normalized pivot, flipping y. Example: hotspot (8, 4) on
		// a 32×32 texture gives pivot (0.25, 0.875).
		instance.rect.pivot = new Vector2(state.hotspot.x / state.cursor.width, 1f - (state.hotspot.y / state.cursor.height));
		instance.rect.anchoredPosition = Vector3.zero;

	}

}
