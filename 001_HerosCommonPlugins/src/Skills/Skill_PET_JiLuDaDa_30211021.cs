/*
 * Four pet skills for a second pet, following one Init pattern: look up the pet's data and
 * template for a fixed id, read the CSV effect list at key level minus one, and apply its value
 * only when the list holds exactly one. 30211021 and 30211024 write the value to the skill
 * template's SkillRatioPrecent; 30211022 and 30211023 write it to a buff template, as AddHP_Hit
 * and MinDam, and then hand that buff to the pet with RegistSendBuff. No state is kept between
 * calls; each Init works only on the templates fetched in that call.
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
    /// 吉鲁达达-30211021
    /// 【吉鲁达达】对前方小范围目标造成50%伤害,冷却4秒
    /// </summary>
    [SkillType("【吉鲁达达】对前方小范围目标造成50%伤害,冷却4秒", "坐骑技能")]
    public class Skill_PET_JLDD_30211021 : PetSkill
    {
        /// <summary>
        /// The one key used for the pet's skill data, the skill template and the CSV row.
        /// </summary>
        public const int CT_PET_SKILL_ID_ = 30211021;

        #region 构造函数

        #endregion

        #region 继承PetSkill
        /// <summary>
        /// 获得幻兽技能技能类型
        /// </summary>
        public override int SkillCatgory
        {
            // Returns the skill id as the category, so the two never differ.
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
            // Null when the pet lacks this skill, which makes the guard below skip all tuning.
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemplate = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // Tuning needs pet data, a level above 0 and a found template; otherwise the template
            // is returned as fetched, possibly null.
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                // Level is 1-based and the CSV keys are 0-based, so level 1 reads key 0; a level
                // without an entry leaves the template untouched.
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    // Lists with zero values or with more than one are ignored.
                    if (effectList.Count == 1)
                    {
                        HerosSkillProperties property = skillTemplate.Properties as HerosSkillProperties;
                        // The value is copied as is: an entry of 50 gives SkillRatioPrecent 50.
                        property.SkillRatioPrecent = effectList[0];
                    }
                }
            }

            return skillTemplate;
        }
        #endregion
    }

    /// <summary>
    /// 吉鲁达达-30211022
    /// 【吉鲁达达】给主人增加一个护盾，每次受到攻击恢复20点血，持续5秒，冷却9秒
    /// </summary>
    [SkillType("【吉鲁达达】给主人增加一个护盾，每次受到攻击恢复20点血，持续5秒，冷却9秒", "坐骑技能")]
    public class Skill_PET_JLDD_30211022 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211022;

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
            // The buff template shares the skill's id and is fetched before the guard, which
            // checks only the skill template.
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
                        // The CSV value is written unscaled: an entry of 20 sets AddHP_Hit to 20
                        // on the buff.
                        property.AddHP_Hit = effectList[0];
                        // Passed to RegistSendBuff only once the level value has been written, so
                        // the buff never reaches the pet with a partly applied level.
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }

    /// <summary>
    /// 吉鲁达达-30211023
    /// 【吉鲁达达】加buff，增加免伤12，持续5秒,冷却12秒
    /// </summary>
    [SkillType("【吉鲁达达】加buff，增加免伤12，持续5秒,冷却12秒", "坐骑技能")]
    public class Skill_PET_JLDD_30211023 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211023;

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
            // Fetched by the same id as the skill; only its properties are changed below, not the
            // skill template's.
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
                        // An entry of 12 sets MinDam to 12 on the buff; the value is not scaled.
                        property.MinDam = effectList[0];
                        // Runs only when a single CSV value was found for the current level.
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }

    /// <summary>
    /// 吉鲁达达-30211024
    /// 【吉鲁达达】对前方小范围内目标造成120%伤害，冷却11秒
    /// </summary>
    [SkillType("【吉鲁达达】对前方小范围内目标造成120%伤害，冷却11秒", "坐骑技能")]
    public class Skill_PET_JLDD_30211024 : PetSkill
    {
        /// <summary>
        /// Private, unlike the other three ids here, so no other class can reach it.
        /// </summary>
        private const int CT_PET_SKILL_ID_ = 30211024;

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
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                // Same lookup as the other classes: level minus one as the key, and no change when
                // that key is absent.
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    if (effectList.Count == 1)
                    {
                        HerosSkillProperties property = skillTemplate.Properties as HerosSkillProperties;
                        // The value is copied unscaled: an entry of 120 gives SkillRatioPrecent
                        // 120.
                        property.SkillRatioPrecent = effectList[0];
                    }
                }
            }

            // Returned on every path, changed or not.
            return skillTemplate;
        }

        #endregion
    }
}
