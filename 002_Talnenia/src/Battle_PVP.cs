/*
 * Sets up a PVP battle that only loads scene resources; the player unit and results are not
 * handled here, because Init returns null and Result does nothing.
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

public class Battle_PVP : BattleInit
{
    public Battle_PVP(int sceneID, int sceneGrade = 0)
        : base(sceneID, sceneGrade)
    {
        BattleAPI.Type = BattleType.PVP;
    }

    public override void LoadTemplate()
    {
        LoadSceneData = BattleTemplate.Templates.LoadScene(sceneID, false,false);
        LoadSceneData.DefaultUnitLevel = sceneGrade;
        Debuger.LogWarning("     ---------      LoadTemplate ");
        ICollection<string> resources = BattleTemplate.Templates.SelectTemplates(LoadSceneData);
        Debuger.LogWarning("     ---------      resources ");
        // Scene resources pass the zs/ss suffix filter and are deduplicated; Scripts, DropGold,
        // Res_out and player or skill resources are not loaded.
        Res = new List<string>();
        foreach (string r in resources)
        {
            if (!r.ToLower().EndsWith("zs.assetbundles") && !r.ToLower().EndsWith("ss.assetbundles"))
            {
                if (!Res.Contains(r))
                    Res.Add(r);
            }
        }
    }

    public override UnitInfo Init()
    {
        return null;
    }

    public override void Result(bool win, int hp, int combos, int time = 0)
    {

    }
}
