/*
 * Two popup panels for the team replica flow. MFUIReplicaListPanel registers callbacks on
 * TeamReplicaSystem, ActivitySystem, PVPSystem and PhysicalSystem, then requests the replica list.
 * The reply arrives in InitReplicaInfo, which fills each level's canvas and selects one entry;
 * that selection runs through OnClickReplica, SetLookInfo, SetReplicaDifficulty and
 * OnClickDifficulty to show rewards, stamina cost and suggested combat power. The selection state
 * (difficulty, current canvas, level ids, reward and combat tables) is shared by the buy, reset
 * and challenge handlers. MFUIReplicaMatchPanel shows a matched replica name and counts down once
 * per real-time second, closing at zero unless the enter button closes it first.
 */
#define UNITY_ANDROID
#define UNITY_3_5
#define UNITY_STANDALONE
#define UNITY_2_5
#define UNITY_PRO_LICENSE
#define UNITY_STANDALONE_WIN
#define UNITY_EDITOR
#define UNITY_EDITOR_WIN
#define ENABLE_SOUND
#define ENABLE_MOVIE
#define ENABLE_MICROPHONE
#define ENABLE_NETWORK
#define ENABLE_CLOTH
#define ENABLE_WWW
#define ENABLE_WEBCAM
#define DYNAMIC_MENU
#define DYNAMIC_MENU
#define APIUpdating
#define RVO_SINGLE_THREADED
using System;
using System.Collections.Generic;

using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;

using Message = Talnenia.Net.Message;
using Node = CommonUI.Node.DisplayNode; 

/// <summary>
/// Builds its layout once in the constructor; Dispose removes the handlers Init attached so the
/// shared game systems stop calling back into this panel.
/// </summary>
public class MFUIReplicaListPanel:MaskScreenUI
{
    UERoot mRoot;
    UETextButton mBuyBtn;
    UETextButton mDekaronBtn;
    UETextButton mIsMatchBtn;

    UELabel mCombatLb;
    UETextButton mResetBtn;


    /// <summary>
    /// Difficulty toggles that can be selected for the replica on display; rebuilt by
    /// SetReplicaDifficulty and used by OnClickDifficulty to clear the previous selection.
    /// </summary>
    List<UEToggleButton> mBtnList = new List<UEToggleButton>();
    /// <summary>
    /// Canvas of each replica entry, filled by InitReplicaInfo; OnClickReplica walks it to unselect
    /// every entry and hide its difficulty canvas.
    /// </summary>
    List<UECanvas> mCvsList = new List<UECanvas>();
    UECanvas mCurCvs;
	/// <summary>
	/// Total attempts of the replica last shown, set in SetLookInfo and used by SetReplicaResetNum
	/// to refill the counter after a reset.
	/// </summary>
	int mMaxNum;
	/// <summary>
	/// Selected difficulty from 1 to 3, taken from the toggle's UserTag and sent as a byte with
	/// challenge requests.
	/// </summary>
	int mDifficulty = 0;
	int mTotalNum = 0;
    /// <summary>
    /// Purchase price of extra attempts; when it is 0, OnClickBuy sends the request without a
    /// confirmation prompt.
    /// </summary>
    int mPrice = 0;
    byte mCurBuyNum = 0;
    byte mMaxBuyNum;
    byte mMaxResetNum;
    /// <summary>
    /// Stamina cost of the selected difficulty, kept so PhysicaBuySuccess can redraw the cost
    /// colour after stamina changes.
    /// </summary>
    int mNeedPhysical;
    int mOpenFunId;
    /// <summary>
    /// Level id of the last challenge request, reused by ExitMatch to resend it.
    /// </summary>
    int mLevelId;
    /// <summary>
    /// Level id of the last reset click, read when the reset reply arrives.
    /// </summary>
    int mResetId;
    /// <summary>
    /// Reward lists keyed by difficulty minus one, so difficulty 1 reads key 0.
    /// </summary>
    Dictionary<byte, List<ItemBase>> mItemDic = new Dictionary<byte, List<ItemBase>>();
    Dictionary<byte, int> mCombatDic = new Dictionary<byte, int>();
    
    TeamReplicaSystem mSystem;
    ActivitySystem mActSystem;
    PVPSystem mPVPSystem;
    PhysicalSystem mPhysicaSystem;


