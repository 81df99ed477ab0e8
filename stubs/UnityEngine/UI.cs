// Engine stand-in: written from the game's calls, not the engine's source.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight
    }

    /// <summary>
    /// The root of a UI tree (screen space overlay). A root canvas is sized to the screen
    /// (divided by its scale factor), sits at the screen's centre and is scaled by the factor, so
    /// its world positions are screen pixels. Nothing is drawn.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        /// <summary>Brings every root canvas to the screen size, then lays out the layout groups and fitters.</summary>
        public static void ForceUpdateCanvases()
        {
            foreach (var canvas in FindObjectsOfType<Canvas>())
            {
                canvas.Drive();
            }
            UI.LayoutRunner.Run();
        }

        void OnEnable()
        {
            Drive();
        }

        /// <summary>A root canvas takes the screen's size and centre, with the scale of an active CanvasScaler beside it (else 1).</summary>
        internal void Drive()
        {
            var rt = transform as RectTransform;
            if (rt == null || Above(transform.parent) != null)
            {
                return;
            }
            var scaler = GetComponent<UI.CanvasScaler>();
            float s = scaler != null && scaler.IsActive() ? scaler.ComputeScale() : 1f;
            if (s <= 0f)
            {
                s = 1f;
            }
            rt.DriveAsRoot(new Vector2(Screen.width / s, Screen.height / s), new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f), s);
        }

        /// <summary>The nearest canvas at or above the transform, or null.</summary>
        internal static Canvas Above(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Scales its canvas: not at all (constant pixel size), or to fit the reference resolution to the screen.</summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        /// <summary>0 matches the width, 1 the height, between them a blend in log space.</summary>
        public float matchWidthOrHeight;

        internal float ComputeScale()
        {
            if (uiScaleMode == ScaleMode.ConstantPixelSize || referenceResolution.x <= 0f || referenceResolution.y <= 0f)
            {
                return 1f;
            }
            double logWidth = Math.Log(Screen.width / referenceResolution.x, 2);
            double logHeight = Math.Log(Screen.height / referenceResolution.y, 2);
            double t = Mathf.Clamp01(matchWidthOrHeight);
            return (float)Math.Pow(2, logWidth + (logHeight - logWidth) * t);
        }

        protected virtual void Update()
        {
            GetComponent<Canvas>()?.Drive();
        }
    }

    /// <summary>Something drawn in a rect. raycastTarget makes it catch the pointer (EventSystem).</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Canvas canvas
        {
            get { return Canvas.Above(transform); }
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    /// <summary>A control that can be turned off (interactable).</summary>
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>Raised on a click; tests and the host click with onClick.Invoke().</summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;

        /// <summary>Kept between 0 and 1; a change raises onValueChanged.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v != m_Value)
                {
                    m_Value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}
