/*
 * Wraps one NetSession and relays its events to a single INetWorkHandler; it also defines the two
 * wire codecs that USE_PROXY chooses between. Listener callbacks act only on events from the
 * current _session. Received Protocol objects go to RecvDataEventHandler, and opens, closes and
 * errors go to the matching handler methods. HerosNetSession frames each message as a 12-byte
 * ProtocolHeader followed by header.length body bytes. HerosProxyNetSession puts a 4-byte frame
 * prefix before that: a 24-bit little-endian size plus a type byte, 1 for game server and 2 for
 * battle server. This lets game Protocols and battle IMessages share one connection. In proxy mode
 * CreateBattleClient reuses the game session for the battle client.
 */
using System;
using System.IO;
using CommonLang.Protocol;
using CommonNetwork.Net;
using CommonAI;
using CommonAIClient.Client;
using RoomService.Net.BsClient;
using CommonLang.Net;
using CommonLang.IO;

namespace Talnenia.Net{
    public class NetModuleSession:INetSessionListener
    {
        /// <summary>
        /// Read once at type initialisation; it decides both the session class built in the
        /// constructor and the battle client type in CreateBattleClient.
        /// </summary>
        public static bool USE_PROXY = ProjectSystem.PROXY_URL.Equals("1");
        /// <summary>
        /// Chunk size for ReadBody and the initial capacity of the battle-message encode buffer.
        /// </summary>
        public static int DEFAULT_BUFFER_SIZE = 4096;
        /// <summary>
        /// Static, so each new NetModuleSession replaces the handler for every existing instance as
        /// well.
        /// </summary>
        static INetWorkHandler mHandler;
        public NetModuleSession(INetWorkHandler handler)
        {
            mHandler = handler;            
            if(USE_PROXY)
            {
                _session = new HerosProxyNetSession();
            }
            else
            {
                _session = new HerosNetSession();
            }
            
        }
        #region INetSessionListener Members
        
        void INetSessionListener.messageReceived(CommonNetwork.Net.INetSession session
			, object data)
		{
			if (session != _session) {
				return;
			}
			// Payloads that are not Protocol, such as battle messages decoded from proxy frames,
			// are not passed to the handler here.
			if (data is Protocol) {
                          DEBUG.NETReceiveMsg(((Protocol)data).MessageId());
                          mHandler.RecvDataEventHandler(((Protocol)data ));
			}
		}
        void INetSessionListener.messageSent(CommonNetwork.Net.INetSession session, object data)
        {
        }
        void INetSessionListener.sessionOpened(CommonNetwork.Net.INetSession session)
        {
            if(session!=_session)
            {
                return;
            }
            mHandler.ConnectEventHandler(session);
        }
        void INetSessionListener.sessionClosed(CommonNetwork.Net.INetSession session)
        {
            if(session!=_session)
            {
                return;
            }
            mHandler.DisconnectEventHandler(session);
        }
        void INetSessionListener.onError(CommonNetwork.Net.INetSession session, Exception e)
        {
            if (session != _session)
            {
                return;
            }
            // Every session error reaches the handler with the fixed code -1.
            mHandler.ErrorEventHandler(-1, e);
        }
        #endregion

        /// <summary>
        /// Set once in the constructor and set to null by Dispose.
        /// </summary>
        public NetSession _session
        {
            get;
            private set;
        }

        public bool Open(string remoteIp, int remotePort)
        {
            DEBUG.LogWarning("NetModule Initailize with IP: " + remoteIp + " Port: " + remotePort);
            DEBUG.NETLog("=================");
            DEBUG.NETLog("NetModule Initailize with IP: " + remoteIp + " Port: " + remotePort);
            DEBUG.NETLog("=================");
            // The target becomes "host:port"; for example, "gs" and 9000 give "gs:9000".
            string url = remoteIp + ":" + remotePort;
            // A BattleCodec built over the battle templates is passed to the session, with this
            // object as the listener for its events.
            bool ret = _session.Open(url, new BattleCodec(BattleTemplate.Templates.Templates), this);
            if (!ret)
            {
                DEBUG.NETLogWarning("call IConnector.Connect() failed");
            }
            return ret;
        }

        public void Dispose()
        {
            try
            {
                // A session is closed only when it is connected, and the reference is dropped
                // either way. If Close throws, the exception is only logged and _session keeps its
                // old value.
                if (_session != null)
                {
                    if (_session.IsConnected)
                    {
                        _session.Close();
                    }
                    _session = null;
                }
            }
            catch (Exception e)
            {
                DEBUG.LogError(e.Message);
            }
        }

