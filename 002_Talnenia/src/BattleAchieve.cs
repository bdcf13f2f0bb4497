/*
 * Connects a zone simulation's objects and events to scene-side cells, the camera, the story and
 * the UI for one battle. The constructor builds a FieldManager first and passes it to the
 * decoration, story and bubble helpers. It also installs SettingChange on the battle init data.
 * Zone objects enter through AddObject, which wraps each one in a cell class chosen by object kind
 * and unit type and registers it in units (and in players for the actor, teammates and enemies);
 * RemoveObject undoes this. onEventHandler routes incoming events by runtime type, while Update,
 * MustUpdate and UpDateLayer are the per-frame and per-layer ticks. Clear releases everything and
 * leaves units and players null.
 */
using System.Collections.Generic;
using CommonAI;
using CommonAI.Zone;
using CommonAI.Zone.Helper;
using UnityEngine;
using System;
using CommonAI.ZoneClient;
using HerosCommon.BattleMessage;
using CommonUI.UI;
using CommonLang;

public class BattleAchieve
{
	/// <summary>
	/// Separator between a script command's name and its comma-separated integer parameters, as
	/// parsed by ScriptCommand.InitMessage. For example "rotatecamera@10,20,30,2" yields Method
	/// "rotatecamera" and four parameters.
	/// </summary>
	public const string METHOD = "@";
	/// <summary>
	/// Cap used by GetYaoGanPos: if either axis of the converted offset exceeds this, both axes are
	/// divided by the larger magnitude, so the larger one becomes exactly 1.
	/// </summary>
	public const float TRUEINT = 1.0f;
	/// <summary>
	/// Script command names matched in DoScriptCommandEvent; copycamera expects exactly one
	/// parameter and rotatecamera exactly four.
	/// </summary>
	public const string CAMERACOPY = "copycamera";
	public const string CAMERAROTATE = "rotatecamera";

	public const string HUANSHOUNEXT = "hsnext";
	public const string HUANSHOULAST = "hslast";
	/// <summary>
	/// Compared against Time.time seconds in Combos: a hit more than this many seconds after the
	/// previous one restarts the count at 1.
	/// </summary>
	public const int COMBOSTIME = 2; //  連折時間間隔

	private ScriptCommand mSc;
	private UnitMap units;
	private UnitMap players;
	private List<ZoneUnit> AddUnits;
	private bool mIsAddUnit;
	/// <summary>
	/// The player's own actor cell, set when a ZoneActor is added. Many methods read it for
	/// position, camera and revive state and skip their work while it is null.
	/// </summary>
	private ActorUnit mActorCell;
	private BattleInit mBattleData;
	private DecorationMgr mDecoMgr;
	private FieldManager mFieldMgr;
	private BattleStory mStory;
	/// <summary>
	/// Best combo streak this battle, reported by DoResult; it starts at 1 and only grows in
	/// Combos.
	/// </summary>
	private int MaxCombos = 1;
	private Camera mainCamera;
	/// <summary>
	/// Set once a result is being shown; after that ShowTime stops pushing time values.
	/// </summary>
	private bool isResult;
	private BubbleMgr mBubbleMgr;
	private BattleConfig mConfig;
	/// <summary>
	/// A script file whose name contains "start" and that arrives before the actor's entrance
	/// finishes is parked here; ActorOk runs it once and then empties it.
	/// </summary>
	private string mStartFile;
	/// <summary>
	/// Becomes true in ActorOk; until then start scripts are deferred and camera client events are
	/// ignored.
	/// </summary>
	private bool IsActorOut;
	/// <summary>
	/// Elapsed battle milliseconds, computed in LastTime from the server time minus
	/// mBattleStartTime seconds, and clamped at 0.
	/// </summary>
	long BattleTime = 0;
	private LookAtVip mLookVip;
	/// <summary>
	/// Battle start in seconds, read from the battle_start_time environment variable by StartTime.
	/// </summary>
	private int mBattleStartTime = 0;

	/// <summary>
	/// Order matters here: mFieldMgr must exist before LoadDecoration and InitStroy because both
	/// pass it on. InitStroy also registers ChangeCamera, so story camera swaps reach every cell.
	/// The battle is unpaused here.
	/// </summary>
	public BattleAchieve(BattleRes _res, IBattleHandler _ui, BattleInit _init)
	{
		units = new UnitMap();
		players = new UnitMap();
		AddUnits = new List<ZoneUnit>();
		mSc = new ScriptCommand();
		mFieldMgr = new FieldManager(_res, _ui, _init);
		LoadDecoration();
		mBattleData = _init;
		InitStroy(_init);
		mLookVip = new LookAtVip(this);
		BattleAPI.BattlePause(false);
		mainCamera = Camera.main;
		isResult = false;
		mBubbleMgr = new BubbleMgr(_ui);
		mConfig = _init.Configs;
		_init.SettingChange = SettingChange;
		Debuger.LogWarning("     ---------      BattleAchieve ");
	}

	/// <summary>
	/// Parses the event text into mSc and runs a camera command only when the parameter count
	/// matches exactly; unknown names or wrong counts are ignored. The copy flag is true only when
	/// the parameter is 1.
	/// </summary>
	public void DoScriptCommandEvent(ScriptCommandEvent evt)
	{
		if (mSc.InitMessage(evt.message))
		{
			switch (mSc.Method)
			{
				case CAMERACOPY:
					if (mSc.Parameter.Count == 1)
						DoCopyCamera(mSc.Parameter[0] == 1f);
					break;

				case CAMERAROTATE:
					if (mSc.Parameter.Count == 4)
						DoRotateCamera(mSc.Parameter[0], mSc.Parameter[1], mSc.Parameter[2], mSc.Parameter[3]);
					break;
			}
		}
	}

	/// <summary>
	/// Copies the story camera, then locks the actor's camera; each step is skipped while its owner
	/// is null.
	/// </summary>
	private void DoCopyCamera(bool look)
	{
		if (mStory != null)
			mStory.CopyCamera(look);
		if (mActorCell != null)
			mActorCell.LockCamera();
	}

	private void DoRotateCamera(float x, float y, float z, float t)
	{
		if (mStory != null)
			mStory.CameraRotate(x, y, z, t);
	}

	/// <summary>
	/// Per-frame tick. Nearest-enemy targeting runs outside PVP, and in PVP only for the E3V0 mode;
	/// the two conditions exclude each other, so it runs at most once per frame.
	/// </summary>
	public void Update()
	{
		UnitUpdate();
		if (BattleAPI.Type != BattleType.PVP)
		{
			getScreenTarget();
		}
		if (BattleAPI.Type == BattleType.PVP && BattleAPI.PType == PVPType.E3V0)
		{
			getScreenTarget();
		}
		UpdatePick();
		if (mLookVip != null)
			mLookVip.Update();
	}

	/// <summary>
	/// Calls mStory directly, so it relies on the story created in the constructor and not yet
	/// released by Clear.
	/// </summary>
	public void MustUpdate()
	{
		mStory.UpDate();
		BubbleUpdate();
		if (mActorCell != null)
			mActorCell.UpdateStory();
	}

