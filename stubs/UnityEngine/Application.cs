// Stand-in for Unity's Application (UnityEngine); not the engine.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Paths, platform and levels. streamingAssetsPath = &lt;repo&gt;/002_Talnenia/Assets/StreamingAssets and
    /// persistentDataPath = $TMPDIR/talnenia-persistent unless the start sets it (SetPersistentDataPath).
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

        public static void SetPersistentDataPath(string path)
        {
            s_PersistentDataPath = path;
            PlayerPrefs.Reload();
        }

        /// <summary>The platform the code believes it runs on (settable by the start).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static int targetFrameRate { get; set; } = -1;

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

        public static void LoadLevel(string name) { Engine.RequestLoad(name, false, null); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        XBOX360 = 10
    }

    public enum NetworkReachability
    {
        ReachableViaLocalAreaNetwork = 2
    }
}
