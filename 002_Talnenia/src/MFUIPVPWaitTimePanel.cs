/*
 * Shows a slidable PVP matchmaking strip driven by two independent one-second timers in Update.
 * SetPVPTime starts an elapsed counter that counts up from zero beside the average wait.
 * ShowEnterCountdown switches the strip to a countdown that tears the panel down through UnInit
 * when it expires. The cancel button forwards to PVPSystem and the toggle slides the strip in or
 * out. The reset-match alert either asks PVPSystem for a rematch or resumes the elapsed counter.
 */
using UnityEngine;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Action;
using Talnenia.Net;
using CommonLang;
using CommonUI.Editor;

public class MFUIPVPWaitTimePanel : MFUIFormBase
{
	private UERoot mRoot;

	private int mLastTime = 0;

	private bool mBeginCount = false;

	PVPSystem mSystem;

	/// <summary>
	/// Timestamp of the last elapsed-counter tick; the entry countdown keeps its own in mlastWaitTime.
	/// </summary>
	float mlastTime;
	float mlastWaitTime;
	bool mStartWait = false;
	int mWaitTime;
	float mUpdateInterval = 1f;

	public MFUIPVPWaitTimePanel()
	{
		TouchStopHere = false;
		TouchPassHere = true;
		LoadFile();
		X = 0;
		Y = 389;
	}

	void LoadFile()
	{
		mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_pipeidengdai.gui.xml") as UERoot;
		AddChild(mRoot);
		Init();
	}

	public override void Init()
	{
		mSystem = GameSystem.GetGameSystem<PVPSystem>();

		mRoot.GetUI("CVS_pipeitishikuang").Visible = false;
		mRoot.GetUI("Countdown").Visible = false;

		mRoot.GetUI("quxiaoanniu").OnTouchClick = OnClickCancel;

		UEToggleButton btn = mRoot.GetUI("zhankai&guanbi") as UEToggleButton;
		btn.OnTouchBegin = OnClickMove;
		// Starting selected pairs with OnClickMove, which places the strip at x 0 while selected
		// and at x -195 otherwise.
		btn.IsSelect = true;
	}

	public override void Dispose()
	{
		UnInit ();
		base.Dispose();
	}

	public override void UnInit()
	{
		mBeginCount = false;
		mLastTime = 0;
		mWaitTime = 0;
		mStartWait = false;
		// Removal from the parent follows the reset, so a torn-down panel stops receiving updates
		// only after both timers are cleared.
		RemoveFromParent(false);
	}

	public override void Hide()
	{
		// Only the elapsed counter stops here. An entry countdown that is already running keeps
		// ticking and can still call UnInit.
		mBeginCount = false;
		mLastTime = 0;
		mRoot.Visible = false;
	}

	public void ShowEnterCountdown(int time)
	{
		mWaitTime = time;
		mStartWait = true;
		mRoot.GetUI("Countdown").Visible = true;
		// The cancel button, elapsed label and match hint are hidden so only the countdown remains
		// visible.
		mRoot.GetUI ("quxiaoanniu").Visible = false;
		mRoot.GetUI ("dengdaishijian").Visible = false;
		mRoot.GetUI ("match").Visible = false;

		mRoot.Visible = true;
	}

	protected override void Update (float delatTime)
	{
		TimeTick();
	}

	void TimeTick()
	{
		if (mBeginCount)
		{
			float curTime = Time.realtimeSinceStartup;
			if (curTime > mlastTime + mUpdateInterval)
			{
				mLastTime ++;

				SetRealTime (mLastTime);
				
				mlastTime = curTime;
			}
		}

		// The two timers are checked separately, so both can tick in the same frame.
		if (mStartWait)
		{
			float curTime = Time.realtimeSinceStartup;
			if (curTime > mlastWaitTime + mUpdateInterval)
			{
				mWaitTime --;
				
				// Expiry tears the panel down and returns before SetWaitTime, so the label's last
				// shown value is 1. With time 3 the label shows 2, then 1, and then the panel is
				// removed.
				if (mWaitTime <= 0)
				{
					UnInit();
					return;
				}
				
				SetWaitTime(mWaitTime);
				
				mlastWaitTime = curTime;
			}
		}
	}

	void SetWaitTime(int time)
	{
		UELabel timeLb = mRoot.GetUI("Time") as UELabel;
	
		timeLb.Text = "" + time;
	
	}

	void SetRealTime(int time)
	{
		UELabel waitLb = mRoot.GetUI("dengdaishijian") as UELabel;
		waitLb.Text = CUtils.FormatTime (time, "mm:ss");
	}

	void SetAverageWaitTime (int time)
	{
		UELabel waitLb = mRoot.GetUI ("dengdaishijian2") as UELabel;
		waitLb.Text = CUtils.FormatTime (time, "mm:ss");
	}

	public void SetPVPTime(string text, int time)
	{
		// The elapsed counter restarts from 0, so its first tick displays one second.
		mLastTime = 0;
		mWaitTime = 0;
		UELabel label = mRoot.GetUI("wenzixinxi") as UELabel;
		label.Visible = true;
		label.Text = text;
		mBeginCount = true;

		mRoot.GetUI ("CVS_pipeitishikuang").Visible = true;
		mRoot.GetUI ("match").Visible = true;
		SetAverageWaitTime (time);
	}

	void OnClickCancel(DisplayNode sender)
	{
		mSystem.CancelWaitRequest ();
	}

	void OnClickMove(DisplayNode sender)
	{
		bool isToggle = (sender as UEToggleButton).IsSelect;
		if (isToggle)
		{
			Vector2 pos;
			pos.x = 0;
			pos.y = 0;
			CanvasMove(pos);
		}
		else 
		{
			Vector2 pos;
			pos.x = -195;
			pos.y = 0;
			CanvasMove(pos);
		}
	}
	
	void CanvasMove(Vector2 pos)
	{
		MoveAction myAction = new MoveAction();
		
		myAction.TargetX = pos.x;
		myAction.TargetY = pos.y;
		
		myAction.Duration = 0.75f;
		myAction.TransitionsType = (int)CommonUI.Action.TransitionsType.ExpoEaseIn;
		
		mRoot.AddAction(myAction);
	}

	void ShowResetMatch()
	{
		TeamSystem teamSystem = GameSystem.GetGameSystem<TeamSystem> ();
		// Inside a team only the captain gets the reset-match alert. A player with no team always
		// gets it.
		if (teamSystem.teamInfo.Count > 0)
		{
			if (teamSystem.mTeamLogicPanel.isCaptain)
			{
				MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.PVP_RESETMATCH), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnClickOK, TextConstant.GetValue(TextConstantName.BTN_CANCEL), OnClickNoMatch, null, false);
			}
		}
		else
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.PVP_RESETMATCH), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnClickOK, TextConstant.GetValue(TextConstantName.BTN_CANCEL), OnClickNoMatch, null, false);
		}	
	}

	void OnClickOK (MFUIAlertViewNew sender)
	{
		PVPSystem system = GameSystem.GetGameSystem<PVPSystem>();
		system.ResetMatchRequest ();
	}

	void OnClickNoMatch (MFUIAlertViewNew sender)
	{
		// Declining a rematch resumes the elapsed counter from its current value instead of
		// resetting it.
		mBeginCount = true;
	}
	
}