	/// <summary>
	/// Applies the layer's environment variables first, then refreshes item pick ranges against the
	/// actor's position.
	/// </summary>
	public void UpDateLayer(ZoneLayer layer)
	{
		EnvironmentUpDateLayer(layer);
		UpdateItem();
	}

	/// <summary>
	/// Dispatches by runtime type. Within ObjectEvent, focus and item-pickup events are handled
	/// here. Every other object event first feeds combo counting and camera animation, then goes to
	/// the cell whose ID equals object_id, if one is registered.
	/// </summary>
	public void onEventHandler(CommonAI.Zone.Event e)
	{
		if (e is PlayerDeadEventB2C)
			ActorDead(e as PlayerDeadEventB2C);
		else if (e is ChatEvent)
			AddTip(e as ChatEvent);
		else if (e is ClientEvent)
			DoClientEvent(e as ClientEvent);
		else if (e is ZoneEvent)
		{
			if (e is AddEffectEvent)
			{
				AddEffectEvent aee = e as AddEffectEvent;
				PlayEffect(aee.effect, aee.x, aee.y);
			}
			else if (e is DoScriptEvent)
			{
				DoScriptEvent ds = e as DoScriptEvent;
				this.DoScriptEvent(ds.ScriptFileName);
			}
			else if (e is ScriptCommandEvent)
				this.DoScriptCommandEvent(e as ScriptCommandEvent);
			else if (e is ChangeBGMEvent)
			{
				ChangeBGMEvent cbe = e as ChangeBGMEvent;
				ChangeBGM(cbe.FileName);
			}
		}
		else if (e is ObjectEvent)
		{
			if (e is UnitFocuseEvent)
			{
				UnitFocuseEvent ufe = e as UnitFocuseEvent;
				DoSelect(ufe.targetUnitID);
			}
			else if (e is UnitGotInstanceItemEvent)
			{
				GetItem(e as UnitGotInstanceItemEvent);
			}
			else
			{
				FindCombos(e);
				DoCameraAnimation(e);
				ObjectEvent oe = e as ObjectEvent;
				CellBase cell = units.Get(oe.object_id);
				if (cell != null)
					cell.doEvent(oe);
			}
		}
	}

	/// <summary>
	/// Runs gc_update on every registered cell in insertion order.
	/// </summary>
	private void UnitUpdate()
	{
		CellBase cell = null;
		for (int i = 0; i < units.Count; i++)
		{
			cell = units.GetAt(i);
			if (cell != null)
			{
				cell.gc_update();
			}
			cell = null;
		}
	}

	/// <summary>
	/// Returns null when the ID is unknown or when the registered cell is not a UnitCell.
	/// </summary>
	public UnitCell getUnit(int unitID)
	{
		CellBase cell = units.Get(unitID);
		if (cell != null && cell is UnitCell)
		{
			return cell as UnitCell;
		}
		return null;
	}

	private void AddObject()
	{
		if (!mIsAddUnit && AddUnits.Count > 0)
		{
			AddObject(null);
		}
		mIsAddUnit = false;
	}

	/// <summary>
	/// Builds the scene cell for a zone object, registers it and returns it. It returns null for
	/// null input or for an object kind not handled below. ZoneActor is tested before ZoneUnit, so
	/// an actor takes the ActorUnit branch. Each new actor replaces mActorCell and subscribes
	/// ActorOk and the pick callbacks.
	/// </summary>
	public CellBase AddObject(ZoneObject obj)
	{
		if (obj != null)
		{
			CellBase cell = null;
			if (obj is ZoneActor)
			{
				Debuger.LogWarning("  AddObject  ---------     ");
				ActorUnit au = new ActorUnit(mFieldMgr, obj as ZoneUnit);

				mActorCell = au;

				mActorCell.OutOver += ActorOk;

				(obj as ZoneActor).OnStartPickObject += OnStartPickObject;
				(obj as ZoneActor).OnStopPickObject += OnStopPickObject;

				if (au != null)
				{
					au.InitCamera(mainCamera);
					units.Put(au);
					players.Put(au);
					cell = au;

					au.UnitLoad();

					// look is set only here; LookAtObject does nothing until an actor has been
					// added.
					look = mActorCell.GetLook();

					Debuger.LogWarning("  look  ---------     ");

					look.Init(mFieldMgr.FieldRes);

					Debuger.LogWarning("  look.Init  ---------     ");

					mLookVip.InitActor(mActorCell);

					Debuger.LogWarning("  mLookVip  ---------     ");
                        
				}
			}
			else if (obj is ZoneUnit)
			{
				ZoneUnit temp = obj as ZoneUnit;
				UnitCell uc = null;

				// Unit type picks the cell class: builders, pets, and simple cells for mushrooms
				// and flags. Anything else becomes a MonsterUnit, and a VIP monster is also handed
				// to mLookVip.
				switch (temp.Info.UType)
				{
					case UnitInfo.UnitType.BULIDER:
						uc = new BuilderUnit(mFieldMgr, temp);
						break;
					case UnitInfo.UnitType.PET:
						uc = new PetUnit(mFieldMgr, temp);
						break;
					case UnitInfo.UnitType.MUSHROOM:
					case UnitInfo.UnitType.FLAG:
						uc = new SimpleUnit(mFieldMgr, temp);
						break;
					default:
						uc = new MonsterUnit(mFieldMgr, temp);
						if ((uc as MonsterUnit).IsVIP)
						{
							mLookVip.InitVip(uc);
						}
						break;
				}

				if (uc != null)
				{
					uc.InitCamera(mainCamera);
					units.Put(uc);
					cell = uc;
					uc.UnitLoad();

					// Boss and end units set up the boss HP: with HPnum 50 and BossHpCount 20,
					// InitBossHp gets 20*50/100 = 10. Integer division truncates, so HPnum 30 with
					// count 5 gives 1. An HPnum of 0 or less passes BossHpCount unchanged.
					if (uc.unitType == UnitType.Unit_Boss || uc.unitType == UnitType.Unit_End)
					{
						if (uc.HPnum > 0)
							mFieldMgr.InitBossHp(mConfig.BossHpCount * uc.HPnum / 100);
						else
							mFieldMgr.InitBossHp(mConfig.BossHpCount);
					}

					// Only teammates and enemies join players, whose keys RequestZhanJi sends for
					// statistics.
					if (uc.unitType == UnitType.Unit_Teammate || uc.unitType == UnitType.Unit_Enemy)
					{
						players.Put(uc);
					}
				}
			}
			else if (obj is ZoneSpell)
			{
				ZoneSpell zs = obj as ZoneSpell;
				if (zs != null)
				{
					UnitCell th = null;
					UnitCell uo = null;
					// Sender and target cells are looked up when present; either may stay null
					// when absent or when no UnitCell is registered for it.
					if (zs.Sender != null)
					{
						th = getUnit(zs.Sender.ObjectID);
					}
					if (zs.Target != null)
					{
						uo = getUnit(zs.Target.ObjectID);
					}
					SpellUnit su = new SpellUnit(mFieldMgr, zs.Info, zs, th, uo, zs.TargetPos, zs.LaunchHeight);
					units.Put(su);
					cell = su;
					su.gc_Add();
				}
			}
			else if (obj is ZoneItem)
			{
				ItemUnit iu = new ItemUnit(mFieldMgr, obj);

				if (iu != null)
				{
					units.Put(iu);
					cell = iu;
					iu.gc_Add();

					iu.DoPick += DoPickItem;
					// Items report their pick buff through DoPickItem and receive the battle's
					// drop gold setting.
					iu.InitGold(mBattleData.DropGold);
				}
			}
			obj = null;
			return cell;
		}
		return null;
	}

