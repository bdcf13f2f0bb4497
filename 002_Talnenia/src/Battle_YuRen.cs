/*
 * Counts kills per monster id in the YuRen mode and sends them with the result. MonsterDead
 * updates the count for an id and returns it. Result first turns the map into two parallel arrays
 * of ids and counts through GetYuRenCount.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using CommonAI;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonLang;
using HerosCommon.Plugins;
using Talnenia.Net;
using BTemplate = CommonAI.Zone.SkillTemplate;

public class Battle_YuRen : Battle_PVE
{
    /// <summary>
    /// Subtracted from YRCount to get the count: a new entry starts at 6408, so its first kill
    /// gives 6408 - 6407 = 1, and each AddCount adds one.
    /// </summary>
    private const int COUNT_OFFSET = 6407;
    private int yrCount;
    private int[] yrId;
    private int[] idCount;

    private HashMap<int, YuRenCount> KilledYu = new HashMap<int, YuRenCount>();
   
    public class YuRenCount
    {
        public int YRId;
        public int YRCount;
        public YuRenCount(int id)
        {
            YRId = id;
            YRCount = 6408;
        }
        public void AddCount()
        {
            YRCount++;
        }
    }

    public Battle_YuRen(int sceneID, int sceneGrade, int packageIndex)
        : base(sceneID, sceneGrade, packageIndex)
    {
        BattleAPI.Type = BattleType.YuRen;
    }

    public override void Result(bool win, int hp, int combos, int time = 0)
    {
        GetYuRenCount();
        mPackageLinear = CheckUtility.GetLinearCongruence(mPackageLinear);
        GameSystem.GetGameSystem<BattleResultSystem>().RequestResult(mPackageLinear, win, yrId, idCount);
    }

    /// <summary>
    /// Returns the kill count for this id with this kill included, so the first kill returns 1 and
    /// the second returns 2.
    /// </summary>
    public override int MonsterDead(int id)
    {
        YuRenCount yr = null;
        if (KilledYu.TryGetValue(id, out yr))
        {
            yr.AddCount();
        }
        else
        {
            yr = new YuRenCount(id);
            KilledYu.Put(id, yr);
        }

        if (yr != null)
            return yr.YRCount - COUNT_OFFSET;

        return 0;
    }

    /// <summary>
    /// yrId[i] and idCount[i] describe the same monster, and their order follows the map's
    /// enumeration.
    /// </summary>
    public void GetYuRenCount()
    {
        yrCount = KilledYu.Count;
        yrId = new int[yrCount];
        idCount = new int[yrCount];
        int index = 0;
        foreach (YuRenCount yr in KilledYu.Values)
        {
            yrId[index] = yr.YRId;
            idCount[index] = yr.YRCount - COUNT_OFFSET;
            index ++;
        }
    }
}
