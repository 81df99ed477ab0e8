/*
 * Implements a touch-driven list that moves its content along one axis and settles on the child
 * nearest the viewport's center. Update starts a drag when a press maps inside the viewport and
 * moves the content by the pointer's offset, with rubber-band resistance past the window's ends.
 * On release it eases to the nearest child or, for a quick tap, to the tapped child. Easing is a
 * timed SmoothStep lerp spread over later frames, while SetTo jumps instantly. Children are
 * compared by their pivots mapped through the camera into viewport or content space.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollViewSnappable : MonoBehaviour {
	/// <summary>
	/// Events carry the child RectTransform that became centered or was tapped.
	/// </summary>
	[System.Serializable] public class ScrollRectEvent : UnityEvent<RectTransform> {}
	public static ScrollViewSnappable instance;

	RectTransform viewport;
	public RectTransform content;
	public RectTransform window;
	Camera cam;

	public bool scrollHorizontally = true;
	bool snapToClosestContentChild = true;
	/// <summary>
	/// Seconds a snap animation takes.
	/// </summary>
	float retreatSpeed = 0.3f;

	public ScrollRectEvent OnRectCentered;
	public ScrollRectEvent OnRectQuickTap;

	bool scrollingEnabled = true;
	bool snapping;
	Vector2 contentTouchEndPosition;
	float touchEndTime;
	Vector2 contentRetreatPosition;

	bool isDragging;
	Vector2 touchStartLocalInRect;
	Vector2 contentTouchStartPosition;
	float overshot;

	/// <summary>
	/// Last child reported through OnRectCentered; during a drag the event fires again only when a
	/// different child becomes nearest.
	/// </summary>
	RectTransform rectClosestToCenter;

	Button[] buttonsInScrollView;
	/////////////////////////////////////////////////////////////////////////

	void Awake(){
		instance = this;

		if (cam == null)
			cam = FindObjectOfType<Camera>();
	
		if (viewport == null)
			viewport = transform as RectTransform;
	

		// Buttons are gathered once, inactive ones included, so buttons added later are not
		// toggled during drags.
		buttonsInScrollView = GetComponentsInChildren<Button>(true);
	}

	/// <summary>
	/// Clearing the flag stops a drag from resuming when the object is enabled again.
	/// </summary>
	void OnDisable(){
		isDragging = false;
	}
	
	void Update () {

		if (scrollingEnabled && Inp.ut.firstDown && Inp.ut.isOverUI){ 
			
			// The drag starts only if the press maps into the viewport's rectangle. The content
			// position at that moment is the base for every later offset.
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, Inp.ut.firstPosition, cam, out touchStartLocalInRect)){
				if (viewport.rect.Contains(touchStartLocalInRect)){
					isDragging = true;
					contentTouchStartPosition = content.anchoredPosition;
				}					
			}
		}
		
		if (isDragging && Inp.ut.firstUp){

			isDragging = false;
			if (!Inp.ut.firstQuickTap){ // not quick tap, animate to closest

				if (snapToClosestContentChild || overshot != 0){ // snap as end of drag (or move away from overshoot)
					RectTransform closestRectToCenter = GetRectClosestToCenter();
					if (closestRectToCenter != null){
						AnimateTo(closestRectToCenter);
					}
					else if (content.childCount > 0) {
						// A null result comes from content with no children, which has nothing to snap to.
						AnimateTo(content.GetChild(0).GetComponent<RectTransform>());
					}
				} 

				// Buttons disabled during the drag become clickable again, and the event system's
				// selection is cleared.
				for (int i = 0; i < buttonsInScrollView.Length; i++){
					buttonsInScrollView[i].interactable = true;
				}

				EventSystem.current.SetSelectedGameObject(null);
			}
			else { // quick tap, select child under tap

				// Inactive children are skipped. The first active child containing the tap point
				// is animated to and reported, and a tap outside every child does nothing.
				for (int i = 0; i < content.childCount; i++){
					var child = content.GetChild(i);
					if (!child.gameObject.activeSelf)
						continue;
					
					RectTransform childRect = content.GetChild(i).GetComponent<RectTransform>();
					Vector2 localInRect;
					RectTransformUtility.ScreenPointToLocalPointInRectangle(childRect, Inp.ut.firstPosition, cam, out localInRect);
					if (childRect.rect.Contains(localInRect)){
						AnimateTo(childRect);
						OnRectQuickTap.Invoke(childRect);
						break;
					}
				}
			}
		}
		
		if (isDragging){ // we're constantly getting/setting: touch-diff / content position / view position / overshoot
			
			// touch
			Vector2 localInRect;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, Inp.ut.firstPosition, cam, out localInRect);
			float touchDifference = scrollHorizontally ? localInRect.x - touchStartLocalInRect.x : localInRect.y - touchStartLocalInRect.y;

			if (touchDifference == 0){ // no touch difference, nothing to calculate

			} 
			else { // calculate new position of content

				// Once the press is past quick-tap range, buttons are disabled so releasing over
				// one does not click it.
				if (Inp.ut.firstIsPastQuickTap){
					for (int i = 0; i < buttonsInScrollView.Length; i++){
						buttonsInScrollView[i].interactable = false;
					}
				}
				
				// content
				float newContentPosition = scrollHorizontally ? contentTouchStartPosition.x + touchDifference : contentTouchStartPosition.y + touchDifference;
				
				// view
				float halfWidthOfContent = scrollHorizontally ? content.sizeDelta.x / 2 : content.sizeDelta.y / 2;
				// The window's offsets mark the list's limits; the vertical case uses the negated
				// y offsets.
				float viewEndOfList = scrollHorizontally ? window.offsetMin.x : -window.offsetMin.y;
				float viewStartOfList = scrollHorizontally ? window.offsetMax.x : -window.offsetMax.y;

				// if content is past start of view
				if (touchDifference > 0 && newContentPosition - halfWidthOfContent > viewEndOfList){
					// overshot is the signed distance the content's edge has been pulled past the
					// window boundary.
					overshot = newContentPosition - halfWidthOfContent - viewEndOfList;
				}
				// if content is past end of view
				else if (touchDifference < 0 && newContentPosition + halfWidthOfContent < viewStartOfList){
					overshot = newContentPosition + halfWidthOfContent - viewStartOfList;
				}
				
				// reset overshot if we have one but content is not past start/end
				else {
					overshot = 0;
				}

				// show on screen when overshot is updated
				if (overshot != 0){
					
					float viewHalfWidth = scrollHorizontally ? viewport.rect.width / 2 : viewport.rect.height / 2;
					float viewHalfWidthConstant = viewHalfWidth;
					float kConstant = 0.55f;
					
					// Rubber band: the shown excess grows more slowly than the pull and stays
					// below the viewport's half size. With a half size of 500 and an overshoot of
					// 100, show = 0.55*100*500/(500+55) ≈ 49.5, so content sits about 49.5 units
					// past the boundary instead of 100.
					float show = kConstant * Mathf.Abs(overshot) * viewHalfWidthConstant / (viewHalfWidthConstant + kConstant * Mathf.Abs(overshot));
					
					// negative overshoot causes reduction in width... change sign
					show *= Mathf.Sign(overshot);
					
					newContentPosition -= overshot - show;
				}

				// set anchored position
				content.anchoredPosition = scrollHorizontally ? new Vector2(newContentPosition, 0) : new Vector2(0, newContentPosition);

				// find closest rect while dragging
				RectTransform currentRectClosestToCenter = GetRectClosestToCenter();
				if (currentRectClosestToCenter != null && currentRectClosestToCenter != rectClosestToCenter){
					rectClosestToCenter = currentRectClosestToCenter;
					OnRectCentered.Invoke(rectClosestToCenter);
				}
			}

		}
		else if (snapping){
			// Mathf.SmoothStep clamps its input, so after retreatSpeed (0.3 s) the lerp lands on
			// the target and the equality check ends snapping.
			content.anchoredPosition = Vector3.Lerp(contentTouchEndPosition, contentRetreatPosition, Mathf.SmoothStep(0f,1f , (Time.time - touchEndTime) / retreatSpeed));
			if (content.anchoredPosition == contentRetreatPosition){
				snapping = false;
			}
		}
	}

	/// <summary>
	/// Enabling snaps to the nearest child at once; disabling calls Close on TargetInfo.instance.
	/// </summary>
	public void ToggleScrolling(bool enable){
		scrollingEnabled = enable;
		if (enable)
			SnapToRectClosestToCenter();
		else
			TargetInfo.instance.Close();
	}

	public void SnapToRectClosestToCenter(){
		RectTransform closestRectToCenter = GetRectClosestToCenter();
		if (closestRectToCenter != null){
			AnimateTo(closestRectToCenter);
		}
		// The event fires even for content with no children, and then listeners receive null.
		OnRectCentered.Invoke(closestRectToCenter);
	}

	public void AnimateTo(RectTransform rectTransform){
		Canvas.ForceUpdateCanvases();
		// The target's pivot in content space is negated, which moves that pivot onto the
		// content's origin. A child at x = 300 gives a retreat position of (-300, 0).
		Vector2 viewPosition = GetRectInRectPosition(rectTransform, content);
		
		if (scrollHorizontally)
			contentRetreatPosition = new Vector2( - (viewPosition.x), 0);
		else
			contentRetreatPosition = new Vector2(0, - (viewPosition.y));

		snapping = true;
		// The current position and time are the start point of the lerp run in Update.
		contentTouchEndPosition = content.anchoredPosition;
		touchEndTime = Time.time;
	}

	/// <summary>
	/// The index must be within content's child count.
	/// </summary>
	public void AnimateTo(int index){
		AnimateTo(content.transform.GetChild(index) as RectTransform);
	}
	
	/// <summary>
	/// Jumps without animation and cancels any drag or snap. Recording the rect stops the next drag
	/// from reporting it as newly centered.
	/// </summary>
	public void SetTo(RectTransform rectTransform){
		isDragging = false;
		snapping = false;

		Vector2 viewPosition = GetRectInRectPosition(rectTransform, content);
		
		content.anchoredPosition = scrollHorizontally ? new Vector2(-viewPosition.x, 0) : new Vector2(0, -viewPosition.y);
		rectClosestToCenter = rectTransform;
	}
	
	public void SetTo(int index){

		SetTo(content.transform.GetChild(index) as RectTransform);
	}
	
	/// <summary>
	/// Compares each child's pivot distance from the viewport origin along the scroll axis,
	/// inactive children included. Returns null for empty content; on a tie the earlier child wins.
	/// </summary>
	public RectTransform GetRectClosestToCenter(){
		
		// Repeats the Awake lookups so the method still works if called before this component's
		// Awake has run.
		if (cam == null)
			cam = FindObjectOfType<Camera>();
		
		if (viewport == null)
			viewport = transform as RectTransform;
		
		
		float shortestDistance = float.PositiveInfinity;
		RectTransform candidate = null;
		
		for (int i = 0; i < content.childCount; i++){
			RectTransform child = content.GetChild(i) as RectTransform;
			float distance = scrollHorizontally ? GetRectInRectPosition(child, viewport).x : GetRectInRectPosition(child, viewport).y;
			float distanceAbs = Mathf.Abs(distance);
			
			if (distanceAbs < shortestDistance){
				shortestDistance = distanceAbs;
				candidate = child;
			}
			
		}
		
		return candidate;
	}
	
	/// <summary>
	/// Maps insideRect's pivot to world space, through the camera to a screen point, and back into
	/// outsideRect's local coordinates.
	/// </summary>
	Vector2 GetRectInRectPosition(RectTransform insideRect, RectTransform outsideRect) {
		
		Vector3 targetPoint = insideRect.TransformPoint(Vector3.zero);
		
		Vector2 viewPosition = Vector2.zero;
		Vector2 point = Vector2.zero;
		
		point = RectTransformUtility.WorldToScreenPoint(cam, targetPoint);
		RectTransformUtility.ScreenPointToLocalPointInRectangle(outsideRect, point, cam, out viewPosition);
		return viewPosition;
	}

}
