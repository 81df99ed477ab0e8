using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cars queued between the red and green points; only the car at drivableVehicle may drive, and the
/// turn moves on in child order.
/// </summary>
public class TrafficJam : MonoBehaviour {
	public Vector2 redPointInWorldSpace;
	public Vector2 greenPointInWorldSpace;
  public int drivableVehicle = 0;
  public AnimationCurve driveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
  /// <summary>
  /// the overall speed of all vehicles in the jam, as a multiplier to the driveCurve
  /// </summary>
  public float speed = 1f;

  List<JamVehicle> vehicles = new List<JamVehicle>();
  Vector3 redToGreen;
  Vector3 dirRedToGreen;
  Vector3[] offsetToLine;

	void Start () {
    // Set once in Start; moving the points afterwards does not change the drive direction or the
    // wrap distance.
    redToGreen = greenPointInWorldSpace - redPointInWorldSpace;
    dirRedToGreen = redToGreen.normalized;

		for(int i = 0; i < transform.childCount; i++)
    {
      vehicles.Add(new JamVehicle(transform.GetChild(i)));
    }
	}

	void Update () {
	}

	public void DriveNextVehicle()
	{
		DriveJamVehicle(vehicles[drivableVehicle]);
	}

	public void DriveVehicle(Transform vehicle)
	{
		JamVehicle jamVeh = null;
		foreach(JamVehicle veh in vehicles)
		{
			if(veh.transform == vehicle)
			{
				jamVeh = veh;
				break;
			}
		}
		if(jamVeh != null)
		{
			DriveJamVehicle(jamVeh);
		}
	}

	void DriveJamVehicle(JamVehicle v)
	{
		// Cars driven out of turn are ignored, which keeps the queue order; after the last car the
		// turn wraps to the first.
		if(vehicles.IndexOf(v) == drivableVehicle)
		{
			drivableVehicle++;
			if(drivableVehicle >= vehicles.Count)
			{
				drivableVehicle = 0;
			}
			StartCoroutine(DoDriveVehicle(v));
		}
	}

	IEnumerator DoDriveVehicle(JamVehicle vehicle)
	{
    vehicle.transform.Translate(driveCurve.Evaluate(0f) * dirRedToGreen * speed * Time.deltaTime, Space.World);
    yield return new WaitForEndOfFrame();

    float t = 0f;
    // Runs until the time of the last curve key, so the drive length follows the curve's length
    // and the speed multiplier.
    while ( t < driveCurve[driveCurve.length - 1].time)
    {
      t += Time.deltaTime;
      vehicle.transform.Translate(driveCurve.Evaluate(t) * dirRedToGreen * speed * Time.deltaTime, Space.World);
      yield return new WaitForEndOfFrame();
    }

    // check if vehicle has reached the end of the jam. Do so by getting its visible bounds and checking their right side bound against the greenpoint.x
    if(vehicle.transform.position.x - vehicle.bounds.extents.x > this.greenPointInWorldSpace.x)
    {
      vehicle.transform.Translate(-redToGreen, Space.World);
      StartCoroutine(DoDriveVehicle(vehicle));
    }
	}

  public class JamVehicle
  {
    public Transform transform;
    public Bounds bounds;

    public JamVehicle(Transform t)
    {
      transform = t;

      // get sprite renderers recursively from my children and calculate the bounds of my sprite at the moment
      SpriteRenderer[] renderers = transform.GetComponentsInChildren<SpriteRenderer>();
      // Throws if a car has no SpriteRenderer child. Sprite bounds are in each sprite's local
      // space, so child offsets and scale are not included.
      this.bounds = renderers[0].sprite.bounds;
      foreach ( SpriteRenderer renderer in renderers)
      {
        this.bounds.Encapsulate(renderer.sprite.bounds);
      }
    }
  }
}
