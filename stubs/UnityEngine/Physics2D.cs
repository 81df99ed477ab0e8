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
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!collider.enabled || !collider.gameObject.activeInHierarchy || ray.direction.z == 0f)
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
                    hits.Add(new RaycastHit2D { collider = collider, point = point, distance = along });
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
        /// <summary>Where the ray met the collider, in world space.</summary>
        public Vector2 point { get; set; }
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

        /// <summary>World axis-aligned box around the shape; empty at the position when it has no points.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds result = new Bounds(transform.position, Vector3.zero);
                bool first = true;
                foreach (Vector2 corner in Outline())
                {
                    Vector3 world = transform.TransformPoint(corner + offset);
                    if (first)
                    {
                        result = new Bounds(world, Vector3.zero);
                        first = false;
                    }
                    else
                    {
                        result.Encapsulate(world);
                    }
                }
                return result;
            }
        }

        /// <summary>Point relative to the offset, in local space.</summary>
        internal abstract bool Contains(Vector2 point);

        internal abstract IEnumerable<Vector2> Outline();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool Contains(Vector2 point)
        {
            return System.Math.Abs(point.x) <= size.x / 2f && System.Math.Abs(point.y) <= size.y / 2f;
        }

        internal override IEnumerable<Vector2> Outline()
        {
            Vector2 half = size / 2f;
            yield return new Vector2(-half.x, -half.y);
            yield return new Vector2(half.x, -half.y);
            yield return new Vector2(half.x, half.y);
            yield return new Vector2(-half.x, half.y);
        }
    }

    /// <summary>
    /// One or more closed paths; a point is inside when it is inside an odd number of them
    /// (so a path within another makes a hole). It has no paths until some are given.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        // Replaced, never changed in place, so a copy of the component never shares a change.
        Vector2[][] paths = new Vector2[0][];

        /// <summary>The first path; setting it leaves that one path.</summary>
        public Vector2[] points
        {
            get { return paths.Length > 0 ? (Vector2[])paths[0].Clone() : new Vector2[0]; }
            set { paths = new Vector2[][] { (Vector2[])value.Clone() }; }
        }

        /// <summary>Added paths are empty.</summary>
        public int pathCount
        {
            get { return paths.Length; }
            set
            {
                Vector2[][] resized = new Vector2[value][];
                for (int i = 0; i < value; i++)
                {
                    resized[i] = i < paths.Length ? paths[i] : new Vector2[0];
                }
                paths = resized;
            }
        }

        public Vector2[] GetPath(int index)
        {
            return (Vector2[])paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] points)
        {
            pathCount = System.Math.Max(pathCount, index + 1);
            paths[index] = (Vector2[])points.Clone();
        }

        internal override bool Contains(Vector2 point)
        {
            bool inside = false;
            foreach (Vector2[] path in paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[i], b = path[j];
                    if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        internal override IEnumerable<Vector2> Outline()
        {
            return paths.SelectMany(p => p);
        }
    }
}
