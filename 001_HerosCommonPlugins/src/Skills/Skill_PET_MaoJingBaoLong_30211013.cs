/*
 * Four pet skills for a fourth pet. Each Init reads the pet's skill data and the CSV effect list
 * for level minus one, and applies the value only when the list holds exactly one:
 * SkillRatioPrecent for 30211013 and 30211014, Critical on a buff for 30211015, and IncDamPct on a
 * buff for 30211016. 30211016 also hooks the master's on-hit callback so that each critical hit
 * the master lands adds this skill's buff to the pet's unit. The callback returns the damage
 * unchanged, so it changes no hit directly.
 */
using System.Collections.Generic;
using CommonAI.Zone;
using HerosCommon.Plugins;
using HerosCommon.Plugins.CsvInit;
using CommonLang;
using CommonAI.Zone.Instance.Formula;

namespace HerosCommon.Plugins.Skills
{
    /// <summary>
    /// 魔晶暴龙-30211013
    /// 【魔晶暴龙】对前方小范围目标造成50%伤害,冷却4秒
    /// </summary>
    [SkillType("【魔晶暴龙】对前方小范围目标造成50%伤害,冷却4秒", "坐骑技能")]
    public class Skill_PET_MJBL_30211013 : PetSkill
    {
        /// <summary>
        /// The one key shared by the pet's skill data, the skill template and the CSV row.
        /// </summary>
        public const int CT_PET_SKILL_ID_ = 30211013;

        #region 构造函数

        #endregion

        #region 继承PetSkill
        /// <summary>
        /// 获得幻兽技能技能类型
        /// </summary>
        public override int SkillCatgory
        {
            // The category reported is the id itself.
            get
            {
                return CT_PET_SKILL_ID_;
            }
        }

        /// <summary>
        /// 根据培养度修改技能效果
        /// </summary>
        /// <param name="pet_info">幻兽信息</param>
        /// <returns>修改完效果的技能</returns>
        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemplate = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // Tuning needs pet data, a level above 0 and a found template; without them the
            // template is returned as fetched, possibly null.
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                // Key is level minus one, so level 1 reads key 0; a missing key leaves the
                // template unchanged.
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    // Only a list with exactly one value is used.
                    if (effectList.Count == 1)
                    {
                        HerosSkillProperties property = skillTemplate.Properties as HerosSkillProperties;
                        // An entry of 50 sets SkillRatioPrecent to 50, with no scaling.
                        property.SkillRatioPrecent = effectList[0];
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }

    /// <summary>
    /// 魔晶暴龙-30211014
    /// 【魔晶暴龙】对周围敌人造成85%伤害，冷却8秒
    /// </summary>
    [SkillType("【魔晶暴龙】对周围敌人造成85%伤害，冷却8秒", "坐骑技能")]
    public class Skill_PET_MJBL_30211014 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211014;

        #region 构造函数

        #endregion

        #region 继承PetSkill
        /// <summary>
        /// 获得幻兽技能技能类型
        /// </summary>
        public override int SkillCatgory
        {
            get
            {
                return CT_PET_SKILL_ID_;
            }
        }

        /// <summary>
        /// 根据培养度修改技能效果
        /// </summary>
        /// <param name="pet_info">幻兽信息</param>
        /// <returns>修改完效果的技能</returns>
        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemplate = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // Same guard and level lookup as 30211013; only the id differs.
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    if (effectList.Count == 1)
                    {
                        HerosSkillProperties property = skillTemplate.Properties as HerosSkillProperties;
                        property.SkillRatioPrecent = effectList[0];
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }

    /// <summary>
    /// 魔晶暴龙-30211015
    /// 【魔晶暴龙】加buff，增加暴击12，持续5秒,冷却12秒
    /// </summary>
    [SkillType("【魔晶暴龙】加buff，增加暴击12，持续5秒,冷却12秒", "坐骑技能")]
    public class Skill_PET_MJBL_30211015 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211015;

        #region 构造函数

        #endregion

        #region 继承PetSkill
        /// <summary>
        /// 获得幻兽技能技能类型
        /// </summary>
        public override int SkillCatgory
        {
            get
            {
                return CT_PET_SKILL_ID_;
            }
        }

        /// <summary>
        /// 根据培养度修改技能效果
        /// </summary>
        /// <param name="pet_info">幻兽信息</param>
        /// <returns>修改完效果的技能</returns>
        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemplate = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // The buff template is looked up by the skill's own id; the guard below does not check
            // it.
            BuffTemplate bufftemplate = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    if (effectList.Count == 1)
                    {
                        HerosBuffProperties property = bufftemplate.Properties as HerosBuffProperties;
                        // An entry of 12 sets Critical to 12 on the buff.
                        property.Critical = effectList[0];
                        // Only reached when the level has a single CSV value.
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }

    /// <summary>
    /// 魔晶暴龙-30211016
    /// 【魔晶暴龙】主人每次暴击，魔晶暴龙都会获得增益buff，可提高幻兽伤害10%，buff持续5秒，最多叠加5层
    /// </summary>
    [SkillType("【魔晶暴龙】主人每次暴击，魔晶暴龙都会获得增益buff，可提高幻兽伤害10%，buff持续5秒，最多叠加5层", "坐骑技能")]
    public class Skill_PET_MJBL_30211016 : PetSkill
    {
        /// <summary>
        /// Private, so other classes cannot refer to this id.
        /// </summary>
        private const int CT_PET_SKILL_ID_ = 30211016;

        #region 构造函数

        #endregion

        #region 继承PetSkill

        /// <summary>
        /// 获得幻兽技能技能类型
        /// </summary>
        public override int SkillCatgory
        {
            get
            {
                return CT_PET_SKILL_ID_;
            }
        }

        /// <summary>
        /// 根据培养度修改技能效果
        /// </summary>
        /// <param name="pet_info">幻兽信息</param>
        /// <returns>修改完效果的技能</returns>
        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemplate = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // The buff tuned here is the one the master's hook below adds by id on each critical
            // hit.
            BuffTemplate bufftemplate = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    if (effectList.Count == 1)
                    {
                        HerosBuffProperties property = bufftemplate.Properties as HerosBuffProperties;
                        // An entry of 10 sets IncDamPct to 10 on the buff.
                        property.IncDamPct = effectList[0];
                        // The master's hook is registered only on this path, after the buff was
                        // tuned; each Init call that gets here adds one more hook, with skill_data
                        // passed along to RegistOnHitOther.
                        pet.RegistSendBuff(bufftemplate);

                        //注册主人技能效果
                        master.RegistOnHitOther(delegate(float damage, VirtualUnit hitted, VirtualUnit attacker, AttackSource source, IGameSkillData sk, bool isCritical)
                        {
                            // Only a critical hit, flagged by isCritical, adds the buff; hitted,
                            // attacker, source and sk are not read.
                            if (isCritical)
                            {
                                // The pet is captured from Init's arguments, so each hook adds the
                                // buff to that same pet's unit.
                                pet.mUnit.AddBuff(CT_PET_SKILL_ID_);
                            }

                            // The incoming damage is returned as is, so the hook never changes
                            // what the master's hit deals.
                            return damage;
                        }, skill_data);
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }
}
