using System;
using System.Collections.Generic;
using Talnenia.Net;

/// <summary>
/// 技能品质快照
/// </summary>
public class SkillColorDetailSnap
{
    /// <summary>
    /// 技能编号
    /// </summary>
    public int skillId;

    /// <summary>
    /// 技能图标
    /// </summary>
    public string skillIcon;

    /// <summary>
    /// 技能图标状态
    /// </summary>
    public int skillIconStatus;

    /// <summary>
    /// 开启条件标签
    /// 例如 需要技能达到9级觉醒
    /// </summary>
    public string condition;

    /// <summary>
    /// 觉醒前冷却时间
    /// </summary>
    public int beforeCoolDown;

    /// <summary>
    /// 觉醒后冷却时间
    /// </summary>
    public int afterCoolDown;

    /// <summary>
    /// 觉醒品阶(本级，下一级)
    /// </summary>
    public int[] skillColor = new int[2];

    /// <summary>
    /// 描述(本级，下一级)
    /// </summary>
    public string[] skillDesc = new string[2];

    /// <summary>
    /// 战力数据(本级，下一级)
    /// </summary>
    public double[] power = new double[2];

    /// <summary>
    /// 觉醒所需材料
    /// </summary>
    public List<ItemBase.ItemSimpleInfo> needStuffList = new List<ItemBase.ItemSimpleInfo>();

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="_skillColorSnap">技能快照</param>
    public SkillColorDetailSnap(SkillSnap _skillColorSnap)
    {
        // Skills that have not been learned (icon status below ACTIVATED) get only the condition
        // text. All other fields keep their defaults.
        skillIconStatus = _skillColorSnap.skillIconStatus;
        if (skillIconStatus < (int)SkillIconStatus.ACTIVATED)
        {
            condition = "技能尚未学习";
            return;
        }
        skillId = _skillColorSnap.skillId;
        int skillLv = _skillColorSnap.skillLv;
        skillIcon = _skillColorSnap.skillIcon;
        skillColor[0] = _skillColorSnap.skillColor;
        skillColor[1] = _skillColorSnap.skillColor + 1;
        SkillCsv skillCsv = ItemManager.getInstance.skillMap.getValue(skillId, "skillMap");
        SkillColorCsv[] skillColorCsv = new SkillColorCsv[2];
        skillColorCsv[0] = ItemManager.getInstance.skillColorMap[skillId][skillColor[0]];
        // At the highest quality there is no next row, so the current row is used for both.
        try
        {
            skillColorCsv[1] = ItemManager.getInstance.skillColorMap[skillId][skillColor[1]];
        }
        catch (KeyNotFoundException)
        {
            skillColor[1] = skillColor[0];
            skillColorCsv[1] = skillColorCsv[0];
        }

        skillDesc[0] = skillColorCsv[0].skillColorDescLang;
        skillDesc[1] = skillColorCsv[1].skillColorDescLang;
        bool canUpdateSkillLv = _skillColorSnap.canUpdateSkillLv;

        int skillLvNeed = skillColorCsv[1].skillLvNeed;
        if (skillLv < skillLvNeed) {
            condition = "需技能等级达到" + skillLvNeed + "级";
        }

        power[0] = Math.Round(double.Parse(skillCsv.skillBpWorthArray[skillLv]) * (100 + skillColorCsv[0].skillColorBpWorth) / 100, 0);
        // Both values use the current level, so the difference comes only from the quality bonus.
        // For example, base 250 with bonuses of 10 and 20 gives 275 and 300.
        power[1] = Math.Round(double.Parse(skillCsv.skillBpWorthArray[skillLv]) * (100 + skillColorCsv[1].skillColorBpWorth) / 100, 0);
        // This shares the list object with the snapshot rather than copying it.
        needStuffList = _skillColorSnap.needStuffList;
        beforeCoolDown = skillColorCsv[0].skillColorCoolDown;
        afterCoolDown = skillColorCsv[1].skillColorCoolDown;
    }
}
