// Stand-in for the HTTP front of the passport and voice servers: a small HTTP/1.1 listener on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    /// <summary>One HTTP request: method, path, query and form fields, uploaded files.</summary>
    public partial class HttpRequest
    {
        public string Method = "GET";
        public string Path = "/";
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.Ordinal);
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>(StringComparer.Ordinal);
        public Dictionary<string, string> FileNames = new Dictionary<string, string>(StringComparer.Ordinal);
        public byte[] Body = new byte[0];

        public string Field(string name)
        {
            string v;
            return Fields.TryGetValue(name, out v) ? v : null;
        }
    }

    /// <summary>One HTTP response.</summary>
    public partial class HttpResponse
    {
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];
        /// <summary>Run once the response is written.</summary>
        public Action Sent;

        public static HttpResponse Text(string text, string contentType = "text/plain; charset=utf-8")
        {
            HttpResponse r = new HttpResponse();
            r.ContentType = contentType;
            r.Body = Encoding.UTF8.GetBytes(text);
            return r;
        }
    }

    /// <summary>
    /// Accepts connections on 127.0.0.1, reads one request per connection (Content-Length or
    /// chunked body; url-encoded or multipart forms) and answers with the handler's response.
    /// </summary>
    public partial class HttpStandIn
    {
        private readonly TcpListener mListener;
        private readonly Func<HttpRequest, HttpResponse> mHandler;
        private readonly string mName;
        private Thread mThread;
        private volatile bool mRunning;

        public HttpStandIn(string name, int port, Func<HttpRequest, HttpResponse> handler)
        {
            mName = name;
            mHandler = handler;
            mListener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

        public void Start()
        {
            mListener.Start();
            mRunning = true;
            mThread = new Thread(AcceptLoop);
            mThread.IsBackground = true;
            mThread.Name = mName;
            mThread.Start();
        }

        public void Stop()
        {
            mRunning = false;
            try { mListener.Stop(); } catch (Exception) { }
        }

        private void AcceptLoop()
        {
            AcceptEach(mListener, delegate { return mRunning; }, delegate (TcpClient client) { ThreadPool.QueueUserWorkItem(delegate { Serve(client); }); });
        }

        /// <summary>
        /// The servers' accept loop: each client the listener accepts goes to serve while running is
        /// true; the loop ends when the listener is stopped.
        /// </summary>
        public static void AcceptEach(TcpListener listener, Func<bool> running, Action<TcpClient> serve)
        {
            while (running())
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    break;
                }
                serve(client);
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    client.ReceiveTimeout = 10000;
                    HttpRequest request = ReadRequest(stream);
                    if (request == null)
                    {
                        return;
                    }
                    HttpResponse response;
                    try
                    {
                        response = mHandler(request);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(mName + ": " + e);
                        response = HttpResponse.Text("internal error: " + e.Message);
                        response.Status = 500;
                    }
                    WriteResponse(stream, response);
                    if (response.Sent != null)
                    {
                        response.Sent();
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(mName + ": connection failed: " + e.Message);
                }
            }
        }

        private static void WriteResponse(Stream stream, HttpResponse response)
        {
            string reason = response.Status == 200 ? "OK" : response.Status == 404 ? "Not Found" : response.Status == 400 ? "Bad Request" : "Error";
            StringBuilder sb = new StringBuilder();
            sb.Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(reason).Append("\r\n");
            sb.Append("Content-Type: ").Append(response.ContentType).Append("\r\n");
            sb.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n");
            sb.Append("Connection: close\r\n\r\n");
            byte[] head = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(head, 0, head.Length);
            stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }

        private static string ReadLine(Stream s)
        {
            List<byte> bytes = new List<byte>();
            while (true)
            {
                int b = s.ReadByte();
                if (b < 0)
                {
                    return bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray());
                }
                if (b == '\n')
                {
                    break;
                }
                if (b != '\r')
                {
                    bytes.Add((byte)b);
                }
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        private static byte[] ReadExactly(Stream s, int count)
        {
            byte[] buffer = new byte[count];
            int off = 0;
            while (off < count)
            {
                int n = s.Read(buffer, off, count - off);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                off += n;
            }
            return buffer;
        }

        /// <summary>Parses one request from the stream; null when the connection closed first.</summary>
        public static HttpRequest ReadRequest(Stream s)
        {
            string line = ReadLine(s);
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            string[] parts = line.Split(' ');
            HttpRequest r = new HttpRequest();
            r.Method = parts[0];
            string target = parts.Length > 1 ? parts[1] : "/";
            int q = target.IndexOf('?');
            r.Path = Uri.UnescapeDataString(q >= 0 ? target.Substring(0, q) : target);
            if (q >= 0)
            {
                ParseUrlEncoded(target.Substring(q + 1), r.Fields);
            }
            while (true)
            {
                string h = ReadLine(s);
                if (string.IsNullOrEmpty(h))
                {
                    break;
                }
                int colon = h.IndexOf(':');
                if (colon > 0)
                {
                    r.Headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
                }
            }
            string value;
            if (r.Headers.TryGetValue("Content-Length", out value))
            {
                r.Body = ReadExactly(s, int.Parse(value));
            }
            else if (r.Headers.TryGetValue("Transfer-Encoding", out value) && value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                MemoryStream body = new MemoryStream();
                while (true)
                {
                    string size = ReadLine(s) ?? "0";
                    int semi = size.IndexOf(';');
                    int n = Convert.ToInt32(semi >= 0 ? size.Substring(0, semi) : size, 16);
                    if (n == 0)
                    {
                        ReadLine(s);
                        break;
                    }
                    byte[] chunk = ReadExactly(s, n);
                    body.Write(chunk, 0, n);
                    ReadLine(s);
                }
                r.Body = body.ToArray();
            }
            string type;
            r.Headers.TryGetValue("Content-Type", out type);
            type = type ?? string.Empty;
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                ParseMultipart(type, r);
            }
            else if (r.Body.Length > 0)
            {
                ParseUrlEncoded(Encoding.UTF8.GetString(r.Body), r.Fields);
            }
            return r;
        }

        private static void ParseUrlEncoded(string text, Dictionary<string, string> into)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string k = eq >= 0 ? pair.Substring(0, eq) : pair;
                string v = eq >= 0 ? pair.Substring(eq + 1) : string.Empty;
                into[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
            }
        }

        private static void ParseMultipart(string contentType, HttpRequest r)
        {
            string boundary = null;
            foreach (string p in contentType.Split(';'))
            {
                string t = p.Trim();
                if (t.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
                {
                    boundary = t.Substring(9).Trim('"');
                }
            }
            if (boundary == null)
            {
                return;
            }
            byte[] body = r.Body;
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int pos = IndexOf(body, delimiter, 0);
            while (pos >= 0)
            {
                int start = pos + delimiter.Length;
                if (start + 2 <= body.Length && body[start] == '-' && body[start + 1] == '-')
                {
                    break;
                }
                // The line break after the delimiter: CRLF (UploadMgr writes it) or LF.
                if (start < body.Length && body[start] == '\r')
                {
                    start++;
                }
                if (start < body.Length && body[start] == '\n')
                {
                    start++;
                }
                int next = IndexOf(body, delimiter, start);
                if (next < 0)
                {
                    break;
                }
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                int gap = 4;
                int lfEnd = IndexOf(body, Encoding.ASCII.GetBytes("\n\n"), start);
                if (lfEnd >= 0 && (headerEnd < 0 || lfEnd < headerEnd))
                {
                    headerEnd = lfEnd;
                    gap = 2;
                }
                if (headerEnd < 0 || headerEnd > next)
                {
                    break;
                }
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                int dataStart = headerEnd + gap;
                int dataEnd = next;
                if (dataEnd > dataStart && body[dataEnd - 1] == '\n')
                {
                    dataEnd--;
                }
                if (dataEnd > dataStart && body[dataEnd - 1] == '\r')
                {
                    dataEnd--;
                }
                byte[] data = new byte[Math.Max(0, dataEnd - dataStart)];
                Array.Copy(body, dataStart, data, 0, data.Length);
                string name = HeaderParam(headers, "name");
                string fileName = HeaderParam(headers, "filename");
                if (name != null)
                {
                    if (fileName != null)
                    {
                        r.Files[name] = data;
                        r.FileNames[name] = fileName;
                    }
                    else
                    {
                        r.Fields[name] = Encoding.UTF8.GetString(data);
                    }
                }
                pos = next;
            }
        }

        private static string HeaderParam(string headers, string param)
        {
            foreach (string raw in headers.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (!line.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                foreach (string part in line.Split(';'))
                {
                    string t = part.Trim();
                    if (t.StartsWith(param + "=", StringComparison.OrdinalIgnoreCase))
                    {
                        return t.Substring(param.Length + 1).Trim('"');
                    }
                }
            }
            return null;
        }

        private static int IndexOf(byte[] haystack, byte[] needle, int from)
        {
            for (int i = from; i <= haystack.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && haystack[i + j] == needle[j])
                {
                    j++;
                }
                if (j == needle.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