	/// <summary>
	/// Kept in the same order as each toggle's UserTag, so OnClickReplica can index it by tag.
	/// </summary>
	List<Replica.ReplicaListInfo> mReplicaList = new List<Replica.ReplicaListInfo>();

    public MFUIReplicaListPanel()
    {
        LoadFile();
        
    }
    /// <summary>
    /// The root is placed at half of Bounds, and Init shifts the main canvas by minus half its
    /// size, so the canvas is centred on the panel.
    /// </summary>
    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodong/UI_zudui.gui.xml") as UERoot;
        mRoot.TouchPassHere = true;
        mRoot.X = Bounds.width * .5f;
        mRoot.Y = Bounds.height * .5f;
        AddChild(mRoot);
        Init();
        

    }

    public override bool IsFullScreen()
    {
        return false;
    }
    /// <summary>
    /// Starts the root at 0.1 scale and grows it to full size over 0.4 s with ease-out.
    /// </summary>
    public override void Show()
    {
        isShow = true;
        base.Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = .1f;

        ScaleAction actIn = new ScaleAction();
        actIn.ScaleX = 1;
        actIn.ScaleY = 1;
        actIn.Duration = .4f;
        actIn.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT;

        mRoot.AddAction(actIn);
    }
    /// <summary>
    /// Shrinks toward 0.1 over 0.3 s; the panel closes only in HideCallBack, once the action
    /// finishes.
    /// </summary>
    public override void Hide()
    {
        isShow = false;
        ScaleX = ScaleY = 1;

        ScaleAction actOut = new ScaleAction();
        actOut.ScaleX = .1f;
        actOut.ScaleY = .1f;
        actOut.Duration = .3f;
        actOut.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN;
        actOut.ActionFinishCallBack = HideCallBack;

        mRoot.AddAction(actOut);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }
    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ReplicaListPanel;
    }

    /// <summary>
    /// The TeamReplicaSystem and PhysicalSystem callbacks are single delegates assigned in Init, so
    /// they are set to null; the ActivitySystem and PVPSystem events are unsubscribed with -=.
    /// </summary>
    public override void Dispose()
    {
        mRoot = null;
        mCombatLb = null;
        mBuyBtn = null;
        mDekaronBtn = null;
        mIsMatchBtn = null;
        mResetBtn = null;
        mBtnList.Clear();
        mCvsList.Clear();
        mItemDic.Clear();
        mCombatDic.Clear();

        mReplicaList.Clear();
        mCurCvs = null;
        mActSystem.OnBuyLevelNum -= OnBuyNum;
        mPVPSystem.OnExitMatch -= ExitMatch;
        mPhysicaSystem.OnBuySuccess = null;
        if (mSystem != null)
        {
            mSystem.OnResetReplicaNum = null;
            mSystem.OnReplicaList = null;
            mSystem.OnEnterSuccess = null;
        }
        base.Dispose();


    }

    

    /// <summary>
    /// The callbacks on mSystem are assigned before TeamReplicaListRequest, so the list reply can
    /// reach InitReplicaInfo.
    /// </summary>
    public override void Init()
    {
        UECanvas cvsReplicaList = mRoot.GetUI("Cvs_zudui") as UECanvas;
        cvsReplicaList.X = -cvsReplicaList.Width * .5f;
        cvsReplicaList.Y = -cvsReplicaList.Height * .5f;

        mBuyBtn = mRoot.GetUI("Btn_buynum") as UETextButton;
        mBuyBtn.OnTouchClick = OnClickBuy;
        
        mDekaronBtn = mRoot.GetUI("Btn_tiaozhan") as UETextButton;
        mDekaronBtn.OnTouchClick = OnClickDekaron;
        mIsMatchBtn = mRoot.GetUI("Btn_pipeizhong") as UETextButton;
        // The matching button shares the challenge handler; both buttons carry the level id in
        // UserTag, which SetLookInfo sets.
        mIsMatchBtn.OnTouchClick = OnClickDekaron;
        mResetBtn = mRoot.GetUI("Btn_goumai") as UETextButton;
        mResetBtn.OnTouchClick = OnClickReset;

        mRoot.GetUI("Btn_close").OnTouchClick = OnClickClose;

        mCombatLb = mRoot.GetUI("Txt_propose") as UELabel;

        RegionUISystem sys = GameSystem.GetGameSystem<RegionUISystem>();
        // Open-function row for team replicas; its openFunId keys the list request and is kept in
        // mOpenFunId.
        OpenFunCsvCell cell = sys.GetCellByOpenFunTarget((int)OpenFunCsv.OpenFunTarget.ReplicaTeam);

        mSystem = GameSystem.GetGameSystem<TeamReplicaSystem>();
        mSystem.OnReplicaList = InitReplicaInfo;
        mSystem.OnResetReplicaNum = SetReplicaResetNum;
        mSystem.OnEnterSuccess = EnterSuccess;

        mActSystem = GameSystem.GetGameSystem<ActivitySystem>();
        mActSystem.OnBuyLevelNum += OnBuyNum;


        mPVPSystem = GameSystem.GetGameSystem<PVPSystem>();
        mPVPSystem.OnExitMatch += ExitMatch;

        mSystem.TeamReplicaListRequest(cell.openFunId);
        mOpenFunId = cell.openFunId;

        mPhysicaSystem = GameSystem.GetGameSystem<PhysicalSystem>();
        mPhysicaSystem.OnBuySuccess = PhysicaBuySuccess;

        this.Show();


    }

    /// <summary>
    /// Shows exactly one of the two buttons: the matching button while PVPSystem reports a match
    /// for the level, otherwise the challenge button.
    /// </summary>
    void ShowDekaron(int levelId)
    {
        if (mPVPSystem.GetPVPMatchState(levelId))
        {
            mDekaronBtn.Visible = false;
            mIsMatchBtn.Visible = true;
        }
        else
        {
            mDekaronBtn.Visible = true;
            mIsMatchBtn.Visible = false;
        }
    }

    /// <summary>
    /// Shows the exit-match message; on OK it resends the challenge for mLevelId at the current
    /// difficulty, tagged with the ExitMatch source.
    /// </summary>
    void ExitMatch(Message msg)
    {
        HerosPrompt.Prompt(msg,
            clickOk =>
            {
                mSystem.ChallengeRequest(mLevelId,(byte)mDifficulty, (byte)TeamChallengSrc.ExitMatch);
            },
            null);

    }
    /// <summary>
    /// After entering, clears the BookPowerSystem target and the activity-open flag, then hides the
    /// panel.
    /// </summary>
    void EnterSuccess()
    {
        BookPowerSystem sys = GameSystem.GetGameSystem<BookPowerSystem>();
        sys.TargetData = 0;
        ActivitySystem actsys = GameSystem.GetGameSystem<ActivitySystem>();
        actsys.activityOpen = false;
        this.Hide();
    }

    void PhysicaBuySuccess()
    {
        SetPhysicalText(mNeedPhysical);
    }

    /// <summary>
    /// Only the NotAvailable value disables the four buttons; any other value leaves their state
    /// unchanged.
    /// </summary>
    void IsOpen(byte open)
    {
        if (open == (byte)OpenFunCsv.OpenFunTeamCopyAvailable.NotAvailable)
        {
            mBuyBtn.Disable = true;
            mBuyBtn.Enable = false;
            mDekaronBtn.Disable = true;
            mDekaronBtn.Enable = false;
            mResetBtn.Disable = true;
            mResetBtn.Enable = false;
            mIsMatchBtn.Disable = true;
            mIsMatchBtn.Enable = false;
        }

    }

    /// <summary>
    /// Each entry's canvas is found by the name "Cvs_" plus its levelId, so the layout needs one
    /// canvas per level. One entry is auto-selected: the first when list is empty, otherwise the
    /// entry whose index equals list.Count - 1 (for three server entries, index 2). The buy and
    /// reset limits are stored after the loop.
    /// </summary>
    void InitReplicaInfo(byte isOpen, short curNum,short maxNum, List<ReplicaNetInfo> list, int price, byte buyNum, byte maxBuyNum, byte maxResetNum)
    {
        mReplicaList.Clear();
        IsOpen(isOpen);
        Replica replica = ActivityLevelData.GetInstance().GetReplicaInfo(list);
        mTotalNum = maxNum;
		SetReplicaTotalNum(curNum);
		for (int i = 0; i < replica.replicaList.Count; i++)
		{
			UECanvas cvs = mRoot.GetUI("Cvs_" + replica.replicaList[i].levelId) as UECanvas;
			UEToggleButton btn = cvs.GetUI("fuben_xuanding") as UEToggleButton;
			mReplicaList.Add(replica.replicaList[i]);
			mCvsList.Add(cvs);
			SetActiveInfo(cvs, replica.replicaList[i].isActive, replica.replicaList[i].needLv);
			SetReplicaNum(cvs, replica.replicaList[i].curNum, replica.replicaList[i].totalNum);
			btn.UserData = replica.replicaList[i];
			btn.UserTag = i;
			btn.OnTouchBegin = OnClickReplica;
            if (list.Count == 0 && i == 0)
			{
				OnClickReplica(btn);
			}
            else if (i == (list.Count - 1))
            {
				OnClickReplica(btn);
            }

		}
        mPrice = price;
        mMaxBuyNum = maxBuyNum;
        mCurBuyNum = buyNum;
        mMaxResetNum = maxResetNum;
    }

    /// <summary>
    /// Reset reply: refills the counter of mCurCvs to mMaxNum/mMaxNum and updates the cached curNum
    /// of mResetId, so reselecting that entry shows the refilled count.
    /// </summary>
    void SetReplicaResetNum()
    {
        SetReplicaNum(mCurCvs, mMaxNum, mMaxNum);
        ShowDekaron(mResetId);
        mResetBtn.Visible = false;
        for (int i = 0; i < mReplicaList.Count; i++)
        {
            if(mReplicaList[i].levelId == mResetId)
            {
                mReplicaList[i].curNum = mMaxNum;
            }
        }
    }
    /// <summary>
    /// A successful purchase sets the shared counter to 1, which also hides the buy button.
    /// </summary>
    void OnBuyNum()
    {
        SetReplicaTotalNum(1);
    }
	/// <summary>
	/// The buy button is shown only when cur is 0: for example, "0/5" shows it and "1/5" hides it.
	/// </summary>
	void SetReplicaTotalNum(int cur)
	{
		UELabel lb_total = mRoot.GetUI("Txt_totalnum") as UELabel;
		lb_total.Text = cur + "/" + mTotalNum;
        if (cur == 0)
        {
            mBuyBtn.Visible = true;
        }
        else
        {
            mBuyBtn.Visible = false;
        }
	}

	/// <summary>
	/// An inactive entry has its canvas disabled and shows the locked image; the active branch does
	/// not change Disable.
	/// </summary>
	void SetActiveInfo(UECanvas cvs, byte isActive, int lv)
	{
		UELabel lb_openlv = cvs.GetUI("Txt_openlv") as UELabel;
		lb_openlv.Text = string.Format(ItemManager.getInstance.gameDictMap.getValue("openLevel", "gameDictMap1").getValue(2, "gameDictMap2"), lv);
		UECanvas cvs_active = cvs.GetUI("Cvs_kaiqi") as UECanvas;
		UEImageBox img_unActive = cvs.GetUI("Img_weikaiqi") as UEImageBox;
		if (isActive == 0)
		{
			cvs.Disable = true;
			img_unActive.Visible = true;
			cvs_active.Visible = false;
		}
		else
		{
			img_unActive.Visible = false;
			cvs_active.Visible = true;
		}
	}
	/// <summary>
	/// The count is shown in red when no attempts are left, otherwise in white.
	/// </summary>
	void SetReplicaNum(UECanvas cvs,int cur, int total)
	{
		UELabel lb_num = cvs.GetUI("Txt_num") as UELabel;
		lb_num.Text = cur + "/" + total;
		if (cur == 0)
		{
			lb_num.SetTextColor(TextConstant.COLOR_RED);
		}
		else
		{
			lb_num.SetTextColor(TextConstant.COLOR_WHITE);
		}
        
	}
	/// <summary>
	/// Clears the selection of every entry and hides its difficulty canvas, then selects the
	/// sender. The sender's UserTag indexes mReplicaList, and its parent canvas receives the
	/// details.
	/// </summary>
	void OnClickReplica(Node sender)
	{
		
		for (int i = 0; i < mCvsList.Count; i++)
		{
			UEToggleButton btn = mCvsList[i].GetUI("fuben_xuanding") as UEToggleButton;
			btn.IsSelect = false;
			UECanvas cvs = mCvsList[i].GetUI("Cvs_nandu") as UECanvas;
			cvs.Visible = false;
		}
		UEToggleButton tbtn = sender as UEToggleButton;
		tbtn.IsSelect = true;
        Replica.ReplicaListInfo info = mReplicaList[tbtn.UserTag];
		UECanvas cvsInfo = tbtn.Parent as UECanvas;
		SetLookInfo(cvsInfo, info);
	}
	/// <summary>
	/// For an inactive replica, only the unlock-level text is shown. For an active one, the info is
	/// stored on the reset button for OnClickReset and the level id on both challenge buttons. With
	/// zero attempts left, the reset button replaces both challenge buttons. mCurCvs and mMaxNum
	/// are updated in both branches.
	/// </summary>
	void SetLookInfo(UECanvas cvs,Replica.ReplicaListInfo info)
	{
		UELabel lb_noactive = mRoot.GetUI("Txt_weikaiqi") as UELabel;
		UECanvas cvs_active = mRoot.GetUI("Cvs_kaiqi") as UECanvas;
		if (info.isActive == 0)
		{
			lb_noactive.Visible = true;
            lb_noactive.Text = string.Format(ItemManager.getInstance.gameDictMap.getValue("openLevel", "gameDictMap1").getValue(1, "gameDictMap2"), info.needLv);
			cvs_active.Visible = false;
		}
		else
		{
			lb_noactive.Visible = false;
			cvs_active.Visible = true;
            mResetBtn.UserData = info;
            mDekaronBtn.UserTag = info.levelId;
            mIsMatchBtn.UserTag = info.levelId;
            if(info.curNum == 0)
            {
                mResetBtn.Visible = true;
                mDekaronBtn.Visible = false;
                mIsMatchBtn.Visible = false;
            }
            else
            {
                mResetBtn.Visible = false;
                ShowDekaron(info.levelId);
            }
            
			UELabel lb_num = mRoot.GetUI("Txt_suoxurenshu") as UELabel;
			lb_num.Text = info.roleNum.ToString();
			SetReplicaDifficulty(cvs, info.rewardItemDic, info.combatDic, info.maxDifficulty, info.physical);
		}
        mCurCvs = cvs;
		mMaxNum = info.totalNum;
	}
    /// <summary>
    /// Handles three toggles, Tbtn_nandu1 to 3, and physical is read at i - 1, so it needs at least
    /// three values. Toggles below maxDifficulty stay selectable, the one equal to it is selected
    /// and clicked, and those above it are disabled and left out of mBtnList. For example, with
    /// maxDifficulty 2, difficulty 1 is selectable, 2 is selected and 3 is disabled.
    /// </summary>
    void SetReplicaDifficulty(UECanvas cvs, Dictionary<byte,List<ItemBase>> itemDic,Dictionary<byte,int> combatDic, int maxDifficulty,int[] physical)
    {
        mItemDic = itemDic;
        mCombatDic = combatDic;
        UECanvas cvsDifficulty = cvs.GetUI("Cvs_nandu") as UECanvas;
        cvsDifficulty.Visible = true;
        mBtnList.Clear();
        for (int i = 1; i <= 3; i++)
        {
            UEToggleButton btn = cvsDifficulty.GetUI("Tbtn_nandu" + i) as UEToggleButton;
            btn.UserTag = i;
            btn.UserData = physical[i -1];
            btn.OnTouchBegin = OnClickDifficulty;
            if (i < maxDifficulty)
            {
                btn.IsSelect = false;
                mBtnList.Add(btn);
            }
            else if (i == maxDifficulty)
            {
                btn.IsSelect = true;
                mBtnList.Add(btn);
                OnClickDifficulty(btn);
            }
            else if (i > maxDifficulty)
            {
                btn.Disable = true;
                btn.Enable = false;
                
            }

        }

       
    }
    /// <summary>
    /// The key is UserTag - 1; mItemDic and mCombatDic must hold it, or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    void OnClickDifficulty(Node sender)
    {

        for (int i = 0; i < mBtnList.Count; i++)
		{
			mBtnList[i].IsSelect = false;
		}
		UEToggleButton btn = sender as UEToggleButton;
		btn.IsSelect = true;
		mDifficulty = btn.UserTag;
        byte key = (byte)(btn.UserTag - 1);
        List<ItemBase> list = mItemDic[key];
        // Five slots, Icon_daoju1 to 5, are each emptied first, then shown for indices below
        // list.Count; a null item leaves a visible empty slot. With three rewards, slots 1 to 3
        // are filled and 4 to 5 are hidden; rewards beyond five are not shown.
        for( int i = 1; i< 6;i++)
        {
            UECanvas icon = mRoot.GetUI("Icon_daoju" + i) as UECanvas;
            icon.Visible = false;
            icon.RemoveAllChildren(true);
            if (i - 1 < list.Count)
            {
                icon.Visible = true;
                if (list[i - 1] != null)
                {
                    MFItem item = new MFItem(list[i - 1]);
                    item.OnTouchClick = OnClickItem;
                    icon.AddChild(item);
                }
            }
            
        }
        mNeedPhysical = (int)btn.UserData;
        SetPhysicalText(mNeedPhysical);
        mCombatLb.Text = mCombatDic[key].ToString();

    }

    /// <summary>
    /// Sets the default colour first and switches to red only when the cost exceeds the character's
    /// current vit.
    /// </summary>
    void SetPhysicalText(int physical)
    {
        UELabel txt_physical = mRoot.GetUI("Txt_tili") as UELabel;
        txt_physical.SetTextColor(4075146239u);
        if (physical > RoleDataManager.getInstance().characterInfo.vit)
        {
            txt_physical.SetTextColor(TextConstant.COLOR_RED);
        }
        txt_physical.Text = physical.ToString();
    }
    void OnClickItem(Node sender)
    {
        MFItem item = sender as MFItem;

        MFItemOP.ShowItemInfoBox(item.GetItemInfo(), null, null);
    }
	/// <summary>
	/// With price 0, extra attempts are requested at once; otherwise a prompt shows the price, the
	/// level type name and the purchases as "current/max" before requesting.
	/// </summary>
	void OnClickBuy(Node sender)
	{
        if (mPrice == 0)
        {
            ActivitySystem sys = GameSystem.GetGameSystem<ActivitySystem>();
            sys.BuyLevelNumRequest((int)CommonFramework.Definition.LevelType.Replica);
        }
        else
        {
            string levelType = ItemManager.getInstance.levelTypeMap[(int)CommonFramework.Definition.LevelType.Replica].levelTypeNameLang;
            HerosPrompt.Prompt(new Message(60300048, new string[] { 20100002.ToString(), mPrice.ToString(), levelType, mCurBuyNum.ToString() + "/" + mMaxBuyNum.ToString() }),
                OnClick =>
                {
                    ActivitySystem sys = GameSystem.GetGameSystem<ActivitySystem>();
                    sys.BuyLevelNumRequest((int)CommonFramework.Definition.LevelType.Replica);
                },
                null);
        }
	}
    /// <summary>
    /// With resetNum 0, the reset is requested directly; otherwise a prompt shows the price and
    /// "resetNum/max" first. mResetId is set right away, whether or not the prompt is confirmed.
    /// </summary>
    void OnClickReset(Node sender)
    {
        UETextButton btn = sender as UETextButton;
        Replica.ReplicaListInfo info = btn.UserData as Replica.ReplicaListInfo;
        string lvName = ItemManager.getInstance.levelMap[info.levelId].levelNameLang;
        if(info.resetNum == 0)
        {
            mSystem.ResetChallengeRequest(info.levelId);
        }
        else
        {
            HerosPrompt.Prompt(new Message(60300049, new string[] { 20100002.ToString(), info.resetPrice.ToString(), info.resetNum + "/" + mMaxResetNum }),
                OnClick =>
                {
                    mSystem.ResetChallengeRequest(info.levelId);
                },
                null);
        }
        mResetId = info.levelId;
        
    }
    /// <summary>
    /// Stores the level id so ExitMatch can repeat this request.
    /// </summary>
    void OnClickDekaron(Node sender)
    {
        UETextButton btn = sender as UETextButton;
        mLevelId = btn.UserTag;
        mSystem.ChallengeRequest(btn.UserTag,(byte)mDifficulty, (byte)TeamChallengSrc.Normal);
        
    }
	/// <summary>
	/// Hides the panel and reopens the activity screen through ActivitySystem.
	/// </summary>
	void OnClickClose(Node sender)
	{
        Hide();
        ActivitySystem sys = GameSystem.GetGameSystem<ActivitySystem>();
        sys.OpenActivity();


    }
    
}
#region ReplicaMatch
/// <summary>
/// Match-found popup that blocks touches beneath it and counts down before closing.
/// </summary>
public class MFUIReplicaMatchPanel : MaskScreenUI
{
    UERoot mRoot;

