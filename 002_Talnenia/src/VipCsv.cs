/*
 * Resolves a VIP row's description text on the first init call only.
 */
using UnityEngine;

public class VipCsv : VipCsvRaw
{
    public string vipDescLang;
    bool canInit = true;


    public void init()
    {
        if (canInit)
        {
            vipDescLang = ItemManager.getInstance.getLanguageText(vipDesc);
        }
        canInit = false;
    }
}
