// Stand-in for the game server (the TCP protocol of NetModuleSession); not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// Accepts the client's TCP connection on 127.0.0.1 and answers its frames: login, random
    /// name, create role, then the pushes the client waits for to enter the city, heartbeat, and
    /// for every other request of Data/protocol its paired response.
    /// </summary>
    public partial class GameServer
    {
        // Message ids the client writes as literals.
        public const ushort GameServerLoginRequest = 0x1008;
        public const ushort GameServerLoginResponse = 0x1011;
        public const ushort CreateCharacterRequest = 4114;
        public const ushort CreateCharacterResponse = 4115;
        public const ushort RandomNameRequest = 4116;
        public const ushort RandomNameResponse = 4117;
        public const ushort EnterGameResponse = 0x1017;
        public const ushort HeartBeatRequest = 0x10F2;
        public const ushort HeartBeatResponse = 0x10F3;
        public const ushort CharacterInitInfoNotify = 4353;
        public const ushort CharacterInventoryNotify = 4865;
        public const ushort CharacterEquipmentNotify = 4867;
        public const ushort CharacterMoneyNotify = 4361;
        public const ushort MapButtonUpdateNotify = 0x1207;

        // Currency items of item.csv (itemStore 0) the money notify counts.
        public const int ItemGold = 20100003;
        public const int ItemDiamond = 20100001;
        public const int ItemBoundDiamond = 20100002;

        // Texts of the language table (language.csv) that the stand-in's refusals name.
        public const int MsgLoginRefused = 90001;
        public const int MsgNameEmpty = 90002;
        public const int MsgNameTaken = 90003;
        public const int MsgNameTooLong = 90004;
        public const int MsgWrongProf = 90005;
        public const int MsgNotAvailable = 90006;
        public const int MsgNoRole = 90007;

        /// <summary>Longest role name accepted, in characters.</summary>
        public const int MaxNameLength = 12;

        private readonly Accounts mAccounts;
        private readonly ProtocolTable mTable;
        private readonly TcpListener mListener;
        private readonly List<GameSession> mSessions = new List<GameSession>();
        private Thread mThread;
        private volatile bool mRunning;

        public GameServer(Accounts accounts, ProtocolTable table, int port)
        {
            mAccounts = accounts;
            mTable = table;
            mListener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

        public Accounts Accounts { get { return mAccounts; } }

        public ProtocolTable Table { get { return mTable; } }

        /// <summary>The ids (first column) of the client's script/csv/openFun.csv; none when it is missing.</summary>
        public List<int> OpenFunctionIds()
        {
            List<int> ids = new List<int>();
            string root = Program.RepoRoot();
            string path = root == null ? null : Path.Combine(root, "002_Talnenia", "Assets", "StreamingAssets", "script", "csv", "openFun.csv");
            if (path == null || !File.Exists(path))
            {
                return ids;
            }
            string[] lines = File.ReadAllLines(path);
            for (int i = 1; i < lines.Length; i++)
            {
                int id;
                if (int.TryParse(lines[i].Split(',')[0], out id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        public void Start()
        {
            mListener.Start();
            mRunning = true;
            mThread = new Thread(AcceptLoop);
            mThread.IsBackground = true;
            mThread.Name = "game";
            mThread.Start();
        }

        public void Stop()
        {
            mRunning = false;
            try { mListener.Stop(); } catch (Exception) { }
            lock (mSessions)
            {
                foreach (GameSession s in mSessions)
                {
                    s.Close();
                }
                mSessions.Clear();
            }
        }

        private void AcceptLoop()
        {
            HttpStandIn.AcceptEach(mListener, delegate { return mRunning; }, delegate (TcpClient client)
            {
                GameSession session = new GameSession(this, client);
                lock (mSessions)
                {
                    mSessions.Add(session);
                }
                Thread t = new Thread(delegate ()
                {
                    session.Run();
                    lock (mSessions)
                    {
                        mSessions.Remove(session);
                    }
                    lock (StateLock)
                    {
                        // A client gone while queued is matched with no one.
                        PvpQueue.Remove(session);
                        LadderQueue.Remove(session);
                    }
                    session.SendOwnTeamInfo();
                });
                t.IsBackground = true;
                t.Name = "game-session";
                t.Start();
            });
        }

        private static readonly string[] sFirst = { "Ar", "Bel", "Cor", "Dar", "El", "Fen", "Gar", "Hal", "Ir", "Jor", "Kel", "Lor", "Mor", "Nor", "Or", "Per", "Quin", "Ror", "Sel", "Tor", "Ul", "Val", "Wyn", "Zar" };
        private static readonly string[] sLast = { "an", "ik", "or", "en", "ia", "us", "eth", "wyn", "ard", "is", "ion", "ax" };
        private readonly Random mRandom = new Random();

        /// <summary>A random role name that no role has yet.</summary>
        public string RandomName()
        {
            lock (mRandom)
            {
                for (int tries = 0; ; tries++)
                {
                    string name = sFirst[mRandom.Next(sFirst.Length)] + sLast[mRandom.Next(sLast.Length)];
                    if (tries > 20)
                    {
                        name += mRandom.Next(10, 100);
                    }
                    if (!mAccounts.NameTaken(name))
                    {
                        return name;
                    }
                }
            }
        }
    }

    /// <summary>One client connection and the account it logged in with.</summary>
    public partial class GameSession
    {
        private readonly GameServer mServer;
        private readonly TcpClient mClient;
        private readonly NetworkStream mStream;
        private readonly object mWriteLock = new object();
        private uint mMagic = 1;
        private string mAccount;

        public GameSession(GameServer server, TcpClient client)
        {
            mServer = server;
            mClient = client;
            // Each frame goes out at once (the client's session does the same), not held back for an ack.
            mClient.NoDelay = true;
            mStream = client.GetStream();
        }

        public void Close()
        {
            try { mClient.Close(); } catch (Exception) { }
        }

        public void Run()
        {
            Console.WriteLine("game: client connected from " + mClient.Client.RemoteEndPoint);
            try
            {
                while (true)
                {
                    Frame f = Frame.Read(mStream);
                    if (f == null)
                    {
                        break;
                    }
                    Handle(f);
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException) && !(e is ObjectDisposedException))
                {
                    Console.Error.WriteLine("game: " + e);
                }
            }
            Console.WriteLine("game: client of '" + mAccount + "' left");
            Close();
        }

        /// <summary>Sends one frame with the given id, result option and body.</summary>
        public void Send(ushort type, byte option, byte[] body)
        {
            Frame f = new Frame();
            f.Type = type;
            f.Option = option;
            f.Body = body ?? new byte[0];
            lock (mWriteLock)
            {
                f.Magicode = mMagic++;
                byte[] bytes = f.Encode();
                mStream.Write(bytes, 0, bytes.Length);
                mStream.Flush();
            }
            if (type != GameServer.HeartBeatResponse)
            {
                Console.WriteLine("game: -> " + type + " (0x" + type.ToString("X4") + ") option " + option + ", " + f.Body.Length + " bytes");
            }
        }

        private void Handle(Frame f)
        {
            if (f.Type != GameServer.HeartBeatRequest)
            {
                Console.WriteLine("game: <- " + f.Type + " (0x" + f.Type.ToString("X4") + ") option " + f.Option + ", " + f.Body.Length + " bytes");
            }
            FieldReader r = new FieldReader(f.Body);
            if (Role != null)
            {
                RecoverVit();
            }
            switch (f.Type)
            {
                case GameServer.HeartBeatRequest:
                    Send(GameServer.HeartBeatResponse, 0, null);
                    return;
                case GameServer.GameServerLoginRequest:
                    Login(r);
                    return;
                case GameServer.RandomNameRequest:
                    Send(GameServer.RandomNameResponse, 0, new FieldWriter().String(mServer.RandomName()).ToBytes());
                    return;
                case GameServer.CreateCharacterRequest:
                    CreateRole(r);
                    return;
            }
            ProtocolRow enterMap = mServer.Table.Find("EnterMap");
            if (enterMap != null && f.Type == enterMap.Request)
            {
                Role role = mServer.Accounts.RoleOf(mAccount);
                if (role != null)
                {
                    SendEnterMap(role);
                    return;
                }
            }
            if (!Dispatch(f, r))
            {
                Other(f);
            }
        }

        private void Login(FieldReader r)
        {
            byte loginType = r.Byte();
            string account = r.String();
            string token = r.String();
            if (!mServer.Accounts.CheckToken(account, token))
            {
                Send(GameServer.GameServerLoginResponse, 1, new FieldWriter().Message(GameServer.MsgLoginRefused, account).ToBytes());
                return;
            }
            mAccount = account;
            Role role = mServer.Accounts.RoleOf(account);
            if (role == null)
            {
                // 0: no role yet; the body suggests a name and the client opens role creation.
                Send(GameServer.GameServerLoginResponse, 0, new FieldWriter().String(mServer.RandomName()).ToBytes());
                return;
            }
            // 0xff: logged in with a role; what the city needs follows.
            Send(GameServer.GameServerLoginResponse, 0xff, null);
            EnterCity(role);
        }

        private void CreateRole(FieldReader r)
        {
            string name = (r.String() ?? string.Empty).Trim();
            byte prof = r.Byte();
            int refusal = 0;
            if (mAccount == null)
            {
                refusal = GameServer.MsgLoginRefused;
            }
            else if (name.Length == 0)
            {
                refusal = GameServer.MsgNameEmpty;
            }
            else if (name.Length > GameServer.MaxNameLength)
            {
                refusal = GameServer.MsgNameTooLong;
            }
            else if (ClientTables.Row("roleProf", "roleProfEnumValue", prof) == null)
            {
                refusal = GameServer.MsgWrongProf;
            }
            else if (mServer.Accounts.NameTaken(name))
            {
                refusal = GameServer.MsgNameTaken;
            }
            Role role = null;
            if (refusal == 0)
            {
                role = mServer.Accounts.CreateRole(mAccount, name, prof);
                if (role == null)
                {
                    refusal = GameServer.MsgNameTaken;
                }
            }
            if (refusal != 0)
            {
                Send(GameServer.CreateCharacterResponse, 1, new FieldWriter().Message(refusal, name).ToBytes());
                return;
            }
            Console.WriteLine("game: '" + mAccount + "' created role " + role.RoleId + " '" + role.Name + "' prof " + role.Prof);
            Send(GameServer.CreateCharacterResponse, 0, new FieldWriter().Message(0).ToBytes());
            EnterCity(role);
        }

        /// <summary>
        /// What the client waits for after login or creation: enter game, the role's data, its
        /// money, its bag and equipment (a new role's starting items), a download reward, then the map to load.
        /// </summary>
        private void EnterCity(Role role)
        {
            Send(GameServer.EnterGameResponse, 0, null);
            FieldWriter w = new FieldWriter();
            w.Long(role.RoleId).String(string.Empty).String(role.Name).Byte(role.Prof)
                .Int(role.Level).Int(role.Exp).Int(role.NextExp).Int(role.VipLevel).Int(role.VipExp)
                .Int(role.Vit).Int(role.MaxVit)
                .Int(0).Byte(0).Int(0).Byte(role.SyncPlayers).Byte(1).Int(15)
                .Byte(0).Byte(0);
            Send(GameServer.CharacterInitInfoNotify, 0, w.ToBytes());
            role.Start();
            SendMoney();
            SendBag();
            SendEquipment();
            SendResReward();
            SendEnterMap(role);
            SendOpenFunctions();
            RunEnterCity();
        }

        /// <summary>
        /// The functions open to the role, which switch on the main city's buttons: every row of the
        /// client's openFun.csv (the stand-in keeps no unlock levels).
        /// </summary>
        private void SendOpenFunctions()
        {
            List<int> ids = mServer.OpenFunctionIds();
            FieldWriter w = new FieldWriter().Byte((byte)Math.Min(ids.Count, 255));
            for (int i = 0; i < ids.Count && i < 255; i++)
            {
                w.Int(ids[i]);
            }
            Send(GameServer.MapButtonUpdateNotify, 0, w.ToBytes());
        }

        private void SendEnterMap(Role role)
        {
            ProtocolRow row = mServer.Table.Find("EnterMap");
            if (row == null || row.Response < 0)
            {
                Console.Error.WriteLine("game: Data/protocol names no EnterMap response; the client can't be sent into the city");
                return;
            }
            FieldWriter w = new FieldWriter();
            w.Float(0).Float(0).Float(0).Float(0).Float(0).Float(1);
            w.Int(role.MapId).Byte(0);
            Send((ushort)row.Response, 0, w.ToBytes());
        }

        /// <summary>
        /// Any other request: its paired response from Data/protocol. A query (its name says
        /// List, Info, Data, Tips, View, Show or Get) gets an empty result: option 0 and the shortest
        /// all-zero body the client's parser reads whole (no rows, zero counts). Any other request
        /// is refused with a Message naming it, since the stand-in keeps no state for it. Each
        /// answer is first parsed with the client's own message class; one it can't parse is not
        /// sent (a frame the client can't decode would end its connection).
        /// </summary>
        private void Other(Frame f)
        {
            ProtocolRow row = mServer.Table.RowOf(f.Type);
            if (row == null || row.Response < 0)
            {
                Console.WriteLine("game: no paired response for " + f.Type + "; not answered");
                return;
            }
            ushort response = (ushort)row.Response;
            string name = string.IsNullOrEmpty(row.Name) ? f.Type.ToString() : row.Name.Split('/')[0];
            byte[] refusal = new FieldWriter().Message(GameServer.MsgNotAvailable, name).ToBytes();
            bool query = IsQuery(name);
            if (!query && Parses(response, 1, refusal))
            {
                Send(response, 1, refusal);
                return;
            }
            for (int length = 0; length <= 64; length++)
            {
                byte[] empty = new byte[length];
                if (Parses(response, 0, empty))
                {
                    Send(response, 0, empty);
                    return;
                }
            }
            if (Parses(response, 1, refusal))
            {
                Send(response, 1, refusal);
                return;
            }
            Console.WriteLine("game: no answer to " + name + " parses as " + response + "; not answered");
        }

        private static bool IsQuery(string name)
        {
            foreach (string word in new string[] { "List", "Info", "Data", "Tips", "View", "Show", "Get" })
            {
                if (name.Contains(word))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>True when the client's class for that id reads exactly this body under this option.</summary>
        private static bool Parses(ushort id, byte option, byte[] body)
        {
            try
            {
                Talnenia.Net.Protocol p = ClientMessages.Create(id);
                if (p == null)
                {
                    return false;
                }
                p.header = new Talnenia.Net.ProtocolHeader();
                p.header.type = id;
                p.header.option = option;
                p.header.length = (uint)body.Length;
                return p.parseBytes(body, 0) == body.Length;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>The client's message classes by id (the same factory the client decodes with).</summary>
    public static class ClientMessages
    {
        private static readonly object sLock = new object();
        private static bool sLoaded;

        public static Talnenia.Net.Protocol Create(ushort id)
        {
            lock (sLock)
            {
                if (!sLoaded)
                {
                    ProtocolFactory.loadProtocol();
                    sLoaded = true;
                }
                return ProtocolFactory.createProtocol(id);
            }
        }
    }
}
