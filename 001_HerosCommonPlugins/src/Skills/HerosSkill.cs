/*
 * Declares the attributes and base classes that HerosBattleSkill discovers by reflection, and the
 * mount skills built on them. Each skill reports a SkillCatgory, which is the registry key. Init
 * returns a cloned template that it adjusts for the owner, and InitOver is an optional hook that
 * runs once the whole CareerSkill exists. Each mount skill here fetches the template (and
 * sometimes the buff) with its own ID and reads a per-level value from the csv table. It writes
 * that value into the skill or buff properties when the entry holds exactly one number.
 */
using System;
using System.Collections.Generic;
using CommonLang;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Log;
using CommonLang.Property;
using CommonAI.Zone;
using HerosCommon.Plugins.CsvInit;

namespace HerosCommon.Plugins.Skills
{
    /// <summary>
    /// Marks a public static field as tunable; Desc is written as a "###" line in generated config
    /// and logged when the field is loaded.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldConfigurable : Attribute
    {
        public readonly string Desc;

        public FieldConfigurable(string desc)
        {
            Desc = desc;
        }
    }

    /// <summary>
    /// Every skill class needs this attribute, because config generation and CompareTo read Desc
    /// and Category without a null check.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SkillTypeAttribute : Attribute
    {
        public readonly string Desc;
        public readonly string Category;

        public SkillTypeAttribute(string desc, string catgory)
        {
            Desc = desc;
            Category = catgory;
        }
    }

    public abstract class AbstractSkill : IComparable<AbstractSkill>
    {
        protected readonly Logger log;

        public AbstractSkill()
        {
            // Each skill logs under the name of its concrete class, so the twelve-character class
            // name of one subtype becomes that subtype's logger name.
            log = LoggerFactory.GetLogger(this.GetType().Name);
        }

        public abstract int SkillCatgory { get; }

        /// <summary>
        /// Sorting is grouped by the attribute Category text and then by ascending SkillCatgory.
        /// </summary>
        public int CompareTo(AbstractSkill obj)
        {
            SkillTypeAttribute attr_this = PropertyUtil.GetAttribute<SkillTypeAttribute>(this.GetType());
            SkillTypeAttribute attr_that = PropertyUtil.GetAttribute<SkillTypeAttribute>(obj.GetType());

            int ct = attr_this.Category.CompareTo(attr_that.Category);
            if (ct != 0)
            {
                return ct;
            }

            // The subtraction gives the order's sign; for example, 30211001 against 30211003 gives
            // -2, so the lower ID sorts first.
            return this.SkillCatgory - obj.SkillCatgory;
        }
    }

    public abstract class UnitSkill : AbstractSkill
    {        
        /// <summary>
        /// Called once per unit being built on a shared instance, so per-unit data should come from
        /// info and unit rather than be kept in the object. Returning null contributes no template.
        /// </summary>
        public abstract SkillTemplate Init(HerosUnitSkillInfo info, VirtualUnit unit);

        /// <summary>
        /// Runs after every skill's Init, in reverse order of registration, so it can adjust any
        /// template already placed in the CareerSkill.
        /// </summary>
        public virtual void InitOver(HerosUnitSkillInfo info, VirtualUnit unit, CareerSkill init) { }
    }

