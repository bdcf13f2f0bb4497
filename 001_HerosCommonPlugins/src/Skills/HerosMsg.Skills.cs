/*
 * Defines two serialisable skill-data messages: one carries a unit's career innate and its list of
 * skills, the other carries a single mount skill ID and level. Each class writes and reads its
 * fields as 32-bit integers in one fixed order, so WriteExternal and ReadExternal must change
 * together.
 */
using System;
using System.Collections.Generic;
using CommonLang;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;
using CommonAI.Zone;


namespace HerosCommon.Plugins.Skills
{
    [MessageType(659456)]
    [Desc("单位天赋数据")]
    public class HerosUnitSkillInfo : IExternalizable, ICloneable
    {        
        [Desc("职业天赋")]
        public CareerInnate CharacterInnate = CareerInnate.NA;
        [Desc("所有技能")]
        public List<GameSkill> UnitSkills = new List<GameSkill>();

        public HerosUnitSkillInfo() { }

        /// <summary>
        /// Searches the list in order, returns the first skill with a matching category, and
        /// returns null when there is none.
        /// </summary>
        public GameSkill GetSkillCatgory(int catgory)
        {
            foreach (GameSkill info in this.UnitSkills)
            {
                if (info.SkillCatgoryID == catgory)
                {
                    return info;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return string.Format("职业天赋:{0} - [{1}]个技能", CharacterInnate, UnitSkills.Count);
        }

        #region ICloneable Members

        public object Clone()
        {
            HerosUnitSkillInfo clone = new HerosUnitSkillInfo();
            clone.CharacterInnate = this.CharacterInnate;
            // The clone gets a new list built by CUtils.CloneList, so adding or removing entries
            // on it leaves the original list unchanged.
            clone.UnitSkills = CUtils.CloneList<GameSkill>(this.UnitSkills);
            return clone;
        }

        #endregion

        #region IExternalizable Members

        /// <summary>
        /// Wire layout is innate, count, then a (category, template, level) triple for each skill;
        /// two skills take 4 + 4 + 2*12 = 32 bytes.
        /// </summary>
        public void WriteExternal(IOutputStream output)
        {
            output.PutS32((int)this.CharacterInnate);

            output.PutS32(this.UnitSkills.Count);
            for (int i = 0; i < this.UnitSkills.Count; i++)
            {
                output.PutS32(this.UnitSkills[i].SkillCatgoryID);
                output.PutS32(this.UnitSkills[i].SkillTemplateID);
                output.PutS32(this.UnitSkills[i].Level);
            }

        }

        public void ReadExternal(IInputStream input)
        {
            // The innate is read first to keep stream order, but it is assigned only after the
            // list has been read.
            int innate = input.GetS32();

            int count = input.GetS32();
            // Clearing first lets a reused instance be read again without keeping entries from an
            // earlier read.
            this.UnitSkills.Clear();

            for (int i = 0; i < count; i++)
            {
                GameSkill skill = new GameSkill();
                skill.SkillCatgoryID = input.GetS32();
                skill.SkillTemplateID = input.GetS32();
                skill.Level = input.GetS32();
                UnitSkills.Add(skill);
            }            

            // An integer outside CareerInnate leaves CharacterInnate unchanged, which is NA on a
            // freshly built instance.
            if (Enum.IsDefined(typeof(CareerInnate), innate))
            {
                this.CharacterInnate = (CareerInnate)innate;
            }
        }

        #endregion
    }

    [MessageType(659712)]
    public class PetSkillData : IExternalizable, ICloneable, IGameSkillData
    {
        [Desc("坐骑技能的唯一标识")]
        public int  PetSkillID;
        [Desc("技能等级")]
        public int PetSkillLevel;

        public PetSkillData() { }

        /// <summary>
        /// SkillID and SkillLevel expose the two fields through IGameSkillData under generic names.
        /// </summary>
        public int SkillID
        {
            get { return PetSkillID; }
        }

        public int SkillLevel
        {
            get { return PetSkillLevel; }
        }

        public void WriteExternal(IOutputStream output)
        {
            output.PutS32(PetSkillID);
            output.PutS32(PetSkillLevel);           
        }

        public void ReadExternal(IInputStream input)
        {
            this.PetSkillID = input.GetS32();
            this.PetSkillLevel = input.GetS32();

        }

        public object Clone()
        {
            PetSkillData skill = new PetSkillData();
            skill.PetSkillID = this.PetSkillID;
            skill.PetSkillLevel  = this.PetSkillLevel;
            return skill;
        }

        public override string ToString()
        {
            return string.Format("技能:PetSkillID={0} Level={1}", this.PetSkillID, this.PetSkillLevel);
        }
    }
}
