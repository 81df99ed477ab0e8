using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// The game's input: the first pointer of mouse or touch, read once a frame. The state is refreshed
/// on the first read of a frame (and by Update when nobody reads), so it is the same for every
/// script whatever their order. Inp.ut creates the object when the scene has none.
/// </summary>
public class Inp : MonoBehaviour
{
	/// <summary>
	/// A press is a quick tap when released within this time, having moved less than quickTapInches.
	/// </summary>
	const float quickTapTime = 0.4f;
	const float quickTapInches = 0.2f;
	const int historyLength = 10;
	const int mouseId = -1;

	static Inp instance;

	public static Inp ut
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("Inp");
				instance = go.AddComponent<Inp>();
				DontDestroyOnLoad(go);
			}
			instance.Refresh();
			return instance;
		}
	}

	// first pointer: pressed this frame, released this frame, pressed or held or released this frame
	[System.NonSerialized] public bool firstDown;
	[System.NonSerialized] public bool firstUp;
	[System.NonSerialized] public bool any;
	[System.NonSerialized] public Vector2 firstPosition;
	[System.NonSerialized] public bool firstQuickTap;
	/// <summary>
	/// True while the first pointer can no longer end as a quick tap (moved too far or held too long).
	/// </summary>
	[System.NonSerialized] public bool firstIsPastQuickTap;
	[System.NonSerialized] public bool isOverUI;
	[System.NonSerialized] public bool touchEnabled;

	int lastFrame = -1;
	bool tracking;
	int firstId;
	float downTime;
	Vector2 downPosition;
	bool touchSeen;
	Dictionary<int, List<Vector2>> history = new Dictionary<int, List<Vector2>>();
	List<int> present = new List<int>();

	public bool mouseEnabled
	{
		get { return !Application.isMobilePlatform; }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
	}

	void Update()
	{
		Refresh();
	}

	void Refresh()
	{
		if (lastFrame == Time.frameCount)
		{
			return;
		}
		lastFrame = Time.frameCount;

		firstDown = firstUp = firstQuickTap = false;
		present.Clear();

		bool found = false;
		Touch first = new Touch();
		Touch began = new Touch();
		bool hasBegan = false;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			touchSeen = true;
			Record(t.fingerId, t.position);
			if (tracking && t.fingerId == firstId)
			{
				found = true;
				first = t;
			}
			if (!hasBegan && t.phase == TouchPhase.Began)
			{
				hasBegan = true;
				began = t;
			}
		}
		Forget();
		touchEnabled = touchSeen || Application.isMobilePlatform;

		if (tracking && firstId != mouseId)
		{
			// A finger that vanished without an Ended phase counts as released where it was last seen.
			if (!found || first.phase == TouchPhase.Ended || first.phase == TouchPhase.Canceled)
			{
				Release(found ? first.position : firstPosition);
			}
			else
			{
				Move(first.position);
			}
		}
		else if (tracking)
		{
			if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
			{
				Release(Input.mousePosition);
			}
			else
			{
				Move(Input.mousePosition);
			}
		}
		else if (hasBegan)
		{
			Press(began.fingerId, began.position);
		}
		else if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
		{
			Press(mouseId, Input.mousePosition);
		}

		any = tracking || firstUp;
		// A finger gone without an Ended phase can't be looked up, so it keeps last frame's answer.
		if (!(firstUp && firstId != mouseId && !found))
		{
			isOverUI = any && EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(firstId);
		}
	}

	void Press(int id, Vector2 position)
	{
		tracking = true;
		firstDown = true;
		firstId = id;
		downTime = Time.time;
		downPosition = firstPosition = position;
		firstIsPastQuickTap = false;
	}

	void Move(Vector2 position)
	{
		firstPosition = position;
		// Once past, a press stays past even if the pointer comes back.
		if (!firstIsPastQuickTap)
		{
			firstIsPastQuickTap = Time.time - downTime > quickTapTime || (position - downPosition).magnitude > QuickTapPixels();
		}
	}

	void Release(Vector2 position)
	{
		Move(position);
		tracking = false;
		firstUp = true;
		firstQuickTap = !firstIsPastQuickTap;
	}

	static float QuickTapPixels()
	{
		float dpi = Screen.dpi;
		// Unusable dpi readings fall back to 200, as the camera limits do.
		if (dpi < 25 || dpi > 1000)
		{
			dpi = 200f;
		}
		return quickTapInches * dpi;
	}

	void Record(int id, Vector2 position)
	{
		List<Vector2> positions;
		if (!history.TryGetValue(id, out positions))
		{
			positions = new List<Vector2>();
			history[id] = positions;
		}
		positions.Insert(0, position);
		if (positions.Count > historyLength)
		{
			positions.RemoveAt(historyLength);
		}
		present.Add(id);
	}

	void Forget()
	{
		List<int> gone = null;
		foreach (int id in history.Keys)
		{
			if (!present.Contains(id))
			{
				if (gone == null) gone = new List<int>();
				gone.Add(id);
			}
		}
		if (gone != null)
		{
			foreach (int id in gone) history.Remove(id);
		}
	}

	/// <summary>
	/// This frame's screen position of a finger; zero when it is not down.
	/// </summary>
	public Vector2 Position(int finger)
	{
		return PreviousPosition(finger, 0);
	}

	/// <summary>
	/// The finger's position framesBack frames ago; a finger down for fewer frames gives its first position.
	/// </summary>
	public Vector2 PreviousPosition(int finger, int framesBack)
	{
		List<Vector2> positions;
		if (!history.TryGetValue(finger, out positions) || positions.Count == 0)
		{
			return Vector2.zero;
		}
		return positions[Mathf.Clamp(framesBack, 0, positions.Count - 1)];
	}

	/// <summary>
	/// The world point under a screen point, on the z = 0 plane the main camera looks at.
	/// </summary>
	public Vector3 To2DWorld(Vector2 screenPoint)
	{
		Camera cam = Camera.main;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, -cam.transform.position.z));
		world.z = 0f;
		return world;
	}
}