    public abstract class PetSkill : AbstractSkill
    {
        /// <summary>
        /// The mount version also receives the master unit alongside the pet.
        /// </summary>
        public abstract SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet);
        public virtual void InitOver(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet, CareerSkill init) { }
    }
   
    /// <summary>
    /// The numbers in this description text are never read by Init; the applied ratio comes from
    /// the csv skillEffect entry.
    /// </summary>
    [SkillType("【烈焰狂狼】对前方小范围目标造成50%伤害,冷却4秒", "坐骑技能")]
    public class Skill_PET_LYKL_30211001 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211001;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            // The pet's own data for this ID decides whether the skill is adjusted; the template
            // is returned even when the pet lacks the skill or has it at level 0.
            PetSkillData petSkillData = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skill = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            if (petSkillData != null && petSkillData.PetSkillLevel > 0 && skill != null)
            {
                SkillItem skillIteml = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                // skillEffect is keyed by level minus one, so level 1 reads key 0. The csv row
                // must exist, because skillIteml is dereferenced without a check.
                if ( skillIteml.skillEffect.TryGetValue(petSkillData.PetSkillLevel - 1, out value))
                {
                    // Only a one-number entry is applied; any other length leaves the cloned
                    // template's ratio as the manager stored it.
                    if (value.Count == 1)
                    {
                        HerosSkillProperties prop = skill.Properties as HerosSkillProperties;
                        // Sets the damage ratio on the clone, so other pets keep their own value.
                        prop.SkillRatioPrecent = value[0];
                    }
                }
            }            
            return skill;
        }        
    }

    [SkillType("【烈焰狂狼】对前方小范围目标造成70%伤害，附带流血buff，每秒掉攻击的5%的血，持续4秒，冷却8秒", "坐骑技能")]
    public class Skill_PET_LYKL_30211002 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211002;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData petSkillData = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemp = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            // The buff template shares the skill's ID; it is fetched before the level check and
            // not checked for null.
            BuffTemplate buffTemp = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (petSkillData != null && petSkillData.PetSkillLevel > 0 && skillTemp != null)
            {
                SkillItem skillItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                if (skillItem.skillEffect.TryGetValue(petSkillData.PetSkillLevel - 1, out value))
                {
                    if (value.Count == 1)
                    {
                        // This buff is registered with the pet as it stands, without any property
                        // change; only the skill ratio takes the table value.
                        pet.RegistSendBuff(buffTemp);
                        HerosSkillProperties prop = skillTemp.Properties as HerosSkillProperties;
                        prop.SkillRatioPrecent = value[0];
                    }
                }
            }
            return skillTemp;
        }
    }
    [SkillType("【烈焰狂狼】加buff，增加攻击12，持续5秒,冷却12秒", "坐骑技能")]
    public class Skill_PET_LYKL_30211003 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211003;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData petSkillData = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemp = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            BuffTemplate buffTemp = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (petSkillData != null && petSkillData.PetSkillLevel > 0 && skillTemp != null)
            {
                SkillItem skillItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                if (skillItem.skillEffect.TryGetValue(petSkillData.PetSkillLevel - 1, out value))
                {
                    if (value.Count == 1)
                    {
                        // Requires the buff template to exist, since buffTemp.Properties is
                        // dereferenced directly; the table value is written before the buff is
                        // registered with the pet.
                        HerosBuffProperties buffProp = buffTemp.Properties as HerosBuffProperties;
                        buffProp.NormalAttack_Pct = value[0];
                        pet.RegistSendBuff(buffTemp);
                    }
                }
            }
            return skillTemp;
        }
    }
    [SkillType("【烈焰狂狼】对周围目标造成110%伤害，并附加减防buff，减少40点防御，buff持续5秒，冷却10秒", "坐骑技能")]
    public class Skill_PET_LYKL_30211004 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211004;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData petSkillData = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemp = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            BuffTemplate buffTemp = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (petSkillData != null && petSkillData.PetSkillLevel > 0 && skillTemp != null)
            {
                SkillItem skillItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                if (skillItem.skillEffect.TryGetValue(petSkillData.PetSkillLevel - 1, out value))
                {
                    if (value.Count == 1)
                    {
                        HerosBuffProperties buffProp = buffTemp.Properties as HerosBuffProperties;
                        // The table value is negated, so an entry of 40 becomes a defence change
                        // of -40.
                        buffProp.NormalDefense = -value[0];
                        pet.RegistSendBuff(buffTemp);
                    }
                }
            }
            return skillTemp;
        }
    }
    [SkillType("【紫魅凶狼】对前方小范围目标造成50%伤害,冷却4秒", "坐骑技能")]
    public class Skill_PET_ZMXL_30211005 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211005;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData petSkillData = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skill = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            if (petSkillData != null && petSkillData.PetSkillLevel > 0 && skill != null)
            {
                SkillItem skillIteml = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                if (skillIteml.skillEffect.TryGetValue(petSkillData.PetSkillLevel - 1, out value))
                {
                    if (value.Count == 1)
                    {
                        HerosSkillProperties prop = skill.Properties as HerosSkillProperties;
                        prop.SkillRatioPrecent = value[0];
                    }
                }
            }
            return skill;
        }
    }

    [SkillType("【紫魅凶狼】对前方小范围距离造成2次伤害，每次40%伤害，冷却12秒", "坐骑技能")]
    public class Skill_PET_ZMXL_30211006 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211006;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData petSkillData = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skill = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            if (petSkillData != null && petSkillData.PetSkillLevel > 0 && skill != null)
            {
                SkillItem skillIteml = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                if (skillIteml.skillEffect.TryGetValue(petSkillData.PetSkillLevel - 1, out value))
                {
                    if (value.Count == 1)
                    {
                        HerosSkillProperties prop = skill.Properties as HerosSkillProperties;
                        prop.SkillRatioPrecent = value[0];
                    }
                }
            }
            return skill;
        }
    }

    [SkillType("【紫魅凶狼】加buff，增加暴击12，持续5秒,冷却12秒", "坐骑技能")]
    public class Skill_PET_ZMXL_30211007 : PetSkill 
    {
        public const int CT_PET_SKILL_ID_ = 30211007;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData petSkillData = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemp = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            BuffTemplate buffTemp = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (petSkillData != null && petSkillData.PetSkillLevel > 0 && skillTemp != null)
            {
                SkillItem skillItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                if (skillItem.skillEffect.TryGetValue(petSkillData.PetSkillLevel - 1, out value))
                {
                    if (value.Count == 1)
                    {
                        HerosBuffProperties buffProp = buffTemp.Properties as HerosBuffProperties;
                        // The table value is applied as a positive critical amount on the buff.
                        buffProp.Critical = value[0];
                        pet.RegistSendBuff(buffTemp);
                    }
                }
            }
            return skillTemp;
        }
    }
    [SkillType("【紫魅凶狼】对周围目标造成80%伤害，并增加减攻debuff，减少攻击20点，buff持续5秒，冷却10秒", "坐骑技能")]
    public class Skill_PET_ZMXL_30211008 : PetSkill
    {
        public const int CT_PET_SKILL_ID_ = 30211008;
        public override int SkillCatgory
        {
            get { return CT_PET_SKILL_ID_; }
        }

        public override SkillTemplate Init(HerosUnitData.PetInfo pet_info, VirtualUnit master, VirtualUnit pet)
        {
            PetSkillData petSkillData = pet_info.GetSkill(CT_PET_SKILL_ID_);
            SkillTemplate skillTemp = HerosBattleSkill.GetSkillTemplate(CT_PET_SKILL_ID_);
            BuffTemplate buffTemp = HerosBattleSkill.GetBuffTemplate(CT_PET_SKILL_ID_);
            if (petSkillData != null && petSkillData.PetSkillLevel > 0 && skillTemp != null)
            {
                SkillItem skillItem = HerosFormula.csv.GetSkill(CT_PET_SKILL_ID_);
                List<int> value = null;
                if (skillItem.skillEffect.TryGetValue(petSkillData.PetSkillLevel - 1, out value))
                {
                    if (value.Count == 1)
                    {
                        HerosBuffProperties buffProp = buffTemp.Properties as HerosBuffProperties;
                        // Negated like the defence buff, so an entry of 20 becomes an attack
                        // change of -20.
                        buffProp.NormalAttack = -value[0];
                        pet.RegistSendBuff(buffTemp);
                    }
                }
            }
            return skillTemp;
        }
    }
}
