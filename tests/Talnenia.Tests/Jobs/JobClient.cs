using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Talnenia.Net;
using UnityEngine;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [CollectionDefinition("Jobs")]
    public class JobsCollection : ICollectionFixture<JobClient>
    {
    }

    /// <summary>
    /// The client as GameLogic.EnterGame joins it: NetworkMgr, GameData and GameSystem on their
    /// objects, every subsystem created by GameSystem.InitSystem, and RegionEntity connected to a
    /// test peer on 127.0.0.1 (port 0) that reads what the client sends and writes server frames.
    /// </summary>
    public sealed class JobClient : IDisposable
    {
        private TcpListener mListener;
        private TcpClient mPeer;
        private NetworkStream mStream;

        public RegionEntity Region;

        /// <summary>The collection's client, for the tests that reach it through JobSystems.</summary>
        public static JobClient Current;

        public JobClient()
        {
            Current = this;
            mListener = new TcpListener(IPAddress.Loopback, 0);
            mListener.Start();
            int port = ((IPEndPoint)mListener.LocalEndpoint).Port;

            GameObject mfui = new GameObject("__MFUI");
            GameObject camera = new GameObject("Camera");
            camera.transform.parent = mfui.transform;
            mfui.AddComponent<MFUISystem>().backcamera = camera.AddComponent<Camera>();
            mfui.AddComponent<MFUIMgr>();
            new GameObject("__NetworkMgr").AddComponent<NetworkMgr>();
            new GameObject("__GameData").AddComponent<GameData>();
            new GameObject("__GameSystem").AddComponent<GameSystem>();
            Engine.RunFrame(0.03f);

            // The login screens have made the alert manager by now; ShowLoadings reads it.
            MFUIAlertManager alerts = MFUIAlertManager.Instance;
            GameLogic.m_ServerList = new ServerList("1,1,7,1,1,0,Test,1,127.0.0.1," + port + ",1", null, "u", "t", "0");
            GameData.Instance.m_Data_LoginInfo.m_serverID = 7;
            // MpqEntity's Csv step loads the tables before a server is picked.
            ItemManager.getInstance.init();
            // GameLogic's start loads the default texts, the server's message codes among them.
            TextConstant.DefaultIni(Resources.Load<TextAsset>("Data/TextConstant").text);
            // Its Template step loads the battle templates, which the session's codec takes.
            CommonAI.Zone.ZoneEditor.EditorTemplates.DEFAULT_LOAD_FROM_BIN = true;
            BattleTemplate.LoadTemplates(BundlePath.PathXML);
            GameSystem.InitSystem();

            Region = new RegionEntity();
            Region.Enter();
            mPeer = mListener.AcceptTcpClient();
            mStream = mPeer.GetStream();
            mStream.ReadTimeout = 2000;
            for (int i = 0; i < 100 && Region.mNetDisReasonCode != RegionEntity.NetDisReasonCode.Null && !Connected(); i++)
            {
                Engine.RunFrame(0.03f);
                Thread.Sleep(5);
            }
            Assert.True(Connected());
            Drain();
        }

        private bool Connected()
        {
            return NetworkMgr.GetInstance().NetworkEntityInstance.mGameNetEntity.mGameNetType == NetStatusCode.Connected
                && (bool)typeof(RegionEntity).GetField("m_bConnect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Region);
        }

        public static T Sys<T>() where T : GameSystemBase
        {
            return GameSystem.GetGameSystem<T>();
        }

        /// <summary>Drops what the client has sent so far (login, heartbeat).</summary>
        public void Drain()
        {
            mStream.ReadTimeout = 50;
            try
            {
                byte[] buffer = new byte[4096];
                while (mStream.DataAvailable || WaitData(50))
                {
                    mStream.Read(buffer, 0, buffer.Length);
                }
            }
            catch (IOException)
            {
            }
            mStream.ReadTimeout = 2000;
        }

        private bool WaitData(int ms)
        {
            Thread.Sleep(ms);
            return mStream.DataAvailable;
        }

        /// <summary>
        /// Reads what the client sent up to the first frame of the expected id and returns a reader
        /// on its body. Frames before it (heartbeats, requests that screens opened by earlier
        /// answers send) are passed over; if none comes within the read timeout, the read throws.
        /// </summary>
        public FieldStream Sent(ushort expectedId)
        {
            while (true)
            {
                ProtocolHeader header = new ProtocolHeader();
                header.decodeHeader(ReadExact((int)ProtocolHeader.FIXED_HEADER_SIZE));
                byte[] body = ReadExact((int)header.length);
                if (header.type == expectedId)
                {
                    return new FieldStream(body);
                }
            }
        }

        /// <summary>Reads the next frame the client sent, checks it is a T and parses its body into one.</summary>
        public T Sent<T>() where T : Protocol, new()
        {
            T message = new T();
            FieldStream body = Sent(message.MessageId());
            message.parseBytes(body.toBytes(), 0);
            return message;
        }

        private byte[] ReadExact(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = mStream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    throw new IOException("peer closed");
                }
                read += n;
            }
            return buffer;
        }

        /// <summary>Writes a server frame, waits for the session to queue it, then runs RegionEntity's update and one frame.</summary>
        public void Push(ushort id, byte option, Action<FieldStream> body)
        {
            FieldStream fs = new FieldStream();
            if (body != null)
            {
                body(fs);
            }
            byte[] bytes = fs.toBytes();
            ProtocolHeader header = new ProtocolHeader();
            header.type = id;
            header.length = (uint)bytes.Length;
            header.option = option;
            mStream.Write(header.encodeHeader(), 0, (int)ProtocolHeader.FIXED_HEADER_SIZE);
            mStream.Write(bytes, 0, bytes.Length);
            mStream.Flush();
            for (int i = 0; i < 400 && Pending() == 0; i++)
            {
                Thread.Sleep(2);
            }
            Assert.True(Pending() > 0, "frame " + id + " not received");
            Region.Update();
            // Chat and sync frames wait in GameData for the systems' next frame.
            Engine.RunFrame(0.03f);
        }

        private int Pending()
        {
            lock (Region.m_MsgLock)
            {
                return Region.m_MsgList.Count + Region.m_MsgListChat.Count + Region.m_MsgListSync.Count;
            }
        }

        public void Dispose()
        {
            mPeer.Close();
            mListener.Stop();
        }
    }
}
