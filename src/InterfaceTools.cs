using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace MiniatureTools
{
    public static class InterfaceTools
    {
        /// <summary>
        /// Adds a horizontal or vertical layout group to the object, set up as given, and returns it.
        /// </summary>
        public static T AddLayoutGroup<T>(GameObject gameObject, float spacing, TextAnchor childAlignment,
            bool childControlWidth, bool childControlHeight,
            bool childForceExpandWidth = true, bool childForceExpandHeight = true) where T : HorizontalOrVerticalLayoutGroup
        {
            T group = gameObject.AddComponent<T>();
            group.spacing = spacing;
            group.childAlignment = childAlignment;
            group.childControlWidth = childControlWidth;
            group.childControlHeight = childControlHeight;
            group.childForceExpandWidth = childForceExpandWidth;
            group.childForceExpandHeight = childForceExpandHeight;
            return group;
        }

        /// <summary>
        /// The term's text in the current language with every token replaced; e.g. "%count%" by "3".
        /// An unknown term gives its own name.
        /// </summary>
        public static string GetReplacedText(string term, string token, string replacement)
        {
            string text = LocalizationManager.GetTranslation(term);
            if (text == null)
            {
                Debug.LogWarning("Missing term '" + term + "'.");
                text = term;
            }
            return text.Replace(token, replacement);
        }

        /// <summary>
        /// A copy of the findable for its preview in the targets list: inside the locator, fitted to
        /// its rect, named as a clone (so Findable does not count it), without the components its
        /// componentsToRemoveInInterface lists and without what makes it tappable.
        /// </summary>
        public static GameObject CreateInterfaceFindable(RectTransform locator, Findable findable)
        {
            GameObject copy = CreateInterfaceCopy(locator, findable.gameObject, findable.componentsToRemoveInInterface);
            FitToRect(copy.transform, locator);
            return copy;
        }

        /// <summary>
        /// A copy of a credits figure for its circle, made as CreateInterfaceFindable makes one; the
        /// circle places and sizes it itself each frame.
        /// </summary>
        public static GameObject CreateInterfaceCredits(RectTransform locator, TriggerCredits credits)
        {
            Findable findable = credits.GetComponent<Findable>();
            return CreateInterfaceCopy(locator, credits.gameObject, findable != null ? findable.componentsToRemoveInInterface : null);
        }

        static GameObject CreateInterfaceCopy(RectTransform locator, GameObject original, MonoBehaviour[] componentsToRemove)
        {
            // Instantiate names the copy "(Clone)" before its Awake, so Findable does not count it.
            GameObject copy = Object.Instantiate(original);

            if (componentsToRemove != null)
            {
                foreach (MonoBehaviour component in componentsToRemove)
                {
                    Component counterpart = FindCounterpart(original.transform, copy.transform, component);
                    if (counterpart != null)
                    {
                        Object.DestroyImmediate(counterpart);
                    }
                }
            }
            // Triggers first: they require their colliders.
            foreach (TriggerBehaviour trigger in copy.GetComponentsInChildren<TriggerBehaviour>(true))
            {
                Object.DestroyImmediate(trigger);
            }
            foreach (Collider2D collider in copy.GetComponentsInChildren<Collider2D>(true))
            {
                Object.DestroyImmediate(collider);
            }

            copy.transform.SetParent(locator, false);
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            return copy;
        }

        /// <summary>
        /// The component of the copy at the same place in the hierarchy as the original's; null for
        /// one outside the original's hierarchy.
        /// </summary>
        static Component FindCounterpart(Transform originalRoot, Transform copyRoot, Component component)
        {
            if (component == null)
            {
                return null;
            }
            List<int> path = new List<int>();
            Transform transform = component.transform;
            while (transform != originalRoot)
            {
                if (transform == null || transform.parent == null)
                {
                    return null;
                }
                path.Add(ChildIndex(transform));
                transform = transform.parent;
            }

            Transform match = copyRoot;
            for (int i = path.Count - 1; i >= 0; i--)
            {
                if (path[i] >= match.childCount)
                {
                    return null;
                }
                match = match.GetChild(path[i]);
            }

            int index = System.Array.IndexOf(component.GetComponents<Component>(), component);
            Component[] candidates = match.GetComponents<Component>();
            if (index < 0 || index >= candidates.Length || candidates[index].GetType() != component.GetType())
            {
                return null;
            }
            return candidates[index];
        }

        static int ChildIndex(Transform child)
        {
            Transform parent = child.parent;
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i) == child)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Scales the copy so the bounds of its shown sprites fit the locator's rect, and centres them in it.
        /// </summary>
        static void FitToRect(Transform copy, RectTransform locator)
        {
            bool any = false;
            Vector2 min = Vector2.zero;
            Vector2 max = Vector2.zero;
            foreach (SpriteRenderer renderer in copy.GetComponentsInChildren<SpriteRenderer>())
            {
                if (!renderer.enabled || renderer.sprite == null)
                {
                    continue;
                }
                Bounds bounds = renderer.bounds;
                for (int corner = 0; corner < 4; corner++)
                {
                    Vector3 world = new Vector3(corner % 2 == 0 ? bounds.min.x : bounds.max.x,
                                                corner < 2 ? bounds.min.y : bounds.max.y, bounds.center.z);
                    Vector2 local = locator.InverseTransformPoint(world);
                    min = any ? Vector2.Min(min, local) : local;
                    max = any ? Vector2.Max(max, local) : local;
                    any = true;
                }
            }
            if (!any)
            {
                return;
            }

            Vector2 size = max - min;
            Rect rect = locator.rect;
            float scale;
            if (size.x > 0f && size.y > 0f)
            {
                scale = Mathf.Min(rect.width / size.x, rect.height / size.y);
            }
            else if (size.x > 0f || size.y > 0f)
            {
                scale = size.x > 0f ? rect.width / size.x : rect.height / size.y;
            }
            else
            {
                scale = 1f;
            }

            // The copy's origin sits at the locator's, so scaling moves the sprites' centre from c to c * scale.
            Vector2 center = (min + max) * 0.5f;
            copy.localScale = copy.localScale * scale;
            Vector2 position = rect.center - center * scale;
            copy.localPosition = new Vector3(position.x, position.y, 0f);
        }
    }
}
