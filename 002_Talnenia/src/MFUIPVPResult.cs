/*
 * Shows the end-of-match PVP screen. Init registers SetResultInfo as the PVPSystem balance
 * callback. When balance data arrives, SetResultInfo fills in the win/lose/draw banner, honor,
 * duration, both team scores and one row per listed player. Filling the data also starts a
 * countdown that Update advances once per real-time second. When the countdown reaches zero the
 * screen closes itself just as the back button does: it closes the panel and asks the battle
 * system to leave the battle.
 */
using UnityEngine;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonLang;
using Talnenia.Net;
using CommonUI.Editor;

public class MFUIPVPResult : MaskScreenUI
{
	private UERoot mRoot;

	private UELabel mTimeLb;

	private bool mBeginTips = false;

	private float mTipsLastTime = 0f;

	/// <summary>
	/// Seconds before the screen closes itself. Starting at 10, the label reads 9, 8 and so on down
	/// to 0, and the close happens on the tick that writes 0.
	/// </summary>
	private int mTime = 10;

	private float mUpdateInterval = 1f;

	public MFUIPVPResult()
	{
		LoadFile();
	}

	private void LoadFile()
	{
		mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_MOBA.gui.xml") as UERoot;
		AddChild(mRoot);
		Init();
	}
	
	public override uint GetID()
	{
		return MFUIConstant.UI_ID_PVPEndPanel;
	}
	
	public override void Dispose()
	{
		mTimeLb = null;
		base.Dispose();
	}

	public override void Init()
	{
		mTimeLb = mRoot.GetUI("daojishi") as UELabel;
		mRoot.GetUI("Btn_back").OnTouchClick = OnClickClose;

		PVPSystem system = GameSystem.GetGameSystem<PVPSystem>();

		// Plain assignment replaces whatever handler PVPSystem held before, so only this screen
		// receives balance data.
		system.OnPVPBalanceInfo = SetResultInfo;
	}
	
	private void SetResultImg(byte isWin)
	{
		UECanvas winCvs = mRoot.GetUI("Cvs_win") as UECanvas;
		winCvs.Visible = false;
		UECanvas loseCvs = mRoot.GetUI("Cvs_lose") as UECanvas;
		loseCvs.Visible = false;
		UECanvas darwCvs = mRoot.GetUI("Cvs_draw") as UECanvas;
		darwCvs.Visible = false;
		
		UEImageBox tempImg = null;
		
		// Result 0 shows the win canvas, 1 the lose canvas and 3 the draw canvas. Any other value
		// leaves all three hidden and plays no animation.
		switch (isWin)
		{
		case 0 :
			tempImg = winCvs.GetUI("Img_win") as UEImageBox;
			winCvs.Visible = true;
			break;
		case 1 :
			
			tempImg = loseCvs.GetUI("Img_lose") as UEImageBox;
			loseCvs.Visible = true;
			break;
		case 3 :
			tempImg = darwCvs.GetUI("Img_draw") as UEImageBox;
			darwCvs.Visible = true;
			break;
		}
		
		if (tempImg != null)
		{
			tempImg.PlayAnimate(0, 1, null);
		}
	}

	void SetResultInfo(BattleBalanceData info)
	{
		
		SetResultImg(info.result);

		UELabel honorLb = mRoot.GetUI("Txt_num1") as UELabel;
		honorLb.Text = info.honor.ToString();

		UELabel timeLb = mRoot.GetUI("Txt_num3") as UELabel;
		timeLb.Text = info.time + "s";

		UELabel blueLb = mRoot.GetUI("Txt_num4") as UELabel;
		blueLb.Text = info.selfScore.ToString();

		UELabel redLb = mRoot.GetUI ("Txt_num6") as UELabel;
		redLb.Text = info.otherScore.ToString();

		// Red players fill slots from CVS_wanjia1 onward and blue players from CVS_wanjia4 onward,
		// so blueList[0] lands in CVS_wanjia4. An index with no matching canvas is skipped.
		for (int i = 0; i < info.redList.Count; i ++)
		{
			UECanvas cvs = mRoot.GetUI (string.Format ("CVS_wanjia{0}", i + 1)) as UECanvas;
			if (cvs != null)
			{
				SetPlayerInfo (cvs, info.redList[i]);
			}
		}

		for (int i = 0; i < info.blueList.Count; i ++)
		{
			UECanvas cvs = mRoot.GetUI (string.Format ("CVS_wanjia{0}", i + 4)) as UECanvas;
			if (cvs != null)
			{
				SetPlayerInfo (cvs, info.blueList[i]);
			}
		}

		// The countdown is armed only here, so the timer stays idle until results are on screen.
		mBeginTips = true;

	}

	void SetPlayerInfo(UECanvas cvs, PVPPlayerInfo info)
	{
		UELabel nameLb = cvs.GetUI ("Txt_name") as UELabel;
		nameLb.Text = info.name;
		UELabel levelLb = cvs.GetUI ("Txt_level") as UELabel;
		levelLb.Text = info.lv.ToString ();

		UELabel jishaLb = cvs.GetUI ("Txt_jisha") as UELabel;
		jishaLb.Text = info.killPlayer + "/" + info.deadNum;

		UELabel xiaobingLb = cvs.GetUI ("Txt_xiaobing") as UELabel;
		xiaobingLb.Text = info.killSoldier.ToString();

		UELabel yeguaiLb = cvs.GetUI ("Txt_yeguai") as UELabel;
		yeguaiLb.Text = info.killMonster.ToString();

		UELabel jianzhuLb = cvs.GetUI ("Txt_jianzhu") as UELabel;
		jianzhuLb.Text = info.destroyBuild.ToString();

		// The local player's row gets the same color on all six labels so it stands apart from the
		// other rows.
		if (info.id == RoleDataManager.getInstance ().characterInfo.roleID)
		{
			nameLb.SetTextColor(0xFCFFA0FF);
			levelLb.SetTextColor(0xFCFFA0FF);
			jishaLb.SetTextColor(0xFCFFA0FF);
			xiaobingLb.SetTextColor(0xFCFFA0FF);
			yeguaiLb.SetTextColor(0xFCFFA0FF);
			jianzhuLb.SetTextColor(0xFCFFA0FF);
		}
	}

	void OnClickClose(DisplayNode sender)
	{
		CloseSelf();
		GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
	}

	protected override void Update (float delatTime)
	{
		UpdateTipsTime();
	}

	void UpdateTipsTime()
	{
		if (mBeginTips)
		{
			float curTime = Time.realtimeSinceStartup;
			// Unscaled real time keeps the countdown at one step per second even when game time is
			// scaled or paused.
			if (curTime > mTipsLastTime + mUpdateInterval)
			{
				mTime --;

				SetTimeNum(mTime);

				mTipsLastTime = curTime;
			}
		}
	}

	void SetTimeNum(int num)
	{
		mTimeLb.Text = num.ToString();

		if (num == 0)
		{
			// The flag is cleared before closing so no later tick can push the count below zero.
			mBeginTips = false;

			OnClickClose(null);
		}
	}

}
