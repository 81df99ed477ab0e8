// Engine stand-in: Camera and Ray. The projection is computed for real from the camera's
// transform (position and rotation) and Screen.width/height: orthographic, as the game's cameras
// are. The camera looks along its local +z.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Kept only: the projection is always orthographic.</summary>
        public bool orthographic { get; set; } = true;
        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; } = 0.3f;

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The first active, enabled camera tagged "MainCamera"; null when there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Live<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Half width and half height of the view.
        Vector2 HalfView
        {
            get { return new Vector2(orthographicSize * aspect, orthographicSize); }
        }

        Vector3 ToCameraSpace(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        Vector3 ToWorldSpace(Vector3 local)
        {
            return transform.position + transform.rotation * local;
        }

        /// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = ToCameraSpace(position);
            Vector2 half = HalfView;
            return new Vector3(0.5f + local.x / (2f * half.x), 0.5f + local.y / (2f * half.y), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView;
            return ToWorldSpace(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        /// <summary>Pixels from the bottom left of the screen, z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        /// <summary>z of the screen point is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        /// <summary>From the screen point on the near plane, along the camera's view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            viewport.z = nearClipPlane;
            Vector3 origin = ViewportToWorldPoint(viewport);
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        /// <summary>Always of length one.</summary>
        public Vector3 direction { get; }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + origin + ", Dir: " + direction;
        }
    }
}