	/// <summary>
	/// Removes the ID from players first, then from units; gc_Remove runs only if units held the
	/// ID, so an unknown ID changes nothing.
	/// </summary>
	public void RemoveObject(ZoneObject obj)
	{
		players.RemoveByKey(obj.ObjectID);

		CellBase cell = units.RemoveByKey(obj.ObjectID);

		if (cell != null)
		{
			cell.gc_Remove();
			cell = null;
		}
	}

	private void LoadDecoration()
	{
		mDecoMgr = new DecorationMgr(mFieldMgr);
	}

	/// <summary>
	/// DecorationMgr returns an effect file and fills pos; nothing plays when the file is empty.
	/// The extra sound plays only when the decoration becomes disabled.
	/// </summary>
	public void DoDecorationChange(ZoneEditorDecoration e)
	{
		Vector3 pos = Vector3.zero;

		string effectFile = mDecoMgr.OnStateChange(e, ref pos);

		if (!string.IsNullOrEmpty(effectFile))
		{
			if (!e.Enable)
				mFieldMgr.PlaySound("/res/sound/bgs_jiguansuojiesuo.mp3");
			mFieldMgr.PlayEffect(effectFile, pos);
		}
	}
	#region UI

	public void InitAuto(int lv, string tip)
	{
		if (mFieldMgr != null)
		{
			mFieldMgr.InitAuto(lv, tip);
		}
	}

	public void doClick()
	{
		BubbleNext();
	}

	public void ShowTip(string tip)
	{
		if (mFieldMgr != null)
		{
			mFieldMgr.ShowBattleTip(tip);
		}
	}

	public void PlayEffect(LaunchEffect effect, float x, float y)
	{
		Vector3 pos = mFieldMgr.GetU3DPosByUnitCell(x, y);
		mFieldMgr.PlayEffect(effect, pos);
	}

	public void PlayEffect(string effect, Vector3 pos)
	{
		if (mFieldMgr != null) mFieldMgr.PlayEffect(effect, pos);
	}

	/// <summary>
	/// Offsets the actor's position by ten times the vector from vs to vt. With the actor at
	/// (0,0,0), vs (1,0,0) and vt (2,0,0), the result is (10,0,0). Returns Vector3.zero while there
	/// is no actor.
	/// </summary>
	public Vector3 VDegreeMove(Vector3 vs, Vector3 vt)
	{
		Vector3 v = Vector3.zero;
		if (mActorCell != null)
		{
			Vector3 pos = mActorCell.Root.transform.position;
			v = pos + vt - vs;
			v = pos + ((v - pos) * 10.0f);

		}
		return v;
	}

	/// <summary>
	/// Converts a screen-space stick direction (x, y) into a zone-space move direction, in place.
	/// It projects the actor to the screen, steps 1000 times the input in pixels, projects back to
	/// the world and converts both points to zone coordinates; their difference becomes x, y. If
	/// the larger axis exceeds TRUEINT, both axes are scaled so that axis equals 1: (4, 2) becomes
	/// (1, 0.5), keeping the direction.
	/// </summary>
	public void GetYaoGanPos(ref float x, ref float y)
	{
		if (mFieldMgr != null && mainCamera != null)
		{
			Vector3 v3 = mActorCell.Root.transform.position;
			Vector3 SceenPos = mainCamera.WorldToScreenPoint(v3);
			Vector3 MovePos = mainCamera.ScreenToWorldPoint(SceenPos + new Vector3(x, y, 0) * 1000);
			CommonAI.RTS.Vector2 oldPos = mFieldMgr.GetUnitPosByU3DPos(v3);
			CommonAI.RTS.Vector2 newPos = mFieldMgr.GetUnitPosByU3DPos(MovePos);

			x = newPos.x - oldPos.x;
			y = newPos.y - oldPos.y;
			float abs = Mathf.Max(Mathf.Abs(x), Mathf.Abs(y));
			if (abs > TRUEINT)
			{
				x = x / abs;
				y = y / abs;
			}
		}
	}

	/// <summary>
	/// On a win, live spells are hidden, WinOK is subscribed to the actor's win animation and the
	/// animation plays; DoResult(true) follows when WinOver fires. A loss shows the result
	/// immediately. Both cases set isResult and hide the HUD.
	/// </summary>
	public void BattleResult(bool win)
	{
		isResult = true;
		if (win)
		{
			CellBase cb = null;
			for (int i = 0; i < units.Count; i++)
			{
				cb = units.GetAt(i);
				if (cb is SpellUnit)
				{
					(cb as SpellUnit).Hide();
				}
				cb = null;
			}
			mActorCell.WinOver += WinOK;
			mActorCell.DoWin();
			if (mFieldMgr != null)
			{
				mFieldMgr.PauseSound();
			}
			mBattleData.DoWin();
		}
		else
		{
			DoResult(false);
		}
		BattleAPI.ShowHud(false);
	}

	/// <summary>
	/// Reports remaining health as a percentage, the best combo and the battle time in whole
	/// seconds, then pauses. CurBlood 300 of TotalBlood 1200 gives 25, and BattleTime 65400 ms
	/// gives 65. A TotalBlood of zero or less reports 100 and 0 seconds instead of dividing.
	/// </summary>
	public void DoResult(bool win)
	{
		if (mActorCell.TotalBlood > 0)
		{
			mFieldMgr.BattleResult(win, (int)(mActorCell.CurBlood * 100 / mActorCell.TotalBlood), MaxCombos,
		                       (int)(BattleTime / 1000));
		}
		else
		{
			mFieldMgr.BattleResult(win, 100, MaxCombos, 0);
		}
		BattleAPI.BattlePause(true);
	}

	/// <summary>
	/// Unsubscribes itself first, so it runs once for each subscription made in BattleResult.
	/// </summary>
	public void WinOK()
	{
		mActorCell.WinOver -= WinOK;
		DoResult(true);
	}

	/// <summary>
	/// Marks the result as shown and lets the field manager build it, without the win animation or
	/// pause of the bool overload.
	/// </summary>
	public void BattleResult()
	{
		isResult = true;

		if (mFieldMgr != null)
		{
			mFieldMgr.BattleResult();
		}
	}

	public void PlayerDead()
	{
		mFieldMgr.PlayerDead(0);
	}

	public void ActorRebirth()
	{
		mFieldMgr.ActorRebirth();
	}

	public void OnDebugToggle(bool body, bool guard, bool attack)
	{
		// Debug mode is on when any of the three overlays is on.
		isDebug = body || guard || attack;
		mFieldMgr.bBody = body;
		mFieldMgr.bGuard = guard;
		mFieldMgr.bAttack = attack;
		mFieldMgr.isDebug = isDebug;
	}

	public void ShowMap(bool show)
	{
		mFieldMgr.ShowMap(show);
	}

	public void ShowNav(bool show)
	{
		mFieldMgr.ShowNav(show);
	}

	public void ShowRocker(bool active)
	{
		mFieldMgr.ShowRocker(active);
	}

