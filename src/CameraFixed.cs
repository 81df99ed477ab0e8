/*
 * Keeps the camera locked onto a target each LateUpdate, placing it at a fixed offset of -10 on z,
 * and optionally zooms by changing the orthographic size. Mouse scroll zoom is clamped to the size
 * limits. A two-finger pinch is not clamped but gets weaker outside the limits, and once fewer
 * than two touches remain the size eases back into range. The new size goes to the camera, with a
 * normalised zoom sent to SoundManager, only when it differs from the camera's current size.
 */
using UnityEngine;

public class CameraFixed : CameraBehaviour
{
	public Transform followTarget;
	public bool allowZooming;
	Vector3 offset = new Vector3(0,0,-10);

	void LateUpdate ( )
	{
		// Following stops while the target is missing or inactive, so the camera stays at its last
		// position.
		if(followTarget!=null && followTarget.gameObject.activeSelf){
	        transform.position = followTarget.position + offset;
		}
		if(!allowZooming){
			return;
		}
		if(Inp.ut.mouseEnabled){
	        if (Input.mouseScrollDelta.y != 0) {
	        	// Scrolling up (positive y) shrinks the size and zooms in; e.g. size 5, delta 1,
	        	// sensitivity 2 gives 3, then clamped.
	        	wantedOrthographicSize = Mathf.Clamp(cam.orthographicSize - Input.mouseScrollDelta.y*scrollSensitivity, minimumOrthographicSize, maximumOrthographicSize);
	        }
		}
		if(Inp.ut.touchEnabled){
	        if(Input.touchCount>=2){
	        	int touch1 = Input.GetTouch(0).fingerId;
	        	int touch2 = Input.GetTouch(1).fingerId;
	            float prevMagnitude = (Inp.ut.PreviousPosition(touch1,1) - Inp.ut.PreviousPosition(touch2,1)).magnitude;
	            float currentMagnitude =  (Inp.ut.Position(touch1) - Inp.ut.Position(touch2)).magnitude;
	            // Fingers moving closer give a positive difference, which grows the size and zooms
	            // out.
	            float difference = prevMagnitude - currentMagnitude;
	        	// The gain drops from 0.008 inside the limits to 0.004 above the maximum and
	        	// 0.0015 below the minimum, so an overshoot builds slowly.
	        	if(wantedOrthographicSize>maximumOrthographicSize){
	        		wantedOrthographicSize += difference*0.004f;
	        	}else if(wantedOrthographicSize<minimumOrthographicSize){
	        		wantedOrthographicSize += difference*0.0015f;
	        	}else{
	        		wantedOrthographicSize += difference*0.008f;
	        	}
	        }else if(wantedOrthographicSize>maximumOrthographicSize + 0.01f){
	        	wantedOrthographicSize -= (wantedOrthographicSize-maximumOrthographicSize)*0.1f;
	        	cam.orthographicSize = wantedOrthographicSize;
	        }else if(wantedOrthographicSize<minimumOrthographicSize - 0.01f){
	        	wantedOrthographicSize += (minimumOrthographicSize-wantedOrthographicSize)*0.1f;
	        	cam.orthographicSize = wantedOrthographicSize;
	        }
		}
		if(cam.orthographicSize!=wantedOrthographicSize){
			cam.orthographicSize = wantedOrthographicSize;
			// Sends 1 at the minimum size and 0 at the maximum, and values outside 0–1 while the
			// pinch overshoots.
			SoundManager.SetZoom(1f-((wantedOrthographicSize-minimumOrthographicSize)/(maximumOrthographicSize-minimumOrthographicSize)));
		}
	}
}
