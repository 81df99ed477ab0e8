/*
 * Base class for the scene camera. Awake publishes the instance and its transform through static
 * fields, computes the zoom limits, and subscribes to orientation and resolution changes so the
 * limits are recomputed. OnDestroy removes those subscriptions again. Each recomputation ends by
 * clamping the current size into the limits. Update also watches for a keyboard shortcut that
 * saves a screenshot.
 */
using UnityEngine;

public abstract class CameraBehaviour : MonoBehaviour
{
    /// <summary>
    /// Set by each Awake, so the camera that woke most recently wins. OnDestroy clears it only if
    /// it still points at this instance.
    /// </summary>
    public static CameraBehaviour instance;
    public static Transform currentTransform;
    protected Camera cam;
    [System.NonSerialized] public bool invertMoveDirection = false;

    public static float minimumOrthographicSize = 3.5f, maximumOrthographicSize = 7f;
    // the last minimum worked out from the screen, which the any-zoom setting doesn't overwrite
    static float screenMinimumOrthographicSize = 3.5f;

    protected float wantedOrthographicSize = 4f;

    protected float scrollSensitivity = 0.2f;

    void Awake()
    {
        instance = this;
        currentTransform = transform;
        cam = GetComponent<Camera>();
        UpdateOrthographicMinMax();
        ApplicationManager.onOrientationChange.AddListener(UpdateOrthographicMinMax);
        ApplicationManager.onResolutionChange.AddListener(UpdateOrthographicMinMax);
    }

    protected virtual void Update()
    {
        // Ctrl or Command, plus left Alt, plus S on the frame it goes down, saves one screenshot.
        if (UnityEngine.Input.GetKey(KeyCode.LeftCommand) || UnityEngine.Input.GetKey(KeyCode.LeftControl))
        {
            if (UnityEngine.Input.GetKey(KeyCode.LeftAlt))
            {
                if (UnityEngine.Input.GetKeyDown(KeyCode.S))
                {
                    MakeAndStoreScreenshot();
                }
            }
        }
    }

    public virtual void SetControllable(bool controllable) { }

    public virtual void WaitForInteraction() { }

    protected virtual void UpdateOrthographicMinMax()
    {
        if (Application.isMobilePlatform)
        {
            float dpi = Screen.dpi;
            // A reported DPI outside 25 to 1000 is treated as unreliable and replaced with 200.
            if (Screen.dpi < 25 || Screen.dpi > 1000)
            {
                dpi = 200f;
            }

            // Height in inches. For example, 1600 px at 400 dpi gives 4, so the limits become 1.6
            // and 4.4.
            float screenHeight = Screen.height / dpi;
            float minSize = 0.4f * screenHeight;
            float maxSize = 1.1f * screenHeight;

            // Scales the current size by the ratio of new to previous screen minimum; e.g. 3.5 to 2
            // turns size 4 into about 2.29.
            float mult = minSize / screenMinimumOrthographicSize;
            cam.orthographicSize = wantedOrthographicSize = cam.orthographicSize * mult;

            // Kept separately so the next rescale divides by the screen-based minimum, even when
            // the any-zoom branch below replaces minimumOrthographicSize.
            minimumOrthographicSize = screenMinimumOrthographicSize = minSize;
            maximumOrthographicSize = maxSize;
        }
        else
        {
            minimumOrthographicSize = 2.5f;
            maximumOrthographicSize = 6f;
        }

        // Change min/max orthographic size if any zoom and position is allowed
        if(Sett.ings && Sett.ings.allowAnyZoomAndPosition)
        {
            minimumOrthographicSize = 0.5f;
            maximumOrthographicSize = 100f;
        }

        // Keeps both the live size and the target size inside whichever limits were chosen above.
        cam.orthographicSize = wantedOrthographicSize = Mathf.Clamp(cam.orthographicSize, minimumOrthographicSize, maximumOrthographicSize);
    }

    public void UpdateCameraBounds()
    {
        UpdateOrthographicMinMax();
    }

    public void MakeAndStoreScreenshot()
    {
        string path = Application.persistentDataPath + "/Screenshots/";

        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
        string saveName = "HiddenFolks-v" + Application.version + "-" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd'-at-'HH.mm.ss") + ".png";
        path += saveName;

        // On mobile only the file name is passed, which Unity resolves against persistentDataPath.
        if (Application.isMobilePlatform)
        {
            path = saveName;
        }

        Debug.Log("Saving screenshot to: " + path);
        // A supersize of 2 writes the image at twice the screen resolution.
        ScreenCapture.CaptureScreenshot(path, 2);
    }

    public void SetScrollSensitivity(float sensitivity)
    {
        scrollSensitivity = sensitivity;
    }

    public void SetInvertMoveDirection(bool inverted)
    {
        invertMoveDirection = inverted;
    }

    void OnDestroy()
    {
        if(instance == this)
        {
            instance = null;
        }

        ApplicationManager.onOrientationChange.RemoveListener(UpdateOrthographicMinMax);
        ApplicationManager.onResolutionChange.RemoveListener(UpdateOrthographicMinMax);
    }
}
