/*
 * Extends the profession row with three texts looked up from its name, caption and description
 * keys, plus a list of skill IDs parsed from the comma-separated roleProfSkills column. init does
 * this work once, and canInit makes every later call do nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 职业解析类(根据CSV自动生成)
/// </summary>
public class RoleProfCsv : RoleProfCsvRaw
{
    public string roleProfNameLang;
    public string roleProfDescLang;
    public string roleProfCaptionLang;
    public List<int> roleProfSkillList = new List<int>();
    private bool canInit = true;
    
    public void init()
    {
        if (canInit)
        {
            roleProfNameLang = ItemManager.getInstance.getLanguageText(roleProfName);
            roleProfCaptionLang = ItemManager.getInstance.getLanguageText(roleProfCaption);
            roleProfDescLang = ItemManager.getInstance.getLanguageText(roleProfDesc);
            if (roleProfSkills != null && roleProfSkills.Length > 0)
            {
                foreach (string str in roleProfSkills.Split(','))
                {
                    roleProfSkillList.Add(int.Parse(str));
                }
            }
            canInit = false;
        }
    }
}
