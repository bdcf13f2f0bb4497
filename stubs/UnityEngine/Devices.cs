// Stand-in for Unity's device and settings classes (Input, Screen, SystemInfo, Physics, Caching, RenderSettings...); placeholders that keep their values, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Input with no device: the start may set keys, mouse and touches it wants the code to see.</summary>
    public static partial class Input
    {
        private static readonly Dictionary<KeyCode, int> s_DownFrame = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

        public static bool GetKeyDown(KeyCode key)
        {
            int f;
            return s_DownFrame.TryGetValue(key, out f) && f == Time.frameCount;
        }
    }

    /// <summary>The soft keyboard (never shown here).</summary>
    public partial class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }

    /// <summary>The screen: a size the start may set (default 1280 x 720).</summary>
    public static partial class Screen
    {
        private static int s_Width = 1280;
        private static int s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }

        public static Resolution currentResolution
        {
            // refreshRate is fixed at 60, and the size is the stub's own rather than a real
            // display's as in Unity.
            get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; }
        }
    }

    public partial struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    /// <summary>Facts about the device: the machine's own where .NET tells them; the renderer's (there is none) keep the values set on them.</summary>
    public static partial class SystemInfo
    {
        public static string deviceModel { get; set; } = "PC";
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// This is always Desktop here, while Unity reports the actual kind of device.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceUniqueIdentifier { get; set; } = "talnenia-" + Environment.MachineName.ToLowerInvariant();
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// This gives the process architecture name, while Unity reports the processor's model
        /// string.
        /// </summary>
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        /// <summary>
        /// The value comes from the memory the .NET GC may use, in whole MB by integer division,
        /// rather than the installed RAM that Unity reports. For example, 17179869184 bytes gives
        /// 16384.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int graphicsMemorySize { get; set; } = 512;
        public static string graphicsDeviceName { get; set; } = "Null Device";
        public static string graphicsDeviceVendor { get; set; } = "None";
        public static int graphicsDeviceID { get; set; } = 0;
        public static int graphicsDeviceVendorID { get; set; } = 0;
        public static string graphicsDeviceVersion { get; set; } = "NULL 1.0 [1.0]";
        public static int graphicsShaderLevel { get; set; } = 30;
        public static int graphicsPixelFillrate { get; set; } = -1;
        public static bool supportsShadows { get; set; } = false;
        public static bool supportsRenderTextures { get; set; } = true;
        public static bool supportsImageEffects { get; set; } = false;
        public static bool supports3DTextures { get; set; } = false;
        public static bool supportsComputeShaders { get; set; } = false;
        public static bool supportsInstancing { get; set; } = false;
        public static bool supportsSparseTextures { get; set; } = false;
        public static int supportedRenderTargetCount { get; set; } = 1;
        public static int supportsStencil { get; set; } = 1;
        public static bool supportsVertexPrograms { get; set; } = true;
        public static bool supportsAccelerometer { get; set; } = false;
        public static bool supportsGyroscope { get; set; } = false;
        public static bool supportsLocationService { get; set; } = false;
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static int maxTextureSize { get; set; } = 4096;

        /// <summary>
        /// This returns true for any format, while Unity answers per format on the current graphics
        /// device.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }

    public enum DeviceType
    {
        Desktop = 3
    }

    public enum NPOTSupport
    {
        Full = 2
    }

    /// <summary>Vibration and the activity indicator (no device here).</summary>
    public static partial class Handheld
    {
        public static void Vibrate() { }
    }

    /// <summary>Physics queries: no colliders are simulated, so nothing is hit.</summary>
    public static partial class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    /// <summary>The download cache of asset bundles (nothing is cached here).</summary>
    public static partial class Caching
    {
        public static bool ready { get { return true; } }
        public static long spaceFree { get { return maximumAvailableDiskSpace - spaceOccupied; } }
        public static long spaceOccupied { get { return 0; } }
        public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;

        public static bool CleanCache() { return true; }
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
    }

    public enum FogMode
    {
        Linear = 1,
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
        NonDirectional = 0
    }

    /// <summary>Quality levels (kept values).</summary>
    public static partial class QualitySettings
    {
        public static string[] names { get; set; } = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
    }

    /// <summary>Static batching (nothing to batch here).</summary>
    public sealed partial class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
    }

    /// <summary>Editor gizmos (drawn nowhere).</summary>
    public sealed partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    /// <summary>Java bridge of Android: no Java here, so every call fails with an exception the callers catch.</summary>
    public partial class AndroidJavaObject : IDisposable
    {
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

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException("No Android Java runtime here: " + methodName);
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
