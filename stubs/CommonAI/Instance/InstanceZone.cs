// Stand-in for the battle engine's zone and its factory (CommonAI.Zone.Instance); not the engine.
using System;
using System.Collections.Generic;
using CommonAI.Zone.Instance.Formula;
using CommonAI.Zone.ZoneEditor;

namespace CommonAI.Zone.Instance
{
    /// <summary>Told of what happens in a zone (the server or the local battle listens).</summary>
    public partial interface InstanceZoneListener
    {
        void onEventHandler(Event e);
    }

    public delegate void InstanceZoneUnitHandler(InstanceZone zone, InstanceUnit unit);

    /// <summary>
    /// A battle zone: it holds units, queues events for its listener and ticks its units. A unit
    /// added gets its own copy of the template, whose properties are then bound to it (OnInit).
    /// </summary>
    public partial class InstanceZone : IDisposable
    {
        private readonly TemplateManager mTemplates;
        private readonly InstanceZoneListener mListener;
        private readonly Random mRandom;
        private readonly List<InstanceUnit> mUnits = new List<InstanceUnit>();
        private readonly List<Event> mEvents = new List<Event>();
        private readonly Queue<InstanceUnit> mPendingActive = new Queue<InstanceUnit>();
        private readonly Dictionary<string, object> mEnvironment = new Dictionary<string, object>();
        private int mNextID = 0;
        private bool mGameOver;

        public event InstanceZoneUnitHandler OnUnitAdded;
        public event InstanceZoneUnitHandler OnUnitRemoved;

        public InstanceZone(TemplateManager templates, InstanceZoneListener listener, int randomSeed)
        {
            mTemplates = templates;
            mListener = listener;
            mRandom = new Random(randomSeed);
            QuestAdapter = TemplateManager.Factory == null ? null : TemplateManager.Factory.CreateQuestAdapter(this);
        }

        /// <summary>The plug-in's quest adapter of this zone (InstanceZoneFactory.CreateQuestAdapter).</summary>
        public CommonAI.Zone.Helper.IQuestAdapter QuestAdapter { get; private set; }

        public TemplateManager Templates { get { return mTemplates; } }
        public Random RandomN { get { return mRandom; } }
        public int PassTimeMS { get; private set; }
        public IList<InstanceUnit> AllUnits { get { return mUnits; } }
        public bool IsDisposed { get; private set; }

        internal int GenUnitID()
        {
            return ++mNextID;
        }

        /// <summary>Makes the unit object for a template, by its type.</summary>
        protected virtual InstanceUnit CreateUnit(UnitInfo info, string name, byte force, int level)
        {
            switch (info.UType)
            {
                case UnitInfo.UnitType.Player:
                    return new InstancePlayer(this, info, name, force, level);
                case UnitInfo.UnitType.Pet:
                    return new InstancePet(this, info, name, force, level);
                default:
                    return new InstanceGuard(this, info, name, force, level);
            }
        }

        /// <summary>
        /// Adds a unit of the template: the unit gets a copy of the template and its properties are
        /// bound to it (IUnitProperties.OnInit); it goes live (OnActivated) at the next update. A unit
        /// a summoner calls up is first asked of the formula (TrySummonUnit), which may refuse it (null)
        /// or change its template and name.
        /// </summary>
        public InstanceUnit AddUnit(UnitInfo info, string name, byte force, int level, float x, float y, float direction, InstanceUnit summoner)
        {
            if (summoner != null)
            {
                SummonUnit summon = new SummonUnit();
                summon.UnitTemplateID = info.ID;
                summon.UnitLevel = level;
                if (!TemplateManager.Formula.TrySummonUnit(summoner, summon, ref info, ref name))
                {
                    return null;
                }
            }
            UnitInfo own = (UnitInfo)info.Clone();
            InstanceUnit unit = CreateUnit(own, name, force, level);
            unit.X = x;
            unit.Y = y;
            unit.Direction = direction;
            List<SkillTemplate> skills = new List<SkillTemplate>();
            foreach (UnitInfo.SkillRef s in own.Skills)
            {
                skills.Add(mTemplates.getSkill(s.SkillID));
            }
            unit.InitSkills(mTemplates.getSkill(own.BaseSkillID.SkillID), skills.ToArray());
            if (own.Properties != null)
            {
                own.Properties.OnInit(unit);
            }
            mUnits.Add(unit);
            queueEvent(new AddUnitEvent(unit.ID, own.ID, name, force, x, y));
            if (OnUnitAdded != null)
            {
                OnUnitAdded(this, unit);
            }
            mPendingActive.Enqueue(unit);
            return unit;
        }

        public InstanceUnit getUnit(int id)
        {
            foreach (InstanceUnit u in mUnits)
            {
                if (u.ID == id)
                {
                    return u;
                }
            }
            return null;
        }

        /// <summary>Takes a unit out of the zone (OnUnitRemoved of the formula).</summary>
        public void RemoveUnit(InstanceUnit unit)
        {
            if (mUnits.Remove(unit))
            {
                TemplateManager.Formula.OnUnitRemoved(unit);
                if (OnUnitRemoved != null)
                {
                    OnUnitRemoved(this, unit);
                }
            }
        }

        /// <summary>Hands a network action to the formula, or to its unit.</summary>
        public void HandleNetMessage(Action action)
        {
            TemplateManager.Formula.OnZoneHandleNetMessage(this, action);
            ObjectAction oa = action as ObjectAction;
            if (oa != null)
            {
                InstanceUnit u = getUnit(oa.object_id);
                if (u != null)
                {
                    u.HandleNetMessage(oa);
                }
            }
        }

