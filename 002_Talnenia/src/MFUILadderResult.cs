/*
 * Ladder result screen. On construction it builds its layout from a GUI file, slides in the
 * player's portrait, and registers for ActivitySystem.OnLadderResult. When that result arrives it
 * fills in honor, the win, lose or draw banner and one row per player, and starts a ten-second
 * countdown driven by Update using real time. When the countdown reaches zero, or the back button
 * is pressed, the panel closes itself and asks the battle system to leave the battle.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Display;
using Talnenia.Net;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public class MFUILadderResult:MaskScreenUI 
{	
	UERoot mRoot;
	ActivitySystem mSystem;
	UELabel mTimeLb;
	/// <summary>
	/// This flag gates the countdown. It is set only when result data arrives and cleared when the
	/// count reaches zero.
	/// </summary>
	bool mBeginTips = false;
	/// <summary>
	/// Because this starts at 0, the first tick fires on the first Update after the data arrives,
	/// as long as the app has run for more than one second.
	/// </summary>
	float mTipsLastTime = 0;
	int mTime = 10;
	float mUpdateInterval = 1;
	
	public MFUILadderResult()
	{
		LoadFile();
	}
	
	void LoadFile()
	{
		mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_tianti.gui.xml");	
		this.AddChild(mRoot);
		// Init runs only after mRoot is assigned, because every lookup in it goes through mRoot.
		Init();
	}
	
	public override uint GetID()
	{
	    return MFUIConstant.UI_ID_LadderResultPanel;
	}
	
	public override void Dispose()
	{
		this.mTimeLb = null;
		base.Dispose();
	}
	
	public override void Init()
	{
		HeadMove();
		
		mTimeLb = mRoot.GetUI("daojishi") as UELabel;
		
		mSystem = GameSystem.GetGameSystem<ActivitySystem>();
		// Plain assignment, so any handler set earlier on the system is replaced.
		mSystem.OnLadderResult = OnLadderResult;
		
		mRoot.GetUI("Btn_back").OnTouchClick = OnClickReturn;
	}
	
	void HeadMove()
	{
		UEImageBox mHead = mRoot.GetUI("Head") as UEImageBox;
		byte prof = RoleDataManager.getInstance().characterInfo.prof;
		string ProfesstionImage = "img_zs";
		// A prof of 1 selects img_man; every other value selects img_woman.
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
		// The portrait starts at x -500 and eases to (-194, -249) over 1.5 seconds with cubic
		// ease-out.
		mHead.X = -500;
		MoveAction mAction = new MoveAction();
		mAction.TargetY = -249;
		mAction.TargetX = -194;
		mAction.Duration = 1.5f;
		mAction.TransitionsType = (int)CommonUI.Action.TransitionsType.easeOutCubic;
		mHead.AddAction(mAction);
	}
	
	void OnLadderResult(byte isWin, int honor,List<LadderResultInfo> infoList)
	{
		UELabel lb = mRoot.GetUI("Txt_num1") as UELabel;
		lb.Text = honor.ToString();
		
		SetResultImg(isWin);
		SetResultInfo(infoList);
		// The countdown starts only after the screen is filled.
		mBeginTips = true;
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
		
		// A value of 0 shows win, 1 shows lose and 3 shows draw. Any other value, such as 2,
		// leaves all three hidden and plays no animation.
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
	
	void SetResultInfo(List<LadderResultInfo> infoList)
	{
		for(int i=0; i < infoList.Count; i++)
		{
			// Row i uses canvas CVS_wanjia(i+1). Entries with no matching canvas are skipped by
			// the null check, and canvases beyond the list's length are left untouched.
			UECanvas cvs = mRoot.GetUI("CVS_wanjia" + (i+1)) as UECanvas;
			
			if(cvs != null)
			{
				cvs.Visible = true;
				
				UELabel lbFwq = cvs.GetUI("Txt_fuwuqi") as UELabel;
				lbFwq.Text = infoList[i].serverId;
				
				UELabel lbName = cvs.GetUI("Txt_name") as UELabel;
				lbName.Text = infoList[i].name;
				
				UELabel lbLv = cvs.GetUI("Txt_level") as UELabel;
				lbLv.Text = infoList[i].lv.ToString();
				
				UELabel lbCb = cvs.GetUI("Txt_zhandouli") as UELabel;
				lbCb.Text = infoList[i].combat.ToString();
				
				UELabel lbJf = cvs.GetUI("Txt_jifen") as UELabel;
				lbJf.Text = infoList[i].score.ToString();
				
				UELabel lbChange = cvs.GetUI("Txt_bianhua1") as UELabel;
				// Examples: an offset of -15 shows "-15" in red, 20 shows "+20" in colour
				// 0x23FF00FF, and 0 keeps the label hidden.
				lbChange.Visible = false;
				if(infoList[i].scoreOffset < 0)
				{
					lbChange.Visible = true;
					lbChange.Text = infoList[i].scoreOffset.ToString();
					lbChange.SetTextColor (TextConstant.COLOR_RED);
				}
				else if(infoList[i].scoreOffset > 0)
				{
					lbChange.Visible = true;
					lbChange.Text = "+" + infoList[i].scoreOffset;
					lbChange.SetTextColor (0x23FF00FFu);
				}
			}
		}
	}
	
	void OnClickReturn(DisplayNode sender)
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
			// Ticks at most once per second of real time, so time scale does not affect it. For
			// example, data arriving at t=30.2 shows 9 at once, shows 8 after t=31.2, and so on
			// down to 0.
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
		// Reaching zero stops the countdown and runs the same close-and-leave path as the back
		// button.
		if(num == 0)
		{
			mBeginTips = false;
			OnClickReturn(null);
		}
	}
}
