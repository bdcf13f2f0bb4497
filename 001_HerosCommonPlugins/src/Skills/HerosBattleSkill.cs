/*
 * Keeps a registry of skill logic objects and uses it to turn a unit's or a mount's skill data
 * into a CareerSkill holding cloned skill templates. The static constructor creates one instance
 * of each UnitSkill and PetSkill subtype found by reflection, and Reset indexes those instances by
 * SkillCatgory. GenSampleSkillConfig writes the public static fields of every skill type as
 * "Type.Field , value" lines, and LoadSkillConfig reads that format back into the fields and then
 * calls Reset. BeginInit must supply the TemplateManager before HerosInitSkill or
 * HerosInitPetSkill run, because every template lookup reads it. All skill objects are shared by
 * every unit that gets built.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CommonLang;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Log;
using CommonLang.Property;
using CommonAI.Zone;
using HerosCommon.Plugins.CsvInit;

namespace HerosCommon.Plugins.Skills
{
    public static class HerosBattleSkill
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so this logger already
        /// exists when registration logs each type; the nested builder classes also log through it.
        /// </summary>
        private static readonly Logger log = LoggerFactory.GetLogger("HerosBattleSkill");

        /// <summary>
        /// Kept apart from the reflected instances and used directly by HerosInitSkill as the
        /// normal attack for three of the career innates. The same object serves every unit.
        /// </summary>
        private static UnitSkill ZJS_NormalAttack = new Skill_ZJS_NormalAttack();
        private static UnitSkill MSS_NormalAttack = new Skill_MSS_NormalAttack();  
        
        /// <summary>
        /// Holds the non-zero SkillCatgory values mapped to the shared skill instance; Reset
        /// rebuilds it and HerosInitSkill looks skills up in it.
        /// </summary>
        private static readonly IDictionary<int, UnitSkill> UnitSkillMap = new SortedDictionary<int, UnitSkill>();
        /// <summary>
        /// One instance per registered type, including types whose category is 0; config generation
        /// and loading work from this list, not from the map.
        /// </summary>
        private static readonly List<UnitSkill> UnitSkillAllTypes = new List<UnitSkill>();

        private static readonly IDictionary<int, PetSkill> PetSkillMap = new SortedDictionary<int, PetSkill>();
        private static readonly List<PetSkill> PetSkillAllTypes = new List<PetSkill>();
        /// <summary>
        /// Null until BeginInit is called; each Get*Template method dereferences it without a
        /// check.
        /// </summary>
        private static TemplateManager s_templates;

        /// <summary>
        /// Must run before any template lookup, which includes both InitSkills methods and every
        /// skill Init.
        /// </summary>
        public static void BeginInit(TemplateManager tempates)
        {
            s_templates = tempates;
        }

        /// <summary>
        /// Runs once, on first use of the class, and fills both type lists from the assembly that
        /// declares each base class before indexing them.
        /// </summary>
        static HerosBattleSkill()
        {           
            Type parent = typeof(UnitSkill);
            foreach (Type type in ReflectionUtil.GetNoneVirtualSubTypes(parent, parent.Assembly))
            {
                UnitSkill skill = ReflectionUtil.CreateInstance(type) as UnitSkill;
                log.Info("Regist skill : " + type.FullName);
                UnitSkillAllTypes.Add(skill);
            }
            Type Petparent = typeof(PetSkill);
            foreach (Type type in ReflectionUtil.GetNoneVirtualSubTypes(Petparent, Petparent.Assembly))
            {
                PetSkill skill = ReflectionUtil.CreateInstance(type) as PetSkill;
                log.Info("Regist skill : " + type.FullName);
                PetSkillAllTypes.Add(skill);
            }

            Reset();
        }


        /// <summary>
        /// Only entries with a non-zero SkillCatgory reach the maps, so a 0-category type can still
        /// be configured but can never be looked up by ID. Non-zero categories must be unique:
        /// SortedDictionary.Add throws on a duplicate key, and inside the static constructor that
        /// failure would stop the class from initialising.
        /// </summary>
        public static void Reset()
        {
            UnitSkillMap.Clear();
            foreach (UnitSkill skill in UnitSkillAllTypes)
            {
                if (skill.SkillCatgory != 0)
                {
                    UnitSkillMap.Add(skill.SkillCatgory, skill);
                }
            }

            PetSkillMap.Clear();
            foreach (PetSkill skill in PetSkillAllTypes)
            {
                if (skill.SkillCatgory != 0)
                {
                    PetSkillMap.Add(skill.SkillCatgory, skill);
                }
            }
        }


        /// <summary>
        /// 生成一份样本配置
        /// </summary>
        /// <returns></returns>
        public static string GenSampleSkillConfig()
        {
            bool exist_annotation = HerosConfig.Instance.EDITOR_GEN_SKILL_CONFIG_ANNOTATION;

            StringBuilder builder = new StringBuilder();
            // Sorts the shared list in place through AbstractSkill.CompareTo (Category text first,
            // then SkillCatgory), so the list keeps this order for later calls; every type must
            // carry SkillTypeAttribute or the comparison dereferences null.
            UnitSkillAllTypes.Sort();
            foreach (UnitSkill skill in UnitSkillAllTypes)
            {
                Type type = skill.GetType();
                // attr_type is used without a null check, so each registered unit skill type needs
                // SkillTypeAttribute.
                SkillTypeAttribute attr_type = PropertyUtil.GetAttribute<SkillTypeAttribute>(type);
                builder.AppendLine("#################################################################");
                builder.AppendLine(string.Format("### {0} Catgory={1}", attr_type.Category, skill.SkillCatgory));
                // A multi-line description is written as separate lines, each prefixed with "###
                // ".
                foreach (string desc in attr_type.Desc.Split('\n'))
                {
                    builder.AppendLine(string.Format("### {0}", desc));
                }
                builder.AppendLine("#################################################################");
                // GetFields without binding flags returns only public fields, and the static test
                // keeps the static ones, const fields included, so a pet skill's CT_PET_SKILL_ID_
                // is listed too.
                foreach (System.Reflection.FieldInfo field in type.GetFields())
                {
                    if (field.IsStatic && field.IsPublic)
                    {
                        FieldConfigurable attr = PropertyUtil.GetAttribute<FieldConfigurable>(field);
                        object value = field.GetValue(null);
                        string value_str = Parser.ObjectToString(value);

                        // The FieldConfigurable description is written only when the HerosConfig
                        // annotation switch is on; the field line itself is always written.
                        if (attr != null && exist_annotation)
                        {
                            builder.AppendLine("### " + attr.Desc);
                        }
                        // Produces the "TypeName.FieldName , value" layout that LoadSkillConfig
                        // splits back into type name and field name.
                        builder.AppendLine(string.Format("{0}.{1} , {2}", type.Name, field.Name, value_str));
                    }
                }
                builder.AppendLine();
                builder.AppendLine();
            }

            // Pet skills get the same treatment, except the header puts Catgory before the
            // category text.
            PetSkillAllTypes.Sort();
            foreach (PetSkill skill in PetSkillAllTypes)
            {
                Type type = skill.GetType();
                SkillTypeAttribute attr_type = PropertyUtil.GetAttribute<SkillTypeAttribute>(type);
                builder.AppendLine("#################################################################");
                builder.AppendLine(string.Format("### Catgory={0} {1}",  skill.SkillCatgory, attr_type.Category));
                foreach (string desc in attr_type.Desc.Split('\n'))
                {
                    builder.AppendLine(string.Format("### {0}", desc));
                }
                builder.AppendLine("#################################################################");
                foreach (System.Reflection.FieldInfo field in type.GetFields())
                {
                    if (field.IsStatic && field.IsPublic)
                    {
                        FieldConfigurable attr = PropertyUtil.GetAttribute<FieldConfigurable>(field);
                        object value = field.GetValue(null);
                        string value_str = Parser.ObjectToString(value);

                        if (attr != null && exist_annotation)
                        {
                            builder.AppendLine("### " + attr.Desc);
                        }
                        builder.AppendLine(string.Format("{0}.{1} , {2}", type.Name, field.Name, value_str));
                    }
                }
                builder.AppendLine();
                builder.AppendLine();
            }

            return builder.ToString();
        }

        /// <summary>
        /// 先生成一份样本配置
        /// 修改配置，然后重新载入
        /// </summary>
        /// <param name="csv"></param>
        public static void LoadSkillConfig(string csv)
        {
            // Keys are simple type names, so a unit skill type and a pet skill type with the same
            // name would make Add throw here.
            IDictionary<string, object> allConfigurableTypes = new SortedDictionary<string, object>();
            foreach (UnitSkill skill in UnitSkillAllTypes)
            {
                allConfigurableTypes.Add(skill.GetType().Name, skill);
            }
            foreach (PetSkill skill in PetSkillAllTypes)
            {
                allConfigurableTypes.Add(skill.GetType().Name, skill);
            }

            Properties properties = new Properties();
            // Splits the text into key/value pairs using "," as the separator; the keys are
            // matched against the "Type.Field" names below.
            properties.ParseText(csv, ",");
            foreach (KeyValuePair<string, string> kv in properties)
            {
                try
                {
                    // The split happens only at the first dot, so "Skill_A.Ratio" gives type
                    // "Skill_A" and field "Ratio". A key with no dot is skipped.
                    string[] key = kv.Key.Split(new char[] { '.' }, 2);
                    if (key.Length != 2) continue;
                    string type_name = key[0];
                    string field_name = key[1];
                    // Keys whose type part names no registered skill type are ignored without
                    // logging.
                    if (allConfigurableTypes.ContainsKey(type_name))
                    {
                        object type = allConfigurableTypes[type_name];
                        // GetField finds only public fields; for a name the type lacks it returns
                        // null, field.FieldType then throws, and the catch reports the key.
                        System.Reflection.FieldInfo field = type.GetType().GetField(field_name);
                        FieldConfigurable attrField = PropertyUtil.GetAttribute<FieldConfigurable>(field);

                        object value = Parser.StringToObject(kv.Value, field.FieldType);
                        // A value that does not parse is logged and leaves the field as it was;
                        // the remaining entries are still processed.
                        if (value != null)
                        {
                            // The null target sets the static field, so the new value is seen by
                            // every unit whose skills are built afterwards.
                            field.SetValue(null, value);
                            if (attrField != null)
                            {
                                log.Info("### " + attrField.Desc);
                            }
                            log.Info(" ---------------------    " + kv.Key + " = " + kv.Value);
                        }
                        else
                        {
                            log.Error("无法解析配置项 : " + kv.Key + " = " + kv.Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("无法解析配置项 : " + kv.Key + " = " + kv.Value + " : " + ex.Message, ex);
                }
            }

            // Rebuilds the category maps once all static values have been applied.
            Reset();
        }


        /// <summary>
        /// 构建经过嵌套处理的技能模版
        /// </summary>
        public class HerosInitSkill
        {
            private readonly HerosUnitSkillInfo info;
            private readonly VirtualUnit unit;

            public HerosInitSkill(HerosUnitSkillInfo info, VirtualUnit unit)
            {
                this.info = info;
                this.unit = unit;
            }

            /// <summary>
            /// Builds the unit's CareerSkill in three steps: it picks the normal attack, gathers
            /// templates from the skill table and from the registered UnitSkill objects, and then
            /// runs every collected skill's InitOver hook.
            /// </summary>
            public CareerSkill InitSkills()
            {
                List<UnitSkill> initSkill = new List<UnitSkill>();

                // 职业天赋
                SkillTemplate baseAttack = null;
                List<SkillTemplate> skills = new List<SkillTemplate>();
                // The three ZJS_ innates share one normal-attack object and the three MSS_ innates
                // share the other; the chosen object is added to initSkill first, so its InitOver
                // runs last.
                switch (info.CharacterInnate)
                {
                    case CareerInnate.CAREER_INNATE_ZJS_KJ:
                    case CareerInnate.CAREER_INNATE_ZJS_MR:
                    case CareerInnate.CAREER_INNATE_ZJS_GW:
                        baseAttack = HerosBattleSkill.ZJS_NormalAttack.Init(info, unit);
                        initSkill.Add(HerosBattleSkill.ZJS_NormalAttack);
                        break;
                    case CareerInnate.CAREER_INNATE_MSS_MY:
                    case CareerInnate.CAREER_INNATE_MSS_DL:
                    case CareerInnate.CAREER_INNATE_MSS_SY:
                        baseAttack = HerosBattleSkill.MSS_NormalAttack.Init(info, unit);
                        initSkill.Add(HerosBattleSkill.MSS_NormalAttack);
                        break;
                }

                // Any other innate, and a normal attack whose Init returns null, falls back to the
                // template named by the unit's base skill ID.
                if (baseAttack == null)
                {
                    baseAttack = HerosBattleSkill.GetSkillTemplate(unit.mInfo.BaseSkillID.SkillID);
                }


                // Each GameSkill can add up to two templates: one from the csv table path and one
                // from a registered UnitSkill with the same category.
                foreach (GameSkill info_skill in info.UnitSkills)
                {
                    if (info_skill.Level > 0)
                    {
                        SkillItem csv_skill = HerosFormula.csv.GetSkill(info_skill.SkillCatgoryID);
                        // Only csv rows with skillType below 3 get a table-driven template; a
                        // missing row skips this path without any error.
                        if (csv_skill != null && csv_skill.skillType < 3)
                        {
                            // The template ID is category*10 + templateID - 1; for example,
                            // category 1001 with template 2 gives 10011.
                            int skill_tmpl_id = info_skill.SkillCatgoryID * 10 + info_skill.SkillTemplateID - 1;
                            SkillTemplate template = HerosBattleSkill.GetSkillTemplate(skill_tmpl_id);
                            if (template != null)
                            {
                                HerosSkillProperties prop = template.Properties as HerosSkillProperties;
                                // Writes the level-dependent table data into the cloned template's
                                // properties before the template is kept.
                                csv_skill.InitData(info_skill.Level, ref prop);
                                skills.Add(template);
                            }
                        }
                    }
                    // This lookup does not depend on the skill's level, so a registered skill also
                    // initialises when Level is 0.
                    UnitSkill skill;
                    if (HerosBattleSkill.UnitSkillMap.TryGetValue(info_skill.SkillCatgoryID, out skill))
                    {
                        initSkill.Add(skill);
                        try
                        {
                            // A failing Init is logged and skipped, but the skill stays in
                            // initSkill, so its InitOver still runs.
                            SkillTemplate template = skill.Init(info, unit);
                            if (template != null)
                                skills.Add(template);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex.Message, ex);
                        }
                    }
                }

                CareerSkill job = new CareerSkill();
                job.BaseSkill = baseAttack;
                job.Skills = skills;
                // Runs InitOver in the reverse of the order the skills were added, after BaseSkill
                // and Skills are set, so each hook sees the complete CareerSkill. A throwing hook
                // is logged and the remaining hooks still run.
                for (int i = initSkill.Count - 1; i >= 0; i--)
                {
                    UnitSkill skill = initSkill[i];
                    try
                    {
                        skill.InitOver(info, unit, job);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex.Message, ex);
                    }
                }

                return job;
            }
        }

        public class HerosInitPetSkill
        {
            private readonly HerosUnitData.PetInfo petinfo;
            private readonly VirtualUnit master;
            private readonly VirtualUnit pet;

            public HerosInitPetSkill(HerosUnitData.PetInfo petinfo, VirtualUnit master, VirtualUnit pet)
            {
                this.petinfo = petinfo;
                this.master = master;
                this.pet = pet;
            }

            /// <summary>
            /// Works like the unit builder but uses only PetSkillMap: each skill at level 1 or
            /// above with a registered PetSkill contributes its Init template, and the InitOver
            /// hooks then run in reverse order.
            /// </summary>
            public CareerSkill InitSkills()
            {
                List<PetSkill> initPetSkill = new List<PetSkill>();
                List<SkillTemplate> skills = new List<SkillTemplate>();

                foreach (PetSkillData petSkillData in petinfo.PetSkills)
                {
                    if (petSkillData.PetSkillLevel > 0)
                    {
                        PetSkill skill;

                        if (HerosBattleSkill.PetSkillMap.TryGetValue(petSkillData.PetSkillID, out skill))
                        {

                            initPetSkill.Add(skill);
                            try
                            {
                                SkillTemplate template = skill.Init(petinfo, master, pet);
                                if (template != null)
                                    skills.Add(template);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex.Message, ex);
                            }
                        }
                    }
                }

                // BaseSkill is left unset for mounts.
                CareerSkill job = new CareerSkill();
                job.Skills = skills;
                for (int i = initPetSkill.Count - 1; i >= 0; i--)
                {
                    PetSkill skill = initPetSkill[i];
                    try
                    {
                        skill.InitOver(petinfo, master, pet, job);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex.Message, ex);
                    }
                }

                return job;
            }
        }

        /// <summary>
        /// Returns the result of Clone, not the object the manager holds, because skill Init
        /// methods write into the returned template's Properties. A missing ID returns null. The
        /// buff, spell and trigger getters below follow the same pattern.
        /// </summary>
        public static SkillTemplate GetSkillTemplate(int skillTemplateID)
        {
            SkillTemplate template = s_templates.getSkill(skillTemplateID);
            if (template != null)
            {
                template = template.Clone() as SkillTemplate;
            }
            return template;
        }

        public static BuffTemplate GetBuffTemplate(int templateID)
        {
            BuffTemplate template = s_templates.getBuff(templateID);
            if (template != null)
            {
                template = template.Clone() as BuffTemplate;
            }
            return template;
        }

        public static SpellTemplate GetSpellTemplate(int spellTemplateID)
        {
            SpellTemplate template = s_templates.getSpell(spellTemplateID);
            if (template != null)
            {
                template = template.Clone() as SpellTemplate;
            }
            return template;
        }

        public static UnitTriggerTemplate GetUnitTriggerTemplate(int triggerTemplateID)
        {
            UnitTriggerTemplate template = s_templates.getUnitTrigger(triggerTemplateID);
            if (template != null)
            {
                template = template.Clone() as UnitTriggerTemplate;
            }
            return template;
        }
    }

}
