/*
 * Plugs the Heros rules into the zone engine. HerosZoneFactory hands out Heros-specific property
 * objects and one HerosFormula, whose hooks look up each involved unit's HerosUnitProperties and
 * forward the event to that object's Virtual member. InitPluginsData loads CSV data and starts
 * battle-skill setup once per process through a static loader. HerosQuestAdapter accepts quest
 * calls and does nothing with them, and HerosConfig holds editable defaults for battle formulas
 * and text prompts, publishing the most recently constructed instance through a static property.
 */
using System;
using System.Collections.Generic;

using CommonLang;
using CommonLang.Log;
using CommonLang.Property;
using CommonLang.Concurrent;

using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.Instance.Formula;
using CommonAI.Zone.ZoneEditor;
using HerosCommon.Plugins.Skills;

namespace HerosCommon.Plugins
{
	public class HerosFormula : IFormula
	{
		/// <summary>
		/// Static, so the loader is shared by every HerosFormula and outlives any single zone or
		/// factory.
		/// </summary>
		internal static XLSLoader xls;
		internal static CsvInit.CsvLoader csv;

		/// <summary>
		/// Does no saving of its own and reports the step as finished by setting progress straight
		/// to 1.0.
		/// </summary>
		public override void OnEditorSaving( System.IO.DirectoryInfo data_root, List<System.IO.FileInfo> savedfiles, AtomicFloat progress_percent)
		{
            progress_percent.GetAndSet(1.0f);
		}

        public override void OnEditorPluginSaved( EditorTemplatesData datas, List<System.Xml.XmlDocument> xls2csv, System.IO.DirectoryInfo xls_dir, List<System.IO.FileInfo> savedfiles, AtomicFloat progress_percent)
		{
		}

        /// <summary>
        /// The null check on the static csv makes loading and HerosBattleSkill.BeginInit run only
        /// on the first call; later calls, even with another data root, reuse that first load. csv
        /// is assigned before LoadInRuntime runs, so if loading throws, later calls skip it.
        /// </summary>
        public override void InitPluginsData(EditorTemplates data_root)
        {
            if (csv == null)
            {
                csv = new CsvInit.CsvLoader();
                csv.LoadInRuntime(data_root.DataRoot);
                HerosBattleSkill.BeginInit(data_root.Templates);
            }
        }

        /// <summary>
        /// The logger lands in a static on VirtualUnit, so one logger serves all units and the last
        /// call to BindLogger wins.
        /// </summary>
        public override void BindLogger(Logger log)
        {
            VirtualUnit.log = log;
        }
        
        /// <summary>
        /// These hooks require every involved unit's Info.Properties to be a HerosUnitProperties;
        /// the as cast gives null otherwise and the following Virtual access throws. Here the
        /// target's Virtual produces the returned value from the attacker's Virtual and the source.
        /// </summary>
        public override int OnHit(InstanceUnit attacker, AttackSource source, InstanceUnit targget)
        {
            HerosUnitProperties   att_p = attacker.Info.Properties as HerosUnitProperties;
            HerosUnitProperties tar_p = targget.Info.Properties as HerosUnitProperties;
            return tar_p.Virtual.OnHit(att_p.Virtual, source);
        }

        /// <summary>
        /// The unit that owns the trigger receives it together with the target's Virtual, so target
        /// must be non-null as well.
        /// </summary>
        public override void OnTriggerStart(InstanceUnit unit, InstanceUnit.TriggerState trigger, InstanceUnit target)
        {
            HerosUnitProperties unit_p =    unit.Info.Properties as HerosUnitProperties;
            HerosUnitProperties target_p = target.Info.Properties as HerosUnitProperties;
            unit_p.Virtual.OnTriggerStart(trigger,target_p.Virtual);
        }
        public override bool TryLaunchSkill(InstanceUnit unit, InstanceUnit.SkillState skill)
        {
            HerosUnitProperties unit_p = unit.Info.Properties as HerosUnitProperties;
            return unit_p.Virtual.TryLaunchSkill(skill);
        }
        public override bool TryResetSkill(InstanceUnit owner)
        {
            HerosUnitProperties unit_p = owner.Info.Properties as HerosUnitProperties;
            return unit_p.Virtual.TryResetSkill();
        }
        public override bool TryLaunchSpell(InstanceUnit launcher, ref SpellTemplate spell)
        {
            HerosUnitProperties unit_p = launcher.Info.Properties as HerosUnitProperties;
            return unit_p.Virtual.TryLaunchSpell(ref spell);
        }

