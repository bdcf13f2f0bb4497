/*
 * Defines skill plugins. Each one reads the learned level of a single skill id for a pet or a
 * unit, looks up that level's values in the csv table through HerosFormula, tunes a skill or buff
 * template with them, and registers buffs and hit or launch callbacks on a VirtualUnit. The pet
 * skills and the ZJS normal-attack class return a SkillTemplate. The item and set-item classes
 * return null and act only through what they register. Per-level values are stored in skillEffect
 * under the key level minus one, and an effect is applied only when the stored list has the exact
 * count the code expects. The callbacks capture values read when Init ran and use those values
 * each time they fire.
 */
using System.Collections.Generic;
using CommonLang;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using HerosCommon.Plugins;
using HerosCommon.Plugins.Skills;

namespace HerosCommon.Plugins.Skills
{
    /// <summary>
    /// Pet skill that sets the MinDam of its buff template from the level's single effect value,
    /// then has the pet send that buff.
    /// </summary>
    [SkillType("【残金飞龙】加buff，增加免伤12，持续7秒,冷却12秒", "坐骑技能")]
    public class Skill_PET_CJFL_30211047 : PetSkill
    {
        /// <summary>
        /// One id serves as the key for the pet's learned skill, the skill template, the buff
        /// template and the csv row alike.
        /// </summary>
        public const int CT_PET_SKILL_ID_ = 30211047;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        /// <summary>
        /// Returns st whether or not the level checks pass, so a pet at level 0 still gets the
        /// looked-up template and only the buff setup is skipped.
        /// </summary>
        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            var tp = pet_info.GetSkill(CT_PET_SKILL_ID_);

            var st = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);

            // Fetched before the level check, but used only inside the branch where exactly one
            // effect value is found.
            var bft = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (tp != null
                && tp.PetSkillLevel > 0
                && st != null)
            {
                var sk = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                // Levels start at 1 while the effect table keys start at 0, so PetSkillLevel 3
                // reads key 2. A missing key skips the buff without any message.
                if (sk.skillEffect.TryGetValue(tp.PetSkillLevel - 1, out value))
                {
                    // Any other count, such as an empty list or two values, leaves the buff unset
                    // and unregistered.
                    if (value.Count == 1)
                    {
                        var bftp = bft.Properties as HerosBuffProperties;
                        // The level's value becomes the buff's MinDam before the buff is
                        // registered on the pet.
                        bftp.MinDam = value[0];

                        pet.RegistSendBuff(bft);
                    }
                }
            }

            return st;
        }
    }

    /// <summary>
    /// Pet skill with no buff: it only writes the level's single effect value into the skill
    /// template's SkillRatioPrecent.
    /// </summary>
    [SkillType("【残金飞龙】对周围目标造成150%伤害，冷却10秒", "坐骑技能")]
    public class Skill_PET_CJFL_30211048 : PetSkill
    {
        /// <summary>
        /// Private, unlike the constant in the other pet skill, so no other class can refer to this
        /// id by name.
        /// </summary>
        private const int CT_PET_SKILL_ID_ = 30211048;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            var tp = pet_info.GetSkill(CT_PET_SKILL_ID_);

            var st = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);

            if (tp != null
                && tp.PetSkillLevel > 0
                && st != null)
            {
                var sk = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                // Same level-to-key rule as the pet buff skill: level 1 reads key 0.
                if (sk.skillEffect.TryGetValue(tp.PetSkillLevel - 1, out value))
                {
                    if (value.Count == 1)
                    {
                        var stp = st.Properties as HerosSkillProperties;
                        // For example, a stored value of 150 sets SkillRatioPrecent to 150 on the
                        // template that Init then returns.
                        stp.SkillRatioPrecent = value[0];
                    }
                }
            }

            return st;
        }
    }
}

namespace HerosCommon.Plugins.Skills
{
    /// <summary>
    /// Item skill: when it is learned at a level above 0 and its buff template exists, the unit
    /// sends that buff, and each hit the unit lands may put the buff on the target.
    /// </summary>
    [SkillType("503014", "洗练技能")]
    public class Skill_ITEM_503014 : UnitSkill
    {
        public const int CT_ITEM_SKILL_ID_ = 503014;
        public override int SkillCatgory
        {
            get { return CT_ITEM_SKILL_ID_; }
        }

