/*
 * Three pet skills for a fifth pet. Each Init tunes a template from the CSV value at key level
 * minus one, used only when the list holds exactly one value: 30211025 sets SkillRatioPrecent on
 * its skill template, 30211026 sets AttackRatioPrecent on the attack carried by its buff's
 * HitKeyFrame, and 30211027 sets AddDam on its buff. The two buff skills then pass their buff
 * template to the pet with RegistSendBuff.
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
    /// 亡魂毒狮-30211025
    /// 【亡魂毒狮】对前方小范围目标造成50%伤害,冷却4秒
    /// </summary>
    [SkillType("【亡魂毒狮】对前方小范围目标造成50%伤害,冷却4秒", "坐骑技能")]
    public class Skill_PET_WLDS_30211025 : PetSkill
    {
        /// <summary>
        /// The one key for the pet's skill data, the skill template and the CSV row.
        /// </summary>
        public const int CT_PET_SKILL_ID_ = 30211025;

        #region 构造函数

        #endregion

        #region 继承PetSkill
        /// <summary>
        /// 获得幻兽技能技能类型
        /// </summary>
        public override int SkillCatgory
        {
            // Returns the id as the category, so both are the same number.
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
            // Null when the pet has no data for this skill, which skips all tuning.
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemplate = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // Tuning needs pet data, a level above 0 and a found template; otherwise the template
            // is returned as fetched, null included.
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                // Levels start at 1 and keys at 0, so level 4 reads key 3; a missing key changes
                // nothing.
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    // Lists with zero values or more than one are ignored.
                    if (effectList.Count == 1)
                    {
                        HerosSkillProperties property = skillTemplate.Properties as HerosSkillProperties;
                        // An entry of 50 sets SkillRatioPrecent to 50, unscaled.
                        property.SkillRatioPrecent = effectList[0];
                    }
                }
            }

            return skillTemplate;
        }
        #endregion
    }

    /// <summary>
    /// 亡魂毒狮-30211026
    /// 【亡魂毒狮】对前方范围目标施加中毒buff，每秒造成攻击10%伤害，持续5秒，冷却11秒
    /// </summary>
    [SkillType("【亡魂毒狮】对前方范围目标施加中毒buff，每秒造成攻击10%伤害，持续5秒，冷却11秒", "坐骑技能")]
    public class Skill_PET_WLDS_30211026 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211026;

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
            // The buff template shares the skill's id; the guard below checks only the skill
            // template.
            BuffTemplate bufftemplate = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    if (effectList.Count == 1)
                    {
                        // Here the value goes to the attack on the buff's HitKeyFrame, not to the
                        // buff's own properties: an entry of 10 sets that attack's
                        // AttackRatioPrecent to 10.
                        HerosAttackProperties property = bufftemplate.HitKeyFrame.Attack.Properties as HerosAttackProperties;
                        property.AttackRatioPrecent = effectList[0];
                        // Reached only when the level has a single CSV value.
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            return skillTemplate;
        }
        #endregion
    }

    /// <summary>
    /// 亡魂毒狮-30211027
    /// 【亡魂毒狮】加buff，增加最终伤害12，持续5秒，冷却12秒
    /// </summary>
    [SkillType("【亡魂毒狮】加buff，增加最终伤害12，持续5秒，冷却12秒", "坐骑技能")]
    public class Skill_PET_WLDS_30211027 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211027;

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
            // Fetched by the same id before the guard, which does not check it.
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
                        // An entry of 12 sets AddDam to 12 on the buff.
                        property.AddDam = effectList[0];
                        // Only runs after the level value has been written to the buff.
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            // Returned on every path, whether or not the buff was tuned.
            return skillTemplate;
        }

        #endregion
    }
}