        /// <summary>
        /// A unit with IgnoreStun refuses any buff that stuns or changes move speed, flat or
        /// percent, before the sender is consulted; a buff with MoveSpeed_Pct -30 and MoveSpeed 0
        /// is still rejected. Otherwise the sender's Virtual decides and, since buff is passed by
        /// ref, may replace it.
        /// </summary>
        public override bool TryAddBuff(InstanceUnit owner, InstanceUnit sender, ref BuffTemplate buff)
        {
            HerosUnitProperties owner_p  = owner.Info.Properties as HerosUnitProperties;
            HerosUnitProperties sender_p = sender.Info.Properties as HerosUnitProperties;

            if(owner_p.IgnoreStun)
            {
                HerosBuffProperties p = buff.Properties as HerosBuffProperties;
                if(buff.MakeStun || p.MoveSpeed != 0 || p.MoveSpeed_Pct != 0)
                {
                    return false;
                }
            }
            return sender_p.Virtual.TrySendBuff( ref buff, owner_p.Virtual);
        }

        public override bool TryLaunchTrigger(InstanceUnit owner, UnitTriggerTemplate trigger, CommonAI.Zone.UnitTriggers.BaseTriggerEvent evt, AttackSource source)
        {
            HerosUnitProperties p = owner.Info.Properties as HerosUnitProperties;
            return p.Virtual.TryLaunchTrigger(trigger, evt, source);
        }
        
        /// <summary>
        /// Allows every summon and leaves summonUnit and name unchanged.
        /// </summary>
        public override bool TrySummonUnit(InstanceUnit owner, SummonUnit summon, ref UnitInfo summonUnit, ref string name)
        {
            return true;
        }

        /// <summary>
        /// The dead unit's Virtual is told who killed it; killer is dereferenced, so it must be
        /// non-null.
        /// </summary>
        public override void OnUnitDead(InstanceUnit targget, InstanceUnit killer)
        {
            HerosUnitProperties targget_p = targget.Info.Properties as HerosUnitProperties;
            HerosUnitProperties killer_p = killer.Info.Properties as HerosUnitProperties;
            targget_p.Virtual.OnUnitDead(killer_p.Virtual);
        }

        public override void OnUnitRemoved(InstanceUnit unit)
        {
            HerosUnitProperties unit_p = unit.Info.Properties as HerosUnitProperties;
            unit_p.Virtual.OnUnitRemoved();
        }
        /// <summary>
        /// The sender argument is dropped; only the buff state reaches the unit's Virtual.
        /// </summary>
        public override void OnBuffBegin(InstanceUnit unit, InstanceUnit.BuffState buff, InstanceUnit sender)
        {
            HerosUnitProperties p = unit.Info.Properties as HerosUnitProperties;
            p.Virtual.OnBuffBegin(buff);
        }

        public override void OnBuffUpdate(InstanceUnit unit, InstanceUnit.BuffState buff, int time)
        {
            HerosUnitProperties p = unit.Info.Properties as HerosUnitProperties;
            p.Virtual.OnBuffUpdate(buff, time);
        }

        public override void OnBuffEnd(InstanceUnit unit, InstanceUnit.BuffState buff, string result)
        {
            HerosUnitProperties p = unit.Info.Properties as HerosUnitProperties;
            p.Virtual.OnBuffEnd(buff);
        }

        public override void OnUpdateTriggerSkill(InstanceUnit unit, int time)
        {
            HerosUnitProperties p = unit.Info.Properties as HerosUnitProperties;
            p.Virtual.OnTriggerSkillUpdate(time);
        }

        public override void OnGotInventoryItem(InstanceUnit unit, ItemTemplate item)
        {
            HerosUnitProperties p = unit.Info.Properties as HerosUnitProperties;
            p.Virtual.OnGotItem(item);
        }
        /// <summary>
        /// Losing an item is ignored, whereas gaining or using one reaches the unit's Virtual.
        /// </summary>
        public override void OnLostInventoryItem(InstanceUnit unit, ItemTemplate item)
        {
        }
        public override void OnUseItem(InstanceUnit unit, ItemTemplate item, InstanceUnit creater)
        {
            HerosUnitProperties p = unit.Info.Properties as HerosUnitProperties;
            p.Virtual.OnUseItem(item);
        }

