using UnityEngine;

/// <summary>
/// The game's cursor: cursors[0], applied on Awake. On tvOS the cursor is drawn by TvOSCursor.
/// </summary>
public class CustomCursor : MonoBehaviour
{
	[System.Serializable]
	public class CursorState
	{
		public Texture2D cursor;
		public Vector2 hotspot;
	}

	public static CustomCursor instance;

	public CursorState[] cursors = new CursorState[0];

	void Awake()
	{
		instance = this;
		if (cursors.Length > 0)
		{
			Apply(cursors[0]);
		}
	}

	static void Apply(CursorState state)
	{
		if (Application.platform == RuntimePlatform.tvOS)
		{
			TvOSCursor.SetCursor(state);
		}
		else
		{
			Cursor.SetCursor(state.cursor, state.hotspot, CursorMode.Auto);
		}
	}

	public static void SetCursorVisible(bool visible)
	{
		if (Application.platform == RuntimePlatform.tvOS)
		{
			TvOSCursor.SetCursorVisible(visible);
		}
		else
		{
			Cursor.visible = visible;
		}
	}
}
