/*
 * Builds the opponent for the PaiWei mode from the server's paiwei data, on top of the PVE flow.
 * InitRobot mirrors Battle_PVE.Init but reads every value from paiwei, marks the unit as ROBOT,
 * and adds avatar and server identity data.
 */
using System;
using UnityEngine;
using CommonAI.Zone;
using HerosCommon.Plugins;
using Talnenia.Net;

public class Battle_PaiWei : Battle_PVE
{
    public Battle_PaiWei(int sceneID, int sceneGrade, int packageLinear)
        : base(sceneID, sceneGrade, packageLinear)
    {
        BattleAPI.Type = BattleType.PaiWei;
    }

    /// <summary>
    /// Returns null when paiwei is missing; the unit template comes from paiwei.attribute.ActorId
    /// rather than from userId.
    /// </summary>
    public override UnitInfo InitRobot()
    {
        if (paiwei != null)
        {
            UnitInfo robotInfo = BattleTemplate.Templates.Templates.getUnit(paiwei.attribute.ActorId);
            if (robotInfo != null)
            {
                // The ROBOT type and the properties go on the Clone result.
                robotInfo = robotInfo.Clone() as UnitInfo;
                robotInfo.UType = UnitInfo.UnitType.ROBOT;

                // Properties are built only when paiwei.attribute is set; otherwise the clone
                // keeps its template properties.
                if (paiwei.attribute != null)
                {
                    HerosUnitProperties prop = new HerosUnitProperties();
                    HerosUnitData herosdata = prop.ServerData;
                    //server data
                    herosdata.HealthPoint = paiwei.attribute.HealthPoint;
                    herosdata.NormalAttack = paiwei.attribute.NormalAttack;
                    herosdata.NormalDefense = paiwei.attribute.NormalDefense;
                    herosdata.BreakDef = paiwei.attribute.BreakDef;
                    herosdata.Critical = paiwei.attribute.Critical;
                    herosdata.Ductility = paiwei.attribute.Ductility;
                    herosdata.AddDam = paiwei.attribute.AddDam;
                    herosdata.MinDam = paiwei.attribute.MinDam;
                    herosdata.Hit = paiwei.attribute.Hit;
                    herosdata.Dodge = paiwei.attribute.Dodge;
                    herosdata.NormalVampirismPct = paiwei.attribute.NormalVampirismPct;
                    herosdata.IncDamPct = paiwei.attribute.IncDamPct;
                    herosdata.DecDamPct = paiwei.attribute.DecDamPct;
                    herosdata.BreakDefPct = paiwei.attribute.BreakDefPct;
                    herosdata.CritPct = paiwei.attribute.CritPct;
                    herosdata.DecritPct = paiwei.attribute.DecritPct;
                    herosdata.HitPct = paiwei.attribute.HitPct;
                    herosdata.DodgePct = paiwei.attribute.DodgePct;
                    herosdata.MoveSpeed = paiwei.attribute.MoveSpeed;
                    herosdata.SalveId = paiwei.attribute.SalveId;
                    herosdata.SalveCount = paiwei.attribute.SalveCount;

                    //==========
                    //init unit skill
                    if (paiwei.lvSkill != null && paiwei.lvSkill.skillCount > 0)
                    {
                        HerosCommon.Plugins.Skills.HerosUnitSkillInfo skillinfo = new HerosCommon.Plugins.Skills.HerosUnitSkillInfo();
                        int pro = paiwei.lvSkill.prof;
                        // A prof value that CareerInnate does not define leaves CharacterInnate at
                        // its default.
                        if (Enum.IsDefined(typeof(HerosCommon.Plugins.Skills.CareerInnate), pro))
                        {
                            skillinfo.CharacterInnate = (HerosCommon.Plugins.Skills.CareerInnate)pro;
                        }

                        skillinfo.UnitSkills.Clear();
                        // paiwei.lvSkill.skills must hold at least skillCount entries.
                        for (int k = 0; k < paiwei.lvSkill.skillCount; k++)
                        {
                            HerosCommon.Plugins.Skills.GameSkill gk = new HerosCommon.Plugins.Skills.GameSkill();
                            gk.SkillCatgoryID = paiwei.lvSkill.skills[k].skillId;
                            gk.Level = paiwei.lvSkill.skills[k].skillLv;
                            gk.SkillTemplateID = paiwei.lvSkill.skills[k].SkillTemplateID;
                            skillinfo.UnitSkills.Add(gk);

                        }
                        herosdata.CareerSkillInfo = skillinfo;
                    }

                    //==========
                    //init pet
                    if (paiwei.pet != null)
                    {
                        HerosUnitData.PetInfo petinfo = new HerosUnitData.PetInfo();
                        petinfo.PetTemplateID = paiwei.pet.templateId;
                        petinfo.PetLevel = paiwei.pet.petLv;
                        petinfo.PetSkills.Clear();
                        for (int m = 0; m < paiwei.pet.skillCount; m++)
                        {
                            HerosCommon.Plugins.Skills.PetSkillData pd = new HerosCommon.Plugins.Skills.PetSkillData();
                            pd.PetSkillID = paiwei.pet.skills[m].skillId;
                            pd.PetSkillLevel = paiwei.pet.skills[m].skillLv;
                            petinfo.PetSkills.Add(pd);
                        }
                        herosdata.PetInfoData = petinfo;
                    }
                    
                    //init avator info
                    if (paiwei.avatorCount>0)
                    {
                        HerosUnitData.AvatarInfo avinfo = new HerosUnitData.AvatarInfo();
                        avinfo.AvatarItems = paiwei.avators;
                        herosdata.AvatarInfoData = avinfo;
                    }
                    //init server info
                    HerosUnitData.ServerInfo severinfo = new HerosUnitData.ServerInfo();
                    severinfo.UintId = paiwei.unitId;
                    severinfo.UnitLevel = paiwei.unitLevel;
                    severinfo.UnitName = paiwei.unitName;
                    severinfo.UnitProf = paiwei.unitProf;
                    herosdata.ServerInfoData = severinfo;
                    
                    robotInfo.Properties = prop;
                }
            }
            // Resource selection runs for the robot just as it does for the player in
            // Battle_PVE.Init.
            BattleTemplate.Templates.SelectTemplates(robotInfo);
            return robotInfo;
        }
        return null;
    }
}
