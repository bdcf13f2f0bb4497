/*
 * Routes player input from clicks, keys, a gamepad and the on-screen joystick to a battle client
 * picked from the runtime type of the init data. Init stores the resources, UI handler and init
 * data, then builds the client. Update, called once per frame, turns the stored joystick vector
 * into movement and then ticks the client. A manual-mode flag set by BattleAuto decides whether
 * joystick and object clicks count. Clear stops and releases the client, after which the
 * client-facing calls do nothing.
 */
using UnityEngine;

public class BattleMgr : IJoystick, IBattleControl , IInputHandler 
{
	private BattleRes mRes;
	private BattleInit mInit;

	private UnityBattleClient mClient;
	private IBattleHandler mUI;
	
	/// <summary>
	/// Starts false and becomes true only through BattleAuto(false); the joystick handlers, LAxis
	/// and OnFSClick(GameObject) all depend on it.
	/// </summary>
	private bool isShouDong = false;
	/// <summary>
	/// Makes sure stopMove is sent once per idle stretch rather than on every frame.
	/// </summary>
	private bool isStopMove = false;
	
	/// <summary>
	/// Latest joystick vector, written by the YaoGan handlers and LAxis and read by Update on each
	/// frame.
	/// </summary>
	private Vector2 tempPos;

	/// <summary>
	/// Map target type waiting for a ground click; 0 means none is pending.
	/// </summary>
	private int mMapTag = 0;

	private bool IsWasd = false;
	private Vector2 wasd = Vector2.zero;

	#region IOneBattle interface

	public void DebugToggle(bool body,bool guard,bool attack)
	{
		if (mClient != null)
		{
			mClient.OnDebugToggle(body, guard, attack);
		}
	}

	public int GetPing()
	{
		if (mClient != null)
		{
			return mClient.GetPing();
		}

		return 0;
	}

	public void SetCameraLv(byte lv)
	{
		if (mClient != null)
		{
			mClient.SetCameraLv(lv);
		}
	}

	public void ShowNav(bool show)
	{
		if (mClient != null)
		{
			mClient.ShowNav(show);
		}
	}

	/// <summary>
	/// Acts only in PVP battles and passes the scene object "MiniMap"'s map values to the UI; if
	/// the object or its component is missing, nothing happens.
	/// </summary>
	private void InitMap()
	{
		if (BattleAPI.Type == BattleType.PVP)
		{
			GameObject go = GameObject.Find("MiniMap"); 
			
			if (go != null) 
			{
				MiniMap mm = go.GetComponent<MiniMap>();
				
				if(mm != null) 
				{
					mUI.InitMiniMap(mm.MapName, mm.W, mm.H, mm.M, mm.N);
				}
			}
		}
	}

	/// <summary>
	/// The fields must be set before InitClient, because it reads mInit and passes mRes and mUI to
	/// the new client.
	/// </summary>
	public void Init(BattleRes _res,IBattleHandler _ui,BattleInit _data)
	{
		mRes  = _res;
		mUI   = _ui;
		mInit = _data;
		
		InitClient();
	}

	/// <summary>
	/// Example: tempPos (0,0) on the first idle frame sends stopMove once and sets isStopMove;
	/// later zero frames send nothing; (0.5,-1) sends doAxis(0.5,-1) and clears the flag, so the
	/// next release stops again.
	/// </summary>
	public void Update()
	{
		if (mClient != null)
		{
			if (tempPos.x == 0 && tempPos.y == 0)
			{
				if (!isStopMove)
				{
					isStopMove = true;
					mClient.stopMove();
				}
			}
			else
			{
				isStopMove = false;
				
				mClient.doAxis(tempPos.x, tempPos.y);
			}
		}
		
		ClientUpdate();
	}

	/// <summary>
	/// The first matching init type wins; if none match, mClient keeps its previous value and only
	/// the log line shows it.
	/// </summary>
	public void InitClient()
	{
		if (mInit is Battle_Guard)
		{
			mClient = new UnityGuardBattle(mInit, mRes, mUI);	
		}
		else if (mInit is Battle_HuanShou)
		{
			mClient = new UnityHuanBattle(mInit, mRes, mUI);	
		}
		else if (mInit is Battle_PaiWei)
		{
			mClient = new UnityPaiWeiBattle(mInit, mRes, mUI);	
		}
		else if (mInit is Battle_PVP)
		{
			mClient = new UnityNetBattle(mInit, mRes, mUI);	
		}
		else if (mInit is Battle_PVE || mInit is BattleNewbieGate)
		{
			mClient = new UnityLocalBattle(mInit, mRes, mUI);	
		}
		else if (mInit is BattleEditorPVE)
		{
			mClient = new UnityEditorClient(mInit, mRes, mUI);
		}
		else if (mInit is BattleEditorPVP)
		{
			mClient = new UnityEditorPvp(mInit, mRes, mUI);
		}
		Debuger.LogWarning("     ---------      InitClient "+mClient);
	}