	public void ShowAuto(bool auto)
	{
		mFieldMgr.ShowAuto(auto);
	}

	public int GetSkillId(int index)
	{
		int id = 0;
		if (mActorCell != null)
		{
			id = mActorCell.GetSkillId(index);
		}
		return id;
	}

    public void SetCameraLv(byte lv)
    {
		if (mActorCell != null)
		{
			mActorCell.SetCameraLv(lv);
		}
    }
	#endregion

	/// <summary>
	/// Calls gc_Remove on every cell before clearing the maps. It then releases decorations, story
	/// and bubbles, and finally the field manager they were built with. Fields are nulled, so a
	/// repeated call skips the parts already released.
	/// </summary>
	public void Clear()
	{
		if (units != null)
		{
			CellBase cell = null;
			for (int i = 0; i < units.Count; i++)
			{
				cell = units.GetAt(i);
				if (cell != null)
				{
					cell.gc_Remove();
				}
				cell = null;
			}
			units.Clear();
			units = null;
		}
		if (players != null)
		{
			players.Clear();
			players = null;
		}
		if (mDecoMgr != null)
		{
			mDecoMgr.Clear();
			mDecoMgr = null;
		}
		if (mStory != null)
		{
			mStory.Clear();
			mStory = null;
		}

		if (mBubbleMgr != null)
		{
			mBubbleMgr.Dispose();
			mBubbleMgr = null;
		}

		if (mFieldMgr != null)
		{
			mFieldMgr.Clear();
			mFieldMgr = null;
		}
	}

