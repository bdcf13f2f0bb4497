/*
 * Pet form of MonsterUnit. Its avatar effects come from netData.PetAvater and play through
 * PlayMustEffect. Each skill also scales the model by the skill's BodyScale, and OnUpdate tweens
 * it back once the skill time has passed. PetEffectMgr turns effect strings into part and effect
 * pairs for both unit kinds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static BattleRes;
using CommonAI.Zone;
using CommonAI.Zone.Helper;
using HerosCommon.BattleMessage;
using CommonAI.ZoneClient;

public class PetUnit : MonsterUnit
{ 
    /// <summary>
    /// Seconds left before the skill scale is undone.
    /// </summary>
    float SkillTime;
    /// <summary>
    /// Base model scale taken from Info.BodyScale, used as the target when scaling back.
    /// </summary>
    Vector3 BodyScale = Vector3.one;
    public PetUnit(FieldManager wd, ZoneUnit unit)
        : base(wd, unit)
	{
        BodyScale = new Vector3(Info.BodyScale, Info.BodyScale, Info.BodyScale);
	}

    public override void LoadAvaterEffect()
    {
        // Uses the pet's avatar string instead of weapEffect. An empty string plays nothing.
        string avater = netData.PetAvater;
        if (!string.IsNullOrEmpty(avater))
        {
            List<PetEffectMgr.PetEffect> list = PetEffectMgr.GetPetEffect(avater);

            foreach (PetEffectMgr.PetEffect pet in list)
            {
                LaunchEffect launch = new LaunchEffect();
                launch.Name = "/Region/effect/" + pet.effect + ".assetBundles";
                launch.BindBody = true;
                launch.BindPartName = pet.parent;
                FieldMgr.PlayMustEffect(launch, charactor);
            }

            list.Clear();
            list = null;
        }
    }

	public override void OnSkill(UnitLaunchSkillEvent me)
	{ 
	    base.OnSkill(me);
        SkillTemplate skill = BattleTemplate.Templates.Templates.getSkill(me.skill_id);
        if (null != skill)
        {
            // Scaling runs even when base.OnSkill played no animation.
            float scale = skill.BodyScale;
            if (null != charactor)
            {
                iTween.ScaleTo(charactor, BodyScale * scale, 1f);
            }

            if (skill.IsSingleAction)
            {
                if (skill.ActionQueueTimeArray != null && skill.ActionQueueTimeArray.Length > me.action_index)
                {
                    // Milliseconds become seconds after dividing by speed, e.g. 1500 at speed 1.5
                    // gives 1 s. An out-of-range action_index leaves SkillTime unchanged.
                    SkillTime = skill.ActionQueueTimeArray[me.action_index] / me.action_speed / 1000;
                }
            }
            else
            {
                SkillTime = skill.ActionQueueTimeMS / me.action_speed / 1000;
            }
        }
	} 

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (SkillTime > 0)
        {
            SkillTime -= Time.deltaTime;
            // The scale-back tween starts on the frame the timer drops below zero.
            if (SkillTime < 0 && null != charactor)
            {
                iTween.ScaleTo(charactor, BodyScale, 1f);
            }
        }
    }

    public override void OnDead(UnitDeadEvent me)
    {
        if (null != charactor)
        {
            // The scale snaps back at once so the death sequence uses the base size.
            charactor.transform.localScale = BodyScale;
        }
        base.OnDead(me);
    }
}

public class PetEffectMgr
{
    [System.Serializable]
    public class PetEffect
    {
        public string parent;
        public string effect;

        public PetEffect(string p, string e)
        {
            parent = p;
            effect = e;
        }
    }

    /// <summary>
    /// Splits on ';' into entries and on ',' into parent and effect, e.g. "a,b;c;d,e,f" gives only
    /// (a,b), because entries without exactly two parts are skipped. A null or empty input returns
    /// an empty list, never null.
    /// </summary>
    public static List<PetEffect> GetPetEffect(string s)
    {
        List<PetEffect> list = new List<PetEffect>();
        if (!string.IsNullOrEmpty(s))
        {
            string[] sp = s.Split(new char[] { ';' });
            if (null != sp)
            {
                for (int i = 0; i < sp.Length; i++)
                {
                    string[] sp1 = sp[i].Split(new char[] { ',' });
                    if (null != sp1 && sp1.Length == 2)
                    {
                        list.Add(new PetEffect(sp1[0], sp1[1]));
                    }
                }

            }
        }
        return list;
    }
}
