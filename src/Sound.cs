using UnityEngine;

/// <summary>
/// A sound by name (its clip is loaded by that name). A global sound is heard the same at any zoom;
/// a world sound gets quieter as the camera zooms out.
/// </summary>
[System.Serializable]
public class Sound
{
	public string name;
	public bool global;

	public Sound(string name, bool global = false)
	{
		this.name = name;
		this.global = global;
	}

	public void PlayInWorld(Vector3 position)
	{
		SoundManager.PlaySound(this, position);
	}
}
