// Stand-in for Unity's Resources and TextAsset (UnityEngine); not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Loads from &lt;repo&gt;/002_Talnenia/Assets/Resources: a text file (.txt .csv .xml .bytes .json .lua or none) gives a
    /// TextAsset; another file gives a placeholder of the asked type (a GameObject asset by default); no file gives null.
    /// The start may register ready-made assets (e.g. a prefab GameObject built in code) with Register.
    /// </summary>
    public static partial class Resources
    {
        private static readonly string[] s_TextExtensions = { ".txt", ".csv", ".xml", ".bytes", ".json", ".lua", ".html", ".htm", ".yaml", "" };
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static string s_Root;

        /// <summary>The folder Load reads (default &lt;repo&gt;/002_Talnenia/Assets/Resources).</summary>
        public static string RootPath
        {
            get { return s_Root ?? Path.Combine(Application.dataPath, "Resources"); }
            set { s_Root = value; }
        }

        /// <summary>Makes Load(path) return the given asset (a prefab GameObject is kept out of the scene).</summary>
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) MakeAsset(go);
            s_Registered[path] = asset;
        }

        private static void MakeAsset(GameObject go)
        {
            if (go.m_IsAsset) return;
            if (go.activeInHierarchy)
            {
                go.SetActive(false);
                go.m_ActiveSelf = true;
            }
            Engine.UnregisterRoot(go);
            foreach (Transform t in go.transform.Descendants(true))
            {
                t.gameObject.m_IsAsset = true;
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Object registered;
            if (s_Registered.TryGetValue(path, out registered) && registered)
            {
                return systemTypeInstance.IsInstanceOfType(registered) ? registered : null;
            }
            string file = FindFile(path, systemTypeInstance);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            bool isText = Array.IndexOf(s_TextExtensions, ext) >= 0;
            if (isText && (systemTypeInstance == typeof(Object) || systemTypeInstance.IsAssignableFrom(typeof(TextAsset))))
            {
                TextAsset ta = new TextAsset(File.ReadAllBytes(file));
                ta.name = name;
                return ta;
            }
            // A non-text file is not decoded. Load returns a named placeholder here, whereas Unity
            // returns the asset imported from that file.
            return Placeholder(name, systemTypeInstance, ext);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded. The returned operation is already done, while Unity frees
            // unreferenced assets asynchronously.
            AsyncOperation op = new AsyncOperation();
            op.m_IsDone = true;
            return op;
        }

        private static string FindFile(string path, Type type)
        {
            string full = Path.Combine(RootPath, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            string baseName = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string textHit = null;
            string otherHit = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                string fn = Path.GetFileName(f);
                string ext = Path.GetExtension(f).ToLowerInvariant();
                bool sameName = fn == baseName || Path.GetFileNameWithoutExtension(f) == baseName;
                if (!sameName) continue;
                if (Array.IndexOf(s_TextExtensions, ext) >= 0)
                {
                    textHit = textHit ?? f;
                }
                else
                {
                    otherHit = otherHit ?? f;
                }
            }
            if (type == typeof(TextAsset)) return textHit;
            if (type == typeof(Object)) return textHit ?? otherHit;
            return otherHit ?? textHit;
        }

        private static Object Placeholder(string name, Type type, string ext)
        {
            Object o;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true);
                if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && !type.IsAbstract)
                {
                    go.AddComponent(type);
                }
                return typeof(Component).IsAssignableFrom(type) ? (Object)go.GetComponent(type) : go;
            }
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                o = new Texture2D(2, 2);
            }
            else if (type.IsAbstract)
            {
                return null;
            }
            else
            {
                try
                {
                    o = (Object)Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    return null;
                }
            }
            o.name = name;
            return o;
        }
    }

    /// <summary>A text or binary file loaded as an asset.</summary>
    public partial class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0])
        {
        }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? ""))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes ?? new byte[0];
        }

        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public override string ToString() { return text; }
    }
}
