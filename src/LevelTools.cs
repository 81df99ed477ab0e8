using System.Collections.Generic;
using UnityEngine;

namespace MiniatureTools
{
    /// <summary>
    /// Depth sorting and overlap checks for the sprites of a level. Lower on screen is nearer the
    /// viewer, so a lower y gives a higher sorting order.
    /// </summary>
    public static class LevelTools
    {
        /// <summary>
        /// Each centimetre of height gives a band of this many orders, room for a character's parts.
        /// </summary>
        const int ordersPerCentimetre = 5;

        /// <summary>
        /// The sorting order of a sprite standing at height y; e.g. y 1.5 gives -750.
        /// </summary>
        static int DepthOrder(float y)
        {
            return -Mathf.RoundToInt(y * 100f) * ordersPerCentimetre;
        }

        public static void SortDepth(SpriteRenderer spriteRenderer)
        {
            spriteRenderer.sortingOrder = DepthOrder(spriteRenderer.transform.position.y);
        }

        /// <summary>
        /// Puts the character's parts just in front of a sprite at the same height (its lowest part
        /// one above that sprite's order), keeping their order among themselves.
        /// </summary>
        public static void SortCharacterDepth(Character character)
        {
            SetCharacterSortOrder(character, DepthOrder(character.transform.position.y) + 1);
        }

        /// <summary>
        /// Shifts all parts of the character together so its lowest part gets sortOrder; the gaps
        /// between the parts (as CharacterWalker.OnSort sets them around the body) stay.
        /// </summary>
        public static void SetCharacterSortOrder(Character character, int sortOrder)
        {
            List<SpriteRenderer> parts = GetParts(character);
            if (parts.Count == 0)
            {
                return;
            }

            int lowest = int.MaxValue;
            foreach (SpriteRenderer part in parts)
            {
                if (part.sortingOrder < lowest)
                {
                    lowest = part.sortingOrder;
                }
            }

            int shift = sortOrder - lowest;
            foreach (SpriteRenderer part in parts)
            {
                part.sortingOrder += shift;
            }
        }

        /// <summary>
        /// The renderers among the given ones whose bounds overlap any part of the character; its
        /// own parts are left out.
        /// </summary>
        public static SpriteRenderer[] GetOverlappingSprites(Character character, SpriteRenderer[] renderers)
        {
            List<SpriteRenderer> parts = GetParts(character);
            List<SpriteRenderer> result = new List<SpriteRenderer>();
            foreach (SpriteRenderer renderer in renderers)
            {
                if (!IsLive(renderer) || parts.Contains(renderer))
                {
                    continue;
                }
                foreach (SpriteRenderer part in parts)
                {
                    if (Overlap(part.bounds, renderer.bounds))
                    {
                        result.Add(renderer);
                        break;
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The renderers among the given ones whose bounds overlap the sprite's; the sprite itself
        /// is left out.
        /// </summary>
        public static SpriteRenderer[] GetOverlappingSprites(SpriteRenderer spriteRenderer, SpriteRenderer[] renderers)
        {
            List<SpriteRenderer> result = new List<SpriteRenderer>();
            foreach (SpriteRenderer renderer in renderers)
            {
                if (IsLive(renderer) && renderer != spriteRenderer && Overlap(spriteRenderer.bounds, renderer.bounds))
                {
                    result.Add(renderer);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The renderers among the given ones on the given sorting layer whose bounds overlap the
        /// world space bounds.
        /// </summary>
        public static SpriteRenderer[] GetOverlappingSpritesByBounds(Bounds bounds, SpriteRenderer[] renderers, int sortingLayerID)
        {
            List<SpriteRenderer> result = new List<SpriteRenderer>();
            foreach (SpriteRenderer renderer in renderers)
            {
                if (IsLive(renderer) && renderer.sortingLayerID == sortingLayerID && Overlap(bounds, renderer.bounds))
                {
                    result.Add(renderer);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The character's part renderers that are set.
        /// </summary>
        static List<SpriteRenderer> GetParts(Character character)
        {
            List<SpriteRenderer> parts = new List<SpriteRenderer>(character.parts);
            parts.RemoveAll(part => part == null);
            return parts;
        }

        static bool IsLive(SpriteRenderer renderer)
        {
            return renderer != null && renderer.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Overlap on screen: x and y only, as depth here is the sorting order, not z. Touching
        /// edges count.
        /// </summary>
        static bool Overlap(Bounds a, Bounds b)
        {
            return Mathf.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x
                && Mathf.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y;
        }
    }
}
