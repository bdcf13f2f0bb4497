// Stand-in for the battle engine's client-side zone objects (CommonAI.ZoneClient); not the engine.
using System;
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.Zone.Helper;

namespace CommonAI.ZoneClient
{
    public delegate void ZoneUnitHPChangedHandler(ZoneUnit unit, int oldHP, int newHP);
    public delegate void ZoneUnitMPChangedHandler(ZoneUnit unit, int oldMP, int newMP);
    public delegate void ZoneUnitMoneyChangedHandler(ZoneUnit unit, int oldMoney, int newMoney);
    public delegate void ZoneUnitSkillChangedHandler(ZoneUnit unit, int baseSkillID, params int[] skills);
    public delegate void ZoneUnitActionChangedHandler(ZoneUnit unit, UnitActionStatus status, ObjectEvent evt);
    public delegate void ZoneUnitSkillActionChangedHandler(ZoneUnit unit, ZoneUnit.SkillState skill, byte index);
    public delegate void ZoneActorStartPickObjectHandler(ZoneUnit unit, TimeExpire<UnitStartPickObjectEvent> start);
    public delegate void ZoneActorStopPickObjectHandler(ZoneUnit unit, UnitStopPickObjectEvent stop);

    /// <summary>A positioned thing on the client's zone layer (zone coordinates).</summary>
    public abstract partial class ZoneNode
    {
        public float X { get; internal set; }
        public float Y { get; internal set; }
    }

    /// <summary>An object the layer shows: unit, item, spell.</summary>
    public abstract partial class ZoneObject : ZoneNode
    {
        private readonly ZoneLayer mParent;
        private readonly int mObjectID;

        protected ZoneObject(ZoneLayer parent, int objectID)
        {
            mParent = parent;
            mObjectID = objectID;
        }

        public ZoneLayer Parent { get { return mParent; } }
        public int ObjectID { get { return mObjectID; } }
        public string Name { get; internal set; }
        public float Z { get; internal set; }
        /// <summary>Facing, in radians (the view may turn an object it shows).</summary>
        public float Direction { get; set; }

        /// <summary>Called by the layer for each event about this object.</summary>
        internal virtual void DoEvent(ObjectEvent e)
        {
        }

        /// <summary>Called by the layer once per tick.</summary>
        internal virtual void Update(int intervalMS)
        {
        }

        public override string ToString()
        {
            return GetType().Name + "[" + mObjectID + "] " + Name;
        }
    }

    /// <summary>A unit as the client sees it: template, HP/MP, skills, buffs and what it does.</summary>
    public partial class ZoneUnit : ZoneObject
    {
        /// <summary>A skill of the unit with its cool-down.</summary>
        public partial class SkillState
        {
            private readonly SkillTemplate mData;
            private int mCoolDownLeftMS;

            public SkillState(SkillTemplate data)
            {
                mData = data;
            }

            public SkillTemplate Data { get { return mData; } }
            public int FullCDTimeMS { get { return mData.CoolDownMS; } }
            public bool IsCD { get { return mCoolDownLeftMS > 0; } }

            /// <summary>Part of the cool-down still to run, from 1 (just launched) to 0 (ready).</summary>
            public float CDPercent
            {
                get
                {
                    int full = FullCDTimeMS;
                    if (full <= 0 || mCoolDownLeftMS <= 0)
                    {
                        return 0f;
                    }
                    return Math.Min(1f, (float)mCoolDownLeftMS / full);
                }
            }

            internal void StartCD()
            {
                mCoolDownLeftMS = FullCDTimeMS;
            }

            internal void Update(int intervalMS)
            {
                mCoolDownLeftMS = Math.Max(0, mCoolDownLeftMS - intervalMS);
            }
        }

        /// <summary>A buff on the unit.</summary>
        public partial class BuffState
        {
            private readonly BuffTemplate mData;

            public BuffState(BuffTemplate data, int lifeTimeMS, int overlayLevel)
            {
                mData = data;
                LifeTimeMS = lifeTimeMS;
                OverlayLevel = overlayLevel;
            }

            public BuffTemplate Data { get { return mData; } }
            public int LifeTimeMS { get; internal set; }
            public int PassTimeMS { get; internal set; }
            public int OverlayLevel { get; internal set; }
        }

        private readonly UnitInfo mInfo;
        private readonly SyncUnitInfo mSyncInfo;
        private readonly List<SkillState> mSkills = new List<SkillState>();
        private readonly List<BuffState> mBuffs = new List<BuffState>();
        private int mHP;
        private int mMP;
        private UnitActionStatus mCurrentState = UnitActionStatus.IsIdle;

