// Engine stand-in: written from the game's calls, not the engine's source.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A Transform with a rectangle. Anchors, pivot and sizeDelta live in fields here; the position
    /// stays the Transform's localPosition, from which anchoredPosition is derived:
    /// localPosition = anchor reference point in the parent rect + anchoredPosition, the reference
    /// point being the point between the anchors that the pivot picks. When a rectangle changes,
    /// its own anchoredPosition and those of its descendants are kept, so children follow their
    /// anchors as in the engine. A RectTransform whose parent has no rect sees a zero parent rect
    /// at the origin, so its rect is its sizeDelta; a root canvas is sized to the screen.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public enum Edge { Left, Top }

        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { SetFields(value, m_AnchorMax, m_Pivot, m_SizeDelta); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { SetFields(m_AnchorMin, value, m_Pivot, m_SizeDelta); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { SetFields(m_AnchorMin, m_AnchorMax, value, m_SizeDelta); }
        }

        public Vector2 sizeDelta
        {
            get { Refresh(); return m_SizeDelta; }
            set { SetFields(m_AnchorMin, m_AnchorMax, m_Pivot, value); }
        }

        /// <summary>The pivot's position relative to the anchor reference point.</summary>
        public Vector2 anchoredPosition
        {
            get { Refresh(); return RawAnchored(); }
            set { Refresh(); SetAnchoredRaw(value); }
        }

        /// <summary>The lower left corner relative to the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                Vector2 moved = anchoredPosition + Vector2.Scale(offset, Vector2.one - m_Pivot);
                sizeDelta = m_SizeDelta - offset;
                anchoredPosition = moved;
            }
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                Vector2 moved = anchoredPosition + Vector2.Scale(offset, m_Pivot);
                sizeDelta = m_SizeDelta + offset;
                anchoredPosition = moved;
            }
        }

        /// <summary>The rectangle in local space: its origin is at minus pivot times size.</summary>
        public Rect rect
        {
            get { Refresh(); return RawRect(); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            float parentSize = Get(ParentRect().size, i);
            Vector2 delta = Set(m_SizeDelta, i, size - parentSize * (Get(m_AnchorMax, i) - Get(m_AnchorMin, i)));
            SetFields(m_AnchorMin, m_AnchorMax, m_Pivot, delta);
        }

        /// <summary>Anchors the rect to one parent edge, inset from it and with the size given.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool end = edge == Edge.Top;
            int i = end ? 1 : 0;
            float anchor = end ? 1f : 0f;
            SetFields(Set(m_AnchorMin, i, anchor), Set(m_AnchorMax, i, anchor), m_Pivot, Set(m_SizeDelta, i, size));
            float p = Get(m_Pivot, i);
            SetAnchoredRaw(Set(RawAnchored(), i, end ? -inset - size * (1f - p) : inset + size * p));
        }

        // ---- internals ----

        internal static float Get(Vector2 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        internal static Vector2 Set(Vector2 v, int axis, float value)
        {
            if (axis == 0)
            {
                v.x = value;
            }
            else
            {
                v.y = value;
            }
            return v;
        }

        Rect ParentRect()
        {
            var p = parent as RectTransform;
            return p != null ? p.RawRect() : new Rect(0f, 0f, 0f, 0f);
        }

        internal Rect RawRect()
        {
            Vector2 size = Vector2.Scale(ParentRect().size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
            return new Rect(-Vector2.Scale(m_Pivot, size), size);
        }

        Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            Vector2 anchor = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return p.position + Vector2.Scale(p.size, anchor);
        }

        internal Vector2 RawAnchored()
        {
            Vector3 lp = localPosition;
            return new Vector2(lp.x, lp.y) - AnchorReference();
        }

        internal void SetAnchoredRaw(Vector2 value)
        {
            Vector2 reference = AnchorReference();
            localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
        }

        /// <summary>
        /// Changes the rectangle's fields, keeping the anchoredPosition of this rect and of every
        /// rect below it (their places follow the new parent rects).
        /// </summary>
        internal void SetFields(Vector2 min, Vector2 max, Vector2 newPivot, Vector2 size)
        {
            if (min == m_AnchorMin && max == m_AnchorMax && newPivot == m_Pivot && size == m_SizeDelta)
            {
                return;
            }
            var tree = new List<GameObject>();
            gameObject.Flatten(tree);
            var kept = new List<KeyValuePair<RectTransform, Vector2>>();
            foreach (GameObject go in tree)
            {
                if (go.transform is RectTransform r)
                {
                    kept.Add(new KeyValuePair<RectTransform, Vector2>(r, r.RawAnchored()));
                }
            }
            m_AnchorMin = min;
            m_AnchorMax = max;
            m_Pivot = newPivot;
            m_SizeDelta = size;
            foreach (var k in kept)
            {
                k.Key.SetAnchoredRaw(k.Value);
            }
        }

        /// <summary>Brings the root canvas above this rect up to the screen's current size.</summary>
        internal void Refresh()
        {
            Canvas top = null;
            for (Canvas c = Canvas.Above(this); c != null; c = Canvas.Above(c.transform.parent))
            {
                top = c;
            }
            if (top != null)
            {
                top.Drive();
            }
        }

        /// <summary>What a screen-space root canvas imposes: screen-sized rect at the screen's centre, scaled.</summary>
        internal void DriveAsRoot(Vector2 size, Vector3 centre, float scale)
        {
            SetFields(Vector2.zero, Vector2.zero, new Vector2(0.5f, 0.5f), size);
            if (position != centre)
            {
                position = centre;
            }
            Vector3 s = new Vector3(scale, scale, scale);
            if (localScale != s)
            {
                localScale = s;
            }
        }
    }

    /// <summary>
    /// Screen and rect conversions for screen-space overlay canvases: a world position there is a
    /// screen pixel, and screen rays run along +z. The camera argument is taken as the engine's
    /// overlay case whatever it is, so these stay each other's inverse.
    /// </summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPoint(rect, screenPoint, out world))
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return new Vector2(worldPoint.x, worldPoint.y);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }

        /// <summary>Where the screen ray through the point meets the rect's plane (false when edge-on).</summary>
        static bool ScreenPointToWorldPoint(RectTransform rect, Vector2 screenPoint, out Vector3 world)
        {
            world = Vector3.zero;
            if (rect == null)
            {
                return false;
            }
            rect.Refresh();
            Vector3 normal = rect.rotation * Vector3.back;
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, 0f);
            float facing = Vector3.Dot(Vector3.forward, normal);
            if (Mathf.Abs(facing) < 1e-6f)
            {
                return false;
            }
            float distance = Vector3.Dot(rect.position - origin, normal) / facing;
            world = origin + Vector3.forward * distance;
            return true;
        }
    }
}
