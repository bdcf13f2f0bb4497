// Stand-in for the voice message server (upload and download over HTTP); not the real service.
using System;
using System.Collections.Generic;
using System.IO;

namespace Servers
{
    /// <summary>
    /// A POST with a multipart "userfile" part stores the file and answers
    /// {"status":"1","filename":"..."}; a GET of ".../filename" serves the stored bytes back.
    /// Files live in memory, and in a folder when one is set.
    /// </summary>
    public partial class VoiceServer
    {
        private readonly object mLock = new object();
        private readonly Dictionary<string, byte[]> mFiles = new Dictionary<string, byte[]>(StringComparer.Ordinal);
        private readonly string mFolder;
        private int mNext = 1;

        /// <summary>Told of each stored clip (the upload and its stored name) once the uploader has its name: the game server sends its voice line.</summary>
        public Action<HttpRequest, string> Stored;

        public VoiceServer(string folder)
        {
            mFolder = folder;
            if (!string.IsNullOrEmpty(mFolder))
            {
                Directory.CreateDirectory(mFolder);
            }
        }

        public HttpResponse Handle(HttpRequest request)
        {
            if (request.Method == "POST")
            {
                byte[] data;
                if (!request.Files.TryGetValue("userfile", out data))
                {
                    // 10000: no file sent (UploadMgr's status codes).
                    return HttpResponse.Text("{\"status\":\"10000\",\"filename\":\"\"}", "application/json");
                }
                string original;
                request.FileNames.TryGetValue("userfile", out original);
                string name;
                lock (mLock)
                {
                    name = (mNext++).ToString("D6") + "_" + Safe(original);
                    mFiles[name] = data;
                }
                if (!string.IsNullOrEmpty(mFolder))
                {
                    File.WriteAllBytes(Path.Combine(mFolder, name), data);
                }
                Console.WriteLine("voice: stored " + name + " (" + data.Length + " bytes) from '" + request.Field("account") + "'");
                HttpResponse stored = HttpResponse.Text("{\"status\":\"1\",\"filename\":\"" + name + "\"}", "application/json");
                if (Stored != null)
                {
                    // The uploader takes the stored name from this answer on its upload thread;
                    // the line that names the clip follows a moment later, as from a relay.
                    stored.Sent = delegate
                    {
                        System.Threading.Thread.Sleep(500);
                        Stored(request, name);
                    };
                }
                return stored;
            }
            string file = request.Path.Substring(request.Path.LastIndexOf('/') + 1);
            byte[] bytes = Find(file);
            if (bytes == null)
            {
                HttpResponse missing = HttpResponse.Text("no such file: " + file);
                missing.Status = 404;
                return missing;
            }
            Console.WriteLine("voice: sent " + file + " (" + bytes.Length + " bytes)");
            HttpResponse r = new HttpResponse();
            r.ContentType = "application/octet-stream";
            r.Body = bytes;
            return r;
        }

        private byte[] Find(string name)
        {
            lock (mLock)
            {
                byte[] b;
                if (mFiles.TryGetValue(name, out b))
                {
                    return b;
                }
            }
            if (!string.IsNullOrEmpty(mFolder) && name == Safe(name) && File.Exists(Path.Combine(mFolder, name)))
            {
                return File.ReadAllBytes(Path.Combine(mFolder, name));
            }
            return null;
        }

        private static string Safe(string name)
        {
            char[] chars = (string.IsNullOrEmpty(name) ? "voice" : name).ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (!char.IsLetterOrDigit(chars[i]) && chars[i] != '.' && chars[i] != '_' && chars[i] != '-')
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }
    }
}