        /// <summary>
        /// Returns null on every path; the skill works only through the buff and the hit callback
        /// registered here.
        /// </summary>
        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            var gs = info.GetSkillCatgory(CT_ITEM_SKILL_ID_);
            if (gs != null
                && gs.Level > 0)
            {
                var bf = HerosBattleSkill.GetBuffTemplate(CT_ITEM_SKILL_ID_);
                if (bf != null)
                {
                    unit.RegistSendBuff(bf);

                    // The callback is registered together with gs, and its sk argument is checked
                    // against this class's id so that only calls tied to this skill act.
                    unit.RegistOnHitOther(new IOnHitOther((damage, hitted, attacker, source, sk, isCritical) =>
                    {
                        if (sk.SkillID == CT_ITEM_SKILL_ID_)
                        {
                            // The chance passed is the level divided by 100 as a float, so level
                            // 25 passes 0.25. The roll draws from the hit unit's RandomN.
                            if (CUtils.RandomPercent(hitted.mUnit.RandomN, (float)(gs.Level) / 100.0f))
                            {
                                // The attacker is passed as the buff's source unit.
                                hitted.mUnit.AddBuff(CT_ITEM_SKILL_ID_, attacker.mUnit);
                            }
                        }

                        // Damage is returned unchanged: this hook may add a buff but never scales
                        // the hit.
                        return damage;
                    }), gs);
                }
            }

