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

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>
    /// The root of a UI tree. A root canvas that is not in world space is sized to the screen
    /// (divided by its scale factor), sits at the screen's centre and is scaled by the factor, so
    /// its world positions are screen pixels. Nothing is drawn.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        [SerializeField] float m_ScaleFactor = 1f;
        static bool driving;

        /// <summary>The scaler's factor when an active CanvasScaler sits beside it, else the one set.</summary>
        public float scaleFactor
        {
            get
            {
                var scaler = GetComponent<UI.CanvasScaler>();
                return scaler != null && scaler.IsActive() ? scaler.ComputeScale() : m_ScaleFactor;
            }
            set { m_ScaleFactor = value; }
        }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    if (t.GetComponent<Canvas>() != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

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

        internal void Drive()
        {
            var rt = transform as RectTransform;
            if (driving || rt == null || renderMode == RenderMode.WorldSpace || !isRootCanvas)
            {
                return;
            }
            driving = true;
            try
            {
                float s = scaleFactor;
                if (s <= 0f)
                {
                    s = 1f;
                }
                rt.DriveAsRoot(new Vector2(Screen.width / s, Screen.height / s),
                    new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f), s);
            }
            finally
            {
                driving = false;
            }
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
    /// <summary>Scales its canvas: by a constant factor, or to fit the reference resolution to the screen.</summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public float scaleFactor = 1f;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        /// <summary>0 matches the width, 1 the height, between them a blend in log space.</summary>
        public float matchWidthOrHeight;

        internal float ComputeScale()
        {
            if (uiScaleMode == ScaleMode.ConstantPixelSize || referenceResolution.x <= 0f || referenceResolution.y <= 0f)
            {
                return scaleFactor;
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
        public int fontSize = 14;
        public FontStyle fontStyle = FontStyle.Normal;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public bool supportRichText = true;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Type type = Type.Simple;
        public bool preserveAspect;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    /// <summary>A control that can be turned off (interactable) and selected through the EventSystem.</summary>
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public virtual bool IsInteractable()
        {
            return interactable;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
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
        public bool wholeNumbers;
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value, true); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value, true); }
        }

        /// <summary>Kept between minValue and maxValue; a change raises onValueChanged.</summary>
        public float value
        {
            get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        public float normalizedValue
        {
            get { return m_MaxValue == m_MinValue ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        public void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        void Set(float input, bool notify)
        {
            float lo = Math.Min(m_MinValue, m_MaxValue), hi = Math.Max(m_MinValue, m_MaxValue);
            float v = Math.Clamp(input, lo, hi);
            if (wholeNumbers)
            {
                v = Mathf.Round(v);
            }
            if (v == m_Value)
            {
                return;
            }
            m_Value = v;
            if (notify)
            {
                onValueChanged.Invoke(v);
            }
        }
    }
}
