/*
 * Shows a zone unit as a monster in the scene. UnitLoad creates a root object at the unit's cell
 * and starts an asynchronous model load. BundleLoadBack attaches the model and the animation,
 * material, death, shadow and collider components, then picks a first animation from the unit's
 * current state. Later events (move, idle, effect, hit, damage, skill, death) mostly go through
 * the AnimationFrameMono in m_GWA, and UnitUnload tears the unit down. An unload requested before
 * loading finishes is held in isUnLoad and carried out at the end of BundleLoadBack. Morphing
 * hides the original model in charactorDefault so StopMorph can bring it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static BattleRes;
using CommonAI.Zone;
using CommonAI.Zone.Helper;
using HerosCommon.BattleMessage;
using CommonAI.ZoneClient;

public class MonsterUnit : UnitCell
{
    /// <summary>
    /// Set only when the monster_show attribute reads exactly "1".
    /// </summary>
    public bool isTip = false;
    /// <summary>
    /// Set when the unit object's name is exactly "vip".
    /// </summary>
    public bool IsVIP = false;
    /// <summary>
    /// Pending-move flag: OnMove sets it when it cannot play yet (dead or model not ready), and
    /// OnUpdate calls OnMove again each frame until it clears.
    /// </summary>
    bool move;
    /// <summary>
    /// Written by OnUpdate: true while the spawn countdown in notSelectTime is still positive.
    /// </summary>
    bool isNotSelect;
    /// <summary>
    /// Milliseconds left in the spawn period, seeded from Info.SpawnTimeMS in BundleLoadBack and
    /// counted down in OnUpdate.
    /// </summary>
    int notSelectTime;
	 
	public MonsterUnit(FieldManager wd,ZoneUnit unit ):
        base(wd,unit)
	{  
        InitIsTip();
	} 

    private void InitIsTip() 
    {
        if (!string.IsNullOrEmpty(UnitObj.Name) && UnitObj.Name == "vip")
        {
            IsVIP = true;
        }

        // Any attribute value other than "1", or a missing attribute, leaves isTip false.
        string value = "0";
        if (UnitAttri.UnitCellAttri(Info.Attributes, AttrDefine.monster_show, out value) && value == "1")
        {
            isTip = true;
        }
    }
    public override void UnitLoad( ) 
	{ 
		Root = new GameObject("MonsterUnit");
		Root.name =Info.Name+"_"+ID;
		RootTransform = Root.transform;
		Root.transform.position = FieldMgr.GetU3DPosByUnitCell( ( UnitObj as ZoneUnit ).X, ( UnitObj as ZoneUnit ).Y );
        // Direction is in radians and becomes degrees about Y with a 90° offset, e.g. Direction 0
        // gives 90° and π/2 gives 180°; OnSyncPos uses the same formula.
        Root.transform.rotation = Quaternion.Euler(0, (UnitObj as ZoneUnit).Direction * Mathf.Rad2Deg + 90, 0);
        // Stays null until BundleLoadBack runs, which is what OnMove, OnIdle and OnDead check
        // before animating.
        charactor=null;
        // An avatar, when set, is loaded in place of Info.FileName, and both loads report back to
        // BundleLoadBack.
        if (null != avatar)
        {
            FieldMgr.FieldRes.LoadAvatar( avatar,BundleLoadBack );
        }
        else
        {
            FieldMgr.FieldRes.LoadUnit(Info.FileName, BundleLoadBack, ID);
        }
	}

	public override void BundleLoadBack ( UnityEngine.Object o,BundleParameters p  )
	{ 
        // Marked loaded even when the result is unusable, so a later UnitUnload takes the loaded
        // branch.
        isLoaded = true;
		if ( Root != null && null!=o && o is GameObject)
		{  
            charactor = o as GameObject;
            UnitEffectMono em = charactor.GetComponent<UnitEffectMono>();
            if (em != null)
            {
                em.DestroyWhenEnding = false;
            }

			// The model is reset to Root's origin with no local rotation and uniform BodyScale, so
			// Root alone carries position and facing.
			charactor.transform.parent = Root.transform;
            charactor.transform.position = Root.transform.position;
            charactor.transform.rotation = Quaternion.identity;
			charactor.transform.localEulerAngles=Vector3.zero;
			charactor.transform.localScale = new Vector3(Info.BodyScale,Info.BodyScale,Info.BodyScale);

			GetHead(charactor);

            show=  CellShow.DecoCellProperty(Root);
				
			m_GWA= Root.AddComponent<AnimationFrameMono>(  );
            // NPC units never play the spawn effect.
            if (null != Info.SpawnEffect
                && Info.UType != CommonAI.Zone.UnitInfo.UnitType.NPC
                )  
            {
                FieldMgr.PlayEffect(Info.SpawnEffect, Root);
            }
            // The state at load time picks the first animation: moving starts the run loop, a
            // corpse plays f_dead once, and otherwise a non-NPC with a spawn time starts the
            // notSelectTime countdown and plays f_out.
            if ((UnitObj as ZoneUnit).CurrentState == UnitActionStatus.MOVEMENT)
            {
                OnMove();
            }
            else if ((UnitObj as ZoneUnit).CurrentState == UnitActionStatus.CORPSE)
            {
                if (charactor.animation["f_dead"] != null)
                {
                    m_GWA.InitAnimation(charactor.animation, "f_dead", WrapMode.Once, 1f);
                    m_GWA.Play();
                }
            }
            else
            {
                if (Info.SpawnTimeMS > 0 && Info.UType != CommonAI.Zone.UnitInfo.UnitType.NPC)
                {
                    notSelectTime = Info.SpawnTimeMS;
                    if (charactor.animation["f_out"] != null)
                    {
                        m_GWA.InitAnimation(charactor.animation, "f_out", WrapMode.Once, 1f);
                        m_GWA.Play();
                    }
                }
            }
			m_BM = Root.AddComponent<BundleMat>(); 
            m_BM.Init(FieldMgr.FieldRes, charactor);

            unitDead = Root.AddComponent<UnitDead>();
            unitDead.Init(charactor);

            unitShadow = Root.AddComponent<UnitShadow>();
            unitShadow.Init(FieldMgr.FieldRes, Info.BodySize, unitType,netData.UnitForce);

            // A collider is added only when the model has none. It is centred at half height so
            // its base sits on Root, e.g. BodySize 2 and BodyHeight 3 give size (2,3,2) and centre
            // (0,1.5,0).
            if (null == charactor.GetComponent<BoxCollider>())
            {
                BoxCollider box = Root.AddComponent<BoxCollider>();
                box.size = new Vector3(Info.BodySize, Info.BodyHeight, Info.BodySize);
                box.center = new Vector3(0, Info.BodyHeight / 2, 0);
            }

            // FieldMgr is told about the unit only after every component above exists.
            FieldMgr.OnHandleUnitActorLoad(this);
            LoadAvaterEffect();
            OnInitBuff();
            // An unload requested during loading runs now. isGoingToDead is cleared so UnitUnload
            // destroys the objects instead of handing them to unitDead.
            if (isUnLoad)
            {
                isGoingToDead = false;
                UnitUnload();
            }
		}
	}

    /// <summary>
    /// Parses weapEffect into "parent,effect" pairs, e.g. "hand,glow;head,halo" gives two effects,
    /// each bound to the named body part and loaded from
    /// "/Region/effect/&lt;effect&gt;.assetBundles". A null or empty string gives no effects.
    /// </summary>
    public virtual void LoadAvaterEffect()
    {
        List<PetEffectMgr.PetEffect> list = PetEffectMgr.GetPetEffect(weapEffect);
        for (int i = 0; i < list.Count; i++)
        {
            PetEffectMgr.PetEffect pet = list[i];
            LaunchEffect launch = new LaunchEffect();
            launch.Name = "/Region/effect/" + pet.effect + ".assetBundles";
            launch.BindBody = true;
            launch.BindPartName = pet.parent;
            FieldMgr.PlayUnitEffect(launch, charactor,ID);
        }
        list.Clear();
        list = null;
    }

	/// <summary>
	/// When loaded, it notifies FieldMgr, plays the removal effect and disposes the material
	/// helper. A dying unit (isGoingToDead set by OnDead) is handed to unitDead.setDestory; any
	/// other unit returns its model and root to BattlePool. When not yet loaded, it only records
	/// the request for BundleLoadBack.
	/// </summary>
	public override void UnitUnload( ) 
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

    /// <summary>
    /// Acts only when no morph is active (charactorDefault is null). isStartMorph marks the pending
    /// load so a StopMorph arriving meanwhile sets isStopMorph instead of restoring.
    /// </summary>
    public override void UnitMorph(BuffTemplate bt)
    {
        if (null != bt && null == charactorDefault)
        {
            isStartMorph = true;
            if (!string.IsNullOrEmpty(bt.UnitFileName))
            {
                FieldMgr.FieldRes.LoadUnit(bt.UnitFileName, UnitMorphBack, ID);
            }
        }
    }

    /// <summary>
    /// Hides the current model and keeps it in charactorDefault. It then attaches the morph model
    /// as BundleLoadBack does and replays the current clip on it: f_run loops and any other clip
    /// plays once. Here show is built from the model, not from Root.
    /// </summary>
    public void UnitMorphBack(UnityEngine.Object o, BundleParameters p)
    {
        if (null != o && o is GameObject)
        {
            charactorDefault = charactor;
            charactorDefault.gameObject.SetActive(false);
            charactor = o as GameObject;
            UnitEffectMono em = charactor.GetComponent<UnitEffectMono>();
            if (em != null)
            {
                em.DestroyWhenEnding = false;
            }

            charactor.transform.parent = Root.transform;
            charactor.transform.position = Root.transform.position;
            charactor.transform.rotation = Quaternion.identity;
            charactor.transform.localEulerAngles = Vector3.zero;
            charactor.transform.localScale = new Vector3(Info.BodyScale, Info.BodyScale, Info.BodyScale);

            GetHead(charactor);
            showDefault = show;
            show = CellShow.DecoCellProperty(charactor);

            if (m_GWA.AnimationName == "f_run")
            {
                m_GWA.InitAnimation(charactor.animation, m_GWA.AnimationName, WrapMode.Loop, 1f);
            }
            else
            {
                m_GWA.InitAnimation(charactor.animation, m_GWA.AnimationName, WrapMode.Once, 1f);
            }
            m_GWA.Play();
            isStartMorph = false;
        }
    }

    /// <summary>
    /// Destroys the morph model and shows the original again with its saved show, replaying the
    /// current clip the same way as UnitMorphBack. With no restored model but a load still pending,
    /// it only sets isStopMorph.
    /// </summary>
    public override void StopMorph()
    {
        if (null != charactorDefault)
        {
            GameObject mobj = charactor;
            charactor = charactorDefault;
            charactor.gameObject.SetActive(true);
            GetHead(charactor);
            show = showDefault;
            showDefault = null;
            BattlePool.Destroy(mobj);
            mobj = null;
            charactorDefault = null;
            if (m_GWA.AnimationName == "f_run")
            {
                m_GWA.InitAnimation(charactor.animation, m_GWA.AnimationName, WrapMode.Loop, 1f);
            }
            else
            {
                m_GWA.InitAnimation(charactor.animation, m_GWA.AnimationName, WrapMode.Once, 1f);
            }
            m_GWA.Play();
            isStopMorph = false;
        }
        else if (isStartMorph)
        {
            isStopMorph = true;
        }
    }

    public override void OnSyncPos()
	{ 
		if (Root==null)
			return;
		// Height is adjusted first because its y, plus the unit's Z, becomes the new height, e.g.
		// adjusted y 5 and Z 1.5 give 6.5.
		RootTransform.position=FieldMgr.AdjustHeight(RootTransform);
		
		Vector3 v = FieldMgr.GetU3DPosByUnitCell( (( UnitObj as ZoneUnit ).X),( UnitObj as ZoneUnit ).Y );
		v.y=RootTransform.position.y+( UnitObj as ZoneUnit ).Z;
		RootTransform.position=v;
		RootTransform.rotation = Quaternion.Euler(0, (UnitObj as ZoneUnit).Direction * Mathf.Rad2Deg + 90, 0);
	} 

	public override void OnUpdate() 
	{  
        if (notSelectTime > 0)
        {
            // Frame time is converted to whole milliseconds, e.g. 0.016 s subtracts 16, so a
            // SpawnTimeMS of 1000 lasts about 63 frames.
            notSelectTime -= (int)(Time.deltaTime * 1000);
            isNotSelect = true;
            // Idle is started only on the frame the countdown ends, and only if the unit is STATIC
            // at that moment.
            if (notSelectTime <= 0 && (UnitObj as ZoneUnit).CurrentState == UnitActionStatus.STATIC)
            {
                OnIdle();
            }
        }
        else
        {
            isNotSelect = false;
        }

        if (move)
        {
            OnMove();
        }
	} 

	public override void OnUpdateDebug() 
	{ 
        if (FieldMgr.isDebug && ST!=null)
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
    /// If the unit is dead or not yet ready to animate, it sets move so OnUpdate retries. Otherwise
    /// the run loop starts only if IsCanDoAction allows it.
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
    /// Unlike OnMove, a call that cannot play is dropped, not retried.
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
            // Earthquake time is zeroed on the event's effect before it plays on this unit.
            me.effect.EarthQuakeMS = 0;
            FieldMgr.PlayUnitEffect(me.effect, Root,ID);
            if (!string.IsNullOrEmpty(me.effect.Name))
            {
                curEffect = me.effect.Name;
            }
        }
    }

	/// <summary>
	/// Buffs and FieldMgr are handled before the model checks, so they run even when no animation
	/// is possible. A crushed unit returns before isGoingToDead is set, so a later UnitUnload
	/// destroys it at once.
	/// </summary>
	public override void OnDead(UnitDeadEvent me)
	{ 
        if (null != m_BM)
        {
            m_BM.HitEnd();
        }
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
            // The death clip's length is passed to unitDead. It stays 0 when the clip is missing
            // or isNotDoDead was set by a lethal fly or knock-down in OnDamage.
            t = charactor.animation["f_dead"].length;
        }

        unitDead.doDead(this, t);
	} 

	public override void OnSyncHp()
    {  
        // FieldMgr is notified while LastBlood still holds the previous value.
        FieldMgr.OnHandleUnitHit(this);
		LastBlood = CurBlood;
	}
	
	public override void OnHit(UnitHitEvent me ) 
	{
        if (!me.isDead)
        {
            if (null != m_BM)
            {
                m_BM.OnHit();
            }
        }
        else
        {
            // Recorded for OnDamage, which then skips the later death clip after a lethal fly or
            // knock-down.
            isHurtDead = true;
        }
        FieldMgr.PlayUnitEffect(me.effect, Root,ID);
        if (null != mainCam && null != charactor && null != charactor.transform)
        {
            Vector3 pv = mainCam.WorldToScreenPoint(charactor.transform.position + Vector3.up * 3);
            // Hurt numbers appear only for hits from the local actor or its pet, placed 3 units
            // above the model; a teammate target goes to OnHurt and any other to OnUnitHurt.
            if (me.senderId == UnitCell.ActorId || me.senderId == UnitCell.PetId)
            {
                if (unitType == UnitType.Unit_Teammate)
                {
                    FieldMgr.FieldUI.OnHurt(pv, me);
                }
                else
                {
                    FieldMgr.FieldUI.OnUnitHurt(pv, me);
                }
            }
        }
	} 

    public override void DoHitText(UnitHitTextEvent me)
    {
        if (null != mainCam && null != charactor && null != charactor.transform)
        {
            Vector3 pv = mainCam.WorldToScreenPoint(charactor.transform.position + Vector3.up * 3);
            if (me.SenderId == UnitCell.ActorId || me.SenderId == UnitCell.PetId)
            {
                FieldMgr.FieldUI.OnUnitHurtText(pv, me.HitText, false);
            }

        }
    }

	/// <summary>
	/// Chooses a reaction level: f_hurt 2, f_down 1, f_fly 0. Later checks override earlier ones,
	/// so fly plus knock-down gives f_down at level 1. A DamageActionName replaces the clip name
	/// but resets the level only when it is "f_fly".
	/// </summary>
	public override void OnDamage(UnitDamageEvent me)
	{ 
        if (IsCanDoAction())
        {
            bool isNeedWait = false;
            int actionLevel = 2;
            HurtAction = "f_hurt";
            if (me.HasFly)
            {
                HurtAction = "f_fly";
                isNeedWait = true;
                actionLevel = 0;
            }
            if (me.HasKnockDown)
            {

                HurtAction = "f_down";
                isNeedWait = true;
                actionLevel = 1;
            }
            if (!string.IsNullOrEmpty(me.DamageActionName))
            {
                HurtAction = me.DamageActionName;
                if (HurtAction == "f_fly")
                {
                    isNeedWait = true;
                    actionLevel = 0;
                }
            }
            if (!string.IsNullOrEmpty(HurtAction))
            {
                bool isCanDo = true;
                // While m_LastFrames is positive, a reaction with a higher level number is
                // refused, e.g. a plain hurt (2) during a fly (0) is dropped, while a knock-down
                // (1) during a hurt (2) plays.
                if (m_LastFrames > 0 && actionLevel > m_LastAction)
                {
                    isCanDo = false;
                }
                if (isCanDo)
                {
                    ClearWait();
                    m_LastAction = actionLevel;
                    m_GWA.InitAnimation(charactor.animation, HurtAction, WrapMode.Once, 1f);
                    m_GWA.Play();
                    HurtAction = null;
                    if (isHurtDead && isNeedWait)
                    {
                        isNotDoDead = true;
                    }
                    else if (isNeedWait)
                    {
                        // The f_situp frame count is taken from DamageTimeMS, e.g. 60 minus 20
                        // gives WaitFor(40, "f_situp"); a result of 0 or less schedules nothing.
                        int waitFrames = (int)me.DamageTimeMS - m_GWA.GetFrameCount("f_situp");

                        if (waitFrames > 0)
                        {
                            WaitFor(waitFrames, "f_situp");
                        }
                    }
                }
            }
        }
	} 

    /// <summary>
    /// Plays the given clip once, such as the f_situp name handed to WaitFor in OnDamage.
    /// </summary>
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
            SkillTemplate st =  BattleTemplate.Templates.Templates.getSkill(me.skill_id);
            if (null!=st)
            {
                // A single-action skill plays only the ActionQueue entry at action_index;
                // otherwise the whole queue runs with its per-action times and skillId is
                // recorded.
                if (st.IsSingleAction)
                {
                    doSingleAction(st.ActionQueue[me.action_index], me.action_speed);
                }
                else
                {
                    skillId = st.ID;
                    doSkillAction( st.ActionQueue, me.action_time_array, me.action_speed); 
                }
            }
		}
	} 

    public override bool IsSelected(string go)
    { 
        // Monster units never match a name-based selection.
        return false;
    }

    /// <summary>
    /// NPCs are teammate or enemy by force. Other units on the actor's force are soldiers, and the
    /// rest are classed by MonsterLv from 1 to 4 (mob, elite, end, boss). Any other level leaves
    /// unitType unchanged.
    /// </summary>
    protected override void InitShowType()
    {
        if (Info.UType == CommonAI.Zone.UnitInfo.UnitType.NPC)
        {
            if (netData.UnitForce == UnitCell.ActorForce)
            {
                unitType = UnitType.Unit_Teammate;
            }
            else
            {
                unitType = UnitType.Unit_Enemy;
            }
        }
        else
        {
            if (netData.UnitForce == UnitCell.ActorForce)
            {
                unitType = UnitType.Unit_Soldier;
            }
            else
            {
                if (MonsterLv == 1)
                {
                    unitType = UnitType.Unit_Mob;
                }
                else if (MonsterLv == 2)
                {
                    unitType = UnitType.Unit_Elite;
                }
                else if (MonsterLv == 3)
                {
                    unitType = UnitType.Unit_End;
                }
                else if (MonsterLv == 4)
                {
                    unitType = UnitType.Unit_Boss;
                }
            }
        }
    }
}
