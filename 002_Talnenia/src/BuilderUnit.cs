/*
 * Shows a zone building as a Unity object whose model changes with its health. The constructor
 * reads the level, the position slot and the four per-health model names. UnitLoad builds the root
 * and requests the full-health model. BundleLoadBack then attaches that model, sets up animation
 * and looks up the rotating "mobile" part. On each health sync, the current-to-total ratio is
 * mapped to a band; when the band changes, UnitMorph loads that band's model and UnitMorphBack
 * swaps it in under the same root. Zone events for hits, skills, effects and death become
 * animations, effects and hurt text on this object.
 */
using UnityEngine;
using HerosCommon.Plugins;
using CommonAI.ZoneClient;
using CommonAI.Zone;
using HerosCommon;

public class BuilderUnit : UnitCell
{
	/// <summary>
	/// Child named "mobile" found under the root. Only this part is turned by OnSyncPos, so the
	/// root keeps the rotation set in UnitLoad.
	/// </summary>
	private GameObject mMobile;
	
	public int BuildingLv;
	public int BuildingPos;
	
	public string BloodRes_Full;
	public string BloodRes_Enough;
	public string BloodRes_Half;
	public string BloodRes_Empty;
	
	/// <summary>
	/// Health band of the model last requested. It starts at Full to match the model UnitLoad loads
	/// from Info.FileName.
	/// </summary>
	public HPType BuildingHp = HPType.Full;
	
	public BuilderUnit(FieldManager wd, ZoneUnit unit) : base(wd, unit)
	{
		InitBuildLv();
		InitBloodRes();
	}
	
	private void InitBuildLv()
	{
		// The out argument replaces this initial value. A found but non-integer level falls back
		// to 1; an absent attribute leaves the field unchanged.
		string strLv = "1";
		if (UnitAttri.UnitCellAttri(Info.Attributes, AttrDefine.building_lv, out strLv) == true)
		{
			if (int.TryParse(strLv, out BuildingLv) == false)
			{
				BuildingLv = 1;
			}
		}
		
		// Parsed the same way as the level, falling back to 0 when the value is not an integer.
		string strPos = "0";
		if (UnitAttri.UnitCellAttri(Info.Attributes, AttrDefine.building_pos, out strPos) == true)
		{
			if (int.TryParse(strPos, out BuildingPos) == false)
			{
				BuildingPos = 0;
			}
		}
	}
	
	public override void UnitLoad ()
	{
		Root = new GameObject();
		RootTransform = Root.transform;
		Root.name = Info.Name +"_" + ID;		
		
		// Zone cell coordinates map to world space. The zone direction in radians becomes a yaw in
		// degrees plus 90, so a direction of 0 faces 90 degrees.
		RootTransform.position = FieldMgr.GetU3DPosByUnitCell ((UnitObj as ZoneUnit).X, (UnitObj as ZoneUnit).Y);
		RootTransform.rotation = Quaternion.Euler (0, (UnitObj as ZoneUnit).Direction*Mathf.Rad2Deg+90,0);
			
		RootTransform.position = FieldMgr.AdjustHeight(RootTransform);
		OnSyncPos();
		
		// The model arrives later through BundleLoadBack. Until then charactor stays null, and the
		// methods that check it skip their work.
		charactor = null;	
			
	
		if (!string.IsNullOrEmpty(Info.FileName))
		{
			FieldMgr.FieldRes.LoadUnit(Info.FileName, BundleLoadBack, ID);
		}
	
	
	}

	public override void BundleLoadBack (Object o, BundleParameters p)
	{
		
		if (o != null&&o is GameObject)
		{
			charactor = o as GameObject;
			// The model is parented to the root with zeroed local rotation, so the root alone
			// carries the placement; it is scaled uniformly by BodyScale.
			charactor.transform.parent = Root.transform;
			charactor.transform.position = Root.transform.position;
			charactor.transform.rotation = Quaternion.identity;
			charactor.transform.localEulerAngles = Vector3.zero;
			charactor.transform.localScale = new Vector3(Info.BodyScale, Info.BodyScale, Info.BodyScale);
		
			show = CellShow.DecoCellProperty (Root);
			
			//不需要碰撞

			if (Info.BodySize == 0)
			{
				// A body size of 0 disables every box collider on the model and on its children.
				var colliders = charactor.GetComponents<BoxCollider>();
				foreach (BoxCollider box in colliders) {
					if (box != null) {
						box.enabled = false;
					}
				}
				
				colliders = charactor.GetComponentsInChildren<BoxCollider>();
				foreach (BoxCollider col in colliders) {
					if (col != null) {
						col.enabled = false;
					}
				}
			}
		
			// The animation driver sits on the root, so it outlives the model swaps done by
			// UnitMorphBack, which does not add another.
			m_GWA = Root. AddComponent<AnimationFrameMono>();
			mMobile = FieldMgr.GetChildByName(Root, "mobile");
			FieldMgr.OnHandleUnitActorLoad(this);
	
		}

	}
	
