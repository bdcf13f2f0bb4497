// Stand-in for the battle (room) server of network battles; not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.ZoneClient;
using CommonAIClient.Client;
using CommonLang.Protocol;
using HerosCommon.Plugins;

namespace Servers
{
    /// <summary>A player the game server sent into a room: the token it must show and the unit it plays.</summary>
    public partial class BattlePlayer
    {
        public long RoleId;
        public string Name = string.Empty;
        public byte Prof = 1;
        public int Level = 1;
        public byte Force;
        public string Uuid = string.Empty;
        public string Token = string.Empty;
        public InstanceUnit Unit;
        public BattleConnection Connection;
        public short Deaths;
        public short Kills;
    }

    /// <summary>
    /// Accepts the battle clients' TCP connections on 127.0.0.1 (4-byte little-endian length, then the
    /// message as the battle message factory writes it). A client's first message enters a room with
    /// the token the game server gave it (ClientEnterRoomRequestC2B); each room runs one zone of the
    /// battle engine stand-in with the plug-in's rules.
    /// </summary>
    public partial class BattleServer
    {
        /// <summary>Milliseconds of one zone tick.</summary>
        public const int TickMS = 33;

        private readonly TcpListener mListener;
        private readonly Dictionary<int, BattleRoom> mRooms = new Dictionary<int, BattleRoom>();
        private int mNextRoom = 1;
        private volatile bool mRunning;

        public BattleServer(int port)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

        public void Start()
        {
            mListener.Start();
            mRunning = true;
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Name = "battle";
            t.Start();
        }

        public void Stop()
        {
            mRunning = false;
            try { mListener.Stop(); } catch (Exception) { }
            lock (mRooms)
            {
                foreach (BattleRoom r in mRooms.Values)
                {
                    r.Close();
                }
                mRooms.Clear();
            }
        }

        /// <summary>
        /// Opens a room on a scene of GameEditor/data for these players (each with its force);
        /// the game server gives each its token. over is called once with the winning force.
        /// </summary>
        public BattleRoom CreateRoom(int sceneId, List<BattlePlayer> players, Action<BattleRoom, byte> over)
        {
            BattleTemplate.LoadTemplates(BundlePath.PathXML);
            lock (mRooms)
            {
                int id = mNextRoom++;
                foreach (BattlePlayer p in players)
                {
                    p.Uuid = p.RoleId.ToString();
                    p.Token = Accounts.RandomHex(16);
                }
                BattleRoom room = new BattleRoom(this, id, sceneId, players, over);
                mRooms[id] = room;
                Console.WriteLine("battle: room " + id + " on scene " + sceneId + " for " + players.Count + " players");
                return room;
            }
        }

        public void RemoveRoom(BattleRoom room)
        {
            lock (mRooms)
            {
                mRooms.Remove(room.Id);
            }
        }

        public BattleRoom RoomOf(int id)
        {
            lock (mRooms)
            {
                BattleRoom r;
                return mRooms.TryGetValue(id, out r) ? r : null;
            }
        }

        private void AcceptLoop()
        {
            HttpStandIn.AcceptEach(mListener, delegate { return mRunning; }, delegate (TcpClient client)
            {
                BattleConnection c = new BattleConnection(this, client);
                Thread t = new Thread(c.Run);
                t.IsBackground = true;
                t.Name = "battle-client";
                t.Start();
            });
        }
    }

    /// <summary>One battle client's connection: its messages go to its room, the room's events come back.</summary>
    public partial class BattleConnection
    {
        private readonly BattleServer mServer;
        private readonly TcpClient mClient;
        private readonly NetworkStream mStream;
        private readonly BattleCodec mCodec;
        private BattleRoom mRoom;
        private BattlePlayer mPlayer;