        public void queueEvent(Event evt)
        {
            mEvents.Add(evt);
        }

        /// <summary>Events queued since the last update.</summary>
        public IList<Event> PendingEvents { get { return mEvents; } }

        /// <summary>
        /// One tick: units added since the last tick go live (also those added meanwhile, e.g. a
        /// pet spawned when its master goes live), units update, then the queued events go to the
        /// listener.
        /// </summary>
        public virtual void Update(int intervalMS)
        {
            while (mPendingActive.Count > 0)
            {
                InstanceUnit u = mPendingActive.Dequeue();
                if (mUnits.Contains(u))
                {
                    u.Activate();
                }
            }
            PassTimeMS += intervalMS;
            foreach (InstanceUnit u in new List<InstanceUnit>(mUnits))
            {
                u.Update(intervalMS);
            }
            CheckGameOver();
            List<Event> events = new List<Event>(mEvents);
            mEvents.Clear();
            if (mListener != null)
            {
                foreach (Event e in events)
                {
                    mListener.onEventHandler(e);
                }
            }
        }

        /// <summary>
        /// The game ends (GameOverEvent, once) when a player is in the zone and every unit of the other
        /// forces is dead: the players' force wins.
        /// </summary>
        private void CheckGameOver()
        {
            InstanceUnit player = null;
            foreach (InstanceUnit u in mUnits)
            {
                if (u.IsPlayer)
                {
                    player = u;
                }
            }
            if (mGameOver || player == null || !EndsWhenCleared)
            {
                return;
            }
            bool enemies = false;
            foreach (InstanceUnit u in mUnits)
            {
                if (u.Force != player.Force)
                {
                    if (!u.IsDead)
                    {
                        return;
                    }
                    enemies = true;
                }
            }
            if (enemies)
            {
                mGameOver = true;
                CommonAI.ZoneClient.GameOverEvent over = new CommonAI.ZoneClient.GameOverEvent();
                over.WinForce = player.Force;
                over.Message = string.Empty;
                queueEvent(over);
            }
        }

        /// <summary>Whether the zone ends by itself when the other forces are all dead.</summary>
        protected virtual bool EndsWhenCleared { get { return true; } }

        public void SetEnvironmentVar(string key, object value)
        {
            mEnvironment[key] = value;
        }

        public object GetEnvironmentVar(string key)
        {
            object v;
            return mEnvironment.TryGetValue(key, out v) ? v : null;
        }

        public virtual void Dispose()
        {
            IsDisposed = true;
            mUnits.Clear();
            mEvents.Clear();
        }
    }

    /// <summary>
    /// Makes the plug-in's parts for the engine. The defaults are the engine's own (no game data).
    /// </summary>
    public abstract partial class InstanceZoneFactory
    {
        public abstract IFormula Formula { get; }
        public virtual EditorScene CreateEditorScene(TemplateManager templates, InstanceZoneListener listener, SceneData data, CommonAI.Zone.Instance.Script.ISceneScriptFactory script, int spaceDiv)
        {
            return new EditorScene(templates, listener, data, script, spaceDiv, Environment.TickCount);
        }
        public virtual IItemProperties CreateItemProperties()
        {
            return null;
        }
        public virtual IUnitProperties CreateUnitProperties()
        {
            return null;
        }
        public virtual IAttackProperties CreateAttackProperties()
        {
            return null;
        }
        public virtual IBuffProperties CreateBuffProperties()
        {
            return null;
        }
        public virtual ISkillProperties CreateSkillProperties()
        {
            return null;
        }
        public virtual ISpellProperties CreateSpellProperties()
        {
            return null;
        }
        public virtual IUnitTriggerProperties CreateTriggerProperties()
        {
            return null;
        }
        public virtual ISceneProperties CreateSceneProperties()
        {
            return null;
        }
        public virtual ICommonConfig CreateCommonCFG()
        {
            return null;
        }
        public virtual CommonAI.Zone.Helper.IQuestAdapter CreateQuestAdapter(InstanceZone zone)
        {
            return null;
        }
    }
}

namespace CommonAI.Zone.Instance.Script
{
    /// <summary>Makes a scene's scripts (none in the stand-in).</summary>
    public partial interface ISceneScriptFactory
    {
    }
}

namespace CommonAI.Zone.Helper
{
    public enum QuestState
    {
        QS_PROGRESS = 1,
    }

    public partial class QuestData
    {
        public readonly string QuestID;
        public QuestState State;
        public QuestData(string questID)
        {
            QuestID = questID;
        }
    }

    /// <summary>Tells the game's quest system what happens in a zone.</summary>
    public abstract partial class IQuestAdapter
    {
        public readonly CommonAI.Zone.Instance.InstanceZone Zone;
        public IQuestAdapter(CommonAI.Zone.Instance.InstanceZone zone)
        {
            Zone = zone;
        }
        public abstract void DoAcceptQuest(string playerUUID, string quest, string args);
        public abstract void DoCommitQuest(string playerUUID, string quest, string args);
        public abstract void DoDropQuest(string playerUUID, string quest, string args);
        public abstract void DoUpdateQuestStatus(string playerUUID, string quest, string key, string value);
    }
}

namespace CommonAI.ZoneServer
{
    /// <summary>What the game server tells the battle about a unit it creates.</summary>
    public partial class CreateUnitInfoR2B
    {
        public int UnitTemplateID;
        public byte Force;
        public CommonLang.IO.IExternalizable UnitPropData;
    }
}
