/*
 * Builds the normal-attack skill template for one unit and wires in that unit's passive skills for
 * its career innate. Init fetches the template for SK_MSS_普攻_, and info.CharacterInnate picks one
 * of three branch methods that each check four passive categories. For each passive with a Level
 * above 0, the parameters come from HerosFormula.csv at index Level - 1 of skillEffect and must
 * have the expected count. The passive then registers buffs and hit or launch callbacks on the
 * VirtualUnit, edits buff properties, or rewrites attack frames, range and spell lifetimes. The
 * callbacks capture the parameter list, so the values read here stay in effect for the unit.
 */
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonLang.Log;
using CommonLang;

using CommonAI.ZoneClient;
using HerosCommon.Plugins.Skills;
using CommonAI.Zone.Instance.Formula;
using HerosCommon.Plugins.CsvInit;

namespace HerosCommon.Plugins.Skills
{
    [SkillType("魔射手普通攻击和被动", "职业技能")]
    public class Skill_MSS_NormalAttack : UnitSkill
    {
        /// <summary>
        /// Returned by SkillCatgory. It differs from SK_MSS_普攻_, which is both the template id and
        /// the id matched against attack sources.
        /// </summary>
        public static int CT_MSS_普攻_ = 3000;
        public static int SK_MSS_普攻_ = 302030000;

		//被动技能1：鹰眼之力
		public static int CT_MSS_DL_被_鹰眼之力_ = 30203014;
        /// <summary>
        /// The 鹰眼之力 callback compares sk.SkillID with this BF_ value instead of the CT_ value, so
        /// the two must stay equal.
        /// </summary>
        public static int BF_MSS_DL_被_鹰眼之力_ = 30203014;
        //被动技能2：狂热
        public static int CT_MSS_DL_被_狂热_ = 30203015;
        //被动技能3：死亡箭矢
        public static int CT_MSS_DL_被_死亡箭矢_ = 30203016;
		//被动技能4：眩光
		public static int CT_MSS_DL_被_眩光_ = 30203017;
        public static int BF_MSS_DL_被_眩光_ = 30203017;

		//被动技能1：蚀裂
		public static int CT_MSS_MY_被_蚀裂_ = 30203010;
        public static int BF_MSS_MY_被_蚀裂_ = 30203010;
        //被动技能2：侵袭
        public static int CT_MSS_MY_被_侵袭_ = 30203011;
        //被动技能3：星速
        public static int CT_MSS_MY_被_星速_ = 30203012;
        public static int BF_MSS_MY_被_星速_ = 30203012;
        //被动技能4：飞羽
        public static int CT_MSS_MY_被_飞羽_ = 30203013;
        /// <summary>
        /// Spell template ids whose LifeTimeMS the 飞羽 passive overwrites; an id with no template is
        /// skipped.
        /// </summary>
        public static int[] SP_MSS_MY_被_飞羽_ = new int[] { 302030001, 302030003 };

		//被动技能1：缓速
		public static int CT_MSS_SY_被_缓速_ = 30203018;
        public static int BF_MSS_SY_被_缓速_ = 30203018;
        //被动技能2：白雪之吻
        public static int CT_MSS_SY_被_白雪之吻_ = 30203019;
        //被动技能3：霜冻
        public static int CT_MSS_SY_被_霜冻_ = 30203020;
        public static int BF_MSS_SY_被_霜冻_ = 30203020;
        //被动技能4：寒冰之刺
        public static int CT_MSS_SY_被_寒冰之刺_ = 30203021;

        public override int SkillCatgory
        {
            get
            {
                return CT_MSS_普攻_;
            }
        }

        /// <summary>
        /// Innates other than the three cases fall through the switch and get the template back
        /// with no passives applied.
        /// </summary>
        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            SkillTemplate tp = HerosBattleSkill.GetSkillTemplate(SK_MSS_普攻_);
            switch (info.CharacterInnate)
            {
                case CareerInnate.CAREER_INNATE_MSS_DL:
                    InitDL(info, unit, tp);
                    break;
                case CareerInnate.CAREER_INNATE_MSS_MY:
                    InitMY(info, unit, tp);
                    break;
                case CareerInnate.CAREER_INNATE_MSS_SY:
                    InitSY(info, unit, tp);
                    break;
            }
            return tp;
        }

