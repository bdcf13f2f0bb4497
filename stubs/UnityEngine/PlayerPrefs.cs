// Stand-in for Unity's PlayerPrefs (UnityEngine); not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Saved settings, kept in &lt;persistentDataPath&gt;/PlayerPrefs.txt (one "key TAB kind TAB value" a line).</summary>
    public static partial class PlayerPrefs
    {
        private static readonly object s_Lock = new object();
        private static Dictionary<string, object> s_Values;

        /// <summary>
        /// Unity keeps PlayerPrefs in a platform store such as the registry or a plist, not in this
        /// text file.
        /// </summary>
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Reload()
        {
            lock (s_Lock)
            {
                s_Values = null;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, object>();
                    string path = FilePath;
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                        {
                            string[] p = line.Split('\t');
                            if (p.Length < 3) continue;
                            string key = Unescape(p[0]);
                            string val = Unescape(p[2]);
                            if (p[1] == "i") s_Values[key] = int.Parse(val, CultureInfo.InvariantCulture);
                            else if (p[1] == "f") s_Values[key] = float.Parse(val, CultureInfo.InvariantCulture);
                            else s_Values[key] = val;
                        }
                    }
                }
                return s_Values;
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    char c = s[i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        private static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                // Every Set rewrites the whole file at once; Unity keeps changes in memory and
                // writes them on Save or on quit.
                Save();
            }
        }

        private static object Get(string key)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) ? v : null;
            }
        }

        /// <summary>
        /// No SetFloat or GetFloat is offered, though Unity has both and the file format here reads
        /// and writes float entries.
        /// </summary>
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v = Get(key);
            return v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v = Get(key);
            return v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Get(key) != null; }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values.Remove(key)) Save();
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> kv in Values)
                {
                    string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                    string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                        : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                    sb.Append(Escape(kv.Key)).Append('\t').Append(kind).Append('\t').Append(Escape(val)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
        }
    }
}
