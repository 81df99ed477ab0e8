using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEditor.Events;

/// <summary>
/// Small builders shared by the scene layouts: what an editor would place by hand in a scene file.
/// Art is missing, so sprites are blank placeholders of a given size.
/// </summary>
public static class Common
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A blank placeholder sprite, width by height world units at 100 pixels a unit, pivot in the centre.</summary>
    public static Sprite Sprite(float width, float height)
    {
        Texture2D texture = new Texture2D(Mathf.RoundToInt(width * 100), Mathf.RoundToInt(height * 100));
        return UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>An object with a placeholder sprite of that size.</summary>
    public static SpriteRenderer Figure(string name, Transform parent, Vector3 position, float width = 1f, float height = 1f)
    {
        SpriteRenderer renderer = Obj(name, parent, position).AddComponent<SpriteRenderer>();
        renderer.sprite = Sprite(width, height);
        return renderer;
    }

    /// <summary>The scene's main camera: orthographic, looking at the level from z = -10.</summary>
    public static Camera MainCamera(float orthographicSize = 4f)
    {
        GameObject go = Obj("Main Camera", null, new Vector3(0, 0, -10));
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = orthographicSize;
        go.AddComponent<AudioListener>();
        return camera;
    }

    /// <summary>A screen-space canvas scaled from a 1920 by 1080 reference.</summary>
    public static RectTransform Canvas(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        return (RectTransform)go.transform;
    }

    /// <summary>A UI element anchored in its parent, with a size and a place from its anchor.</summary>
    public static RectTransform Ui(string name, Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 size, Vector2 position = default(Vector2))
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(parent, false);
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;
        rect.sizeDelta = size;
        rect.anchoredPosition = position;
        return rect;
    }

    /// <summary>A UI element stretched over its whole parent.</summary>
    public static RectTransform Stretch(string name, Transform parent)
    {
        return Ui(name, parent, Vector2.zero, Vector2.one, Vector2.zero);
    }

    public static Text Label(string name, Transform parent, Vector2 size, string text = "")
    {
        Text label = Ui(name, parent, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), size).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Picture(string name, Transform parent, Vector2 size)
    {
        return Ui(name, parent, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), size).gameObject.AddComponent<Image>();
    }

    /// <summary>A button whose click calls the given method as a persistent listener, as the editor sets it.</summary>
    public static Button Button(string name, Transform parent, Vector2 size, UnityAction onClick = null)
    {
        RectTransform rect = Ui(name, parent, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), size);
        rect.gameObject.AddComponent<Image>();
        Button button = rect.gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            UnityEventTools.AddPersistentListener(button.onClick, onClick);
        }
        return button;
    }

    /// <summary>The white overlay every scene fades through, with its loading text.</summary>
    public static ScreenFade Fade()
    {
        RectTransform canvas = Canvas("Fade Canvas");
        GameObject go = Stretch("Screen Fade", canvas).gameObject;
        go.SetActive(false);
        ScreenFade fade = go.AddComponent<ScreenFade>();
        fade.image = go.AddComponent<Image>();
        fade.image.raycastTarget = false;
        fade.loadingText = Label("Loading", canvas, new Vector2(400, 80), "Loading").gameObject;
        fade.loadingText.SetActive(false);
        go.SetActive(true);
        return fade;
    }
}