	public void ClientUpdate()
	{
		if (mClient != null)
		{
			mClient.UpDate();
		}
	}

	/// <summary>
	/// The client is stopped before it is cleared; nulling mClient turns later calls into no-ops.
	/// </summary>
	public void Clear()
	{
		if (mClient != null)
		{
			mClient.Stop();
			mClient.Clear();
			mClient = null;
		}
		
		mRes  = null;
		mUI   = null;
		mInit = null;
	}

	#endregion IOneBattle interface

	#region OnFSInput interface

	public void OnFSCurrentPos(Vector3 pos)
	{
	}

	/// <summary>
	/// Returns true only when the click is used for a pending map target, and clears that target;
	/// otherwise it forwards doClick and returns false.
	/// </summary>
	public bool OnFSClick(Vector3 pos)
	{
		if(mMapTag == 0)
		{
			if (mClient != null)
			{
				mClient.doClick();
			}
		}
		else
		{
			if (mClient != null)
			{
				mClient.OnMapTarget(mMapTag, pos);
			}
			
			mMapTag = 0;
			
			return true;
		}
	    return false;
	}

	/// <summary>
	/// Works only in manual mode: names the client reports as a plane return false, selected
	/// objects return true, and everything else returns false.
	/// </summary>
	public bool OnFSClick(GameObject obj)
	{
		if (mClient == null)
		{
			return false;
		}
		
		if (isShouDong)
		{
			if (mClient.IsPlane(obj.name))
			{
				return false;
			}

			if (mClient.IsSelected(obj.name))
			{
				return true;
			}
		}

		return false;
	}

	public bool OnFSClick(GameObject[] obj)
	{
	    return false;
	}

	public void OnFSDoubleClick(Vector3 pos)
	{
	}

	/// <summary>
	/// Keypad 0–8 map to skill indices 0–8 and the top-row 9 key maps to 9; each key is checked on
	/// its own.
	/// </summary>
	public void OnFSKeyDown(KeyCode kc)
	{
		if (kc == KeyCode.Keypad0)
		{
			skillAttackIndex(0);
		}
		if (kc == KeyCode.Keypad1)
		{
			skillAttackIndex(1);
		}
		if (kc == KeyCode.Keypad2)
		{
			skillAttackIndex(2);
		}
		if (kc == KeyCode.Keypad3)
		{
			skillAttackIndex(3);
		}
		if (kc == KeyCode.Keypad4)
		{
			skillAttackIndex(4);
		}
		if (kc == KeyCode.Keypad5)
		{
			skillAttackIndex(5);
		}
		if (kc == KeyCode.Keypad6)
		{
			skillAttackIndex(6);
		}
		if (kc == KeyCode.Keypad7)
		{
			skillAttackIndex(7);
		}
		if (kc == KeyCode.Keypad8)
		{
			skillAttackIndex(8);
		}
		if (kc == KeyCode.Alpha9)
		{
			skillAttackIndex(9);
		}
	}

	public void OnFSKeyUp(KeyCode kc)
	{
	}

	public void OnFSUp(Vector3 pos)
	{
	}

	public void OnDragBegin(Vector3 pos)
	{
	}

	public void OnDragMove(Vector3 pos)
	{
	}

	public void OnDragEnd(Vector3 pos)
	{
	}

	#endregion OnFSInput interface
	
	/// <summary>
	/// Non-negative x and y send the target at once and clear the pending tag; a negative
	/// coordinate leaves the tag waiting. For example, (2,-1,-1) waits for the next ground click,
	/// while (2,3,4) targets (3,4) at once.
	/// </summary>
	public void MapTagCommand(int type, float x, float y)
	{
		mMapTag = type;
		if (x >= 0 && y >= 0)
		{
			mMapTag = 0;
			mClient.OnMapTarget(type, x, y);
		}
		
	}
	
	public void BattleResult(bool win)
	{
		if (mClient != null)
		{
			mClient.Close(win);
		}
	}
	
	public void skillAttackIndex(int index)
	{
		if (mClient != null)
		{
			mClient.doSkillIndex(index);
		}
	}

	/// <summary>
	/// UI modes passed to GetYaoGanPos are 0 start, 1 move, 2 end and 4 gamepad. Returns false when
	/// not in manual mode, when there is no UI, or when the UI gives a zero vector.
	/// </summary>
	public bool YaoGanStart(Vector2 pos2D)
	{
		if (isShouDong)
		{
			if (mUI != null)
			{
				tempPos = mUI.GetYaoGanPos(pos2D, 0);
			}
			else
			{
				return false;
			}

			if (tempPos == Vector2.zero)
			{
				return false;
			}

			return true;
		}
		return false;
	}

