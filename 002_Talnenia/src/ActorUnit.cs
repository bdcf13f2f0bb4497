/*
 * Drives the player's own controlled unit in a battle scene: it builds the unit's look, loads its
 * model, and turns zone events (move, idle, skill, damage, death, buff, HP change) into
 * animations, effects and UI updates. The constructor hooks the zone unit's events and picks an
 * avatar, UnitLoad starts the model load, and BundleLoadBack finishes setup and starts the intro
 * sequence and the battle. The intro runs DoOut, DoLua, Do321 and StartOK in turn, tracked by
 * StartIndex and advanced by UpdateStory's timers. OnUpdate retries a pending move or morph
 * reversal and refreshes skill, item and energy UI.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonAI.ZoneClient;
using System;
using CommonAI.Zone;
using HerosCommon.BattleMessage;
using CommonAI.Zone.Helper;
using static BattleTemplate;

public class ActorUnit : UnitCell
{
	private ActorSkills mSkills;

    private ActorItems mItems;

	CameraLookMono mCameraLook;

	float outTime;

	float storyTime;

	float winTime;

	/// <summary>
	/// Intro step: 1 waits for the exit animation timer, 2 waits for the start story to end, 3
	/// waits for the countdown, 0 means no intro is running.
	/// </summary>
	int StartIndex = 0;

	bool IsShowBirth;

    public LookAtObject GetLook()
    {
        return mLook;
    }

    LookAtObject mLook;

	public delegate bool AfterOut();
	public event AfterOut OutOver;

	public delegate void WinOK();
	public event WinOK WinOver;

	int mTotalHPChange;

	/// <summary>
	/// Max HP last seen by OnHPChanged; 0 until the first HP event, which seeds it with that
	/// event's old HP.
	/// </summary>
	int tempMax;

	public ActorUnit (FieldManager wd, ZoneUnit unit)
		: base(wd, unit) {

        // In PVE the intro plays a birth animation and a countdown, so IsShowBirth is set further
        // down only for that battle type.
        if (BattleAPI.Type == BattleType.PVE)
        {
            FieldMgr.LoadBefore();
        }
		unit.OnSkillChanged += ChangrSkill;
		unit.OnMoneyChanged += OnMoneyChanged;
		unit.OnHPChanged += OnHPChanged;
		
		netData.UnitName = GameData.Instance.m_Data_CharacterInfo.name;
		netData.UnitLvl = GameData.Instance.m_Data_CharacterInfo.lvl;
		netData.UnitProf = GameData.Instance.m_Data_CharacterInfo.prof;
		netData.IsActor = true;

		// Stored in static fields so other cells can tell the player's force and object from their
		// own.
		UnitCell.ActorForce = unit.Force;
        UnitCell.ActorId = unit.ObjectID;

        if (BattleAPI.CsvAvatarType == BattleEnum.AvatarType.BuChuan) //自动生成换装数据
        {
            avatar = new AssemblerInfo();
            avatar.m_ID = GameData.Instance.m_Data_PlayerInfo.m_ID;
            avatar.m_Character = GameData.Instance.m_Data_PlayerInfo.m_Character;
            avatar.m_HeadElement = avatar.m_Character + "_head_0000";
            avatar.m_BodyElement = avatar.m_Character + "_body_0000";
            // Profession 1 gets a right-hand weapon; any other profession gets a left-hand one.
            if (netData.UnitProf == 1)
            {
                avatar.m_WeaponR = "weapon0001";
            }
            else
            {
                avatar.m_WeaponL = "weapon2001";
            }
        }
        else
        {
            avatar = RoleDataManager.getInstance().GetPlayerAvatatr();
        }


        if (BattleAPI.Type != BattleType.PVP || BattleAPI.PType == PVPType.E3V0)
        {
            (unit as ZoneActor).IsSkillAutoFocusTarget = true;//设置常规技能自动找攻击目标
        }

        mSkills = new ActorSkills();
        mItems = new ActorItems();
        mItems.Init(unit as ZoneActor);
        mItems.InitUI(FieldMgr);

        Debuger.LogWarning("  AddSkill 1  ---------     ");
        // Seeds the skill UI from the unit's current skill list; ChangrSkill repeats this whenever
        // the skills change.
        AddSkill(unit.GetSkillStatus());

        if(BattleAPI.Type == BattleType.PVE)
            IsShowBirth = true;

        // The HUD is hidden only when a spawn effect will play; StartOK turns it back on at the
        // end of the intro.
        if (IsShowBirth && Info.SpawnEffect != null)
        {
            BattleAPI.ShowHud(false);

            Debuger.LogWarning("  ShowHud  ---------     ");
        }
	}

	public override void OnUpdate()
	{
		// move stays true while OnMove ran before the model had loaded, so the run animation is
		// retried each update until it can start.
		if (move)
		{
			OnMove();
		}
		// Set when StopMorph was asked for while a morph model was still loading; the reversal is
		// retried here until the morph has been swapped in.
		if (isStopMorph)
		{
			StopMorph();
		}
		UpdateItem();
        mSkills.UpdateUI(FieldMgr);
        UpdateNengYuan();
	}

    public override void OnUpdateDebug()
    {
        if (!FieldMgr.isDebug)
            return;

        if (ST != null)
        {
            if (FieldMgr.bAttack)
                GLGizmos.DrawArc(Root.transform, ST.AttackRange, ST.AttackAngle * Mathf.Rad2Deg, Color.red);
            if (FieldMgr.bGuard)
                GLGizmos.DrawSphere(Root.transform.position, Info.GuardRange, Color.yellow);
            if (FieldMgr.bBody)
                GLGizmos.DrawSphere(Root.transform.position, Info.BodySize, Color.white);
        }
    }

	#region Story

	public void UpdateStory()
	{
		// winTime is set by DoWin to the f_win clip length; when it counts down past 0, WinOver
		// fires once and the timer stays at or below 0.
		if (winTime > 0)
		{
			winTime -= Time.deltaTime;
			if (winTime <= 0)
			{
				if (WinOver != null)
				{
					WinOver();
				}
			}
		}
		
		// Timers are reduced by Time.deltaTime, so each intro step advances only as far as the
		// frame time of each call.
		if (StartIndex > 0)
		{
			if (StartIndex == 1)
			{
				if (outTime > 0)
				{
					outTime -= Time.deltaTime;
					if (outTime <= 0)
					{
						DoLua();
					}
				}
			}
			else if (StartIndex == 2)
			{
				// DoLua sets IsInStartStory when an OutOver handler asks for a story; the
				// countdown starts only after that flag is cleared.
				if (!BattleAPI.IsInStartStory)
				{
					Do321();
				}
			}
			else if (StartIndex == 3)
			{
				if (storyTime > 0)
				{
					storyTime -= Time.deltaTime;
					if (storyTime <= 0)
					{
						StartOK();
					}
				}
			}
		}
	}

	public void DoOut()
	{
        Debuger.LogWarning("  DoOut  ---------     ");
		StartIndex = 1;

        // With no spawn effect or no birth display the exit animation is skipped and the sequence
        // moves straight on to DoLua.
        if (IsShowBirth && Info.SpawnEffect != null)
        {
            // If the model lacks f_out, the sequence skips straight to the story step.
            if (charactor.animation["f_out"] != null)
            {
                float t = charactor.animation["f_out"].length;
                outTime = t;

				// The battle stays paused for the length of f_out; UpdateStory calls DoLua when
				// outTime runs out.
				BattleAPI.BattlePause (true);
                m_GWA.InitAnimation(charactor.animation, "f_out", WrapMode.Once, 1);
                m_GWA.Play();
			}
			else
			{
				DoLua();
			}
			FieldMgr.PlayUnitEffect(Info.SpawnEffect, Root, ID);
		}
		else
		{
			DoLua ();
		}
    }
	
	public void DoLua()
	{
        Debuger.LogWarning("  DoLua  ---------     ");
		StartIndex = 2;
        
        // Puts the model back to idle after the exit animation if the zone unit is already idle.
        if((UnitObj as ZoneUnit).CurrentState == UnitActionStatus.US_Idle)
            OnIdle();

		// With no handler, or a handler returning false, the countdown starts at once; a true
		// result pauses the battle and waits for the story to end.
		if (OutOver != null)
		{
			if (OutOver())
			{
				BattleAPI.BattlePause (true);
				BattleAPI.IsInStartStory = true;
			}
			else
			{
				Do321();
			}
		}
		else
		{
			Do321();
		}
	}
	
	public void Do321()
	{
        Debuger.LogWarning("  Do321  ---------     ");

		StartIndex = 3;
		// PVE gets a two-second paused countdown ended by UpdateStory; other battle types go
		// straight to StartOK.
		if (BattleAPI.Type == BattleType.PVE)
		{
			BattleAPI.BattlePause(true);
			FieldMgr.PVPStart(1);
			FieldMgr.PlaySound("/res/sound/readygo.mp3");
			storyTime = 2f;
		}
		else
		{
			StartOK();
		}
	}
	
	public void StartOK()
	{
        Debuger.LogWarning("  StartOK  ---------     ");
		StartIndex = 0;
		BattleAPI.BattlePause(false);
		BattleAPI.ShowHud(true);
        ActorOk();
	}

	public void DoWin()
	{
		stopEffect();
		// If the model has no f_win clip, winTime stays as it was and, when it is 0, WinOver fires
		// at once below.
		if (charactor.animation["f_win"] != null)
		{
			float t = charactor.animation["f_win"].length;
			winTime = t;
			BattleAPI.BattlePause(true);
			// Turns the unit 180 degrees for the win pose, and the camera rig is moved onto the
			// unit for the f_win camera action.
			Root.transform.localEulerAngles = new Vector3(0, 180, 0);
			m_GWA.InitAnimation(charactor.animation, "f_win", WrapMode.Once, 1);
			m_GWA.Play();

			if (mCameraLook != null)
			{
				mCameraLook.enabled = false;
				mCameraLook.transform.parent.localPosition = Root.transform.localPosition;
				FieldMgr.CameraAction("f_win");
				mCameraLook.transform.parent.localEulerAngles = Vector3.zero;
            }
		}

		if (winTime == 0)
		{
            if (WinOver != null)
            {
                WinOver();
            }
		}
	}

	#endregion

	protected override void InitShowType()
	{
		unitType = UnitType.Unit_Actor;
    }

    public override void UnitLoad()
	{
		Root = new GameObject();
		RootTransform = Root.transform;
		Root.name = Info.Name + "_" + ID;
        Root.tag = "Player";

        SoundUtility.AttachTo(Root);

        // Force 1 starts facing Direction PI; the rotation below maps Direction in radians to
        // degrees plus 90, so PI gives a yaw of 270.
        if (ActorForce == 1)
        {
            ((UnitObj as ZoneActor) as ZoneUnit).Direction = (float)Math.PI;
        }
		Root.transform.position = FieldMgr.GetU3DPosByUnitCell(((UnitObj as ZoneActor) as ZoneNode).X, ((UnitObj as ZoneActor) as ZoneNode).Y);
        Root.transform.rotation = Quaternion.Euler(0f, ((UnitObj as ZoneActor) as ZoneUnit).Direction * Mathf.Rad2Deg + 90f, 0f);

		charactor = null;

        // A built avatar is assembled from its parts; without one the plain unit file from Info is
        // loaded. Both finish in BundleLoadBack.
        if (avatar != null)
        {
            FieldMgr.FieldRes.LoadAvatar(avatar, BundleLoadBack);
        }
        else
        {
            FieldMgr.FieldRes.LoadUnit(Info.FileName, BundleLoadBack, ID);
        }
		
		mLook = Root.AddComponent<LookAtObject>();

	}
	
	public override void BundleLoadBack(UnityEngine.Object o, BundleParameters p)
	{
		// Everything that needs the model (collider, animation component, shadow, intro and battle
		// start) waits for this load; a null or non-GameObject result leaves the unit without a
		// model.
		if (o != null && o is GameObject)
		{
			charactor = o as GameObject;
			
			UnitEffectMono uem = charactor.GetComponent<UnitEffectMono>();
			if (uem != null)
			{
				uem.DestroyWhenEnding = false;
			}
			charactor.transform.parent = Root.transform;
			charactor.transform.position = Root.transform.position;
			charactor.transform.rotation = Quaternion.identity;
			charactor.transform.localEulerAngles = Vector3.zero;
			charactor.transform.localScale = new Vector3(Info.BodyScale, Info.BodyScale, Info.BodyScale);
            // AlwaysAnimate keeps the model animating when it is off screen.
            charactor.animation.cullingType = AnimationCullingType.AlwaysAnimate;

			GetHead(charactor);

            // A collider sized from BodySize and BodyHeight is added only if the model has none;
            // its centre is raised by half the height so it sits on the ground.
            if (charactor.GetComponent<BoxCollider>() == null) 
            {
				BoxCollider box = charactor.AddComponent<BoxCollider>();
                box.size = new Vector3(Info.BodySize, Info.BodyHeight, Info.BodySize);
				box.center = new Vector3(0, Info.BodyHeight / 2.0f, 0);
			}

			m_GWA = Root.AddComponent<AnimationFrameMono>();
			
			show = CellShow.DecoCellProperty(charactor);
			
			unitDead = Root.AddComponent<UnitDead>();
			
			DecoCell.ChangMaterial(charactor, Shader.Find("iPhone/Back"));

			unitShadow = Root.AddComponent<UnitShadow>();
			unitShadow.Init(FieldMgr.FieldRes, Info.BodySize, unitType, netData.UnitForce);
			
			FieldMgr.OnHandleUnitActorLoad(this);

            // The intro runs DoOut before StartBattle, which creates the camera follow used later
            // by DoWin.
            BattleAPI.BattleAuto(false, false);
			DoOut();
			StartBattle();
            OnInitBuff();
            FieldMgr.PlayWeaponEffect(charactor, ID);
		}
	}

	public override void UnitUnload()
	{
		if (AnimationMethod != null)
		{
			AnimationMethod.DoMethod -= DoAnimationEvt;
			AnimationMethod = null;
		}

		// Unhooks the three handlers added in the constructor so the zone unit no longer calls
		// into this cell.
		if (UnitObj != null)
		{
			((UnitObj as ZoneActor) as ZoneUnit).OnSkillChanged -= ChangrSkill;
			((UnitObj as ZoneActor) as ZoneUnit).OnMoneyChanged -= OnMoneyChanged;
			((UnitObj as ZoneActor) as ZoneUnit).OnHPChanged -= OnHPChanged;
		}

        if (mLook != null)
        {
            mLook.Clear();
        }

        if (m_BM != null)
        {
            m_BM.Dispose();

            UnityEngine.Object.Destroy(m_BM);

            m_BM = null;
        }

		FieldMgr.OnHandleUnitActorUnload(this);

		NengYuan = null;

		// A dying unit keeps its Root and model so UnitDead can finish the death animation;
		// otherwise both go back to BattlePool now.
		if (!isGoingToDead)
		{
			BattlePool.Destroy(charactor);
			charactor = null;

			BattlePool.Destroy(Root);
			Root = null;
		}
		else
		{
			unitDead.setDestory();
		}
		
		base.UnitUnload();
	}

    public override void UnitMorph(BuffTemplate bt)
    {
        // A new morph starts only when none is active, since charactorDefault holds the real model
        // for the whole morph.
        if (bt != null && charactorDefault == null)
        {
            isStartMorph = true;

            if (!string.IsNullOrEmpty(bt.UnitFileName))
            {
                FieldMgr.FieldRes.LoadUnit(bt.UnitFileName, UnitMorphBack, ID);
            }
        }
    }

    public void UnitMorphBack(UnityEngine.Object o, BundleParameters p)
    {
        if (o != null && o is GameObject)
        {
            // The original model is hidden and kept, not destroyed, so StopMorph can restore it.
            charactorDefault = charactor;
            charactorDefault.gameObject.SetActive(false);

            charactor = o as GameObject;

            UnitEffectMono uem = charactor.GetComponent<UnitEffectMono>();
            if (uem != null)
            {
                uem.DestroyWhenEnding = false;
            }
            charactor.transform.parent = Root.transform;
            charactor.transform.position = Root.transform.position;
            charactor.transform.rotation = Quaternion.identity;
            charactor.transform.localEulerAngles = Vector3.zero;
            charactor.transform.localScale = new Vector3(Info.BodyScale, Info.BodyScale, Info.BodyScale);

            GetHead(charactor);
            
            showDefault = show;
            show = CellShow.DecoCellProperty(charactor);

            DecoCell.ChangMaterial(charactor, Shader.Find("iPhone/Back"));

            // The current clip name is replayed on the new model, looped only for f_run, so the
            // morph does not interrupt running.
            if (m_GWA.AnimationName == "f_run")
            {
                m_GWA.InitAnimation(charactor.animation, m_GWA.AnimationName, WrapMode.Loop, 1);
            }
            else
            {
                m_GWA.InitAnimation(charactor.animation, m_GWA.AnimationName, WrapMode.Once, 1);
            }
            m_GWA.Play();

            isStartMorph = false;

            AnimationMethod = charactor.GetComponent<AniEvent>();
            if (AnimationMethod != null)
            {
                AnimationMethod.DoMethod += DoAnimationEvt;
            }
        }
    }

    public override void StopMorph()
    {
        if (AnimationMethod != null)
        {
            AnimationMethod.DoMethod -= DoAnimationEvt;
            AnimationMethod = null;
        }
    
        // With a morph in place, the morph model is destroyed and the hidden original is shown
        // again with its saved show data.
        if (charactorDefault != null)
        {
            GameObject goTemp = charactor;

            charactor = charactorDefault;
            charactor.gameObject.SetActive(true);
            GetHead(charactor);

            show = showDefault;
            showDefault = null;

            BattlePool.Destroy(goTemp);
            goTemp = null;
            charactorDefault = null;

            if (m_GWA.AnimationName == "f_run")
            {
                m_GWA.InitAnimation(charactor.animation, m_GWA.AnimationName, WrapMode.Loop, 1);
            }
            else
            {
                m_GWA.InitAnimation(charactor.animation, m_GWA.AnimationName, WrapMode.Once, 1);
            }
            m_GWA.Play();

            isStopMorph = false; 
        }
        else
        {
            // A morph still loading cannot be reversed yet; isStopMorph makes OnUpdate call this
            // again until the loaded morph can be undone.
            if (isStartMorph)
            {
                isStopMorph = true;
            }
        }
    }

	public override void OnSyncPos()
	{
        if (Root == null)
            return;

		// While the win pose plays, zone position and facing are not applied, so the pose set by
		// DoWin is kept.
		if (winTime > 0)
			return;

		// Ground height is applied first, and the zone Z value is added on top of that adjusted
		// height.
		RootTransform.position = FieldMgr.AdjustHeight(RootTransform);

		Vector3 endvec = FieldMgr.GetU3DPosByUnitCell((UnitObj as ZoneActor).X, (UnitObj as ZoneActor).Y);
		endvec.y = RootTransform.position.y + ((UnitObj as ZoneActor) as ZoneUnit).Z;
		RootTransform.position = endvec;
        RootTransform.rotation = Quaternion.Euler(0f, ((UnitObj as ZoneActor) as ZoneUnit).Direction * Mathf.Rad2Deg + 90f, 0f);
	}

	public override void OnSyncHp()
	{
        // The low-health screen effect is switched on when the current to total ratio falls under
        // 0.1.
        FieldMgr.HongPing(CurBlood / TotalBlood < 0.1f);
        FieldMgr.OnHandleUnitHit(this);
	}
	
	public override void OnSyncMp()
	{
		FieldMgr.SyncMP(this);
	}

	private void OnMoneyChanged(ZoneUnit unit, int oldMoney, int newMoney)
	{

	}
	
	void OnHPChanged (ZoneUnit unit, int oldHP, int newHP)
	{
		//检测血量是否非法修改
        int change = oldHP - newHP;
        // Keeps the rule mTotalHPChange + oldHP == tempMax. Example: first event 100 to 80 seeds
        // tempMax 100, checks 0 + 100 == 100, then mTotalHPChange becomes 20; next event 80 to 90
        // checks 20 + 80 == 100 and leaves 10.
        if (tempMax == 0)
        {
            tempMax = oldHP;
        }
        else if (tempMax != unit.MaxHP)
        {
            mTotalHPChange += unit.MaxHP - tempMax;
            tempMax = unit.MaxHP;
        }
        // When the rule fails, an alert is shown and the application quits.
        if (mTotalHPChange + oldHP != tempMax)
        {
			MFUIAlertManager.Instance.ShowAlert("HP", "Illegal", "OK", null, false);
			Application.Quit();
        }

		mTotalHPChange += change;

        // A negative change means HP went up; it is shown through OnHurt with that negative value,
        // while OnHit shows only positive amounts.
        if (change < 0)
        {
            if (mainCam != null)
            {
                Vector3 pos = mainCam.WorldToScreenPoint(charactor.transform.position + Vector3.up * 3f);
                UnitHitEvent uhe = new UnitHitEvent();
                uhe.hp = change;
                FieldMgr.FieldUI.OnHurt(pos, uhe);
            }
        }
	}
	#region Move
	
	bool move;
	public override void DoRebirthOk()
	{
         if (FieldMgr != null)
         {
             FieldMgr.ActorBirthOK();
         }

	}

	public override void OnMove()
	{
		// If the model or its animation is not ready, move is left set so OnUpdate calls this
		// again.
		if (m_GWA == null || charactor == null || charactor.animation == null)
        {
            move = true;
        }
        else
        {
            move = false;
		
		    if (IsCanDoAction())
		    {
			    m_GWA.InitAnimation(charactor.animation, "f_run", WrapMode.Loop, 1);
			    m_GWA.Play();
		    }
        }
		// Any running effect is stopped on every move call, including while waiting for the model.
		stopEffect();
	}
	
	#endregion
	
	#region Idle
	
	public override void OnIdle()
	{
		if (m_GWA == null || charactor == null || charactor.animation == null)
            return;

		if (IsCanDoAction())
		{
			m_GWA.InitAnimation(charactor.animation, "f_idle", WrapMode.Loop, 1);
			m_GWA.Play();
		}
	}
	#endregion
	
	#region Skill
    
	public override void OnEffect(UnitEffectEvent me)
	{
		FieldMgr.PlayUnitEffect(me.effect, Root, ID);
		if (me.effect != null && !string.IsNullOrEmpty(me.effect.Name))
		{
			curEffect = me.effect.Name;
		}
	}

	public override void OnDead(UnitDeadEvent me)
	{
		// Buffs are cleared and the field is told of the death before the model check, so both
		// happen even without a loaded model.
		ClearBuff();
        FieldMgr.OnHandleUnitDead(this, -1);

		if (m_GWA == null || charactor == null || charactor.animation == null)
            return;

        isGoingToDead = true;
		
		float t = 0;

		// isNotDoDead, set by OnDamage, skips f_dead so a fly or knock-down reaction stays as the
		// final pose; t stays 0 then, and also when f_dead is missing.
		if (!isNotDoDead)
		{
			if (charactor.animation["f_dead"] != null)
			{
				m_GWA.InitAnimation(charactor.animation, "f_dead", WrapMode.Once, 1);
				m_GWA.Play();
				t = charactor.animation["f_dead"].length;
			}
		}

		unitDead.doDead(this, t);
	}

    public override void OnHit(UnitHitEvent me)
    {
        FieldMgr.PlayUnitEffect(me.effect, Root, ID);

        if (mainCam != null && charactor != null)
        {
            Vector3 pos = mainCam.WorldToScreenPoint(charactor.transform.position + Vector3.up * 3f);

            if (me.hp > 0)
            {
                FieldMgr.FieldUI.OnHurt(pos, me);
            }
        }
    }

    public override void DoHitText(UnitHitTextEvent me)
    {
        if (mainCam != null && charactor != null && charactor.transform != null)
        {
            Vector3 pos = mainCam.WorldToScreenPoint(charactor.transform.position + Vector3.up * 3f);

            FieldMgr.FieldUI.OnUnitHurtText(pos, me.HitText, true);
        }
    }

    public override void OnDamage(UnitDamageEvent me)
    {
        if (IsCanDoAction())
        {
            bool showDead = false;

            // Reaction weight: 0 for fly, 1 for knock-down, 2 for plain hurt. A later check
            // overrides an earlier one, and DamageActionName overrides both.
            int level = 2;

            HurtAction = "f_hurt";

            if (me.HasFly)
            {
                HurtAction = "f_fly";
                showDead = true;
                level = 0;
            }

            if (me.HasKnockDown)
            {
                HurtAction = "f_down";
                showDead = true;
                level = 1;
            }

            if (!string.IsNullOrEmpty(me.DamageActionName))
            {
                HurtAction = me.DamageActionName;
                if (HurtAction == "f_fly")
                {
                    showDead = true;
                    level = 0;
                }
            }

            if (!string.IsNullOrEmpty(HurtAction))
            {
				bool isDo = true;
				// While m_LastFrames is positive, a reaction with a higher level than the last one
				// is dropped, so a plain hurt cannot cut a fly or knock-down short.
				if (m_LastFrames > 0 && level > m_LastAction)
				{
					isDo = false;
				}

				if (isDo)
				{
					ClearWait();
					m_LastAction = level;
	                m_GWA.InitAnimation(charactor.animation, HurtAction, WrapMode.Once, 1);
	                m_GWA.Play();
					HurtAction = null;
	                // For fly and knock-down, either the death animation is suppressed when
	                // isHurtDead is set, or getting up is scheduled.
	                if (isHurtDead && showDead)
	                {
	                    isNotDoDead = true;
	                }
					else if (showDead)
					{
						// f_situp is queued so it ends when the damage time ends: DamageTimeMS
						// 1000 with a 300-frame f_situp waits 700; no wait is queued if the result
						// is 0 or less.
						int m_Frames = me.DamageTimeMS - m_GWA.GetFrameCount("f_situp");
						if (m_Frames > 0)
						{
							WaitFor(m_Frames, "f_situp");
						}
					}
				}
            }
        }
    }

	public override void OnWaitDo(string name)
	{
        Debuger.Log("OnWaitDo" + name);
		m_GWA.InitAnimation(charactor.animation, name, WrapMode.Once, 1);
		m_GWA.Play();
	}

    public int GetSkillId(int index)
    {
        // Returns 0 when no skill data exists.
        int id = 0;

        if (mSkills != null)
        {
            id = mSkills.GetSkillId(index);
        }

        return id;
    }

	public override void OnSkill(UnitLaunchSkillEvent me)
	{
		if (m_GWA == null || charactor == null || charactor.animation == null)
            return;

		if (IsCanDoAction())
		{			
			SkillTemplate s = Templates.getSkill(me.skill_id);
			if (s != null)
			{
				// A single-action skill plays only the action picked by action_index; other skills
				// record skillId and play the whole action queue with its timings.
				if (s.IsSingleAction)
				{
					doSingleAction(s.ActionQueue[me.action_index], me.action_speed);
				}
				else
				{

					skillId = s.ID;
					doSkillAction(s.ActionQueue, me.action_time_array, me.action_speed);
                    
				}
			}
		}
	}
	
	#endregion
	
	#region 设置技能按钮
	void AddSkill(List<ZoneUnit.SkillState> skills)
	{
        mSkills.Init(skills);
        mSkills.InitUI(FieldMgr);
	}

	/// <summary>
	/// Only the slot index is used; skillId is not passed to the skill UI.
	/// </summary>
	public void AddSkill(int skillId, int index)
	{
        mSkills.AddUI(FieldMgr, index);
	}

	public void RemoveSkill(int skillId, int index)
	{
        mSkills.RemoveUI(FieldMgr, index);
	}

	void ChangrSkill(ZoneUnit unit, int baseSkillID, params int[] skills)
	{
        Debuger.LogWarning("  AddSkill 2  ---------     ");

		// The whole skill list is rebuilt from the unit, whatever IDs came with the event.
		AddSkill(unit.GetSkillStatus());
	}
	#endregion

    #region 道具
    #region 使用道具

    public override void OnUseItem(UnitUseItemEvent me)
    {
		mItems.UseItem(FieldMgr, me.ItemTemplateID);
    }
    #region 道具栏
    public void UpdateItem()
    {
		mItems.UpdateUI(FieldMgr, UnitObj as ZoneActor);

    }

    private void UpdateNengYuan()
    {
        // Energy display exists only in the P_ZC PVP mode.
        if (BattleAPI.Type == BattleType.PVP && BattleAPI.PType == PVPType.P_ZC)
        {
            if (UnitObj != null && FieldMgr != null)
            {
                // The slot is searched for until found; then only its Count is shown each update.
                // The loop does not stop at a match, so the last slot with data ID 666 is kept.
                if (NengYuan == null)
                {
                    List<ZoneActor.ItemSlot> items = (UnitObj as ZoneActor).GetItemSlots();
                    if (items != null)
                    {
                        foreach (ZoneActor.ItemSlot slot in items)
                        {
                            if (slot != null && slot.Data != null && slot.Data.ID == 666)
                            {
                                NengYuan = slot;
                                FieldMgr.ShowNengYuan(slot.Count);
                            }
                        }
                    }
                }
                else
                {
                    FieldMgr.ShowNengYuan(NengYuan.Count);
                }
            }
        }
    }
    #endregion
    #endregion
    #endregion

    /// <summary>
    /// Cleared in UnitUnload.
    /// </summary>
    ZoneActor.ItemSlot NengYuan = null;
	#region 摄像头
	/// <summary>
	/// Once LockCamera sets this, SetCameraLv stops changing the camera level; nothing in this
	/// class clears it.
	/// </summary>
	bool IsCameraLock = false;

	private void InitCamera()
	{
		if (Camera.main != null)
		{
            mCameraLook = Camera.main.gameObject.AddComponent<CameraLookMono>();
            
			mCameraLook.Init(Root.transform, Camera.main.gameObject);
            Root.layer = 9;
            MoveMesh moveMesh = Root.AddComponent<MoveMesh>();
            // Bit mask with only layer 13 set.
            moveMesh.groundLayers = 1 << 13;
		}
	}
    
    public void SetCameraLv(byte lv)
    {
        if (!IsCameraLock && mCameraLook != null) mCameraLook.SetLv(lv);
    }
	public void LockCamera()
	{
		IsCameraLock = true;
	}
	#endregion
	#region 战斗开始
	private void StartBattle()
	{
        InitCamera();

        // Each listed object gets BattleStart before BattleAPI's own BattleStart.
        foreach (var f in BattleAPI.battlelist)
        {
            f.BattleStart();
        }

        BattleAPI.BattleStart();
	}
	
	public void ActorOk()
	{
        FieldMgr.ActorOK();
	}
    #endregion
    #region 处理座驾buff
    private int CarId = 0;
    /// <summary>
    /// Buff ID of a vehicle bought but not yet launched; CarId holds it once its buff is active and
    /// can be cancelled.
    /// </summary>
    private int JiaZhao = 0;
    /// <summary>
    /// 购买
    /// </summary>
    public void BuyCar(int id)
    {
        JiaZhao = id;
    }
    /// <summary>
    /// 取消座驾
    /// </summary>
    public void SaleCar()
    {
        // Nothing happens unless a cancellable vehicle buff was recorded and its template still
        // exists.
        if (CarId != 0)
        {
            BuffTemplate _bt = Templates.getBuff(CarId);
            if (_bt != null)
            {
                StopBuff(_bt);
                FieldMgr.ShowZaiju(false, false);
                CarId = 0;
            }
        }
    }
    public override void OnLaunchBuff(UnitLaunchBuffEvent me)
    {
        base.OnLaunchBuff(me);
        BuffTemplate bt = Templates.getBuff(me.buffTemplateID);
        if (bt != null)
        {
            // Only the launch matching the bought vehicle is handled; JiaZhao is cleared even when
            // the buff cannot be cancelled by the player, so no CarId is kept then.
            if (JiaZhao!=0&&me.buffTemplateID == JiaZhao)
            {
                if (bt.IsCancelBySelf)
                {
                    FieldMgr.ShowZaiju(false, true);
                    CarId = JiaZhao;
                }
                JiaZhao = 0;
            }
            // Duration goes to the UI in whole seconds plus one by integer division: 2500 ms gives
            // 3, 999 ms gives 1.
            FieldMgr.OnUnitBuff(bt.ID, bt.IconName, me.buffTimeMS / 1000 + 1);
        }
    }
    public override void OnStopBuff(UnitStopBuffEvent me)
    {
        base.OnStopBuff(me);
        BuffTemplate bt = Templates.getBuff(me.buffTemplateID);
        if (bt != null)
        {
            // A duration of 0 is passed to remove this buff's entry from the display.
            FieldMgr.OnUnitBuff(bt.ID, bt.IconName, 0);
        }
    }
    #endregion
}
