/*
 * Flips the sprite on x, y or both at a steady, optionally randomized interval, as a two-frame
 * animation; Play restarts the timing through OnEnable.
 */
using UnityEngine;

public class SpriteFlipAnimator : MonoBehaviour {
    public bool playing = true;
    public bool flipOverX = true;
    public bool flipOverY = false;
    private float timer = 0;
    public int framesPerSecond = 4;
    public bool randomStartOffset = true;
    public bool randomSpeedOffset = true;
    private float delay = 1f;
    private SpriteRenderer spriteRenderer;

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnEnable () {
        timer = 0f;
        if (randomStartOffset) {
            // The head start scales with the delay left from the previous enable, which is 1
            // second on the first.
            timer += Random.value * delay;
        }
        if (randomSpeedOffset) {
            delay = 1f / (framesPerSecond);
            // Varies the interval between 80% and 120%; e.g. 4 frames per second gives 0.2 to 0.3
            // seconds.
            delay = (delay * 0.8f) + (Random.value * 0.4f * delay);
        }
        else {
            delay = 1f / (framesPerSecond);
        }
    }
	
	void Update () {
        if (!playing) {
            return;
        }

        if (timer < delay) {
            timer += Time.deltaTime;
        }
        else {
            // Subtracting keeps the leftover time; at most one flip happens per frame.
            timer -= delay;
            Flip();
        }
	}

    public void TogglePlaying() {
        playing = !playing;
    }
    public void Play() {
        playing = true;
        OnEnable();
    }

    public void Stop() {
        playing = false;
    }

    public void Flip() {
        if (flipOverX) {
            spriteRenderer.flipX = !spriteRenderer.flipX;
        }
        if (flipOverY) {
            spriteRenderer.flipY = !spriteRenderer.flipY;
        }
    }
}
