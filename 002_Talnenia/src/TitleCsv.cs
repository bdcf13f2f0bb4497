/*
 * Resolves a title row's name and description text and collects its positive attribute values,
 * once per instance.
 */
using UnityEngine;
using System;
using System.Reflection;


public class TitleCsv : TitleCsvRaw
{
    public string titleNameLang;
    public string titleDescLang;
    public ADictionary<int, int> attrMap;
    bool canInit = true;
    public void init()
    {
        if (canInit)
        {
            titleNameLang = ItemManager.getInstance.getLanguageText(titleName);
            titleDescLang = ItemManager.getInstance.getLanguageText(titleDesc);
            attrMap = new ADictionary<int, int>();
            Type t = typeof(TitleCsv);
            FieldInfo[] fs = t.GetFields();
            foreach (FieldInfo f in fs)
            {
                if (ItemManager.getInstance.attrMap.ContainsKey(f.Name))
                {
                    AttrCsv ac = ItemManager.getInstance.attrMap[f.Name];
                    // Each public field named like an attribute key is unboxed as int, so such a
                    // field of another type throws. Only values above 0 are kept, keyed by the
                    // attribute's attrText.
                    if (f.GetValue(this) != null && (int)f.GetValue(this) > 0)
                    {
                        attrMap.Add(ac.attrText, (int)f.GetValue(this));
                    }
                }
            }
            canInit = false;
        }

    }
}
