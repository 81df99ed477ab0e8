/*
 * Shows the platform name and Application.version in a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionNumberUpdater : MonoBehaviour {

	public Text label;

	void Awake () {

		var prefix = string.Empty;
		switch (Application.platform) {
			case RuntimePlatform.Android: prefix = "Android"; break;
			case RuntimePlatform.IPhonePlayer: prefix = "iOS"; break;
			case RuntimePlatform.tvOS: prefix = "tvOS"; break;
			case RuntimePlatform.WindowsPlayer: prefix = "Windows"; break;
			case RuntimePlatform.OSXPlayer: prefix = "macOS"; break;
			case RuntimePlatform.LinuxPlayer: prefix = "Linux"; break;
		}

		// Editor builds override any platform name. Platforms not listed get an empty prefix, so
		// the text begins with " v".
		if (Application.isEditor) prefix = "Editor";

		label.text = prefix + " v" + Application.version;
	}

}
