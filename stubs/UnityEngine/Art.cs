// Stand-in for Unity's art assets (Texture, Material, Shader, Mesh, AudioClip, AnimationClip...); blank placeholders, not the engine.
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
        public int anisoLevel { get; set; }
        public float mipMapBias { get; set; }
    }

    /// <summary>A texture that keeps its pixels in memory.</summary>
    public partial class Texture2D : Texture
    {
        private Color[] m_Pixels;
        private byte[] m_Encoded;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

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

        public int mipmapCount { get { return 1; } }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) return m_Pixels[y * width + x];
            return Color.clear;
        }

        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors != null) Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        public void Apply() { }

        public void Apply(bool updateMipmaps) { }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int w, int h)
        {
            width = w;
            height = h;
            m_Pixels = new Color[Math.Max(0, w * h)];
            return true;
        }

        /// <summary>Keeps the encoded bytes (no decoding; size read from a PNG header when there is one).</summary>
        public bool LoadImage(byte[] data)
        {
            m_Encoded = data;
            if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return data != null;
        }

        public byte[] EncodeToPNG() { return m_Encoded ?? new byte[0]; }

        public byte[] EncodeToJPG() { return m_Encoded ?? new byte[0]; }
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
        public bool isPowerOfTwo { get; set; }
        public bool useMipMap { get; set; }
        public static RenderTexture active { get; set; }

        public bool Create() { return true; }

        public void Release() { }

        public bool IsCreated() { return true; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    /// <summary>A shader placeholder found by name.</summary>
    public partial class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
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

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_PropertyIds.TryGetValue(name, out id))
            {
                id = s_PropertyIds.Count + 1;
                s_PropertyIds[name] = id;
            }
            return id;
        }

        public bool isSupported { get { return true; } }

        public int maximumLOD { get; set; }

        public static int globalMaximumLOD { get; set; }

        public static void SetGlobalColor(string propertyName, Color color) { }

        public static void SetGlobalFloat(string propertyName, float value) { }

        public static void SetGlobalTexture(string propertyName, Texture tex) { }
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

        public Material(string contents)
        {
            name = "";
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        private T Get<T>(string key, T def)
        {
            object v;
            return m_Values.TryGetValue(key, out v) && v is T ? (T)v : def;
        }

        public bool HasProperty(string propertyName) { return m_Values.ContainsKey(propertyName); }

        public void SetColor(string propertyName, Color color) { m_Values[propertyName] = color; }

        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }

        public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }

        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }

        public void SetInt(string propertyName, int value) { m_Values[propertyName] = (float)value; }

        public int GetInt(string propertyName) { return (int)Get(propertyName, 0f); }

        public void SetVector(string propertyName, Vector4 vector) { m_Values[propertyName] = vector; }

        public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }

        public void SetTexture(string propertyName, Texture texture) { m_Values[propertyName] = texture; }

        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Values[propertyName + "_ST_offset"] = offset; }

        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST_offset", Vector2.zero); }

        public void SetTextureScale(string propertyName, Vector2 scale) { m_Values[propertyName + "_ST_scale"] = scale; }

        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST_scale", Vector2.one); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) return;
            foreach (KeyValuePair<string, object> kv in mat.m_Values) m_Values[kv.Key] = kv.Value;
        }
    }

    /// <summary>A mesh placeholder (keeps the arrays set on it).</summary>
    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }

        public void RecalculateBounds() { }

        public void RecalculateNormals() { }
    }

    /// <summary>A sound placeholder (no samples).</summary>
    public partial class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public bool isReadyToPlay { get { return true; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = channels;
            c.frequency = frequency;
            c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return c;
        }

        public bool SetData(float[] data, int offsetSamples) { return true; }

        public bool GetData(float[] data, int offsetSamples) { return true; }
    }

    /// <summary>An animation clip placeholder (a length and a wrap mode).</summary>
    public partial class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set
            {
                m_Events.Clear();
                if (value != null) m_Events.AddRange(value);
            }
        }

        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    /// <summary>A call to a script method at a time of an animation clip.</summary>
    public sealed partial class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
        public AnimationState animationState { get; set; }
    }

    /// <summary>A font placeholder.</summary>
    public partial class Font : Object
    {
        public Material material { get; set; }
    }

    /// <summary>Base of data assets made by scripts.</summary>
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
