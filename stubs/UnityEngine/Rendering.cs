// Engine stand-in: renderers, sprites, textures, materials, shaders and gizmos. Nothing is drawn;
// renderers and sprites keep their settings and give real bounds, materials keep the values
// they are given so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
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

        public Texture2D texture { get; private set; }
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
            sprite.texture = texture;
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
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy with the same shader and values.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        /// <summary>0 for a value never set.</summary>
        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        /// <summary>Clear (all zero) for a value never set.</summary>
        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public bool HasProperty(string name)
        {
            return floats.ContainsKey(name) || colors.ContainsKey(name);
        }
    }

    /// <summary>
    /// The project's sorting layers. "Default" has id 0; a name seen for the first time is added
    /// after the others (scenes are built in code, so naming a layer defines it).
    /// </summary>
    public static class SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int id = names.IndexOf(name);
            if (id < 0)
            {
                names.Add(name);
                id = names.Count - 1;
            }
            return id;
        }

        /// <summary>Empty for an unknown id.</summary>
        public static string IDToName(int id)
        {
            return id >= 0 && id < names.Count ? names[id] : "";
        }

        /// <summary>The layer's place in the drawing order, 0 first.</summary>
        public static int GetLayerValueFromID(int id)
        {
            return id;
        }
    }

    public class Renderer : Component
    {
        [System.NonSerialized] Material ownMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        public Material sharedMaterial { get; set; }

        /// <summary>This renderer's own copy of sharedMaterial, made on first use.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial != null && !ReferenceEquals(ownMaterial, sharedMaterial))
                {
                    ownMaterial = new Material(sharedMaterial);
                    sharedMaterial = ownMaterial;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = ownMaterial = value;
            }
        }

        /// <summary>World axis-aligned box; empty at the position for a plain renderer.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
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
