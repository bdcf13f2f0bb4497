/*
 * Builds the right-panel detail for one skill from a SkillSnap. It copies the snapshot's identity
 * fields and reads the skill row. When a quality row exists for the skill id and quality, it adds
 * that row's cooldown offset and uses its power percentage. It formats the current-level and
 * next-level descriptions, then picks the condition text from icon status, tree status,
 * prerequisite result and player level. Finally it computes power for both levels and copies the
 * cost and holding figures. The tree status is read from the player's SkillData through
 * RoleDataManager.
 */
using System;
using Talnenia.Net;

/// <summary>
/// 技能详情右半边栏
/// </summary>
public class SkillDetailSnap
{
    /// <summary>
    /// 技能编号
    /// </summary>
    public int skillId;

    /// <summary>
    /// 技能面板显示名称
    /// </summary>
    public string skillName;


    /// <summary>
    /// 技能图标
    /// </summary>
    public string skillIcon;

    /// <summary>
    /// 技能等级
    /// </summary>
    public int skillLv;

    /// <summary>
    /// 技能品阶
    /// </summary>
    public int skillColor;

    /// <summary>
    /// 技能图标状态
    /// </summary>
    public int skillIconStatus;

    /// <summary>
    /// 升级所需银两
    /// </summary>
    public int needCoin;

    /// <summary>
    /// 拥有的银两
    /// </summary>
    public int haveCoin;

    /// <summary>
    /// 升级所需技能点
    /// </summary>
    public int needPoint;

    /// <summary>
    /// 拥有的技能点
    /// </summary>
    public int havePoint;

    /// <summary>
    /// 技能学习条件文本
    /// </summary>
    public string condition;

    /// <summary>
    /// 技能描述
    /// 索引0为本级数据，索引1为下一级数据
    /// </summary>
    public string[] skillDesc = new string[2];

    /// <summary>
    /// 技能战力数据
    /// 索引0为本级数据，索引1为下一级数据
    /// </summary>
    public double[] power = new double[2];

    /// <summary>
    /// 技能冷却时间
    /// </summary>
    public int coolDown;

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="_skillSnap">技能快照</param>
    public SkillDetailSnap(SkillSnap _skillSnap)
    {
        int treeId = _skillSnap.treeId;
        // The tree status is read up front because the gray-icon branch below needs it to choose
        // the message.
        int skillTreeStatus = RoleDataManager.getInstance().getPlayer().skillData.getSkillTreeStatus(treeId);
        //编号
        skillId = _skillSnap.skillId;
        skillName = _skillSnap.skillName;
        //图标
        skillIcon = _skillSnap.skillIcon;
        skillLv = _skillSnap.skillLv;
        skillColor = _skillSnap.skillColor;

        SkillCsv skillCsv = ItemManager.getInstance.skillMap.getValue(skillId,"skillMap");

        // Receives the quality row's skillColorBpWorth, and stays 0 when no row exists, so power
        // then uses a factor of exactly 100%.
        int coolDowmColor = 0;    //记录战力调整百分比
        if (ItemManager.getInstance.skillColorMap.ContainsKey(skillId) && ItemManager.getInstance.skillColorMap[skillId].ContainsKey(skillColor))
        {//是被动技能
            // Cooldown is the base cooldown plus the quality row's offset. For example, a base of
            // 10 and an offset of -2 give 8.
            coolDown = skillCsv.skillCoolDown + ItemManager.getInstance.skillColorMap[skillId][skillColor].skillColorCoolDown;
            coolDowmColor = ItemManager.getInstance.skillColorMap.getValue(skillId, "skillColorMap").getValue(skillColor, "skillColorMap").skillColorBpWorth;
        }
        else
        {
            coolDown = skillCsv.skillCoolDown;
        }
        //描述
        skillDesc[0] = skillCsv.skillDescLang;
        skillDesc[1] = skillCsv.skillDescLang;
        // Both entries start from the same template. When variables exist, {0} is filled with the
        // entry for skillLv and the entry for skillLv + 1, so the map needs both.
        if (skillCsv.skillDescVarMap != null)
        {//若描述包含战力数据变量
            skillDesc[0] = string.Format(skillDesc[0], skillCsv.skillDescVarMap[skillLv]);
            skillDesc[1] = string.Format(skillDesc[1], skillCsv.skillDescVarMap[skillLv + 1]);
        }
        //技能状态
        skillIconStatus = _skillSnap.skillIconStatus;
        bool canUpdateSkillLv = _skillSnap.canUpdateSkillLv;
        if (skillIconStatus == (int)SkillIconStatus.GRAY)
        {//若技能不可学(灰)
            // A tree status at or above INACTIVATED counts as not activated, which blocks every
            // skill in that tree.
            if (skillTreeStatus >= (int)SkillTreeStatus.INACTIVATED)
            {//说明天赋未激活
                condition = "天赋激活后开启";
            }
            else
            {
                // canUpdateSkillLv was set by SkillSnap from the prerequisite-quality check. True
                // means player level is the blocker; false means the prerequisite skill's quality
                // is too low.
                if (canUpdateSkillLv)
                {
                    condition = "需要角色等级达到" + _skillSnap.needLv + "级";
                }
                else {
                    int preSkillId = int.Parse(skillCsv.skillPreSkillArray[0]);
                    int preSkillColorValue = int.Parse(skillCsv.skillPreSkillArray[0]);
                    condition = "技能觉醒至更高品质";
                }
            }
        }
        else if (skillIconStatus == (int)SkillIconStatus.ACTIVATED)
        {//若已激活普通技能(绿)
            // Compares the player's level with the requirement stored at the current level's
            // index, which is the requirement for the next upgrade.
            if (RoleDataManager.getInstance().characterInfo.lvl < skillCsv.skillUnitLvNeedList[skillLv])
            {
                condition = "需要角色等级达到" + skillCsv.skillUnitLvNeedList[skillLv] + "级";
            }
            else if (ItemManager.getInstance.skillColorMap.ContainsKey(skillId) && ItemManager.getInstance.skillColorMap[skillId].ContainsKey(skillColor))
            {//觉醒阶段技能，比较品阶与等级上限
                int skillLvMax = ItemManager.getInstance.skillColorMap[skillId][skillColor].skillLvMax;
                // Reaching the current quality's level cap means only awakening can raise the
                // skill further.
                if (skillLv >= skillLvMax)
                {
                    condition = "技能觉醒至更高品质";
                }
            }
        }
        // Power is the table value at that level, scaled by (100 + percentage) / 100 and rounded
        // to a whole number. For example, 250 with 20% gives 300. The next-level value reads index
        // skillLv + 1, so the array must extend one past the current level.
        power[0] = Math.Round(double.Parse(skillCsv.skillBpWorthArray[skillLv]) * (100 + coolDowmColor) / 100, 0);
        power[1] = Math.Round(double.Parse(skillCsv.skillBpWorthArray[skillLv + 1]) * (100 + coolDowmColor) / 100, 0);

        needCoin = _skillSnap.needCoin;
        haveCoin = _skillSnap.haveCoin;
        needPoint = _skillSnap.needPoint;
        havePoint = _skillSnap.havePoint;
    }
}
