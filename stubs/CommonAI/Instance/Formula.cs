// Stand-in for the battle engine's rule hooks (CommonAI.Zone.Instance.Formula); not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CommonLang.Concurrent;
using CommonAI.Zone.ZoneEditor;

namespace CommonAI.Zone.Instance.Formula
{
    /// <summary>
    /// The game rules the engine asks of the plug-in. The defaults are the engine's plain rules
    /// (the flat attack is the damage, everything is allowed).
    /// </summary>
    public abstract partial class IFormula
    {
        public virtual void OnEditorSaving(DirectoryInfo data_root, List<FileInfo> savedfiles, AtomicFloat progress_percent)
        {
        }
        public virtual void OnEditorPluginSaved(EditorTemplatesData datas, List<XmlDocument> xls2csv, DirectoryInfo xls_dir, List<FileInfo> savedfiles, AtomicFloat progress_percent)
        {
        }
        public virtual void InitPluginsData(EditorTemplates data_root)
        {
        }
        public virtual void BindLogger(CommonLang.Log.Logger log)
        {
        }
        public virtual int OnHit(InstanceUnit attacker, AttackSource source, InstanceUnit target)
        {
            return source.Attack.Attack;
        }
        public virtual void OnTriggerStart(InstanceUnit unit, InstanceUnit.TriggerState trigger, InstanceUnit target)
        {
        }
        public virtual bool TryLaunchSkill(InstanceUnit unit, InstanceUnit.SkillState skill)
        {
            return true;
        }
        public virtual bool TryResetSkill(InstanceUnit owner)
        {
            return true;
        }
        public virtual bool TryLaunchSpell(InstanceUnit launcher, ref SpellTemplate spell)
        {
            return true;
        }
        public virtual bool TryAddBuff(InstanceUnit owner, InstanceUnit sender, ref BuffTemplate buff)
        {
            return true;
        }
        public virtual bool TryLaunchTrigger(InstanceUnit owner, UnitTriggerTemplate trigger, CommonAI.Zone.UnitTriggers.BaseTriggerEvent evt, AttackSource source)
        {
            return true;
        }
        public virtual bool TrySummonUnit(InstanceUnit owner, SummonUnit summon, ref UnitInfo summonUnit, ref string name)
        {
            return true;
        }
        public virtual void OnUnitDead(InstanceUnit target, InstanceUnit killer)
        {
        }
        public virtual void OnUnitRemoved(InstanceUnit unit)
        {
        }
        public virtual void OnBuffBegin(InstanceUnit unit, InstanceUnit.BuffState buff, InstanceUnit sender)
        {
        }
        public virtual void OnBuffUpdate(InstanceUnit unit, InstanceUnit.BuffState buff, int time)
        {
        }
        public virtual void OnBuffEnd(InstanceUnit unit, InstanceUnit.BuffState buff, string result)
        {
        }
        public virtual void OnUpdateTriggerSkill(InstanceUnit unit, int time)
        {
        }
        public virtual void OnGotInventoryItem(InstanceUnit unit, ItemTemplate item)
        {
        }
        public virtual void OnLostInventoryItem(InstanceUnit unit, ItemTemplate item)
        {
        }
        public virtual void OnUseItem(InstanceUnit unit, ItemTemplate item, InstanceUnit creater)
        {
        }
        public virtual void OnZoneHandleNetMessage(InstanceZone zone, CommonAI.Zone.Action action)
        {
        }
        public virtual void OnUnitHandleNetMessage(InstanceUnit unit, ObjectAction action)
        {
        }
    }

    /// <summary>Where a hit comes from: its attack and the skill, spell or buff that made it.</summary>
    public partial class AttackSource
    {
        public AttackProp Attack;
        public SkillTemplate FromSkill;
        public SpellTemplate FromSpell;
        public BuffTemplate FromBuff;
        public InstanceUnit.SkillState FromSkillState;
        public AttackSource(AttackProp attack)
        {
            Attack = attack;
        }
        /// <summary>Set by the formula: the hit was critical.</summary>
        public bool OutIsCritical { get; set; }
        /// <summary>Set by the formula: false when the hit does no damage (e.g. invincible target).</summary>
        public bool OutIsDamage { get; set; } = true;
    }
}
