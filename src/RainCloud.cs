/*
 * Recycles the cloud's child sprites as falling rain. Awake detaches them into world space and
 * records each one's horizontal offset from the cloud. Update moves the drops down, and once a
 * drop is below the destroy height it goes back to the spawn height with a random mirror. The
 * heights are fixed relative to the cloud's position at Start, and nothing moves while the camera
 * is more than about 14 units away.
 */
using UnityEngine;

public class RainCloud : MonoBehaviour {

	private class RainDrop {
		public Transform transform;
		public float xOffset;
	}
	private RainDrop[] rain;

	public float spawnHeight;
	private float localSpawnHeight;
	public float fallSpeed = -0.2f;
	public float destroyHeight = -1;
	private float localDestroyHeight = -1;

	void Awake () {
		rain = new RainDrop[transform.childCount];
		// Going from the last child keeps lower GetChild indices valid as each child is detached.
		for(int i = transform.childCount-1; i >= 0; --i) {
			rain[i] = new RainDrop();
			rain[i].transform = transform.GetChild(i);
			rain[i].transform.parent = null;
			rain[i].xOffset = rain[i].transform.position.x - transform.position.x;
			// A random ±1 scale on each axis mirrors the drop for variety.
			rain[i].transform.localScale = new Vector3(Random.value>0.5f?1:-1, Random.value > 0.5f ?1:-1, 1);
		}
	}

	void Start() {
		localSpawnHeight = transform.position.y + spawnHeight;
		localDestroyHeight = transform.position.y + destroyHeight;
	}
	
	void Update () {
		// A squared distance of 200 is about 14.1 units; the Vector2 conversion drops z, so only x
		// and y count.
		if(Vector2.SqrMagnitude(CameraBehaviour.currentTransform.position - transform.position) > 200) {
			return;
		}
		for(int i = 0; i < rain.Length; ++i) {
			// The default fallSpeed is negative, so drops move downward.
			rain[i].transform.Translate(fallSpeed * Vector3.up * Time.deltaTime);
			if(rain[i].transform.position.y < localDestroyHeight) {
				// The respawn follows the cloud's current x but keeps the spawn height fixed at
				// Start, and sets z to 0.
				rain[i].transform.position = new Vector3(transform.position.x + rain[i].xOffset, localSpawnHeight, 0);
				rain[i].transform.localScale = new Vector3(Random.value > 0.5f ? 1 : -1, Random.value > 0.5f ? 1 : -1, 1);
			}
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position + (Vector3.up * spawnHeight) + Vector3.left * 0.5f, transform.position + (Vector3.up * spawnHeight) + Vector3.right * 0.5f);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position + (Vector3.up * destroyHeight) + Vector3.left * 0.5f, transform.position + (Vector3.up * destroyHeight) + Vector3.right * 0.5f);
	}


}
