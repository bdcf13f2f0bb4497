// Stand-in for Unity's device and settings classes (Input, Screen, SystemInfo, Physics, Caching, RenderSettings...); placeholders that keep their values, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Input with no device: the start may set keys, mouse and touches it wants the code to see.</summary>
    public static partial class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> s_DownFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> s_UpFrame = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyValuePair<KeyCode, int> kv in s_DownFrame)
                {
                    if (kv.Value == Time.frameCount) return true;
                }
                return false;
            }
        }

        public static string inputString { get; set; } = "";
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static DeviceOrientation deviceOrientation { get; set; }

        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>
        /// Presses (true) or releases (false) a key; GetKeyDown/GetKeyUp see it during the frame running now,
        /// or during the next frame when called between frames.
        /// </summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            int frame = Engine.InFrame ? Time.frameCount : Time.frameCount + 1;
            if (pressed && s_Held.Add(key)) s_DownFrame[key] = frame;
            if (!pressed && s_Held.Remove(key)) s_UpFrame[key] = frame;
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }

        public static bool GetKeyDown(KeyCode key)
        {
            int f;
            return s_DownFrame.TryGetValue(key, out f) && f == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int f;
            return s_UpFrame.TryGetValue(key, out f) && f == Time.frameCount;
        }

        public static bool GetKey(string name) { return false; }

        public static bool GetKeyDown(string name) { return false; }

        public static bool GetKeyUp(string name) { return false; }

        public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName) { return 0f; }

        public static float GetAxisRaw(string axisName) { return 0f; }

        public static bool GetButton(string buttonName) { return false; }

        public static bool GetButtonDown(string buttonName) { return false; }

        public static bool GetButtonUp(string buttonName) { return false; }
    }

    public partial class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 gravity { get; set; } = new Vector3(0f, -1f, 0f);
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    /// <summary>The soft keyboard (never shown here).</summary>
    public partial class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
        public static bool visible { get { return false; } }
        public string text { get; set; } = "";
        public bool active { get; set; }
        public bool done { get { return true; } }

        public static TouchScreenKeyboard Open(string text)
        {
            return new TouchScreenKeyboard { text = text ?? "" };
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            return Open(text);
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7
    }

    /// <summary>The screen: a size the start may set (default 1280 x 720).</summary>
    public static partial class Screen
    {
        private static int s_Width = 1280;
        private static int s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static float dpi { get; set; } = 160f;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool showCursor { get; set; } = true;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; }
        }

        public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            SetResolution(width, height, fullscreen);
        }
    }

    public partial struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    /// <summary>Facts about the device: a plain desktop with these values.</summary>
    public static partial class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceUniqueIdentifier { get; set; } = "talnenia-" + Environment.MachineName.ToLowerInvariant();
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
        public static int graphicsShaderLevel { get { return 30; } }
        public static int graphicsPixelFillrate { get { return -1; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsSparseTextures { get { return false; } }
        public static int supportedRenderTargetCount { get { return 1; } }
        public static int supportsStencil { get { return 1; } }
        public static bool supportsVertexPrograms { get { return true; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static int maxTextureSize { get { return 4096; } }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2
    }

    /// <summary>Vibration and the activity indicator (no device here).</summary>
    public static partial class Handheld
    {
        public static void Vibrate() { }

        public static void StartActivityIndicator() { }

        public static void StopActivityIndicator() { }

        public static bool PlayFullScreenMovie(string path) { return false; }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    /// <summary>Physics queries: no colliders are simulated, so nothing is hit.</summary>
    public static partial class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray) { return false; }

        public static bool Raycast(Ray ray, float distance) { return false; }

        public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }

        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return new RaycastHit[0]; }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return new RaycastHit[0]; }

        public static bool Linecast(Vector3 start, Vector3 end) { return false; }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
    }

    /// <summary>The download cache of asset bundles (nothing is cached here).</summary>
    public static partial class Caching
    {
        public static bool ready { get { return true; } }
        public static bool enabled { get; set; } = true;
        public static long spaceFree { get { return maximumAvailableDiskSpace - spaceOccupied; } }
        public static long spaceOccupied { get { return 0; } }
        public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;

        public static bool CleanCache() { return true; }

        public static bool IsVersionCached(string url, int version) { return false; }
    }

    /// <summary>Scene render settings (kept values).</summary>
    public static partial class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color ambientLight { get; set; } = Color.gray;
        public static Material skybox { get; set; }
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    /// <summary>Lightmaps of the scene (kept values).</summary>
    public static partial class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }

    public sealed partial class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public enum LightmapsMode
    {
        NonDirectional = 0,
        CombinedDirectional = 1,
        SeparateDirectional = 2,
        Single = 0,
        Dual = 1,
        Directional = 2
    }

    /// <summary>Quality levels (kept values).</summary>
    public static partial class QualitySettings
    {
        public static string[] names { get; set; } = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; }
        public static int pixelLightCount { get; set; } = 1;
        public static float shadowDistance { get; set; } = 40f;
        public static int masterTextureLimit { get; set; }
        public static int maxQueuedFrames { get; set; } = 2;

        private static int s_Level = 3;

        public static int GetQualityLevel() { return s_Level; }

        public static void SetQualityLevel(int index) { s_Level = index; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
    }

    /// <summary>Static batching (nothing to batch here).</summary>
    public sealed partial class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }

        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }

    /// <summary>Editor gizmos (drawn nowhere).</summary>
    public sealed partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawRay(Vector3 from, Vector3 direction) { }

        public static void DrawRay(Ray r) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }

        public static void DrawSphere(Vector3 center, float radius) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }

        public static void DrawCube(Vector3 center, Vector3 size) { }

        public static void DrawIcon(Vector3 center, string name) { }
    }

    /// <summary>Java bridge of Android: no Java here, so every call fails with an exception the callers catch.</summary>
    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new NotSupportedException("No Android Java runtime here: " + className);
        }

        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            throw new NotSupportedException("No Android Java runtime here: " + methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException("No Android Java runtime here: " + methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw new NotSupportedException("No Android Java runtime here: " + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException("No Android Java runtime here: " + methodName);
        }

        public T Get<T>(string fieldName)
        {
            throw new NotSupportedException("No Android Java runtime here: " + fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new NotSupportedException("No Android Java runtime here: " + fieldName);
        }

        public void Dispose()
        {
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new NotSupportedException("No Android Java runtime here: " + className);
        }
    }
}
