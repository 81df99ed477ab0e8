using UnityEngine;

namespace MiniatureTools
{
    /// <summary>
    /// Angles and closest points on lines in the plane, and the vector extensions the game uses.
    /// Angles are in degrees, counter-clockwise from the positive x axis.
    /// </summary>
    public static class MathVector
    {
        /// <summary>
        /// The angle of a direction, from -180 to 180 degrees; e.g. (0, 1) gives 90.
        /// </summary>
        public static float ToAngle(Vector2 direction)
        {
            return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// The unit direction of an angle in degrees, with z 0; e.g. 90 gives (0, 1, 0).
        /// </summary>
        public static Vector3 ToVector3(this float angle)
        {
            float radians = angle * Mathf.Deg2Rad;
            return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
        }

        public static Vector3 ToVector3(this Vector2 vector)
        {
            return new Vector3(vector.x, vector.y, 0f);
        }

        /// <summary>
        /// The point of the endless line through a and b nearest to point (a when a and b coincide).
        /// </summary>
        public static Vector2 ClosestPointOnLine(Vector2 a, Vector2 b, Vector2 point)
        {
            return a + (b - a) * LineFraction(a, b, point);
        }

        /// <summary>
        /// The point of the segment from a to b nearest to point: past either end it is that end.
        /// </summary>
        public static Vector2 ClosestPointOnLineSegment(Vector2 a, Vector2 b, Vector2 point)
        {
            return a + (b - a) * Mathf.Clamp01(LineFraction(a, b, point));
        }

        /// <summary>
        /// Where the projection of point falls along a to b: 0 at a, 1 at b.
        /// </summary>
        static float LineFraction(Vector2 a, Vector2 b, Vector2 point)
        {
            Vector2 line = b - a;
            float lengthSquared = line.sqrMagnitude;
            if (lengthSquared == 0f)
            {
                return 0f;
            }
            return Vector2.Dot(point - a, line) / lengthSquared;
        }
    }
}
