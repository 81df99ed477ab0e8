/*
 * Slides a UI RectTransform between two anchored positions using a normalized value from 0 to 1.
 * Awake chooses the two end points, either from the inspector vectors or, when
 * animateRelativeToFullscreen is set, from the panel's own size plus a margin, and then snaps the
 * panel to the zero point. AnimateIn or AnimateOut set the direction and let Update advance the
 * value by deltaTime divided by animationDuration. Every step goes through Set, which eases the
 * value with curveIn or curveOut. When the value reaches 1 or 0, Set clamps it, fires
 * onPositionAtOne or onPositionAtZero, and stops the animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class AnimatableInterfacePanel : MonoBehaviour
{
	/// <summary>
	/// Normalized progress. Set clamps it only at the end that the current direction is heading
	/// toward.
	/// </summary>
	private float animatablePosition;
	public float currentAnimatablePosition
	{
		get { return this.animatablePosition; }
	}

	public bool animateRelativeToFullscreen = false;
	[HideWhenFalse("animateRelativeToFullscreen")]
	public Position fullscreenPositionAtZero;
	[HideWhenFalse("animateRelativeToFullscreen")]
	public Position fullscreenPositionAtOne = Position.Down;
	[HideWhenFalse("animateRelativeToFullscreen")]
	public float fullscreenMargin;

	[HideWhenTrue("animateRelativeToFullscreen")]
	public Vector2 positionAtZero = new Vector2(0, 0);
	[HideWhenTrue("animateRelativeToFullscreen")]
	public Vector2 positionAtOne = new Vector2(0, 0);

	private RectTransform rectTransform;

	public enum Position
	{
		Center,
		Left,
		Right,
		Up,
		Down
	};

	public AnimationCurve curveIn = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public AnimationCurve curveOut = AnimationCurve.EaseInOut(0, 0, 1, 1);

	public float animationDuration = 0.75f;

	public UnityEvent onStartAnimatingToZero, onStartAnimatingToOne, onPositionAtZero, onPositionAtOne;

	public bool isAtOne
	{
		// Exact equality works here because Set writes exactly 1f when an inward move finishes.
		get { return this.animatablePosition == 1f; }
	}

	public bool animateIn = true;

	public bool isAnimating = false;

	void Awake()
	{
		this.rectTransform = this.GetComponent<RectTransform>();

		// Fullscreen end points are computed once, here, from the rect's current size.
		// GetComponent must run first because GetPosition reads rectTransform.
		if (this.animateRelativeToFullscreen)
		{
			this.positionAtZero = GetPosition(this.fullscreenPositionAtZero);
			this.positionAtOne = GetPosition(this.fullscreenPositionAtOne);
		}

		this.rectTransform.anchoredPosition = this.positionAtZero;
	}

	void Update()
	{
		if (!this.isAnimating)
			return;

		if (this.animateIn)
			this.animatablePosition += Time.deltaTime / this.animationDuration;
		else
			this.animatablePosition -= Time.deltaTime / this.animationDuration;

		Set(this.animatablePosition);
	}

	public void Set(float normalizedPosition)
	{
		this.animatablePosition = normalizedPosition;

		// The curve follows the current direction, so the same value can map to different
		// positions when moving in and when moving out.
		var curve = (this.animateIn ? this.curveIn : this.curveOut);

		// Set can be called before Awake, so the transform is fetched here if it is still missing.
		if (this.rectTransform == null)
		{
			this.rectTransform = this.GetComponent<RectTransform>();
		}

		this.rectTransform.anchoredPosition = Vector2.Lerp(this.positionAtZero, this.positionAtOne, curve.Evaluate(this.animatablePosition));

		// The last frame can overshoot past 1, so the value and position are snapped to the exact
		// end before the event fires.
		if (this.animateIn && animatablePosition >= 1f)
		{
			this.animatablePosition = 1f;
			this.rectTransform.anchoredPosition = this.positionAtOne;
			this.onPositionAtOne.Invoke();
			this.isAnimating = false;
		}

		if (!this.animateIn && this.animatablePosition <= 0f)
		{
			this.animatablePosition = 0f;
			this.rectTransform.anchoredPosition = this.positionAtZero;
			this.onPositionAtZero.Invoke();
			this.isAnimating = false;
		}
	}

	/// <summary>
	/// This only sets the flag and direction. Progress continues from the current value, so calling
	/// it during an outward move reverses that move from where it is.
	/// </summary>
	public void AnimateIn()
	{
		this.onStartAnimatingToOne.Invoke();
		this.isAnimating = true;
		this.animateIn = true;
	}

	public void AnimateOut()
	{
		this.onStartAnimatingToZero.Invoke();
		this.isAnimating = true;
		this.animateIn = false;
	}

	private Vector2 GetPosition(Position p)
	{
		switch (p)
		{
			case Position.Center: return new Vector2(0, 0);

			// The offset is a full panel height or width plus the margin. For example, a panel 600
			// high with margin 20 gives Up = (0, 620).
			case Position.Up: return new Vector2(0, this.rectTransform.rect.height + this.fullscreenMargin);
			case Position.Down: return new Vector2(0, -this.rectTransform.rect.height - this.fullscreenMargin);
			case Position.Left: return new Vector2(-this.rectTransform.rect.width - this.fullscreenMargin, 0);
			case Position.Right: return new Vector2(this.rectTransform.rect.width + this.fullscreenMargin, 0);
		}
		// Values outside the enum fall back to the centre.
		return Vector2.zero;
	}
}