        public event ZoneUnitHPChangedHandler OnHPChanged;
        public event ZoneUnitMPChangedHandler OnMPChanged;
        public event ZoneUnitMoneyChangedHandler OnMoneyChanged;
        public event ZoneUnitSkillChangedHandler OnSkillChanged;
        public event ZoneUnitActionChangedHandler OnActionChanged;
        public event ZoneUnitSkillActionChangedHandler OnSkillActionChanged;

        public ZoneUnit(ZoneLayer parent, UnitInfo info, SyncUnitInfo sync) : base(parent, sync.ObjectID)
        {
            mInfo = info;
            mSyncInfo = sync;
            Name = sync.Name;
            Force = sync.Force;
            X = sync.X;
            Y = sync.Y;
            Direction = sync.Direction;
            MaxHP = sync.MaxHP;
            MaxMP = sync.MaxMP;
            mHP = sync.CurrentHP;
            mMP = sync.CurrentMP;
            if (sync.IsDead)
            {
                mCurrentState = UnitActionStatus.CORPSE;
            }
            SetSkills(sync.BaseSkillID, sync.SkillIDs);
        }

        public UnitInfo Info { get { return mInfo; } }
        public SyncUnitInfo SyncInfo { get { return mSyncInfo; } }
        public byte Force { get; internal set; }
        public int HP { get { return mHP; } }
        public int MP { get { return mMP; } }
        public int MaxHP { get; internal set; }
        public int MaxMP { get; internal set; }
        public UnitActionStatus CurrentState { get { return mCurrentState; } }

        public List<SkillState> GetSkillStatus()
        {
            return new List<SkillState>(mSkills);
        }

        public SkillState GetSkillState(int skillID)
        {
            foreach (SkillState s in mSkills)
            {
                if (s.Data.ID == skillID)
                {
                    return s;
                }
            }
            return null;
        }

        public List<BuffState> GetBuffStatus()
        {
            return new List<BuffState>(mBuffs);
        }

        /// <summary>Replaces the skills (the base skill first); unknown ids are skipped.</summary>
        internal void SetSkills(int baseSkillID, int[] skills)
        {
            mSkills.Clear();
            TemplateManager templates = Parent.Templates;
            List<int> ids = new List<int>();
            if (baseSkillID != 0)
            {
                ids.Add(baseSkillID);
            }
            if (skills != null)
            {
                foreach (int id in skills)
                {
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                }
            }
            foreach (int id in ids)
            {
                SkillTemplate st = templates == null ? null : templates.getSkill(id);
                if (st != null)
                {
                    mSkills.Add(new SkillState(st));
                }
            }
            if (OnSkillChanged != null)
            {
                OnSkillChanged(this, baseSkillID, skills == null ? new int[0] : skills);
            }
        }

        internal void SetHP(int hp)
        {
            int old = mHP;
            mHP = Math.Max(0, hp);
            if (old != mHP && OnHPChanged != null)
            {
                OnHPChanged(this, old, mHP);
            }
        }

        internal void SetMP(int mp)
        {
            int old = mMP;
            mMP = Math.Max(0, mp);
            if (old != mMP && OnMPChanged != null)
            {
                OnMPChanged(this, old, mMP);
            }
        }

        internal void ChangeState(UnitActionStatus status, ObjectEvent evt)
        {
            mCurrentState = status;
            if (OnActionChanged != null)
            {
                OnActionChanged(this, status, evt);
            }
        }

        internal override void DoEvent(ObjectEvent e)
        {
            if (e is UnitFieldChangedEvent)
            {
                UnitFieldChangedEvent f = (UnitFieldChangedEvent)e;
                MaxHP = f.MaxHP;
                MaxMP = f.MaxMP;
                SetHP(f.CurrentHP);
                SetMP(f.CurrentMP);
            }
            else if (e is UnitHitEvent)
            {
                UnitHitEvent h = (UnitHitEvent)e;
                SetHP(mHP - h.hp);
            }
            else if (e is UnitDeadEvent)
            {
                SetHP(0);
                ChangeState(UnitActionStatus.CORPSE, e);
            }
            else if (e is UnitRebirthEvent)
            {
                SetHP(MaxHP);
                ChangeState(UnitActionStatus.IsIdle, e);
            }
            else if (e is UnitLaunchSkillEvent)
            {
                UnitLaunchSkillEvent l = (UnitLaunchSkillEvent)e;
                SkillState s = GetSkillState(l.skill_id);
                if (s != null)
                {
                    s.StartCD();
                    if (OnSkillActionChanged != null)
                    {
                        OnSkillActionChanged(this, s, (byte)l.action_index);
                    }
                }
            }
            else if (e is UnitLaunchBuffEvent)
            {
                UnitLaunchBuffEvent b = (UnitLaunchBuffEvent)e;
                mBuffs.RemoveAll(x => x.Data.ID == b.buffTemplateID);
                BuffTemplate bt = Parent.Templates == null ? null : Parent.Templates.getBuff(b.buffTemplateID);
                if (bt != null)
                {
                    mBuffs.Add(new BuffState(bt, b.buffTimeMS, b.overlayLevel));
                }
            }
            else if (e is UnitStopBuffEvent)
            {
                UnitStopBuffEvent b = (UnitStopBuffEvent)e;
                mBuffs.RemoveAll(x => x.Data.ID == b.buffTemplateID);
            }
        }