        public BattleConnection(BattleServer server, TcpClient client)
        {
            mServer = server;
            mClient = client;
            mStream = client.GetStream();
            mCodec = new BattleCodec(null, BattleTemplate.MessageFactory);
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    object msg;
                    if (!mCodec.doDecode(mStream, out msg))
                    {
                        break;
                    }
                    Handle(msg as IMessage);
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException) && !(e is ObjectDisposedException) && !(e is EndOfStreamException))
                {
                    Console.Error.WriteLine("battle: " + e);
                }
            }
            if (mRoom != null)
            {
                mRoom.Leave(mPlayer);
            }
            Close();
        }

        private void Handle(IMessage msg)
        {
            ClientEnterRoomRequestC2B enter = msg as ClientEnterRoomRequestC2B;
            if (enter != null)
            {
                BattleRoom room = mServer.RoomOf(enter.RoomID);
                BattlePlayer p = room == null ? null : room.PlayerOf(enter.PlayerUUID, enter.Token);
                if (p == null)
                {
                    Console.WriteLine("battle: refused " + enter.PlayerUUID + " for room " + enter.RoomID + " (unknown room or token)");
                    ServerKickB2C kick = new ServerKickB2C();
                    kick.Reason = "token";
                    Send(kick);
                    Close();
                    return;
                }
                mRoom = room;
                mPlayer = p;
                p.Connection = this;
                room.Join(p);
                return;
            }
            if (msg is ClientLeaveRoomRequestC2B)
            {
                if (mRoom != null)
                {
                    mRoom.Leave(mPlayer);
                }
                Close();
                return;
            }
            CommonAI.Zone.Action action = msg as CommonAI.Zone.Action;
            if (action != null && mRoom != null)
            {
                mRoom.Act(mPlayer, action);
            }
        }

        public void Send(IMessage msg)
        {
            try
            {
                lock (mStream)
                {
                    mCodec.doEncode(mStream, msg);
                    mStream.Flush();
                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        public void Close()
        {
            try { mClient.Close(); } catch (Exception) { }
        }
    }

    /// <summary>
    /// A room: the zone of one battle, run like the client's local battle (BattleLocal), whose events
    /// go to every player in the room. The room ends when a side (force) has no living unit left.
    /// </summary>
    public partial class BattleRoom : BattleLocal
    {
        private readonly BattleServer mServer;
        private readonly List<BattlePlayer> mPlayers;
        private readonly Action<BattleRoom, byte> mOver;
        private readonly int mSceneId;
        private readonly Timer mTimer;
        private readonly object mLock = new object();
        private bool mIsOver;

        public BattleRoom(BattleServer server, int id, int sceneId, List<BattlePlayer> players, Action<BattleRoom, byte> over)
            : base(BattleTemplate.Templates, BattleTemplate.Templates.LoadScene(sceneId, false, false), 4, null)
        {
            mServer = server;
            Id = id;
            mSceneId = sceneId;
            mPlayers = players;
            mOver = over;
            StartTime = DateTime.UtcNow;
            mTimer = new Timer(delegate { Tick(); }, null, TickMS, TickMS);
        }

        private const int TickMS = BattleServer.TickMS;

        public int Id { get; private set; }
        public DateTime StartTime { get; private set; }
        public List<BattlePlayer> Players { get { return mPlayers; } }

        /// <summary>The room's player with this uuid and token, or null.</summary>
        public BattlePlayer PlayerOf(string uuid, string token)
        {
            foreach (BattlePlayer p in mPlayers)
            {
                if (p.Uuid == uuid && p.Token == token)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// The player enters: the scene, the units already there, then its own unit (the role's
        /// profession template at its force's start region), which it controls.
        /// </summary>
        public void Join(BattlePlayer p)
        {
            lock (mLock)
            {
                Console.WriteLine("battle: room " + Id + ": " + p.Name + " entered");
                p.Connection.Send(new ClientEnterScene(mSceneId));
                foreach (InstanceUnit u in Zone.AllUnits)
                {
                    p.Connection.Send(new AddUnitEvent(u.ID, u.Info.ID, u.Name, u.Force, u.X, u.Y));
                }
                if (p.Unit == null)
                {
                    p.Unit = AddPlayerUnit(p);
                }
                LockActorEvent lockActor = new LockActorEvent();
                lockActor.GameServerProp = p.Unit.Info.Properties;
                lockActor.UnitData = p.Unit.GenSyncInfo();
                p.Connection.Send(lockActor);
            }
        }

        private InstanceUnit AddPlayerUnit(BattlePlayer p)
        {
            UnitInfo info = (UnitInfo)Zone.Templates.getUnit(BattlePlayers.TemplateOf(p.Prof)).Clone();
            HerosUnitProperties prop = new HerosUnitProperties();
            prop.ServerData.HealthPoint = info.HealthPoint;
            prop.ServerData.NormalAttack = p.Attack != 0 ? p.Attack : BattlePlayers.Attack(p.Level);
            prop.ServerData.NormalDefense = BattlePlayers.Defense(p.Level);
            info.Properties = prop;
            ZoneRegion start = Zone.GetEditStartRegion(p.Force);
            float x = start == null ? 0 : start.Pos.x;
            float y = start == null ? 0 : start.Pos.y;
            InstanceUnit unit = Zone.AddUnit(info, p.Name, p.Force, p.Level, x, y, 0, null);
            return unit;
        }

        public void Leave(BattlePlayer p)
        {
            lock (mLock)
            {
                if (p == null || p.Connection == null)
                {
                    return;
                }
                p.Connection = null;
                Console.WriteLine("battle: room " + Id + ": " + p.Name + " left");
                if (!mIsOver && p.Unit != null && !p.Unit.IsDead && mPlayers.TrueForAll(delegate (BattlePlayer o) { return o.Force != p.Force || o.Connection == null; }))
                {
                    // A side whose last player leaves gives the battle up.
                    EndWith(OtherForce(p.Force));
                }
            }
        }

        /// <summary>A player's action reaches the zone only for its own unit.</summary>
        public void Act(BattlePlayer p, CommonAI.Zone.Action action)
        {
            lock (mLock)
            {
                ObjectAction oa = action as ObjectAction;
                if (mIsOver || (oa != null && (p.Unit == null || oa.object_id != p.Unit.ID)))
                {
                    return;
                }
                SendAction(action);
            }
        }

        /// <summary>Each event of the zone goes to every player in the room; a death may end the battle.</summary>
        public override void onEventHandler(Event e)
        {
            base.onEventHandler(e);
            if (mPlayers == null)
            {
                return;
            }
            if (e is UnitDeadEvent)
            {
                UnitDied((UnitDeadEvent)e);
            }
            if (e is UnitHitEvent)
            {
                Hit((UnitHitEvent)e);
            }
            foreach (BattlePlayer p in mPlayers)
            {
                BattleConnection c = p.Connection;
                if (c != null)
                {
                    c.Send(e);
                }
            }
        }

        private void Tick()
        {
            lock (mLock)
            {
                if (IsDisposed)
                {
                    return;
                }
                try
                {
                    BeginUpdate(TickMS);
                    Zone.Update(TickMS);
                    Update(TickMS);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("battle: room " + Id + ": " + e);
                }
            }
        }

        /// <summary>
        /// Counts the death for the players' results; when a side (a force of the zone) has no
        /// living unit left, the side that still has one wins.
        /// </summary>
        private void UnitDied(UnitDeadEvent dead)
        {
            foreach (BattlePlayer p in mPlayers)
            {
                if (p.Unit != null && p.Unit.ID == dead.object_id)
                {
                    p.Deaths++;
                }
                if (p.Unit != null && p.Unit.ID == dead.killer_id)
                {
                    p.Kills++;
                }
            }
            Dictionary<byte, bool> alive = new Dictionary<byte, bool>();
            foreach (InstanceUnit u in Zone.AllUnits)
            {
                if (u.Force != 0)
                {
                    bool a;
                    alive.TryGetValue(u.Force, out a);
                    alive[u.Force] = a || !u.IsDead;
                }
            }
            if (alive.Count < 2 || !alive.ContainsValue(false))
            {
                return;
            }
            foreach (KeyValuePair<byte, bool> side in alive)
            {
                if (side.Value)
                {
                    EndWith(side.Key);
                    return;
                }
            }
        }

        private byte OtherForce(byte force)
        {
            foreach (BattlePlayer o in mPlayers)
            {
                if (o.Force != force)
                {
                    return o.Force;
                }
            }
            foreach (InstanceUnit u in Zone.AllUnits)
            {
                if (u.Force != 0 && u.Force != force)
                {
                    return u.Force;
                }
            }
            return force;
        }

        /// <summary>The battle ends: every player is told the winning force, then the game server.</summary>
        private void EndWith(byte winForce)
        {
            if (mIsOver)
            {
                return;
            }
            mIsOver = true;
            GameOverEvent over = new GameOverEvent();
            over.WinForce = winForce;
            onEventHandler(over);
            Console.WriteLine("battle: room " + Id + " over, force " + winForce + " won");
            if (mOver != null)
            {
                mOver(this, winForce);
            }
        }

        public void Close()
        {
            mTimer.Dispose();
            lock (mLock)
            {
                Dispose();
            }
            mServer.RemoveRoom(this);
        }
    }

    /// <summary>What a role brings into a network battle: its profession's unit and its level's strength.</summary>
    public static class BattlePlayers
    {
        /// <summary>The unit template of a profession, as the client's BattleInit.GetTemplateId picks it.</summary>
        public static int TemplateOf(byte prof)
        {
            return prof >= 1 && prof <= 3 ? 10100000 + prof : 10100001;
        }

        public static int Attack(int level)
        {
            return 100 + 10 * level;
        }

        public static int Defense(int level)
        {
            return 10 + level;
        }
    }
}
