/*
 * Four pet skills for a third pet, where the last one also changes the first two. Each Init tunes
 * a template from the CSV value stored at key level minus one: 30211009 and 30211010 set
 * SkillRatioPrecent, 30211011 sets BreakDef on its buff, and 30211012 sets a negated NormalDefense
 * on its buff and passes it to RegistSendBuff. InitOver on 30211012 runs after the skills are set
 * up, builds one LaunchBuff for that buff id and attaches it to every attack key frame of 30211009
 * and 30211010, found through the CareerSkill it is given. InitOver reads those two public ids
 * directly.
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
    /// 魔晶迅龙-30211009
    /// 【魔晶迅龙】对前方小范围目标造成50%伤害,冷却4秒
    /// </summary>
    [SkillType("【魔晶迅龙】对前方小范围目标造成50%伤害,冷却4秒", "坐骑技能")]
    public class Skill_PET_MJXL_30211009 : PetSkill
    {
        /// <summary>
        /// Public because 30211012's InitOver reads it to find this skill's template.
        /// </summary>
        public const int CT_PET_SKILL_ID_ = 30211009;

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
            // Null when the pet has no data for this skill, which leaves the template as fetched.
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemplate = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // Tuning needs pet data, a level above 0 and a found template; if any is missing the
            // return hands back the template as fetched, null included.
            if (skill_data != null && skill_data.PetSkillLevel > 0 && skillTemplate != null)
            {
                HerosCommon.Plugins.CsvInit.SkillItem csvItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> effectList = null;
                // Levels start at 1 and CSV keys at 0, so level 2 reads key 1; a level with no
                // entry changes nothing.
                if (csvItem.skillEffect.TryGetValue(skill_data.PetSkillLevel - 1, out effectList))
                {
                    // An empty list or one with several values is ignored.
                    if (effectList.Count == 1)
                    {
                        HerosSkillProperties property = skillTemplate.Properties as HerosSkillProperties;
                        // The CSV value is copied unscaled: an entry of 50 gives SkillRatioPrecent
                        // 50.
                        property.SkillRatioPrecent = effectList[0];
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }

    /// <summary>
    /// 魔晶迅龙-30211010
    /// 【魔晶迅龙】对前方小范围目标造成70%的伤害，冷却7秒
    /// </summary>
    [SkillType("【魔晶迅龙】对前方小范围目标造成70%的伤害，冷却7秒", "坐骑技能")]
    public class Skill_PET_MJXL_30211010 : PetSkill
    {
        /// <summary>
        /// Public because 30211012's InitOver reads it to find this skill's template.
        /// </summary>
        public const int CT_PET_SKILL_ID_ = 30211010;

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
            // Same guard and level lookup as 30211009; only the id differs.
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
    /// 魔晶迅龙-30211011
    /// 【魔晶迅龙】加buff，增加破防30，持续5秒，冷却12秒
    /// </summary>
    [SkillType("【魔晶迅龙】加buff，增加破防30，持续5秒，冷却12秒", "坐骑技能")]
    public class Skill_PET_MJXL_30211011 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211011;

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
                        HerosBuffProperties property = bufftemplate.Properties as HerosBuffProperties;
                        // An entry of 30 sets BreakDef to 30 on the buff.
                        property.BreakDef = effectList[0];
                        // Reached only when a single CSV value exists for the level.
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            return skillTemplate;
        }

        #endregion
    }

    /// <summary>
    /// 魔晶迅龙-30211012
    /// 【魔晶迅龙】幻兽每次造成伤害都会对敌方施加减防buff，最高叠加10层，每层减防10点，持续5秒
    /// </summary>
    [SkillType("【魔晶迅龙】幻兽每次造成伤害都会对敌方施加减防buff，最高叠加10层，每层减防10点，持续5秒", "坐骑技能")]
    public class Skill_PET_MJXL_30211012 : PetSkill
    {
        /// <summary>
        /// Private, so other classes cannot refer to this id.
        /// </summary>
        private const int CT_PET_SKILL_ID_ = 30211012;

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
                        // The sign is flipped, so an entry of 10 gives NormalDefense -10 on the
                        // buff.
                        property.NormalDefense = -effectList[0];
                        // Runs only after the negative value is written, and only when the level
                        // has a single CSV value.
                        pet.RegistSendBuff(bufftemplate);
                    }
                }
            }

            return skillTemplate;
        }

        /// <summary>
        /// 配置好技能后会被调用，这时技能实现类可以修改配置中的技能
        /// </summary>
        public override void InitOver(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet, CareerSkill init)
        {
            // This guard checks only pet data and level, not the CSV entry, so the LaunchBuff
            // below is attached even when Init found no single value for the level and so did not
            // tune or pass on the buff.
            PetSkillData skill_data = pet_info.GetSkill(CT_PET_SKILL_ID_);
            if (skill_data != null && skill_data.PetSkillLevel > 0)
            {
                // One LaunchBuff instance is created here and assigned to every matching key frame
                // of both skills below.
                LaunchBuff launchBuff = new LaunchBuff();
                // The buff id is this skill's own id, the same one under which Init fetched and
                // tuned the buff template.
                launchBuff.BuffID = CT_PET_SKILL_ID_;

                // The lookup goes through the CareerSkill passed in, so the templates it holds are
                // the ones changed; if 30211009 is not found, that skill is skipped.
                SkillTemplate skill_sg = init.GetCareerSkillByID(Skill_PET_MJXL_30211009.CT_PET_SKILL_ID_);
                if (skill_sg != null)
                {
                    // Each action of the skill is walked, and within it each key frame.
                    foreach (var actionData in skill_sg.ActionQueue)
                    {
                        foreach (var keyFrame in actionData.KeyFrames)
                        {
                            // Only frames that carry an Attack are changed; any Buff already set
                            // on that attack is replaced.
                            if (keyFrame.Attack != null)
                            {
                                keyFrame.Attack.Buff = launchBuff;
                            }
                        }
                    }
                }

                // Handled on its own: a missing 30211009 does not stop this one, and the reverse.
                SkillTemplate skill_tgy = init.GetCareerSkillByID(Skill_PET_MJXL_30211010.CT_PET_SKILL_ID_);
                if (skill_tgy != null)
                {
                    foreach (var actionData in skill_tgy.ActionQueue)
                    {
                        foreach (var keyFrame in actionData.KeyFrames)
                        {
                            // The same rule as above: frames without an Attack are left alone and
                            // any earlier Buff is overwritten.
                            if (keyFrame.Attack != null)
                            {
                                keyFrame.Attack.Buff = launchBuff;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
