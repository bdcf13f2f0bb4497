/*
 * Shows a popup panel for a ranked ladder mode: it loads a GUI layout from XML, centres it, wires
 * its buttons, and asks ActivitySystem for ladder data. Init registers this panel's callbacks on
 * the shared ActivitySystem and PVPSystem before it sends LadderInfoRequest, so the response
 * reaches SetLadderInfo. SetLadderInfo fills the rank and score labels, up to five ranking rows
 * with their daily rewards, and the highest-score reward strip. Show and Hide animate mRoot's
 * scale, and the screen closes only when the Hide animation finishes. Dispose clears the callbacks
 * that Init set.
 */
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using System;
using System.Collections.Generic;
using CommonUI.Editor;

public class MFUILadderPanel : MaskScreenUI
{
	private UERoot mRoot;

	private UECanvas mRankingCvs;

	private UECanvas mItemCvs;

	private UECanvas mItemFrameCvs;

	private UETextButton mMatchBtn;

	private UETextButton mIsMatchBtn;

	private UETextButton mLookCurBtn;

	private UETextButton mLookRankBtn;

	private UETextButton mExplainBtn;

	private UECanvas mFixedCvs;

	private UETextButton mChallengeBtn;

	private UELabel mFixedLb;

	private UELabel mRankingLb;

	private UELabel mIntegralLb;

	private UELabel mEventLb;

	private UELabel mWinsLb;

	private UELabel mHighestLb;

	private UELabel mCurRankLb;

	private UELabel mRewardLb;

	private UELabel mNotRankLb;

	private UELabel mNotRankLb1;

	private UELabel mNotRankLb2;

	/// <summary>
	/// Open-function id looked up in Init and sent with every LadderInfoRequest.
	/// </summary>
	private int mOpenFunId;

	/// <summary>
	/// True while the panel shows request type 1 and false for type 2; SetLadderInfo uses it to
	/// raise the not-ranked prompt only for type 1.
	/// </summary>
	private bool isCurData;

	/// <summary>
	/// isFixed from the last ladder response; ExitMatch uses it to choose which enter request to
	/// resend.
	/// </summary>
	private byte isFixed;

	private MFUILadderExplainPanel mExplainPanel;

	private ActivitySystem mSystem;

	private PVPSystem mPVPSystem;

	public MFUILadderPanel()
	{
		this.LoadFile();
	}

	private void LoadFile()
	{
		this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodong/UI_tianti.gui.xml");
		this.mRoot.TouchPassHere = true;
		// The root sits at the panel's centre, and Init shifts the inner canvas back by half its
		// size, so the layout's centre lands on the root origin.
		this.mRoot.X = this.Bounds.width * 0.5f;
		this.mRoot.Y = this.Bounds.height * 0.5f;
		base.AddChild(this.mRoot);
		this.Init();
	}

	public override bool IsFullScreen()
	{
		return false;
	}

	public override void Show()
	{
		this.isShow = true;
		base.Enable = true;
		// The panel starts at 0.1 scale and grows to full size over 0.4 seconds with a Back
		// transition.
		this.mRoot.ScaleX = (this.mRoot.ScaleY = 0.1f);
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 1f;
		scaleAction.ScaleY = 1f;
		scaleAction.Duration = 0.4f;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Back;
		this.mRoot.AddAction(scaleAction);
	}

