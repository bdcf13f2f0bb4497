using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace AssetBundleEditor
{
    /// <summary>
    /// Loads one bundle file and hands out the assets in it. Create names the file (a "file://"
    /// URL or a path); Waiting is a coroutine that ends when the file is read; Error/GetErrorMsg
    /// tell whether that failed. Bundles carry no art here: Load answers with the asset of that
    /// name under Resources (null when there is none), and Pair keeps what the caller loaded.
    /// Live loaders are counted (mRef) and those disposed without releasing their assets listed.
    /// </summary>
    public abstract class ABLoad
    {
        /// <summary>Loaders created and not disposed.</summary>
        public static int mRef = 0;
        /// <summary>Loaders disposed.</summary>
        public static int mRefRelease = 0;

        private static readonly List<ABLoad> m_LiveList = new List<ABLoad>();
        private static readonly List<string> m_NotReleasedList = new List<string>();

        protected string m_Url = string.Empty;
        protected string m_Error = string.Empty;
        protected bool m_IsDone = false;
        protected Dictionary<string, Object> m_Pairs = new Dictionary<string, Object>();
        private bool m_Disposed = false;

        protected ABLoad()
        {
            lock (m_LiveList)
            {
                ++mRef;
                m_LiveList.Add(this);
            }
        }

        /// <summary>
        /// Starts reading the file at url.
        /// </summary>
        public virtual void Create(string url)
        {
            m_Url = url;
            m_Error = string.Empty;
            m_IsDone = false;
        }

        /// <summary>
        /// Coroutine that ends once the file has been read (or failed).
        /// </summary>
        public abstract IEnumerator Waiting();

        /// <summary>
        /// True once the request has finished.
        /// </summary>
        public bool IsWWW()
        {
            return m_IsDone;
        }

        public bool Error()
        {
            return !string.IsNullOrEmpty(m_Error);
        }

        public string GetErrorMsg()
        {
            return m_Error;
        }

        /// <summary>
        /// The asset of that name: one kept by Pair, else Resources' asset, else null.
        /// </summary>
        public virtual Object Load(string name)
        {
            Object asset;
            if (m_Pairs.TryGetValue(name, out asset))
            {
                return asset;
            }
            return Resources.Load(name);
        }

        /// <summary>
        /// Keeps an asset loaded from this bundle under its name, released on Dispose.
        /// </summary>
        public void Pair(string name, Object asset, System.Type type)
        {
            m_Pairs[name] = asset;
        }

        /// <summary>
        /// The engine bundle behind the loader; there is none for plain files.
        /// </summary>
        public virtual AssetBundle GetAb()
        {
            return null;
        }

        public virtual void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            lock (m_LiveList)
            {
                --mRef;
                ++mRefRelease;
                m_LiveList.Remove(this);
                if (m_Pairs.Count > 0)
                {
                    m_NotReleasedList.Add(m_Url + " (" + m_Pairs.Count + " assets)");
                }
            }
            m_Pairs.Clear();
        }

        /// <summary>
        /// The urls of the live loaders, one a line.
        /// </summary>
        public static string DumpAllABLoadList()
        {
            StringBuilder sb = new StringBuilder();
            lock (m_LiveList)
            {
                foreach (ABLoad load in m_LiveList)
                {
                    sb.Append(load.m_Url).Append("\r\n");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Loaders that still held paired assets when disposed, one a line.
        /// </summary>
        public static string DumpAllNotReleaseAbLoadList()
        {
            lock (m_LiveList)
            {
                return string.Join("\r\n", m_NotReleasedList.ToArray());
            }
        }

        /// <summary>
        /// File path of a "file://" URL (other strings are taken as paths).
        /// </summary>
        public static string ToPath(string url)
        {
            if (url != null && url.StartsWith(ProjectSystem.PrefixPlatform))
            {
                return url.Substring(ProjectSystem.PrefixPlatform.Length);
            }
            return url;
        }
    }
}
