/*
 * Wraps an InstanceUnit with the Heros battle stats and works out how much damage it takes from
 * each hit, while also tracking buff stat changes, shields and plugin hook lists. OnHit picks a
 * formula from the source's attack type and this unit's armor type. Most pairs run
 * on_hit_unit_vs_unit, which rolls dodge and critical hits, subtracts defense, applies skill
 * ratios and runs the attacker's and the target's hooks; shields and the shield percent then cut
 * the result. OnBuffBegin and OnBuffEnd add and later subtract the same amounts, recorded per buff
 * template in mBuffValues, on the TriggerProperty counters the formula reads. Skill plugins
 * register hooks through the Regist methods; the Do methods run them newest first, and the Try
 * methods let them veto or swap skills, buffs and spells. The constructor loads server data,
 * skills, HP, items and quests, builds the counters in InitVirtual, and spawns a pet through
 * SpawnPet on activation and on each rebirth.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommonLang;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.Instance.Formula;
using CommonAI.Zone.ZoneEditor;
using HerosCommon.Plugins.Skills;
using HerosCommon.BattleMessage;

namespace HerosCommon.Plugins
{
    /// <summary>
    /// The damage code reads private counters on both this unit and the attacker, so both sides of
    /// a hit must be VirtualUnit objects whose constructor has finished.
    /// </summary>
    public class VirtualUnit
    {
        /// <summary>
        /// After NA the member values run from 30 to 74, one step per member, in declaration order.
        /// </summary>
        public enum TriggerSkillId
        {
            NA              = 0,    // 不存在
            JZ_22_Vertigo   = 30,   // 晕眩
            JZ_23_Repel     = 31,   // 击退
            JZ_24_Slow      = 32,   // 减速
            JZ_25_Down      = 33,   // 击倒
            JZ_26_Fly       = 34,   // 击飞
            XL_27_AddAttack         = 35,   // XL增加物理攻击
            XL_28_AddDefense        = 36,   // XL增加物理防御
            XL_29_AddResist         = 37,   // XL增加魔法盔甲
            XL_30_AddDuctility      = 38,   // XL增加坚韧
            XL_31_AddCritical       = 39,   // XL增加暴击
            XL_32_AddCriticalOdds   = 40,   // XL增加暴击概率
            XL_33_AddPenetration    = 41,   // XL增加穿透
            XL_34_AddCriticalHarm   = 42,   // XL增加暴击伤害
            XL_35_AddVampirism      = 43,   // XL增加吸血
            XL_36_AddMoveSpeed      = 44,   // XL增加移动速度
            XL_37_AddAll            = 45,   // XL一键XL
            HS_39_AddCoolDownReduce = 46,   // 增加技能冷却时间减少
            XJ_40_Reduction         = 47,   // 销甲
            XJ_41_ReductionValue    = 48,   // 销甲固定值
            XJ_42_Rebound           = 49,   // 物理反弹%
            XJ_43_ReboundValue      = 50,   // 物理反弹固定值
            XJ_44_Reduction         = 51,   // 销魔
            XJ_45_ReductionValue    = 52,   // 销魔固定值
            XJ_46_Rebound           = 53,   // 魔法反弹
            XJ_47_ReboundValue      = 54,   // 魔法反弹固定值
            XJ_48_TriggerSkill_HD   = 55,   // 害盾
            XJ_49_Invincible        = 56,   // 无敌（仅为文言）
            WQ_50_IgnoreDefense     = 57,   // 无视防御
            WQ_51_TriggerSkill_SDL  = 58,   // 嗜血
            WQ_52_TriggerSkill_YS   = 59,   // 荧煞
            WQ_53_PctDamage         = 60,   // 真伤害
            WQ_54_ConditionDamage   = 61,   // 条件伤害百分比
            WQ_55_TriggerSkill_ZS   = 62,   // 震慑
            WQ_56_TriggerSkill_BH   = 63,   // 爆魂
            WQ_57_CoolDown          = 64,   // 武器冷却
            BD_58_ConditionCriticalHarm = 65, // 条件暴击伤害
            BD_59_ReduceDefense     = 66,   // 削弱防御
            BD_60_AddMoveSpeed      = 67,   // 提升移动速度%
            BD_61_ConditionInvincible = 68, // 条件无敌
            BD_62_AddDefense        = 69,   // 增加防御%
            BD_63_ConditionAddMoveSpeed = 70, // 条件移动速度% up
            BD_64_TriggerSkill_BS   = 71,   // 必死
            BD_65_Critical          = 72,   // 必爆 
            BD_66_DamageAddPct      = 73,   // 伤害加成
            BD_67_DamageAddPct      = 74,   // 抵抗加成
        }

        /// <summary>
        /// Receives the sender stored with the shield; ShieldObject nulls its callback after the
        /// first call, so each shield fires it at most once, whether it breaks or is cleared.
        /// </summary>
        public delegate void OnShieldBreak(object sender);

        /// <summary>
        /// Readonly field initializers, so these four config values are read once when each
        /// VirtualUnit is built; later config changes do not reach units that already exist.
        /// </summary>
        private readonly float DamageFixRange = HerosConfig.Instance.BATTLE_DAMAGE_FIX_RANGE; // 战斗方面数据表，与数据库通用
        private readonly float CriticalRate = HerosConfig.Instance.BATTLE_CRITICAL_RATE; // 战斗方面数据表，与数据库通用
        private readonly float Coefficient = HerosConfig.Instance.BATTLE_COEFFICIENT; // 战斗方面数据表，与数据库通用
        private readonly float Correction = HerosConfig.Instance.BATTLE_CORRECTION; // 战斗方面数据表，与数据库通用

        /// <summary>
        /// mServerData is the stat block that InitVirtual and BuffValue use as base values; mInfo
        /// supplies the template HP and move speed.
        /// </summary>
        public readonly InstanceUnit mUnit;
        public readonly UnitInfo mInfo;
        public readonly HerosUnitData mServerData;
        public readonly HerosUnitProperties mProp;
        private EditorScene mSceneData;
        private int mUnitLv;
        /// <summary>
        /// OnHit switches on this value. A buff with IsChangeAmmor overrides it, and OnBuffEnd sets
        /// it back to mProp.AmmorType, not to any earlier override.
        /// </summary>
        private HerosAmmorType mAmmorType = HerosAmmorType.Player_Light;
        /// <summary>
        /// A counter, not a flag: each invincible buff adds one at start and removes one at end, so
        /// overlapping buffs keep the unit immune until the last one ends.
        /// </summary>
        private int mIsInvincible = 0;
        private bool mYuXue = false;
        private float mYuXueFactor = 1.4f;
        /// <summary>
        /// Milliseconds of idle guard time not yet turned into a whole second of recovery;
        /// DoHPRecovery keeps it below 1000 whenever it adds to it.
        /// </summary>
        private int mHPRecoveryTime = 0;
        // 人物属性表
        private TriggerProperty mHealth;
        /// <summary>
        /// Each counter starts from the server data in InitVirtual and is moved only by
        /// OnBuffBegin, OnBuffEnd and AddCritPct; the damage formula reads them through GetValue on
        /// both the attacker and the target.
        /// </summary>
        private TriggerProperty mAttack;
        private TriggerProperty mDefense;
        private TriggerProperty mBreakDef;
        private TriggerProperty mCritical;
        private TriggerProperty mDuctility;
        private TriggerProperty mHit;
        private TriggerProperty mDodge;
        private TriggerProperty mAddDam;
        private TriggerProperty mMinDam;
        private TriggerProperty mIncDamPct;
        private TriggerProperty mDecDamPct;
        /// <summary>
        /// A float counter. on_hit_unit_vs_unit heals the attacker by this value times the damage
        /// divided by 10000.
        /// </summary>
        private TriggerPropertyF mVampirismPct;
        private TriggerProperty mBreakDefPct;
        private TriggerProperty mCritPct;
        private TriggerProperty mDecritPct;
        private TriggerProperty mHitPct;
        private TriggerProperty mDodgePct;
        // 附加
        private TriggerProperty mAddHP_Hit;
        /// <summary>
        /// These three start at zero and come only from buffs: HP the attacker gains per landed
        /// hit, HP this unit gains per hit taken, and a percent cut of damage applied after the
        /// flat shields.
        /// </summary>
        private TriggerProperty mAddHP_Attack;
        private TriggerProperty mShield_Pct;
        private float mExtraDamage;             // 额外伤害
        private float mDamageAdditionPct;       // 伤害加成
        private float mDamageAddPct;            // 伤害+百分比
        private float mPctDamagePct;            // 伤害%
        private float mCriticalHarm;            // 暴击伤害
        private float mCriticalHarmAddPct;      // 暴击伤害+%
        private float mCriticalHarmConditionAddPct; // 暴击伤害+%条件
        private float mCriticalOddsPct;          // 暴击概率+%
        private float mCriticalRateAddPct;       // 暴击率+%
        private float mIgnoreDefensePct;        // 无视防御百分比
        /// <summary>
        /// Running total of the buff move speed percent; the whole total, not the change, goes to
        /// AddMoveSpeedPct each time it changes.
        /// </summary>
        private float mMoveSpeedAddPct;         // 移动速度 add% 加法叠加
        /// <summary>
        /// Percent of each hit's final damage sent back to the attacker; added and removed per buff
        /// level.
        /// </summary>
        private float mIronMaidenPct;           // 铁布衫
        private float mIronMaidenValue;         // 铁布衫
        private float mAvoidPct;                // 规避
        private float mAvoidValue;              // 规避

        /// <summary>
        /// Stays null when there is no skill info or when skill setup throws; TryResetSkill and the
        /// pet setup both check for null.
        /// </summary>
        private HerosCommon.Plugins.Skills.CareerSkill mCareerSkill;

        /// <summary>
        /// Hook lists filled by the Regist methods and walked from last to first by the Do methods,
        /// so the newest hook runs first; ClearPassives empties all eight.
        /// </summary>
        private readonly List<OnHitOtherHandler> mOnHitBefore = new List<OnHitOtherHandler>();
        private readonly List<OnHitOtherHandler> mOnHitOther = new List<OnHitOtherHandler>();
        private readonly List<OnHitDamageHandler> mOnHitDamage = new List<OnHitDamageHandler>();
        private readonly List<OnTriggerStartHandler> mOnTriggerStart = new List<OnTriggerStartHandler>();
        private readonly List<TestTriggerStartHandler> mTestTriggerStart = new List<TestTriggerStartHandler>();
        private readonly List<OnBuffStartHandler> mOnBuffStart = new List<OnBuffStartHandler>();
        private readonly List<TestLaunchBuffHandler> mTestLaunchBuff = new List<TestLaunchBuffHandler>();
        private readonly List<TestLaunchSkillHandler> mTestLaunchSkill = new List<TestLaunchSkillHandler>();
        /// <summary>
        /// Active shields, tested newest first by DoShield on each hit.
        /// </summary>
        private List<ShieldObject> mShields = new List<ShieldObject>();
        /// <summary>
        /// Replacement templates keyed by template ID: when a buff or spell with that ID is sent,
        /// TrySendBuff and TryLaunchSpell hand out the stored template instead.
        /// </summary>
        private readonly HashMap<int, BuffTemplate> mTrySendBuff = new HashMap<int, BuffTemplate>();
        private readonly HashMap<int, SpellTemplate> mTrySendSpell = new HashMap<int, SpellTemplate>();
        /// <summary>
        /// Amounts applied per active buff template, so OnBuffEnd subtracts exactly what
        /// OnBuffBegin added; while a key is present, a second start of that template applies
        /// nothing.
        /// </summary>
        private readonly HashMap<int, BuffValue> mBuffValues = new HashMap<int, BuffValue>();

        public const int VERTIGO = 910022;
        public const int REPEL = 910023;
        public const int SLOW = 910024;
        public const int DOWN = 910025;
        public const int FLY = 910026;
        public const int SHIELD = 1555150;

        /// <summary>
        /// Starts as a BlankLogger; FormatLog builds its string only while log_enable is true.
        /// </summary>
        public static CommonLang.Log.Logger log = new CommonLang.Log.BlankLogger();
        public static bool log_enable = true;

        public CommonAI.Zone.TemplateManager Templates
        {
            get
            {
                return this.mUnit.Templates;
            }
        }
        /// <summary>
        /// Only player units gain MP from hits taken, in proportion to the share of max HP lost.
        /// Example: damage 500, ManaPer10Hp 20 and MaxHP 1000 give 500*20/10/1000 = 1 MP. Because
        /// the value is rounded up, any positive damage gives at least 1 MP when ManaPer10Hp is
        /// positive.
        /// </summary>
        private void GenManaHit(float damage)
        {
            if(mInfo.UType== CommonAI.Zone.UnitInfo.UnitType.Player)
            {
                int mp = (int)Math.Ceiling(damage * mProp.ManaPer10Hp / 10.0f / this.mUnit.MaxHP);
                this.mUnit.AddMP(mp);
            }
        }
        /// <summary>
        /// Returns a uniform random factor in [1 - range, 1 + range); with DamageFixRange 0.1 it
        /// falls between 0.9 and 1.1.
        /// </summary>
        private float GetDamageFix(System.Random random)
        {
            float damage_fix = (float)(1.0f - DamageFixRange + random.NextDouble() * DamageFixRange * 2);
            return damage_fix;
        }
        public void SetYuxue(bool enable, float factor)
        {
            mYuXue = enable;
            mYuXueFactor = factor;
        }
        /// <summary>
        /// Adds to the flat part of the crit percent counter, which the critical chance in
        /// on_hit_unit_vs_unit divides by 100.
        /// </summary>
        public void AddCritPct(int factor)
        {
            mCritPct.AddValue(factor);
        }
        
        private float on_hit_dummy(VirtualUnit attacker, AttackSource source)
        {
            return 0;
        }
        /// <summary>
        /// Core formula for most attacker and armor pairs. It returns early with 0 for a dodge or
        /// for an attack with no ratios, with a negative sum for direct effects, and with the raw
        /// Attack for buff hits. Otherwise it takes attack minus effective defense and applies
        /// random spread, crit, skill ratios and flat bonuses. The value then passes through the
        /// attacker's DoHitOther and this unit's DoHitDamage before lifesteal, heals and
        /// reflection.
        /// </summary>
        private float on_hit_unit_vs_unit(VirtualUnit attacker, AttackSource source)
        {
            CommonAI.Zone.AttackProp attack_prop = source.Attack;
            System.Random random = this.mUnit.RandomN;
            // prop is used below without a null check, so every attack that reaches here must
            // carry HerosAttackProperties.
            HerosAttackProperties prop = source.Attack.Properties as HerosAttackProperties;

            float final_damage = 0.0f;
            #region before
            bool isCritical = false;
            // The attacker's before-hit hooks run with damage 0 and isCritical false, before dodge
            // and crit are rolled, and their return values are dropped.
            attacker.DoHitBefore(final_damage, this, source, isCritical);
            // 技能
            int skillId = 0;
            HerosSkillProperties skillProp = null;
            // Each later source overwrites skillId, so a buff wins over a spell and a spell over a
            // skill. The template is looked up on the attacker, and skillProp stays null when the
            // attacker lacks that skill.
            if (source.FromSkill != null)
            {
                skillId = source.FromSkill.ID;
            }
            if (source.FromSpell != null)
            {
                skillId = ((HerosSpellProperties)source.FromSpell.Properties).SkillId;
            }
            if (source.FromBuff != null)
            {
                skillId = ((HerosBuffProperties)source.FromBuff.Properties).SkillId;
            }
            SkillTemplate skTmplate = attacker.mUnit.getSkill(skillId);
            if (skTmplate != null)
            {
                skillProp = skTmplate.Properties as HerosSkillProperties;
            }

            // An attack with both ratios at zero deals nothing, and this check comes before the
            // direct and buff checks below.
            if (prop.AttackRatioPrecent == 0f && prop.AttackBloodPrecent == 0f)
            {
                return 0f;
            }
            #endregion

            #region Dam
            int final_attack;
            float odds_dodge, chance, odds_critical;
            int delt_critical;
            float breakDef_fix, factor_defense, attribute_fix;
            int ronghai;

            #region DIRECT
            // Only negative inputs count here: a negative Attack, a negative ratio of the
            // attacker's attack, and a negative percent of this unit's max HP. Example: ratio -50
            // with attack 400 gives -200, plus -10 percent of MaxHP 3000 gives -300, so -500 is
            // returned and the rest of the formula is skipped.
            float direct = 0.0f;
            // 穿透效果
            if (attack_prop.Attack < 0)
            {
                direct += attack_prop.Attack;
            }
            // 攻击力效果
            if (prop.AttackRatioPrecent < 0)
            {
                direct += attacker.mAttack.GetValue() * prop.AttackRatioPrecent / 100.0f;
            }
            // 血量效果
            if (prop.AttackBloodPrecent < 0)
            {
                direct += this.mUnit.MaxHP * prop.AttackBloodPrecent / 100.0f;
            }
            if (direct < 0f)
            {
                return direct;
            }
            #endregion

            // Positive buff damage also skips dodge, crit, every hook and the lifesteal below.
            if (source.FromBuff != null && attack_prop.Attack>0)
            {
                // buff攻击不做算伤，直接取值
                return attack_prop.Attack;
            }
            // 是否闪避
            int delt_dodge = this.mDodge.GetValue() - attacker.mHit.GetValue() > 0 ? this.mDodge.GetValue() - attacker.mHit.GetValue() : 0;
            // delt_dodge is how far the target's dodge exceeds the attacker's hit, floored at 0.
            // The base chance 0.5 - 1000/(2000 + delt) is 0 at delt 0 and approaches 0.5; delt
            // 2000 gives 0.25. The percent difference is added and the sum clamped to [0,1].
            odds_dodge = this.mDodgePct.GetValue() / 100.0f - attacker.mHitPct.GetValue() / 100.0f;
            chance = 0.5f - 1000 / (2000 + delt_dodge * 1.0f) + odds_dodge;
            chance = chance < 0 ? 0 : chance;
            chance = chance > 1 ? 1 : chance;
            // A dodge queues the ShanBi text event and returns 0 without running the hit hooks,
            // lifesteal or reflection.
            if (chance > random.NextDouble())
            {
                this.mUnit.queueEvent(new UnitHitTextEvent(this.mUnit.ID, attacker.mUnit.ID, UnitHitTextEvent.HitType.ShanBi));
                return final_damage;
            }
            // 是否暴击
            delt_critical = attacker.mCritical.GetValue() - this.mDuctility.GetValue() > 0 ? attacker.mCritical.GetValue() - this.mDuctility.GetValue() : 0;
            // Crit follows the same shape, using the attacker's critical over the target's
            // ductility: 0.8 - 2800/(3500 + delt) is 0 at delt 0 and 0.4 at delt 3500. The crit
            // percent minus the target's decrit percent is added, then the sum is clamped to
            // [0,1].
            odds_critical = attacker.mCritPct.GetValue() / 100.0f - this.mDecritPct.GetValue() / 100.0f;
            chance = 0.8f - 2800 / (3500 + delt_critical * 1.0f) + odds_critical;
            chance = chance < 0 ? 0 : chance;
            chance = chance > 1 ? 1 : chance;
            // The roll goes both to source.OutIsCritical for the caller and to the local flag
            // passed to the hooks.
            source.OutIsCritical = isCritical = chance > random.NextDouble();

            // 防守方防御值 => 固定值
            breakDef_fix = (1.0f - 4500 / (4500 + attacker.mBreakDef.GetValue() * 1.0f) + attacker.mBreakDefPct.GetValue() / 100.0f);
            // breakDef_fix is the share of defense ignored, capped at 1 but not floored. BreakDef
            // 4500 with no percent gives 1 - 4500/9000 = 0.5, so a defense of 800 counts as 400.
            breakDef_fix = breakDef_fix > 1 ? 1 : breakDef_fix;
            factor_defense = this.mDefense.GetValue() * (1.0f - breakDef_fix);
            // 伤力结果offset，运算范围 = (攻击力 - 防御力)
            if (attacker.mAttack.GetValue() > factor_defense * (1.0f + DamageFixRange))
            {
                // When attack clearly beats defense, damage is plain attack minus defense: attack
                // 1000 and defense 400 with range 0.1 give 600, since 1000 > 440.
                final_damage = attacker.mAttack.GetValue() - factor_defense;
            }
            else
            {
                // Otherwise damage falls off as attack squared times the range over roughly
                // defense squared: attack 300, defense 400 and range 0.1 give judge 484 and
                // 300*300*0.1/484 ≈ 18.6. judge is kept at least 1, so the division never uses
                // zero.
                float judge = factor_defense * (1.0f + DamageFixRange) * (1.0f + DamageFixRange);
                judge = judge < 1 ? 1 : judge;
                final_damage = (float)attacker.mAttack.GetValue() * (float)attacker.mAttack.GetValue() * DamageFixRange / judge;
            }
            // 伤力fix浮动
            final_damage *= GetDamageFix(random);
            // 精确到整数向上
            final_damage = (float)Math.Ceiling(final_damage);
            // 影响浮动
            if (isCritical)
            {
                // Crit multiplies the rounded-up value by the configured CriticalRate.
                final_damage *= CriticalRate;
            }

            // The attack ratio and the skill ratio are both percents and multiply together: ratio
            // 150 and skill ratio 200 give 1.5 * 2 = 3 times the damage. With no skill found, only
            // the attack ratio applies.
            float from_skill_addPct = prop.AttackRatioPrecent / 100.0f;
            if (skillProp != null)
            {
                from_skill_addPct *= skillProp.SkillRatioPrecent / 100.0f;
            }
            final_damage *= from_skill_addPct;

            // 固定额外伤害，暂时设为100%
            float delt_points = 1.0f + (attacker.mIncDamPct.GetValue() - mDecDamPct.GetValue()) / 100.0f;
            // delt_points is 1 plus the attacker's increase percent minus this unit's decrease
            // percent, floored at 0.05. Increase 20 and decrease 10 give 1.1, and a very large
            // decrease still leaves 5%. The gap between the attacker's AddDam and this unit's
            // MinDam is then added and may be negative.
            delt_points = delt_points < 0.05f ? 0.05f : delt_points;
            ronghai = attacker.mAddDam.GetValue() - this.mMinDam.GetValue();
            final_damage = final_damage * delt_points + ronghai;
            // 对最小伤害
            final_damage = final_damage < 1.0f ? 1.0f : final_damage;
            #endregion

            #region 追加技能伤害
            // Flat skill attack and a positive percent of this unit's max HP are added after the
            // floor of 1, so neither is scaled by delt_points, crit or the ratios.
            if (skillProp != null)
            {
                final_damage += skillProp.SkillAttack;
            }
            #endregion

            #region 追加百分比
            if (prop.AttackBloodPrecent > 0)
            {
                final_damage += this.mUnit.MaxHP * prop.AttackBloodPrecent / 100.0f;
            }
            #endregion

            #region after
            // The attacker's hooks can change the damage first, then this unit's damage-taken
            // hooks see their result; within each chain, each hook gets the value returned by the
            // one before it.
            final_damage = attacker.DoHitOther(final_damage, this, source, isCritical);
            final_damage = this.DoHitDamage(final_damage, attacker, source);
            // Lifesteal uses the damage after both hook chains but before the pair multiplier and
            // shields in OnHit: a value of 500 on 200 damage heals 500*200/10000 = 10, truncated.
            if (attacker.mVampirismPct.GetValue() > 0)
            {
                attacker.mUnit.AddHP((int)(attacker.mVampirismPct.GetValue() * final_damage / 10000));
            }
            if (attacker.mAddHP_Attack.GetValue() > 0)
            {
                attacker.mUnit.AddHP(attacker.mAddHP_Attack.GetValue());
            }
            if (this.mAddHP_Hit.GetValue() > 0)
            {
                this.mUnit.AddHP(this.mAddHP_Hit.GetValue());
            }
            // Reflection takes the given percent of the same pre-shield damage from the attacker,
            // with this unit as the source: 20 percent of 150 reflects 30.
            if (this.mIronMaidenPct > 0)
            {
                int reflected = (int)(final_damage * this.mIronMaidenPct / 100.0f);
                attacker.mUnit.ReduceHP(reflected, this.mUnit);
            }
            FormatLog("OnHit: {0} --------> {1}  =  {2}", attacker.mInfo, this.mInfo,final_damage);
            #endregion
            return final_damage;
        }
        private float on_hit_player_vs_player(VirtualUnit attacker, AttackSource source)
        {
            return this.on_hit_unit_vs_unit(attacker, source);
        }
        /// <summary>
        /// Each pair that uses the unit formula scales its result by its own config multiplier;
        /// vehicle against vehicle and boss against boss use the result unscaled.
        /// </summary>
        private float on_hit_player_vs_vehicle(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_PLAYER_HIT_VEHICLE_MULTIPLY;
        }
        /// <summary>
        /// Hits on buildings skip the formula and deal a fixed configured amount, so stats, dodge,
        /// crit and hooks have no effect on them.
        /// </summary>
        private float on_hit_player_vs_building(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = HerosConfig.Instance.BATTLE_PLAYER_HIT_BUILDING_FIXED_DAMAGE;
            return final_damage;
        }
        private float on_hit_player_vs_boss(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_PLAYER_HIT_BOSS_MULTIPLY;
        }
        
        private float on_hit_vehicle_vs_player(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_VEHICLE_HIT_PLAYER_MULTIPLY;
        }
        private float on_hit_vehicle_vs_vehicle(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage;
        }
        private float on_hit_vehicle_vs_building(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = HerosConfig.Instance.BATTLE_VEHICLE_HIT_BUILDING_FIXED_DAMAGE;
            return final_damage;
        }
        private float on_hit_vehicle_vs_boss(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_VEHICLE_HIT_BOSS_MULTIPLY;
        }

        /// <summary>
        /// Building attacks deal a configured percent of the target's own MaxHP: with 5 percent, a
        /// 2000 HP target takes 100, whatever the attacker's stats.
        /// </summary>
        private float on_hit_building_vs_player(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = (this.mUnit.MaxHP * HerosConfig.Instance.BATTLE_BUILDING_HIT_PLAYER_MAX_HP_PCT_DAMAGE) / 100.0f;
            return final_damage;
        }
        private float on_hit_building_vs_vehicle(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = (this.mUnit.MaxHP * HerosConfig.Instance.BATTLE_BUILDING_HIT_VEHICLE_MAX_HP_PCT_DAMAGE) / 100.0f;
            return final_damage;
        }
        private float on_hit_building_vs_boss(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = (this.mUnit.MaxHP * HerosConfig.Instance.BATTLE_BUILDING_HIT_BOSS_MAX_HP_PCT_DAMAGE) / 100.0f;
            return final_damage;
        }

        private float on_hit_boss_vs_player(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_BOSS_HIT_PLAYER_MULTIPLY;
        }
        private float on_hit_boss_vs_vehicle(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_BOSS_HIT_VEHICLE_MULTIPLY;
        }
        private float on_hit_boss_vs_building(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = HerosConfig.Instance.BATTLE_BOSS_HIT_BUILDING_FIXED_DAMAGE;
            return final_damage;
        }
        private float on_hit_boss_vs_boss(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage;
        }

        /// <summary>
        /// Pets use the unit formula with a multiplier per target kind; a pet hitting a building
        /// falls through OnHit and deals 0.
        /// </summary>
        private float on_hit_pet_vs_boss(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_PET_HIT_BOSS_MULTIPLY;
        }
        private float on_hit_pet_vs_player(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_PET_HIT_PLAYER_MULTIPLY;
        }
        private float on_hit_pet_vs_vehicle(VirtualUnit attacker, AttackSource source)
        {
            float final_damage = this.on_hit_unit_vs_unit(attacker, source);
            return final_damage * HerosConfig.Instance.BATTLE_PET_HIT_VEHICLE_MULTIPLY;
        }

        /// <summary>
        /// string.Format runs only while log_enable is true, so turning logging off also skips
        /// building the text.
        /// </summary>
        public static void FormatLog(string txt, params object[] args)
        {
            if (log_enable)
                log.Info(string.Format(txt,args));
        }

        /// <summary>
        /// Order matters: the CSV table may replace mServerData before skills and stats are read
        /// from it, and the HP and move speed overrides must reach mInfo before InitVirtual and
        /// BuffValue read it.
        /// </summary>
        public VirtualUnit(InstanceUnit unit, UnitInfo info, HerosUnitProperties prop)
        {
            FormatLog("----------------------------------------");
            FormatLog("- 初始化单位 : {0} - {1} ", unit.ID, unit.Name);

            mUnit = unit;
            mInfo = info;
            mProp = prop;
            mServerData = prop.ServerData;
            // mSceneData is used on the next lines without a null check, so the unit's parent must
            // be an EditorScene.
            mSceneData = mUnit.Parent as EditorScene;
            var formula = TemplateManager.Formula as HerosFormula;

            // 从文件属性载入数据
            if (HerosFormula.csv.SetUnitProp(info.ID, mSceneData.Data.ID, mSceneData.Data.DefaultUnitLevel, ref mServerData))
            {
                // SetUnitProp fills mServerData by ref, and the result is written back to prop so
                // that later readers of prop.ServerData get the table values.
                prop.ServerData = mServerData;
                FormatLog("初始化战斗属性字段从Csv表 : {0}({1})", info.Name, info.ID);
            }

            // load skill
            if (this.mServerData.CareerSkillInfo != null)
            {
                // Any exception while building skills is logged and leaves mCareerSkill null, so
                // the unit is still created, just without career skills.
                try
                {
                    HerosBattleSkill.HerosInitSkill init_skill_helper = new HerosBattleSkill.HerosInitSkill(this.mServerData.CareerSkillInfo, this);
                    mCareerSkill = init_skill_helper.InitSkills();
                    if(mCareerSkill!=null)
                    {
                        mUnit.InitSkills(this.mCareerSkill.BaseSkill, this.mCareerSkill.Skills.ToArray());
                        FormatLog("初始化职业技能 : {0}", this.mServerData.CareerSkillInfo.CharacterInnate);
                        FormatLog("                 {0} - {1}", this.mCareerSkill.BaseSkill, CommonLang.CUtils.ListToString(this.mCareerSkill.Skills, ", "));
                    }
                }
                catch (Exception e)
                {
                    log.Error(e.Message, e);
                    mCareerSkill = null;
                }
            }

            // HP, potions and move speed from server data apply only when positive; otherwise the
            // template values stay.
            if (this.mServerData.HealthPoint > 0)
            {
                this.mInfo.HealthPoint = this.mServerData.HealthPoint;
                this.mUnit.MaxHP = this.mServerData.HealthPoint;
                FormatLog("初始化血量扩展属性  : {0}", this.mUnit.MaxHP);
            }
            if (this.mServerData.SalveCount > 0)
            {
                // The potions are added to the template's inventory list as a single entry with
                // the given ID and count.
                InventoryItem item = new InventoryItem();
                item.ItemTemplateID = this.mServerData.SalveId;
                item.Count = this.mServerData.SalveCount;
                this.mInfo.InventoryList.Add(item);
                FormatLog("初始化携带血瓶 : ID={0} 数量={1}", this.mServerData.SalveId, this.mServerData.SalveCount);
            }
            if(this.mServerData.MoveSpeed >0)
            {
                this.mInfo.MoveSpeedSEC = this.mServerData.MoveSpeed;
                this.mUnit.SetMoveSpeed(this.mServerData.MoveSpeed);
                FormatLog("初始化速度扩展属性 : {0}", this.mUnit.MoveSpeedSEC);
            }
            InitVirtual();

            // Only player units get quest data; each accepted quest ID becomes a quest in
            // progress, named by the ID as a string.
            if (this.mUnit is InstancePlayer && this.mServerData.AcceptedQuests.Count > 0)
            {
                List<CommonAI.Zone.Helper.QuestData> quests = new List<CommonAI.Zone.Helper.QuestData>();
                foreach (int questID in this.mServerData.AcceptedQuests)
                {
                    CommonAI.Zone.Helper.QuestData data = new CommonAI.Zone.Helper.QuestData(questID.ToString());
                    data.State = CommonAI.Zone.Helper.QuestState.QS_PROGRESS;
                    quests.Add(data);
                }
                (this.mUnit as CommonAI.Zone.Instance.InstancePlayer).InitQuestData(quests);
            }

            // MP starts at 0 for every unit and is gained later through GenManaHit, kills and
            // items.
            mUnit.CurrentMP = 0;
            // The activation handler removes itself after its first call while the rebirth handler
            // stays, so a pet is spawned on first activation and again on each rebirth.
            mUnit.OnActivated += Unit_OnActivated;
            mUnit.OnRebirth += Unit_OnRebirth;
        }
        private void Unit_OnActivated(InstanceUnit unit)
        {
            mUnit.OnActivated -= Unit_OnActivated;
            if (mServerData.PetInfoData != null)
            {
                new SpawnPet(this);
            }
        }
        private void Unit_OnRebirth(InstanceUnit unit)
        {
            if (mServerData.PetInfoData != null)
            {
                new SpawnPet(this);
            }
        }
        /// <summary>
        /// Builds every stat counter from the base data, resets the buff-only values to zero and
        /// clears shields, which fires their break callbacks. mBuffValues is not touched here.
        /// </summary>
        private void InitVirtual()
        {
            this.mUnitLv = this.mUnit.Level;
            this.mAmmorType = mProp.AmmorType;

            this.mHealth = new TriggerProperty(this.mInfo.HealthPoint);
            this.mAttack = new TriggerProperty(this.mServerData.NormalAttack);
            this.mDefense = new TriggerProperty(this.mServerData.NormalDefense);
            this.mBreakDef = new TriggerProperty(this.mServerData.BreakDef);
            this.mCritical = new TriggerProperty(this.mServerData.Critical);
            this.mDuctility = new TriggerProperty(this.mServerData.Ductility);
            this.mHit = new TriggerProperty(this.mServerData.Hit);
            this.mDodge = new TriggerProperty(this.mServerData.Dodge);
            this.mAddDam = new TriggerProperty(this.mServerData.AddDam);
            this.mMinDam = new TriggerProperty(this.mServerData.MinDam);
            this.mIncDamPct = new TriggerProperty(this.mServerData.IncDamPct);
            this.mDecDamPct = new TriggerProperty(this.mServerData.DecDamPct);
            this.mVampirismPct = new TriggerPropertyF(this.mServerData.NormalVampirismPct);
            this.mBreakDefPct = new TriggerProperty(this.mServerData.BreakDefPct);
            this.mCritPct = new TriggerProperty(this.mServerData.CritPct);
            this.mDecritPct = new TriggerProperty(this.mServerData.DecritPct);
            this.mHitPct = new TriggerProperty(this.mServerData.HitPct);
            this.mDodgePct = new TriggerProperty(this.mServerData.DodgePct);
            this.mAddHP_Hit = new TriggerProperty(0);
            this.mAddHP_Attack = new TriggerProperty(0);
            this.mShield_Pct = new TriggerProperty(0);
            this.mDamageAdditionPct = 0f;
            this.mDamageAddPct = 0f;
            this.mPctDamagePct = 0f;
            this.mCriticalHarmAddPct = 0f;
            this.mCriticalHarmConditionAddPct = 0f;
            this.mIgnoreDefensePct = 0f;
            this.mMoveSpeedAddPct = 0f;
            this.mIronMaidenPct = 0f;
            this.mIronMaidenValue = 0f;
            this.mAvoidPct = 0f;
            this.mAvoidValue = 0f;

            ClearShields();
        }
        /// <summary>
        /// Entry point for damage taken: returns the rounded-up damage for the caller to apply,
        /// after the armor switch, shields and MP gain. While mIsInvincible is above zero, it
        /// returns 0 and marks the source as dealing no damage, skipping the formula, hooks and MP.
        /// </summary>
        public int OnHit(VirtualUnit attacker, AttackSource source)
        {
            if (this.mIsInvincible > 0)
            {
                source.OutIsDamage = false;
                return 0;
            }
            System.Random random = this.mUnit.RandomN;
            HerosAttackProperties prop = source.Attack.Properties as HerosAttackProperties;
            HerosAmmorType ammor_type = mAmmorType;
            // Attack type comes from the buff first, then the skill, then the spell, and defaults
            // to Player_Normal for plain attacks; this order is the reverse of the skillId lookup
            // in on_hit_unit_vs_unit.
            HerosAttackType attack_type = HerosAttackType.Player_Normal; 
            // 直接攻击
            if (source.FromBuff != null)
            {
                attack_type = ((HerosBuffProperties)source.FromBuff.Properties).AttackType;
            }
            else if (source.FromSkill != null)
            {
                attack_type = ((HerosSkillProperties)source.FromSkill.Properties).AttackType;
            }
            else if (source.FromSpell != null)
            {
                attack_type = ((HerosSpellProperties)source.FromSpell.Properties).AttackType;
            }

            float final_harm = 0f;
            // Attack or armor types not listed here, and building or pet hits on buildings, leave
            // final_harm at 0.
            switch (attack_type)
            {
                case HerosAttackType.Player_Normal:switch (ammor_type)
                    {
                        case HerosAmmorType.Player_Light:final_harm = on_hit_player_vs_player(attacker, source);break;
                        case HerosAmmorType.Building_Fortification:final_harm = on_hit_player_vs_building(attacker, source);break;
                        case HerosAmmorType.Boss_Holy:  final_harm = on_hit_player_vs_boss(attacker, source);break;
                        case HerosAmmorType.Vehicle_Machine: final_harm = on_hit_player_vs_vehicle(attacker, source);break;
                    } break;
                case HerosAttackType.Vehicle_Chaos:switch (ammor_type)
                    {
                        case HerosAmmorType.Player_Light:final_harm = on_hit_vehicle_vs_player(attacker, source);break;
                        case HerosAmmorType.Building_Fortification:final_harm = on_hit_vehicle_vs_building(attacker, source);break;
                        case HerosAmmorType.Boss_Holy:  final_harm = on_hit_vehicle_vs_boss(attacker, source);break;
                        case HerosAmmorType.Vehicle_Machine: final_harm = on_hit_vehicle_vs_vehicle(attacker, source);break;
                    } break;
                case HerosAttackType.Building_Peculiar:switch (ammor_type)
                    {
                        case HerosAmmorType.Player_Light:final_harm = on_hit_building_vs_player(attacker, source);break;
                        case HerosAmmorType.Building_Fortification:break;
                        case HerosAmmorType.Boss_Holy:  final_harm = on_hit_building_vs_boss(attacker, source);break;
                        case HerosAmmorType.Vehicle_Machine: final_harm = on_hit_building_vs_vehicle(attacker, source);break;
                    } break;
                case HerosAttackType.Boss_Holy:switch (ammor_type)
                    {
                        case HerosAmmorType.Player_Light:final_harm = on_hit_boss_vs_player(attacker, source);break;
                        case HerosAmmorType.Building_Fortification:final_harm = on_hit_boss_vs_building(attacker, source);break;
                        case HerosAmmorType.Boss_Holy:  final_harm = on_hit_boss_vs_boss(attacker, source);break;
                        case HerosAmmorType.Vehicle_Machine: final_harm = on_hit_boss_vs_vehicle(attacker, source);break;
                    } break;
                case HerosAttackType.Pet_Sprite:switch (ammor_type)
                    {
                        case HerosAmmorType.Player_Light:final_harm = on_hit_pet_vs_player(attacker, source);break;
                        case HerosAmmorType.Building_Fortification:break;
                        case HerosAmmorType.Boss_Holy:  final_harm = on_hit_pet_vs_boss(attacker, source);break;
                        case HerosAmmorType.Vehicle_Machine: final_harm = on_hit_pet_vs_vehicle(attacker, source);break;
                    } break;
            }
            // 最低伤害
            if (final_harm > 0 && final_harm < 1f)
            {
                // A positive hit below 1 is raised to 1; zero and negative results pass unchanged.
                final_harm = 1;
            }
            // shieldDamage keeps the value before shields, so the absorb text shows whenever the
            // flat shields or the shield percent took anything off.
            float shieldDamage = final_harm;
            // 防护盾
            DoShield(ref final_harm);
            // The percent cut applies to whatever the flat shields let through: 30 percent turns
            // 100 into 70.
            if (this.mShield_Pct.GetValue() != 0)
            {
                final_harm *= 1.0f - this.mShield_Pct.GetValue() / 100.0f;
            }
            if (final_harm < shieldDamage)
            {
                this.mUnit.queueEvent(new UnitHitTextEvent(this.mUnit.ID, attacker.mUnit.ID, UnitHitTextEvent.HitType.XiShou));
            }
            // 生成mp
            GenManaHit(final_harm);
            // MP is based on the damage after shields, and the returned float is rounded up, so
            // 70.2 returns 71.
            return (int)Math.Ceiling(final_harm);
        }
        /// <summary>
        /// Passes the trigger template to every registered trigger-start hook, newest first,
        /// ignoring their results.
        /// </summary>
        public void OnTriggerStart(InstanceUnit.TriggerState trigger, VirtualUnit target)
        {
            DoTriggerStart(trigger.Data, target);
        }
        /// <summary>
        /// Removing the unit drops every hook list; shields and buff records are left as they are.
        /// </summary>
        public void OnUnitRemoved()
        {
            this.ClearPassives();
        }
        /// <summary>
        /// Only a player killer gains MP, in the amount set on this unit's properties.
        /// </summary>
        public void OnUnitDead(VirtualUnit killer)
        {
            if (killer.mUnit.IsPlayer)
            {
                killer.mUnit.AddMP(this.mProp.ManaDeadDrop);
            }
        }
        public void OnHandleNetMessage(ObjectAction action)
        {
        }
        /// <summary>
        /// Returns 0 until InitVirtual has built the attack counter.
        /// </summary>
        public int GetAttackValue()
        {
            if (this.mAttack != null)
            {
                return this.mAttack.GetValue();
            }
            return 0;
        }
        public void OnGotItem(ItemTemplate item)
        {
        }
        /// <summary>
        /// Each effect applies when its field is non-zero, in the order flat MP, flat HP, MP
        /// percent, HP percent, then up to three buffs. Percents are of the max values and
        /// truncated: 25 percent of MaxHP 1000 adds 250.
        /// </summary>
        public void OnUseItem(ItemTemplate item)
        {
            HerosItemProperties prop = item.Properties as HerosItemProperties;
            if( prop.AddMP!=0)
            {
                this.mUnit.AddMP(prop.AddMP);
                FormatLog("获取道具：增加MP");
            }
            if( prop.AddHP!=0)
            {
                this.mUnit.AddHP(prop.AddHP);
                FormatLog("获取道具：增加HP");

            }
            if(prop.AddMP_Pct!=0)
            {
                this.mUnit.AddMP((int)(prop.AddMP_Pct * this.mUnit.MaxMP/100.0f));
                FormatLog("获取道具：增加MP百分比");

            }
            if(prop.AddHP_Pct!=0)
            {
                this.mUnit.AddHP((int)(prop.AddHP_Pct * this.mUnit.MaxHP / 100.0f));
                FormatLog("获取道具：增加HP百分比");
            }
            if(prop.AddBuffID_0!=0)
            {
                this.mUnit.AddBuff(prop.AddBuffID_0);
                FormatLog("获取道具：增加BUFF ID=" + prop.AddBuffID_0);
            }
            if (prop.AddBuffID_1 != 0)
            {
                this.mUnit.AddBuff(prop.AddBuffID_1);
                FormatLog("获取道具：增加BUFF ID=" + prop.AddBuffID_1);
            }
            if (prop.AddBuffID_2 != 0)
            {
                this.mUnit.AddBuff(prop.AddBuffID_2);
                FormatLog("获取道具：增加BUFF ID=" + prop.AddBuffID_2);
            }
        }

        /// <summary>
        /// Each Regist call appends a hook paired with the skill data handed back to it on every
        /// call. Nothing removes a single hook, only ClearPassives empties the lists, and the same
        /// hook can be added twice.
        /// </summary>
        public void RegistOnHitBefore(IOnHitOther hit, IGameSkillData sk)
        {
            this.mOnHitBefore.Add(new OnHitOtherHandler(hit, sk));
        }
        public void RegistOnHitOther(IOnHitOther hit, IGameSkillData sk)
        {
            this.mOnHitOther.Add(new OnHitOtherHandler(hit, sk));
        }
        public void RegistOnHitDamage(IOnHitDamage hit, IGameSkillData sk)
        {
            this.mOnHitDamage.Add(new OnHitDamageHandler(hit, sk));
        }
        public void RegistOnTriggerStart(IOnTriggerStart tg, IGameSkillData sk)
        {
            this.mOnTriggerStart.Add(new OnTriggerStartHandler(tg, sk));
        }
        public void RegistTestTriggerStart(ITestTriggerStart tg, IGameSkillData sk)
        {
            this.mTestTriggerStart.Add(new TestTriggerStartHandler(tg, sk));
        }
        public void RegistOnBuffStart(IOnBuffStart tg, IGameSkillData sk)
        {
            this.mOnBuffStart.Add(new OnBuffStartHandler(tg, sk));
        }
        public void RegistTestLaunchBuff(ITestLaunchBuff tg, IGameSkillData sk)
        {
            this.mTestLaunchBuff.Add(new TestLaunchBuffHandler(tg, sk));
        }
        public void RegistTestLaunchSkill(ITestLaunchSkill tg, IGameSkillData sk)
        {
            this.mTestLaunchSkill.Add(new TestLaunchSkillHandler(tg, sk));
        }
        public void ClearPassives()
        {
            this.mOnHitOther.Clear();
            this.mOnHitDamage.Clear();
            this.mOnTriggerStart.Clear();
            this.mTestTriggerStart.Clear();
            this.mOnBuffStart.Clear();
            this.mTestLaunchBuff.Clear();
            this.mTestLaunchSkill.Clear();
            this.mOnHitBefore.Clear();
        }

        /// <summary>
        /// Runs only while the target unit is active, from the end of the list so the newest hook
        /// runs first.
        /// </summary>
        private void DoHitBefore(float damage, VirtualUnit target, AttackSource source, bool isCritical)
        {
            if (target.mUnit.IsActive)
            {
                for (int i = mOnHitBefore.Count - 1; i >= 0; i--)
                {
                    OnHitOtherHandler d = mOnHitBefore[i];
                    d.m_hit.Invoke(damage, target, this, source, d.m_skill, isCritical);
                }
            }
        }
        /// <summary>
        /// Each hook gets the damage returned by the one before it, and the last value is the
        /// result; if the target is inactive, the damage passes through unchanged.
        /// </summary>
        private float DoHitOther(float damage, VirtualUnit target, AttackSource source, bool isCritical)
        {
            if (target.mUnit.IsActive)
            {
                for (int i = mOnHitOther.Count - 1; i >= 0; i--)
                {
                    OnHitOtherHandler d = mOnHitOther[i];
                    damage = d.m_hit.Invoke(damage, target, this, source, d.m_skill, isCritical);
                }
            }
            return damage;
        }
        /// <summary>
        /// The same chain for damage taken, gated on the attacker being active rather than on this
        /// unit.
        /// </summary>
        private float DoHitDamage(float damage, VirtualUnit attacker, AttackSource source)
        {
            if (attacker.mUnit.IsActive)
            {
                for (int i = mOnHitDamage.Count - 1; i >= 0; i--)
                {
                    OnHitDamageHandler d = mOnHitDamage[i];
                    damage = d.m_hit.Invoke(damage, this, attacker, source, d.m_skill);
                }
            }
            return damage;
        }
        private void DoTriggerStart(UnitTriggerTemplate trigger, VirtualUnit target)
        {
            int i = mOnTriggerStart.Count - 1;
            while (i >= 0)
            {
                OnTriggerStartHandler d = mOnTriggerStart[i];
                d.m_tg.Invoke(this, target, trigger, d.m_skill);
                --i;
            }
        }
        /// <summary>
        /// Returns false at the first hook that rejects, so older hooks are not asked; with no
        /// hooks it returns true.
        /// </summary>
        private bool DoTestTriggerStart(UnitTriggerTemplate trigger, UnitTriggers.BaseTriggerEvent evt, AttackSource source)
        {
            int i = mTestTriggerStart.Count - 1;
            while (i >= 0)
            {
                TestTriggerStartHandler d = mTestTriggerStart[i];
                if (false == d.m_tg.Invoke(this, trigger, evt, source, d.m_skill))
                {
                    return false;
                }
                --i;
            }
            return true;
        }
        /// <summary>
        /// Always returns true; these hooks are only notified.
        /// </summary>
        private bool DoOnBuffStart(InstanceUnit.BuffState buff)
        {
            int i = mOnBuffStart.Count - 1;
            while (i >= 0)
            {
                OnBuffStartHandler d = mOnBuffStart[i];
                d.m_tg.Invoke(this, buff, d.m_skill);
                --i;
            }
            return true;
        }
        /// <summary>
        /// Runs on the unit receiving the buff, with sender being the unit trying to apply it; any
        /// rejecting hook stops the check.
        /// </summary>
        private bool DoTestLaunchBuff(BuffTemplate buff, VirtualUnit sender)
        {
            int i = mTestLaunchBuff.Count - 1;
            while (i >= 0)
            {
                TestLaunchBuffHandler d = mTestLaunchBuff[i];
                if (false == d.m_tg.Invoke(this, buff, sender, d.m_skill))
                {
                    return false;
                }
                --i;
            }
            return true;
        }

        /// <summary>
        /// The same veto pattern for skills launched by this unit; an empty list lets every skill
        /// through.
        /// </summary>
        private bool DoTestLaunchSkill(InstanceUnit.SkillState skill)
        {
            int i = mTestLaunchSkill.Count - 1;
            while (i >= 0)
            {
                TestLaunchSkillHandler d = mTestLaunchSkill[i];
                if (false == d.m_tg.Invoke(this, skill, d.m_skill))
                {
                    return false;
                }
                --i;
            }
            return true;
        }

        /// <summary>
        /// A shield that absorbs up to value damage in total; the float and int ShieldObject
        /// constructors choose the kind.
        /// </summary>
        public void AddShieldByDamage(float value, object sender = null, OnShieldBreak callback = null)
        {
            this.mShields.Add(new ShieldObject(value, sender, callback));
        }
        /// <summary>
        /// A shield that absorbs whole hits of any size, count times.
        /// </summary>
        public void AddShieldByHitCount(int count, object sender = null, OnShieldBreak callback = null)
        {
            this.mShields.Add(new ShieldObject(count, sender, callback));
        }
        /// <summary>
        /// Fires the break callback of each shield from that sender and removes it, comparing
        /// senders by reference. If a callback leaves the list empty, the loop stops.
        /// </summary>
        public void ClearShieldBySender(object sender)
        {
            for (int i = this.mShields.Count - 1; i >= 0; i--)
            {
                var sd = this.mShields[i];
                if (sd.sender == sender)
                {
                    sd.Clear();
                    if (this.mShields.Count == 0)
                    {
                        return;
                    }
                    this.mShields.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Fires every break callback newest first, then empties the list; it stops early if a
        /// callback has already emptied it.
        /// </summary>
        public void ClearShields()
        {
            for (int i = this.mShields.Count - 1; i >= 0; i--)
            {
                var sd = this.mShields[i];
                sd.Clear();
                if (this.mShields.Count == 0)
                {
                    return;
                }
            }
            mShields.Clear();
        }

        /// <summary>
        /// Shields are tried newest first, and each works on what the newer ones let through: a 100
        /// point shield hit for 150 breaks and passes 50 to the next older one. Every shield is
        /// tested even after damage reaches 0, so a hit-count shield below others still loses a
        /// count. Broken shields are collected and removed after the loop so the indexes stay
        /// valid.
        /// </summary>
        private void DoShield(ref float damage)
        {
            List<ShieldObject> willbreaks = null;
            for (int i = this.mShields.Count-1; i >= 0; i--)
            {
                var sd = this.mShields[i];
                if (sd.TestDamage(ref damage))
                {
                    if (this.mShields.Count == 0)
                    {
                        return;
                    }
                    if (willbreaks == null)
                    {
                        willbreaks = new List<ShieldObject>();
                    }
                    willbreaks.Add(sd);
                }
            }
            if (willbreaks != null)
            {
                foreach (var br in willbreaks)
                {
                    this.mShields.Remove(br);
                }
            }
        }

        /// <summary>
        /// Reinstalls the career skills on the unit and returns false; returns true only when there
        /// are no career skills to restore.
        /// </summary>
        public bool TryResetSkill()
        {
            if (mCareerSkill != null)
            {
                this.mUnit.InitSkills(this.mCareerSkill.BaseSkill, this.mCareerSkill.Skills.ToArray());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs the veto hooks first; if the skill passes and its properties set CleanBuff, every
        /// buff on the unit is cleared with the reason "code".
        /// </summary>
        public bool TryLaunchSkill(InstanceUnit.SkillState skill)
        {
            if (DoTestLaunchSkill(skill))
            {
                HerosSkillProperties props = skill.Data.Properties as HerosSkillProperties;
                
                if (props.CleanBuff)
                {
                    this.mUnit.clearBuffs("code");
                }
                return true;
            }
            return false;
        }
        public bool TryLaunchTrigger(UnitTriggerTemplate trigger, UnitTriggers.BaseTriggerEvent evt, AttackSource source)
        {
            if (!DoTestTriggerStart(trigger, evt, source))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Never blocks; it only swaps the spell for a registered replacement with the same ID.
        /// </summary>
        public bool TryLaunchSpell(ref SpellTemplate spell)
        {
            SpellTemplate resultSpell;
            if (this.mTrySendSpell.TryGetValue(spell.ID, out resultSpell))
            {
                spell = resultSpell;
            }
            return true;
        }
        /// <summary>
        /// The target's buff hooks are asked first, with this unit as sender; only if they accept
        /// is the buff swapped for this unit's registered replacement.
        /// </summary>
        public bool TrySendBuff(ref BuffTemplate buff, VirtualUnit target)
        {
            if (!target.DoTestLaunchBuff(buff, this))
            {
                return false;
            }
            BuffTemplate resultBuff;
            if (mTrySendBuff.TryGetValue(buff.ID, out resultBuff))
            {
                buff = resultBuff;
            }
            return true;
        }
        /// <summary>
        /// Keyed by the template's own ID, so TrySendBuff swaps a buff only for a registered
        /// template that has the same ID.
        /// </summary>
        public void RegistSendBuff(BuffTemplate buff)
        {
            this.mTrySendBuff.Put(buff.ID, buff);
        }
        public void RegistSendSpell(SpellTemplate spell)
        {
            this.mTrySendSpell.Put(spell.ID, spell);
        }
        public BuffTemplate GetSendBuff(int templateID)
        {
            return this.mTrySendBuff.Get(templateID);
        }
        public SpellTemplate GetSendSpell(int templateID)
        {
            return this.mTrySendSpell.Get(templateID);
        }
        public ICollection<BuffTemplate> SendBuffs
        {
            get
            {
                return mTrySendBuff.Values;
            }
        }
        public ICollection<SpellTemplate> SendSpells
        {
            get
            {
                return mTrySendSpell.Values;
            }
        }
        /// <summary>
        /// Hooks are told first, then the buff's stats are applied once per template ID; if the ID
        /// is already recorded, the call only notifies hooks. level is OverlayLevel + 1, so overlay
        /// 0 applies the amounts once and overlay 2 applies them three times.
        /// </summary>
        public void OnBuffBegin(InstanceUnit.BuffState state)
        {
            this.DoOnBuffStart(state);
            BuffTemplate template = state.Data;
            HerosBuffProperties prop = template.Properties as HerosBuffProperties;
            int level = state.OverlayLevel + 1;
            if (this.mBuffValues.ContainsKey(template.ID) == false && level > 0)
            {
                BuffValue value = new BuffValue(prop, this);
                value.Level = level;
                
                // MaxHP is reset from the health counter right after it changes, so max HP follows
                // health buffs.
                this.mHealth.AddValue(value.HealthPoint * level);
                this.mUnit.MaxHP = this.mHealth.GetValue();

                this.mAttack.AddValue(value.NormalAttack * level);
                this.mDefense.AddValue(value.NormalDefense * level);
                this.mBreakDef.AddValue(value.BreakDef * level);
                this.mCritical.AddValue(value.Critical * level);
                this.mDuctility.AddValue(value.Ductility * level);
                this.mHit.AddValue(value.Hit * level);
                this.mDodge.AddValue(value.Dodge * level);
                this.mAddDam.AddValue(value.AddDam * level);
                this.mMinDam.AddValue(value.MinDam * level);
                this.mIncDamPct.AddValue(value.IncDamPct * level);
                this.mDecDamPct.AddValue(value.DecDamPct * level);
                this.mVampirismPct.AddValue(value.NormalVampirismPct * level);
                this.mBreakDefPct.AddValue(value.BreakDefPct * level);
                this.mCritPct.AddValue(value.CritPct * level);
                this.mDecritPct.AddValue(value.DecritPct * level);
                this.mHitPct.AddValue(value.HitPct * level);
                this.mDodgePct.AddValue(value.DodgePct * level);
                this.mAddHP_Attack.AddValue(prop.AddHP_Attack * level);
                this.mAddHP_Hit.AddValue(prop.AddHP_Hit * level);
                this.mShield_Pct.AddValue(prop.DamageShield_Pct * level);
                // Speed is stored as a percent of the template speed: base 5, buff speed 1 and
                // level 2 add 100*1/5*2 = 40 percent to the running total.
                if (value.MoveSpeed != 0 && this.mInfo.MoveSpeedSEC > 0)
                {
                    this.mMoveSpeedAddPct += 100.0f * value.MoveSpeed / this.mInfo.MoveSpeedSEC * level;
                    this.mUnit.AddMoveSpeedPct(this.mMoveSpeedAddPct);
                }
                if (prop.IronMaidenNormal != 0.0f)
                {
                    this.mIronMaidenPct += prop.IronMaidenNormal * level;
                }
                if (prop.IsStoic)
                {
                    this.mUnit.SetNoneBlockTimeMS(template.LifeTimeMS);
                }
                // A hit-count shield wins over a damage shield when both are set; when either kind
                // breaks, its callback removes this buff by template ID.
                if (prop.DamageShield_HitCount > 0)
                {
                    this.AddShieldByHitCount(prop.DamageShield_HitCount * level, template, (sender) =>
                        {
                            BuffTemplate _template = sender as BuffTemplate;
                            this.mUnit.removeBuff(_template.ID, "code");
                        });
                }
                else if (prop.DamageShield > 0)
                {
                    this.AddShieldByDamage(prop.DamageShield * level, template, (sender) =>
                    {
                        BuffTemplate _template = sender as BuffTemplate;
                        this.mUnit.removeBuff(_template.ID, "code");
                    });
                }
                if (prop.IsInvincible)
                {
                    this.mIsInvincible++;
                }
                if (prop.IsChangeAmmor)
                {
                    this.mAmmorType = prop.ChangeAmmorType;
                }
                // Recording the value marks the template as applied and keeps the exact amounts
                // for OnBuffEnd.
                this.mBuffValues.Add(template.ID, value);
            }
        }
        public void OnBuffUpdate(InstanceUnit.BuffState buff, int time)
        {
        }
        /// <summary>
        /// Does nothing when the template was never recorded, so ending a buff twice, or one whose
        /// start applied nothing, changes no stats.
        /// </summary>
        public void OnBuffEnd(InstanceUnit.BuffState state)
        {
            BuffTemplate template = state.Data;
            HerosBuffProperties prop = template.Properties as HerosBuffProperties;
            // The level recorded at the start is used at the end, so the amount removed matches
            // the amount that was added.
            int level = state.OverlayLevel + 1;

            BuffValue value = this.mBuffValues.RemoveByKey(template.ID);
            if (value != null)
            {
                level = value.Level;
                this.mHealth.AddValue(-value.HealthPoint * level);
                this.mUnit.MaxHP = this.mHealth.GetValue();

                this.mAttack.AddValue(-value.NormalAttack * level);
                this.mDefense.AddValue(-value.NormalDefense * level);
                this.mBreakDef.AddValue(-value.BreakDef * level);
                this.mCritical.AddValue(-value.Critical * level);
                this.mDuctility.AddValue(-value.Ductility * level);
                this.mHit.AddValue(-value.Hit * level);
                this.mDodge.AddValue(-value.Dodge * level);
                this.mAddDam.AddValue(-value.AddDam * level);
                this.mMinDam.AddValue(-value.MinDam * level);
                this.mIncDamPct.AddValue(-value.IncDamPct * level);
                this.mDecDamPct.AddValue(-value.DecDamPct * level);
                this.mVampirismPct.AddValue(-value.NormalVampirismPct * level);
                this.mBreakDefPct.AddValue(-value.BreakDefPct * level);
                this.mCritPct.AddValue(-value.CritPct * level);
                this.mDecritPct.AddValue(-value.DecritPct * level);
                this.mHitPct.AddValue(-value.HitPct * level);
                this.mDodgePct.AddValue(-value.DodgePct * level);
                this.mAddHP_Attack.AddValue(-prop.AddHP_Attack * level);
                this.mAddHP_Hit.AddValue(-prop.AddHP_Hit * level);
                this.mShield_Pct.AddValue(-prop.DamageShield_Pct * level);
                if (value.MoveSpeed != 0 && this.mInfo.MoveSpeedSEC > 0)
                {
                    this.mMoveSpeedAddPct -= 100.0f * value.MoveSpeed / this.mInfo.MoveSpeedSEC * level;
                    this.mUnit.AddMoveSpeedPct(this.mMoveSpeedAddPct);
                }
                // Both shield kinds are cleared by sender, and a second call finds nothing left.
                // Clearing fires the break callback, which asks the unit to remove this same buff.
                if (prop.DamageShield != 0)
                {
                    ClearShieldBySender(template);
                }
                if (prop.DamageShield_HitCount != 0)
                {
                    ClearShieldBySender(template);
                }
                if (prop.IronMaidenNormal != 0.0f)
                {
                    this.mIronMaidenPct -= prop.IronMaidenNormal * level;
                }
                if (prop.IsInvincible)
                {
                    this.mIsInvincible--;
                }
                // Armor goes back to mProp.AmmorType whatever other buffs are still active.
                if (prop.IsChangeAmmor)
                {
                    this.mAmmorType = this.mProp.AmmorType;
                }
            }
        }

        public void OnTriggerSkillStart(System.Random random, bool isAttacker, VirtualUnit other)
        {
        }

        public void OnTriggerSkillUpdate(int time)
        {
            this.DoHPRecovery(time);
        }
        
        /// <summary>
        /// Only a guard with no traced target regains HP, and a HealthRecoveryPct of 0 or less
        /// turns recovery off.
        /// </summary>
        public void DoHPRecovery(int time)
        {
            if(this.mUnit!=null && this.mUnit is InstanceGuard && (this.mUnit as InstanceGuard).TracingTarget==null)
            {
                if (this.mProp != null && this.mProp.HealthRecoveryPct > 0)
                {
                    // Guards with no target regain HealthRecoveryPct per whole second. Update
                    // time is accumulated so short updates add up to whole seconds.
                    this.mHPRecoveryTime += time;
                    // Example: updates of 600 and 700 ms add up to 1300, so one second of recovery
                    // applies and 300 carries over.
                    int seconds = this.mHPRecoveryTime / 1000;
                    this.mHPRecoveryTime -= seconds * 1000;
                    if (seconds > 0)
                    {
                        this.mUnit.AddHP_Pct(seconds*this.mProp.HealthRecoveryPct, this.mUnit);
                    }
                }
            }
        }
        
        /// <summary>
        /// Per-level amounts for one buff, each a flat value plus a percent of the unit's base
        /// stat, computed once when the buff starts.
        /// </summary>
        private class BuffValue
        {
            public readonly HerosBuffProperties buff_prop;

            public int HealthPoint;
            public int NormalAttack;
            public int NormalDefense;
            public int BreakDef;
            public int Critical;
            public int Ductility;
            public int AddDam;
            public int MinDam;
            public int Hit;
            public int Dodge;
            public int NormalVampirismPct;
            public int IncDamPct;
            public int DecDamPct;
            public int BreakDefPct;
            public int CritPct;
            public int DecritPct;
            public int HitPct;
            public int DodgePct;
            public float MoveSpeed;
            public int Level;

            public BuffValue(HerosBuffProperties buff_prop, VirtualUnit unit)
            {
                this.buff_prop = buff_prop;
                var minfo = unit.mUnit;
                var info = unit.mInfo;
                var serverData = unit.mServerData;

                // The HP and move speed percents use the template values in mInfo and the rest use
                // server data; none use the current buffed counters, so stacked buffs do not
                // compound.
                this.HealthPoint = TryGetAddPct(info.HealthPoint, buff_prop.HealthPoint_Pct, buff_prop.HealthPoint);
                this.NormalAttack = TryGetAddPct(serverData.NormalAttack, buff_prop.NormalAttack_Pct, buff_prop.NormalAttack);
                this.NormalDefense = TryGetAddPct(serverData.NormalDefense, buff_prop.NormalDefense_Pct, buff_prop.NormalDefense);
                this.BreakDef = TryGetAddPct(serverData.BreakDef, buff_prop.BreakDef_Pct, buff_prop.BreakDef);
                this.Critical = TryGetAddPct(serverData.Critical, buff_prop.Critical_Pct, buff_prop.Critical);
                this.Ductility = TryGetAddPct(serverData.Ductility, buff_prop.Ductility_Pct, buff_prop.Ductility);
                this.AddDam = TryGetAddPct(serverData.AddDam, buff_prop.AddDam_Pct, buff_prop.AddDam);
                this.MinDam = TryGetAddPct(serverData.MinDam, buff_prop.MinDam_Pct, buff_prop.MinDam);
                this.Hit = TryGetAddPct(serverData.Hit, buff_prop.Hit_Pct, buff_prop.Hit);
                this.Dodge = TryGetAddPct(serverData.Dodge, buff_prop.Dodge_Pct, buff_prop.Dodge);
                this.NormalVampirismPct = TryGetAddPct(serverData.NormalVampirismPct, buff_prop.NormalVampirismPct_Pct, buff_prop.NormalVampirismPct);
                this.IncDamPct = TryGetAddPct(serverData.IncDamPct, buff_prop.IncDamPct_Pct, buff_prop.IncDamPct);
                this.DecDamPct = TryGetAddPct(serverData.DecDamPct, buff_prop.DecDamPct_Pct, buff_prop.DecDamPct);
                this.BreakDefPct = TryGetAddPct(serverData.BreakDefPct, buff_prop.BreakDefPct_Pct, buff_prop.BreakDefPct);
                this.CritPct = TryGetAddPct(serverData.CritPct, buff_prop.CritPct_Pct, buff_prop.CritPct);
                this.DecritPct = TryGetAddPct(serverData.DecritPct, buff_prop.DecritPct_Pct, buff_prop.DecritPct);
                this.HitPct = TryGetAddPct(serverData.HitPct, buff_prop.HitPct_Pct, buff_prop.HitPct);
                this.DodgePct = TryGetAddPct(serverData.DodgePct, buff_prop.DodgePct_Pct, buff_prop.DodgePct);
                this.MoveSpeed = TryGetAddPctF(info.MoveSpeedSEC, buff_prop.MoveSpeed_Pct, buff_prop.MoveSpeed);
            }
            /// <summary>
            /// Example: base 1000, pct 10 and flat 50 give 50 + round(100) = 150. A pct of zero
            /// skips the base entirely.
            /// </summary>
            private static int TryGetAddPct(int max, float pct, int add_value)
            {
                int result = add_value;
                if (pct != 0)
                {
                    result += (int)Math.Round(max * (pct / 100.0f));
                }
                return result;
            }
            /// <summary>
            /// No rounding: base speed 5 with 20 percent and flat 0 gives 1.0.
            /// </summary>
            private static float TryGetAddPctF(float max, float pct, float add_value)
            {
                float result = add_value;
                if (pct != 0)
                {
                    result += max * (pct / 100.0f);
                }
                return result;
            }
        }

        /// <summary>
        /// An integer stat computed as base times (100 + percent)/100 plus a flat sum, truncated to
        /// int on read. The constructor adds mMask and GetValue subtracts it, so reads work from
        /// the constructor's value. Example: base 200, percent 50 and flat 30 give 330.
        /// </summary>
        private class TriggerProperty
        {
            private int mOriginalValue;
            private float mAddPct;
            private int mAddValue;
            private const int mMask = 16016407;
            public TriggerProperty(int original)
            {
                this.mOriginalValue = original + mMask;
            }
            public void AddPct(float pct)
            {
                this.mAddPct += pct;
            }
            /// <summary>
            /// Fractions are dropped on each call: adding 2.7 adds 2.
            /// </summary>
            public void AddValue(float value)
            {
                this.mAddValue += (int)value;
            }
            public int GetValue()
            {
                return (int)((this.mOriginalValue - mMask) * (100.0f + this.mAddPct) / 100.0f + this.mAddValue);
            }
        }

        /// <summary>
        /// Float counterpart of TriggerProperty, with the same base, percent and flat parts and the
        /// same add and subtract of mMask.
        /// </summary>
        private class TriggerPropertyF
        {
            private float mOriginalValue;
            private float mAddPct;
            private float mAddValue;
            private const float mMask = 49.94f;
            public TriggerPropertyF(float original)
            {
                this.mOriginalValue = original + mMask;
            }
            public void AddPct(float pct)
            {
                this.mAddPct += pct;
            }
            public void AddValue(float value)
            {
                this.mAddValue += (int)value;
            }
            public float GetValue()
            {
                return (float)((this.mOriginalValue - mMask) * (100.0f + this.mAddPct) / 100.0f + this.mAddValue);
            }
        }

        

        /// <summary>
        /// One shield: by_count chooses between a hit counter and a damage pool. The break callback
        /// runs once, on breaking or on Clear, and is then dropped.
        /// </summary>
        private class ShieldObject
        {
            internal readonly object sender;
            internal readonly bool by_count;
            private float damage_value;
            private int damage_count;
            private OnShieldBreak OnBreak;
            public ShieldObject(float value, object sender, OnShieldBreak callback)
            {
                by_count = false;
                this.damage_value = value;
                this.sender = sender;
                this.OnBreak = callback;
            }
            public ShieldObject(int count, object sender, OnShieldBreak callback)
            {
                by_count = true;
                this.damage_count = count;
                this.sender = sender;
                this.OnBreak = callback;
            }
            public void Clear()
            {
                if (this.OnBreak != null)
                {
                    this.OnBreak(this.sender);
                    this.OnBreak = null;
                }
            }
            /// <summary>
            /// Returns true when the shield is used up. A count shield zeroes every hit and breaks
            /// when the count reaches 0, so a count of 3 absorbs 3 hits. A pool shield absorbs
            /// fully while any pool remains; pool 100 hit for 150 passes 50 on, and a hit equal to
            /// the pool breaks it with 0 passing on.
            /// </summary>
            public bool TestDamage(ref float damage)
            {
                if (by_count)
                {
                    --this.damage_count;
                    damage = 0f;
                    if (this.damage_count <= 0)
                    {
                        if (this.OnBreak != null)
                        {
                            this.OnBreak(this.sender);
                            this.OnBreak = null;
                        }
                        return true;
                    }
                    return false;
                }
                else
                {
                    this.damage_value -= damage;
                    if (this.damage_value > 0f)
                    {
                        damage = 0f;
                        return false;
                    }
                    damage = -this.damage_value;
                    if (this.OnBreak != null)
                    {
                        this.OnBreak(this.sender);
                        this.OnBreak = null;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Pairs a hook with the skill data it was registered with, so the hook gets its own data
        /// back on each call.
        /// </summary>
        private class OnHitOtherHandler
        {
            public readonly IOnHitOther m_hit;
            public readonly IGameSkillData m_skill;
            public OnHitOtherHandler(IOnHitOther hit, IGameSkillData skill)
            {
                this.m_hit = hit;
                this.m_skill = skill;
            }
        }
        private class OnHitDamageHandler
        {
            public readonly IOnHitDamage m_hit;
            public readonly IGameSkillData m_skill;
            public OnHitDamageHandler(IOnHitDamage hit, IGameSkillData skill)
            {
                this.m_hit = hit;
                this.m_skill = skill;
            }
        }
        private class OnTriggerStartHandler
        {
            public readonly IOnTriggerStart m_tg;
            public readonly IGameSkillData m_skill;
            public OnTriggerStartHandler(IOnTriggerStart tg, IGameSkillData skill)
            {
                this.m_tg = tg;
                this.m_skill = skill;
            }
        }
        private class TestTriggerStartHandler
        {
            public readonly ITestTriggerStart m_tg;
            public readonly IGameSkillData m_skill;
            public TestTriggerStartHandler(ITestTriggerStart tg, IGameSkillData skill)
            {
                this.m_tg = tg;
                this.m_skill = skill;
            }
        }
        private class OnBuffStartHandler
        {
            public readonly IOnBuffStart m_tg;
            public readonly IGameSkillData m_skill;
            public OnBuffStartHandler(IOnBuffStart tg, IGameSkillData skill)
            {
                this.m_tg = tg;
                this.m_skill = skill;
            }
        }
        private class TestLaunchBuffHandler
        {
            public readonly ITestLaunchBuff m_tg;
            public readonly IGameSkillData m_skill;
            public TestLaunchBuffHandler(ITestLaunchBuff tg, IGameSkillData skill)
            {
                this.m_tg = tg;
                this.m_skill = skill;
            }
        }
        private class TestLaunchSkillHandler
        {
            public readonly ITestLaunchSkill m_tg;
            public readonly IGameSkillData m_skill;
            public TestLaunchSkillHandler(ITestLaunchSkill tg, IGameSkillData skill)
            {
                this.m_tg = tg;
                this.m_skill = skill;
            }
        }

        /// <summary>
        /// Builds and places the master's pet from the pet template named in the master's server
        /// data. All the work happens in the constructor, and callers do not keep the object.
        /// </summary>
        public class SpawnPet
        {
            public SpawnPet(VirtualUnit master )
            {
                // If the template ID is unknown, nothing is spawned.
                var pet_info = master.mUnit.Templates.getUnit(master.mServerData.PetInfoData.PetTemplateID);
                if (pet_info != null)
                {
                    // The pet is built from the object returned by Clone, and the master's panel
                    // stats are copied into its server data before the unit is added.
                    pet_info = pet_info.Clone() as UnitInfo;
                    var pet_server_data = (pet_info.Properties as HerosUnitProperties).ServerData;

                    // 把主从的属性copy给宠物
                    master.mProp.ServerData.CopyToPanelData(pet_server_data);

                    float x, y;
                    // The spawn point is random, inside a circle around the master whose radius is
                    // the master's block size plus the pet's body size.
                    CMath.RandomPosInCycle(master.mUnit.RandomN, master.mUnit.X, master.mUnit.Y, master.mUnit.BodyBlockSize + pet_info.BodySize, out x, out y);

                    // 生成宠物对像
                    var pet_unit = master.mUnit.Parent.AddUnit(pet_info, master.mUnit.Name + "_pet_" + pet_info.Name, master.mUnit.Force,
                        master.mServerData.PetInfoData.PetLevel,
                        x, y,
                        master.mUnit.Direction, null) as InstancePet;

                    // 加载宠物数据
                    if (pet_unit != null)
                    {
                        pet_unit.Master = master.mUnit;

                        // 网络同步发送数据
                        HerosPetData pet_data = new HerosPetData();
                        pet_data.PetLevel = master.mServerData.PetInfoData.PetLevel;
                        pet_data.MasterObjectID = master.mUnit.ID;

                        // 生成战斗单位需要的数据
                        CommonAI.ZoneClient.SyncUnitInfo sync_info = pet_unit.GenSyncInfo();
                        pet_unit.SetGameServerPlayerInfo(new CommonAI.ZoneServer.CreateUnitInfoR2B());
                        pet_unit.GameServerPlayerInfo.UnitTemplateID = pet_info.ID;
                        // The pet's creation info carries its template ID and a HerosPetData with
                        // the pet level and the master's object ID.
                        pet_unit.GameServerPlayerInfo.UnitPropData = pet_data;

                        // Pet skills are set up in Pet_OnActivated, which runs on the pet's first
                        // activation and then unsubscribes.
                        pet_unit.OnActivated += Pet_OnActivated;

                        VirtualUnit.FormatLog("初始化携带宠物 : {0}", pet_info.Name);
                    }
                }
            }
            /// <summary>
            /// Static, so it needs no SpawnPet instance. It finds the master and pet VirtualUnit
            /// through each unit's HerosUnitProperties.Virtual and builds the pet's skills from the
            /// master's pet info, with no base skill.
            /// </summary>
            private static void Pet_OnActivated(InstanceUnit unit)
            {
                unit.OnActivated -= Pet_OnActivated;

                InstancePet pet = unit as InstancePet;
                VirtualUnit master = (pet.Master.Info.Properties as HerosUnitProperties).Virtual;
                VirtualUnit mine = (pet.Info.Properties as HerosUnitProperties).Virtual;
                HerosUnitData.PetInfo pInfo = master.mServerData.PetInfoData;
                if (pInfo != null)
                {
                    var init = new HerosBattleSkill.HerosInitPetSkill(pInfo, master, mine);
                    mine.mCareerSkill = init.InitSkills();
                    if (mine.mCareerSkill != null)
                    {
                        pet.InitSkills(null, mine.mCareerSkill.Skills.ToArray());
                        FormatLog("初始化宠物技能: {0} ", CommonLang.CUtils.ListToString(mine.mCareerSkill.Skills, ", "));
                    }
                }
            }
        }
    }
}