        /// <summary>
        /// Zone-level net messages are ignored; only the unit-level ones below are forwarded.
        /// </summary>
        public override void OnZoneHandleNetMessage(InstanceZone zone, CommonAI.Zone.Action action)
        {
        }
        public override void OnUnitHandleNetMessage(InstanceUnit unit, ObjectAction action)
        {
            HerosUnitProperties p = unit.Info.Properties as HerosUnitProperties;
            p.Virtual.OnHandleNetMessage(action);
        }
	}

    /// <summary>
    /// Each factory owns a single HerosFormula returned by every Formula read, while each Create
    /// method builds a new Heros-specific object per call.
    /// </summary>
    public class HerosZoneFactory : InstanceZoneFactory
	{
		private HerosFormula mFormula = new HerosFormula();
        public override CommonAI.Zone.Instance.Formula.IFormula Formula
		{
			get
			{
				return mFormula;
			}
		}

        /// <summary>
        /// The last constructor argument is the current time in milliseconds cast to int.
        /// </summary>
        public override EditorScene CreateEditorScene(TemplateManager templates,InstanceZoneListener listener, SceneData data, CommonAI.Zone.Instance.Script.ISceneScriptFactory script, int spaceDiv)
		{
			return new EditorScene( templates, listener, data, script, spaceDiv, (int)CUtils.CurrentTimeMS);
		}
        public override IItemProperties CreateItemProperties()
        {
            return new HerosItemProperties();
        }
		public override IUnitProperties CreateUnitProperties()
		{
			return new HerosUnitProperties();
		}
        public override IAttackProperties CreateAttackProperties()
        {
            return new HerosAttackProperties();
        }
        public override IBuffProperties CreateBuffProperties()
        {
            return new HerosBuffProperties();
        }
        public override ISkillProperties CreateSkillProperties()
        {
            return new HerosSkillProperties();
        }
        public override ISpellProperties CreateSpellProperties()
        {
            return new HerosSpellProperties();
        }
        public override IUnitTriggerProperties CreateTriggerProperties()
        {
            return new HerosUnitTriggerProperties();
        }
        public override ISceneProperties CreateSceneProperties()
        {
            return new HerosSceneProperties();
        }
        public override ICommonConfig CreateCommonCFG()
        {
            return new HerosConfig();
        }
        public override CommonAI.Zone.Helper.IQuestAdapter CreateQuestAdapter(InstanceZone zone)
        {
            return new HerosQuestAdapter( zone );
        }
    }
    
    /// <summary>
    /// The constructor passes the zone to the base class and the four quest overrides are empty, so
    /// accept, commit, drop and status updates have no effect here.
    /// </summary>
    public class HerosQuestAdapter : CommonAI.Zone.Helper.IQuestAdapter
    {
        public HerosQuestAdapter(InstanceZone zone) : base(zone) { }
		public override void DoAcceptQuest(string playerUUID, string quest, string args)
        {
        }
        public override void DoCommitQuest(string playerUUID, string quest, string args)
        {
        }
        public override void DoDropQuest(string playerUUID, string quest, string args)
        {
        }
        public override void DoUpdateQuestStatus(string playerUUID, string quest, string key, string value)
        {
        }
    }

    [DescAttribute("公共配置")]
    public class HerosConfig : ICommonConfig
    {
        public void Dispose() { }
        public override string ToString()
        {
            return "Heros 配置扩展属性";
        }

        /// <summary>
        /// 公共配置的静态实例
        /// </summary>
        public static HerosConfig Instance { get; private set; }
        /// <summary>
        /// Every construction overwrites the static Instance, so it refers to the most recently
        /// created HerosConfig and is null until the first one exists.
        /// </summary>
        public HerosConfig()
        {
            HerosConfig.Instance = this;
        }

        [DescAttribute("生成技能配置是否增加注释", "编辑器")]
        public bool EDITOR_GEN_SKILL_CONFIG_ANNOTATION = false;

