// Stand-in for the battle engine's client (CommonAIClient.Client): local and network battles; not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.Instance.Script;
using CommonAI.Zone.ZoneEditor;
using CommonAI.ZoneClient;
using CommonLang.IO;
using CommonLang.Net;
using CommonLang.Protocol;
using CommonNetwork.Net;
using RoomService.Net.BsClient;

namespace CommonAIClient.Client
{
    /// <summary>
    /// A battle as the client plays it: a layer that shows the zone, and the actor (the player's
    /// unit, once the zone has locked one for this client).
    /// </summary>
    public abstract partial class AbstractBattle : IDisposable
    {
        private readonly ZoneLayer mLayer;

        protected AbstractBattle(TemplateManager templates)
        {
            mLayer = new ZoneLayer(templates);
            mLayer.ActionSender = SendAction;
        }

        public ZoneLayer Layer { get { return mLayer; } }
        public ZoneActor Actor { get { return mLayer.Actor; } }
        public bool IsDisposed { get; private set; }

        /// <summary>Sends a request to the zone.</summary>
        public abstract void SendAction(CommonAI.Zone.Action action);

        /// <summary>Start of a frame: what arrived from the zone reaches the layer.</summary>
        public virtual void BeginUpdate(int intervalMS)
        {
        }

        /// <summary>The frame: the layer's time and cool-downs advance.</summary>
        public virtual void Update(int intervalMS)
        {
            mLayer.Update(intervalMS);
        }