        /// <summary>
        /// Reads exactly length bytes in chunks of at most 4096. For example, 10000 is read as
        /// 4096, 4096 and 1808. A length of 0 returns an empty array.
        /// </summary>
        private static byte[] ReadBody(Stream input, uint length)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] chunk = new byte[DEFAULT_BUFFER_SIZE];
                uint remaining = length;
                while (remaining > 0)
                {
                    int n = (int)Math.Min(remaining, (uint)chunk.Length);
                    IOUtil.ReadToEnd(input, chunk, 0, n);
                    ms.Write(chunk, 0, n);
                    remaining -= (uint)n;
                }
                return ms.ToArray();
            }
        }

        private class HerosNetSession : NetSession
		{
            private Protocol p;
            private ProtocolHeader header;

            /// <summary>
            /// One header buffer is shared by every decode on this session instance.
            /// </summary>
            byte[] h_buffer = new byte[ProtocolHeader.FIXED_HEADER_SIZE];

            protected override bool doDecode(Stream input
                , out object message, out int readBytes)
            {
                // readBytes is always reported as 1 here, whereas the proxy decoder reports the
                // whole frame size.
                readBytes = 1;
                message = null; 
                ProtocolHeader header =null;
                try
                {
                    //header
                    IOUtil.ReadToEnd(input, h_buffer, 0, h_buffer.Length);
                    header = new ProtocolHeader();
                    header.decodeHeader(h_buffer);
                    // An unknown id yields a null message, but the body is still read below so the
                    // stream stays aligned on the next header.
                    Protocol message_p = ProtocolFactory.createProtocol(header.type);
                    if (message_p != null)
                    {
                        message_p.header = header;
                        message = message_p;
                    }

                    // A zero length means no body bytes follow, and the message keeps its default
                    // field values.
                    if (header.length > 0)
                    {
                        byte[] buffer = ReadBody(input, header.length);
                        if (message_p != null)
                        {
                            //Message parser.
                            message_p.parseBytes(buffer, 0);
                            DEBUG.NETParserMsg(header.type);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Logs the location from the exception's first stack frame; file and line are
                    // only filled when debug symbols are available. Decoding then reports failure
                    // by returning false.
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
                    int line = st.GetFrame(0).GetFileLineNumber();
                    int column = st.GetFrame(0).GetFileColumnNumber();
                    string fileName = st.GetFrame(0).GetFileName();
                    Debuger.LogError(" HerosNetSession.doDecode.Exception at\n FileName: "
                        + fileName + " \n Line: " + line + " \n Column: " + column + " \n Protocol: " + (header != null ? NetConstant.MsgIdToString(header.type) : string.Empty) + " \n Message: " + e.Message);
                    return false;
                }
                return true;
            }

            protected override bool doEncode(Stream output, object message
                , out int writeBytes)
            {
                writeBytes = 1; 
                // The message and its header are kept in fields so the catch block can still name
                // the message type.
                p = (Protocol)message;
                header = p.header;

                try
                {
                    //write header && body
                    p.header.type = p.MessageId();
                    // The body is serialised before the header is encoded because header.length
                    // must equal the body size; a null body gives length 0.
                    byte[] buffer = p.toBytes();
                    if (null != buffer)
                    {
                        header.length = (uint)(buffer.Length);
                    }
                    else
                    {
                        header.length = 0;
                    }
                    // Each encodeHeader call also stamps a new magicode.
                    byte[] headerbytes = header.encodeHeader();
                    DEBUG.NETLog_SendData("MsgHeader: " + NetConstant.MsgIdToString(p.MessageId()), headerbytes, (uint)(headerbytes.Length));
                    IOUtil.WriteToEnd(output, headerbytes, 0, headerbytes.Length);
                    // The header is always written, and the body only when it has bytes.
                    if (buffer != null && buffer.Length > 0)
                    {
                        DEBUG.NETLog_SendData("MsgBody: " + NetConstant.MsgIdToString(p.MessageId()), buffer, (uint)(buffer.Length));
                        IOUtil.WriteToEnd(output, buffer, 0, buffer.Length);
                    }
                    // Each message is flushed on its own as soon as it is written.
                    output.Flush();
                }
                catch (Exception e)
                {
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
                    int line = st.GetFrame(0).GetFileLineNumber();
                    int column = st.GetFrame(0).GetFileColumnNumber();
                    string fileName = st.GetFrame(0).GetFileName();
                    Debuger.LogError(" HerosNetSession.doEncode.Exception at\n FileName: "
                        + fileName + " \n Line: " + line + " \n Column: " + column + " \n Protocol: "
                        + NetConstant.MsgIdToString(header.type) + " \n Message: " + e.Message);
                    return false;
                }
                return true;
            }
        }

        private class HerosProxyNetSession : NetSession
        {
            /// <summary>
            /// Values of the fourth byte of the proxy frame prefix that pick the decoder and are
            /// written by the encoders.
            /// </summary>
            public const int TYPE_GS = 1;//GAMESERVER
            public const int TYPE_BS = 2;//BATTLESERVER

            //GS消息接受
            byte[] h_buffer;
            ProtocolHeader header;

            protected override bool doDecode(Stream input
                , out object message, out int readBytes)
            {
                // Three size bytes in little-endian order, then the type byte. For example, 0x10
                // 0x00 0x00 0x01 gives bodysize 16 and a game-server frame.
                int b1 = input.ReadByte();
                int b2 = input.ReadByte();
                int b3 = input.ReadByte();
                int b4 = input.ReadByte();
                int bodysize = b1 | (b2 << 8) | (b3 << 16);
                int type = b4;//GS or BS
                bool ret = false;
                object gsmsg = null;
                // Any other type value leaves the message null and returns false.
                switch (type)
                {
                    case TYPE_GS:
                        {
                            ret = doDecodeGS(input, bodysize, out gsmsg);
                        }
                        break;
                    case TYPE_BS:
                        {
                            ret = doDecodeBS(input, bodysize, out gsmsg);
                        }
                        break;
                }

                message = gsmsg;
                // Covers the 4-byte prefix as well; a bodysize of 16 reports 20.
                readBytes = bodysize + 4;
                return ret;
            }

            private bool doDecodeGS(Stream input, int bodysize, out object message)
            {
                message = null;
                try
                {

                    //header
                    h_buffer = new byte[ProtocolHeader.FIXED_HEADER_SIZE];
                    // Unlike HerosNetSession, a fresh header buffer is allocated for every frame.
                    IOUtil.ReadToEnd(input, h_buffer, 0, h_buffer.Length);
                    header = new ProtocolHeader();
                    header.decodeHeader(h_buffer);
                    // The header plus its body must fit inside the proxy frame, and the long cast
                    // keeps the uint addition from wrapping. For example, bodysize 20 with
                    // header.length 16 gives 28 > 20, so the frame is rejected through the catch
                    // block.
                    if ((long)header.length + ProtocolHeader.FIXED_HEADER_SIZE > bodysize)
                    {
                        throw new IOException("Body length " + header.length + " exceeds proxy frame size " + bodysize);
                    }
                    Protocol message_p = ProtocolFactory.createProtocol(header.type);
                    if (message_p != null)
                    {
                        message_p.header = header;
                        message = message_p;
                    }

                    if (header.length > 0)
                    {
                        // The body is read straight into an array of exactly header.length bytes
                        // rather than through the chunked ReadBody.
                        byte[] buffer = new byte[header.length];
                        IOUtil.ReadToEnd(input, buffer, 0, (int)header.length);
                        if (message_p != null)
                        {
                            //Message parser.
                            message_p.parseBytes(buffer, 0);
                            DEBUG.NETParserMsg(header.type);
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
                    int line = st.GetFrame(0).GetFileLineNumber();
                    int column = st.GetFrame(0).GetFileColumnNumber();
                    string fileName = st.GetFrame(0).GetFileName();
                    Debuger.LogError(" HerosNetSession.doDecode.Exception at\n FileName: "
                        + fileName + " \n Line: " + line + " \n Column: " + column + " \n Protocol: " + (header != null ? NetConstant.MsgIdToString(header.type) : string.Empty) + " \n Message: " + e.Message);
                    return false;
                }
                return true;
            }

            private bool doDecodeBS(Stream input, int bodysize, out object message)
            {
                // The whole frame is read first and then decoded from memory, so the battle codec
                // sees only this frame's bytes.
                byte[] byArr = IOUtil.ReadExpect(input, bodysize);
                using (MemoryStream ms = new MemoryStream(byArr))
                {
                    if (mCodec.doDecode(ms, out message))
                    {
                        return true;
                    }
                }
                return false;
            }

            protected override bool doEncode(Stream output, object message
                , out int writeBytes)
            {
                //Encode.
                if (message is Protocol)
                {
                    // Dispatch is by runtime type: a Protocol becomes a game-server frame and an
                    // IMessage a battle-server frame. Anything else writes nothing, reports 0
                    // bytes and returns false.
                    return doEncodeGS(output, message as Protocol, out writeBytes);

                }
                else if (message is IMessage)
                {
                    return doEncodeBS(output, message as IMessage, out writeBytes);
                }
                writeBytes = 0;
                return false;
            }
            
            private bool doEncodeGS(Stream output, Protocol p, out int writeBytes)
            {
                // Preset to the header size; this is the value left behind when an exception makes
                // the method return false.
                writeBytes = (int)ProtocolHeader.FIXED_HEADER_SIZE;
                ProtocolHeader header = p.header;
                try
                {
                    //write header && body
                    p.header.type = p.MessageId();
                    byte[] buffer = p.toBytes();
                    if (null != buffer)
                    {
                        header.length = (uint)(buffer.Length);
                    }
                    else
                    {
                        header.length = 0;
                    }
                    byte[] headerbytes = header.encodeHeader();

                    //write proxy header
                    int m_iBufLen = (int)(header.length + headerbytes.Length);
                    // The frame size is header plus body, split into three low-order bytes. For
                    // example, a 300-byte body gives 312 = 0x138, written as 0x38, 0x01, 0x00,
                    // then type 0x01. Bits above 0xFFFFFF are masked away.
                    int b1 = m_iBufLen & 0xFF;
                    int b2 = (m_iBufLen & 0xFF00) >> 8;
                    int b3 = (m_iBufLen & 0xFF0000) >> 16;
                    int b4 = TYPE_GS;
                    output.WriteByte((byte)b1);
                    output.WriteByte((byte)b2);
                    output.WriteByte((byte)b3);
                    output.WriteByte((byte)b4);

                    IOUtil.WriteToEnd(output, headerbytes, 0, headerbytes.Length);
                    if (buffer != null && buffer.Length > 0)
                    {
                        IOUtil.WriteToEnd(output, buffer, 0, buffer.Length);
                    }

                    // Counts the 4-byte prefix, the 12-byte header and the body.
                    writeBytes = ((int)header.length) + (int)ProtocolHeader.FIXED_HEADER_SIZE + 4;
                    output.Flush();
                    return true;
                }
                catch (Exception e)
                {
                    System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
                    int line = st.GetFrame(0).GetFileLineNumber();
                    int column = st.GetFrame(0).GetFileColumnNumber();
                    string fileName = st.GetFrame(0).GetFileName();
                    Debuger.LogError(" HerosNetSession.doEncode.Exception at\n FileName: "
                        + fileName + " \n Line: " + line + " \n Column: " + column + " \n Protocol: "
                        + NetConstant.MsgIdToString(header.type) + " \n Message: " + e.Message);
                    return false;
                }
            }
            private bool doEncodeBS(Stream output, IMessage send_msg, out int sendBytes)
            {
                sendBytes = 0;
                //write proxy header
                using (MemoryStream ms = new MemoryStream(NetModuleSession.DEFAULT_BUFFER_SIZE))
                {
                    // The message is encoded into a scratch stream first because its size must be
                    // known before the prefix is written.
                    if (mCodec.doEncode(ms, send_msg))
                    {
                        // Position is the encoded length. GetBuffer returns the stream's whole
                        // backing array, so only its first length bytes are written.
                        int length = (int)ms.Position;
                        byte[] m_sSendBuf = ms.GetBuffer();
                        int m_iBufLen = length;

                        int b1 = m_iBufLen & 0xFF;
                        int b2 = (m_iBufLen & 0xFF00) >> 8;
                        int b3 = (m_iBufLen & 0xFF0000) >> 16;
                        int b4 = TYPE_BS;
                        output.WriteByte((byte)b1);
                        output.WriteByte((byte)b2);
                        output.WriteByte((byte)b3);
                        output.WriteByte((byte)b4);
                        output.Write(m_sSendBuf, 0, length);
                        sendBytes = length + 4;
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// In proxy mode the battle client reuses the game connection's NetSession, reached through
        /// the NetworkMgr singleton, so that chain must already be set up. Direct mode builds a
        /// client without any session from here.
        /// </summary>
        public static BattleClient CreateBattleClient(string data_root, PlayerWillConnectResponseB2R room, string token)
        {
            if(USE_PROXY)
            {
                INetSession session = NetworkMgr.GetInstance().NetworkEntityInstance.mGameNetEntity.Session._session;
                BattleClient bs = new BattleClientProxy(session, BattleTemplate.Templates, BattleTemplate.MessageFactory, room, null, token);
                return bs;
            }
            else
            {
                BattleClient bs = new BattleClientDirect(BattleTemplate.Templates, BattleTemplate.MessageFactory, room, null, token);
                return bs;
            }
        }
    }
}
