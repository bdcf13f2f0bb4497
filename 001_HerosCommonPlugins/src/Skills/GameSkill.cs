/*
 * Describes one learned skill as a category ID, a template ID and a level, and exposes the
 * category ID and the level through IGameSkillData.
 */
using System;

using CommonLang.IO;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;

namespace HerosCommon.Plugins.Skills
{
    [Desc("技能学习点")]
    public class GameSkill : System.ICloneable, IGameSkillData
    {
        [Desc("服务端技能ID")]
        public int SkillCatgoryID;
        [Desc("技能品质")]
        public int SkillTemplateID;
        [Desc("技能等级")]
        public int Level;
        #region IGameSkillData 成员
        /// <summary>
        /// SkillID reports SkillCatgoryID, not SkillTemplateID, so code that sees only the
        /// interface never sees the template ID.
        /// </summary>
        public int SkillID { get { return SkillCatgoryID; } }
        public int SkillLevel { get { return Level; } }
        #endregion

        #region ICloneable 成员

        /// <summary>
        /// Copies all three ints into a new instance.
        /// </summary>
        public object Clone()
        {
            GameSkill p = new GameSkill();
            p.SkillCatgoryID = SkillCatgoryID;
            p.SkillTemplateID = SkillTemplateID;
            p.Level = Level;
            return p;
        }

        #endregion

        /// <summary>
        /// Shows only the category and the level; the template ID is left out.
        /// </summary>
        public override string ToString()
        {
            return String.Format("技能:Catgory={0} Level={1}", SkillCatgoryID, Level);
        }
    }
}
