/*
 * Drives an object along one LinePath at speed times multiplier. At the path's end it either
 * reverses (backAndForth) or jumps back by the path's length, optionally after a random pause.
 * onEnd fires each time an end is reached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
public class Vehicle : MonoBehaviour {
	public LinePath path;

  public float speed = 1.0f;
  float multiplier = 1f;
  /// <summary>
  /// if we reach the end of the linepath we're driving along, wait for a bit until we drive back
  /// </summary>
  public bool pauseAtEnd;

  [HideWhenFalse("pauseAtEnd")]
  public float maxPauseTime = 10f;

  public bool backAndForth;
  public UnityEvent onEnd;

  void Start () {
    // Only logs; the null check in Update keeps the component idle.
    if(path == null)
    {
      Debug.LogError("This Vehicle doesn't have a path!", gameObject);
      return;
    }
  }

  void Update () {
    // The pause coroutines set speed to 0, so this early return also keeps the end handling from
    // repeating during a pause.
    if(speed == 0f || multiplier == 0 || path == null)
    {
      return;
    }
    Vector3 newPos = transform.position;
    float forSpeed = speed * multiplier;
    bool reachedEnd = path.GetNextPosition(ref newPos, forSpeed);
    if (!reachedEnd)
    {
      transform.position = newPos;
    }
    else
    {
      transform.position = newPos;

      if (pauseAtEnd)
      {
        if (backAndForth)
        {
          StartCoroutine(WaitAndGoBack(Random.value * maxPauseTime));
        }
        else
        {
          StartCoroutine(WaitAndTeleport(Random.value * maxPauseTime));
        }
      }
      else
      {
        if (backAndForth)
        {
          // Negating speed makes GetNextPosition travel the other way from the next frame on.
          speed = -speed;
        }
        else
        {
          TeleportToStart();
        }
      }

      onEnd.Invoke();
    }
  }

  /// <summary>
  /// teleports us to the start of our linepath. If you for some reason whant to move to a specific node of your linepath, this could be easily adapted.
  /// </summary>
  void TeleportToStart()
  {
    // Moves the object back by the path's full length against the direction of travel. Speed is
    // never 0 here, because Update returns early and WaitAndTeleport restores speed before
    // calling.
    if (speed > 0)
    {
      transform.Translate(-path.lowerToHigher, Space.World);
    }
    else
    {
      transform.Translate(path.lowerToHigher, Space.World);
    }
  }

  public void SetSpeedMultiplier(float m)
  {
    multiplier = m;
  }

  IEnumerator WaitAndTeleport(float waitTime)
  {
    // Speed is saved and zeroed so Update does nothing during the wait. Any change to speed made
    // during the wait is overwritten when it ends.
    float origSpeed = speed;
    this.speed = 0;
    yield return new WaitForSeconds(waitTime);

    this.speed = origSpeed;
    TeleportToStart();
  }

  IEnumerator WaitAndGoBack(float waitTime)
  {
    float origSpeed = speed;
    this.speed = 0;
    yield return new WaitForSeconds(waitTime);

    this.speed = -origSpeed;
  }

  public void FlipSprite()
  {
    SpriteRenderer renderer = GetComponent<SpriteRenderer>();
    renderer.flipX = !renderer.flipX;
  }

  void OnDrawGizmosSelected()
  {
    if (path == null) return;
    Gizmos.color = Color.blue;
    Gizmos.DrawLine(path.lowerPointWorldSpace, path.higherPointWorldSpace);

    // The red line points in the direction of travel, and its length equals the absolute speed.
    if (speed == 0) return;
    Vector3 ldir = (path.higherPointWorldSpace - path.lowerPointWorldSpace).normalized;
    ldir = speed > 0 ? ldir : -ldir;
    Gizmos.color = Color.red;
    Gizmos.DrawLine(transform.position, transform.position + ldir * Mathf.Abs(speed));
  }
}
