/*
 * Pops up a centered PVP cooldown notice that names a player, explains the restriction and counts
 * down the wait. SetPVPCDInfo fills in the texts, arms the timer and plays the grow-in animation.
 * Update then decrements the count once per real-time second and shrinks the panel away when the
 * count runs out; pressing OK also shrinks it away.
 */
using UnityEngine;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Action;
using Talnenia.Net;
using CommonLang;
using CommonUI.Editor;

public class MFUIPVPTipsPanel : MaskLayerUI
{
	private UERoot mRoot;

	float mlastTime;
	bool mStartWait = false;
	int mWaitTime;
	float mUpdateInterval = 1f;

	public MFUIPVPTipsPanel()
	{
		TouchStopHere = false;
		LoadFile();
	}

	void LoadFile()
	{
		mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tongyong/pvpcd.gui.xml") as UERoot;
		AddChild(mRoot);
		// The root sits at screen center and the canvas is offset by half its size. This way the
		// scale animations grow and shrink the panel around its middle.
		mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
		mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
		FindCompment();
	}

	void FindCompment()
	{
		UECanvas cvs = mRoot.GetUI("cvs_root") as UECanvas;
		cvs.X = -cvs.Width * 0.5f;
		cvs.Y = -cvs.Height * 0.5f;
		mRoot.GetUI("Btn_queding").OnTouchClick = OnClickOK;
	}

	public override void Dispose()
	{
		mRoot = null;
		base.Dispose();
	}

	void OnClickOK(DisplayNode sender)
	{
		Hide ();
	}

	public void SetPVPCDInfo(string name, byte pvp, byte type, int time, string battleName)
	{
		SetName (name);
		SetPVpType (pvp, type,battleName);
		mWaitTime = time;
		mStartWait = true;
		Show ();
	}

	protected override void Update (float delatTime)
	{
		TimeTick();
	}

	void TimeTick()
	{
		if (mStartWait)
		{
			float curTime = Time.realtimeSinceStartup;
			if (curTime > mlastTime + mUpdateInterval)
			{
				mWaitTime --;

				// Hiding begins once the count reaches zero, but SetWaitTime still runs on that
				// tick, so the label shows the final value. With time 3 the label goes 2, 1, 0.
				if (mWaitTime <= 0)
				{
					Hide();
					mStartWait = false;
				}

				SetWaitTime(mWaitTime);

				mlastTime = curTime;
			}
		}
	}

	void SetName(string name)
	{
		UELabel nameLb = mRoot.GetUI("Txt_xinxi1") as UELabel;
		nameLb.Text = name;
	}

	void SetPVpType (byte pvp, byte type, string name)
	{
		string pvtStr = string.Empty;
		// Type 2 selects the cooling text and every other type selects the flee text. battleName
		// fills the format placeholder in either case.
		if (type == 2)
		{
			pvtStr = string.Format (TextConstant.GetValue (TextConstantName.PVP_COOLING), name);
		}
		else
		{
			pvtStr = string.Format (TextConstant.GetValue (TextConstantName.PVP_FLEE), name);
		}

		UELabel typeLb = mRoot.GetUI("Txt_xinxi2") as UELabel;
		typeLb.Text = pvtStr;
	}

	void SetWaitTime(int time)
	{
		UELabel timeLb = mRoot.GetUI("Txt_xinxi3") as UELabel;

		timeLb.Text = CUtils.FormatTime (time, "mm:ss");
	}

	public override void Show ()
	{
		isShow = true;
		Enable = true;
		// Each show restarts from a scale of 0.1 and grows to full size over 0.4 s.
		mRoot.ScaleX = mRoot.ScaleY = 0.1f;
		ScaleAction scale = new ScaleAction ();
		scale.ScaleX = 1f;
		scale.ScaleY = 1f;
		scale.Duration = 0.4f;
		scale.TransitionsType = (int)CommonUI.Action.TransitionsType.BackEaseOut;
		mRoot.AddAction(scale);
	}

	public override void Hide ()
	{
		isShow = false;
		mRoot.ScaleX = mRoot.ScaleY = 1f;
		ScaleAction scale = new ScaleAction ();
		scale.ScaleX = 0.1f;
		scale.ScaleY = 0.1f;
		scale.Duration = 0.3f;
		scale.TransitionsType = (int)CommonUI.Action.TransitionsType.BackEaseIn;
		// The base class's HideCallBack is deferred until the 0.3 s shrink finishes, so the panel
		// stays visible while it animates out.
		scale.ActionFinishCallBack = HideCallBack;
		mRoot.AddAction(scale);
	}
}