	/// <summary>
	/// True when the object name contains "nav"; the match is case-sensitive.
	/// </summary>
	public bool IsPlane(string go)
	{
		if (go.IndexOf("nav") > -1) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the ID of the first cell, in insertion order, that reports the named object as
	/// selected, or -1.
	/// </summary>
	public int IsSelected(string go)
	{
		CellBase cell = null;
		for (int i = 0; i < units.Count; i++)
		{
			cell = units.GetAt(i);
			if (cell != null && cell.IsSelected(go))
			{
				return cell.ID;
			}
			cell = null;
		}
		return -1;
	}

	/// <summary>
	/// Currently highlighted unit; -1 and null mean none.
	/// </summary>
	int selectedId = -1;
	UnitCell selectedUnit;
	/// <summary>
	/// Selecting the current ID again does nothing. An ID not in units clears any existing
	/// selection, so a focus event for an unknown ID acts as a deselect.
	/// </summary>
	public void DoSelect(int unitId)
	{
		if (selectedId == unitId) return;

		CellBase cell = units.Get(unitId);
		if (cell != null)
		{
			if (selectedUnit != null) selectedUnit.RemoveSelect();

			selectedId = unitId;
			selectedUnit = cell as UnitCell;
			selectedUnit.AddSelect();
		}
		else
		{
			if (selectedUnit != null)
			{
				selectedUnit.RemoveSelect();
				selectedUnit = null;
				selectedId = -1;
			}
		}
	}

	LookAtObject look;
	/// <summary>
	/// Turns the view toward zone cell coordinates using the flag look type.
	/// </summary>
	public void LookAtObject(float x, float y)
	{
		if (look != null)
		{
			Vector3 target = mFieldMgr.GetU3DPosByUnitCell(x, y);
			look.Look(target, LookType.Flag);
		}
	}

	/// <summary>
	/// Uses the same gate as Update: the monster look runs outside PVP, or in PVP only for the E3V0
	/// mode.
	/// </summary>
	public void LookAtObject(Vector3 target)
	{
		if (BattleAPI.Type != BattleType.PVP  && look != null)
		{
			look.Look(target, LookType.Monster);
		}
		else if (BattleAPI.PType == PVPType.E3V0 && look != null) 
		{
			look.Look(target, LookType.Monster);
		}
	}

	/// <summary>
	/// Finds the closest unit cell of MONSTER type whose force differs from the actor's, skipping
	/// any at exactly zero distance, and looks at it. When none is found it looks at Vector3.zero.
	/// </summary>
	public void getScreenTarget( )
	{
		Vector3 target = Vector3.zero;
		float MinDistance = float.MaxValue;
		if (mActorCell != null && mActorCell.Root != null)
		{
			CellBase cell = null;	
			for (int i = 0; i < units.Count; i++)	 
			{
				cell = units.GetAt(i);
				if (cell != null && cell is UnitCell && (cell as UnitCell).Info.UType == UnitInfo.UnitType.MONSTER && (cell as UnitCell).Root != null && (cell as UnitCell).netData.UnitForce != mActorCell.netData.UnitForce)
				{
						if (Vector3.Distance(mActorCell.Root.transform.position, (cell as UnitCell).Root.transform.position) < MinDistance && Vector3.Distance(mActorCell.Root.transform.position, (cell as UnitCell).Root.transform.position) > 0)
						{
							target = (cell as UnitCell).Root.transform.position;
							MinDistance = Vector3.Distance(mActorCell.Root.transform.position, (cell as UnitCell).Root.transform.position);
						}
				}
				cell = null;
			}
			if (MinDistance < float.MaxValue)
			{
				this.LookAtObject(target);
			}
			else
			{
				this.LookAtObject(Vector3.zero);
			}
		}
		
	}

	int combosInt = 0;
	float lastTime = 0;
	/// <summary>
	/// Counts a hit toward combos only when the actor dealt it to another object and hp is
	/// positive.
	/// </summary>
	private void FindCombos(CommonAI.Zone.Event e)
	{
		if (e is UnitHitEvent && mActorCell != null && (e as UnitHitEvent).hp > 0 && (e as UnitHitEvent).senderId == mActorCell.ID &&  (e as UnitHitEvent).ObjectID != mActorCell.ID)
		{
			Combos();
		}
	}

	/// <summary>
	/// A hit within COMBOSTIME seconds of the last one grows the streak; otherwise the streak
	/// restarts at 1. Hits at t=5.0, 6.5 and 8.0 give 1, 2, 3. A hit at 11.0 resets to 1, since 3.0
	/// &gt; 2. MaxCombos changes only on growth, which is enough because it starts at 1.
	/// </summary>
	public void Combos()
	{
		if (Time.time - lastTime > COMBOSTIME)
		{
			combosInt = 1;
		}
		else
		{
			combosInt++;
			MaxCombos = Mathf.Max(MaxCombos, combosInt);
		}
		lastTime = Time.time;
		mFieldMgr.ShowCombos(combosInt);
	}

	/// <summary>
	/// time is in milliseconds and mBattleStartTime in seconds, hence the 1000L factor. With time
	/// 95000 and a start of 30, BattleTime is 65000. A positive TimeCount is shown as a countdown:
	/// TimeCount 180000 shows 115000.
	/// </summary>
	public void LastTime(long time)
	{
		 BattleTime = time - mBattleStartTime * 1000L;
		BattleTime = BattleTime > 0 ? BattleTime : 0;
		if (mBattleData != null && mBattleData.Configs != null)
		{
			if (mBattleData.TimeCount > 0)
			{
				ShowTime(mBattleData.TimeCount - BattleTime);
			}
			else
			{
				ShowTime(BattleTime);
			}
		}
	}

	/// <summary>
	/// Values of zero or less, such as an expired countdown, are not shown.
	/// </summary>
	public void ShowTime(long time)
	{
		if (mFieldMgr != null && !isResult && time > 0)
		{
			mFieldMgr.LastTime(time);
		}
	}

	/// <summary>
	/// Story camera switches arrive here through InitStroy; the new camera is passed to every unit
	/// cell so each one holds it.
	/// </summary>
	public void ChangeCamera(Camera c)
	{
		mainCamera = c;
		CellBase cell = null;
		for (int i = 0; i < units.Count; i++)
		{
			cell = units.GetAt(i);
			if (cell != null)
			{
				if (cell is UnitCell)
				{
				    (cell as UnitCell).InitCamera(c);
				}
			}
			cell = null;
		}
	}

	public Vector3 GetU3DPosByUnitCell(float x, float y)
	{
		if (mFieldMgr != null)
		{
			return mFieldMgr.GetU3DPosByUnitCell(x, y);
		}

		return Vector3.zero;
	}

	/// <summary>
	/// Pauses or resumes every cell and the story camera action together.
	/// </summary>
	public void PauseAction(bool pause)
	{
		CellBase cell = null;
		for (int i = 0; i < units.Count; i++)
		{
			cell = units.GetAt(i);
			if (cell != null)
			{
				cell.OnPause(pause);
			}
			cell = null;
		}
		if (mStory != null)
		{
			mStory.PauseCameraAction(pause);
		}
	}

	public void InitStroy(BattleInit _init)
	{
		mStory = new BattleStory(this, mFieldMgr, _init);
		mStory.InitCamera(ChangeCamera);
	}

	public UnitCell getActor()
	{
		return mActorCell;
	}

	/// <summary>
	/// Same lookup as getUnit: any registered UnitCell is returned, not only monsters.
	/// </summary>
	public UnitCell getMonster(int monsterId)
	{
		CellBase cell = units.Get(monsterId);
		if (cell != null && cell is UnitCell)
		{
			return cell as UnitCell;
		}
		return null;
	}

	/// <summary>
	/// Until the actor's entrance is over, a file whose name contains "start" is stored instead of
	/// run, and a later one overwrites an earlier one. All other files run immediately.
	/// </summary>
	public void DoScriptEvent(string fileName)
	{
		if (mStory != null)
		{
			if (!IsActorOut && fileName.IndexOf("start") > -1)
			{
				mStartFile = fileName;
			}
			else
			{
				mStory.DoScriptEvent(fileName);
			}
		}
	}

	public void ChangeBGM(string bgm)
	{
		mFieldMgr.ChangeBGM(bgm);
	}

	private void DoCameraAnimation(CommonAI.Zone.Event e)
	{
		if (e is UnitEffectEvent && (e as UnitEffectEvent).effect != null)
		{
			if (mStory != null)
				mStory.CameraAnimation((e as UnitEffectEvent).effect.CameraAnimation);
		}
	}

	public void AddSkill(int skillId, int index, bool show = true)
	{
		if (mActorCell != null)
		{
			if (show)
			{
				mActorCell.AddSkill(skillId, index);
			}
			else
			{
				mActorCell.RemoveSkill(skillId,index);
			}
		}
	}

	public void ClearSkillClick()
	{
		mFieldMgr.ClearSkillClick();
	}

	/// <summary>
	/// Unsubscribes from OutOver and sets IsActorOut, so deferred scripts and camera events are
	/// accepted, then runs the stored start script. Returns whether a script was pending.
	/// </summary>
	public bool ActorOk()
	{
		mActorCell.OutOver -= ActorOk;
		IsActorOut = true;
		if (string.IsNullOrEmpty(mStartFile))
		{
			return false;
		}
		DoScriptEvent(mStartFile);
		mStartFile = string.Empty;
		return true;
	}


	/// <summary>
	/// Without a field manager, returns a rect at the origin that is 500 wide and 0 high.
	/// </summary>
	public Rect GetNGUIScreenPos(string name)
	{
		if (mFieldMgr != null)
		{
			return mFieldMgr.GetNGUIScreenPos(name);
		}
		return new Rect(0, 0, 500, 0);
	}

	public UICompment GetMFUI(string name)
	{
		return mFieldMgr.GetMFUI(name);
	}

	#region 玩家自动问题
	public void ShowAutoType(bool show)
	{
		if (mFieldMgr != null)
		{
			mFieldMgr.ShowAutoType(show);
		}
	}
	#endregion

	/// <summary>
	/// Handles client-side events. Queues are unpacked recursively in order, so nested queues also
	/// work. The camera events act only after the actor's entrance and only when a story is
	/// present.
	/// </summary>
	public void DoClientEvent(ClientEvent ce)
	{
		if (ce is ClientEventQueue)
		{
			ClientEventQueue ceq = ce as ClientEventQueue;
			for (int i = 0; i < ceq.EventQueue.Count;i++)
			{
				DoClientEvent(ceq.EventQueue[i]);
			}
		}
		else if (ce is LookAtEvent) 
		{
			LookAtEvent laeEvent = ce as LookAtEvent;
			// A coordinate look needs an empty target name and both x and y non-zero; a point on
			// either axis line is ignored.
			if (string.IsNullOrEmpty(laeEvent.target) && laeEvent.x != 0 && laeEvent.y != 0)
			{
				LookAtObject(laeEvent.x, laeEvent.y);
			}
		}
		else if (ce is ChangeTimeScaleEvent)
		{
			ChangeTimeScaleEvent cts = ce as ChangeTimeScaleEvent;
			// Converts the percentage to a scale: 50 gives 0.5. Negative values leave timeScale
			// unchanged.
			float timeScalePect = cts.TimeScalePct / 100f;
			if (timeScalePect >= 0)
			{
				Time.timeScale = timeScalePect;
			}
		}
		else if (ce is GamePauseEvent)
		{
			BattleAPI.BattlePause(true);
		}
		else if (ce is GameResumeEvent)
		{
			BattleAPI.BattlePause(false);
		}
		else if (ce is CameraMoveToEvent)
		{
			if (mStory != null && IsActorOut)
			{
				CameraMoveToEvent cmt = ce as CameraMoveToEvent;
				Vector3 target = mFieldMgr.GetU3DPosByUnitCell(cmt.x, cmt.y);
				mStory.CameraMove(target, cmt.TimeMS, cmt.MoveSpeedSec);
			}
		}
		else if (ce is CameraHoldEvent)
		{
			if (mStory != null && IsActorOut)
			{
				CameraHoldEvent che = ce as CameraHoldEvent;
				Vector3 target = mFieldMgr.GetU3DPosByUnitCell(che.x, che.y);
				mStory.CameraLookAt(target, che.TimeMS);
			}
		}
		else if (ce is CameraFocusUnitEvent)
		{
			if (mStory != null && IsActorOut)
			{
				CameraFocusUnitEvent cfue = ce as CameraFocusUnitEvent;
				UnitCell target = getMonster(cfue.ObjectID);
				if (target != null && target.Root != null)
				{
					mStory.CameraMoveAndLookAt(target.Root.transform);
				}
			}
		}
		else if (ce is CameraZoomToEvent)
		{
			if (mStory != null&& IsActorOut)
			{
				CameraZoomToEvent cze = ce as CameraZoomToEvent;
				mStory.CameraZoom(cze.ZoomDistance, cze.ZoomSpeedSec);
			}
		}
		else if (ce is CameraRotateToEvent)
		{
			// The rotation is around the actor's position, so this also needs a loaded actor root.
			if (mStory != null && IsActorOut && mActorCell != null && mActorCell.Root != null)
			{
				CameraRotateToEvent crte = ce as CameraRotateToEvent;
				mStory.CameraRotate(mActorCell.Root.transform.position, crte.RotateAngle, crte.RotateSpeedSec);
			}
		}
		else if (ce is CameraResetEvent)
		{
			if (mStory != null && IsActorOut)
			{
				mStory.RestoreCamera();
			}
		}
		else if (ce is BubbleTalkEvent)
		{
		    AddBubble(ce as BubbleTalkEvent);
		}
	}

	public void AddTip(ChatEvent e)
    {
		if (!string.IsNullOrEmpty(e.Message))
        {
			string tipMessageToShow = e.Message;
			if (e.To == ChatMessageType.CT_NINE && e.FromPlayerUUID == e.ToPlayerUUID)
			{
				tipMessageToShow = tipMessageToShow + "@type=" + 6;
			}
			string showContent = tipMessageToShow;
			int index = tipMessageToShow.IndexOf("@type=");
			if ( index > -1)
			{
				showContent = tipMessageToShow.Substring(0, index);
                int t = -1;
                if (int.TryParse(tipMessageToShow.Substring(index + "@type=".Length), out t))
                {
                    mFieldMgr.ShowBattleTip(t, ref showContent);
                }
			}
		    if (string.IsNullOrEmpty(showContent))
		        return ;
			switch (e.To)
			{
				case CommonAI.Zone.ChatMessageType.CT_FRIEND:
				case CommonAI.Zone.ChatMessageType.CT_GUILD:
				case CommonAI.Zone.ChatMessageType.CT_NINE:
					if (!string.IsNullOrEmpty(e.FromPlayerUUID) && BattleAPI.Type == BattleType.PVP)
					{
						PVPTalk(e.FromPlayerUUID, showContent);
					}
					break;
				case CommonAI.Zone.ChatMessageType.CT_CURSENE:
				case CommonAI.Zone.ChatMessageType.CT_REGION:
				case CommonAI.Zone.ChatMessageType.CT_CONFIDENTIAL:
					if (mFieldMgr!=null && BattleAPI.Type == BattleType.PVP)
					{
						mFieldMgr.OnBattleChat(2, string.Empty, showContent);
					}
					break;
			}
		}
	}

	public void PVPStart(int time)
	{
		if (mFieldMgr != null)
		{
			mFieldMgr.PVPStart(time);
		}
	}

	/// <summary>
	/// In E3V0 the field manager also receives the talk. Then every unit cell whose player UUID
	/// matches posts a chat line with that unit's name.
	/// </summary>
	public void PVPTalk(string playerId, string talk)
	{
		if (mFieldMgr != null)
		{
			if (BattleAPI.PType == PVPType.E3V0)
			{
				mFieldMgr.OnBBattleTalk(playerId, talk);
			}
			CellBase cell = null;
			for (int i = 0; i < units.Count; i++)
			{
				cell = units.GetAt(i);
				if (cell != null && cell is UnitCell && (cell as UnitCell).netData.PlayerUUID == playerId)
				{
					mFieldMgr.OnBattleChat(1, (cell as UnitCell).netData.UnitName, talk);
				}
				cell = null;
			}
		}
	}

	public void PVPError(bool start)
	{
		if (mFieldMgr != null)
		{
			mFieldMgr.PVPError(start);
		}
	}

	public void LookAtVip(bool look, Vector3 actor, Vector3 vip)
	{
		if (mFieldMgr != null)
		{
			mFieldMgr.LookAtVip(look, actor, vip);
		}
	}

	/// <summary>
	/// Deaths counted by the no-argument ActorDead; it selects the revive price entry and is
	/// incremented after each call.
	/// </summary>
	private int mDeadCount = 0;

	/// <summary>
	/// Server-driven revive prompt, skipped when the event marks the battle as lost. A positive
	/// diamond cost takes precedence over gold. Remaining revives are FuHuoCount - DeadCount + 1,
	/// so with 3 allowed and DeadCount 1 it shows 3.
	/// </summary>
	private void ActorDead(PlayerDeadEventB2C e)
	{
		if (!e.IsLose)
		{
			if (mConfig != null)
			{
				int type = 0;
				int count = 0;

				if (e.DiamondCost > 0)
				{
					type = (int)ItemBase.CurrencyCode.DIAMOND;
					count = e.DiamondCost;
				}
				else
				{
					type = (int)ItemBase.CurrencyCode.COIN;
					count = e.GoldCost;
				}
				int cd = mConfig.FuHuoCount - e.DeadCount + 1;
				mFieldMgr.OnCharactersDeath(cd, mConfig.FuHuoCount, type, count, e.ConfrimTimeSEC);
			}
		}
	}

	/// <summary>
	/// Client-side revive rules. A FuHuoCount of -1 keeps offering the first price with no limit,
	/// and 0 loses at once. Otherwise each death index selects its price entry until FuHuoCount is
	/// reached or the price lists run out; both of those end in a loss. With FuHuoCount 3 and three
	/// prices, the offers show 3, 2 and 1, and the fourth death loses.
	/// </summary>
	public void ActorDead()
	{
		if (mConfig != null)
		{
			if (mConfig.FuHuoCount == -1)
			{
				if (mConfig.HuFuo_Type.Count > 0 && mConfig.HuFuo_Num.Count > 0)
				{
                        mFieldMgr.OnCharactersDeath(mDeadCount, mConfig.FuHuoCount, mConfig.HuFuo_Type[0], mConfig.HuFuo_Num[0], 10);
				}
				else
				{
					BattleResult(false);
				}
			}
			else if (mConfig.FuHuoCount == 0)
			{
				BattleResult(false);
			}
			else if (mDeadCount < mConfig.FuHuoCount)
			{
				if (mConfig.HuFuo_Type.Count > mDeadCount && mConfig.HuFuo_Num.Count > mDeadCount)
				{
					int count = mConfig.FuHuoCount - mDeadCount;
                        mFieldMgr.OnCharactersDeath(count, mConfig.FuHuoCount, mConfig.HuFuo_Type[mDeadCount], mConfig.HuFuo_Num[mDeadCount], 10);
				}
				else
				{
					BattleResult(false);
				}
			}
			else
			{
				BattleResult(false);
			}
			mDeadCount++;
		}
	}
	
	/// <summary>
	/// Same rules as ActorDead, but the caller supplies the count and no counter is kept. In the -1
	/// case the timeout comes from GuaedRebirth for this count, and nothing is shown if
	/// GuaedRebirth is null.
	/// </summary>
	public void ActorGuardDead(int count)
	{
		// Keeps the original count for indexing, because count is overwritten with the remaining
		// number before the prices are read.
		int real = count;
		if (mConfig != null)
		{
			if (mConfig.FuHuoCount == -1)
			{
				if (mConfig.HuFuo_Type.Count > 0 && mConfig.HuFuo_Num.Count > 0)
				{
					if (mConfig.GuaedRebirth != null)
					{
						float time = mConfig.GuaedRebirth.GetIndex(count);
                        mFieldMgr.OnCharactersDeath(count, mConfig.FuHuoCount, mConfig.HuFuo_Type[0], mConfig.HuFuo_Num[0], (int)time);
					}
				}
				else
				{
					BattleResult(false);
				}
			}
			else if (mConfig.FuHuoCount == 0)
			{
				BattleResult(false);
			}
			else if (count < mConfig.FuHuoCount)
			{
				if (mConfig.HuFuo_Type.Count > count && mConfig.HuFuo_Num.Count > count)
				{
					count = mConfig.FuHuoCount - count;
                        mFieldMgr.OnCharactersDeath(count, mConfig.FuHuoCount, mConfig.HuFuo_Type[real], mConfig.HuFuo_Num[real], 10);
				}
				else
				{
					BattleResult(false);
				}
			}
			else
			{
				BattleResult(false);
			}
		}
	}

	/// <summary>
	/// Buff of the item being picked: set through ItemUnit's DoPick, reset when picking stops, and
	/// passed to BuyCar by UpdatePick.
	/// </summary>
	public int ItemBuff { get; private set; }

	/// <summary>
	/// Flies the item to the picking unit when that unit is a registered UnitCell. It reports the
	/// item's server id and count to the battle data whether or not the unit is found.
	/// </summary>
	private void GetItem(UnitGotInstanceItemEvent e)
	{
		CellBase item = units.Get(e.ItemObjectID);
		CellBase u = units.Get(e.ObjectID);

		item = units.Get(e.ItemObjectID);
		if (item != null && item is ItemUnit)
		{
            if (u != null && u is UnitCell)
            {
                (item as ItemUnit).DoFly(u as UnitCell);
            }
            mBattleData.GetItem((item as ItemUnit).ServerId, (item as ItemUnit).ServerNum);
		}
	}

	public void UpdateItem()
	{
		if (mActorCell != null)
		{
			CellBase cell = null;
			for (int i = 0; i < units.Count; i++)
			{
				cell = units.GetAt(i);
				if (cell != null && cell is ItemUnit)
				{
					(cell as ItemUnit).UpdatePick(mActorCell.Root.transform.position);
				}
				cell = null;
			}
		}
	}

	public void DoPickItem(int buff)
	{
		ItemBuff = buff;
	}

	/// <summary>
	/// Progress timer of the current pick; null when no pick is running.
	/// </summary>
	TimeExpire<UnitStartPickObjectEvent> PickTime;

	private void OnStartPickObject(ZoneUnit unit, TimeExpire<UnitStartPickObjectEvent> start)
	{
		PickTime = start;
	}

	private void OnStopPickObject(ZoneUnit unit, UnitStopPickObjectEvent stop)
	{
		PickTime = null;
		ItemBuff = 0;
	}

	public void SaleCar()
	{
		if (mActorCell != null)
		{
			mActorCell.SaleCar();
		}
	}

	/// <summary>
	/// Shows pick progress each frame. When the timer ends it is cleared first, so BuyCar runs once
	/// with the current ItemBuff.
	/// </summary>
	public void UpdatePick()
	{
		if (PickTime != null)
		{
			mFieldMgr.ShowPickTime(PickTime.Percent);
			if (PickTime.IsEnd)
			{
				PickTime = null;
				if (mActorCell != null)
				{
					mActorCell.BuyCar(ItemBuff);
				}
			}
		}
	}

	/// <summary>
	/// Every environment variable key is passed to the task tip, HuanShou info and start time
	/// handlers, and each handler ignores keys it does not own. In PVP the two kill keys update the
	/// tallies, and the tallies are pushed for every key. Nothing runs for the editor battle type.
	/// </summary>
	public void EnvironmentUpDateLayer(ZoneLayer layer)
	{
		if (mFieldMgr != null && BattleAPI.Type != BattleType.Editor)
		{
			string[] keys = layer.ListEnvironmentVars();
			if (keys != null)
			{
				foreach (string key in keys)
				{
					UpdateTaskString(layer, key);
					ShowEudemonsAbyssInfo(layer, key);
					StartTime(layer, key);
                    if (BattleAPI.Type == BattleType.PVP)
                    {
						if (key.Equals("zhengying00"))
						{
							Red_Kill = (int)layer.GetEnvironmentVar(key);
						}

						if (key.Equals("zhengying01"))
						{
							Blue_Kill = (int)layer.GetEnvironmentVar(key);
						}
						mFieldMgr.DeadCount(Red_Kill, Blue_Kill);
                    }
				}
				ShowEudemonsAbyssInfo();
			}
		}
	}

    /// <summary>
    /// Kill tallies kept between layer updates, so a key missing from one update keeps its last
    /// value.
    /// </summary>
    int Red_Kill = 0;
	int Blue_Kill = 0;

	/// <summary>
	/// The four tip keys map to task slots 0 to 3; the fourth is also stored as the battle target.
	/// </summary>
	private void UpdateTaskString(ZoneLayer layer, string s)
	{
		if (s.Equals("tip_10001"))
		{
			string strtip = (string)layer.GetEnvironmentVar(s);
			mFieldMgr.TaskString(strtip, 0);
		}
		if (s.Equals("tip_10002"))
		{
			string strtip = (string)layer.GetEnvironmentVar(s);
			mFieldMgr.TaskString(strtip, 1);
		}
		if (s.Equals("tip_10003"))
		{
			string strtip = (string)layer.GetEnvironmentVar(s);
			mFieldMgr.TaskString(strtip, 2);
		}
		if (s.Equals("tip_10004"))
		{
			string strtip = (string)layer.GetEnvironmentVar(s);
			mBattleData.BattleTarget = strtip;
			mFieldMgr.TaskString(strtip, 3);
		}
	}

	/// <summary>
	/// Fills in the name in a format string from the game dictionary. Showing passes false as the
	/// last BattleTip argument, and hiding passes true. Nothing happens when the dictionary entry
	/// is missing.
	/// </summary>
	public void ShowVip(string name, bool show)
	{
		if (ItemManager.getInstance.gameDictMap.getValue("npcFaraway", "gameDictMap1") != null)
		{
			string strTip = ItemManager.getInstance.gameDictMap.getValue("npcFaraway", "gameDictMap1").getValue(1, "gameDictMap2");
			if (!string.IsNullOrEmpty(strTip))
				strTip = string.Format(strTip, name);

			if (mFieldMgr != null)
			{
				if (show)
					mFieldMgr.BattleTip(0, BattleTipShow.TipType.ZhongShang, strTip, false);
				else
					mFieldMgr.BattleTip(0, BattleTipShow.TipType.ZhongShang, strTip, true);
			}
		}
	}

	/// <summary>
	/// Caches the three HuanShou values; the no-argument overload sends them after all keys of a
	/// layer update are read, so values from earlier updates persist.
	/// </summary>
	public void ShowEudemonsAbyssInfo(ZoneLayer layer, string s)
	{
		if (BattleAPI.Type == BattleType.HuanShou)
		{
			if (s.Equals("idname"))
			{
				mIdName = (string)layer.GetEnvironmentVar(s);
			}

			if (s.Equals("idtask1"))
			{
				mIdTask1 = (string)layer.GetEnvironmentVar(s);
			}

			if (s.Equals("idtask2"))
			{
				mIdTask2 = (string)layer.GetEnvironmentVar(s);
			}
		}
	}

	string mIdName;
	string mIdTask1;
	string mIdTask2;

	public void ShowEudemonsAbyssInfo()
	{
		if (BattleAPI.Type == BattleType.HuanShou)
		{
			mFieldMgr.ShowEudemonsAbyssInfo(mIdName, mIdTask1, mIdTask2);
		}
	}

	private void BubbleUpdate()
	{
		if (mBubbleMgr != null)
		{
			mBubbleMgr.UpDate();
		}
	}

	private void BubbleNext()
	{
		if (mBubbleMgr != null)
		{
			mBubbleMgr.ShowNext();
		}
	}

	/// <summary>
	/// Resets the bubble manager with the pause flag, then queues each talk on its unit. A talk
	/// whose unit ID is unknown goes to the actor with false as the last argument, and one whose
	/// cell is not a UnitCell is dropped.
	/// </summary>
	private void AddBubble(BubbleTalkEvent bte)
	{
		mBubbleMgr.InitBubbleMgr(bte.PauseBattle);
		for (int i = 0; i < bte.TalkInfos.Count; i++)
		{
			CellBase cell = units.Get(bte.TalkInfos[i].TalkUnit);
			if (cell != null)
			{
				if (cell is UnitCell)
					mBubbleMgr.AddTalk(cell as UnitCell, bte.TalkInfos[i], true);
			}
			else if (mActorCell != null)
			{
				mBubbleMgr.AddTalk(mActorCell, bte.TalkInfos[i], false);
			}
		}
	}

	/// <summary>
	/// Installed as the init data's SettingChange callback: it resets the actor's camera level to 0
	/// and reloads the field settings.
	/// </summary>
	public void SettingChange()
	{
		if (mActorCell != null)
		{
			mActorCell.SetCameraLv(0);
		}
		if (mFieldMgr != null)
		{
			mFieldMgr.InitSetting();
		}
	}

	/// <summary>
	/// Asks the server for statistics on all player IDs with a timeout value of 15000; the reply
	/// arrives in ResponseZhanJi.
	/// </summary>
	public void RequestZhanJi()
	{
		if (mActorCell != null)
		{
			UnitGetStatisticRequest request = new UnitGetStatisticRequest(mActorCell.UnitObj.ObjectID, players.GetKeys());
			(mActorCell.UnitObj as ZoneActor).SendRequest(request, ResponseZhanJi, null, 15000);
		}
	}

	/// <summary>
	/// Builds a row for each returned ID that is still registered as a UnitCell; IDs removed in the
	/// meantime are skipped.
	/// </summary>
	public void ResponseZhanJi(ZoneLayer.Request request)
	{
		UnitGetStatisticResponse uge = request.ResponseMessage as UnitGetStatisticResponse;
		List<ZhanJiPlayer> list = new List<ZhanJiPlayer>();
		foreach (int p in uge.Statistics.Keys)
		{
			CellBase cell = units.Get(p);
			if (cell != null && cell is UnitCell)
			{
				list.Add(new ZhanJiPlayer((cell as UnitCell).netData, uge.Statistics.Get(p)));
			}
		}

		mFieldMgr.ResponseZhanJi(list);
		list.Clear();
		list = null;
	}

	/// <summary>
	/// Snapshot of one player's identity and counters for the statistics list; self marks the local
	/// actor.
	/// </summary>
	public class ZhanJiPlayer
	{
		public bool self;
		public int force;
		public string name;
		public int lv;
		public int killPlayer;
		public int deadNum;
		public int killSoldier;
		public int killMonster;
		public int destroyBuild;

		public ZhanJiPlayer(UnitNetData unit, CommonAI.Zone.UnitStatisticData data)
		{
			force = unit.UnitForce;
			name = unit.UnitName;
			lv = unit.UnitLvl;
			killPlayer = data.KillPlayerCount;
			deadNum = data.DeadCount;
			killSoldier = data.KillEnemyCount;
			killMonster = data.KillNeutralityCount;
			destroyBuild = data.KillBuildingCount;

			self = unit.IsActor;
		}
	}

	bool isDebug = false;

	#region extension

	/// <summary>
	/// Only the battle_start_time key is read; LastTime subtracts this value, in seconds, from the
	/// server time.
	/// </summary>
	public void StartTime(ZoneLayer layer, string s)
	{
		if (s.Equals("battle_start_time"))
		{
			mBattleStartTime = (int)layer.GetEnvironmentVar(s);
		}
	}
	#endregion
	/// <summary>
	/// Parser for "name@p1,p2,..." script commands. It is reused for every event, so Parameter is
	/// cleared on each parse. Parts that are not integers are skipped, so "x@1,a,3" gives the
	/// parameters 1 and 3. Returns true for any non-empty message.
	/// </summary>
	public class ScriptCommand
	{
		public string Method;
		public List<int> Parameter = new List<int>();

		public ScriptCommand()
		{
		}

		public bool InitMessage(string message)
		{
			Parameter.Clear();
			if (!string.IsNullOrEmpty(message))
			{
				int index = message.IndexOf(BattleAchieve.METHOD);
				if (index > -1)
				{
					Method = message.Substring(0, index);
					string p = message.Substring(index + BattleAchieve.METHOD.Length);
					if (!string.IsNullOrEmpty(p))
					{
						foreach (string s in p.Split(','))
						{
							int param = 0;
							if (int.TryParse(s, out param))
							{
								Parameter.Add(param);
							}
						}
					}
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Stores cells by ID in a map for lookup, plus lists in insertion order for indexed iteration
	/// and key export. Put replaces an existing cell with the same ID and moves it to the end.
	/// Every mutator keeps the lists in step with the map.
	/// </summary>
	public class UnitMap
	{
		private  HashMap<int, CellBase> Map = new HashMap<int, CellBase>();

		private List<CellBase> Units = new List<CellBase>();
		private List<int> Keys = new List<int>();

		public UnitMap()
		{
		}

		public int Count
		{
			get { return Units.Count; }
		}

		public CellBase GetAt(int i)
		{
			return Units[i];
		}

		public CellBase Get(int id)
		{
			return Map.Get(id);
		}

		public int[] GetKeys()
		{
			return Keys.ToArray();
		}

		public void Put(CellBase unit)
		{
			CellBase old = Map.Get(unit.ID);
			if (old != null)
			{
				Units.Remove(old);
				Keys.Remove(unit.ID);
			}
			Map.Put(unit.ID, unit);
			Units.Add(unit);
			Keys.Add(unit.ID);
		}

		public CellBase RemoveByKey(int id)
		{
			CellBase cell = Map.RemoveByKey(id);
			if (cell != null)
			{
				Units.Remove(cell);
				Keys.Remove(id);
			}
			return cell;
		}

        /// <summary>
        /// Checks the key list, which holds the same IDs as the map.
        /// </summary>
        public bool ContainsKey(int id)
        {
           return  Keys.Contains(id);
        }

		public void Clear()
		{
			Map.Clear();
			Units.Clear();
			Keys.Clear();
		}
	}
}