	public override void Hide()
	{
		this.isShow = false;
		// This resets the panel's own scale, but the shrink below runs on mRoot.
		base.ScaleX = (base.ScaleY = 1f);
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 0.1f;
		scaleAction.ScaleY = 0.1f;
		scaleAction.Duration = 0.3f;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Quintic;
		// CloseSelf runs only from this finish callback, so the panel stays on screen until the
		// 0.3-second shrink ends.
		scaleAction.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.HideCallBack);
		this.mRoot.AddAction(scaleAction);
	}

	protected override void HideCallBack(IActionCompment sender)
	{
		this.CloseSelf();
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_LadderPanel;
	}

	public override void Dispose()
	{
		this.mRoot = null;
		this.mRankingCvs = null;
		this.mItemCvs = null;
		this.mItemFrameCvs = null;
		this.mMatchBtn = null;
		this.mIsMatchBtn = null;
		this.mLookCurBtn = null;
		this.mLookRankBtn = null;
		this.mExplainBtn = null;
		this.mRankingLb = null;
		this.mIntegralLb = null;
		this.mEventLb = null;
		this.mWinsLb = null;
		this.mHighestLb = null;
		this.mCurRankLb = null;
		this.mRewardLb = null;
		this.mNotRankLb = null;
		this.mNotRankLb1 = null;
		this.mNotRankLb2 = null;
		this.mFixedCvs = null;
		this.mFixedLb = null;
		this.mChallengeBtn = null;
		// These delegates sit on a shared system object, so they are cleared here; otherwise later
		// responses would still call this disposed panel.
		this.mSystem.OnLadderInfo = null;
		if (this.mExplainPanel != null)
		{
			this.mExplainPanel.RemoveFromParent(false);
			this.mExplainPanel.Dispose();
			this.mExplainPanel = null;
		}
		// Removing a new delegate with the same target and method takes off the one added in Init,
		// because C# delegates compare equal on target and method.
		this.mPVPSystem.OnExitMatch -= new PVPSystem.HandleExitMatch(this.ExitMatch);
		this.mSystem.OnEnterSuccess = null;
		base.Dispose();
	}

	public override void Init()
	{
		UECanvas uECanvas = this.mRoot.GetUI("Cvs_tianti") as UECanvas;
		uECanvas.X = -uECanvas.Width * 0.5f;
		uECanvas.Y = -uECanvas.Height * 0.5f;
		this.mRoot.GetUI("Btn_close").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickClose);
		this.mRankingCvs = (this.mRoot.GetUI("Cvs_paiming") as UECanvas);
		this.mItemCvs = (this.mRoot.GetUI("Cvs_item1") as UECanvas);
		this.mItemFrameCvs = (this.mRoot.GetUI("Cvs_num1") as UECanvas);
		this.mMatchBtn = (this.mRoot.GetUI("Btn_pipei") as UETextButton);
		this.mIsMatchBtn = (this.mRoot.GetUI("Btn_pipeizhong") as UETextButton);
		// The idle match button and the "matching" button both send the same normal enter request.
		this.mIsMatchBtn.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickMatch);
		this.mMatchBtn.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickMatch);
		this.mLookCurBtn = (this.mRoot.GetUI("Btn_dangqian") as UETextButton);
		this.mLookCurBtn.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickLookCur);
		// The panel opens on type-1 data, so only the button that switches to type 2 is visible.
		this.mLookCurBtn.Visible = false;
		this.mLookRankBtn = (this.mRoot.GetUI("Btn_qianwu") as UETextButton);
		this.mLookRankBtn.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickLookRank);
		this.mLookRankBtn.Visible = true;
		this.mExplainBtn = (this.mRoot.GetUI("Btn_shuoming") as UETextButton);
		this.mExplainBtn.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickExplain);
		this.mRankingLb = (this.mRoot.GetUI("Txt_paiming") as UELabel);
		this.mIntegralLb = (this.mRoot.GetUI("Txt_jifen") as UELabel);
		this.mEventLb = (this.mRoot.GetUI("Txt_changci") as UELabel);
		this.mWinsLb = (this.mRoot.GetUI("Txt_shenglv") as UELabel);
		this.mHighestLb = (this.mRoot.GetUI("Txt_zuigao") as UELabel);
		this.mCurRankLb = (this.mRoot.GetUI("Txt_wodemingci") as UELabel);
		this.mRewardLb = (this.mRoot.GetUI("Txt_shuoming1") as UELabel);
		this.mNotRankLb = (this.mRoot.GetUI("Txt_weishangbang") as UELabel);
		this.mNotRankLb1 = (this.mRoot.GetUI("Txt_weishangbang1") as UELabel);
		this.mNotRankLb2 = (this.mRoot.GetUI("Txt_weishangbang2") as UELabel);
		this.mFixedCvs = (this.mRoot.GetUI("Cvs_dingwei") as UECanvas);
		this.mChallengeBtn = (this.mRoot.GetUI("Btn_tiaozhan") as UETextButton);
		this.mChallengeBtn.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickChallenge);
		this.mFixedLb = (this.mRoot.GetUI("Txt_dingwei") as UELabel);
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		OpenFunCsvCell cellByOpenFunTarget = regionUISystem.GetCellByOpenFunTarget(40121007);
		this.mOpenFunId = cellByOpenFunTarget.openFunId;
		this.isCurData = true;
		this.mSystem = GameSystem.GetGameSystem<ActivitySystem>();
		this.mSystem.OnLadderInfo = new ActivitySystem.HandlerLadderInfo(this.SetLadderInfo);
		this.mSystem.OnEnterSuccess = new ActivitySystem.HandlerEnterSuccess(this.EnterSuccess);
		this.mPVPSystem = GameSystem.GetGameSystem<PVPSystem>();
		// If a match is already running when the panel opens, the in-progress button replaces the
		// idle one.
		if (this.mPVPSystem.GetPVPMatchState(41006001))
		{
			this.mMatchBtn.Visible = false;
			this.mIsMatchBtn.Visible = true;
		}
		this.mPVPSystem.OnExitMatch += new PVPSystem.HandleExitMatch(this.ExitMatch);
		// This request is sent after both callbacks are assigned, so its response has a handler.
		this.mSystem.LadderInfoRequest(this.mOpenFunId, 1);
		this.Show();
	}

	private void EnterSuccess()
	{
		BookPowerSystem bookPowerSystem = GameSystem.GetGameSystem<BookPowerSystem>();
		// After a successful entry this clears BookPowerSystem's target and marks the activity
		// closed, then plays the hide animation.
		bookPowerSystem.TargetData = 0u;
		this.mSystem.activityOpen = false;
		this.Hide();
	}

	private void ExitMatch(Talnenia.Net.Message msg)
	{
		// When the player confirms the prompt, the enter request is resent with argument 1, and
		// the buttons send 0. The fixed or normal variant follows the isFixed value from the last
		// response.
		HerosPrompt.Prompt(msg, delegate(MFUIAlertViewNew clickOk)
		{
			if (this.isFixed == 1)
			{
				this.mSystem.LadderFixdEnterRequest(1);
			}
			else
			{
				this.mSystem.LadderEnterRequest(1);
			}
		}, null, false);
	}

	private void OnClickClose(DisplayNode sender)
	{
		this.Hide();
		// The activity view is reopened right away; this panel then closes when its shrink
		// animation ends.
		this.mSystem.OpenActivity();
	}

	private void OnClickChallenge(DisplayNode sender)
	{
		this.mSystem.LadderFixdEnterRequest(0);
	}

	private void SetLadderInfo(Talnenia.Net.LadderInfoResponse res)
	{
		this.isFixed = res.isFixed;
		// In fixed mode the normal match button is disabled and its image and text are hidden, so
		// only the challenge button can start play.
		if (res.isFixed == 1)
		{
			this.mFixedCvs.Visible = true;
			this.mMatchBtn.Disable = true;
			this.mMatchBtn.Enable = false;
			this.mFixedLb.Visible = true;
			this.SetFixedInfo(res.fixedInfo);
			this.mRoot.GetUI("Img_pipei").Visible = false;
			this.mRoot.GetUI("Txt_pipei").Visible = false;
		}
		else
		{
			this.mFixedCvs.Visible = false;
			this.mFixedLb.Visible = false;
		}
		// When isOpen is 0, all three entry buttons are disabled.
		if ((int)res.isOpen == 0)
		{
			this.mMatchBtn.Disable = true;
			this.mMatchBtn.Enable = false;
			this.mIsMatchBtn.Disable = true;
			this.mIsMatchBtn.Enable = false;
			this.mChallengeBtn.Disable = true;
			this.mChallengeBtn.Enable = false;
		}
		// A curRank of 0 means the player has no rank: the rank labels are swapped for the
		// not-ranked labels.
		if (res.curRank == 0)
		{
			this.mRankingLb.Visible = false;
			this.mCurRankLb.Visible = false;
			this.mNotRankLb.Visible = true;
			this.mNotRankLb1.Visible = true;
			// The prompt appears only for type-1 data that has at least one listed entry.
			if (this.isCurData && res.infoList.Count > 0)
			{
				HerosPrompt.Prompt(new Talnenia.Net.Message(60300107, null), null, null, false);
			}
		}
		else
		{
			this.mRankingLb.Visible = true;
			this.mCurRankLb.Visible = true;
			this.mNotRankLb.Visible = false;
			this.mNotRankLb1.Visible = false;
		}
		if (res.highestRank == 0)
		{
			this.mHighestLb.Visible = false;
			this.mNotRankLb2.Visible = true;
		}
		else
		{
			this.mHighestLb.Visible = true;
			this.mNotRankLb2.Visible = false;
		}
		// Only ranks 1 to 3 disable the type-2 button; for example, curRank 2 disables it, while
		// curRank 0 or 4 leaves it unchanged.
		if (res.curRank <= 3 && res.curRank > 0)
		{
			this.mLookRankBtn.Enable = false;
			this.mLookRankBtn.Disable = true;
		}
		this.mRankingLb.Text = res.curRank.ToString();
		this.mIntegralLb.Text = res.curScore.ToString();
		this.mEventLb.Text = res.totalNum.ToString();
		// winNum is shown as a percentage, so 55 becomes "55%".
		this.mWinsLb.Text = res.winNum + "%";
		this.mHighestLb.Text = res.highestRank.ToString();
		this.mCurRankLb.Text = res.curRank.ToString();
		this.SetRankingList(res.infoList);
		this.SetLadderAchieve(res.highestScore);
		UECanvas uECanvas = this.mRoot.GetUI("Cvs_moren") as UECanvas;
		uECanvas.Visible = false;
		// The placeholder canvas is shown only when the response lists nobody.
		if (res.infoList.Count == 0)
		{
			uECanvas.Visible = true;
		}
	}

	private void SetFixedInfo(List<byte> infoList)
	{
		// Entry i sets image box Img_round(i+1): a byte of 0 shows one image and any other value
		// shows the other. For example, [0, 1] gives round 1 the selected logo and round 2 the
		// other image; a missing box is skipped.
		for (int i = 0; i < infoList.Count; i++)
		{
			Image image = null;
			UEImageBox uEImageBox = this.mFixedCvs.GetUI("Img_round" + (i + 1)) as UEImageBox;
			if (infoList[i] == 0)
			{
				image = MFUICommon.CreateImage("img_selected_logo", "/static/", ".png");
			}
			else
			{
				image = MFUICommon.CreateImage("img_hongcha", "/static/", ".png");
			}
			if (uEImageBox != null && image != null)
			{
				uEImageBox.SetImage(image, null);
			}
		}
	}

	private void SetRankingList(List<Talnenia.Net.LadderRankInfo> infoList)
	{
		UECanvas uECanvas = this.mRoot.GetUI("Cvs_paihang") as UECanvas;
		// There are always five row canvases. With three entries, rows 1 to 3 are filled and rows
		// 4 and 5 are hidden; entries after the fifth are ignored.
		for (int i = 0; i < 5; i++)
		{
			UECanvas rowCvs = uECanvas.GetUI("Cvs_paiming" + (i + 1)) as UECanvas;
			// Rows are reused across requests, so each row is made visible again before it is
			// filled or hidden.
			rowCvs.Visible = true;
			if (i < infoList.Count)
			{
				this.SetRankingInfo(rowCvs, infoList[i]);
			}
			else
			{
				rowCvs.Visible = false;
			}
		}
	}

	private void SetRankingInfo(UECanvas cvs, Talnenia.Net.LadderRankInfo info)
	{
		UEImageBox uEImageBox = cvs.GetUI("Img_bg") as UEImageBox;
		UEImageBox medalImage = cvs.GetUI("Img_mingci") as UEImageBox;
		UELabel uELabel = cvs.GetUI("Txt_mingcinum") as UELabel;
		uELabel.Visible = false;
		// Ranks above 3 get a plain background and a numeric label. Ranks 1 to 3 get a background
		// named by rank (rank 2 loads img_selectedline_2) and a medal icon.
		if (info.rank > 3)
		{
			Image image = MFUICommon.CreateImage("img_selectedline_putong", "/dynamic/paihangbang/", ".png");
			uEImageBox.SetImage(image, null);
			medalImage.Visible = false;
			uELabel.Visible = true;
			uELabel.Text = info.rank.ToString();
		}
		else
		{
			Image rankBg = MFUICommon.CreateImage("img_selectedline_" + info.rank, "/dynamic/paihangbang/", ".png");
			uEImageBox.SetImage(rankBg, null);
			medalImage.Visible = true;
			string text = "icon_first01";
			// Any rank of 3 or below other than 1, 2 or 3 keeps the default first-place icon set
			// above.
			switch (info.rank)
			{
			case 1:
				text = "icon_first01";
				break;
			case 2:
				text = "icon_secon02";
				break;
			case 3:
				text = "icon_third03";
				break;
			}
			Image medalIcon = MFUICommon.CreateImage(text, "/dynamic/paihangbang/", ".png");
			medalImage.SetImage(medalIcon, null);
		}
		UEImageBox myMarker = cvs.GetUI("Img_wode") as UEImageBox;
		UEImageBox meMarker = cvs.GetUI("Img_wo") as UEImageBox;
		// Both markers are reset because rows are reused, and they are shown only on the row whose
		// roleId matches the current character.
		myMarker.Visible = false;
		meMarker.Visible = false;
		if (info.roleId == RoleDataManager.getInstance().characterInfo.roleID)
		{
			myMarker.Visible = true;
			meMarker.Visible = true;
		}
		UELabel nameLb = cvs.GetUI("Txt_name") as UELabel;
		nameLb.Text = info.roleName;
		UELabel scoreLb = cvs.GetUI("Txt_jifen") as UELabel;
		scoreLb.Text = info.ladderScore.ToString();
		this.SetLadderDaily(cvs, info.rank);
	}

	private void SetLadderDaily(UECanvas cvs, int curRank)
	{
		// Each reward dictionary entry fills a slot in enumeration order: the key names the mini
		// icon and the value becomes the count text. For example, a value of "5" shows "x5". The
		// child names carry the slot number, so the first entry uses Img_icon1 and Txt_num1.
		UECanvas reward1Cvs = cvs.GetUI("Cvs_reward1") as UECanvas;
		// Both slots start hidden, and only those that receive an entry are shown.
		reward1Cvs.Visible = false;
		UECanvas reward2Cvs = cvs.GetUI("Cvs_reward2") as UECanvas;
		reward2Cvs.Visible = false;
		int num = 0;
		Dictionary<string, string> dailyReward = ActivityLevelData.GetInstance().getDailyReward(curRank);
		using (Dictionary<string, string>.Enumerator enumerator = dailyReward.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, string> current = enumerator.Current;
				num++;
				UECanvas slotCvs = null;
				if (num == 1)
				{
					reward1Cvs.Visible = true;
					slotCvs = reward1Cvs;
				}
				else if (num == 2)
				{
					reward2Cvs.Visible = true;
					slotCvs = reward2Cvs;
				}
				UEImageBox uEImageBox = slotCvs.GetUI("Img_icon" + num) as UEImageBox;
				Image image = MFUICommon.CreateImage(current.Key, "/Icon/itemMiniIcon/", ".png");
				if (image != null)
				{
					uEImageBox.SetImage(image, null);
				}
				UELabel uELabel = slotCvs.GetUI("Txt_num" + num) as UELabel;
				uELabel.Text = "x" + current.Value;
			}
		}
	}

	private void SetLadderAchieve(int score)
	{
		ActivityLevelData.HighestRewardInfo highestReward = ActivityLevelData.GetInstance().getHighestReward(score);
		UEImageBox uEImageBox = this.mRoot.GetUI("Img_dacheng") as UEImageBox;
		uEImageBox.Visible = false;
		// The achieved marker is shown only when the reward status is 1.
		if (highestReward.stauts == 1)
		{
			uEImageBox.Visible = true;
		}
		this.mRewardLb.Text = string.Format(ItemManager.getInstance.gameDictMap.getValue("ladderReward", "gameDictMap1").getValue(1, "gameDictMap2"), highestReward.rank);
		int num = 80;
		// The items sit 80 units apart and the strip is centred: x = width/2 − count·40. With
		// width 400 and three items, x is 80 and the items land at 85, 165 and 245.
		int x = (int)(this.mItemFrameCvs.Bounds.width * 0.5f - highestReward.list.Count * 0.5 * num);
		// The old items are removed first, so repeated responses do not stack copies.
		this.mItemFrameCvs.RemoveAllChildren(true);
		this.mItemFrameCvs.Visible = true;
		for (int i = 0; i < highestReward.list.Count; i++)
		{
			// Each slot is a clone of the hidden template canvas with its children removed,
			// holding one MFItem that shows its count and opens an info box when clicked.
			UECanvas uECanvas = this.mItemCvs.Clone() as UECanvas;
			uECanvas.Visible = true;
			uECanvas.X = (float)(x + num * i + 5);
			MFItem mFItem = new MFItem(highestReward.list[i]);
			mFItem.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickItem);
			mFItem.SetIsShowNum(true);
			uECanvas.RemoveAllChildren(true);
			uECanvas.AddChild(mFItem);
			this.mItemFrameCvs.AddChild(uECanvas);
		}
	}

	private void OnClickItem(DisplayNode sender)
	{
		MFItem mFItem = sender as MFItem;
		MFItemOP.ShowItemInfoBox(mFItem.GetItemInfo(), null, null, false);
	}

	private void OnClickMatch(DisplayNode sender)
	{
		this.mSystem.LadderEnterRequest(0);
	}

	private void OnClickLookCur(DisplayNode sender)
	{
		// These two handlers switch between request types 1 and 2 and swap which toggle button is
		// visible.
		this.mSystem.LadderInfoRequest(this.mOpenFunId, 1);
		this.mLookCurBtn.Visible = false;
		this.mLookRankBtn.Visible = true;
		this.isCurData = true;
	}

	private void OnClickLookRank(DisplayNode sender)
	{
		this.mSystem.LadderInfoRequest(this.mOpenFunId, 2);
		this.mLookCurBtn.Visible = true;
		this.mLookRankBtn.Visible = false;
		this.isCurData = false;
	}

	private void OnClickExplain(DisplayNode sender)
	{
		// The explain panel is created once and reused on later clicks; Dispose removes and
		// disposes it.
		if (this.mExplainPanel == null)
		{
			this.mExplainPanel = new MFUILadderExplainPanel();
		}
		base.AddChild(this.mExplainPanel);
		this.mExplainPanel.Show();
	}
}
