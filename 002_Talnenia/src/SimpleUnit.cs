/*
 * A lighter scene unit that loads only Info.FileName. After loading it attaches the animation,
 * death and collider components, with no shadow, material helper, spawn effect or avatar effect.
 * It handles move, idle, effect, damage, skill and death much as MonsterUnit does, but hits only
 * play effects and it has no spawn countdown or damage priority. Unloads requested before loading
 * finishes are carried out by OnUpdate polling, not at the end of BundleLoadBack.
 */
using System;
using UnityEngine;
using static BattleRes;
using CommonAI.Zone;
using CommonAI.Zone.Helper;
using HerosCommon.BattleMessage;
using CommonAI.ZoneClient;

public class SimpleUnit : UnitCell
{
    bool move;
	public SimpleUnit(FieldManager wd, ZoneUnit unit):
        base(wd, unit)
	{ 
	} 

	/// <summary>
	/// Builds the root at the unit's cell with the same facing formula as MonsterUnit, then loads
	/// the model asynchronously into BundleLoadBack.
	/// </summary>
	public override void UnitLoad() 
	{ 
		Root = new GameObject("SimpleUnit");
		RootTransform = Root.transform;
		Root.name =  Info.Name+"_"+ID;
		Root.transform.position = FieldMgr.GetU3DPosByUnitCell( ( UnitObj as ZoneUnit ).X, ( UnitObj as ZoneUnit ).Y ); 
        Root.transform.rotation = Quaternion.Euler(0, (UnitObj as ZoneUnit).Direction * Mathf.Rad2Deg + 90, 0);
        charactor=null;
        FieldMgr.FieldRes.LoadUnit(Info.FileName, BundleLoadBack, ID);
	}

	public override void BundleLoadBack ( UnityEngine.Object o,BundleParameters p  )
	{  
        // Set before the checks, so OnUpdate can complete a pending unload even if the result was
        // unusable.
        isLoaded = true;
		if ( Root != null && o!=null && o is GameObject)
		{  
			charactor = o as GameObject;
			// The model takes Root's origin, no local rotation and uniform BodyScale.
			charactor.transform.parent = Root.transform;
            charactor.transform.position = Root.transform.position;
            charactor.transform.rotation = Quaternion.identity;
			charactor.transform.localEulerAngles=Vector3.zero;
			charactor.transform.localScale = new Vector3(Info.BodyScale,Info.BodyScale,Info.BodyScale);
			
			GetHead(charactor);

            show = CellShow.DecoCellProperty(Root);			
			m_GWA= Root.AddComponent<AnimationFrameMono>(  ); 

            unitDead = Root.AddComponent<UnitDead>();
            unitDead.Init(charactor);

            // The collider is added only when the model lacks one, with its base on Root's origin.
            if (null == charactor.GetComponent<BoxCollider>())
            {
                BoxCollider box = Root.AddComponent<BoxCollider>();
                box.size = new Vector3(Info.BodySize, Info.BodyHeight, Info.BodySize);
                box.center = new Vector3(0, Info.BodyHeight / 2, 0);
            }

            FieldMgr.OnHandleUnitActorLoad(this); 
            OnInitBuff();
		} 
	}

	/// <summary>
	/// Follows the same teardown as MonsterUnit: pooled destruction, or a hand-off to unitDead
	/// while dying, or a deferred request when not yet loaded.
	/// </summary>
	public override void UnitUnload() 
	{ 
        if (isLoaded)
        {
            isUnLoad = false;
            FieldMgr.OnHandleUnitActorUnload(this);
            if (null != Info.RemovedEffect)
            {
                FieldMgr.PlayUnitEffect(Info.RemovedEffect, Root, ID);
            }
            if (null != m_BM)
            {
                m_BM.Dispose();
                GameObject.Destroy(m_BM);
                m_BM = null;
            }
            if (!isGoingToDead)
            {
                if (charactor != null)
                {
                    BattlePool.Destroy(charactor);
                    charactor = null;
                }
                if (Root != null)
                {
                    BattlePool.Destroy(Root);
                    Root = null;
                }
            }
            else
            {
                unitDead.setDestory();
            }
            base.UnitUnload(); 
        }
        else
        {
            isUnLoad = true;
        }
	}

	public override void OnSyncPos() 
	{ 
		if (Root==null)
			return;
		RootTransform.position=FieldMgr.AdjustHeight(RootTransform);
	 
		Vector3 v = FieldMgr.GetU3DPosByUnitCell( (( UnitObj as ZoneUnit ).X),( UnitObj as ZoneUnit ).Y );
		// Uses the adjusted height plus the unit's Z.
		v.y=RootTransform.position.y+( UnitObj as ZoneUnit ).Z;
		RootTransform.position=v;
        RootTransform.rotation = Quaternion.Euler(0, (UnitObj as ZoneUnit).Direction * Mathf.Rad2Deg + 90, 0);
	} 

	public override void OnUpdate() 
	{ 
        // Completes an unload that was requested before the model finished loading.
        if (isLoaded && isUnLoad)
        {
            UnitUnload();
        }
	}

	public override void OnUpdateDebug() 
	{ 
        if (FieldMgr.isDebug && ST != null)
		{
            if (FieldMgr.bAttack)
            GLGizmos.DrawArc(Root.transform, ST.AttackRange, ST.AttackAngle * Mathf.Rad2Deg, Color.yellow);
            if (FieldMgr.bGuard)
                GLGizmos.DrawSphere(Root.transform.position, Info.GuardRange, Color.yellow);
            if (FieldMgr.bBody)
                GLGizmos.DrawSphere(Root.transform.position, Info.BodySize, Color.white);
		}
	}

