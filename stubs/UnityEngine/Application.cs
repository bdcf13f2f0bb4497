// Stand-in for Unity's Application (UnityEngine); not the engine.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Paths, platform and levels. streamingAssetsPath = &lt;repo&gt;/002_Talnenia/Assets/StreamingAssets and
    /// persistentDataPath = $TMPDIR/talnenia-persistent unless the start sets them (SetStreamingAssetsPath...).
    /// The repo root is the folder holding Talnenia.sln above AppContext.BaseDirectory.
    /// </summary>
    public static partial class Application
    {
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel = -1;
        private static string s_RepoRoot;
        private static string s_StreamingAssetsPath;
        private static string s_PersistentDataPath;
        private static string s_DataPath;

        /// <summary>The folder holding Talnenia.sln (walking up from the program's folder), or the program's folder.</summary>
        public static string RepoRoot
        {
            get
            {
                if (s_RepoRoot == null)
                {
                    DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
                    while (d != null && !File.Exists(Path.Combine(d.FullName, "Talnenia.sln")))
                    {
                        d = d.Parent;
                    }
                    s_RepoRoot = d != null ? d.FullName : AppContext.BaseDirectory;
                }
                return s_RepoRoot;
            }
        }

        /// <summary>&lt;repo&gt;/002_Talnenia/Assets (Unity's dataPath of the editor).</summary>
        public static string dataPath
        {
            get { return s_DataPath ?? Path.Combine(RepoRoot, "002_Talnenia", "Assets"); }
        }

        public static string streamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "talnenia-persistent");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string p = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void SetDataPath(string path) { s_DataPath = path; }

        public static void SetStreamingAssetsPath(string path) { s_StreamingAssetsPath = path; }

        public static void SetPersistentDataPath(string path)
        {
            s_PersistentDataPath = path;
            PlayerPrefs.Reload();
        }

        /// <summary>The platform the code believes it runs on (settable by the start).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static bool isPlaying { get { return true; } }

        public static bool isLoadingLevel { get { return false; } }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static string version { get; set; } = "1.0";

        public static string unityVersion { get { return "4.6.0f1"; } }

        public static string bundleIdentifier { get; set; } = "com.talnenia.client";

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Set once Quit was called; the start may end its loop on it.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            QuitRequested = true;
            Engine.SendToAll("OnApplicationQuit", null);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        // ---- levels ----

        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        public static int loadedLevel { get { return s_LoadedLevel; } }

        public static int levelCount { get { return Engine.SceneNames.Count; } }

        public static void LoadLevel(string name) { Engine.RequestLoad(name, false, null); }

        public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneNameAt(index) ?? ("#" + index), false, null); }

        public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true, null); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(name, false, op);
            return op;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return LoadLevelAsync(Engine.SceneNameAt(index) ?? ("#" + index));
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(name, true, op);
            return op;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        XBOX360 = 10,
        PS3 = 9,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17,
        WP8Player = 21
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }
}
