// Stand-in for the battle engine's client zone layer (CommonAI.ZoneClient); not the engine.
using System;
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonLang.Protocol;

namespace CommonAI.ZoneClient
{
    public delegate void ZoneLayerInitHandler(ZoneLayer layer);
    public delegate void ZoneLayerGameOverHandler(ZoneLayer layer, bool win, string message);
    public delegate void ZoneLayerObjectHandler(ZoneLayer layer, ZoneObject obj);
    public delegate void ZoneLayerMessageHandler(ZoneLayer layer, IMessage msg);
    public delegate void ZoneLayerDecorationHandler(ZoneLayer layer, ZoneEditorDecoration decoration);

    /// <summary>
    /// The client's copy of one zone. It is fed the zone's events in order (ProcessMessage): it
    /// keeps the objects they add, change and remove, raises its events for the game's view, and
    /// hands the actor's requests to whatever carries them to the zone (ActionSender).
    /// </summary>
    public partial class ZoneLayer : IDisposable
    {
        /// <summary>A request waiting for its answer.</summary>
        public partial class Request
        {
            internal Request(CommonAI.Zone.Action request, RequestCallback callback, object userData, int timeoutMS)
            {
                RequestMessage = request;
                Callback = callback;
                UserData = userData;
                TimeoutMS = timeoutMS;
            }

            public CommonAI.Zone.Action RequestMessage { get; private set; }
            public IMessage ResponseMessage { get; internal set; }
            public object UserData { get; private set; }
            public int TimeoutMS { get; private set; }
            public int PassTimeMS { get; internal set; }
            public bool IsTimeout { get; internal set; }
            internal RequestCallback Callback { get; private set; }
        }

        public delegate void RequestCallback(Request request);

        private readonly TemplateManager mTemplates;
        private readonly Dictionary<int, ZoneObject> mObjects = new Dictionary<int, ZoneObject>();
        private readonly Dictionary<string, object> mEnvironment = new Dictionary<string, object>();
        private readonly List<Request> mRequests = new List<Request>();
        private SceneData mData;
        private ZoneActor mActor;
        private bool mIsInit;

        public event ZoneLayerInitHandler LayerInit;
        public event ZoneLayerGameOverHandler GameOver;
        public event ZoneLayerObjectHandler ObjectEnter;
        public event ZoneLayerObjectHandler ObjectLeave;
        public event ZoneLayerMessageHandler MessageReceived;
        public event ZoneLayerDecorationHandler DecorationChanged;

        /// <summary>A layer without templates (it shows only what the events carry).</summary>
        public ZoneLayer() : this(null)
        {
        }

        public ZoneLayer(TemplateManager templates)
        {
            mTemplates = templates;
        }

        /// <summary>Carries the actor's requests to the zone (local zone or network).</summary>
        public Action<CommonAI.Zone.Action> ActionSender { get; set; }

        public TemplateManager Templates { get { return mTemplates; } }
        /// <summary>Finds the scene a ClientEnterScene names, when the layer does not know it yet.</summary>
        public Func<int, SceneData> SceneLoader { get; set; }
        public SceneData Data { get { return mData; } }
        public ZoneActor Actor { get { return mActor; } }
        /// <summary>Zone time in milliseconds since the layer entered the scene (the server may set it).</summary>
        public long ServerTimeMS { get; set; }

        /// <summary>Sets the scene before the zone starts (a local battle knows it already).</summary>
        public void SetSceneData(SceneData data)
        {
            mData = data;
        }

        public ICollection<ZoneObject> Objects { get { return mObjects.Values; } }

        public ZoneObject GetObject(int objectID)
        {
            ZoneObject o;
            return mObjects.TryGetValue(objectID, out o) ? o : null;
        }

        /// <summary>The zone's variables; a local battle reads them from its zone.</summary>
        public string[] ListEnvironmentVars()
        {
            if (EnvironmentSource != null)
            {
                return EnvironmentSource.ListEnvironmentVars();
            }
            return new List<string>(mEnvironment.Keys).ToArray();
        }

        public object GetEnvironmentVar(string key)
        {
            if (EnvironmentSource != null)
            {
                return EnvironmentSource.GetEnvironmentVar(key);
            }
            object v;
            return mEnvironment.TryGetValue(key, out v) ? v : null;
        }

        /// <summary>The zone whose variables the layer shows (local battles), or null.</summary>
        public CommonAI.Zone.Instance.InstanceZone EnvironmentSource { get; set; }

        /// <summary>The nearest pickable item within the actor's body reach plus one, or null.</summary>
        public ZoneItem GetNearPickableItem(ZoneActor actor)
        {
            ZoneItem best = null;
            float bestDist = float.MaxValue;
            float reach = (actor.Info == null ? 0.5f : actor.Info.BodySize) + 1f;
            foreach (ZoneObject o in mObjects.Values)
            {
                ZoneItem item = o as ZoneItem;
                if (item == null || !item.Pickable)
                {
                    continue;
                }
                float dx = item.X - actor.X;
                float dy = item.Y - actor.Y;
                float d = (float)Math.Sqrt(dx * dx + dy * dy);
                if (d <= reach + (item.Info == null ? 0 : item.Info.BodySize) && d < bestDist)
                {
                    best = item;
                    bestDist = d;
                }
            }
            return best;
        }

        #region requests

        public void SendAction(CommonAI.Zone.Action action)
        {
            if (ActionSender != null)
            {
                ActionSender(action);
            }
        }

