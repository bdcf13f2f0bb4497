// Stand-in for Unity's art assets (Texture, Material, Shader, AudioClip, AnimationClip...); blank placeholders, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of textures: a size and sampling settings, no pixels drawn.</summary>
    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A texture that keeps its pixels in memory.</summary>
    public partial class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        /// <summary>
        /// The linear flag is dropped in this stub, unlike Unity, where it makes the texture use a
        /// linear rather than sRGB color space.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            base.width = width;
            base.height = height;
            this.format = format;
            m_Pixels = new Color[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
        }

        /// <summary>
        /// Copies nothing in this stub; Unity reads the given screen or render target pixels into
        /// the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }

    /// <summary>A render target placeholder.</summary>
    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            base.width = width;
            base.height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public void Release() { }
    }

    /// <summary>A shader placeholder found by name.</summary>
    public partial class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // In this stub any name gives a shader, made and kept on first use, unlike Unity,
            // which returns null for a shader it cannot find.
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    /// <summary>A material: a shader and the named values set on it.</summary>
    public partial class Material : Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            if (source != null)
            {
                shader = source.shader;
                name = source.name;
                foreach (KeyValuePair<string, object> kv in source.m_Values) m_Values[kv.Key] = kv.Value;
                renderQueue = source.renderQueue;
            }
        }

        /// <summary>
        /// The shader source in contents is ignored in this stub, whereas Unity builds a shader
        /// from it.
        /// </summary>
        public Material(string contents)
        {
            name = "";
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        private T Get<T>(string key, T def)
        {
            object v;
            return m_Values.TryGetValue(key, out v) && v is T ? (T)v : def;
        }

        public void SetColor(string propertyName, Color color) { m_Values[propertyName] = color; }

        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }

        public void SetTexture(string propertyName, Texture texture) { m_Values[propertyName] = texture; }

        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Values[propertyName + "_ST_offset"] = offset; }

        public void SetTextureScale(string propertyName, Vector2 scale) { m_Values[propertyName + "_ST_scale"] = scale; }
    }

    /// <summary>A sound placeholder (no samples).</summary>
    public partial class AudioClip : Object
    {
        public float length { get; set; }
        public bool isReadyToPlay { get { return true; } }
    }

    /// <summary>An animation clip placeholder (a length and a wrap mode).</summary>
    public partial class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    /// <summary>A call to a script method at a time of an animation clip.</summary>
    public sealed partial class AnimationEvent
    {
        public string functionName { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
    }

    /// <summary>Base of data assets made by scripts.</summary>
    public partial class ScriptableObject : Object
    {
    }
}
