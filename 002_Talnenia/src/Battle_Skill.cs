/*
 * Runs the Skill mode on the PVE flow; its Result sends no outcome and no mPackageLinear value,
 * and only asks the battle system to leave the battle.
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

public class Battle_Skill : Battle_PVE
{
    public Battle_Skill(int linear, int sceneID)
        : base(linear, sceneID)
    {
        BattleAPI.Type = BattleType.Skill;
    }

    public override void Result(bool win, int hp, int combos, int time = 0)
    {
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
    }
}
