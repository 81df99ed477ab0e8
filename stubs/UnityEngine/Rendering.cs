// Engine stand-in: renderers, sprites, textures, materials, shaders and gizmos. Nothing is drawn;
// renderers and sprites keep their settings and give real bounds, materials keep the float
// values they are given so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        Sprite() { }

        /// <summary>The sprite's area of its texture, in pixels.</summary>
        public Rect rect { get; private set; }
        /// <summary>In pixels from the bottom left of rect.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>In the sprite's own units around its pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = (rect.size / 2f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }

        /// <summary>pivot goes from (0,0), bottom left, to (1,1), top right, of rect.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.name = texture != null ? texture.name : "";
            return sprite;
        }
    }

    public class Shader : Object
    {
        Shader() { }

        /// <summary>Every name gives a shader of that name.</summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        /// <summary>0 for a value never set.</summary>
        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>Nothing reads colours back, so they are not kept.</summary>
        public void SetColor(string name, Color value) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>The sorting layer; 0, the default one, unless a scene sets another.</summary>
        public int sortingLayerID { get; set; }

        /// <summary>World axis-aligned box; empty at the position for a plain renderer.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        /// <summary>Mirrors the sprite about its pivot.</summary>
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        /// <summary>
        /// The sprite's box (size from pixels and pixelsPerUnit, placed by its pivot and the flips)
        /// through the transform's position, rotation and scale; empty at the position with no sprite.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                Bounds local = sprite.bounds;
                float xMin = flipX ? -local.max.x : local.min.x, xMax = flipX ? -local.min.x : local.max.x;
                float yMin = flipY ? -local.max.y : local.min.y, yMax = flipY ? -local.min.y : local.max.y;
                Bounds world = new Bounds(transform.TransformPoint(new Vector3(xMin, yMin, 0f)), Vector3.zero);
                world.Encapsulate(transform.TransformPoint(new Vector3(xMax, yMin, 0f)));
                world.Encapsulate(transform.TransformPoint(new Vector3(xMin, yMax, 0f)));
                world.Encapsulate(transform.TransformPoint(new Vector3(xMax, yMax, 0f)));
                return world;
            }
        }
    }

    /// <summary>Editor drawing: the stand-in has no editor view, so it keeps only the colour.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