        internal override void Update(int intervalMS)
        {
            foreach (SkillState s in mSkills)
            {
                s.Update(intervalMS);
            }
            foreach (BuffState b in mBuffs)
            {
                b.PassTimeMS += intervalMS;
            }
        }
    }

    /// <summary>
    /// The unit the player controls: its requests go to the zone through the layer (Send*).
    /// </summary>
    public partial class ZoneActor : ZoneUnit
    {
        /// <summary>An inventory slot of the actor.</summary>
        public partial class ItemSlot
        {
            public ItemSlot(int index, ItemTemplate data, int count)
            {
                Index = index;
                Data = data;
                Count = count;
            }
            public int Index { get; private set; }
            public ItemTemplate Data { get; internal set; }
            public int Count { get; internal set; }
        }

        private readonly List<ItemSlot> mItemSlots = new List<ItemSlot>();
        private readonly Dictionary<int, TimeExpire<ItemTemplate>> mItemCoolDowns = new Dictionary<int, TimeExpire<ItemTemplate>>();
        private TimeExpire<UnitStartPickObjectEvent> mPicking;

        public event ZoneActorStartPickObjectHandler OnStartPickObject;
        public event ZoneActorStopPickObjectHandler OnStopPickObject;

        public ZoneActor(ZoneLayer parent, UnitInfo info, SyncUnitInfo sync) : base(parent, info, sync)
        {
            if (info != null && info.InventoryList != null && parent.Templates != null)
            {
                for (int i = 0; i < info.InventoryList.Count; i++)
                {
                    InventoryItem it = info.InventoryList[i];
                    mItemSlots.Add(new ItemSlot(i, parent.Templates.getItem(it.ItemTemplateID), it.Count));
                }
            }
        }

        /// <summary>Same as ObjectID.</summary>
        public int ObjID { get { return ObjectID; } }

        /// <summary>When set, a skill launched without target looks for the nearest enemy.</summary>
        public bool IsSkillAutoFocusTarget { get; set; }

        /// <summary>Whether the zone guards (auto-fights) for the actor.</summary>
        public bool IsGuard { get; private set; }

        public List<ItemSlot> GetItemSlots()
        {
            return mItemSlots;
        }

        /// <summary>The running cool-down of an item template, or null when it is ready.</summary>
        public TimeExpire<ItemTemplate> GetCoolDownItem(int itemTemplateID)
        {
            TimeExpire<ItemTemplate> cd;
            if (mItemCoolDowns.TryGetValue(itemTemplateID, out cd) && !cd.IsEnd)
            {
                return cd;
            }
            return null;
        }

        #region requests

        public void SendUnitGuard(bool guard)
        {
            IsGuard = guard;
            Parent.SendAction(new UnitGuardAction(ObjectID, guard));
        }

        public void SendUnitStopMove()
        {
            Parent.SendAction(new UnitStopMoveAction(ObjectID));
        }

        public void SendUnitAxis(float dx, float dy)
        {
            Parent.SendAction(new UnitAxisAction(ObjectID, dx, dy));
        }

        public void SendUnitFaceTo(float direction)
        {
            Parent.SendAction(new UnitFaceToAction(ObjectID, direction));
        }

        public void SendUnitPickObject(int objectID)
        {
            Parent.SendAction(new UnitPickObjectAction(ObjectID, objectID));
        }

        public void SendUnitLaunchSkill(int skillID)
        {
            Parent.SendAction(new UnitLaunchSkillAction(ObjectID, skillID, IsSkillAutoFocusTarget));
        }

