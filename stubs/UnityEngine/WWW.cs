// Stand-in for Unity's WWW, WWWForm and AssetBundle (UnityEngine); not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A download/upload done for real on a background task: http(s) through HttpClient (GET, or POST of a WWWForm
    /// or raw bytes), file:// and plain paths from disk. isDone turns true when it ends; a coroutine may yield it.
    /// </summary>
    public partial class WWW : IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly string m_Url;
        private volatile bool m_IsDone;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private float m_Progress;
        private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        private AssetBundle m_AssetBundle;

        public WWW(string url) : this(url, null, null, false)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers, form != null)
        {
        }

        private WWW(string url, byte[] postData, Dictionary<string, string> headers, bool post)
        {
            m_Url = url;
            Task.Run(() => Fetch(url, postData, headers, post));
        }

        private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers, bool post)
        {
            try
            {
                if (url == null) throw new ArgumentNullException("url");
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using (HttpRequestMessage req = new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, url))
                    {
                        string contentType = null;
                        if (headers != null)
                        {
                            foreach (KeyValuePair<string, string> h in headers)
                            {
                                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                                {
                                    contentType = h.Value;
                                }
                                else
                                {
                                    req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                                }
                            }
                        }
                        if (post)
                        {
                            ByteArrayContent content = new ByteArrayContent(postData ?? new byte[0]);
                            content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                            req.Content = content;
                        }
                        using (HttpResponseMessage resp = await s_Client.SendAsync(req).ConfigureAwait(false))
                        {
                            m_Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                            Dictionary<string, string> rh = new Dictionary<string, string>();
                            rh["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                            foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                            foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                            m_ResponseHeaders = rh;
                            if (!resp.IsSuccessStatusCode)
                            {
                                m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                            }
                        }
                    }
                }
                else
                {
                    string path = url;
                    if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        path = Uri.UnescapeDataString(path.Substring(7));
                        if (path.StartsWith("/") && path.Length > 2 && path[2] == ':') path = path.Substring(1);
                    }
                    if (!File.Exists(path))
                    {
                        m_Error = "Couldn't open file " + path;
                    }
                    else
                    {
                        m_Bytes = File.ReadAllBytes(path);
                    }
                }
            }
            catch (Exception e)
            {
                Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
                m_Error = inner.Message;
            }
            m_Progress = 1f;
            m_IsDone = true;
        }

        public bool isDone { get { return m_IsDone; } }

        public float progress { get { return m_IsDone ? 1f : m_Progress; } }

        /// <summary>Error text, or null on success (read after isDone).</summary>
        public string error { get { return m_IsDone ? m_Error : null; } }

        public string text
        {
            get
            {
                if (!m_IsDone) return "";
                byte[] b = m_Bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        /// <summary>A placeholder bundle over the downloaded bytes (null if the download failed).</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_IsDone || m_Error != null) return null;
                if (m_AssetBundle == null)
                {
                    // The bytes are only stored, not parsed as a bundle, unlike Unity, which loads
                    // the bundle's contents. The name is the URL's file name without its
                    // extension.
                    m_AssetBundle = new AssetBundle(m_Bytes);
                    m_AssetBundle.name = Path.GetFileNameWithoutExtension(m_Url ?? "");
                }
                return m_AssetBundle;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The version is ignored and nothing is cached, so each call downloads again. Unity keeps
        /// the bundle in its cache by URL and version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW w = new WWW(url);
            return w;
        }
    }

    /// <summary>Fields of a form POST (url-encoded, or multipart when a binary field is added).</summary>
    public partial class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string, string>> m_Binaries = new List<Tuple<string, byte[], string, string>>();
        private readonly string m_Boundary = "----TalneniaBoundary" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Binaries.Count > 0 ? "multipart/form-data; boundary=" + m_Boundary : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (m_Binaries.Count == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (KeyValuePair<string, string> f in m_Fields)
                    {
                        if (sb.Length > 0) sb.Append('&');
                        sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                MemoryStream ms = new MemoryStream();
                foreach (KeyValuePair<string, string> f in m_Fields)
                {
                    Write(ms, "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                }
                foreach (Tuple<string, byte[], string, string> b in m_Binaries)
                {
                    Write(ms, "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + b.Item1 + "\"; filename=\"" + b.Item3
                        + "\"\r\nContent-Type: " + b.Item4 + "\r\n\r\n");
                    ms.Write(b.Item2, 0, b.Item2.Length);
                    Write(ms, "\r\n");
                }
                Write(ms, "--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }

        private static void Write(MemoryStream ms, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            ms.Write(b, 0, b.Length);
        }
    }

    /// <summary>A placeholder asset bundle: keeps its bytes; Load gives a placeholder asset named after the request.</summary>
    public partial class AssetBundle : Object
    {
        private readonly byte[] m_Bytes;

        public AssetBundle() : this(new byte[0])
        {
        }

        internal AssetBundle(byte[] bytes)
        {
            m_Bytes = bytes ?? new byte[0];
        }

        public Object mainAsset
        {
            // Each read makes a new placeholder GameObject named after the bundle, and LoadAll
            // wraps just that one. Unity gives the assets stored in the bundle.
            get { return new GameObject(name, true); }
        }

        public Object[] LoadAll() { return new Object[] { mainAsset }; }

        /// <summary>
        /// Empty here. Unity's Unload frees the bundle and, when the argument is true, the objects
        /// loaded from it too.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