	public override void UnitUnload ()
	{
		if(Info.DeadEffect != null)
		{
            // The dead effect takes the root's position and angles, so it must run before the root
            // is destroyed below.
            FieldMgr.PlayBuildDeadEffect (Info.DeadEffect, Root.transform.position, Root.transform.eulerAngles);
		}
		FieldMgr.OnHandleUnitActorUnload (this);	
		if(charactor != null)
		{
			BattlePool.Destroy(charactor);
			charactor = null;
		}

		if(Root != null)
		{
			BattlePool.Destroy(Root);
			Root = null;
		}
		
		base.UnitUnload ();
	}

	public override void OnSyncPos()
	{
		RootTransform.position = FieldMgr.AdjustHeight(RootTransform);
		if(mMobile != null)
		{
			mMobile.transform.localRotation = Quaternion.Euler(new Vector3(0, (UnitObj as ZoneUnit).Direction*Mathf.Rad2Deg+90,0));
		}
	}

	public override void OnSyncHp ()
	{
		FieldMgr.OnHandleUnitHit(this);
		UpdateHPType();
		// While the hit handler and band update run, LastBlood still holds the previous value; it
		// is brought up to date only afterwards.
		LastBlood = CurBlood;
	}

	public override void OnUpdateDebug ()
	{
		if(FieldMgr.isDebug && ST != null)
		{
			/// draw the attack range arc
			if(FieldMgr.bAttack)
			{
				GLGizmos.DrawArc(Root.transform, ST.AttackRange, ST.AttackAngle*Mathf.Rad2Deg, Color.yellow);		
			}
			if(FieldMgr.bGuard)
			{
				GLGizmos.DrawSphere(Root.transform.position, Info.GuardRange, Color.yellow);	
			}
			if(FieldMgr.bBody)
			{
				GLGizmos.DrawSphere(Root.transform.position, Info.BodySize, Color.white);
			}
		}
	}

	public override void OnWaitDo (string name)
	{
	}
	

	public override void OnIdle ()
	{
		if(m_GWA == null || charactor == null || charactor.animation == null)
		{
			return ;	
		}	
		
		m_GWA.InitAnimation(charactor.animation, "f_idle", WrapMode.Loop);
		m_GWA.Play();	
		
	}

	public override void OnEffect (CommonAI.Zone.UnitEffectEvent me)
	{
		if(me.effect != null)
		{
			// The earthquake duration is zeroed before playing, so effects on this building play
			// without it.
			me.effect.EarthQuakeMS = 0;
		}
		FieldMgr.PlayUnitEffect(me.effect, Root, ID);
		if(me.effect != null)
		{
			curEffect = me.effect.Name;
		}
	}

	public override void OnDead (CommonAI.Zone.UnitDeadEvent me)
	{
		ClearBuff();
		
		if(m_GWA != null && charactor != null && charactor.animation != null)
		{
			// The death animation plays once, and only if a model with an animation has loaded;
			// the field manager is told of the death either way.
			m_GWA.InitAnimation(charactor.animation, "f_dead", WrapMode.Once);
			m_GWA.Play();
		}
		FieldMgr.OnHandleUnitDead (this, -1);
	}

	public override void OnHit (CommonAI.Zone.UnitHitEvent me)
	{
		if(charactor != null)
		{		
			// The hit effect is placed halfway up the body along the root's up axis.
			FieldMgr.PlayEffect(me.effect, Root.transform.position + Root.transform.up*Info.BodyHeight/2);
			if(mainCam != null)
			{
				// Hurt numbers appear only for hits sent by the actor or its pet, projected to the
				// screen 3 units above the model.
				if(me.senderId == ActorId || me.senderId == PetId)
				{
					Vector3 tgPos = mainCam.WorldToScreenPoint(charactor.transform.position + Vector3.up*3);
					FieldMgr.FieldUI.OnUnitHurt(tgPos, me);
				}
			}
		}
	}

	public override void DoHitText (HerosCommon.BattleMessage.UnitHitTextEvent me)
	{
		if(mainCam != null && charactor != null && charactor.transform != null)
		{
			Vector3 tgPos = mainCam.WorldToScreenPoint(charactor.transform.position + Vector3.up*3);
			if(me.SenderId == ActorId || me.SenderId == PetId)
			{
				FieldMgr.FieldUI.OnUnitHurtText (tgPos, me.HitText, false);
			}
		}

	}

