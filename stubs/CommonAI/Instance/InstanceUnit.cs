// Stand-in for the battle engine's zone units (CommonAI.Zone.Instance); not the engine.
using System;
using System.Collections.Generic;
using CommonLang;
using CommonAI.Zone.Instance.Formula;

namespace CommonAI.Zone.Instance
{
    public delegate void InstanceUnitHandler(InstanceUnit unit);
    public delegate void InstanceUnitDeadHandler(InstanceUnit unit, InstanceUnit attacker);

    /// <summary>
    /// A unit living in a zone: HP/MP, position, buffs, skills and inventory. Every game rule is
    /// asked of the factory's formula (TemplateManager.Formula) at the point the engine would.
    /// </summary>
    public partial class InstanceUnit
    {
        /// <summary>A running trigger.</summary>
        public partial class TriggerState
        {
            public UnitTriggerTemplate Data;
        }

        /// <summary>A skill the unit owns, with its cool-down and the action being played.</summary>
        public partial class SkillState
        {
            public SkillTemplate Data;
            public int ActionIndex;
            public int CoolDownLeftMS;
            public SkillState(SkillTemplate data)
            {
                Data = data;
            }
            public int ID
            {
                get { return Data.ID; }
            }
        }

        /// <summary>A buff on the unit.</summary>
        public partial class BuffState
        {
            public BuffTemplate Data;
            public InstanceUnit Sender;
            public int OverlayLevel;
            public int PassTimeMS;
            public BuffState(BuffTemplate data, InstanceUnit sender)
            {
                Data = data;
                Sender = sender;
            }
            public int ID
            {
                get { return Data.ID; }
            }
            public int LifeTimeMS
            {
                get { return Data.LifeTimeMS; }
            }
        }

        private readonly InstanceZone mParent;
        private readonly UnitInfo mInfo;
        private readonly int mID;
        private readonly List<BuffState> mBuffs = new List<BuffState>();
        private readonly List<SkillState> mSkills = new List<SkillState>();
        private readonly List<InventoryItem> mInventory = new List<InventoryItem>();
        private SkillState mBaseSkill;
        private int mCurrentHP;
        private int mMaxHP;
        private int mCurrentMP;
        private int mMaxMP;
        private float mMoveSpeedAddPct;
        private CommonAI.ZoneServer.CreateUnitInfoR2B mGameServerPlayerInfo;
        private readonly List<TriggerState> mTriggers = new List<TriggerState>();
        private InstanceUnit mGuardTarget;
        private int mActionLeftMS;

        public event InstanceUnitHandler OnActivated;
        public event InstanceUnitHandler OnRebirth;
        public event InstanceUnitDeadHandler OnDead;

        public InstanceUnit(InstanceZone zone, UnitInfo info, string name, byte force, int level)
        {
            mParent = zone;
            mInfo = info;
            mID = zone.GenUnitID();
            Name = name;
            Force = force;
            Level = level;
            mMaxHP = info.HealthPoint;
            mCurrentHP = info.HealthPoint;
            mMaxMP = info.ManaPoint;
            mCurrentMP = info.ManaPoint;
            MoveSpeedSEC = info.MoveSpeedSEC;
        }

        public UnitInfo Info { get { return mInfo; } }
        public int ID { get { return mID; } }
        public string Name { get; private set; }
        public byte Force { get; set; }
        public int Level { get; private set; }
        public InstanceZone Parent { get { return mParent; } }
        public TemplateManager Templates { get { return mParent.Templates; } }
        public Random RandomN { get { return mParent.RandomN; } }
        public float X { get; set; }
        public float Y { get; set; }
        public float Direction { get; set; }
        public float BodyBlockSize { get { return mInfo.BodySize; } }
        public float MoveSpeedSEC { get; private set; }
        public int NoneBlockTimeMS { get; private set; }
        /// <summary>The unit fights on its own (the engine's guard AI): monsters always, the actor when the player asks.</summary>
        public bool IsGuard { get; set; }
        public bool IsActive { get; private set; }
        public bool IsDead { get; private set; }
        public virtual bool IsPlayer { get { return false; } }