    UELabel mTimeText;
    UELabel mName;
    UETextButton mEnter;
    bool mStartTiming;
    /// <summary>
    /// Real time of the last countdown step, compared with realtimeSinceStartup in TimeTick.
    /// </summary>
    float mlastTime;
    float mUpdateInterval = 1;
    /// <summary>
    /// Seconds remaining; the countdown starts from 6.
    /// </summary>
    int mTime = 6;

    public MFUIReplicaMatchPanel()
    {
        TouchStopHere = true;
        TouchPassHere = false;
        LoadFile();
        
    }
    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodong/UI_daojishi.gui.xml") as UERoot;
        // Bounds are copied from the root so the panel covers the layout, and the root is centred
        // on the screen.
        Bounds = new Rectangle2D(mRoot.Bounds);
        AddChild(mRoot);
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * .5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * .5f;
        Init();
    }

    public override void Init()
    {
        UECanvas cvsMatch = mRoot.GetUI("Cvs_daojishi") as UECanvas;
        cvsMatch.X = -cvsMatch.Width * .5f;
        cvsMatch.Y = -cvsMatch.Height * .5f;
        mTimeText = mRoot.GetUI("daojishi") as UELabel;
        mName = mRoot.GetUI("fubenname") as UELabel;
        mEnter = mRoot.GetUI("jinruanniu") as UETextButton;
        mEnter.OnTouchClick = OnClickEnter;
        PVPSystem sys = GameSystem.GetGameSystem<PVPSystem>();
        SetName(sys.enterName);
        Show();
    }
    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ReplicaMatchSuccessPanel;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void Dispose()
    {
        mTimeText = null;
        mName = null;
        mEnter = null;
        base.Dispose();
    }
    protected override void Update(float delatTime)
    {
        TimeTick();
    }
    /// <summary>
    /// Steps once each time more than mUpdateInterval real seconds have passed, using
    /// realtimeSinceStartup, which ignores the time scale. At 0 it stops timing and hides; the
    /// label still shows the final value, so 6 counts down through 5 to 0.
    /// </summary>
    void TimeTick()
    {
        if (mStartTiming)
        {
            float nowTime = UnityEngine.Time.realtimeSinceStartup;
            if (nowTime > mlastTime + mUpdateInterval)
            {
                mTime--;
                if (mTime <= 0)
                {
                    mStartTiming = false;
                    Hide();
                }
                SetDistanceTime(mTime);
                mlastTime = nowTime;
            }
        }
    }
    /// <summary>
    /// Entry point of the countdown, called from Init with PVPSystem's enterName: sets the name,
    /// starts timing and shows the current count.
    /// </summary>
    public void SetName(string name)
    {
        mName.Text = name;
        mStartTiming = true;
        SetDistanceTime(mTime);
    }
    /// <summary>
    /// Plays the match sound on every update of the label, including the first one from SetName.
    /// </summary>
    void SetDistanceTime(int time)
    {
        mTimeText.Text = string.Empty + time;
        SoundManager.GetInstance().PlaySound("s_matchbegin");
    }

    /// <summary>
    /// Sends the enter request and closes the popup without waiting for the countdown.
    /// </summary>
    void OnClickEnter(Node sender)
    {
        TeamReplicaSystem sys = GameSystem.GetGameSystem<TeamReplicaSystem>();
        sys.EnterReplicaRequest();
        Hide();
    }

    /// <summary>
    /// Grows the root from 0.1 to full size over 0.2 s with ease-in.
    /// </summary>
    public override void Show()
    {
        isShow = true;
        base.Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = .1f;

        ScaleAction actIn = new ScaleAction();
        actIn.ScaleX = 1;
        actIn.ScaleY = 1;
        actIn.Duration = .2f;
        actIn.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN;

        mRoot.AddAction(actIn);
    }
    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1;

        ScaleAction actOut = new ScaleAction();
        actOut.ScaleX = .1f;
        actOut.ScaleY = .1f;
        actOut.Duration = .3f;
        actOut.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN;
        actOut.ActionFinishCallBack = HideCallBack;

        mRoot.AddAction(actOut);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }


}
#endregion