	public bool YaoGanMove(Vector2 pos2D)
	{
		if (isShouDong)
		{
			if (mUI != null)
			{
				tempPos = mUI.GetYaoGanPos(pos2D, 1);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// The touch position is ignored; a zero vector is sent so the UI can reset the stick.
	/// </summary>
	public bool YaoGanEnd(Vector2 pos2D)
	{
		if (isShouDong)
		{
			if (mUI != null)
			{
				tempPos = mUI.GetYaoGanPos(Vector2.zero, 2);
			}

			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Each vector is added to wasd, so calls build up rather than replace.
	/// </summary>
	public void WASD(Vector2 pos2D)
	{
		wasd += pos2D;
	}

	public void UseItem()
	{
		if (mClient != null)
		{
			mClient.doItem(0);
		}
	}

	/// <summary>
	/// Blocked while BattleAPI.IsInStory; DoStorySkill below has no such check.
	/// </summary>
	public void DoSkill(int index)
	{
		if (!BattleAPI.IsInStory)
		{
			if (mClient != null)
			{
				mClient.doSkillIndex(index);
			}
		}
	}

	public void DoStorySkill(int index)
	{
		if (mClient != null)
		{
			mClient.doSkillIndex(index);
		}
	}

	/// <summary>
	/// Sends the talk line at index only when init talk data exists and index is below TalkCount.
	/// </summary>
	public void BattleTalk(int index)
	{
		if (mInit.talk != null && index < mInit.talk.TalkCount)
		{
			string talk = mInit.talk.Talks[index];
			
			if (mClient != null)
			{
				mClient.Talk(talk);
			}
		}
	}
	
	public void BattleTalk(string talk)
	{
		if (mClient != null)
		{
			mClient.Talk(talk);
		}
	}

	public void PickItem(bool buy)
	{
		if (mClient != null)
		{
			mClient.PickItem(buy);
		}
	}

	public void RequestZhanJi()
	{
		if (mClient != null)
		{
			mClient.RequestZhanJi();
		}
	}
	
	public void BattleStrart()
	{
		if (mClient != null)
		{
			mClient.PlayerOKRequest();
		}
	}
	
	public void BattlePause(bool pause)
	{
		if (mClient != null)
		{
			mClient.SetBattlePause(pause);
		}
	}
	
	public void BattleStop()
	{
		if (mClient != null)
		{
			mClient.Stop();
		}
	}
	
	public void BattleResult()
	{
		if (mClient != null)
		{
			mClient.BattleResult();
		}
	}
	
	/// <summary>
	/// With story true only the auto display changes and the manual flag is left alone; nothing at
	/// all happens while mClient is null.
	/// </summary>
	public void BattleAuto(bool auto,bool story = false)
	{
		if (mClient != null)
		{
			if (story)
			{
				mClient.ShowBattleAuto(auto);
			}
			else
			{
				isShouDong = !auto;
				mClient.SetBattleAuto(auto);
			}
		}
	}
	
	public void AddSkill(int skillId, int index, bool show = true)
	{
		if (mClient != null)
		{
			mClient.AddSkill(skillId, index, show);
		}
	}

	public void ShowHud(bool show)
	{
		if (mUI != null)
		{
			mUI.IsActive(show);
			mUI.IsMFUIActive(show);
		}
	}

	public void ShowTip(string tip)
	{
		if (mClient != null)
		{
			mClient.ShowTip(tip);
		}
	}

	public void BattleLeave()
	{
		if (mClient != null)
		{
			mClient.Leave();
		}
	}

	/// <summary>
	/// X is negated, then a 0.2 dead zone applies only when both axes are small. For example,
	/// (0.1,-0.15) becomes (-0.1,-0.15) and then (0,0), while (0.5,0.1) is kept as (-0.5,0.1).
	/// </summary>
	public void LAxis(float x, float y)
	{
		x =- x;

		if (Mathf.Abs(x) < 0.2f && Mathf.Abs(y) < 0.2f)
		{
			x = 0;
			y = 0;
		}
		
		if (isShouDong && mClient != null && mUI != null)
		{
			tempPos = mUI.GetYaoGanPos(new Vector2(x, y), 4);
		}
	}
	
	public void LButtonUp()
	{
	}
	
	public void LButtonLeft()
	{
	}

	public void LButtonDown()
	{
	}

	public void LButtonRight()
	{
	}
	
	public void LButtonBehind()
	{
	}
	
	public void LButtonTop()
	{
	}

	public void RAxis(float x, float y)
	{
	}
	
	/// <summary>
	/// Right buttons map to skills as Behind 0, Up 1, Down 2, Left 3 and Right 4; Top does nothing.
	/// </summary>
	public void RButtonUp()
	{
		if (mClient != null)
		{
			mClient.doSkillIndex(1);
		}
	}
	
	public void RButtonLeft()
	{
		if (mClient != null)
		{
			mClient.doSkillIndex(3);
		}
	}

	public void RButtonDown()
	{
		if (mClient != null)
		{
			mClient.doSkillIndex(2);
		}
	}

	public void RButtonRight()
	{
		if (mClient != null)
		{
			mClient.doSkillIndex(4);
		}
	}
	
	public void RButtonBehind()
	{
		if (mClient != null)
		{
			mClient.doSkillIndex(0);
		}
	}
	
	public void RButtonTop()
	{
	}
}
