/*
 * Plays an array of sprites on the SpriteRenderer, with options for looping, random timing, random
 * order and random x flips. OnEnable checks the frames, caches the renderer and optionally the
 * original sprite, then plays or shows a frame. Update advances one frame each time the timer
 * passes the delay. Stop decides what is left on screen: the original sprite, nothing, or the
 * current frame. currentValue is 1 while playing and 0 after Stop, and GoToFrame and NextFrame
 * step through the frames by hand.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SpriteSwapAnimator : ValueBehaviour {
	public bool playing = true;
	public bool setOriginalSpriteOnStop = false;
	private Sprite originalSprite;
	[HideWhenTrue("setOriginalSpriteOnStop")]
	public bool emptySpriteOnStop = false;
	[HideWhenTrue("playing")]
	public bool setFirstFrameOnEnable = true;

	public Sprite[] frames;
	private int currentFrame = 0;
	private float timer = 0;
	public int framesPerSecond = 2;
	/// <summary>
	/// Positive values are frames per second, and negative ones mean seconds per frame, so -3 gives
	/// 1/3; zero falls back to 1.
	/// </summary>
	public float fps => framesPerSecond > 0 ? framesPerSecond : framesPerSecond < 0 ? 1f/-framesPerSecond : 1f;
	private float delay = 0.16f;

	public bool loop = true;
    [HideWhenFalse("loop")]
    public bool randomTimeBetweenLoop = false;
    [HideWhenFalse("randomTimeBetweenLoop")]
    public float maxTimeBetweenLoop = 2f;
	public bool randomTimeOffset = true;
	[FormerlySerializedAs("randomOrder")]
	public bool randomFrameOrder = false;
	[HideWhenFalse("randomFrameOrder")]
	public bool randomlyFlipX;

	private SpriteRenderer spriteRenderer;

	void OnEnable () {
		// Disables itself when no frame holds a sprite, so later steps can index frames.
		if (!AnimatorHasFrames()) {
			Debug.Log("Empty spritesheet animator here!", gameObject);
			enabled = false;
			return;
		}

		spriteRenderer = GetComponent<SpriteRenderer>();
		if (setOriginalSpriteOnStop) {
			// Captured on every enable, before any frame is shown.
			originalSprite = spriteRenderer.sprite;
		}
		if (randomFrameOrder) {
			ShuffleSprites();
		}

		if (playing) {
			Play();
		}
		// When not playing, shows the frame at currentFrame, which keeps its value across
		// disables.
		if (!playing && setFirstFrameOnEnable) {
			spriteRenderer.sprite = frames[currentFrame];
		}
	}

	public void Stop() {
		playing = false;
		currentValue = 0f;
		if (setOriginalSpriteOnStop) {
			spriteRenderer.sprite = originalSprite;
		}
		else if (emptySpriteOnStop) {
			spriteRenderer.sprite = null;
		}
		else {
			// Leaves the frame that was reached; after a non-looping run, that is the last frame.
			spriteRenderer.sprite = frames[currentFrame];
		}
	}

	public void ResetToFirstFrame() {
		// Shows frame 0 without changing currentFrame, so the next step continues from the old
		// index.
		spriteRenderer.sprite = frames[0];
	}

	public void Play () {
		if (!AnimatorHasFrames()) {
			Debug.Log("Empty spritesheet animator here!", gameObject);
			enabled = false;
			return;
		}

		// delay is recomputed on every Play, so changes to framesPerSecond take effect here.
		delay = 1f / fps;

		if (randomTimeOffset) {
			// A random phase within the first frame keeps separate animators from switching in
			// sync.
			timer = Random.value * delay;
		}
		else {
			timer = 0;
		}

		currentFrame = 0;
		currentValue = 1f;
		playing = true;
		// Skips a first frame that matches the stored sprite, so playback visibly changes at once;
		// a single frame has no other to show.
		if(setOriginalSpriteOnStop && frames.Length > 1 && frames[currentFrame]==originalSprite) {
			currentFrame = 1;
		}

		spriteRenderer.sprite = frames[currentFrame];
	}

	public void TogglePlay() {
		if (playing) {
			Stop();
		}
		else {
			Play();
		}
	}

    public void GoToFrame(int frame) {
        if (frame >= frames.Length || frame < 0) {
            Debug.LogError("Can't set the frame to an index that's higher than the max!", gameObject);
            return;
        }
        currentFrame = frame;
        spriteRenderer.sprite = frames[currentFrame];
    }

    public void NextFrame() {
        currentFrame++;
        // Past the end the index wraps to 0; without loop it returns before drawing, so the last
        // sprite stays visible while the index is already reset.
        if (currentFrame >= frames.Length) {
            currentFrame = 0;
            if (!loop) {
                return;
            }
            if (randomFrameOrder) {
                ShuffleSprites();
            }
        }

        spriteRenderer.sprite = frames[currentFrame];
    }

    private void ShuffleSprites() {
		// Reshuffles while the old last frame lands first, to avoid a repeated frame over the
		// loop, as long as another sprite can land there.
		Sprite temp = frames[frames.Length - 1];
		// Fisher–Yates shuffle: each position swaps with a random one at or after it.
		do {
            for (int t = 0; t < frames.Length; t++) {
                int r = Random.Range(t, frames.Length);
                Sprite tmp = frames[r];
                frames[r] = frames[t];
                frames[t] = tmp;
            }
        } while (frames.Length>1 && frames[0] == temp && System.Array.Exists(frames, f => f != temp));
    }

	void Update () {
		if(!playing) {
			return;
		}
		
		if(timer < delay) {
			timer += Time.deltaTime;
		}
		else {
			// Subtracting keeps the leftover time; at most one frame advances per Update.
			timer -= delay;
			currentFrame++;

			if(currentFrame >= frames.Length) {
				// The order is reshuffled at the end of each run, even when not looping.
				if (randomFrameOrder) {
					ShuffleSprites();
				}
				if (loop) {
					currentFrame = 0;
					if (randomTimeBetweenLoop) {
						// Pushing the timer negative makes frame 0 stay up longer; e.g. a draw of
						// 1 second adds one second to its time.
						timer -= Random.value * maxTimeBetweenLoop;
					}
				}
				else {
					// Parks the index on the last frame so Stop leaves that frame showing.
					currentFrame = frames.Length - 1;
					Stop();
					return;
				}
			}
			
			spriteRenderer.sprite = frames[currentFrame];
			if (randomlyFlipX) {
				spriteRenderer.flipX = Random.value > 0.5f ? true : false;
			}
		}
	}

	private bool AnimatorHasFrames() {
		// True if at least one entry is non-null; null entries among others still reach the
		// renderer when their turn comes.
		if(frames == null || frames.Length == 0) {
			return false;
		}
		bool containsData = false;
		foreach(var frame in frames) {
			if(frame != null) {
				containsData = true;
			}
		}
		if(!containsData) {
			return false;
		}
		return true;
	}

	public void Empty() {
		Stop();
		spriteRenderer.sprite = null;
	}

	void Reset() {
		// Unity calls Reset in the editor when the component is added or reset; this seeds the
		// frames with the renderer's current sprite.
		frames = new Sprite[] { GetComponent<SpriteRenderer>().sprite };
	}
}
