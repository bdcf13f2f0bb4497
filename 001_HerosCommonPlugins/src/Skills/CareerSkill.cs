/*
 * Groups a base skill template with a list of further templates and finds one of them by skill ID.
 */
using System.Collections.Generic;

using CommonAI.Zone;

namespace HerosCommon.Plugins.Skills
{
    public class CareerSkill
    {
        public SkillTemplate BaseSkill;
        public List<SkillTemplate> Skills;
        /// <summary>
        /// Checks BaseSkill first, then scans Skills in order and returns the first template whose
        /// ID matches. Either field may be null, and null is returned when nothing matches.
        /// </summary>
        public SkillTemplate GetCareerSkillByID(int skillID)
        {
            if (BaseSkill != null && skillID == BaseSkill.ID)
            {
                return BaseSkill;
            }
            else if (Skills != null)
            {
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i].ID == skillID)
                        return Skills[i];
                }
            }
            return null;
        }
    }
}
