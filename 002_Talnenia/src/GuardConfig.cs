/*
 * Turns the idle-map level table into monster spawn regions. Init must run first: it caches every
 * row whose level id matches the map, keyed by grade. SetMonster then reads up to five refresh
 * strings from one grade's row. It appends a region per non-empty string to the caller's list,
 * which it never clears.
 */
using System.Collections.Generic;
using CommonLang;

/// <summary>
/// 挂机地图的副本配置
/// </summary>
public class GuardConfig
{
    private HashMap<int, EverGuardCsv> mCsvs;
    private const string SHUAXINDIAN = "shuaxindian";
    private const int SHUAXINDIANCOUNT = 5;

    public GuardConfig()
    {
    }

    // 把副本的数据缓存到内存中,减少查表次数
    public void Init(int mapId)
    {
        mCsvs = new HashMap<int, EverGuardCsv>();

        foreach (var v in ItemManager.getInstance.EverGuardMap.Values)
        {
            if (v.everGuardLevelId == mapId)
            {
                mCsvs.Put(v.everGuardLevelGrade, v);
            }
        }
    }

    public void SetMonster(int lv,ref List<GuardRegionNoNet> regions)
    {
        EverGuardCsv mCsv = null;
        // An unknown grade leaves regions unchanged.
        if (mCsvs.TryGetValue(lv, out mCsv))
        {
            for (int i = 1; i <= SHUAXINDIANCOUNT; i++)
            {
                string str = string.Empty;
                if (i == 1)
                 str = mCsv.everGuardRefresh1;
                if (i == 2)
                    str = mCsv.everGuardRefresh2;
                if (i == 3)
                    str = mCsv.everGuardRefresh3;
                if (i == 4)
                    str = mCsv.everGuardRefresh4;
                if (i == 5)
                    str = mCsv.everGuardRefresh5;

                if (!string.IsNullOrEmpty(str))
                {
                    GuardRegionNoNet cr = new GuardRegionNoNet();
                    // Names run from shuaxindian1 to shuaxindian5 and keep the slot number even
                    // when earlier slots are empty.
                    cr.regionName = SHUAXINDIAN + i;

                    List<GuardMonsterNoNet> gms = new List<GuardMonsterNoNet>();
                    // 分割字符串
                    string[] strs = str.Split(';');
                    foreach (var s in strs)
                    {
                        GuardMonsterNoNet gm = new GuardMonsterNoNet();
                        // The first parsed number is the monster id and every later parsed number
                        // overwrites the count, so "101,3" gives id 101 with count 3 and "101,3,4"
                        // gives count 4.
                        int j = 0;
                        string[] num = s.Split(',');
                        foreach (var n in num)
                        {
                            int t = 0;
                            if (int.TryParse(n, out t))
                            {
                                if (j == 0)
                                {
                                    gm.monsterId = t;
                                    j++;
                                }
                                else
                                {
                                    gm.monsterCount = t;
                                }
                            }
                        }
                        // The region total sums each entry's count: "101,3;102,2" gives 5.
                        cr.monsterCount += gm.monsterCount;
                        gms.Add(gm);
                    }

                    cr.monsters = gms;
                    regions.Add(cr);
                }
            }
        }
    }
}
