using System.IO;
using System.Reflection;
using CommonNetwork.Net;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests
{
    /// <summary>
    /// The direct framing of NetModuleSession (a 12-byte ProtocolHeader, then the body), through
    /// the session's own encode and decode.
    /// </summary>
    public class SessionFramingTests
    {
        private static bool Encode(NetSession session, Stream output, object message)
        {
            MethodInfo m = session.GetType().GetMethod("doEncode", BindingFlags.Instance | BindingFlags.NonPublic);
            return (bool)m.Invoke(session, new object[] { output, message, 0 });
        }

        private static bool Decode(NetSession session, Stream input, out object message)
        {
            MethodInfo m = session.GetType().GetMethod("doDecode", BindingFlags.Instance | BindingFlags.NonPublic);
            object[] args = new object[] { input, null, 0 };
            bool ok = (bool)m.Invoke(session, args);
            message = args[1];
            return ok;
        }

        private static byte[] Frame(ushort type, byte option, byte[] body)
        {
            ProtocolHeader h = new ProtocolHeader();
            h.type = type;
            h.option = option;
            h.length = (uint)body.Length;
            MemoryStream ms = new MemoryStream();
            ms.Write(h.encodeHeader(), 0, (int)ProtocolHeader.FIXED_HEADER_SIZE);
            ms.Write(body, 0, body.Length);
            return ms.ToArray();
        }

        [Fact]
        public void RequestGoesOutAsHeaderAndBody()
        {
            NetSession session = new NetModuleSession(null)._session;
            GemViewRequest request = new GemViewRequest();
            request.equipIndex = 3;
            request.gemIndex = 1;
            request.SetOpt(7);

            MemoryStream output = new MemoryStream();
            Assert.True(Encode(session, output, request));
            byte[] frame = output.ToArray();

            Assert.Equal(12 + 2, frame.Length);
            ProtocolHeader h = new ProtocolHeader();
            h.decodeHeader(frame);
            Assert.Equal((ushort)MessageID.CMSG_GEM_VIEW_REQUEST, h.type);
            Assert.Equal(2u, h.length);
            Assert.Equal(7, h.option);
            Assert.Equal(3, frame[12]);
            Assert.Equal(1, frame[13]);
        }

        [Fact]
        public void ResponsesComeInFrameByFrame()
        {
            ProtocolFactory.loadProtocol();
            NetSession session = new NetModuleSession(null)._session;

            FieldStream name = new FieldStream();
            name.writeString("新名字");
            FieldStream error = new FieldStream();
            error.writeInt(60300097);
            error.writeByte(0);
            MemoryStream input = new MemoryStream();
            foreach (byte[] f in new byte[][] {
                Frame(0x1011, 0, name.toBytes()),
                // An id no class has: its body is skipped and the next frame still reads.
                Frame(0x7FFE, 0, new byte[] { 1, 2, 3 }),
                Frame(0x1011, 1, error.toBytes()) })
            {
                input.Write(f, 0, f.Length);
            }
            input.Position = 0;

            object message;
            Assert.True(Decode(session, input, out message));
            GameServerLoginResponse first = Assert.IsType<GameServerLoginResponse>(message);
            Assert.Equal("新名字", first.name);
            Assert.True(first.Success);

            Assert.True(Decode(session, input, out message));
            Assert.Null(message);

            Assert.True(Decode(session, input, out message));
            GameServerLoginResponse third = Assert.IsType<GameServerLoginResponse>(message);
            Assert.Equal(1, third.Opt());
            Assert.Equal(60300097, third.message.id);
            Assert.Equal(input.Length, input.Position);
        }

        [Fact]
        public void ShortBodyFailsTheDecode()
        {
            ProtocolFactory.loadProtocol();
            NetSession session = new NetModuleSession(null)._session;
            // The string count says 20 bytes, the frame's body has 2 after it.
            byte[] frame = Frame(0x1011, 0, new byte[] { 20, 0, (byte)'a', (byte)'b' });

            object message;
            Assert.False(Decode(session, new MemoryStream(frame), out message));
        }
    }
}