        public void SendRequest(CommonAI.Zone.Action request, RequestCallback callback, object userData, int timeoutMS)
        {
            mRequests.Add(new Request(request, callback, userData, timeoutMS));
            SendAction(request);
        }

        /// <summary>Hands an answer to the oldest request waiting for one of its kind.</summary>
        private bool TryAnswer(IMessage msg)
        {
            foreach (Request r in mRequests)
            {
                if (r.RequestMessage is IZoneRequest && ((IZoneRequest)r.RequestMessage).IsResponse(msg))
                {
                    mRequests.Remove(r);
                    r.ResponseMessage = msg;
                    if (r.Callback != null)
                    {
                        r.Callback(r);
                    }
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region events from the zone

        /// <summary>Takes one message from the zone: keeps what it says and tells the view.</summary>
        public void ProcessMessage(IMessage msg)
        {
            if (msg == null)
            {
                return;
            }
            if (TryAnswer(msg))
            {
                return;
            }
            Event e = msg as Event;
            if (e != null)
            {
                ProcessEvent(e);
            }
            if (MessageReceived != null)
            {
                MessageReceived(this, msg);
            }
        }

        private void ProcessEvent(Event e)
        {
            if (e is ClientEnterScene)
            {
                ClientEnterScene enter = (ClientEnterScene)e;
                if (mData == null)
                {
                    mData = enter.Scene;
                }
                if (mData == null && SceneLoader != null)
                {
                    mData = SceneLoader(enter.SceneID);
                }
                ServerTimeMS = 0;
                mIsInit = true;
                if (LayerInit != null)
                {
                    LayerInit(this);
                }
            }
            else if (e is LockActorEvent)
            {
                LockActor((LockActorEvent)e);
            }
            else if (e is AddUnitEvent)
            {
                AddUnitEvent add = (AddUnitEvent)e;
                if (!mObjects.ContainsKey(add.object_id))
                {
                    SyncUnitInfo sync = add.SyncInfo;
                    if (sync == null)
                    {
                        sync = new SyncUnitInfo();
                        sync.ObjectID = add.object_id;
                        sync.TemplateID = add.UnitTemplateID;
                        sync.Name = add.Name;
                        sync.Force = add.Force;
                        sync.X = add.X;
                        sync.Y = add.Y;
                    }
                    UnitInfo info = mTemplates == null ? null : mTemplates.getUnit(sync.TemplateID);
                    AddObject(new ZoneUnit(this, info, sync));
                }
            }
            else if (e is RemoveObjectEvent)
            {
                RemoveObject(((RemoveObjectEvent)e).object_id);
            }
            else if (e is GameOverEvent)
            {
                GameOverEvent over = (GameOverEvent)e;
                if (GameOver != null)
                {
                    GameOver(this, over.IsWin(mActor == null ? (byte)0 : mActor.Force), over.Message);
                }
            }
            else if (e is ObjectEvent)
            {
                ZoneObject o = GetObject(((ObjectEvent)e).object_id);
                if (o != null)
                {
                    o.DoEvent((ObjectEvent)e);
                }
            }
        }

        /// <summary>
        /// The unit of the event becomes the actor. If the layer already shows it as a plain unit,
        /// that object leaves and the actor enters in its place.
        /// </summary>
        private void LockActor(LockActorEvent e)
        {
            SyncUnitInfo sync = e.UnitData;
            if (sync == null)
            {
                return;
            }
            if (mObjects.ContainsKey(sync.ObjectID))
            {
                if (mObjects[sync.ObjectID] is ZoneActor)
                {
                    return;
                }
                RemoveObject(sync.ObjectID);
            }
            UnitInfo info = mTemplates == null ? null : mTemplates.getUnit(sync.TemplateID);
            if (info != null && e.GameServerProp != null)
            {
                info = (UnitInfo)info.Clone();
                info.Properties = e.GameServerProp;
            }
            mActor = new ZoneActor(this, info, sync);
            AddObject(mActor);
        }

        private void AddObject(ZoneObject obj)
        {
            mObjects[obj.ObjectID] = obj;
            if (ObjectEnter != null)
            {
                ObjectEnter(this, obj);
            }
        }

        private void RemoveObject(int objectID)
        {
            ZoneObject obj;
            if (mObjects.TryGetValue(objectID, out obj))
            {
                mObjects.Remove(objectID);
                if (obj == mActor)
                {
                    mActor = null;
                }
                if (ObjectLeave != null)
                {
                    ObjectLeave(this, obj);
                }
            }
        }

        #endregion

        /// <summary>Advances zone time, cool-downs and waiting requests.</summary>
        public void Update(int intervalMS)
        {
            if (mIsInit)
            {
                ServerTimeMS += intervalMS;
            }
            foreach (ZoneObject o in new List<ZoneObject>(mObjects.Values))
            {
                o.Update(intervalMS);
            }
            foreach (Request r in new List<Request>(mRequests))
            {
                r.PassTimeMS += intervalMS;
                if (r.TimeoutMS > 0 && r.PassTimeMS >= r.TimeoutMS)
                {
                    mRequests.Remove(r);
                    r.IsTimeout = true;
                    if (r.Callback != null)
                    {
                        r.Callback(r);
                    }
                }
            }
        }

        public void Dispose()
        {
            mObjects.Clear();
            mRequests.Clear();
            mActor = null;
            LayerInit = null;
            GameOver = null;
            ObjectEnter = null;
            ObjectLeave = null;
            MessageReceived = null;
            DecorationChanged = null;
        }
    }
}
