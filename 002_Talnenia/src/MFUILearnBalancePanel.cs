/*
 * Sparring result screen. On construction it builds its layout, slides in the portrait, and
 * registers InitData as LearnSystem.OnBalanceData. When the balance data arrives it fills in the
 * own and opponent player canvases and the result banner, and starts a ten-second countdown using
 * real time. When the count reaches zero, or the back button is pressed, the panel closes and
 * requests leaving the battle.
 */
using UnityEngine;
using Talnenia.Net;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Editor;
using CommonUI.UI;
using CommonUI.Node;


public class MFUILearnBalancePanel: MaskScreenUI 
{	
	UERoot mRoot; 
	UELabel mTimeLb;
	bool mBeginTips = false;
	float mTipsLastTime = 0;
	int mTime = 10;
	float mUpdateInterval = 1;
	
	public MFUILearnBalancePanel()
	{	
		LoadFile();
	}
	
	void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_qiecuo.gui.xml");	
		this.AddChild(mRoot);
		Init();
	}
	
	public override uint GetID()
	{
	    return MFUIConstant.UI_ID_LearnBalancePanel;
	}
	
	public override void Dispose()
	{
		this.mTimeLb = null;
		base.Dispose();
	}
	
	public override void Init()
	{
		HeadMove();
		
		mRoot.GetUI("Btn_back").OnTouchClick = OnClickClose;
		LearnSystem ls = GameSystem.GetGameSystem<LearnSystem>();
		// LearnSystem calls this once and then clears it, so each panel instance receives at most
		// one balance response.
		ls.OnBalanceData = InitData;
		
		mTimeLb = mRoot.GetUI("daojishi") as UELabel;
	}
	
	void HeadMove()
	{
		UEImageBox mHead = mRoot.GetUI("Head") as UEImageBox;
		byte prof = RoleDataManager.getInstance().characterInfo.prof;
		string ProfesstionImage = "img_zs";
		if(prof == 1)
		{
			ProfesstionImage = "img_man";
		}
		else
		{
			ProfesstionImage = "img_woman";
		}
		Image img = MFUICommon.CreateImage(ProfesstionImage,"/dynamic/zhandou/",".png");
		if(img != null)
		{
			mHead.SetImage(img);
		}
		mHead.X = -500;
		MoveAction mAction = new MoveAction();
		mAction.TargetY = -249;
		mAction.TargetX = -194;
		mAction.Duration = 1.5f;
		mAction.TransitionsType = (int)CommonUI.Action.TransitionsType.easeOutCubic;
		mHead.AddAction(mAction);
	}	
	
	void InitData(LearnBalanceResponse res)
	{
		// The countdown flag is set before the fields are filled in. Update runs the ticking.
		this.mBeginTips = true;
		UECanvas cvs1 = mRoot.GetUI("CVS_wanjia1") as UECanvas;	
		UECanvas cvs2 = mRoot.GetUI("CVS_wanjia2") as UECanvas;	
		
		// CVS_wanjia1 shows the player's own info and CVS_wanjia2 shows the opponent's.
		this.SetPlayerInfo(cvs1, res.ownInfo);
		this.SetPlayerInfo(cvs2, res.hostileInfo);
		
		SetResultImg(res.result);
	}
	
	void SetResultImg(byte isWin)
	{
		UECanvas cvsWin = mRoot.GetUI("Cvs_win") as UECanvas;
		cvsWin.Visible = false;
		
		UECanvas cvsLose = mRoot.GetUI("Cvs_lose") as UECanvas;
		cvsLose.Visible = false;
		
		UECanvas cvsDraw = mRoot.GetUI("Cvs_draw") as UECanvas;
		cvsDraw.Visible = false;
		
		UEImageBox imgBox = null;
		
		// A value of 0 shows win, 1 shows lose and 3 shows draw. Any other value hides all three
		// banners.
		switch(isWin)
		{
			case 0:
				imgBox = cvsWin.GetUI("Img_win") as UEImageBox;
				cvsWin.Visible = true;
				break;
			case 1:
				imgBox = cvsLose.GetUI("Img_lose") as UEImageBox;
				cvsLose.Visible = true;
				break;
			case 3:
				imgBox = cvsDraw.GetUI("Img_draw") as UEImageBox;
				cvsDraw.Visible = true;
				break;
		}
		
		if(imgBox != null)
			imgBox.PlayAnimate(0,1);
	}
	
	void SetPlayerInfo(UECanvas cvs, LearnPlayerInfo info)
	{
		UELabel lbName = cvs.GetUI("Txt_name") as UELabel;
		lbName.Text = info.name;
		
		UELabel lbLv = cvs.GetUI("Txt_level") as UELabel;
		lbLv.Text = info.lv.ToString();
		
		UELabel lbCb = cvs.GetUI("Txt_zhandouli") as UELabel;
		lbCb.Text = info.combat.ToString();
		
		UELabel lbWr = cvs.GetUI("Txt_shenglv") as UELabel;
		// The displayed rate is 100 / (duelTotal / winNum), which equals winNum * 100 / duelTotal.
		// For example, 8 duels and 2 wins give val 4 and "25.0%". When winNum is 0, the float
		// division does not throw, and the branch below shows "0.0%".
		float val = (float)info.duelTotal/(float)info.winNum;
		if(info.winNum == 0)
			lbWr.Text = "0.0%";
		else
			lbWr.Text = (100 / val).ToString("0.0") + "%";
	}
	
	void OnClickClose(DisplayNode sender)
	{
		CloseSelf();
		GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
	}
	
	protected override void Update(float delatTime) 
	{
		UpdateTipsTime();
	}
	
	void UpdateTipsTime()
	{
		if(mBeginTips)
		{
			float now = Time.realtimeSinceStartup;
			// Ticks once per second of real time. The first tick comes on the first Update after
			// data arrives, because mTipsLastTime starts at 0.
			if(now > (mTipsLastTime + mUpdateInterval))
			{
				--mTime;	
				SetTimeNum(mTime);
				mTipsLastTime = now;
			}
		}
	}
	
	void SetTimeNum(int num)
	{
		mTimeLb.Text = num.ToString();
		// At zero the countdown stops and the same path as the back button runs.
		if(num == 0)
		{
			mBeginTips = false;
			OnClickClose(null);
		}
	}
}
