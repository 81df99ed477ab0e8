/*
 * Covers the screen with a white image that fades in and out, with sound volume tied to the fade.
 * Awake starts fully white and silent and begins fading out. FadeInAndLoadLevel and
 * FadeInAndQuitGame fade to white, then load a scene through LevelManager or quit. Update advances
 * the alpha each frame and acts when a fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MiniatureTools;

public class ScreenFade : MonoBehaviour {
	private static ScreenFade instance;

	public Image image;
	public GameObject loadingText;

	bool isFading;
	bool fadeIn;
	bool exitGame;
	float fadeInDuration = 0.25f;
	float fadeOutDuration = 0.5f;
	float fadeStartTime;

	/// <summary>
	/// Update skips this many frames before a fade moves. currentFrame is never reset, so only the
	/// first fade waits.
	/// </summary>
	int frameWait = 3;
	int currentFrame;
	Color white = Color.white;

	float currentAlpha = 1;

	string levelToLoad = string.Empty;

	AnimationCurve fadeCurve = AnimationCurve.EaseInOut(0,0,1,1);

	void Awake () {
		instance = this;

		image.color = white;
		image.enabled = true;

		SoundManager.SetVolumeMultiplier(0f);

		FadeOut ();
	}
	
	void Update () {

		if (!isFading)
			return;

		if (Time.time < fadeStartTime) {
			return;
		}

		if (currentFrame < frameWait) {
			currentFrame++;
			return;
		}

		// Alpha moves at 1/duration per second, so a fade-in takes 0.25 s and a fade-out 0.5 s.
		if (fadeIn)
			currentAlpha += Time.deltaTime * (1 / fadeInDuration);
		else
			currentAlpha -= Time.deltaTime * (1 / fadeOutDuration);

		// Crossing 0 or 1 ends the fade: a finished fade-in loads the level or quits, and a
		// finished fade-out hides the image.
		if (currentAlpha > 1 || currentAlpha < 0) {
			isFading = false;
			currentAlpha = fadeIn ? 1 : 0;
			if (fadeIn){
				if (Application.platform == RuntimePlatform.Android){
					instance.loadingText.SetActive(true);
				}

				if (exitGame){
					QuitGame();
				}
				else {
					LevelManager.LoadScene (levelToLoad);
				}
			}
			else {
				image.enabled = false;
			}

		}

		float fadeValue = fadeCurve.Evaluate(currentAlpha);
		image.color = white.WithAlpha(fadeValue);
		// Volume is the inverse of the eased alpha: fully white is silent and fully clear is full
		// volume.
		SoundManager.SetVolumeMultiplier(1 - fadeValue);
	}

	/// <summary>
	/// The delay pushes fadeStartTime ahead, and Update changes nothing until that time is reached.
	/// </summary>
	public static void FadeInAndLoadLevel(string levelToLoad, float delay = 0){
		instance.levelToLoad = levelToLoad;
		instance.fadeStartTime = Time.time + delay;
		FadeIn();
	}

	public static void FadeInAndQuitGame(){
		instance.exitGame = true;
		instance.fadeStartTime = Time.time;
		FadeIn();
	}

	static void FadeIn() {
		instance.isFading = true;
		instance.fadeIn = true;
		instance.image.enabled = true;
	}
	public static void FadeOut() {
		instance.loadingText.SetActive(false);
		instance.isFading = true;
		instance.fadeIn = false;
	}

	public static void MakeWhite () {
		instance.image.color = instance.white;
		instance.currentAlpha = 1;
		instance.image.enabled = true;
	}

	public static void RedoFadeOut () {
		instance.image.color = instance.white;
		instance.image.enabled = true;
		instance.currentAlpha = 1;
		instance.isFading = true;
		instance.fadeIn = false;
	}

	void QuitGame(){
		Application.Quit();
	}

	
}
