// Engine stand-in: written from the game's calls, not the engine's source.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Overrides the minimum size a layout group reads for this child (-1: not set), or keeps it out of layout.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
        public float minWidth = -1f;
        public float minHeight = -1f;
    }

    /// <summary>Sizes its rect to the preferred size of its layout group on the axes asked.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }

        public FitMode horizontalFit = FitMode.Unconstrained;
        public FitMode verticalFit = FitMode.Unconstrained;

        internal void Fit(int axis)
        {
            FitMode mode = axis == 0 ? horizontalFit : verticalFit;
            if (mode == FitMode.Unconstrained)
            {
                return;
            }
            var rt = (RectTransform)transform;
            float min, preferred, flexible;
            LayoutRunner.Sizes(rt, axis, true, out min, out preferred, out flexible);
            rt.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, preferred);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment = TextAnchor.UpperLeft;

        // Totals found by the last calculation: [0] horizontal, [1] vertical.
        [System.NonSerialized] internal float[] totalMin = new float[2], totalPreferred = new float[2], totalFlexible = new float[2];

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>The children that take part: active, with a rect, and not ignoring layout.</summary>
        internal List<RectTransform> LayoutChildren()
        {
            var list = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                var element = LayoutRunner.First<LayoutElement>(child);
                if (element != null && element.ignoreLayout)
                {
                    continue;
                }
                list.Add(child);
            }
            return list;
        }

        internal float Padding(int axis)
        {
            return axis == 0 ? padding.left + padding.right : padding.top + padding.bottom;
        }

        /// <summary>Where the content of the given size starts on the axis, from the alignment.</summary>
        internal float StartOffset(int axis, float requiredWithoutPadding)
        {
            float surplus = RectTransform.Get(rectTransform.RawRect().size, axis) - requiredWithoutPadding - Padding(axis);
            return (axis == 0 ? padding.left : padding.top) + surplus * Alignment(axis);
        }

        internal float Alignment(int axis)
        {
            int a = (int)childAlignment;
            return (axis == 0 ? a % 3 : a / 3) * 0.5f;
        }

        /// <summary>Places a child from the parent's left (axis 0) or top (axis 1) edge.</summary>
        internal static void Place(RectTransform child, int axis, float position, float size)
        {
            child.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, position, size);
        }

        internal abstract void CalculateAxis(int axis);

        internal abstract void SetAxis(int axis);
    }

    /// <summary>
    /// Lays its children in a row (horizontal) or column (vertical): spacing between them, padding
    /// around, aligned by childAlignment. With childControl the group sets the children's sizes
    /// from their minimum, preferred and flexible sizes; with childForceExpand they share the
    /// spare room (and fill the other axis).
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
        public bool childControlWidth;
        public bool childControlHeight;

        internal abstract bool IsVertical { get; }

        bool Control(int axis)
        {
            return axis == 0 ? childControlWidth : childControlHeight;
        }

        bool Expand(int axis)
        {
            return axis == 0 ? childForceExpandWidth : childForceExpandHeight;
        }

        void ChildSizes(RectTransform child, int axis, out float min, out float preferred, out float flexible)
        {
            LayoutRunner.Sizes(child, axis, Control(axis), out min, out preferred, out flexible);
            if (Expand(axis))
            {
                flexible = Mathf.Max(flexible, 1f);
            }
        }

        internal override void CalculateAxis(int axis)
        {
            bool along = (axis == 1) == IsVertical;
            float pad = Padding(axis), min = pad, preferred = pad, flexible = 0f;
            var children = LayoutChildren();
            foreach (var child in children)
            {
                float cMin, cPreferred, cFlexible;
                ChildSizes(child, axis, out cMin, out cPreferred, out cFlexible);
                if (along)
                {
                    min += cMin + spacing;
                    preferred += cPreferred + spacing;
                    flexible += cFlexible;
                }
                else
                {
                    min = Mathf.Max(min, cMin + pad);
                    preferred = Mathf.Max(preferred, cPreferred + pad);
                    flexible = Mathf.Max(flexible, cFlexible);
                }
            }
            if (along && children.Count > 0)
            {
                min -= spacing;
                preferred -= spacing;
            }
            totalMin[axis] = min;
            totalPreferred[axis] = Mathf.Max(min, preferred);
            totalFlexible[axis] = flexible;
        }

        internal override void SetAxis(int axis)
        {
            float size = RectTransform.Get(rectTransform.RawRect().size, axis);
            bool along = (axis == 1) == IsVertical;
            float alignment = Alignment(axis);
            var children = LayoutChildren();
            if (!along)
            {
                float inner = size - Padding(axis);
                foreach (var child in children)
                {
                    float min, preferred, flexible;
                    ChildSizes(child, axis, out min, out preferred, out flexible);
                    float required = Mathf.Max(min, Mathf.Min(inner, flexible > 0f ? size : preferred));
                    float start = StartOffset(axis, required);
                    PlaceChild(child, axis, start, required, alignment);
                }
                return;
            }

            float position = axis == 0 ? padding.left : padding.top;
            float surplus = size - totalPreferred[axis], perFlexible = 0f;
            if (surplus > 0f)
            {
                if (totalFlexible[axis] == 0f)
                {
                    position = StartOffset(axis, totalPreferred[axis] - Padding(axis));
                }
                else
                {
                    perFlexible = surplus / totalFlexible[axis];
                }
            }
            float minToPreferred = 0f;
            if (totalMin[axis] != totalPreferred[axis])
            {
                minToPreferred = Mathf.Clamp01((size - totalMin[axis]) / (totalPreferred[axis] - totalMin[axis]));
            }
            foreach (var child in children)
            {
                float min, preferred, flexible;
                ChildSizes(child, axis, out min, out preferred, out flexible);
                float childSize = min + (preferred - min) * minToPreferred + flexible * perFlexible;
                PlaceChild(child, axis, position, childSize, alignment);
                position += childSize + spacing;
            }
        }

        /// <summary>Sets a controlled child to the cell; an uncontrolled one keeps its size, aligned in the cell.</summary>
        void PlaceChild(RectTransform child, int axis, float position, float cellSize, float alignment)
        {
            if (Control(axis))
            {
                Place(child, axis, position, cellSize);
            }
            else
            {
                float own = RectTransform.Get(child.RawRect().size, axis);
                Place(child, axis, position + (cellSize - own) * alignment, own);
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override bool IsVertical
        {
            get { return false; }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override bool IsVertical
        {
            get { return true; }
        }
    }

    /// <summary>
    /// The layout pass of Canvas.ForceUpdateCanvases, per axis (horizontal first): the groups'
    /// sizes are found from the deepest up, then fitters and groups set sizes and places from the
    /// top down, so a nested group is sized by its parent before it places its own children.
    /// Rects are read raw: Canvas.ForceUpdateCanvases has brought the root canvases up already.
    /// </summary>
    internal static class LayoutRunner
    {
        /// <summary>The first active component of the type on the rect's object, or null.</summary>
        internal static T First<T>(RectTransform rt) where T : UIBehaviour
        {
            foreach (var c in rt.GetComponents<T>())
            {
                if (c.IsActive())
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// A rect's sizes on an axis as a parent group reads them. Without control: its current size,
        /// not flexible. With control: its own group's totals (the LayoutElement's minimum where set),
        /// else its rect size (or that minimum), not flexible.
        /// </summary>
        internal static void Sizes(RectTransform rt, int axis, bool control, out float min, out float preferred, out float flexible)
        {
            float own = RectTransform.Get(rt.RawRect().size, axis);
            if (!control)
            {
                min = preferred = own;
                flexible = 0f;
                return;
            }
            var e = First<LayoutElement>(rt);
            var g = First<LayoutGroup>(rt);
            float eMin = e == null ? -1f : (axis == 0 ? e.minWidth : e.minHeight);
            min = eMin >= 0f ? eMin : (g != null ? g.totalMin[axis] : 0f);
            preferred = Mathf.Max(min, g != null ? g.totalPreferred[axis] : eMin >= 0f ? eMin : own);
            flexible = g != null ? g.totalFlexible[axis] : 0f;
        }

        static int Depth(Transform t)
        {
            int depth = 0;
            for (t = t.parent; t != null; t = t.parent)
            {
                depth++;
            }
            return depth;
        }

        internal static void Run()
        {
            var rects = new List<RectTransform>();
            foreach (var g in Object.FindObjectsOfType<LayoutGroup>())
            {
                if (g.IsActive() && g.rectTransform != null)
                {
                    rects.Add(g.rectTransform);
                }
            }
            foreach (var f in Object.FindObjectsOfType<ContentSizeFitter>())
            {
                if (f.IsActive() && f.transform is RectTransform rt)
                {
                    rects.Add(rt);
                }
            }
            rects = rects.Distinct().OrderBy(Depth).ToList();
            for (int axis = 0; axis < 2; axis++)
            {
                for (int i = rects.Count - 1; i >= 0; i--)
                {
                    First<LayoutGroup>(rects[i])?.CalculateAxis(axis);
                }
                foreach (var rt in rects)
                {
                    foreach (var f in rt.GetComponents<ContentSizeFitter>())
                    {
                        if (f.IsActive())
                        {
                            f.Fit(axis);
                        }
                    }
                    First<LayoutGroup>(rt)?.SetAxis(axis);
                }
            }
        }
    }
}