    /// <summary>
    /// Sets move when it cannot play yet.
    /// </summary>
    public override void OnMove()
    {
        if (isDead)
        {
            move = true;
            return;
        }
        if (null == m_GWA || null == charactor || null == charactor.animation)
        {
            move = true;
            return;
        }
        move = false;
        if (IsCanDoAction())
        {
            m_GWA.InitAnimation(charactor.animation, "f_run", WrapMode.Loop, 1f);
            m_GWA.Play();
        }
    }

    /// <summary>
    /// Calls that cannot play are dropped.
    /// </summary>
    public override void OnIdle()
    {
        if (isDead)
        {
            return;
        }
        if (null == m_GWA || null == charactor || null == charactor.animation)
        {
            return;
        }
        if (IsCanDoAction())
        {
            m_GWA.InitAnimation(charactor.animation, "f_idle", WrapMode.Loop, 1f);
            m_GWA.Play();
        }
    }

    public override void OnEffect(UnitEffectEvent me)
    {
        if (isDead)
        {
            return;
        }
        if (null != me.effect)
        {
            me.effect.EarthQuakeMS = 0;
        }

        // The effect is passed to FieldMgr even when null; only the earthquake reset and curEffect
        // depend on it.
        FieldMgr.PlayUnitEffect(me.effect, Root, ID);
        if (null != me.effect && !string.IsNullOrEmpty(me.effect.Name))
        {
            curEffect = me.effect.Name;
        }
    }

	/// <summary>
	/// Unlike MonsterUnit, there is no material helper to stop. A crushed unit skips the death
	/// sequence, and the clip length or 0 goes to unitDead.
	/// </summary>
	public override void OnDead(UnitDeadEvent me)
	{  
        ClearBuff();
		FieldMgr.OnHandleUnitDead(this,-1);
		if (null==m_GWA || null==charactor || null==charactor.animation)
			return;
        if (me.Crushed)
        {
            return;
        }
        isGoingToDead = true;
        float t = 0;
        if (!isNotDoDead && charactor.animation["f_dead"] != null)
        {
            m_GWA.InitAnimation(charactor.animation, "f_dead", WrapMode.Once, 1f);
            m_GWA.Play();
            t = charactor.animation["f_dead"].length;
        }

        unitDead.doDead(this, t);
	} 

	public override void OnSyncHp()
	{}
	
	public override void OnHit(UnitHitEvent me ) 
	{ 
        FieldMgr.PlayUnitEffect(me.effect, Root, ID);
	} 

	/// <summary>
	/// No default f_hurt and no priority levels here: later sources override earlier ones, and any
	/// non-lethal reaction schedules f_situp, not only fly or knock-down.
	/// </summary>
	public override void OnDamage(UnitDamageEvent me)
	{ 
        if (IsCanDoAction())
        {
            if (me.HasFly)
            {
                HurtAction = "f_fly";
            }
            if (me.HasKnockDown)
            {
                HurtAction = "f_down";
            }
            if (!string.IsNullOrEmpty(me.DamageActionName))
            {
                HurtAction = me.DamageActionName;
            }
            if (!string.IsNullOrEmpty(HurtAction))
            {
                m_GWA.InitAnimation(charactor.animation, HurtAction, WrapMode.Once, 1f);
                m_GWA.Play();
                HurtAction = null;
                // Any lethal reaction suppresses the later death clip.
                if (isHurtDead)
                {
                    isNotDoDead = true;
                }
                else
                {
                    // Same f_situp calculation as MonsterUnit, e.g. 60 minus 20 frames gives
                    // WaitFor(40).
                    int waitFrames = (int)me.DamageTimeMS - m_GWA.GetFrameCount("f_situp");

                    if (waitFrames > 0)
                    {
                        WaitFor(waitFrames, "f_situp");
                    }
                }
            }
        }
	} 
    
    public override void OnWaitDo(string name)
    {
        Debuger.Log("OnWaitDo" + name);
        m_GWA.InitAnimation(charactor.animation, name, WrapMode.Once, 1f);
        m_GWA.Play();
    }


    public override void OnSkill(UnitLaunchSkillEvent me)
	{
		if (IsCanDoAction())
		{
            SkillTemplate st = BattleTemplate.Templates.Templates.getSkill(me.skill_id);
            if (null != st)
            {
                // A single action plays only the entry at action_index; multi-action skills record
                // skillId.
                if (st.IsSingleAction)
                {
                    doSingleAction(st.ActionQueue[me.action_index], me.action_speed);
                }
                else
                {
                    skillId = st.ID;
                    doSkillAction(st.ActionQueue, me.action_time_array, me.action_speed);
                }
            }
		}
	}

    /// <summary>
    /// Leaves unitType unchanged.
    /// </summary>
    protected override void InitShowType()
    {
        
    }

    /// <summary>
    /// Matches either the root's name (Info.Name plus "_" plus ID) or the model's name.
    /// </summary>
    public override bool IsSelected(string go)
    {
        if (Root != null && Root.name == go)
        {
            return true;
        }
        if (charactor != null && charactor.name == go)
        {
            return true;
        }
        return false;
    }
}
