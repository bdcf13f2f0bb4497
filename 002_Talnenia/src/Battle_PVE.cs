/*
 * Implements the default single-player battle that the Guard, HuanShou, PaiWei, Skill and YuRen
 * modes extend. Init builds the player unit from its template and the Enter* data, and ActorOk
 * asks the server to start. Result reports the outcome, advancing mPackageLinear before each send.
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

public class Battle_PVE : BattleInit
{
    /// <summary>
    /// Value sent with result and round requests; each send first replaces it with
    /// GetLinearCongruence of the previous value, starting from the constructor argument.
    /// </summary>
    protected int mPackageLinear;

    public Battle_PVE(int sceneID, int sceneGrade, int packageLinear = 0)
        : base(sceneID, sceneGrade)
    { 
        BattleAPI.Type = BattleType.PVE;
        mPackageLinear = packageLinear;
    }

    /// <summary>
    /// Returns null when userId has no template. Properties are built only when attribute is set,
    /// and skills, pet and tasks are added only when their data is present.
    /// </summary>
    public override UnitInfo Init()
    {
        UnitInfo playerInfo = BattleTemplate.Templates.Templates.getUnit(userId);
        if (playerInfo != null)
        {
            // The Clone result, not the object from the template table, gets the PLAYER type and
            // the properties.
            playerInfo = playerInfo.Clone() as UnitInfo;
            playerInfo.UType = UnitInfo.UnitType.PLAYER;

            //init unit attri
            if (attribute != null)
            {
                
                HerosUnitProperties prop = new HerosUnitProperties();
                HerosUnitData herosdata = prop.ServerData;
                //server data
                herosdata.HealthPoint = attribute.HealthPoint;
                herosdata.NormalAttack = attribute.NormalAttack;
                herosdata.NormalDefense = attribute.NormalDefense;
                herosdata.BreakDef = attribute.BreakDef;
                herosdata.Critical = attribute.Critical;
                herosdata.Ductility = attribute.Ductility;
                herosdata.AddDam = attribute.AddDam;
                herosdata.MinDam = attribute.MinDam;
                herosdata.Hit = attribute.Hit;
                herosdata.Dodge = attribute.Dodge;
                herosdata.NormalVampirismPct = attribute.NormalVampirismPct;
                herosdata.IncDamPct = attribute.IncDamPct;
                herosdata.DecDamPct = attribute.DecDamPct;
                herosdata.BreakDefPct = attribute.BreakDefPct;
                herosdata.CritPct = attribute.CritPct;
                herosdata.DecritPct = attribute.DecritPct;
                herosdata.HitPct = attribute.HitPct;
                herosdata.DodgePct = attribute.DodgePct;
                herosdata.MoveSpeed = attribute.MoveSpeed;
                herosdata.SalveId = attribute.SalveId;
                herosdata.SalveCount = attribute.SalveCount;

                //==========
                //init unit skill
                if (lvSkill != null)
                {
                    HerosCommon.Plugins.Skills.HerosUnitSkillInfo skillinfo = new HerosCommon.Plugins.Skills.HerosUnitSkillInfo();
                    int pro = lvSkill.prof;
                    // A prof value that CareerInnate does not define leaves CharacterInnate at its
                    // default.
                    if (Enum.IsDefined(typeof(HerosCommon.Plugins.Skills.CareerInnate), pro))
                    {
                        skillinfo.CharacterInnate = (HerosCommon.Plugins.Skills.CareerInnate)pro;
                    }

                    skillinfo.UnitSkills.Clear();
                    // Reads skillCount entries, so skills must hold at least that many.
                    for (int k = 0; k < lvSkill.skillCount; k++)
                    {
                        HerosCommon.Plugins.Skills.GameSkill gk = new HerosCommon.Plugins.Skills.GameSkill();
                        gk.SkillCatgoryID = lvSkill.skills[k].skillId;
                        gk.Level = lvSkill.skills[k].skillLv;
                        gk.SkillTemplateID = lvSkill.skills[k].SkillTemplateID;
                        skillinfo.UnitSkills.Add(gk);
 
                    }
                    herosdata.CareerSkillInfo = skillinfo;
                }

                //==========
                //init pet
                if (pet != null)
                {
                    HerosUnitData.PetInfo petinfo = new HerosUnitData.PetInfo();
                    petinfo.PetTemplateID = pet.templateId;
                    petinfo.PetLevel = pet.petLv;
                    petinfo.PetSkills.Clear();
                    // Likewise, pet.skills must hold at least skillCount entries.
                    for (int m = 0; m < pet.skillCount; m++)
                    {
                        HerosCommon.Plugins.Skills.PetSkillData pd = new HerosCommon.Plugins.Skills.PetSkillData();
                        pd.PetSkillID = pet.skills[m].skillId;
                        pd.PetSkillLevel = pet.skills[m].skillLv;
                        petinfo.PetSkills.Add(pd);
                    }
                    herosdata.PetInfoData = petinfo;
                }

                if (task != null)
                {
                    herosdata.AcceptedQuests = task.Tasks;
                }

                playerInfo.Properties = prop;
            }
        }

        BattleTemplate.Templates.SelectTemplates(playerInfo);
        return playerInfo;
    }

    /// <summary>
    /// Hides the loading indicator, plays the lose sound only on a loss, closes the stage panels,
    /// and then sends hp, combos and time with the result.
    /// </summary>
    public override void Result(bool win, int hp, int combos, int time = 0)
    {
        BattleAPI.BattleResult();
        MFUIAlertManager.ShowLoadings(false,false,10f,null);
        if (win)
        {
        }else{
            CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_lose");
        }
        	NGUIApi.CloseUIPanel(805371904);
				MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StagePanel);
        mPackageLinear = CheckUtility.GetLinearCongruence(mPackageLinear);                               
        GameSystem.GetGameSystem<BattleResultSystem>().RequestPVEResult(mPackageLinear, win, hp, combos, time); 
    }

    public override void PlayerDead(int type)
    {
        GameSystem.GetGameSystem<BattleBalanceSystem>().OpenFailurePanel(type);
    }

    public override void InitTask()
    {
        BattleTarget = string.Empty;
    }

    public override void ActorOk()
    {
        // Subclass constructors set BattleAPI.Type after this class's constructor, so only a plain
        // PVE battle requests the start here.
        if (BattleAPI.Type == BattleType.PVE)
        {
            GameSystem.GetGameSystem<BattleSystem>().RequestBattlePlayerStart();
        }
    }

    public override void DoWin()
    {
        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_win");
    }
}
