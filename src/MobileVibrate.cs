using UnityEngine;

/// <summary>
/// Vibrates the device on taps and finds, when the setting allows it and the device can.
/// </summary>
public static class MobileVibrate
{
	/// <summary>
	/// The vibration setting, kept in PlayerPrefs under the key the settings panel uses.
	/// </summary>
	public static bool enabled
	{
		get { return PlayerPrefs.GetInt("VibrationsEnabled", 1) == 1; }
		set { PlayerPrefs.SetInt("VibrationsEnabled", value ? 1 : 0); }
	}

	public static bool DeviceHasHapticVibration()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
	}

	public static void Tap()
	{
		Vibrate();
	}

	public static void Success()
	{
		Vibrate();
	}

	static void Vibrate()
	{
		if (enabled && DeviceHasHapticVibration())
		{
			Handheld.Vibrate();
		}
	}
}
