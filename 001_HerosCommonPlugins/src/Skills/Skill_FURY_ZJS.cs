/*
 * Skill type whose category and template IDs are both the static value 100000. Init ignores its
 * arguments and returns whatever HerosBattleSkill.GetSkillTemplate gives for that ID.
 */
using CommonAI.Zone;

namespace HerosCommon.Plugins.Skills
{
    [SkillType("魔射手", "必杀技")]
    public class Skill_FURY_ZJS : UnitSkill
    {
        // SkillData
        public static int SK_ZJS_必杀_ = 100000;
        // SkillCatgory
        public static int CT_ZJS_必杀_ = 100000;

        public override int SkillCatgory { get { return CT_ZJS_必杀_; } }
        public override SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit)
        {
            SkillTemplate template = HerosBattleSkill.GetSkillTemplate(SK_ZJS_必杀_);
            return template;
        }
    }
}