        public virtual void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                mLayer.Dispose();
            }
        }
    }

    /// <summary>
    /// A battle whose zone runs in-process: the zone's events go to the layer (onEventHandler) and
    /// the actor's requests go to the zone.
    /// </summary>
    public partial class BattleLocal : AbstractBattle, InstanceZoneListener
    {
        private readonly EditorScene mZone;
        private readonly Queue<Event> mEvents = new Queue<Event>();
        private readonly Dictionary<int, UnitStatisticData> mStatistics = new Dictionary<int, UnitStatisticData>();

        public BattleLocal(EditorTemplates templates, SceneData data, int spaceDiv, ISceneScriptFactory script)
            : base(templates.Templates)
        {
            if (TemplateManager.Factory != null)
            {
                mZone = TemplateManager.Factory.CreateEditorScene(templates.Templates, this, data, script, spaceDiv);
            }
            else
            {
                mZone = new EditorScene(templates.Templates, this, data, script, spaceDiv, Environment.TickCount);
            }
            ZoneRegion.BindZone(mZone);
            Layer.SetSceneData(data);
            Layer.EnvironmentSource = mZone;
            ClientEnterScene enter = new ClientEnterScene(data.ID);
            enter.Scene = data;
            onEventHandler(enter);
            mZone.Start();
        }

        public EditorScene Zone { get { return mZone; } }

        /// <summary>An event of the zone (or one the game makes up): the layer gets it next frame.</summary>
        public virtual void onEventHandler(Event e)
        {
            AddUnitEvent add = e as AddUnitEvent;
            if (add != null && add.SyncInfo == null)
            {
                InstanceUnit u = mZone.getUnit(add.object_id);
                if (u != null)
                {
                    add.SyncInfo = u.GenSyncInfo();
                }
            }
            CountStatistic(e);
            mEvents.Enqueue(e);
        }

        public override void BeginUpdate(int intervalMS)
        {
            mZone.RunQueuedTasks();
            DispatchEvents();
        }

        public override void Update(int intervalMS)
        {
            DispatchEvents();
            base.Update(intervalMS);
        }

        private void DispatchEvents()
        {
            while (mEvents.Count > 0 && !IsDisposed)
            {
                Layer.ProcessMessage(mEvents.Dequeue());
            }
        }

        /// <summary>
        /// The zone's formula sees the request first (HandleNetMessage); then the actor does what it
        /// asks: face, launch a skill, use an item, drop a buff. Statistic requests are answered here.
        /// </summary>
        public override void SendAction(CommonAI.Zone.Action action)
        {
            if (IsDisposed || action == null)
            {
                return;
            }
            mZone.HandleNetMessage(action);
            ObjectAction oa = action as ObjectAction;
            InstanceUnit unit = oa == null ? null : mZone.getUnit(oa.object_id);
            if (unit == null)
            {
                return;
            }
            if (action is UnitFaceToAction)
            {
                unit.Direction = ((UnitFaceToAction)action).Direction;
            }
            else if (action is UnitLaunchSkillAction)
            {
                UnitLaunchSkillAction ls = (UnitLaunchSkillAction)action;
                unit.LaunchSkill(ls.SkillID, FindTarget(unit, ls));
            }
            else if (action is UnitUseItemAction)
            {
                unit.UseInventoryItem(((UnitUseItemAction)action).SlotIndex);
            }
            else if (action is UnitGuardAction)
            {
                unit.IsGuard = ((UnitGuardAction)action).Guard;
            }
            else if (action is UnitCancelBuffAction)
            {
                unit.removeBuff(((UnitCancelBuffAction)action).BuffTemplateID, "cancel");
            }
            else if (action is UnitGetStatisticRequest)
            {
                UnitGetStatisticResponse rsp = new UnitGetStatisticResponse();
                int[] ids = ((UnitGetStatisticRequest)action).ObjectIDs;
                if (ids != null)
                {
                    foreach (int id in ids)
                    {
                        rsp.Statistics.Put(id, GetStatistic(id));
                    }
                }
                mEvents.Enqueue(rsp);
            }
        }

        /// <summary>The nearest living unit of another force, when the actor seeks targets itself.</summary>
        private InstanceUnit FindTarget(InstanceUnit unit, UnitLaunchSkillAction ls)
        {
            if (!ls.AutoFocusTarget)
            {
                return null;
            }
            InstanceUnit best = null;
            float bestDist = float.MaxValue;
            foreach (InstanceUnit u in mZone.AllUnits)
            {
                if (u == unit || u.Force == unit.Force || u.IsDead || !u.IsActive)
                {
                    continue;
                }
                float dx = u.X - unit.X;
                float dy = u.Y - unit.Y;
                float d = dx * dx + dy * dy;
                if (d < bestDist)
                {
                    best = u;
                    bestDist = d;
                }
            }
            return best;
        }

        private UnitStatisticData GetStatistic(int objectID)
        {
            UnitStatisticData d;
            if (!mStatistics.TryGetValue(objectID, out d))
            {
                d = new UnitStatisticData();
                mStatistics[objectID] = d;
            }
            return d;
        }

        /// <summary>Deaths and kills, counted from the zone's death events.</summary>
        private void CountStatistic(Event e)
        {
            UnitDeadEvent dead = e as UnitDeadEvent;
            if (dead == null)
            {
                return;
            }
            GetStatistic(dead.object_id).DeadCount++;
            if (dead.killer_id == 0)
            {
                return;
            }
            InstanceUnit victim = mZone.getUnit(dead.object_id);
            InstanceUnit killer = mZone.getUnit(dead.killer_id);
            UnitStatisticData k = GetStatistic(dead.killer_id);
            if (victim != null && victim.IsPlayer)
            {
                k.KillPlayerCount++;
            }
            else if (victim != null && killer != null && victim.Force == 0)
            {
                k.KillNeutralityCount++;
            }
            else
            {
                k.KillEnemyCount++;
            }
        }

        public override void Dispose()
        {
            mEvents.Clear();
            ZoneRegion.UnbindZone(mZone);
            base.Dispose();
        }
    }

    /// <summary>A local battle of one scene (single player, test runs).</summary>
    public partial class BattleLocalPlay : BattleLocal
    {
        public BattleLocalPlay(EditorTemplates templates, SceneData data, int spaceDiv)
            : this(templates, data, spaceDiv, null)
        {
        }

        public BattleLocalPlay(EditorTemplates templates, SceneData data, int spaceDiv, ISceneScriptFactory script)
            : base(templates, data, spaceDiv, script)
        {
        }
    }

    public delegate void BattleClientHandler(BattleClient client);
    public delegate void BattleClientMessageHandler(BattleClient client, IMessage msg);
    public delegate void BattleClientErrorHandler(BattleClient client, Exception error);

    /// <summary>
    /// A battle played on a battle server. Start connects and enters the room with the token; the
    /// zone's messages reach the layer at the start of each frame (BeginUpdate); the actor's
    /// requests are sent to the server.
    /// </summary>
    public abstract partial class BattleClient : AbstractBattle
    {
        private readonly MessageFactoryGenerator mCodec;
        private readonly PlayerWillConnectResponseB2R mRoom;
        private readonly string mToken;
        private readonly Queue<object> mReceived = new Queue<object>();

        public event BattleClientHandler Connected;
        public event BattleClientHandler Disconnectd;
        public event BattleClientMessageHandler HandleMessage;
        public event BattleClientErrorHandler HandleError;

        protected BattleClient(EditorTemplates templates, MessageFactoryGenerator codec, PlayerWillConnectResponseB2R room, PlayerWillConnectRequestR2B request, string token)
            : base(templates.Templates)
        {
            Layer.SceneLoader = templates.LoadScene;
            mCodec = codec;
            mRoom = room;
            mToken = token;
            Request = request;
        }

        public MessageFactoryGenerator Codec { get { return mCodec; } }
        public PlayerWillConnectResponseB2R Room { get { return mRoom; } }
        /// <summary>What the room service told the battle server about the player, if the client made it.</summary>
        public PlayerWillConnectRequestR2B Request { get; private set; }
        public abstract bool IsConnected { get; }
        /// <summary>Round trip to the server in milliseconds (the time the connection took).</summary>
        public int CurrentPing { get; protected set; }
        /// <summary>Why the server sent the client away; null while it has not.</summary>
        public string KickMessage { get; private set; }

        /// <summary>Connects and asks to enter the room.</summary>
        public abstract void Start();

        /// <summary>Closes the connection.</summary>
        public abstract void Stop();

        protected abstract bool Send(IMessage msg);

        public override void SendAction(CommonAI.Zone.Action action)
        {
            if (action != null && IsConnected)
            {
                Send(action);
            }
        }

        public void SendChatMessage(string message, ChatMessageType to)
        {
            SendAction(new ClientChatRequestC2B(to, message));
        }

        public void SendLeaveRoom()
        {
            SendAction(new ClientLeaveRoomRequestC2B());
        }

        /// <summary>The request that enters the room with the player's token.</summary>
        protected ClientEnterRoomRequestC2B CreateEnterRequest()
        {
            ClientEnterRoomRequestC2B req = new ClientEnterRoomRequestC2B();
            req.PlayerUUID = mRoom == null ? null : mRoom.PlayerUUID;
            req.RoomID = mRoom == null || mRoom.Room == null ? 0 : mRoom.Room.RoomID;
            req.Token = mToken;
            return req;
        }

        /// <summary>Called on any thread; the item is handled on the game's thread (BeginUpdate).</summary>
        protected void Post(object item)
        {
            lock (mReceived)
            {
                mReceived.Enqueue(item);
            }
        }

        private sealed class ConnectedMark
        {
        }

        private sealed class ClosedMark
        {
        }

        protected void PostConnected()
        {
            Post(new ConnectedMark());
        }

        protected void PostClosed()
        {
            Post(new ClosedMark());
        }

        public override void BeginUpdate(int intervalMS)
        {
            while (true)
            {
                object item;
                lock (mReceived)
                {
                    if (mReceived.Count == 0)
                    {
                        return;
                    }
                    item = mReceived.Dequeue();
                }
                if (item is ConnectedMark)
                {
                    if (Connected != null)
                    {
                        Connected(this);
                    }
                }
                else if (item is ClosedMark)
                {
                    if (Disconnectd != null)
                    {
                        Disconnectd(this);
                    }
                }
                else if (item is Exception)
                {
                    if (HandleError != null)
                    {
                        HandleError(this, (Exception)item);
                    }
                }
                else if (item is IMessage)
                {
                    IMessage msg = (IMessage)item;
                    if (msg is ServerKickB2C)
                    {
                        KickMessage = ((ServerKickB2C)msg).Reason ?? string.Empty;
                    }
                    if (HandleMessage != null)
                    {
                        HandleMessage(this, msg);
                    }
                    Layer.ProcessMessage(msg);
                }
            }
        }

        public override void Dispose()
        {
            Stop();
            base.Dispose();
        }
    }

    /// <summary>A battle client with its own connection to the room's address.</summary>
    public partial class BattleClientDirect : BattleClient, INetSessionListener
    {
        private NetSession mSession;
        private DateTime mOpenTime;

        public BattleClientDirect(EditorTemplates templates, MessageFactoryGenerator codec, PlayerWillConnectResponseB2R room, PlayerWillConnectRequestR2B request, string token)
            : base(templates, codec, room, request, token)
        {
        }

        public override bool IsConnected { get { return mSession != null && mSession.IsConnected; } }

        public override void Start()
        {
            if (mSession != null)
            {
                return;
            }
            string url = Room == null || Room.Room == null ? null : Room.Room.ClientConnectString;
            if (string.IsNullOrEmpty(url))
            {
                Post(new InvalidOperationException("the room has no address"));
                PostClosed();
                return;
            }
            mSession = new NetSession();
            mOpenTime = DateTime.UtcNow;
            mSession.Open(url, new BattleCodec(Layer.Templates, Codec), this);
        }

        public override void Stop()
        {
            NetSession s = mSession;
            if (s != null && s.IsConnected)
            {
                s.Close();
            }
        }

        protected override bool Send(IMessage msg)
        {
            NetSession s = mSession;
            return s != null && s.Send(msg);
        }

        void INetSessionListener.messageReceived(INetSession session, object data)
        {
            if (data is IMessage)
            {
                Post(data);
            }
        }

        void INetSessionListener.messageSent(INetSession session, object data)
        {
        }

        void INetSessionListener.sessionOpened(INetSession session)
        {
            CurrentPing = (int)(DateTime.UtcNow - mOpenTime).TotalMilliseconds;
            PostConnected();
            session.Send(CreateEnterRequest());
        }

        void INetSessionListener.sessionClosed(INetSession session)
        {
            PostClosed();
        }

        void INetSessionListener.onError(INetSession session, Exception e)
        {
            Post(e);
        }
    }

    /// <summary>
    /// A battle client that shares the game server's connection: its requests travel on that
    /// session (the session's own codec frames them for the battle channel).
    /// </summary>
    public partial class BattleClientProxy : BattleClient
    {
        private readonly INetSession mSession;

        public BattleClientProxy(INetSession session, EditorTemplates templates, MessageFactoryGenerator codec, PlayerWillConnectResponseB2R room, PlayerWillConnectRequestR2B request, string token)
            : base(templates, codec, room, request, token)
        {
            mSession = session;
        }

        public override bool IsConnected { get { return mSession != null && mSession.IsConnected; } }

        public override void Start()
        {
            if (!IsConnected)
            {
                Post(new InvalidOperationException("the game server connection is closed"));
                PostClosed();
                return;
            }
            PostConnected();
            Send(CreateEnterRequest());
        }

        public override void Stop()
        {
            PostClosed();
        }

        protected override bool Send(IMessage msg)
        {
            return mSession != null && mSession.Send(msg);
        }
    }

    /// <summary>
    /// The battle messages' wire form: a 4-byte length (little-endian), then the message as the
    /// message factory writes it (its type id, then its fields).
    /// </summary>
    public partial class BattleCodec : INetPackageCodec
    {
        private readonly TemplateManager mTemplates;
        private readonly MessageFactoryGenerator mFactory;

        public BattleCodec(TemplateManager templates) : this(templates, null)
        {
        }

        public BattleCodec(TemplateManager templates, MessageFactoryGenerator factory)
        {
            mTemplates = templates;
            mFactory = factory;
        }

        private MessageFactoryGenerator Factory
        {
            get { return mFactory ?? TemplateManager.MessageCodec; }
        }

        public bool doEncode(Stream output, object message)
        {
            IExternalizable msg = message as IExternalizable;
            if (msg == null || Factory == null)
            {
                return false;
            }
            byte[] body = IOUtil.ObjectToBin(Factory, msg);
            byte[] len = BitConverter.GetBytes(body.Length);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(len);
            }
            output.Write(len, 0, 4);
            output.Write(body, 0, body.Length);
            return true;
        }

        public bool doDecode(Stream input, out object message)
        {
            message = null;
            if (Factory == null)
            {
                return false;
            }
            byte[] len = IOUtil.ReadExpect(input, 4);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(len);
            }
            int n = BitConverter.ToInt32(len, 0);
            if (n < 0)
            {
                return false;
            }
            byte[] body = IOUtil.ReadExpect(input, n);
            message = IOUtil.BinToObjectAny(Factory, body);
            return true;
        }
    }

    #region messages between the battle client and the room

    /// <summary>Enters the room: who the player is and the token the game server gave.</summary>
    [CommonLang.IO.Attribute.MessageType(0x7B0601)]
    public partial class ClientEnterRoomRequestC2B : CommonAI.Zone.Action
    {
        public string PlayerUUID;
        public int RoomID;
        public string Token;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutUTF(PlayerUUID);
            output.PutS32(RoomID);
            output.PutUTF(Token);
        }
        public override void ReadExternal(IInputStream input)
        {
            PlayerUUID = input.GetUTF();
            RoomID = input.GetS32();
            Token = input.GetUTF();
        }
    }

    [CommonLang.IO.Attribute.MessageType(0x7B0602)]
    public partial class ClientLeaveRoomRequestC2B : CommonAI.Zone.Action
    {
    }

    [CommonLang.IO.Attribute.MessageType(0x7B0603)]
    public partial class ClientChatRequestC2B : CommonAI.Zone.Action
    {
        public ChatMessageType To;
        public string Message;
        public ClientChatRequestC2B()
        {
        }
        public ClientChatRequestC2B(ChatMessageType to, string message)
        {
            To = to;
            Message = message;
        }
        public override void WriteExternal(IOutputStream output)
        {
            output.PutU8((byte)To);
            output.PutUTF(Message);
        }
        public override void ReadExternal(IInputStream input)
        {
            To = (ChatMessageType)input.GetU8();
            Message = input.GetUTF();
        }
    }

    /// <summary>The server sends the player away (another login, room closed...).</summary>
    [CommonLang.IO.Attribute.MessageType(0x7B0604)]
    public partial class ServerKickB2C : Event
    {
        public string Reason;
        public override void WriteExternal(IOutputStream output)
        {
            output.PutUTF(Reason);
        }
        public override void ReadExternal(IInputStream input)
        {
            Reason = input.GetUTF();
        }
    }

    #endregion
}
