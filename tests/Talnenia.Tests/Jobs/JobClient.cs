using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Talnenia.Net;
using UnityEngine;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// The client's objects as PreStart makes them (the __MFUI object with MFUISystem and MFUIMgr,
    /// __NetworkMgr whose Awake loads the protocol tables, __GameSystem), the CSV tables the MPQ
    /// step loads, and a job's system created as GameSystem.StartSystem creates it. Answers reach
    /// the systems through GameSystem's own dispatch.
    /// </summary>
    public static class JobClient
    {
        private static readonly object s_Lock = new object();
        private static bool s_Started;

        private static TcpListener s_Listener;
        private static NetworkStream s_Server;

        /// <summary>Tests that share the client's static state run in this collection.</summary>
        public const string Collection = "client systems";

        public static void Start()
        {
            lock (s_Lock)
            {
                if (s_Started)
                {
                    return;
                }
                // PreStart's scene object GameLogic, its inspector fields set before it wakes.
                GameObject logicGo = new GameObject("GameLogic");
                logicGo.SetActive(false);
                GameLogic logic = logicGo.AddComponent<GameLogic>();
                logic.mResData = Resources.Load<TextAsset>("Data/TextConstant");
                logic.mAndroidPlugin = new GameObject("AndroidPlugin");
                logic.mAndroidPlugin.AddComponent<AndroidPlugin>();
                logicGo.SetActive(true);
                GameObject mfui = new GameObject("__MFUI");
                GameObject camera = new GameObject("Camera");
                camera.transform.parent = mfui.transform;
                // The prefab's inspector field: its child camera.
                mfui.AddComponent<MFUISystem>().backcamera = camera.AddComponent<Camera>();
                mfui.AddComponent<MFUIMgr>();
                // The MPQ step's CSV tables and battle templates (the game codec is built from them).
                ItemManager.getInstance.init();
                Assert.NotNull(Talnenia.Tests.Heros.HerosBattle.Templates);
                new GameObject("__UIMgr").AddComponent<UIMgr>();
                new GameObject("__GameData").AddComponent<GameData>();
                new GameObject("__SoundUtility").AddComponent<SoundUtility>();
                new GameObject("__Assembler").AddComponent<Assembler>();
                new GameObject("__AssetBundleUti").AddComponent<AssetBundleUti>();
                new GameObject("__NetworkMgr").AddComponent<NetworkMgr>();
                new GameObject("__GameSystem").AddComponent<GameSystem>();
                // MFUIStage's constructor reads the driver before MFUISystem.Init sets it.
                CommonUI_Unity3D.Impl.UnityDriver.SetDirver();
                // The alert manager the login path has made by the time a system answers.
                Assert.NotNull(MFUIAlertManager.Instance);
                // The first frame runs the Start messages (MFUISystem makes its stage there).
                Engine.RunFrame(0.02f);
                Connect();
                s_Started = true;
            }
        }

        /// <summary>
        /// The game-server connection as the region path opens it: the picked server of the list
        /// (a test listener on 127.0.0.1, port 0), GameNetEntity.Enter, and the region entity told
        /// of the connection, so that NetModule.SendProtocol reaches the wire.
        /// </summary>
        private static void Connect()
        {
            s_Listener = new TcpListener(IPAddress.Loopback, 0);
            s_Listener.Start();
            int port = ((IPEndPoint)s_Listener.LocalEndpoint).Port;
            GameLogic.m_ServerList = new ServerList("1,1,1,1,1,0,test,1,127.0.0.1," + port + ",1", null, "u", "t", "m");
            GameData.Instance.m_Data_LoginInfo.m_serverID = 1;
            NetworkEntity ne = NetworkMgr.GetInstance().NetworkEntityInstance;
            Assert.True(ne.mGameNetEntity.Enter());
            TcpClient c = s_Listener.AcceptTcpClient();
            s_Server = c.GetStream();
            s_Server.ReadTimeout = 2000;
            Stopwatch sw = Stopwatch.StartNew();
            while (ne.mGameNetEntity.mGameNetType != NetStatusCode.Connected && sw.ElapsedMilliseconds < 2000)
            {
                global::System.Threading.Thread.Sleep(5);
            }
            RegionEntity region = new RegionEntity();
            ne.mRegionEntity = region;
            region.OnConnect(ne.mGameNetEntity);
        }

        /// <summary>
        /// The body of the next message of that id the client sent, read off the wire; messages
        /// of other ids sent before it (the heartbeat on its timer) are passed over.
        /// </summary>
        public static FieldStream Sent(ushort id)
        {
            return new FieldStream(SentBytes(id), 0);
        }

        /// <summary>The raw body of the next message of that id the client sent.</summary>
        public static byte[] SentBytes(ushort id)
        {
            while (true)
            {
                ProtocolHeader h = new ProtocolHeader();
                h.decodeHeader(ReadFully((int)ProtocolHeader.FIXED_HEADER_SIZE));
                byte[] body = ReadFully((int)h.length);
                if (h.type == id)
                {
                    return body;
                }
            }
        }

        private static byte[] ReadFully(int n)
        {
            byte[] b = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s_Server.Read(b, got, n - got);
                if (r <= 0)
                {
                    throw new EndOfStreamException();
                }
                got += r;
            }
            return b;
        }

        /// <summary>
        /// The system of type T, made as StartSystem makes each one (Activator, Init, then kept in
        /// GameSystem's table under its type name), once per process.
        /// </summary>
        public static T System<T>() where T : GameSystemBase
        {
            Start();
            lock (s_Lock)
            {
                Hashtable table = (Hashtable)typeof(GameSystem).GetField("mSystemsHash", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameSystem.GetInstance());
                if (!table.ContainsKey(typeof(T).ToString()))
                {
                    GameSystemBase gsb = (GameSystemBase)Activator.CreateInstance(typeof(T));
                    gsb.Init();
                    table[typeof(T).ToString()] = gsb;
                }
                return GameSystem.GetGameSystem<T>();
            }
        }

        /// <summary>
        /// Delivers a server answer as the region's receive path does: the message is built by
        /// ProtocolFactory from its id, parsed from the wire bytes, counted by NetModule and handed
        /// to every system.
        /// </summary>
        public static Protocol Deliver(ushort id, Action<FieldStream> body)
        {
            return Deliver(id, 0, body);
        }

        /// <summary>The same with the header's option byte (0 is success) set as the server sets it.</summary>
        public static Protocol Deliver(ushort id, byte opt, Action<FieldStream> body)
        {
            FieldStream fs = new FieldStream();
            body(fs);
            Protocol p = ProtocolFactory.createProtocol(id);
            Assert.NotNull(p);
            p.SetOpt(opt);
            p.parseBytes(fs.toBytes(), 0);
            NetModule.ReviceProtocol(p);
            GameSystem.RecvDataEventHandler(p);
            return p;
        }
    }
}
