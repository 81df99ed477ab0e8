using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a found target: its preview in the targets list turns found, and a circle pops up over the
/// target on the canvas, follows it and shrinks away after showDuration seconds.
/// </summary>
public class FoundFeedback : MonoBehaviour
{
	/// <summary>
	/// The last FoundFeedback to run Awake is the one used; without one only the preview changes.
	/// </summary>
	public static FoundFeedback instance;

	public GameObject foundCirclePrefab;
	public RectTransform canvasRect;
	const float showDuration = 1.5f;
	const float popDuration = 0.25f;

	void Awake()
	{
		instance = this;
	}

	public static void Show(Findable findable)
	{
		if (findable.interfacePreview)
		{
			findable.interfacePreview.SetFound(true);
		}
		if (!instance || !instance.foundCirclePrefab)
		{
			return;
		}
		GameObject go = Instantiate(instance.foundCirclePrefab);
		go.transform.SetParent(instance.transform, false);
		instance.StartCoroutine(instance.ShowCircle(findable, go.GetComponent<RectTransform>()));
	}

	IEnumerator ShowCircle(Findable findable, RectTransform circle)
	{
		Vector3 worldPoint = findable.transform.TransformPoint(findable.localCenter);
		// As for the credits circle: an eighth of the reference width at orthographic size 4,
		// smaller as the camera zooms out.
		float diameter = CanvasHelper.GetReferenceResolution().x / 8f;
		float time = 0f;
		while (time < showDuration && circle)
		{
			// A target that is gone or hidden keeps the circle at its last seen point.
			if (findable && findable.gameObject.activeInHierarchy)
			{
				worldPoint = findable.transform.TransformPoint(findable.localCenter);
			}
			Camera cam = Camera.main;
			Vector3 viewPoint = cam.WorldToViewportPoint(worldPoint);
			circle.anchoredPosition = new Vector2(canvasRect.sizeDelta.x * (viewPoint.x - 0.5f), canvasRect.sizeDelta.y * (viewPoint.y - 0.5f));

			float ratio = 4f / cam.orthographicSize / Mathf.Max(cam.aspect, 1f);
			circle.sizeDelta = Vector2.one * ratio * diameter;

			float pop = Mathf.Min(time, showDuration - time) / popDuration;
			circle.localScale = Vector3.one * Mathf.SmoothStep(0f, 1f, pop);

			time += Time.deltaTime;
			yield return null;
		}
		if (circle)
		{
			Destroy(circle.gameObject);
		}
	}
}
