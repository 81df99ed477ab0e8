using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Persistent component of the first scene that tells the game what the device is (landscape,
/// tablet, desktop) and raises onOrientationChange and onResolutionChange when those change.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
    public static UnityEvent onOrientationChange = new UnityEvent();
    public static UnityEvent onResolutionChange = new UnityEvent();

    private static ApplicationManager instance;

    /// <summary>
    /// Mobile screens with a diagonal of this many inches or more are tablets.
    /// </summary>
    private const float tabletDiagonalInches = 6.5f;

    private int lastWidth;
    private int lastHeight;

    public static bool isLandscape
    {
        get { return Screen.width > Screen.height; }
    }

    public static bool isTablet
    {
        get
        {
            if (!Application.isMobilePlatform)
            {
                return false;
            }
            float width = Screen.width;
            float height = Screen.height;
            if (Screen.dpi > 0f)
            {
                return Mathf.Sqrt(width * width + height * height) / Screen.dpi >= tabletDiagonalInches;
            }
            // Without a dpi the shape decides: tablets are near 4:3, phones 16:9 or longer.
            return Mathf.Max(width, height) / Mathf.Max(1f, Mathf.Min(width, height)) < 1.6f;
        }
    }

    public static bool isDesktop
    {
        get
        {
            RuntimePlatform platform = Application.platform;
            return Application.isEditor || platform == RuntimePlatform.WindowsPlayer
                || platform == RuntimePlatform.OSXPlayer || platform == RuntimePlatform.LinuxPlayer;
        }
    }

    void Awake()
    {
        // Like LevelManager, the first one persists and copies from later loads of its scene go.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        lastWidth = Screen.width;
        lastHeight = Screen.height;
    }

    void Update()
    {
        if (Screen.width == lastWidth && Screen.height == lastHeight)
        {
            return;
        }
        bool wasLandscape = lastWidth > lastHeight;
        lastWidth = Screen.width;
        lastHeight = Screen.height;

        if (isLandscape != wasLandscape)
        {
            onOrientationChange.Invoke();
        }
        onResolutionChange.Invoke();
    }
}