        public void SendUnitLaunchSkill(int skillID, float targetX, float targetY)
        {
            UnitLaunchSkillAction act = new UnitLaunchSkillAction(ObjectID, skillID, IsSkillAutoFocusTarget);
            act.HasTargetPos = true;
            act.TargetX = targetX;
            act.TargetY = targetY;
            Parent.SendAction(act);
        }

        public void SendUnitUseItem(int slotIndex, int count)
        {
            Parent.SendAction(new UnitUseItemAction(ObjectID, slotIndex, count));
        }

        public void SendCancelBuff(int buffTemplateID)
        {
            Parent.SendAction(new UnitCancelBuffAction(ObjectID, buffTemplateID));
        }

        /// <summary>Sends a request; callback gets the answer (or a timeout) through the layer.</summary>
        public void SendRequest(CommonAI.Zone.Action request, ZoneLayer.RequestCallback callback, object userData, int timeoutMS)
        {
            Parent.SendRequest(request, callback, userData, timeoutMS);
        }

        #endregion

        internal override void DoEvent(ObjectEvent e)
        {
            base.DoEvent(e);
            if (e is UnitUseItemEvent)
            {
                UnitUseItemEvent u = (UnitUseItemEvent)e;
                foreach (ItemSlot slot in mItemSlots)
                {
                    if (slot.Data != null && slot.Data.ID == u.ItemTemplateID)
                    {
                        slot.Count = Math.Max(0, slot.Count - 1);
                        mItemCoolDowns[u.ItemTemplateID] = new TimeExpire<ItemTemplate>(slot.Data, slot.Data.UseCoolDownTimeMS);
                        break;
                    }
                }
            }
            else if (e is UnitStartPickObjectEvent)
            {
                UnitStartPickObjectEvent s = (UnitStartPickObjectEvent)e;
                mPicking = new TimeExpire<UnitStartPickObjectEvent>(s, s.PickTimeMS);
                if (OnStartPickObject != null)
                {
                    OnStartPickObject(this, mPicking);
                }
            }
            else if (e is UnitStopPickObjectEvent)
            {
                mPicking = null;
                if (OnStopPickObject != null)
                {
                    OnStopPickObject(this, (UnitStopPickObjectEvent)e);
                }
            }
        }

        internal override void Update(int intervalMS)
        {
            base.Update(intervalMS);
            foreach (TimeExpire<ItemTemplate> cd in mItemCoolDowns.Values)
            {
                cd.Update(intervalMS);
            }
            if (mPicking != null)
            {
                mPicking.Update(intervalMS);
            }
        }
    }

    /// <summary>An item lying in the zone.</summary>
    public partial class ZoneItem : ZoneObject
    {
        private readonly ItemTemplate mInfo;

        public ZoneItem(ZoneLayer parent, int objectID, ItemTemplate info, float x, float y) : base(parent, objectID)
        {
            mInfo = info;
            X = x;
            Y = y;
            Name = info == null ? null : info.Name;
        }

        public ItemTemplate Info { get { return mInfo; } }
        public bool Pickable { get { return mInfo != null && mInfo.Pickable; } }
    }

    /// <summary>A flying spell between a sender and a target unit or point.</summary>
    public partial class ZoneSpell : ZoneObject
    {
        private readonly SpellTemplate mInfo;

        public ZoneSpell(ZoneLayer parent, int objectID, SpellTemplate info, ZoneUnit sender, ZoneUnit target, float x, float y) : base(parent, objectID)
        {
            mInfo = info;
            Sender = sender;
            Target = target;
            X = x;
            Y = y;
            TargetPos = target == null ? new CommonAI.RTS.Vector2(x, y) : new CommonAI.RTS.Vector2(target.X, target.Y);
        }

        public SpellTemplate Info { get { return mInfo; } }
        public ZoneUnit Sender { get; private set; }
        public ZoneUnit Target { get; private set; }
        public CommonAI.RTS.Vector2 TargetPos { get; internal set; }
        /// <summary>Height above ground the spell leaves the sender at.</summary>
        public float LaunchHeight { get; internal set; }
    }

    /// <summary>A scene decoration (door, wall) that the zone switches on and off.</summary>
    public partial class ZoneEditorDecoration
    {
        public string Name { get; private set; }
        public bool Enable { get; internal set; }
    }
}

namespace CommonAI.RTS
{
    /// <summary>A point in zone coordinates.</summary>
    public partial struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}

namespace CommonAI.ZoneClient
{
    /// <summary>Marks a player sets on the battle map for the team.</summary>
    public enum MapTag
    {
        NONE = 0,
        ATTACK = 1,
        DEFENSE = 2,
        MUSTER = 3,
    }
}
