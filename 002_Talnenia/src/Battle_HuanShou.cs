/*
 * Runs the HuanShou mode as a chain of stages. RequestNext sends progress to the server and pauses
 * the battle, and ResponseNext resumes it and passes the new level to DoNext. The first
 * RequestNext call only clears isFirst and sends nothing.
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

public class Battle_HuanShou : Battle_PVE
{

    public delegate void OnAdd(int lv);

    public OnAdd DoNext;

    public bool isFirst = true;

    public Battle_HuanShou(int sceneID,int sceneGrade,int packageIndex)
        : base(sceneID,sceneGrade,packageIndex)
    {
        BattleAPI.Type = BattleType.HuanShou;

        isFirst = true;
    }

    public override UnitInfo Init()
    {
        return base.Init();
    }

    public override void LoadTemplate()
    {
        base.LoadTemplate();

        // When shenyuan is present, its level replaces the grade-based default unit level set by
        // the base.
        if (shenyuan != null)
        {
            LoadSceneData.DefaultUnitLevel = shenyuan.Lv;
        }

    }

    public override void Result(bool win, int hp, int combos, int time = 0)
    { 
        // Advances mPackageLinear before sending, as the other modes do.
        mPackageLinear = CheckUtility.GetLinearCongruence(mPackageLinear);
        GameSystem.GetGameSystem<BattleResultSystem>().RequestHuanResult(mPackageLinear, win); 
    }

    public void RequestNext(int id, int type, int time, int hp, int kill)
    {
        if (isFirst)
        {
            isFirst = false; 
        }else{ 
            GameSystem.GetGameSystem<BattleSystem>().RequestShenYuan(id, type, time, hp, kill); 
            BattleAPI.BattlePause(true);
        }       
    }

    public void ResponseNext(int lv)
    {
        BattleAPI.BattlePause(false);
        if (DoNext != null)
            DoNext(lv);
    }

    public override void GetItem(int id, int num)
    {
        GameSystem.GetInstance().GetBattleSystem().GetItem(id, num);
    }
}
