/*
 * Four pet skills for one pet, each tying one fixed id to a skill template and tuning that
 * template from the pet's skill level. Init reads the pet's data for the id, takes the CSV effect
 * list for that level and writes its single value: into SkillRatioPrecent for 30211017 and
 * 30211018, into a buff's NormalDefense for 30211019, and into a buff's DamageShield, scaled by
 * the pet's NormalAttack, for 30211020. The two buff skills then pass the changed buff template to
 * the pet through RegistSendBuff. Init returns the skill template whether or not anything was
 * changed.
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
    /// 贝鲁塔塔-30211017
    /// 【贝鲁塔塔】对前方小范围目标造成50%伤害,冷却4秒
    /// </summary>
    [SkillType("【贝鲁塔塔】对前方小范围目标造成50%伤害,冷却4秒", "坐骑技能")]
    public class Skill_PET_BLTT_30211017 : PetSkill
    {
        /// <summary>
        /// One id serves as the key for the pet's skill data, the skill template, the CSV row and,
        /// in the buff classes, the buff template, so all four lookups must agree on it.
        /// </summary>
        public const int CT_PET_SKILL_ID_ = 30211017;

        #region 构造函数

        #endregion

        #region 继承PetSkill
        /// <summary>
        /// 获得幻兽技能技能类型
        /// </summary>
        public override int SkillCatgory
        {
            // The category reported is the skill id itself, so category and id are always the same
            // number.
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
            // Null here means the pet has no data for this skill; the guard below then skips all
            // tuning and the template is returned as fetched.
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemplate = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // All three conditions must hold before tuning: missing pet data, a level of 0 or
            // less, or a missing template all fall straight through to the return, which then
            // hands back whatever GetSkillTemplate gave, null included.
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                // Pet levels start at 1 but skillEffect keys start at 0, so level 3 reads key 2; a
                // level with no entry leaves the template's stored values in place.
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    // Only a list with exactly one value is applied; an empty list, or one with
                    // two or more values, changes nothing.
                    if (effectList.Count == 1)
                    {
                        HerosSkillProperties property = skillTemplate.Properties as HerosSkillProperties;
                        // The CSV value is copied unscaled, so an entry of 50 sets
                        // SkillRatioPrecent to 50.
                        property.SkillRatioPrecent = effectList[0];
                    }
                }
            }

            return skillTemplate;
        }
        #endregion
    }
    /// <summary>
    /// 贝鲁塔塔-30211018
    /// 【贝鲁塔塔】对自身周围大范围内目标造成75%伤害，冷却8秒
    /// </summary>
    [SkillType("【贝鲁塔塔】对自身周围大范围内目标造成75%伤害，冷却8秒", "坐骑技能")]
    public class Skill_PET_BLTT_30211018 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211018;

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
            // Same guard and level lookup as 30211017; only the id differs.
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
    /// 贝鲁塔塔-30211019
    /// 【贝鲁塔塔】加buff，增加防御15，持续5秒,冷却12秒
    /// </summary>
    [SkillType("【贝鲁塔塔】加buff，增加防御15，持续5秒,冷却12秒", "坐骑技能")]
    public class Skill_PET_BLTT_30211019 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211019;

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
            // The buff template is fetched by the same id before the guard, and the guard checks
            // only the skill template, not this one.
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
                        // The level's value becomes NormalDefense on the buff, so an entry of 15
                        // gives NormalDefense 15.
                        property.NormalDefense = effectList[0];
                        // Reached only after a valid level entry was found, so a pet without this
                        // skill, or with no single CSV value for its level, never passes the buff
                        // to RegistSendBuff.
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }
    /// <summary>
    /// 贝鲁塔塔-30211020
    /// 【贝鲁塔塔】对周围友军增加护盾，可吸收攻击力10%的血量，最多持续8秒，冷却10秒
    /// </summary>
    [SkillType("【贝鲁塔塔】对周围友军增加护盾，可吸收攻击力10%的血量，最多持续8秒，冷却10秒", "坐骑技能")]
    public class Skill_PET_BLTT_30211020 : PetSkill
    {
        /// <summary>
        /// This id is private, unlike the other three, so no other class can refer to it.
        /// </summary>
        private const int CT_PET_SKILL_ID_ = 30211020;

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
                        // The shield scales with the pet's NormalAttack read from mServerData when
                        // Init runs: an entry of 10 with NormalAttack 250 gives 10 * 250 / 100 =
                        // 25.
                        property.DamageShield = effectList[0] * pet.mServerData.NormalAttack / 100;
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            // Returned on every path, so callers get the stored template for this id even when the
            // guard or the CSV lookup failed.
            return skillTemplate;
        }

        #endregion
    }
}
