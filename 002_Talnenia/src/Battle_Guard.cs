/*
 * Runs the Guard mode on top of the PVE flow. requestAddMonster asks the server for the next
 * round; DoAdd fills the returned GuardInfo's regions from GuardConfig and passes it to DoNext.
 * Result reports only win or loss, and GuardInfo and the NoNet classes carry round, region,
 * monster and chest data.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using CommonAI;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonLang;
using HerosCommon.Plugins;
using Talnenia.Net;
using BTemplate = CommonAI.Zone.SkillTemplate;


public class Battle_Guard : Battle_PVE
{
    public delegate void OnAdd(GuardInfo info);

    public OnAdd DoNext;

    private GuardConfig mConfig;

    public Battle_Guard(int sceneID, int sceneGrade, int packageLinear)
        : base(sceneID, sceneGrade, packageLinear)
    {
        BattleAPI.Type = BattleType.Guard;

        mConfig = new GuardConfig();
        mConfig.Init(sceneID);
    }

    /// <summary>
    /// Each request first replaces mPackageLinear with the next value from GetLinearCongruence, so
    /// successive messages carry successive values.
    /// </summary>
    public void requestAddMonster(int Vip, int Actor, int Dead)
    {
        mPackageLinear = CheckUtility.GetLinearCongruence(mPackageLinear);
        GameSystem.GetGameSystem<EndlessDefenceSystem>().SendEndlessDefenceRoundRequest(mPackageLinear, Vip, Actor, Dead); 
    }

    /// <summary>
    /// Any region list already on info is replaced before GuardConfig fills it for curGuard.
    /// </summary>
    public void DoAdd(GuardInfo info)
    {
        info.region = new List<GuardRegionNoNet>();
        mConfig.SetMonster(info.curGuard,ref info.region); 

        if (DoNext!=null)
            DoNext(info);
    }

    //----------------------------
    //override
    //----------------------------
    public override void LoadTemplate()
    {
        // Unlike the base, scene resources are taken unfiltered, and Scripts, DropGold, Res_out
        // and skill resources are not loaded; only the player unit's resources pass the zs/ss
        // suffix filter.
        LoadSceneData = BattleTemplate.Templates.LoadScene(sceneID,false,false);
        LoadSceneData.DefaultUnitLevel = sceneGrade;

        Res = new List<string>(BattleTemplate.Templates.SelectTemplates(LoadSceneData));

        UnitInfo payer = BattleTemplate.Templates.Templates.getUnit(userId);

        if (payer != null)
        {
            ICollection<string> resources1 = BattleTemplate.Templates.SelectTemplates(payer);
            foreach (string r in resources1)
            {
                if (!r.ToLower().EndsWith("zs.assetbundles") && !r.ToLower().EndsWith("ss.assetbundles"))
                {
                    if (!Res.Contains(r))
                        Res.Add(r);
                }
            }
        }
    }

    public override void Result(bool win, int hp, int combos, int time = 0)
    {
        mPackageLinear = CheckUtility.GetLinearCongruence(mPackageLinear);
        GameSystem.GetGameSystem<BattleResultSystem>().RequestResult(mPackageLinear, win); 
    }
}

public class GuardInfo
{
    public int curIndex;
    public int curGuard;
    public List<GuardRegionNoNet> region;
    public List<GuardChestNoNet> chest;
}
public class GuardRegionNoNet
{
    public string regionName;
    public int monsterCount;
    public List<GuardMonsterNoNet> monsters;
}
public class GuardMonsterNoNet
{
    public int monsterId;
    public int monsterLv;
    public int monsterCount;
}
public class GuardChestNoNet
{
    public string itemName;
    public int itemCount;
}
