/*
 * Declares the callback shapes that skill plugins use to hook into hits, buffs, triggers and skill
 * launches. It also holds identifiers for career innate abilities and the skill data passed to the
 * hooks. Every delegate takes an IGameSkillData argument, so one handler can tell which skill and
 * level it runs for. The two hit hooks take a damage value and return a float, while the Test
 * hooks return a bool.
 */
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.Instance.Formula;
using HerosCommon.Plugins;

/// <summary>
/// 技能接口相关的委派
/// </summary>
namespace HerosCommon.Plugins.Skills
{
    #region 委派说明

    /// <summary>
    /// 技能命中目标:请注意，
    /// 该触发是在技能计算伤害前面
    /// </summary>
    public delegate float IOnHitOther(float damage, VirtualUnit hitted, VirtualUnit attacker, AttackSource source, IGameSkillData sk, bool isCritical);


    /// <summary>
    /// 被技能攻击计算伤害
    /// </summary>
    public delegate float IOnHitDamage(float damage, VirtualUnit hitted, VirtualUnit attacker, AttackSource source, IGameSkillData sk);


    /// <summary>
    /// Returns nothing, so a handler can only act through the unit, the buff state or the skill
    /// data it is given.
    /// </summary>
    public delegate void IOnBuffStart(VirtualUnit unit, InstanceUnit.BuffState buff, IGameSkillData sk);


         
     /// <summary>
     /// 触发开始广播
     /// </summary>
    public delegate void IOnTriggerStart(VirtualUnit unit, VirtualUnit target, UnitTriggerTemplate trigger, IGameSkillData sk);


    /// <summary>
    /// 触发广播的时候进来是否被拒绝
    /// </summary>
    public delegate bool ITestTriggerStart(VirtualUnit unit, UnitTriggerTemplate trigger, UnitTriggers.BaseTriggerEvent evt, AttackSource source, IGameSkillData sk);
   
    public delegate bool ITestLaunchSkill(VirtualUnit unit, InstanceUnit.SkillState skill, IGameSkillData sk);

    /// <summary>
    /// Unlike ITestLaunchSkill, it also receives the unit that sends the buff, next to the buff
    /// template.
    /// </summary>
    public delegate bool ITestLaunchBuff(VirtualUnit unit, BuffTemplate buff, VirtualUnit sender, IGameSkillData sk);
    #endregion

    /// <summary>
    /// 不同角色id以此规则域id类型为区分
    /// </summary>
    public enum CareerInnate
    {
        /// <summary>
        /// 无
        /// </summary>
        NA=0,
        /// <summary>
        /// 抗击：立刻恢复自身%n的生命值，并移除自身身上的负面BUFF。（有CD时间）
        /// </summary>
       CAREER_INNATE_ZJS_KJ = 30101001,

      /// <summary>
      /// 暴击攻击时额外获得%n生命值恢复。
      /// </summary>
        CAREER_INNATE_ZJS_MR = 30101002,

      /// <summary>
      /// 挂弯:近战普通攻击时有几率使敌人倒地，强制打断敌人释放技能。
      /// </summary>
       CAREER_INNATE_ZJS_GW = 30101003,
           
         /// <summary>
        /// 抵挡时有几率重置抗击的CD时间，若同时拥有内置被动甘味，则抵挡时有更高几率重置抗击的冷却时间，甘味几率与抗击冷却时间搭配使用。
        /// </summary>
       CAREER_INNATE_MSS_MY = 30103001,

        /// <summary>
        /// 蛋量，降低摇骰子的结果，闪避几率共增加4%。
        /// </summary>
       CAREER_INNATE_MSS_DL = 30103002,

        /// <summary>
        /// 屎运，敌方移动能量最小值上涨10%。
        /// </summary>
        CAREER_INNATE_MSS_SY = 30103003
    }

    /// <summary>
    /// Read-only view of a skill's identity and level, handed to each delegate above as sk.
    /// </summary>
    public interface IGameSkillData
    {
        int SkillID { get; }
        /// <summary>
        /// 如果没有数据库的那么就为-1
        /// </summary>
        int SkillLevel { get; }
    }
}
