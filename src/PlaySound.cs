using UnityEngine;

/// <summary>
/// Plays its sound at its place (playIn3D) or flat, at its volume, when Play is called.
/// </summary>
public class PlaySound : MonoBehaviour
{
	public Sound sound = new Sound(string.Empty);
	public float volume = 1f;
	public bool playIn3D = true;
	/// <summary>
	/// Interaction sounds answer the player and play even when out of view.
	/// </summary>
	public bool isInteraction = false;

	public void Play()
	{
		SoundManager.PlaySound(sound, transform.position, isInteraction, volume, playIn3D);
	}
}
