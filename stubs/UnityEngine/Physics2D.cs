// Engine stand-in: 2D colliders and the ray query the game taps with. Shapes live in the
// object's local x/y plane (offset, then the transform); a ray meets a collider where it crosses
// the plane at the collider's world z.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>
        /// Fills results with the enabled colliders of active objects that the ray passes through
        /// within distance, nearest first, and returns how many it filled.
        /// </summary>
        public static int GetRayIntersectionNonAlloc(Ray ray, RaycastHit2D[] results, float distance = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // A ray parallel to the plane crosses no collider.
            if (ray.direction.z == 0f)
            {
                return 0;
            }
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!collider.enabled)
                {
                    continue;
                }
                float along = (collider.transform.position.z - ray.origin.z) / ray.direction.z;
                if (along < 0f || along > distance)
                {
                    continue;
                }
                Vector3 point = ray.GetPoint(along);
                if (collider.OverlapPoint(point))
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = along });
                }
            }
            int count = 0;
            foreach (RaycastHit2D hit in hits.OrderBy(h => h.distance))
            {
                if (count == results.Length)
                {
                    break;
                }
                results[count++] = hit;
            }
            return count;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        /// <summary>Along the ray from its origin.</summary>
        public float distance { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>Whether the world point lies inside the shape, looked at in the collider's plane.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Contains(new Vector2(local.x, local.y) - offset);
        }

        /// <summary>Point relative to the offset, in local space.</summary>
        internal abstract bool Contains(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool Contains(Vector2 point)
        {
            return System.Math.Abs(point.x) <= size.x / 2f && System.Math.Abs(point.y) <= size.y / 2f;
        }
    }

    /// <summary>A closed outline in local space; no point is inside until it has one.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override bool Contains(Vector2 point)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
