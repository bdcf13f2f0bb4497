using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 战魂解析类(根据CSV自动生成)
/// </summary>
public class SoulCsv : SoulCsvRaw
{
    /// <summary>
    /// Stays null until init runs, and init uses that null as its run-once check. Keys are attrText
    /// values from ItemManager's attribute table.
    /// </summary>
    public Dictionary<int, int[]> attrMap;

    public void init()
    {
        if (attrMap == null)
        {
            attrMap = new System.Collections.Generic.Dictionary<int, int[]>();
            Type type = typeof(SoulCsv);
            // GetFields returns public instance fields, including the ones inherited from
            // SoulCsvRaw. A field counts as an attribute only when its name is a key in
            // ItemManager.getInstance.attrMap.
            FieldInfo[] fcInfos = type.GetFields();
            foreach (FieldInfo fcInfo in fcInfos)
            {
                if (ItemManager.getInstance.attrMap.ContainsKey(fcInfo.Name))
                {
                    AttrCsv attrCsv = ItemManager.getInstance.attrMap[fcInfo.Name];
                    // The cast gives null for int fields, so only string columns such as soulHp
                    // can enter the map.
                    string value = fcInfo.GetValue(this) as string;
                    if (value != null && value.Length > 0)
                    {
                        // Each attribute string is a comma list of ints. "10,20,30" maps to {10,
                        // 20, 30} under that attribute's attrText.
                        string[] info = value.Split(',');
                        int[] arrV = new int[info.Length];
                        for (int i = 0; i < info.Length; i++)
                        {
                            arrV[i] = Int32.Parse(info[i]);
                        }
                        // Add throws if two fields resolve to the same attrText.
                        attrMap.Add(attrCsv.attrText, arrV);
                    }
                }
            }
        }
    }
}

/// <summary>
/// 战魂洞解析类
/// </summary>
public class SoulGrooveCsv : SoulGrooveCsvRaw
{
}