        /// <summary>
        /// Each passive block below stands alone, so a passive that is missing, level 0 or badly
        /// configured does not stop the others.
        /// </summary>
        private void InitDL(HerosUnitSkillInfo info, VirtualUnit unit, SkillTemplate tp)
        {
            //------------鹰眼之力 (普通攻击给敌方加标记，技能命中时消除印记额外造成伤害)------------
            GameSkill sk_dl_yyzl = info.GetSkillCatgory(CT_MSS_DL_被_鹰眼之力_);
            // Every block follows this gate. The row from HerosFormula.csv must exist and carry
            // passive text, because item and item.skillEffect are used without null checks. Level
            // 1 reads entry 0.
            if (sk_dl_yyzl != null && sk_dl_yyzl.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_DL_被_鹰眼之力_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_dl_yyzl.Level - 1, out param))
                {
                    // A parameter list of any other length skips the passive without a log.
                    if (param.Count == 1)
                    {
                        BuffTemplate buff_tp = HerosBattleSkill.GetBuffTemplate(BF_MSS_DL_被_鹰眼之力_);
                        if (buff_tp != null)
                        {
                            unit.RegistSendBuff(buff_tp);
                            // sk_dl_yyzl is passed alongside the callback, and the id check inside
                            // limits the work to calls that carry this passive's data.
                            unit.RegistOnHitOther(delegate(float damage, VirtualUnit hitted, VirtualUnit attacker, AttackSource source, IGameSkillData sk, bool isCritical)
                            {
                                if (sk.SkillID == BF_MSS_DL_被_鹰眼之力_)
                                {
                                    // A hit from the normal-attack skill places the mark buff on
                                    // the hit unit.
                                    if (source.FromSkill != null && source.FromSkill.ID == SK_MSS_普攻_)
                                    {
                                        hitted.mUnit.AddBuff(BF_MSS_DL_被_鹰眼之力_);
                                    }
                                    // A hit from any other skill, or from a spell, consumes an
                                    // existing mark and adds param[0] percent of the attacker's
                                    // attack value. Example: param[0] 50 with attack value 200
                                    // adds 50 * 200 / 100 = 100. Without a mark, damage passes
                                    // through unchanged.
                                    if ((source.FromSkill != null && source.FromSkill.ID != SK_MSS_普攻_) || source.FromSpell != null)
                                    {
                                        if (hitted.mUnit.GetBuffByID(BF_MSS_DL_被_鹰眼之力_) != null)
                                        {
                                            hitted.mUnit.removeBuff(BF_MSS_DL_被_鹰眼之力_, "code");
                                            damage += param[0] * attacker.GetAttackValue() / 100;
                                        }
                                    }
                                }
                                return damage;
                            }, sk_dl_yyzl);
                            log.Info(string.Format("[鹰眼之力 (Lv{0})] 普攻给敌方加标记，技能命中消除印记额外造成{1}伤害，持续3秒", sk_dl_yyzl.Level, param[0]));
                        }
                    }
                }
            }
            //------------狂热 (面板属性)------------
            GameSkill sk_dl_kr = info.GetSkillCatgory(CT_MSS_DL_被_狂热_);
            if (sk_dl_kr != null && sk_dl_kr.Level > 0)
            {
                log.Info(string.Format("[狂热 (Lv{0})] 面板属性", sk_dl_kr.Level));
            }
            //------------死亡箭矢 (普攻最后一段攻击暴击概率增加)------------
            GameSkill sk_dl_swjs = info.GetSkillCatgory(CT_MSS_DL_被_死亡箭矢_);
            if (sk_dl_swjs != null && sk_dl_swjs.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_DL_被_死亡箭矢_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_dl_swjs.Level - 1, out param))
                {
                    if (param.Count == 1)
                    {
                        // IsAdd is captured by both callbacks below, one flag per unit, so the
                        // crit bonus is added at most once before a hit and removed after it.
                        bool IsAdd = false;
                        unit.RegistOnHitBefore(delegate(float damage, VirtualUnit hitted, VirtualUnit attacker, AttackSource source, IGameSkillData sk, bool isCritical)
                        {
                            if (sk.SkillID == CT_MSS_DL_被_死亡箭矢_)
                            {
                                // ActionIndex 2 is the third action of the normal attack, and only
                                // that action's hits get the bonus. Example: param[0] 20 raises
                                // crit by 20 before the hit, and the after-hit callback lowers it
                                // by 20 again.
                                if (source.FromSkillState != null && source.FromSkillState.ID == SK_MSS_普攻_ && source.FromSkillState.ActionIndex == 2)
                                {
                                    if (!IsAdd)
                                    {
                                        IsAdd = true;
                                        unit.AddCritPct(param[0]);
                                    }
                                }
                            }
                            return damage;
                        }, sk_dl_swjs);
                        // The undo runs only while IsAdd is set, so hits from other actions never
                        // lower crit. This relies on the before-hit callback running ahead of this
                        // one for the same hit.
                        unit.RegistOnHitOther(delegate(float damage, VirtualUnit hitted, VirtualUnit attacker, AttackSource source, IGameSkillData sk, bool isCritical)
                        {
                            if (sk.SkillID == CT_MSS_DL_被_死亡箭矢_)
                            {
                                if (IsAdd)
                                {
                                    IsAdd = false;
                                    unit.AddCritPct(-param[0]);
                                }
                            }
                            return damage;
                        }, sk_dl_swjs);
                        log.Info(string.Format("[死亡箭矢 (Lv{0})] 增加普攻最后一段攻击的暴击概率{1}%", sk_dl_swjs.Level, param[0]));
                    }
                }
            }
            //------------眩光 (普通攻击XX%概率眩晕2秒)------------
            GameSkill sk_dl_xg = info.GetSkillCatgory(CT_MSS_DL_被_眩光_);
            if (sk_dl_xg != null && sk_dl_xg.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_DL_被_眩光_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_dl_xg.Level - 1, out param))
                {
                    if (param.Count == 1)
                    {
                        BuffTemplate buff_tp = HerosBattleSkill.GetBuffTemplate(BF_MSS_DL_被_眩光_);
                        if (buff_tp != null)
                        {
                            unit.RegistSendBuff(buff_tp);
                            // Every attack key frame in every action gets a new LaunchBuff that
                            // replaces any Buff it had, with param[0] as the launch percent.
                            foreach (UnitActionData atk in tp.ActionQueue)
                            {
                                foreach (UnitActionData.KeyFrame fr in atk.KeyFrames)
                                {
                                    if (fr.Attack != null)
                                    {
                                        fr.Attack.Buff = new LaunchBuff();
                                        fr.Attack.Buff.BuffID = buff_tp.ID;
                                        fr.Attack.Buff.LaunchPercent = param[0];
                                    }
                                }
                            }
                        }
                        log.Info(string.Format("[眩光 (Lv{0})] 普通攻击{1}%概率眩晕2秒", sk_dl_xg.Level, param[0]));
                    }
                }
            }
        }

        /// <summary>
        /// Handles the MY innate passives; as in InitDL, each block is independent of the others.
        /// </summary>
        private void InitMY(HerosUnitSkillInfo info, VirtualUnit unit, SkillTemplate tp)
        {
            //------------蚀裂 (普通攻击给敌方增加一个Buff，debuff降低防御)------------
            GameSkill sk_my_sl = info.GetSkillCatgory(CT_MSS_MY_被_蚀裂_);
            if (sk_my_sl != null && sk_my_sl.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_MY_被_蚀裂_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_my_sl.Level - 1, out param))
                {
                    if (param.Count == 1)
                    {
                        BuffTemplate buff_tp = HerosBattleSkill.GetBuffTemplate(BF_MSS_MY_被_蚀裂_);
                        if (buff_tp != null)
                        {
                            // Properties must be a HerosBuffProperties for this write to work. The
                            // parameter is negated, so param[0] 15 gives NormalDefense_Pct -15,
                            // and the change is made on the template object itself.
                            HerosBuffProperties prop = buff_tp.Properties as HerosBuffProperties;
                            prop.NormalDefense_Pct = -param[0];
                            unit.RegistSendBuff(buff_tp);
                            //普通攻击第3击添加buff
                            UnitActionData atk = tp.ActionQueue[2];
                            // Only ActionQueue entry 2 is edited, so the template needs at least
                            // three actions. Its attack frames launch the buff at a fixed 100
                            // percent.
                            foreach (UnitActionData.KeyFrame fr in atk.KeyFrames)
                            {
                                if (fr.Attack != null)
                                {
                                    fr.Attack.Buff = new LaunchBuff();
                                    fr.Attack.Buff.BuffID = buff_tp.ID;
                                    fr.Attack.Buff.LaunchPercent = 100;
                                }
                            }
                        }
                        log.Info(string.Format("[蚀裂 (Lv{0})] 普攻最后一击给敌方增加debuff，减少{1}%防御", sk_my_sl.Level, param[0]));
                    }
                }
            }
            //------------侵袭 (面板属性)------------
            GameSkill sk_my_qx = info.GetSkillCatgory(CT_MSS_MY_被_侵袭_);
            if (sk_my_qx != null && sk_my_qx.Level > 0)
            {
                log.Info(string.Format("[侵袭 (Lv{0})] 面板属性", sk_my_qx.Level));
            }
            //------------星速 (使用技能后XX%概率提升自身移动速度)------------
            GameSkill sk_my_xs = info.GetSkillCatgory(CT_MSS_MY_被_星速_);
            if (sk_my_xs != null && sk_my_xs.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_MY_被_星速_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_my_xs.Level - 1, out param))
                {
                    if (param.Count == 1)
                    {
                        BuffTemplate buff_tp = HerosBattleSkill.GetBuffTemplate(BF_MSS_MY_被_星速_);
                        if (buff_tp != null)
                        {
                            HerosBuffProperties prop = buff_tp.Properties as HerosBuffProperties;
                            // param[0] goes unchanged into the buff template's MoveSpeed_Pct.
                            prop.MoveSpeed_Pct = param[0];
                            unit.RegistSendBuff(buff_tp);
                            // When a skill launch reaches this callback, any skill other than the
                            // normal attack adds the speed buff to the launching unit. The
                            // callback returns true on every path, so the buff is its only effect.
                            unit.RegistTestLaunchSkill(delegate(VirtualUnit _unit, InstanceUnit.SkillState _skill, IGameSkillData sk)
                            {
                                if (sk.SkillID == CT_MSS_MY_被_星速_)
                                {
                                    if (_skill.Data.ID != SK_MSS_普攻_)
                                    {
                                        _unit.mUnit.AddBuff(BF_MSS_MY_被_星速_);
                                    }
                                }
                                return true;
                            }, sk_my_xs);
                        }
                        log.Info(string.Format("[星速 (Lv{0})] 释放技能后提升自身移动速度{1}", sk_my_xs.Level, param[0]));
                    }
                }
            }
            //------------飞羽 (普通攻击和技能,增加XX%距离，增加最多XXms攻击距离)------------
            GameSkill sk_my_fy = info.GetSkillCatgory(CT_MSS_MY_被_飞羽_);
            if (sk_my_fy != null && sk_my_fy.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_MY_被_飞羽_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_my_fy.Level - 1, out param))
                {
                    // Takes two parameters: param[0] in tenths becomes the normal attack's
                    // AttackRange, so 65 gives 6.5, and param[1] becomes LifeTimeMS of each listed
                    // spell. This passive registers no buff or callback and writes no log.
                    if (param.Count == 2)
                    {
                        //加长普攻距离
                        tp.AttackRange = param[0] / (float)10;

                        //普攻特效存在时间
                        foreach (int sp_id in SP_MSS_MY_被_飞羽_)
                        {
                            SpellTemplate sp = HerosBattleSkill.GetSpellTemplate(sp_id);
                            if (sp != null)
                            {
                                sp.LifeTimeMS = param[1];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the SY innate passives. 缓速 reuses the frame rewrite of 眩光, including the
        /// replacement of existing key-frame buffs.
        /// </summary>
        private void InitSY(HerosUnitSkillInfo info, VirtualUnit unit, SkillTemplate tp)
        {
            //------------缓速 (普通攻击增加减速效果)------------
            GameSkill sk_sy_hs = info.GetSkillCatgory(CT_MSS_SY_被_缓速_);
            if (sk_sy_hs != null && sk_sy_hs.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_SY_被_缓速_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_sy_hs.Level - 1, out param))
                {
                    if (param.Count == 1)
                    {
                        BuffTemplate buff_tp = HerosBattleSkill.GetBuffTemplate(BF_MSS_SY_被_缓速_);
                        if (buff_tp != null)
                        {
                            unit.RegistSendBuff(buff_tp);
                            foreach (UnitActionData atk in tp.ActionQueue)
                            {
                                foreach (UnitActionData.KeyFrame fr in atk.KeyFrames)
                                {
                                    if (fr.Attack != null)
                                    {
                                        fr.Attack.Buff = new LaunchBuff();
                                        fr.Attack.Buff.BuffID = buff_tp.ID;
                                        fr.Attack.Buff.LaunchPercent = param[0];
                                    }
                                }
                            }
                        }
                        log.Info(string.Format("[缓速 (Lv{0})] 普攻{1}%概率使敌人减速30%，持续3秒", sk_sy_hs.Level, param[0]));
                    }
                }
            }
            //------------白雪之吻 (面板属性)------------
            GameSkill sk_sy_bxzw = info.GetSkillCatgory(CT_MSS_SY_被_白雪之吻_);
            if (sk_sy_bxzw != null && sk_sy_bxzw.Level > 0)
            {
                log.Info(string.Format("[白雪之吻 (Lv{0})] 面板属性", sk_sy_bxzw.Level));
            }
            //------------霜冻 (被攻击后XX%概率使敌人冻结1秒)------------
            GameSkill sk_sy_sd = info.GetSkillCatgory(CT_MSS_SY_被_霜冻_);
            if (sk_sy_sd != null && sk_sy_sd.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_SY_被_霜冻_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_sy_sd.Level - 1, out param))
                {
                    if (param.Count == 1)
                    {
                        BuffTemplate buff_tp = HerosBattleSkill.GetBuffTemplate(BF_MSS_SY_被_霜冻_);
                        if (buff_tp != null)
                        {
                            unit.RegistSendBuff(buff_tp);
                            // The chance is rolled with the hit unit's RandomN, and a successful
                            // roll puts the buff on the attacker, who is also passed as the buff's
                            // second argument. Damage is returned unchanged either way.
                            unit.RegistOnHitDamage(delegate(float damage, VirtualUnit hitted, VirtualUnit attacker, AttackSource source, IGameSkillData sk)
                            {
                                if (sk.SkillID == CT_MSS_SY_被_霜冻_)
                                {
                                    if (CUtils.RandomPercent(hitted.mUnit.RandomN, param[0]))   //计算概率
                                    {
                                        attacker.mUnit.AddBuff(BF_MSS_SY_被_霜冻_, attacker.mUnit);
                                    }
                                }
                                return damage;
                            }, sk_sy_sd);
                            log.Info(string.Format("[霜冻 (Lv{0})] 被攻击{1}%概率使敌人减速30%，持续3秒", sk_sy_sd.Level, param[0]));
                        }
                    }
                }
            }
            //------------寒冰之刺 (对冰冻、减速的敌人额外增加伤害)------------
            GameSkill sk_sy_hbcc = info.GetSkillCatgory(CT_MSS_SY_被_寒冰之刺_);
            if (sk_sy_hbcc != null && sk_sy_hbcc.Level > 0)
            {
                SkillItem item = HerosFormula.csv.GetSkill(CT_MSS_SY_被_寒冰之刺_);
                List<int> param = null;
                if (item.skillEffect.TryGetValue(sk_sy_hbcc.Level - 1, out param))
                {
                    if (param.Count == 1)
                    {
                        unit.RegistOnHitOther(delegate(float damage, VirtualUnit hitted, VirtualUnit attacker, AttackSource source, IGameSkillData sk, bool isCritical)
                        {
                            if (sk.SkillID == CT_MSS_SY_被_寒冰之刺_)
                            {
                                foreach (UnitBuffStatus state in hitted.mUnit.GetCurrentBuffStatus())
                                {
                                }
                                // The hit unit counts as slowed when its current MoveSpeedSEC is
                                // below the one in its mInfo, or as disabled when IsStun is set.
                                // Either case multiplies damage by 1 + param[0] / 100; for
                                // example, damage 200 with param[0] 30 becomes 260.
                                if (hitted.mInfo.MoveSpeedSEC > hitted.mUnit.MoveSpeedSEC || hitted.mUnit.IsStun)
                                {
                                    damage *= (1 + param[0] / 100f);
                                }
                            }
                            return damage;
                        }, sk_sy_hbcc);
                        log.Info(string.Format("[寒冰之刺 (Lv{0})] 对冰冻、减速的敌人额外造成{1}%伤害", sk_sy_hbcc.Level, param[0]));
                    }
                }
            }
        }

    }
}
