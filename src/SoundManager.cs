using UnityEngine;

/// <summary>
/// Plays sounds through a small pool of audio sources. Every sound is scaled by the volume setting
/// (kept in PlayerPrefs) and the volume multiplier (the screen fade's); world sounds also by the
/// camera's zoom, and interface sounds by interfaceVolume. The object is made on first use.
/// </summary>
public class SoundManager : MonoBehaviour
{
	const string volumeKey = "Volume";
	const int sourceCount = 8;

	/// <summary>
	/// Interface sounds play at this part of the volume.
	/// </summary>
	public const float interfaceVolume = 0.5f;
	/// <summary>
	/// World sounds play at this part of the volume when zoomed out fully, and at full volume when zoomed in fully.
	/// </summary>
	public const float zoomedOutVolume = 0.3f;

	static SoundManager instance;
	static float volumeMultiplier = 1f;
	static float zoom = 0.5f;

	AudioSource[] sources;
	int nextSource;

	static SoundManager Get()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("SoundManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<SoundManager>();
			instance.sources = new AudioSource[sourceCount];
			for (int i = 0; i < sourceCount; i++)
			{
				GameObject child = new GameObject("Source" + i);
				child.transform.SetParent(go.transform, false);
				instance.sources[i] = child.AddComponent<AudioSource>();
			}
		}
		return instance;
	}

	public static float GetVolume()
	{
		return PlayerPrefs.GetFloat(volumeKey, 1f);
	}

	public static void SetVolume(float volume)
	{
		PlayerPrefs.SetFloat(volumeKey, Mathf.Clamp01(volume));
	}

	public static void SetVolumeMultiplier(float multiplier)
	{
		volumeMultiplier = Mathf.Clamp01(multiplier);
	}

	/// <summary>
	/// 1 when the camera is zoomed in fully, 0 when zoomed out fully; values past either end count as that end.
	/// </summary>
	public static void SetZoom(float zoomValue)
	{
		zoom = Mathf.Clamp01(zoomValue);
	}

	/// <summary>
	/// Plays a sound at a place in the world. Sounds the player didn't cause (not isInteraction) are
	/// skipped when their place is out of the main camera's view.
	/// </summary>
	public static void PlaySound(Sound sound, Vector3 position, bool isInteraction = false, float volume = 1f, bool in3D = true)
	{
		if (!isInteraction && !InView(position))
		{
			return;
		}
		float zoomPart = sound.global ? 1f : Mathf.Lerp(zoomedOutVolume, 1f, zoom);
		Play(sound, position, volume * zoomPart, in3D ? 1f : 0f);
	}

	public static void PlayInterfaceSound(Sound sound)
	{
		Play(sound, Vector3.zero, interfaceVolume, 0f);
	}

	static bool InView(Vector3 position)
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return true;
		}
		// A margin of a tenth of the view keeps sounds just at the edge.
		Vector3 view = cam.WorldToViewportPoint(position);
		return view.x > -0.1f && view.x < 1.1f && view.y > -0.1f && view.y < 1.1f;
	}

	static void Play(Sound sound, Vector3 position, float volume, float spatialBlend)
	{
		if (sound == null || string.IsNullOrEmpty(sound.name))
		{
			return;
		}
		volume *= GetVolume() * volumeMultiplier;
		if (volume <= 0f)
		{
			return;
		}
		AudioClip clip = Resources.Load<AudioClip>(sound.name);
		if (clip == null)
		{
			Debug.LogWarning("Sound '" + sound.name + "' has no clip.");
			return;
		}
		SoundManager manager = Get();
		AudioSource source = manager.sources[manager.nextSource];
		manager.nextSource = (manager.nextSource + 1) % sourceCount;
		source.transform.position = position;
		source.clip = clip;
		source.volume = volume;
		source.spatialBlend = spatialBlend;
		source.Play();
	}
}
