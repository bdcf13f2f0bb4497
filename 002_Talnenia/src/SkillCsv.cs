/*
 * Adds parsed views to skill, skill-book and skill-colour rows. SkillCsv.init and
 * SkillTreeCsv.init look up display text for their name and description keys through
 * ItemManager.getInstance.getLanguageText. They then split their comma- or semicolon-separated
 * columns into arrays, int lists or level-keyed maps. A null or empty column leaves its parsed
 * field null. SkillTreeCsv clears canInit after its first pass, so its later calls do nothing.
 * SkillColorCsv only declares two fields for derived data.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 技能解析类(根据CSV自动生成)
/// </summary>
public class SkillCsv : SkillCsvRaw
{
    public string skillNameLang;
    public string skillDescLang;
    public Dictionary<int, string[]> skillDescVarMap;
    public List<int> skillUnitLvNeedList;
    public string[] skillPreSkillArray;
    public Dictionary<int, string> skillBpWorthArray;       //战斗力——索引0与1级相同
    public string[] skillUpgradeCostCoinArray;
    public string[] skillUpgradeCostPointArray;
    private bool canInit = true;
    /// <summary>
    /// 解析
    /// </summary>
    public void init()
    {
        if (canInit)
        {
            skillNameLang = ItemManager.getInstance.getLanguageText(skillName);
            skillDescLang = ItemManager.getInstance.getLanguageText(skillDesc);

            if (skillBpWorth != null && skillBpWorth.Length > 0)
            {
                skillBpWorthArray = new Dictionary<int,string>();
                int index = 1;
                foreach (string str in skillBpWorth.Split(','))
                {
                    skillBpWorthArray.Add(index ++, str);
                }
                // Split returns at least one piece for a non-empty string, so key 1 always exists
                // here. For example, "10,20,30" ends as 1 → "10", 2 → "20", 3 → "30" and 0 → "10".
                skillBpWorthArray.Add(0, skillBpWorthArray[1]);
            }
            if (skillUpgradeCostCoin != null && skillUpgradeCostCoin.Length > 0)
            {
                skillUpgradeCostCoinArray = skillUpgradeCostCoin.Split(',');
            }
            if (skillUpgradeCostPoint != null && skillUpgradeCostPoint.Length>0)
            {
                skillUpgradeCostPointArray = skillUpgradeCostPoint.Split(',');
            }

            if (skillPreSkill != null && skillPreSkill.Length > 0)
            {
                skillPreSkillArray = skillPreSkill.Split(',');
            }
            if (skillDescVar != null && skillDescVar.Length>0)
            {
                skillDescVarMap = new Dictionary<int, string[]>();
                string[] descNumber = null;
                int index = 1;
                foreach (string str in skillDescVar.Split(';'))
                {
                    descNumber = str.Split(',');
                    skillDescVarMap.Add(index++, descNumber);
                }
                // Key 0 refers to the same array object as key 1, so changing an element through
                // either key changes both.
                skillDescVarMap.Add(0, skillDescVarMap[1]);
            }
            if (skillUnitLvNeed != null && skillUnitLvNeed.Length > 0)
            {
                skillUnitLvNeedList = new List<int>();
                foreach (string str in skillUnitLvNeed.Split(','))
                {
                    // Int32.Parse throws FormatException on an empty piece, as from "1,,3" or a
                    // trailing comma. It throws OverflowException for a value outside int range.
                    skillUnitLvNeedList.Add(Int32.Parse(str));
                }
            }
        }
    }
}

/// <summary>
/// 技能书CSV解析
/// </summary>
public class SkillTreeCsv : SkillTreeCsvRaw
{
    public string skillTreeNameLang;
    public string skillTreeDescLang;
    public List<int> skillTreeBattleSkillList;  //技能书关联的攻击技能ID
    public List<int> skillTreePassiveSkillList;  //技能书关联的被动技能ID
    private bool canInit = true;

    public void init()
    {
        if (canInit)
        {
            skillTreeNameLang = ItemManager.getInstance.getLanguageText(skillTreeName);
            skillTreeDescLang = ItemManager.getInstance.getLanguageText(skillTreeDesc);

            if (skillTreeBattleSkills != null && skillTreeBattleSkills.Length > 0)
            {
                skillTreeBattleSkillList = new List<int>();
                foreach (string str in skillTreeBattleSkills.Split(','))
                {
                    skillTreeBattleSkillList.Add(Int32.Parse(str));
                }
            }
            if (skillTreePassiveSkills != null && skillTreePassiveSkills.Length > 0)
            {
                skillTreePassiveSkillList = new List<int>();
                foreach (string str in skillTreePassiveSkills.Split(','))
                {
                    skillTreePassiveSkillList.Add(Int32.Parse(str));
                }
            }
            canInit = false;
        }
    }
}

/// <summary>
/// 技能颜色解析类(根据CSV自动生成)
/// </summary>
public class SkillColorCsv : SkillColorCsvRaw
{
    public string skillColorDescLang;
    public Dictionary<int, int> skillColorCostMap;
}
