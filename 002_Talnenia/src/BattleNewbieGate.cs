/*
 * Sets up the newbie-gate battle. The constructor marks the battle as Newbie type. GetTemplateId
 * picks a unit template id from the profession byte, and Init clones that template as the player
 * unit. Result reports completion to NewbieGateSystem whatever the outcome.
 */
using System;
using UnityEngine;
using static BattleTemplate;
using CommonAI.Zone;
using Talnenia.Net;

public class BattleNewbieGate : BattleInit
{		
	public BattleNewbieGate(Int32 sceneID, Int32 sceneGrade = 1) : base(sceneID, sceneGrade)
	{
		BattleAPI.Type = BattleType.Newbie;
	}
	
	public override UnitInfo Init()
	{
		UnitInfo info = Templates.Templates.getUnit(userId);
		if(info != null)
		{
			info = info.Clone() as UnitInfo;
			info.UType = UnitInfo.UnitType.Player;
		}		
		
		Templates.SelectTemplates(info);
		return info;
	}

    public override void Result(bool win, int hp, int combos, int time = 0)
    {
        GameSystem.GetGameSystem<NewbieGateSystem>().FinishNewbie();
    }
	
	public override void GetTemplateId (byte prof)
	{
		// Profession 3 maps to 13111; 1, 2 and any other value use 11111.
		switch(prof){
		case 1:
			userId = 11111;
			break;
		case 2:
			userId = 11111;
			break;
		case 3:
			userId = 13111;
			break;
		default:
			userId = 11111;
			break;
		}
	}
}
