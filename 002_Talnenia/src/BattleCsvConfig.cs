/*
 * Reads a level type's table row and extracts per-index card money values from the second
 * ';'-separated segment of its levelCardMode field.
 */
using System;
using System.Collections.Generic;

using CommonLang;

public class BattleCsvConfig {

    private LevelTypeCsv mCsv;

    private List<int> mCards;

    public BattleCsvConfig(int leveltype)
    {
        // An unknown level type leaves mCsv null, so no card values are loaded.
        ItemManager.getInstance.levelTypeMap.TryGetValue(leveltype, out mCsv);
        InitCard();
    }

    private void InitCard()
    {
        if (mCsv != null)
        {
            int index = 0;
            if (!string.IsNullOrEmpty(mCsv.levelCardMode))
            {
                string[] strs1 = mCsv.levelCardMode.Split(new char[] { ';' });
                foreach (string s1 in strs1)
                {
                    index++;
                    // Only the second segment is parsed: "a;100,200;b" gives 100 and 200, and
                    // non-integer pieces are skipped.
                    if (index == 2)
                    {
                        mCards = new List<int>();
                        string[] strs2 = s1.Split(new char[] { ',' });
                        foreach (string s2 in strs2)
                        {
                            int money = 0;
                            if (int.TryParse(s2, out money))
                            {
                                mCards.Add(money);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 when no list was loaded or the index is at or past its count. With the list above,
    /// index 1 gives 200.
    /// </summary>
    public int CardMoney(int index)
    {
        if (mCards != null && index < mCards.Count)
        {
            return mCards[index];
        }
        return 0;
    }

}
