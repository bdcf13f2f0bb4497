/*
 * Title holds one title's display fields read from titleMap, and falls back to blanks when the id
 * is unknown. GetTitleList merges every configured title with the state list passed in. Titles
 * missing from that list get zero state and flags, and the result is ordered by CompareTo.
 * GetTitleDesc turns a title's attribute map into "text+value" lines and bundles them with the
 * resource name and description. TitleInfo and TitleDesc only carry the resulting values.
 */
using Talnenia.Net;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 称号管理类
/// 
/// </summary>
public class Title
{
    public int titleid;
    public string name;
    public int color;
    public string cpjName;
    /// <summary>
    /// 初始化称号
    /// </summary>
    /// <param name="id"></param>
    public Title(int id)
    {
        titleid = id;
        // SetTitleInfo can also be called later to repoint an existing Title at another id.
        SetTitleInfo(id);
    }
    /// <summary>
    /// 设置称号信息
    /// </summary>
    /// <param name="id"></param>
    public void SetTitleInfo(int id)
    {
        // An id missing from titleMap gives empty strings and color 0 instead of stopping
        // construction.
        if (ItemManager.getInstance.titleMap.ContainsKey(id))
        {
            TitleCsv csv = ItemManager.getInstance.titleMap[id];
            name = csv.titleNameLang;
            color = csv.titleColor;
            cpjName = csv.titleRes;
        }
        else
        {
            name = string.Empty;
            color = 0;
            cpjName = string.Empty;
        }
    }
    /// <summary>
    /// 获取称号信息
    /// </summary>
    /// <returns></returns>
    public List<TitleInfo> GetTitleList(List<Talnenia.Net.TitleListInfo> titleList)
    {
        List<TitleInfo> infolist = new List<TitleInfo>();
        // The result has one entry for every configured title, not just the titles the player
        // holds.
        foreach (TitleCsv csv in ItemManager.getInstance.titleMap.Values)
        {
            byte state = 0;
            byte isnew = 0;
            byte ishight = 0;
            // Linear search; the first entry with a matching id supplies state, new flag and
            // highlight flag.
            for (int i = 0; i < titleList.Count; i++)
            {
                if (titleList[i].id == csv.titleId)
                {
                    state = titleList[i].state;
                    isnew = titleList[i].isNew;
                    ishight = titleList[i].isHight;
                    break;
                }
            }
            infolist.Add(new TitleInfo(csv.titleId, csv.titleNameLang, csv.titleColor, state, isnew,ishight));
        }
        infolist.Sort(CompareTo);
        return infolist;
    }

    /// <summary>
    /// State 2 ranks the same as state 1. Higher state comes first, and ties are broken by
    /// ascending id. For example, (state 0, id 5), (2, 3), (1, 1) sorts to id 1, id 3, id 5.
    /// </summary>
    private int CompareTo(TitleInfo e1, TitleInfo e2)
    {
        int state1 = e1.state;
        int state2 = e2.state;
        if (state1 == 2)
        {
            state1 = 1;
        }
        if (state2 == 2)
        {
            state2 = 1;
        }
        if (state1 < state2)
        {
            return 1;
        }
        else if (state1 > state2)
        {
            return -1;
        }
        else
        {
            if (e1.id < e2.id)
            {
                return -1;
            }
            else if (e1.id > e2.id)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// 返回称号信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public TitleDesc GetTitleDesc(int id)
    {
        List<string> list = new List<string>();
        TitleCsv csv = ItemManager.getInstance.titleMap[id];
        foreach (KeyValuePair<int, int> kvp in csv.attrMap)
        {
            string str = ItemManager.getInstance.getLanguageText(kvp.Key);
            // Each line is the language text for the attribute key followed by "+" and the value,
            // for example "<text>+50".
            str = str + "+" + kvp.Value;
            list.Add(str);
        }
        
        return new TitleDesc(csv.titleRes,list.ToArray(),csv.titleDescLang);
    }

    
}
public class TitleInfo
{
    public int id;
    public string name;
    public int color;
    public byte state;
    public byte isNew;
    public byte isHight;
    public TitleInfo(int id_,string name_,int color_,byte state_,byte isNew_,byte isHight_)
    {
        id = id_;
        name = name_;
        color = color_;
        state = state_;
        isNew = isNew_;
        isHight = isHight_;
    }
}
public class TitleDesc
{
    public string cpjName;
    public string[] proList;
    public string desc;
    public TitleDesc(string name_, string[] pro_,string desc_)
    {
        cpjName = name_;
        proList = pro_;
        desc = desc_;
    }
}
