/*
 * Wraps one ZoneUnit.SkillState, caching its template, icon and position index, and turns its
 * cooldown fraction into an inverted percentage and a time in seconds.
 */
using UnityEngine;
using CommonAI.Zone;
using CommonAI.ZoneClient;
using HerosCommon.Plugins;

public class ActorSkill
{
    public const int BASESKILL = 0;
    public const int SWIPESKILL = -1;

    /*技能控制数据表获取*/
    public readonly SkillTemplate SkillData;

    ZoneUnit.SkillState skill;
    public int SkillIndex;
    public string SkillIcon;

    private float cool_down_time = 0f;

    public ActorSkill(ZoneUnit.SkillState skill)
    {
        this.skill = skill;
        this.SkillData = skill.Data;

        if (this.SkillData != null)
        {
            SkillIcon = skill.Data.IconName;
            SkillIndex = (this.SkillData.Properties as HerosSkillProperties).SkillPosIndex;
        }
    }

    public int getSkillID()
    {
        return this.SkillData.ID;
    }

    public float getCDPercent()
    {
        return 1 - skill.CDPercent;
    }

    public bool isCD()
    {
        return skill.IsCD;
    }

    public float GetCDTime()
    {
        // Example: CDPercent 0.25 and FullCDTimeMS 8000 give (1 - 0.25) * 8000 / 1000 = 6 seconds.
        return getCDPercent() * skill.FullCDTimeMS / 1000f;
    }
}