            return null;
        }

    }

    /// <summary>
    /// Same pattern as Skill_ITEM_503014, with 503015 as the id for the buff, the level lookup and
    /// the callback filter.
    /// </summary>
    [SkillType("503015", "洗练技能")]
    public class Skill_ITEM_503015 : UnitSkill
    {

        public const int CT_ITEM_SKILL_ID_ = 503015;
        public override int SkillCatgory
        {
            get { return CT_ITEM_SKILL_ID_; }
        }

       
        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            var gs = info.GetSkillCatgory(CT_ITEM_SKILL_ID_);
            if (gs != null
                && gs.Level > 0)
            {
                var bf = HerosBattleSkill.GetBuffTemplate(CT_ITEM_SKILL_ID_);
                if (bf != null)
                {
                    unit.RegistSendBuff(bf);

                    // Each item class registers its own callback, so a unit holding several of
                    // these item skills gets a separate roll from each one on a hit.
                    unit.RegistOnHitOther(new IOnHitOther((damage, hitted, attacker, source, sk, isCritical) =>
                    {
                        if (sk.SkillID == CT_ITEM_SKILL_ID_)
                        {
                            if (CUtils.RandomPercent(hitted.mUnit.RandomN, (float)(gs.Level) / 100.0f))
                            {
                                hitted.mUnit.AddBuff(CT_ITEM_SKILL_ID_, attacker.mUnit);
                            }
                        }

                        return damage;
                    }), gs);
                }
            }

            return null;
        }

    }

    /// <summary>
    /// Same buff-on-hit pattern again, keyed by 503016.
    /// </summary>
    [SkillType("503016", "洗练技能")]
    public class Skill_ITEM_503016 : UnitSkill
    {

        public const int CT_ITEM_SKILL_ID_ = 503016;
        public override int SkillCatgory
        {
            get { return CT_ITEM_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            var gs = info.GetSkillCatgory(CT_ITEM_SKILL_ID_);
            if (gs != null
                && gs.Level > 0)
            {
                var bf = HerosBattleSkill.GetBuffTemplate(CT_ITEM_SKILL_ID_);
                if (bf != null)
                {
                    unit.RegistSendBuff(bf);

                    unit.RegistOnHitOther(new IOnHitOther((damage, hitted, attacker, source, sk, isCritical) =>
                    {
                        if (sk.SkillID == CT_ITEM_SKILL_ID_)
                        {
                            // Level 100 passes 1.0 as the chance, and levels above 100 pass values
                            // over 1.
                            if (CUtils.RandomPercent(hitted.mUnit.RandomN, (float)(gs.Level) / 100.0f))
                            {
                                hitted.mUnit.AddBuff(CT_ITEM_SKILL_ID_, attacker.mUnit);
                            }
                        }

                        return damage;
                    }), gs);
                }
            }

            return null;
        }

    }

    /// <summary>
    /// Item skill with no buff: on hits tied to this id, it heals the owning unit by its level when
    /// the hit came from either listed normal attack.
    /// </summary>
    [SkillType("503017", "洗练技能")]
    public class Skill_ITEM_503017 : UnitSkill
    {
        public const int CT_ITEM_SKILL_ID_ = 503017;
        public override int SkillCatgory
        {
            get { return CT_ITEM_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            var gs = info.GetSkillCatgory(CT_ITEM_SKILL_ID_);
            if (gs != null
                && gs.Level > 0)
            {
                // No buff template is read, so this callback is registered even if no buff exists
                // for 503017.
                unit.RegistOnHitOther(new IOnHitOther((damage, hitted, attacker, source, sk, isCritical) =>
                {
                    if (sk.SkillID == CT_ITEM_SKILL_ID_)
                    {
                        // FromSkill is tested for null first, so the ID comparisons never run on
                        // damage that has no source skill.
                        if (source.FromSkill != null
                            && (source.FromSkill.ID == Skill_ZJS_NormalAttack.SK_ZJS_普攻_
                            || source.FromSkill.ID == Skill_MSS_NormalAttack.SK_MSS_普攻_))
                        {
                            // Heals unit, the captured owner, not the attacker argument. The
                            // amount equals the level, so level 12 restores 12 HP per qualifying
                            // hit.
                            unit.mUnit.AddHP(gs.Level);
                        }
                    }

                    return damage;
                }), gs);
            }

            return null;
        }

    }
}

namespace HerosCommon.Plugins.Skills
{
    /// <summary>
    /// Set-item skill: when an entry exists for the id, the unit sends the buff, and each launch
    /// check rolls a fixed chance to give the buff to the launching unit.
    /// </summary>
    [SkillType("50310001", "套装技能")]
    public class Skill_ITEM_50310001 : UnitSkill
    {
        public const int CT_ITEM_SKILL_ID_ = 50310001;
        /// <summary>
        /// Fixed chance passed to RandomPercent; unlike the item skills above, it does not depend
        /// on the skill level.
        /// </summary>
        public const int PCT_ITEM_SKILL_ID_ = 30;

        public override int SkillCatgory
        {
            get { return CT_ITEM_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            var gs = info.GetSkillCatgory(CT_ITEM_SKILL_ID_);
            // Only null is checked here, so a level of 0 still registers the buff and the
            // callback.
            if (gs != null)
            {
                var bf = HerosBattleSkill.GetBuffTemplate(CT_ITEM_SKILL_ID_);

                unit.RegistSendBuff(bf);

                // The callback returns true on every path, whatever the roll gives.
                unit.RegistTestLaunchSkill(new ITestLaunchSkill((_unit, _skill, sk) =>
                {
                    if (sk.SkillID == CT_ITEM_SKILL_ID_)
                    {
                        if (CUtils.RandomPercent(_unit.mUnit.RandomN, (float)PCT_ITEM_SKILL_ID_))
                        {
                            // No source unit is passed, unlike the on-hit variants, which pass the
                            // attacker.
                            _unit.mUnit.AddBuff(CT_ITEM_SKILL_ID_);
                        }
                    }

                    return true;
                }), gs);
            }

            return null;
        }

    }

    /// <summary>
    /// Same launch-roll pattern as Skill_ITEM_50310001, keyed by 50310002, with the same fixed
    /// chance of 30.
    /// </summary>
    [SkillType("50310002", "套装技能")]
    public class Skill_ITEM_50310002 : UnitSkill
    {
        public const int CT_ITEM_SKILL_ID_ = 50310002;

        public const int PCT_ITEM_SKILL_ID_ = 30;
        public override int SkillCatgory
        {
            get { return CT_ITEM_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            var gs = info.GetSkillCatgory(CT_ITEM_SKILL_ID_);
            if (gs != null)
            {
                var bf = HerosBattleSkill.GetBuffTemplate(CT_ITEM_SKILL_ID_);

                unit.RegistSendBuff(bf);

                unit.RegistTestLaunchSkill(new ITestLaunchSkill((_unit, _skill, sk) =>
                {
                    if (sk.SkillID == CT_ITEM_SKILL_ID_)
                    {
                        if (CUtils.RandomPercent(_unit.mUnit.RandomN, (float)PCT_ITEM_SKILL_ID_))
                        {
                            _unit.mUnit.AddBuff(CT_ITEM_SKILL_ID_);
                        }
                    }

                    return true;
                }), gs);
            }

            return null;
        }

    }

    /// <summary>
    /// Set-item skill that rolls on hits instead of launches: the hit target may get the buff, with
    /// the attacker as its source.
    /// </summary>
    [SkillType("50310003", "套装技能")]
    public class Skill_ITEM_50310003 : UnitSkill
    {
        public const int CT_ITEM_SKILL_ID_ = 50310003;

        public const int PCT_ITEM_SKILL_ID_ = 30;
        public override int SkillCatgory
        {
            get { return CT_ITEM_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            var gs = info.GetSkillCatgory(CT_ITEM_SKILL_ID_);

            if (gs != null)
            {
                var bf = HerosBattleSkill.GetBuffTemplate(CT_ITEM_SKILL_ID_);

                unit.RegistSendBuff(bf);

                // The parameter is named _sk here, but it plays the same filtering role as sk in
                // the other hit callbacks.
                unit.RegistOnHitOther(new IOnHitOther((damage, hitted, attacker, source, _sk, isCritical) =>
                {
                    if (_sk.SkillID == CT_ITEM_SKILL_ID_)
                    {
                        if (CUtils.RandomPercent(hitted.mUnit.RandomN, (float)PCT_ITEM_SKILL_ID_))
                        {
                            hitted.mUnit.AddBuff(CT_ITEM_SKILL_ID_, attacker.mUnit);
                        }
                    }

                    return damage;
                }), gs);

            }

            return null;
        }

    }
}

namespace HerosCommon.Plugins.Skills
{
    /// <summary>
    /// Builds the ZJS normal attack template and, depending on the character's innate branch, tunes
    /// that template and registers the passives for KJ, MR or GW.
    /// </summary>
    [SkillType("重剑士普通攻击和被动", "职业技能")]
    public class Skill_ZJS_NormalAttack : UnitSkill
    {
        //普通攻击
        public static int CT_ZJS_普攻_ = 1000;      //技能大类ID
        /// <summary>
        /// Skill id whose template Init returns. Skill_ITEM_503017 and InitMR compare the ids of
        /// launched skills against it.
        /// </summary>
        public static int SK_ZJS_普攻_ = 302010000;  //技能ID

        /* 重剑士被动 */
        //狂剑
        public static int CT_ZJS_KJ_被_死亡收割_ = 30201010;
        public static int CT_ZJS_KJ_被_无畏_ = 30201011;
        public static int CT_ZJS_KJ_被_凋零_ = 30201012;
        /// <summary>
        /// Most BF_ ids equal their CT_ ids, so one number names the learned passive, its csv row
        /// and its buff template.
        /// </summary>
        public static int BF_ZJS_KJ_被_凋零_ = 30201012;
        public static int CT_ZJS_KJ_被_浴血_ = 30201013;
        public static int BF_ZJS_KJ_被_浴血_ = 30201013;
        /// <summary>
        /// Fixed chance for the self-buff roll, independent of level; the level's value sets only
        /// the buff's NormalAttack_Pct.
        /// </summary>
        public static int PCT_ZJS_KJ_被_浴血_ = 20;
        //魔瑞
        public static int CT_ZJS_MR_被_魔能复苏_ = 30201014;
        public static int CT_ZJS_MR_被_破击_ = 30201015;
        public static int CT_ZJS_MR_被_裂甲_ = 30201016;
        public static int BF_ZJS_MR_被_裂甲_ = 30201016;
        /// <summary>
        /// Fixed chance of 30 for the debuff roll; the level sets only how many layers can stack.
        /// </summary>
        public static int PCT_ZJS_MR_被_裂甲_ = 30;
        public static int CT_ZJS_MR_被_疾行_ = 30201017;
        public static int BF_ZJS_MR_被_疾行_ = 30201017;
        //鬼武
        public static int CT_ZJS_GW_被_迷幻漩涡_ = 30201018;
        public static int BF_ZJS_GW_被_迷幻漩涡_ = 30201018;
        public static int CT_ZJS_GW_被_天使祝福_ = 30201019;
        public static int CT_ZJS_GW_被_强力护甲_ = 30201020;
        public static int BF_ZJS_GW_被_强力护甲_ = 30201020;
        public static int PCT_ZJS_GW_被_强力护甲_ = 30;
        public static int CT_ZJS_GW_被_盲刺_ = 30201021;

        /// <summary>
        /// Returns the category constant 1000, not the skill id used to fetch the template.
        /// </summary>
        public override int SkillCatgory
        {
            get { return CT_ZJS_普攻_; }
        }

        /// <summary>
        /// Fetches the template once and hands that same object to the branch setup, so changes
        /// made there show in what Init returns. Innate values outside the three cases leave the
        /// template as fetched.
        /// </summary>
        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            SkillTemplate st = HerosBattleSkill.GetSkillTemplate(SK_ZJS_普攻_);

            switch (info.CharacterInnate)
            {
                case Skills.CareerInnate.CAREER_INNATE_ZJS_KJ:
                    InitKJ(info, unit, st);
                    break;
                case Skills.CareerInnate.CAREER_INNATE_ZJS_MR:
                    InitMR(info, unit, st);
                    break;
                case Skills.CareerInnate.CAREER_INNATE_ZJS_GW:
                    InitGW(info, unit, st);
                    break;
            }

            return st;
        }

        /// <summary>
        /// Sets up four passives in turn; each is skipped on its own when it is not learned, has no
        /// csv entry for the level, or has the wrong value count.
        /// </summary>
        private void InitKJ(HerosUnitSkillInfo info, VirtualUnit unit, SkillTemplate tp)
        {
            /* 狂剑 */

            //死亡收割
            GameSkill gs_sw = info.GetSkillCatgory(CT_ZJS_KJ_被_死亡收割_);
            if (gs_sw != null
                && gs_sw.Level > 0)
            {
                var sw_c = HerosFormula.csv.GetSkill(CT_ZJS_KJ_被_死亡收割_);
                List<int> sw_value = null;
                if (sw_c.skillEffect.TryGetValue(gs_sw.Level - 1, out sw_value))
                {
                    if (sw_value.Count == 1)
                    {
                        // Only index 3 of the action queue is changed, so the queue needs at least
                        // four actions. Every keyframe in that action that carries an Attack gets
                        // the bonus.
                        UnitActionData ad = tp.ActionQueue[3];
                        foreach (var kf in ad.KeyFrames)
                        {
                            if (kf.Attack != null)
                            {
                                var ap = kf.Attack.Properties as HerosAttackProperties;
                                // Adds rather than sets: a ratio of 100 with a stored 20 becomes
                                // 120.
                                ap.AttackRatioPrecent += sw_value[0];
                            }
                        }

                        log.Info(string.Format("[死亡收割 (Lv{0})] 普攻最后一击增加 {1}%伤害", gs_sw.Level, sw_value[0]));
                    }
                }
            }

            //无畏
            GameSkill gs_wy = info.GetSkillCatgory(CT_ZJS_KJ_被_无畏_);
            if (gs_wy != null
                && gs_wy.Level > 0)
            {
                // Nothing is registered for this passive; its level is only logged.
                log.Info(string.Format("[无畏 (Lv{0})] 面板属性", gs_wy.Level));
            }


            //凋零
            GameSkill gs_dl = info.GetSkillCatgory(CT_ZJS_KJ_被_凋零_);
            if (gs_dl != null
                && gs_dl.Level > 0)
            {
                var dl_c = HerosFormula.csv.GetSkill(CT_ZJS_KJ_被_凋零_);
                List<int> dl_value = null;
                if (dl_c.skillEffect.TryGetValue(gs_dl.Level - 1, out dl_value))
                {
                    // Needs two values: the first is the roll chance and the second is written
                    // into the buff's hit attack.
                    if (dl_value.Count == 2)
                    {
                        int pct = dl_value[0];
                        int hp = dl_value[1];
                        var bf_dl = HerosBattleSkill.GetBuffTemplate(BF_ZJS_KJ_被_凋零_);
                        
                        // The buff is used only when its hit keyframe has an Attack to write into;
                        // otherwise this passive does nothing.
                        if (bf_dl != null
                            && bf_dl.HitKeyFrame != null
                            && bf_dl.HitKeyFrame.Attack != null)
                        {
                            var ap = bf_dl.HitKeyFrame.Attack;
                            ap.Attack = hp;

                            unit.RegistSendBuff(bf_dl);

                            unit.RegistOnHitOther(new IOnHitOther((damage, hitted, attacker, source, sk, isCritical) =>
                            {
                                if (sk.SkillID == CT_ZJS_KJ_被_凋零_)
                                {
                                    // pct comes from the level's first value and is captured by
                                    // the closure, so the chance stays at what Init read.
                                    if (CUtils.RandomPercent(hitted.mUnit.RandomN, pct))
                                    {
                                        hitted.mUnit.AddBuff(BF_ZJS_KJ_被_凋零_, attacker.mUnit);
                                    }
                                }

                                return damage;
                            }), gs_dl);

                            log.Info(string.Format("[凋零 (Lv{0})] 命中{1}%概率给敌方附加debuff，每秒掉血{2}", gs_dl.Level, pct, hp));

                        }
                    }
                }
            }


            //浴血PCT_ZJS_KJ_被_浴血_
            GameSkill gs_yx = info.GetSkillCatgory(CT_ZJS_KJ_被_浴血_);
            if (gs_yx != null
                && gs_yx.Level > 0)
            {
                var yx_c = HerosFormula.csv.GetSkill(CT_ZJS_KJ_被_浴血_);
                List<int> yx_value = null;
                if (yx_c.skillEffect.TryGetValue(gs_yx.Level - 1, out yx_value))
                {
                    if (yx_value.Count == 1)
                    {
                        var bf_yx = HerosBattleSkill.GetBuffTemplate(BF_ZJS_KJ_被_浴血_);

                        if (bf_yx != null)
                        {
                            var p = bf_yx.Properties as HerosBuffProperties;
                            // Sets the buff's NormalAttack_Pct to the level's value. The chance to
                            // gain the buff is the fixed PCT_ZJS_KJ_被_浴血_.
                            p.NormalAttack_Pct = yx_value[0];

                            unit.RegistSendBuff(bf_yx);

                            // Rolls on each launch check that carries this passive's id, using the
                            // launching unit's RandomN, and buffs that unit itself.
                            unit.RegistTestLaunchSkill(new ITestLaunchSkill((_unit, _skill, sk) =>
                            {
                                if (sk.SkillID == CT_ZJS_KJ_被_浴血_)
                                {
                                    if (CUtils.RandomPercent(_unit.mUnit.RandomN, PCT_ZJS_KJ_被_浴血_))
                                    {
                                        _unit.mUnit.AddBuff(BF_ZJS_KJ_被_浴血_);
                                    }
                                }

                                return true;
                            }), gs_yx);

                            log.Info(string.Format("[浴血 (Lv{0})] 攻击20%概率给自己加buff，buff增加{1}%攻击力，持续5秒", gs_yx.Level, yx_value[0]));

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the MR passives. Unlike the other two branches, this one never touches the
        /// template passed as tp.
        /// </summary>
        private void InitMR(HerosUnitSkillInfo info, VirtualUnit unit, SkillTemplate tp)
        {
            //魔能复苏，CT_ZJS_MR_被_魔能复苏_
            GameSkill gs_fm = info.GetSkillCatgory(CT_ZJS_MR_被_魔能复苏_);
            if (gs_fm != null
                && gs_fm.Level > 0)
            {
                var fm_c = HerosFormula.csv.GetSkill(CT_ZJS_MR_被_魔能复苏_);
                List<int> fm_value = null;

                if (fm_c.skillEffect.TryGetValue(gs_fm.Level - 1, out fm_value))
                {
                    if (fm_value.Count == 2)
                    {
                        int pct = fm_value[0];
                        int ms = fm_value[1];

                        unit.RegistTestLaunchSkill(new ITestLaunchSkill((_unit, _skill, sk) =>
                        {
                            if (sk.SkillID == CT_ZJS_MR_被_魔能复苏_)
                            {
                                // Only launches of the normal attack qualify; other skills pass
                                // through with true and no roll.
                                if (_skill.Data.ID == SK_ZJS_普攻_)
                                {
                                    if (CUtils.RandomPercent(_unit.mUnit.RandomN, pct))
                                    {
                                        // ms is the second stored value. For example, values 10
                                        // and 500 give a 10 chance to cut all cooldowns by 500,
                                        // which the log line calls milliseconds.
                                        _unit.mUnit.DecreaseAllSkillCD(ms);
                                    }
                                }
                            }

                            return true;
                        }), gs_fm);

                        log.Info(string.Format("[魔能复苏 (Lv{0})] 普攻{1}%概率减少全技能cd{2}毫秒", gs_fm.Level, fm_value[0], fm_value[1]));
                    }
                }
            }

            //破击/CT_ZJS_MR_被_破击_
            GameSkill gs_pj = info.GetSkillCatgory(CT_ZJS_MR_被_破击_);
            if (gs_pj != null
                && gs_pj.Level > 0)
            {
                // Log only; this passive registers nothing here.
                log.Info(string.Format("[破击 (Lv{0})] 面板属性", gs_pj.Level));
            }

            //裂甲，CT_ZJS_MR_被_裂甲_，debuff：BF_ZJS_MR_被_裂甲_
            GameSkill gs_lj = info.GetSkillCatgory(CT_ZJS_MR_被_裂甲_);
            if (gs_lj != null
                && gs_lj.Level > 0)
            {
                var lj_c = HerosFormula.csv.GetSkill(CT_ZJS_MR_被_裂甲_);
                List<int> lj_value = null;
                if (lj_c.skillEffect.TryGetValue(gs_lj.Level - 1, out lj_value))
                {
                    if (lj_value.Count == 1)
                    {
                        var bf_lj = HerosBattleSkill.GetBuffTemplate(BF_ZJS_MR_被_裂甲_);
                        if (bf_lj != null)
                        {
                            // Cast to byte, so only counts from 0 to 255 keep their value; a
                            // stored 260 wraps to 4.
                            bf_lj.MaxOverlay = (byte)lj_value[0];

                            unit.RegistSendBuff(bf_lj);

                            unit.RegistOnHitOther(new IOnHitOther((damage, hitted, attacker, source, sk, isCritical) =>
                            {
                                if (sk.SkillID == CT_ZJS_MR_被_裂甲_)
                                {
                                    // The roll chance is the fixed PCT_ZJS_MR_被_裂甲_, not a level
                                    // value.
                                    if (CUtils.RandomPercent(hitted.mUnit.RandomN, PCT_ZJS_MR_被_裂甲_))
                                    {
                                        hitted.mUnit.AddBuff(BF_ZJS_MR_被_裂甲_, attacker.mUnit);
                                    }
                                }

                                return damage;
                            }), gs_lj);

                            log.Info(string.Format("[裂甲 (Lv{0})] 命中30%概率给敌人加debuff，debuff减5%防御，可叠加{1}层，持续5秒", gs_lj.Level, lj_value[0]));
                        }
                    }
                }
            }


            //疾行，CT_ZJS_MR_被_疾行_
            GameSkill gs_jx = info.GetSkillCatgory(CT_ZJS_MR_被_疾行_);
            if (gs_jx != null
                && gs_jx.Level > 0)
            {
                var jx_c = HerosFormula.csv.GetSkill(CT_ZJS_MR_被_疾行_);
                List<int> jx_value = null;
                if (jx_c.skillEffect.TryGetValue(gs_jx.Level - 1, out jx_value))
                {
                    // Needs two values: the first is the roll chance, and the second becomes the
                    // buff's MoveSpeed_Pct despite the local name ms.
                    if (jx_value.Count == 2)
                    {
                        var bf_jx = HerosBattleSkill.GetBuffTemplate(BF_ZJS_MR_被_疾行_);
                        if (bf_jx != null)
                        {
                            int pct = jx_value[0];
                            int ms = jx_value[1];
                            var jxp = bf_jx.Properties as HerosBuffProperties;
                            jxp.MoveSpeed_Pct = ms;

                            unit.RegistSendBuff(bf_jx);

                            // Registered through RegistOnHitDamage rather than RegistOnHitOther,
                            // and the buff goes onto hitted without a source unit.
                            unit.RegistOnHitDamage(new IOnHitDamage((damage, hitted, attacker, source, sk) =>
                            {
                                if (sk.SkillID == CT_ZJS_MR_被_疾行_)
                                {
                                    if (CUtils.RandomPercent(hitted.mUnit.RandomN, pct))
                                    {
                                        hitted.mUnit.AddBuff(BF_ZJS_MR_被_疾行_);
                                    }
                                }

                                return damage;
                            }), gs_jx);

                            log.Info(string.Format("[疾行 (Lv{0})] 被攻击时{1}%概率增加移动速度{2}", gs_jx.Level, jx_value[0], jx_value[1]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the GW passives. Only the first of them changes the template; the rest register
        /// buffs or callbacks, or just log.
        /// </summary>
        private void InitGW(HerosUnitSkillInfo info, VirtualUnit unit, SkillTemplate tp)
        {
            //迷幻漩涡CT_ZJS_GW_被_迷幻漩涡_
            GameSkill gs_mx = info.GetSkillCatgory(CT_ZJS_GW_被_迷幻漩涡_);
            if (gs_mx != null 
                && gs_mx.Level > 0)
            {
                var mx_c = HerosFormula.csv.GetSkill(CT_ZJS_GW_被_迷幻漩涡_);
                List<int> mx_value = null;
                if (mx_c.skillEffect.TryGetValue(gs_mx.Level - 1, out mx_value))
                {
                    if (mx_value.Count == 1)
                    {
                        var bf_mx = HerosBattleSkill.GetBuffTemplate(BF_ZJS_GW_被_迷幻漩涡_);
                        if (bf_mx != null)
                        {
                            unit.RegistSendBuff(bf_mx);

                            //tp HitBuff
                            UnitActionData ad = tp.ActionQueue[3];
                            // Each Attack in action 3 gets a new LaunchBuff, which replaces any
                            // Buff it already had. LaunchPercent takes the level's single value.
                            foreach (var kf in ad.KeyFrames)
                            {
                                if (kf.Attack != null)
                                {
                                    kf.Attack.Buff = new LaunchBuff();
                                    kf.Attack.Buff.BuffID = bf_mx.ID;
                                    kf.Attack.Buff.LaunchPercent = mx_value[0];
                                }
                            }

                            log.Info(string.Format("[迷幻漩涡 (Lv{0})] 普攻最后一击{1}%概率眩晕2秒", gs_mx.Level, mx_value[0]));
                        }
                    }
                }
            }

            //天使祝福CT_ZJS_GW_被_天使祝福_
            GameSkill gs_zf = info.GetSkillCatgory(CT_ZJS_GW_被_天使祝福_);
            if (gs_zf != null 
                && gs_zf.Level > 0)
            {
                // Log only; this passive registers nothing here.
                log.Info(string.Format("[天使祝福 (Lv{0})] 面板属性", gs_zf.Level));
            }

            //强力护甲CT_ZJS_GW_被_强力护甲_
            GameSkill gs_hj = info.GetSkillCatgory(CT_ZJS_GW_被_强力护甲_);
            if (gs_hj != null
                && gs_hj.Level > 0)
            {
                var hj_c = HerosFormula.csv.GetSkill(CT_ZJS_GW_被_强力护甲_);
                List<int> hj_value = null;
                if (hj_c.skillEffect.TryGetValue(gs_hj.Level - 1, out hj_value))
                {
                    if (hj_value.Count == 1)
                    {
                        var bf_hj = HerosBattleSkill.GetBuffTemplate(BF_ZJS_GW_被_强力护甲_);
                        if (bf_hj != null)
                        {
                            // Same byte cast as the MR stacking buff: a stored 260 becomes 4
                            // layers.
                            bf_hj.MaxOverlay = (byte)hj_value[0];

                            unit.RegistSendBuff(bf_hj);

                            // Same OnHitDamage path as the movement buff: the buff goes onto
                            // hitted, with the fixed chance of 30.
                            unit.RegistOnHitDamage(new IOnHitDamage((damage, hitted, attacker, source, sk) =>
                            {
                                if (sk.SkillID == CT_ZJS_GW_被_强力护甲_)
                                {
                                    if (CUtils.RandomPercent(hitted.mUnit.RandomN, PCT_ZJS_GW_被_强力护甲_))
                                    {
                                        hitted.mUnit.AddBuff(BF_ZJS_GW_被_强力护甲_);
                                    }
                                }

                                return damage;
                            }), gs_hj);

                            log.Info(string.Format("[强力护甲 (Lv{0})] 被攻击时30%概率给自身加buff，buff提高5%防御力，可叠加{1}层，持续5秒", gs_hj.Level, hj_value[0]));
                        }
                    }
                }
            }

            //盲刺CT_ZJS_GW_被_盲刺_
            GameSkill gs_sc = info.GetSkillCatgory(CT_ZJS_GW_被_盲刺_);
            if (gs_sc != null
                && gs_sc.Level > 0)
            {
                var sc_c = HerosFormula.csv.GetSkill(CT_ZJS_GW_被_盲刺_);
                List<int> sc_value = null;
                if (sc_c.skillEffect.TryGetValue(gs_sc.Level - 1, out sc_value))
                {
                    if (sc_value.Count == 1)
                    {
                        unit.RegistOnHitOther(new IOnHitOther((damage, hitted, attacker, source, sk, isCritical) =>
                        {
                            if (sk.SkillID == CT_ZJS_GW_被_盲刺_)
                            {
                                // The bonus applies only while the hit unit is stunned; every
                                // other hit returns damage as it was passed in.
                                if (hitted.mUnit.IsStun)
                                {
                                    // A stored 50 multiplies damage by 1.5, so 200 becomes 300.
                                    // Dividing by 100f keeps the fraction, so 25 gives 1.25 rather
                                    // than 1.
                                    damage *= (1 + sc_value[0] / 100f);
                                }
                            }

                            return damage;
                        }), gs_sc);

                        log.Info(string.Format("[盲刺 (Lv{0})] 对处于眩晕状态的敌人额外造成{1}%伤害", gs_sc.Level, sc_value[0]));
                    }
                }
            }
        }
    }
}