        /// <summary>
        /// The count variant contains a {0} placeholder for the amount; the plain variant has none.
        /// </summary>
        [DescAttribute("获取金币提示", "提示")]
        public string RICH_TXT_UNIT_GOT_MONEY = "<font face=\"Arial\" size=\"20\" color=\"ffffff00\">获取金币</font>";
        [DescAttribute("获取金币提示（显示数量）", "提示")]
        public string RICH_TXT_UNIT_GOT_MONEY_COUNT = "<font face=\"Arial\" size=\"20\" color=\"ffffff00\">获取金币{0}</font>";
        
        /// <summary>
        /// Defaults for the general damage formula; they are plain public fields, so edits to an
        /// instance take effect wherever that instance is read.
        /// </summary>
        [DescAttribute("伤害波幅范围", "战斗公式")]
        public float BATTLE_DAMAGE_FIX_RANGE = 0.075f;
        [DescAttribute("暴击倍数", "战斗公式")]
        public float BATTLE_CRITICAL_RATE = 2f;
        [DescAttribute("系数", "战斗公式")]
        public float BATTLE_COEFFICIENT = 220;
        [DescAttribute("修正", "战斗公式")]
        public float BATTLE_CORRECTION = 2000;



        /// <summary>
        /// Fixed damage values against buildings, keyed by attacker kind: 25 for players, 100 for
        /// vehicles, 200 for bosses by default.
        /// </summary>
        [DescAttribute("(人)打(建筑物)固定伤害", "战斗公式 - 固定伤害")]
        public int BATTLE_PLAYER_HIT_BUILDING_FIXED_DAMAGE = 25;
        [DescAttribute("(载具)打(建筑物)固定伤害", "战斗公式 - 固定伤害")]
        public int BATTLE_VEHICLE_HIT_BUILDING_FIXED_DAMAGE = 100;
        [DescAttribute("(首领)打(建筑物)固定伤害", "战斗公式 - 固定伤害")]
        public int BATTLE_BOSS_HIT_BUILDING_FIXED_DAMAGE = 200;


        /// <summary>
        /// Multipliers keyed by attacker and target kind; every default is 0.25, 1.0 or 1.25.
        /// </summary>
        [DescAttribute("(人)打(载具)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_PLAYER_HIT_VEHICLE_MULTIPLY = 0.25f;
        [DescAttribute("(人)打(首领)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_PLAYER_HIT_BOSS_MULTIPLY = 0.25f;

        [DescAttribute("(载具)打(人)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_VEHICLE_HIT_PLAYER_MULTIPLY = 1.0f;
        [DescAttribute("(载具)打(首领)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_VEHICLE_HIT_BOSS_MULTIPLY = 0.25f;

        [DescAttribute("(首领)打(人)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_BOSS_HIT_PLAYER_MULTIPLY = 1.25f;
        [DescAttribute("(首领)打(载具)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_BOSS_HIT_VEHICLE_MULTIPLY = 1.25f;

        [DescAttribute("(宠物)打(首领)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_PET_HIT_BOSS_MULTIPLY = 0.25f;
        [DescAttribute("(宠物)打(人)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_PET_HIT_PLAYER_MULTIPLY = 1.0f;
        [DescAttribute("(宠物)打(载具)伤害修正", "战斗公式 - 伤害修正")]
        public float BATTLE_PET_HIT_VEHICLE_MULTIPLY = 0.25f;

        /// <summary>
        /// Unlike the multipliers, these defaults are written as whole percent figures such as 25f
        /// rather than fractions.
        /// </summary>
        [DescAttribute("(建筑物)打(人)扣除血总量百分比", "战斗公式 - 百分比扣血")]
        public float BATTLE_BUILDING_HIT_PLAYER_MAX_HP_PCT_DAMAGE = 25f;
        [DescAttribute("(建筑物)打(载具)扣除血总量百分比", "战斗公式 - 百分比扣血")]
        public float BATTLE_BUILDING_HIT_VEHICLE_MAX_HP_PCT_DAMAGE = 7f;
        [DescAttribute("(建筑物)打(首领)扣除血总量百分比", "战斗公式 - 百分比扣血")]
        public float BATTLE_BUILDING_HIT_BOSS_MAX_HP_PCT_DAMAGE = 1f;
    }
}
