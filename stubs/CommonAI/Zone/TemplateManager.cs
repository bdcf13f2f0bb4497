// Stand-in for the battle engine's template registry (CommonAI.Zone); not the engine.
using System;
using System.Collections.Generic;
using CommonLang;
using CommonLang.IO;
using CommonLang.Log;
using CommonAI.Zone.Instance;
using CommonAI.Zone.Instance.Formula;

namespace CommonAI.Zone
{
    /// <summary>
    /// Holds every template by ID, and (statically) the plug-in's factory, its formula and the
    /// message codec the zone's binary data goes through.
    /// </summary>
    public partial class TemplateManager
    {
        private static InstanceZoneFactory s_factory;
        private static IFormula s_formula;
        private static ICommonConfig s_config;
        private static MessageFactoryGenerator s_codec;

        /// <summary>
        /// Sets the plug-in: its formula becomes the rules of every zone, gets the engine's logger,
        /// and its common config is made.
        /// </summary>
        public static void setFactory(InstanceZoneFactory factory)
        {
            s_factory = factory;
            s_formula = factory.Formula;
            s_formula.BindLogger(LoggerFactory.GetLogger("Formula"));
            s_config = factory.CreateCommonCFG();
        }

        public static InstanceZoneFactory Factory { get { return s_factory; } }
        public static IFormula Formula { get { return s_formula; } }
        public static ICommonConfig CommonCFG { get { return s_config; } }
        public static MessageFactoryGenerator MessageCodec
        {
            get { return s_codec; }
            set { s_codec = value; }
        }

        private readonly HashMap<int, UnitInfo> mUnits = new HashMap<int, UnitInfo>();
        private readonly HashMap<int, SkillTemplate> mSkills = new HashMap<int, SkillTemplate>();
        private readonly HashMap<int, BuffTemplate> mBuffs = new HashMap<int, BuffTemplate>();
        private readonly HashMap<int, SpellTemplate> mSpells = new HashMap<int, SpellTemplate>();
        private readonly HashMap<int, ItemTemplate> mItems = new HashMap<int, ItemTemplate>();
        private readonly HashMap<int, UnitTriggerTemplate> mTriggers = new HashMap<int, UnitTriggerTemplate>();

        public TemplateManager()
        {
        }

        /// <summary>Registers the templates of the editor data.</summary>
        public TemplateManager(CommonAI.Zone.ZoneEditor.EditorTemplatesData data)
        {
            foreach (UnitInfo u in data.Units.Values) { addUnit(u); }
            foreach (SkillTemplate s in data.Skills.Values) { addSkill(s); }
            foreach (BuffTemplate b in data.Buffs.Values) { addBuff(b); }
            foreach (SpellTemplate s in data.Spells.Values) { addSpell(s); }
            foreach (ItemTemplate i in data.Items.Values) { addItem(i); }
            foreach (UnitTriggerTemplate t in data.UnitTriggers.Values) { addUnitTrigger(t); }
        }

        public void addUnit(UnitInfo t) { mUnits.Put(t.ID, t); }
        public void addSkill(SkillTemplate t) { mSkills.Put(t.ID, t); }
        public void addBuff(BuffTemplate t) { mBuffs.Put(t.ID, t); }
        public void addSpell(SpellTemplate t) { mSpells.Put(t.ID, t); }
        public void addItem(ItemTemplate t) { mItems.Put(t.ID, t); }
        public void addUnitTrigger(UnitTriggerTemplate t) { mTriggers.Put(t.ID, t); }

        /// <summary>The template, or null when there is none with the ID.</summary>
        public UnitInfo getUnit(int id) { return mUnits.Get(id); }
        public SkillTemplate getSkill(int id) { return mSkills.Get(id); }
        public BuffTemplate getBuff(int id) { return mBuffs.Get(id); }
        public SpellTemplate getSpell(int id) { return mSpells.Get(id); }
        public ItemTemplate getItem(int id) { return mItems.Get(id); }
        public UnitTriggerTemplate getUnitTrigger(int id) { return mTriggers.Get(id); }

        public ICollection<UnitInfo> Units { get { return mUnits.Values; } }
    }

    /// <summary>The status of one buff on a unit, as shown to clients.</summary>
    public partial class UnitBuffStatus
    {
        public int BuffTemplateID;
        public int OverlayLevel;
        public int TimeLeftMS;
        public UnitBuffStatus()
        {
        }
        public UnitBuffStatus(int buffTemplateID, int overlayLevel, int timeLeftMS)
        {
            BuffTemplateID = buffTemplateID;
            OverlayLevel = overlayLevel;
            TimeLeftMS = timeLeftMS;
        }
    }
}

namespace CommonAI.Zone.Attributes
{
    /// <summary>Marks a field holding the ID of a template of the given type.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public partial class TemplateIDAttribute : System.Attribute
    {
        public readonly Type TemplateType;
        public TemplateIDAttribute(Type templateType)
        {
            TemplateType = templateType;
        }
    }

    /// <summary>Marks a field holding the level of a unit template.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public partial class TemplateLevelAttribute : System.Attribute
    {
    }

    /// <summary>Marks a field holding a resource (file) name.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public partial class ResourceIDAttribute : System.Attribute
    {
    }
}
