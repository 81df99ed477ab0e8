/*
 * Jitters the object around its starting local position at a fixed number of steps per second,
 * with currentValue scaling the random part of the jitter.
 */
using UnityEngine;

public class Shaker : ValueBehaviour {
	public Vector2 shakeIntensity = new Vector2(0.01f, 0.01f);
	private Vector3 startPosition;
	public int framesPerSecond = 15;
	private float timer;
	private float spf = 0.16f;
	
	void Start () {
		startPosition = transform.localPosition;
		spf = 1f / framesPerSecond;
		currentValue = 1;
		// A random head start within one step keeps separate shakers from moving in sync.
		timer += Random.value * spf;
	}

	void Update () {
		if(timer < spf) {
			timer += Time.deltaTime;
		}
		else {
			// Subtracting the interval keeps the leftover time, so the step rate holds on average.
			timer -= spf;
			// At currentValue 1 the offset spans ±half of shakeIntensity per axis; the fixed
			// minus-half term is not scaled by currentValue.
			transform.localPosition = startPosition - (Vector3)shakeIntensity * 0.5f + new Vector3(Random.value * shakeIntensity.x * currentValue, Random.value * shakeIntensity.y * currentValue, 0);
		}
	}

	public void SetShakeIntensity(float val) {
		currentValue = val;
	}
}
