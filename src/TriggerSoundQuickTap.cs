using UnityEngine;

/// <summary>
/// Plays soundOnQuickTap at its place when quick-tapped.
/// </summary>
public class TriggerSoundQuickTap : TriggerBehaviour
{
	public Sound soundOnQuickTap = new Sound("Hallo");

	public override bool TriggerQuickTap()
	{
		if (soundOnQuickTap == null || string.IsNullOrEmpty(soundOnQuickTap.name))
		{
			return false;
		}
		SoundManager.PlaySound(soundOnQuickTap, transform.position, true);
		return true;
	}
}
