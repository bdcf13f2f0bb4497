/*
 * Drives NetModuleSession against a TcpListener on loopback that plays the server by hand. A
 * Handler records every session callback in a blocking queue, and Next takes them one at a time
 * with a ten-second wait, so each step can assert which event came next. The test sends a login
 * request and checks its raw header and body on the server side. It then writes a framed reply for
 * the session to parse, and finally closes the server end to see the disconnect reported.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CommonNetwork.Net;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Lang
{
    /// <summary>
    /// The client's frame codec (NetModuleSession, direct mode) over the socket session, against a
    /// listener on 127.0.0.1.
    /// </summary>
    public class NetModuleSessionTests
    {
        private class Handler : INetWorkHandler
        {
            /// <summary>
            /// A blocking queue lets the test thread wait for events the session raises.
            /// </summary>
            public readonly BlockingCollection<object> Events = new BlockingCollection<object>();

            public void RecvDataEventHandler(Protocol protocol)
            {
                Events.Add(protocol);
            }

            public void ConnectEventHandler(INetSession session)
            {
                Events.Add("connected");
            }

            public void DisconnectEventHandler(INetSession session)
            {
                Events.Add("disconnected");
            }

            /// <summary>
            /// Errors are queued as the exception object, so an unexpected error surfaces as the
            /// wrong type in the next assert.
            /// </summary>
            public void ErrorEventHandler(int errorCode, Exception e)
            {
                Events.Add(e);
            }
        }

        private static object Next(Handler handler)
        {
            object e;
            // Fails the test after 10 s with no event instead of hanging.
            Assert.True(handler.Events.TryTake(out e, 10000), "no event from the session");
            return e;
        }

        [Fact]
        public void FramesGoOutAndComeBackThroughTheSocket()
        {
            // The session builds its battle codec from the loaded battle templates.
            Assert.NotNull(Talnenia.Tests.Heros.HerosBattle.Templates);
            // As at the client's start: received ids are looked up among the message classes.
            ProtocolFactory.loadProtocol();
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Handler handler = new Handler();
                NetModuleSession session = new NetModuleSession(handler);

                // Open connects before AcceptTcpClient runs; the listener's backlog holds the
                // pending connection until it is accepted.
                Assert.True(session.Open("127.0.0.1", port));
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    NetworkStream stream = server.GetStream();
                    Assert.Equal("connected", Next(handler));

                    // Client to server: a 12-byte header naming the message and its body length,
                    // then the body.
                    GameServerLoginRequest request = new GameServerLoginRequest();
                    request.account = "tester";
                    request.token = "tok";
                    request.serverId = 3;
                    Assert.True(session._session.Send(request));
                    // Reads the fixed-size header first, because its length field says how many
                    // body bytes follow.
                    byte[] head = ReadExactly(stream, (int)ProtocolHeader.FIXED_HEADER_SIZE);
                    ProtocolHeader sent = new ProtocolHeader();
                    sent.decodeHeader(head);
                    Assert.Equal(request.MessageId(), sent.type);
                    byte[] body = ReadExactly(stream, (int)sent.length);
                    // The body on the wire must equal the request's own toBytes output.
                    Assert.Equal(request.toBytes(), body);

                    // Server to client: a friend list frame with option 0 is parsed into its class.
                    FieldStream fs = new FieldStream();
                    // maxCount comes from this first short (50) and leftGiftCount from the second
                    // byte (4), as the asserts below check.
                    fs.writeShort(50);
                    fs.writeShort(0);
                    fs.writeByte(10);
                    fs.writeByte(4);
                    fs.writeShort(0);
                    WriteFrame(stream, new FriendsListResponse().MessageId(), fs.toBytes());

                    // The header's id picks the class registered by loadProtocol; IsType fails if
                    // any other event came first.
                    FriendsListResponse received = Assert.IsType<FriendsListResponse>(Next(handler));
                    Assert.Equal(50, received.maxCount);
                    Assert.Equal(4, received.leftGiftCount);
                    Assert.Equal(0, received.Opt());
                }

                // The server hung up: the session reports the close.
                Assert.Equal("disconnected", Next(handler));
                Assert.False(session._session.IsConnected);
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// Writes a frame the way the session reads one: the encoded header with type and body
        /// length, then the body.
        /// </summary>
        private static void WriteFrame(Stream stream, ushort type, byte[] body)
        {
            ProtocolHeader header = new ProtocolHeader();
            header.type = type;
            header.length = (uint)body.Length;
            stream.Write(header.encodeHeader(), 0, (int)ProtocolHeader.FIXED_HEADER_SIZE);
            stream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// Loops because one Stream.Read may return fewer bytes than asked; a read of 0 means the
        /// peer closed, which fails the test.
        /// </summary>
        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                Assert.True(n > 0, "socket closed early");
                read += n;
            }
            return buffer;
        }
    }
}
