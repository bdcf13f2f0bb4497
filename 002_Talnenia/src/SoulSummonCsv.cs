/*
 * Adds resolved name text and a per-attribute value table to a soul summon row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

public class SoulSummonCsv : SoulSummonCsvRaw
{
    public string soulSummonNameLang;
    public Dictionary<int, int[] > attrMap;
    bool canInit = true;
    public void init()
    {
        if (canInit)
        {
            soulSummonNameLang = ItemManager.getInstance.getLanguageText(soulSummonName);
            canInit = false;
        }

        // Built once by reflection over this type's public fields. Each field whose name is a key
        // in the attribute table and whose value is a non-empty string is parsed as a comma list,
        // so "10,20,30" becomes [10, 20, 30]. The result is keyed by that attribute's attrText.
        // Non-string fields give null and are skipped; two fields with the same attrText make Add
        // throw.
        if (attrMap == null)
        {
            attrMap = new Dictionary<int, int[]>();
            Type t = typeof(SoulSummonCsv);
            FieldInfo[] fs = t.GetFields();
            foreach (FieldInfo f in fs)
            {
                if (ItemManager.getInstance.attrMap.ContainsKey(f.Name))
                {
                    AttrCsv ac = ItemManager.getInstance.attrMap[f.Name];
                    string attrValue = f.GetValue(this) as string;
                    if (attrValue != null && attrValue.Length > 0)
                    {
                        string[] valueStr = attrValue.Split(',');
                        int[] valueNum = new int[valueStr.Length];
                        for (int i = 0; i < valueStr.Length; i++)
                        {
                            valueNum[i] = int.Parse(valueStr[i]);
                        }
                        attrMap.Add(ac.attrText, valueNum);
                    }
                }
            }
        }
    }
}