	public override void OnSkill (CommonAI.Zone.UnitLaunchSkillEvent me)
	{
		SkillTemplate st = BattleTemplate.Templates.Templates.getSkill (me.skill_id);
		if (st != null)
		{			
			if(st.IsSingleAction)
			{
				// A single-action skill plays only the entry chosen by the event's action index;
				// otherwise the whole queue runs with the event's timings.
				doSingleAction (st.ActionQueue[me.action_index], me.action_speed);
			}
			else
			{
				doSkillAction (st.ActionQueue, me.action_time_array, me.action_speed);
			}
		}
	}

	protected override void InitShowType ()
	{
		// A unit in the actor's force counts as a soldier. Any other unit is a mob, and monster
		// level 3 makes it Unit_End.
		if (netData.UnitForce == ActorForce) {
			unitType = UnitType.Unit_Soldier;
		} else {
			unitType = UnitType.Unit_Mob;

			if (MonsterLv == 3) {
				unitType = UnitType.Unit_End;
			}
		}
	}
	
	//---------------- Building Blood Res -------------//
	public void InitBloodRes()
	{
		// The full-health model is the unit's normal file. Without properties, the other three
		// names stay null, and UnitMorph then loads nothing for those bands.
		BloodRes_Full = Info.FileName;
		if(Info.Properties != null)
		{
			var props = (Info.Properties as HerosUnitProperties);
			BloodRes_Enough = props.FileName_Enough;
			BloodRes_Half = props.FileName_Half;
			BloodRes_Empty = props.FileName_Empty;
			props = null; 
		}
	}
	
	public void UpdateHPType()
	{
		if(TotalBlood > 0)
		{
			// Bands: under 20 is Empty, under 50 Half, under 80 Enough, otherwise Full. For
			// example, 45 of 100 gives 45, which is Half. A TotalBlood of 0 skips banding.
			float per = 100*CurBlood/TotalBlood;
			HPType type = HPType.Full;
			if(per < 20)
			{
				type = HPType.Empty;
			}
			else if (per < 50)
			{
				type = HPType.Half;
			}
			else if (per < 80)
			{
				type = HPType.Enough;
			}
			
			// The model reloads only when the band changes, so repeated hits within one band
			// request nothing.
			if(BuildingHp != type)
			{
				UnitMorph(type);
			}	
		}
	}
	
	public void UnitMorph(HPType hp)
	{
		// The band is recorded before the load completes, so a later sync in the same band does
		// not request the model again.
		BuildingHp = hp;
		string fileName = string.Empty;
		switch(BuildingHp)
		{
			case HPType.Full:
				fileName = BloodRes_Full;
				break;
			case HPType.Enough:
				fileName = BloodRes_Enough;
				break;	
			case HPType.Half:
				fileName = BloodRes_Half;
				break;	
			case HPType.Empty:
				fileName = BloodRes_Empty;
				break;	
		}
		
		if(!string.IsNullOrEmpty(fileName))
		{
			FieldMgr.FieldRes.LoadUnit(fileName, new BattleRes.LoadDone(UnitMorphBack), ID);	
		}
	}
	
	public void UnitMorphBack(Object o, BundleParameters p)
	{
		if(o != null&&o is GameObject)
		{
			if(charactor != null)
			{
				// The previous model, whether the full-health one or an earlier band's, goes back
				// to the pool before the new one takes its place.
				BattlePool.Destroy(charactor);
			}
			charactor = o as GameObject;
			charactor.transform.parent = Root.transform;
			charactor.transform.position = Root.transform.position;
			charactor.transform.rotation = Quaternion.identity;
			charactor.transform.localEulerAngles = Vector3.zero;
			charactor.transform.localScale = new Vector3(Info.BodyScale, Info.BodyScale, Info.BodyScale);
			
			// The new model's renderer is decorated again. "mobile" is searched for again under
			// the root, since the earlier one may have belonged to the destroyed model.
			show = CellShow.DecoCellProperty (Root);
			
			//不需要碰撞
			if (Info.BodySize == 0)
			{
				var colliders = charactor.GetComponents<BoxCollider>();
				foreach (BoxCollider box in colliders) {
					if (box != null) {
						box.enabled = false;
					}
				}
				
				colliders = charactor.GetComponentsInChildren<BoxCollider>();
				foreach (BoxCollider col in colliders) {
					if (col != null) {
						col.enabled = false;
					}
				}
			}
			
			mMobile = FieldMgr.GetChildByName(Root, "mobile");
		}
	}
}
