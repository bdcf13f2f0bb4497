// Stand-in for CommonNetwork.Net.NetSession (the maker's socket library): a TCP client session with a codec.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using CommonLang.Net;

namespace CommonNetwork.Net
{
    /// <summary>
    /// Open("host:port", codec, listener) connects over TCP, reports sessionOpened and starts a
    /// reader thread that calls doDecode on the socket stream again and again, handing each message
    /// it returns (null ones skipped) to messageReceived. Send encodes through doEncode into memory
    /// and writes the bytes at once. The session ends when the peer closes (sessionClosed), when
    /// Close is called (sessionClosed) or when a read, decode or write fails (onError, then
    /// sessionClosed). By default doDecode/doEncode hand on to the codec; subclasses frame on their own.
    /// </summary>
    public partial class NetSession : INetSession
    {
        /// <summary>Milliseconds Open waits for the connection.</summary>
        public static int ConnectTimeoutMS = 10000;

        protected INetPackageCodec mCodec;
        protected INetSessionListener mListener;

        private TcpClient mClient;
        private NetworkStream mNetStream;
        private EofStream mInput;
        private Thread mReader;
        private readonly object mSendLock = new object();
        private int mOpen;
        private string mURL;

        public bool IsConnected
        {
            get { return Volatile.Read(ref mOpen) == 1; }
        }

        /// <summary>
        /// Connects to url ("host:port"). False, after onError, when the address is malformed or the
        /// connection fails; false without a callback when the session is open already.
        /// </summary>
        public bool Open(string url, INetPackageCodec codec, INetSessionListener listener)
        {
            if (IsConnected)
            {
                return false;
            }
            mURL = url;
            mCodec = codec;
            mListener = listener;
            TcpClient client = new TcpClient();
            try
            {
                int idx = url == null ? -1 : url.LastIndexOf(':');
                if (idx <= 0)
                {
                    throw new ArgumentException("Expected host:port, got " + url);
                }
                string host = url.Substring(0, idx).Trim('[', ']');
                int port = int.Parse(url.Substring(idx + 1));
                if (!client.ConnectAsync(host, port).Wait(ConnectTimeoutMS))
                {
                    throw new TimeoutException("Connecting to " + url + " timed out");
                }
                client.NoDelay = true;
            }
            catch (Exception e)
            {
                client.Close();
                ReportError(e is AggregateException && e.InnerException != null ? e.InnerException : e);
                return false;
            }
            mClient = client;
            mNetStream = client.GetStream();
            mInput = new EofStream(new BufferedStream(mNetStream));
            Volatile.Write(ref mOpen, 1);
            if (mListener != null)
            {
                mListener.sessionOpened(this);
            }
            mReader = new Thread(ReadLoop);
            mReader.IsBackground = true;
            mReader.Name = "NetSession " + url;
            mReader.Start();
            return true;
        }

        /// <summary>
        /// The reader thread: a fault in a listener's callback is written to the console instead of
        /// ending the process.
        /// </summary>
        private void ReadLoop()
        {
            try
            {
                ReadMessages();
            }
            catch (Exception e)
            {
                Console.WriteLine("NetSession " + mURL + ": listener failed: " + e);
            }
        }

        private void ReadMessages()
        {
            EofStream input = mInput;
            while (IsConnected)
            {
                object message;
                int readBytes;
                bool ok;
                try
                {
                    ok = doDecode(input, out message, out readBytes);
                }
                catch (Exception e)
                {
                    if (IsConnected && !input.Ended)
                    {
                        ReportError(e);
                    }
                    break;
                }
                if (!ok)
                {
                    if (IsConnected && !input.Ended)
                    {
                        ReportError(new IOException("Could not decode a message from " + mURL));
                    }
                    break;
                }
                if (input.Ended)
                {
                    break;
                }
                if (message != null && mListener != null)
                {
                    try
                    {
                        mListener.messageReceived(this, message);
                    }
                    catch (Exception e)
                    {
                        ReportError(e);
                    }
                }
            }
            Shutdown();
        }

        /// <summary>Encodes message and writes it; false when closed or when encoding/writing fails.</summary>
        public bool Send(object message)
        {
            if (!IsConnected)
            {
                return false;
            }
            try
            {
                byte[] data;
                using (MemoryStream ms = new MemoryStream())
                {
                    int writeBytes;
                    if (!doEncode(ms, message, out writeBytes))
                    {
                        return false;
                    }
                    data = ms.ToArray();
                }
                lock (mSendLock)
                {
                    mNetStream.Write(data, 0, data.Length);
                    mNetStream.Flush();
                }
            }
            catch (Exception e)
            {
                ReportError(e);
                Shutdown();
                return false;
            }
            if (mListener != null)
            {
                mListener.messageSent(this, message);
            }
            return true;
        }

        /// <summary>Closes the connection; sessionClosed is reported once.</summary>
        public void Close()
        {
            Shutdown();
        }

        private void Shutdown()
        {
            if (Interlocked.Exchange(ref mOpen, 0) != 1)
            {
                return;
            }
            try
            {
                mClient.Client.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            mClient.Close();
            if (mListener != null)
            {
                mListener.sessionClosed(this);
            }
        }

        private void ReportError(Exception e)
        {
            if (mListener != null)
            {
                mListener.onError(this, e);
            }
        }

        /// <summary>Reads one message from input; the default asks the codec.</summary>
        protected virtual bool doDecode(Stream input, out object message, out int readBytes)
        {
            readBytes = 0;
            if (mCodec == null)
            {
                message = null;
                return false;
            }
            return mCodec.doDecode(input, out message);
        }

        /// <summary>Writes message to output; the default asks the codec.</summary>
        protected virtual bool doEncode(Stream output, object message, out int writeBytes)
        {
            writeBytes = 0;
            if (mCodec == null)
            {
                return false;
            }
            long start = output.CanSeek ? output.Position : 0;
            bool ok = mCodec.doEncode(output, message);
            writeBytes = output.CanSeek ? (int)(output.Position - start) : 0;
            return ok;
        }

        /// <summary>A read-only wrapper noting whether the peer closed the stream.</summary>
        private sealed class EofStream : Stream
        {
            private readonly Stream mInner;
            public bool Ended;

            public EofStream(Stream inner)
            {
                mInner = inner;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                int n;
                try
                {
                    n = mInner.Read(buffer, offset, count);
                }
                catch (IOException)
                {
                    Ended = true;
                    throw;
                }
                catch (ObjectDisposedException)
                {
                    Ended = true;
                    throw;
                }
                if (n == 0 && count > 0)
                {
                    Ended = true;
                }
                return n;
            }

            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        }
    }
}