        /// <summary>Any running buff that makes a stun.</summary>
        public bool IsStun
        {
            get
            {
                foreach (BuffState b in mBuffs)
                {
                    if (b.Data.MakeStun)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public int CurrentHP { get { return mCurrentHP; } }
        public float CurrentHP_Pct { get { return mMaxHP <= 0 ? 0 : 100f * mCurrentHP / mMaxHP; } }
        public int MaxHP
        {
            get { return mMaxHP; }
            set
            {
                mMaxHP = Math.Max(1, value);
                if (mCurrentHP > mMaxHP)
                {
                    mCurrentHP = mMaxHP;
                }
            }
        }
        public int CurrentMP
        {
            get { return mCurrentMP; }
            set { mCurrentMP = Math.Max(0, Math.Min(mMaxMP, value)); }
        }
        public int MaxMP { get { return mMaxMP; } }

        private IFormula Formula { get { return TemplateManager.Formula; } }

        /// <summary>Goes live with full HP: the engine starts it and raises OnActivated.</summary>
        internal void Activate()
        {
            IsActive = true;
            mCurrentHP = mMaxHP;
            foreach (int id in mInfo.TriggerIDs)
            {
                UnitTriggerTemplate t = Templates.getUnitTrigger(id);
                if (t != null)
                {
                    TriggerState state = new TriggerState();
                    state.Data = t;
                    mTriggers.Add(state);
                }
            }
            foreach (InventoryItem it in mInfo.InventoryList)
            {
                mInventory.Add((InventoryItem)it.Clone());
                ItemTemplate item = Templates.getItem(it.ItemTemplateID);
                if (item != null)
                {
                    Formula.OnGotInventoryItem(this, item);
                }
            }
            if (OnActivated != null)
            {
                OnActivated(this);
            }
        }

        #region HP / MP

        public void AddHP(int hp)
        {
            if (IsDead)
            {
                return;
            }
            mCurrentHP = Math.Max(0, Math.Min(mMaxHP, mCurrentHP + hp));
        }

        public void AddHP_Pct(float pct, InstanceUnit sender)
        {
            AddHP((int)(mMaxHP * pct / 100f));
        }

        /// <summary>Takes hp off the unit; the unit dies when it reaches 0.</summary>
        public void ReduceHP(int hp, InstanceUnit attacker)
        {
            if (IsDead)
            {
                return;
            }
            mCurrentHP = Math.Max(0, Math.Min(mMaxHP, mCurrentHP - hp));
            if (mCurrentHP == 0)
            {
                Dead(attacker);
            }
        }

        public void AddMP(int mp)
        {
            CurrentMP = mCurrentMP + mp;
        }

        private void Dead(InstanceUnit killer)
        {
            IsDead = true;
            Formula.OnUnitDead(this, killer);
            queueEvent(new UnitDeadEvent(mID, killer == null ? 0 : killer.ID));
            if (!IsPlayer)
            {
                // A unit other than a player leaves the layers it is shown on (its body is taken away).
                CommonAI.ZoneClient.RemoveObjectEvent leave = new CommonAI.ZoneClient.RemoveObjectEvent();
                leave.object_id = mID;
                queueEvent(leave);
            }
            if (OnDead != null)
            {
                OnDead(this, killer);
            }
        }

        /// <summary>Back to life with full HP; raises OnRebirth.</summary>
        public void rebirth()
        {
            IsDead = false;
            mCurrentHP = mMaxHP;
            queueEvent(new UnitRebirthEvent(mID));
            if (OnRebirth != null)
            {
                OnRebirth(this);
            }
        }

        #endregion

        #region Movement

        public void SetMoveSpeed(float speed)
        {
            MoveSpeedSEC = speed * (1 + mMoveSpeedAddPct / 100f);
        }

        /// <summary>Sets the added move speed percent (the running total) over the template speed.</summary>
        public void AddMoveSpeedPct(float pct)
        {
            mMoveSpeedAddPct = pct;
            MoveSpeedSEC = mInfo.MoveSpeedSEC * (1 + pct / 100f);
        }

        public void SetNoneBlockTimeMS(int ms)
        {
            NoneBlockTimeMS = ms;
        }

        #endregion

        #region Skills

        /// <summary>Replaces the unit's skills.</summary>
        public void InitSkills(SkillTemplate baseSkill, params SkillTemplate[] skills)
        {
            mSkills.Clear();
            mBaseSkill = null;
            if (baseSkill != null)
            {
                mBaseSkill = new SkillState(baseSkill);
                mSkills.Add(mBaseSkill);
            }
            if (skills != null)
            {
                foreach (SkillTemplate s in skills)
                {
                    if (s != null && getSkillState(s.ID) == null)
                    {
                        mSkills.Add(new SkillState(s));
                    }
                }
            }
        }

        public SkillState getSkillState(int id)
        {
            foreach (SkillState s in mSkills)
            {
                if (s.ID == id)
                {
                    return s;
                }
            }
            return null;
        }

        public SkillTemplate getSkill(int id)
        {
            SkillState s = getSkillState(id);
            return s == null ? null : s.Data;
        }

        public SkillState BaseSkill { get { return mBaseSkill; } }

        public IList<SkillState> SkillStatus { get { return mSkills; } }

        public void DecreaseAllSkillCD(int ms)
        {
            foreach (SkillState s in mSkills)
            {
                s.CoolDownLeftMS = Math.Max(0, s.CoolDownLeftMS - ms);
            }
        }

        /// <summary>
        /// Launches an owned skill at a target: the formula may refuse it (TryLaunchSkill); each
        /// key frame with an attack of each action then hits the target.
        /// </summary>
        public bool LaunchSkill(int skillID, InstanceUnit target)
        {
            SkillState state = getSkillState(skillID);
            if (state == null || IsDead || state.CoolDownLeftMS > 0 || mCurrentMP < state.Data.CostMP)
            {
                return false;
            }
            if (!Formula.TryLaunchSkill(this, state))
            {
                return false;
            }
            mCurrentMP -= state.Data.CostMP;
            state.CoolDownLeftMS = state.Data.CoolDownMS;
            mActionLeftMS = 0;
            queueEvent(new UnitLaunchSkillEvent(mID, state.Data));
            for (int i = 0; i < state.Data.ActionQueue.Count; i++)
            {
                state.ActionIndex = i;
                mActionLeftMS += state.Data.ActionQueue[i].TotalTimeMS;
                foreach (UnitActionData.KeyFrame kf in state.Data.ActionQueue[i].KeyFrames)
                {
                    if (kf.Attack != null && target != null && !target.IsDead)
                    {
                        AttackSource source = new AttackSource(kf.Attack);
                        source.FromSkill = state.Data;
                        source.FromSkillState = state;
                        target.DoHitAttack(this, source);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Back to the template's skills, unless the formula resets them itself (TryResetSkill
        /// returns false then).
        /// </summary>
        public void ResetSkills()
        {
            if (Formula.TryResetSkill(this))
            {
                List<SkillTemplate> skills = new List<SkillTemplate>();
                foreach (UnitInfo.SkillRef s in mInfo.Skills)
                {
                    skills.Add(Templates.getSkill(s.SkillID));
                }
                InitSkills(Templates.getSkill(mInfo.BaseSkillID.SkillID), skills.ToArray());
            }
        }

        /// <summary>Launches a spell at a target; the spell's hit goes through the formula.</summary>
        public bool LaunchSpell(int spellID, InstanceUnit target)
        {
            SpellTemplate spell = Templates.getSpell(spellID);
            if (spell == null || !Formula.TryLaunchSpell(this, ref spell))
            {
                return false;
            }
            if (spell.HitAttack != null && target != null && !target.IsDead)
            {
                AttackSource source = new AttackSource(spell.HitAttack);
                source.FromSpell = spell;
                target.DoHitAttack(this, source);
            }
            return true;
        }

        /// <summary>One hit on this unit: damage from the formula, then the launched buff.</summary>
        public int DoHitAttack(InstanceUnit attacker, AttackSource source)
        {
            foreach (TriggerState t in attacker.mTriggers)
            {
                if (Formula.TryLaunchTrigger(attacker, t.Data, new UnitTriggers.AttackTriggerEvent(this), source))
                {
                    Formula.OnTriggerStart(attacker, t, this);
                }
            }
            if (IsGuard && (mGuardTarget == null || mGuardTarget.IsDead))
            {
                // A guard hit turns on its attacker.
                mGuardTarget = attacker;
            }
            int damage = Formula.OnHit(attacker, source, this);
            if (damage != 0)
            {
                ReduceHP(damage, attacker);
            }
            queueEvent(new UnitHitEvent(mID, attacker.ID, damage, source.OutIsCritical, IsDead));
            LaunchBuff lb = source.Attack.Buff;
            if (!IsDead && lb != null && CUtils.RandomPercent(RandomN, lb.LaunchPercent))
            {
                AddBuff(lb.BuffID, attacker);
            }
            return damage;
        }

        #endregion

        #region Buffs

        public BuffState AddBuff(int buffID)
        {
            return AddBuff(buffID, this);
        }

        public BuffState AddBuff(int buffID, InstanceUnit sender)
        {
            BuffTemplate buff = Templates.getBuff(buffID);
            if (buff == null)
            {
                return null;
            }
            return addBuff(buff, sender, true);
        }

        /// <summary>
        /// Adds a buff: the formula may refuse or replace it (TryAddBuff). The same buff again
        /// stacks up to MaxOverlay (ending the old level, beginning the new) and restarts its time.
        /// </summary>
        public BuffState addBuff(BuffTemplate buff, InstanceUnit sender, bool tryAdd)
        {
            if (IsDead || buff == null || (buff.MakeStun && NoneBlockTimeMS > 0))
            {
                // A unit in its none-block time (stoic) takes no stun.
                return null;
            }
            if (tryAdd && !Formula.TryAddBuff(this, sender, ref buff))
            {
                return null;
            }
            BuffState state = GetBuffByID(buff.ID);
            if (state != null)
            {
                state.PassTimeMS = 0;
                if (state.OverlayLevel + 1 < state.Data.MaxOverlay)
                {
                    // A new stack ends the running level and begins the buff again one level up.
                    Formula.OnBuffEnd(this, state, "overlay");
                    state.OverlayLevel++;
                    Formula.OnBuffBegin(this, state, sender);
                }
            }
            else
            {
                state = new BuffState(buff, sender);
                mBuffs.Add(state);
                Formula.OnBuffBegin(this, state, sender);
            }
            queueEvent(new UnitLaunchBuffEvent(mID, buff.ID, buff.LifeTimeMS, state.OverlayLevel));
            return state;
        }

        public BuffState GetBuffByID(int buffID)
        {
            foreach (BuffState b in mBuffs)
            {
                if (b.ID == buffID)
                {
                    return b;
                }
            }
            return null;
        }

        public IList<BuffState> Buffs { get { return mBuffs; } }

        public void removeBuff(int buffID, string reason)
        {
            BuffState state = GetBuffByID(buffID);
            if (state != null)
            {
                mBuffs.Remove(state);
                Formula.OnBuffEnd(this, state, reason);
                queueEvent(new UnitStopBuffEvent(mID, buffID));
            }
        }

        public void clearBuffs(string reason)
        {
            foreach (BuffState b in new List<BuffState>(mBuffs))
            {
                removeBuff(b.ID, reason);
            }
        }

        public List<UnitBuffStatus> GetCurrentBuffStatus()
        {
            List<UnitBuffStatus> ret = new List<UnitBuffStatus>();
            foreach (BuffState b in mBuffs)
            {
                ret.Add(new UnitBuffStatus(b.ID, b.OverlayLevel, b.LifeTimeMS - b.PassTimeMS));
            }
            return ret;
        }

        #endregion

        #region Items

        public IList<InventoryItem> Inventory { get { return mInventory; } }

        /// <summary>Uses one item of the inventory slot; the formula applies it (OnUseItem).</summary>
        public bool UseInventoryItem(int index)
        {
            if (index < 0 || index >= mInventory.Count || mInventory[index].Count <= 0 || IsDead)
            {
                return false;
            }
            InventoryItem slot = mInventory[index];
            ItemTemplate item = Templates.getItem(slot.ItemTemplateID);
            if (item == null)
            {
                return false;
            }
            slot.Count--;
            UseItem(item, this);
            if (slot.Count == 0)
            {
                mInventory.RemoveAt(index);
                Formula.OnLostInventoryItem(this, item);
            }
            return true;
        }

        public void UseItem(ItemTemplate item, InstanceUnit creater)
        {
            Formula.OnUseItem(this, item, creater);
            queueEvent(new UnitUseItemEvent(mID, item.ID));
        }

        #endregion

        /// <summary>One engine tick: buffs run out, triggers update, cool-downs go down.</summary>
        public void Update(int intervalMS)
        {
            if (!IsActive || IsDead)
            {
                return;
            }
            foreach (BuffState b in new List<BuffState>(mBuffs))
            {
                b.PassTimeMS += intervalMS;
                Formula.OnBuffUpdate(this, b, intervalMS);
                if (b.PassTimeMS >= b.LifeTimeMS)
                {
                    removeBuff(b.ID, "timeout");
                }
            }
            Formula.OnUpdateTriggerSkill(this, intervalMS);
            DecreaseAllSkillCD(intervalMS);
            NoneBlockTimeMS = Math.Max(0, NoneBlockTimeMS - intervalMS);
            mActionLeftMS = Math.Max(0, mActionLeftMS - intervalMS);
            if (IsGuard && !IsStun && mActionLeftMS == 0)
            {
                Guard();
            }
        }

        /// <summary>
        /// The guard AI: below half HP it drinks its first item; it keeps its target (the last unit
        /// that hit it) while that lives, else the actor takes the nearest enemy; then it launches its
        /// first skill ready (the base skill last) at the target.
        /// </summary>
        private void Guard()
        {
            if (mCurrentHP * 2 < mMaxHP && mInventory.Count > 0 && UseInventoryItem(0))
            {
                return;
            }
            if (mGuardTarget != null && (mGuardTarget.IsDead || !mParent.AllUnits.Contains(mGuardTarget)))
            {
                mGuardTarget = null;
            }
            if (mGuardTarget == null && IsPlayer)
            {
                float best = float.MaxValue;
                foreach (InstanceUnit u in mParent.AllUnits)
                {
                    float d = (u.X - X) * (u.X - X) + (u.Y - Y) * (u.Y - Y);
                    if (u.Force != Force && !u.IsDead && u.IsActive && d < best)
                    {
                        mGuardTarget = u;
                        best = d;
                    }
                }
            }
            if (mGuardTarget == null)
            {
                return;
            }
            for (int i = mSkills.Count - 1; i >= 0; i--)
            {
                if (mSkills[i].CoolDownLeftMS == 0 && LaunchSkill(mSkills[i].ID, mGuardTarget))
                {
                    return;
                }
            }
        }

        /// <summary>Hands a network action to the formula.</summary>
        public void HandleNetMessage(ObjectAction action)
        {
            Formula.OnUnitHandleNetMessage(this, action);
        }

        public void queueEvent(Event evt)
        {
            mParent.queueEvent(evt);
        }

        protected InstanceUnit GuardTarget { get { return mGuardTarget; } }

        public CommonAI.ZoneServer.CreateUnitInfoR2B GameServerPlayerInfo
        {
            get { return mGameServerPlayerInfo; }
        }

        public void SetGameServerPlayerInfo(CommonAI.ZoneServer.CreateUnitInfoR2B info)
        {
            mGameServerPlayerInfo = info;
        }

        /// <summary>The data a client needs to show this unit.</summary>
        public CommonAI.ZoneClient.SyncUnitInfo GenSyncInfo()
        {
            CommonAI.ZoneClient.SyncUnitInfo info = new CommonAI.ZoneClient.SyncUnitInfo();
            OnGenSyncInfo(info);
            return info;
        }

        /// <summary>Filled by the client side's part of SyncUnitInfo.</summary>
        partial void OnGenSyncInfo(CommonAI.ZoneClient.SyncUnitInfo info);

        public override string ToString()
        {
            return Name + "(" + mID + ")";
        }
    }

    /// <summary>A player's unit: it also keeps its quests.</summary>
    public partial class InstancePlayer : InstanceUnit
    {
        private readonly List<CommonAI.Zone.Helper.QuestData> mQuests = new List<CommonAI.Zone.Helper.QuestData>();
        public InstancePlayer(InstanceZone zone, UnitInfo info, string name, byte force, int level) : base(zone, info, name, force, level)
        {
        }
        public override bool IsPlayer { get { return true; } }
        public void InitQuestData(List<CommonAI.Zone.Helper.QuestData> quests)
        {
            mQuests.Clear();
            mQuests.AddRange(quests);
        }
        public IList<CommonAI.Zone.Helper.QuestData> Quests { get { return mQuests; } }
    }

    /// <summary>A pet: follows its master.</summary>
    public partial class InstancePet : InstanceUnit
    {
        public InstancePet(InstanceZone zone, UnitInfo info, string name, byte force, int level) : base(zone, info, name, force, level)
        {
        }
        public InstanceUnit Master { get; set; }
    }

    /// <summary>A monster or guard: it may be tracing a target.</summary>
    public partial class InstanceGuard : InstanceUnit
    {
        public InstanceGuard(InstanceZone zone, UnitInfo info, string name, byte force, int level) : base(zone, info, name, force, level)
        {
            IsGuard = true;
        }
        /// <summary>The unit its guard AI fights (null when none: then it regains HP).</summary>
        public InstanceUnit TracingTarget { get { return GuardTarget; } }
    }
}
