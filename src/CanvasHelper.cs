using UnityEngine;
using UnityEngine.UI;

public static class CanvasHelper
{
    /// <summary>
    /// The reference resolution of the scene's canvas scaler: the size the interface is laid out
    /// for. Without a scaler the canvas is in screen pixels, so the screen size.
    /// </summary>
    public static Vector2 GetReferenceResolution()
    {
        CanvasScaler scaler = Object.FindObjectOfType<CanvasScaler>();
        if (scaler == null)
        {
            return new Vector2(Screen.width, Screen.height);
        }
        return scaler.referenceResolution;
    }
}
