/*
 * Drives tvOS in-game navigation as a small state machine of game, target scroll, options and
 * settings. The Menu button advances the state, and a touch-area click returns from scroll to
 * game. UpdateInterfaceState applies each state by toggling scrolling, camera control, interaction
 * and on-screen hint prompts. Update also detects single and double quick taps on the touch
 * surface. On any other platform the component removes itself in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MiniatureTools;

public class TvOSInterface : MonoBehaviour {

	public static TvOSInterface instance;

	private bool inGame = true;
	public ScrollViewSnappable scroller;
	private bool inScroll;
	private bool inOptions;
	private bool inSettings;

	public GameObject optionsFirstSelected;

	public GameObject settingsPanel;
	public GameObject settingsFirstSelected;
	public GameObject languageFirstSelected;

	public GameObject hintsPanel;

	public GameObject pressTouchAreaToContinue;
	public GameObject doubleTapToZoom;
	public GameObject pressMenuForHints;
	public GameObject pressMenuForOptions;
	public GameObject pressMenuForLevelSelect;

	public GameObject pressPlayPauseForNextArea;
	public GameObject pressPlayPauseForMenu;

	void Awake () {

		// Destroying only the component, so instance stays unassigned on other platforms.
		if (Application.platform != RuntimePlatform.tvOS) {
			Destroy(this);
			return;
		}

		instance = this;

		if (PlayerPrefs.GetInt("ShowOnScreenControls", 1) == 1) {
			ShowOnScreenControls(true);
		} else {
			ShowOnScreenControls(false);
		}
	}

	void Start () {
		
		if (LevelResources.instance != null && LevelResources.instance.noInterface) {
			hintsPanel.SetActive(false);
		}

		UpdateInterfaceState();

	}

	private int lastTouch = -1;
	private float timeTouchBegan;
	private float timeTouchEnded;
	private Vector2 touchStartPosition;
	private bool lastTouchWasQuickTap;
	/// <summary>
	/// Set for a single frame: Update clears it at the start of every frame before checking
	/// touches.
	/// </summary>
	[System.NonSerialized] public bool doubleQuickTap;

	void Update () {

		doubleQuickTap = false;

		// A physical click on the touch area cancels any pending quick tap, so a click never
		// counts as half of a double tap.
		if (Input.GetButtonDown("tvOS-TouchAreaClick")) {
			lastTouchWasQuickTap = false;
		}

		if (Input.touchCount > 0) {
			var touch0 = Input.GetTouch(0);
			// Only the finger that began the touch is tracked, and only the first touch is read.
			if (touch0.phase == TouchPhase.Began) {
				lastTouch = touch0.fingerId;
				timeTouchBegan = Time.time;
				touchStartPosition = touch0.position;
			}
			if (touch0.phase == TouchPhase.Ended && touch0.fingerId == lastTouch) {
				// A quick tap ends within 0.4 s of starting and moves less than 150 units. A
				// second quick tap ending within 0.8 s of the previous end sets doubleQuickTap and
				// clears the pending flag. For example, taps ending at 1.0 s and 1.5 s pair up,
				// but a third at 1.9 s starts fresh.
				if (Time.time - timeTouchBegan < .4f && (touchStartPosition - touch0.position).magnitude < 150f) {
					var shouldGetQuickTap = true;
					// A quick tap too late for a pair starts a new one.
					if (lastTouchWasQuickTap && Time.time - timeTouchEnded < .8f) {
						shouldGetQuickTap = false;
						doubleQuickTap = true;
					}
					lastTouchWasQuickTap = shouldGetQuickTap;
				} else {
					lastTouchWasQuickTap = false;
				}
				timeTouchEnded = Time.time;
			}
		}

		// Menu steps from game to scroll, or straight to options when the level has no targets.
		// From scroll it goes to options, from options it loads the menu, and from settings it
		// closes them.
		if (Input.GetButtonDown("tvOS-Menu")) {
			if (inGame) {
				inGame = false;
				inScroll = true;
				if (!Findable.LevelHasTargets()) {
					inScroll = false;
					inOptions = true;
				}
				UpdateInterfaceState();
			} else if (inScroll) {
				inScroll = false;
				inOptions = true;
				UpdateInterfaceState();
			} else if (inOptions) {
				LevelManager.LoadMenu();
			} else if (inSettings) {
				InGameInterface.instance.CloseSettings();
			}
		}

		if (Input.GetButtonDown("tvOS-TouchAreaClick")) {
			if (!inGame && inScroll) {
				inGame = true;
				inScroll = false;
				UpdateInterfaceState();
			}
		}

	}

	public void ShowPlayPauseForNextArea () {
		pressPlayPauseForNextArea.SetActive(true);
		pressPlayPauseForMenu.SetActive(false);
	}
	public void ShowPlayPauseForMenu () {
		pressPlayPauseForNextArea.SetActive(false);
		pressPlayPauseForMenu.SetActive(true);
	}

	public void ContinueFromOptions () {
		inOptions = false;
		inGame = true;
		EventSystem.current.SetSelectedGameObject(null);
		UpdateInterfaceState();
	}

	public void SetSelectedOptions () {
		inOptions = false;
		EventSystem.current.SetSelectedGameObject(optionsFirstSelected);
	}
	public void SetSelectedSettings () {
		inSettings = true;
		inOptions = false;
		EventSystem.current.SetSelectedGameObject(settingsFirstSelected);
	}
	public void SetSelectedLanguagePanel () {
		EventSystem.current.SetSelectedGameObject(languageFirstSelected);
	}

	/// <summary>
	/// Applies only the game, scroll and options states; with none of them set, the current
	/// controls and hints are left as they are.
	/// </summary>
	void UpdateInterfaceState () {
		if (inGame) {
				scroller.ToggleScrolling(false);
				CameraBehaviour.instance.SetControllable(true);
				InteractionManager.instance.SetInteractable(true);

			pressTouchAreaToContinue.SetActive(false);
			doubleTapToZoom.SetActive(true);
			pressMenuForHints.SetActive(true);
			pressMenuForOptions.SetActive(false);
			pressMenuForLevelSelect.SetActive(false);

		} else if (inScroll) {
			
				scroller.ToggleScrolling(true);
				CameraBehaviour.instance.SetControllable(false);
				InteractionManager.instance.SetInteractable(false);

			pressTouchAreaToContinue.SetActive(true);
			doubleTapToZoom.SetActive(false);
			pressMenuForHints.SetActive(false);
			pressMenuForOptions.SetActive(true);
			pressMenuForLevelSelect.SetActive(false);

		} else if (inOptions) {
				
				scroller.ToggleScrolling(false);
				CameraBehaviour.instance.SetControllable(false);
				InteractionManager.instance.SetInteractable(false);

			pressTouchAreaToContinue.SetActive(false);
			doubleTapToZoom.SetActive(false);
			pressMenuForHints.SetActive(false);
			pressMenuForOptions.SetActive(false);
			pressMenuForLevelSelect.SetActive(true);

		}
	}

	/// <summary>
	/// Clears the selection and waits until the end of the frame before selecting obj.
	/// </summary>
	private IEnumerator SelectObject (GameObject obj) {
		EventSystem.current.SetSelectedGameObject(null);
		yield return new WaitForEndOfFrame();
		EventSystem.current.SetSelectedGameObject(obj);
	}

	public void ShowOnScreenControls (bool show) {
		if (show) {
			hintsPanel.SetActive(true);
		} else {
			hintsPanel.SetActive(false);
		}
	}

}
