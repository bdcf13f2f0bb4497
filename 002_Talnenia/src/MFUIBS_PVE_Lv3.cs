/*
 * Shows the detail panel for one PVE level and routes its fight, sweep and buy actions to mSysyem.
 * The constructor loads the XML layout, finds the widgets, and builds a sweep sub-view and a
 * result sub-view inside the same level canvas. InitData(BSD_PVE) must run before ShowLevel,
 * because ShowLevel finds the level by id in mData and then fills the name, description, stars and
 * reward slots before playing the open animation. A sweep first passes a material check and then
 * goes to the server; ResponseSweep switches to the result view and ResponseBuy refreshes the
 * sweep view. Hide plays a shrink and fade, and when the fade ends the Close event is raised with
 * the level id.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonAI;
using System;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Node;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// PVE关卡显示
/// </summary>
public class MFUIBS_PVE_Lv3 : MFUIBattleSelectPanel
{
    private const string ROOT = "/ui_edit/xml/guanqia/ui_sweep.gui.xml";
    private const string CANVAS = "Cvs_levelin";
    private const string SWEEP = "Cvs_in";
    private const string RESULT = "Cvs_sweep";
    private const string CLOSE = "Btn_close";
    private const string NAME = "Txt_name";
    private const string DESC = "Txt_desc";
    private const string PROPOSE = "Txt_propose";
    private const string EXP = "Txt_exp";
    private const string SP = "Txt_sp";
    private const string STAR1 = "Img_star1";
    private const string STAR2 = "Img_star2";
    private const string STAR3 = "Img_star3";
    private const string BTN = "Btn_fight";
    private const string CISHU = "Txt_num";
    private const string REWARD = "Cvs_reward";
    private const string SWEEPNUM = "Cvs_sweepnum";
    private const string MANY_P = "Btn_easymany";
    private const string MANY_J = "Btn_hardmany";
    private const string ONCE = "Btn_once";

    /// <summary>
    /// Holds every level of the set; ShowLevel and ResponseBuy look levels up in its Levels
    /// dictionary by id.
    /// </summary>
    private BSD_PVE mData;
    private BSD_PVE_Level mSelectData;
    /// <summary>
    /// Set only by a ShowLevel call that finds its level; fight, sweep and buy requests use these
    /// ids and Close reports mLevelId.
    /// </summary>
    private int mChapterId;
    private int mLevelId;
    private MFUIBS_PVE_Lv3_Sweep mSweep;
    private MFUIBS_PVE_Lv3_Result mResult;
    private UECanvas mCanvas;
    private UECanvas mCanvas_Sweep;
    private UECanvas mCanvas_Result;
    private UETextButton mClose;
    private UELabel mName;
    private UELabel mDesc;
    private UELabel mPropose;
    private UELabel mExp;
    private UELabel mSp;
    private UEImageBox mStar1;
    private UEImageBox mStar2;
    private UEImageBox mStar3;
    private UETextButton mBtn;
    /// <summary>
    /// Holds the reward slot canvases in slot order, so index 0 is Cvs_reward1.
    /// </summary>
    private List<UECanvas> mRewards = new List<UECanvas>();

    /// <summary>
    /// LoadFile runs here, so mSweep and mResult exist before InitData or ShowLevel can reach them.
    /// </summary>
    public MFUIBS_PVE_Lv3()
    {
        SelectType = BattleSelectEnum.BattleSelectType.PVE;
        LoadFile();
    }

    /// <summary>
    /// Number of reward slots looked up, named Cvs_reward1 through Cvs_reward6.
    /// </summary>
    private static int RewardCount = 6;
    public delegate void CloseLevel(int id);
    public event CloseLevel Close;

    /// <summary>
    /// 初始化基础数据
    /// </summary>
    /// <param name="data"></param>
    public void InitData(BSD_PVE data)
    {
        mData = data;
        // The sweep sub-view gets the same data set as this panel.
        mSweep.InitData(data);
    }

    /// <summary>
    /// Replaces the data set without passing it on to the sweep sub-view, unlike InitData.
    /// </summary>
    public void UpdateDate(BSD_PVE data)
    {
        mData = data;
    }

    public override void Dispose()
    {
        // Subscribers are dropped before teardown, so a hide fade that ends later raises no Close.
        Close = null;
        mSweep.Dispose();
        mResult.Dispose();
        base.Dispose();
    }

	private void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile(ROOT);
		this.Bounds = new Rectangle2D(0f, 0f, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
		// The root sits at the centre of the full-screen bounds, for example at (640, 360) on a
		// 1280 by 720 stage.
		mRoot.X = this.Bounds.width / 2f;
		mRoot.Y = this.Bounds.height / 2f;
		this.AddChild(mRoot);

		FindCompment();
	}

    protected override void FindCompment()
    {
		mCanvas 			= mRoot.GetUI(CANVAS) as UECanvas;
		// Moves the canvas back by half the root's size; with a root 400 wide, X drops by 200.
		mCanvas.X 			-= mRoot.Width / 2f;
		mCanvas.Y 			-= mRoot.Height / 2f;
		mCanvas_Sweep 		= mCanvas.GetUI(SWEEP) as UECanvas;
		mCanvas_Result 		= mCanvas.GetUI(RESULT) as UECanvas;

		// The sweep and result sub-views wrap child canvases of the level canvas, and their events
		// come back to RequestSweep, RequestBuy and OnResultBack_Click.
		mSweep = new MFUIBS_PVE_Lv3_Sweep(mCanvas_Sweep);
		mSweep.DoSweep += RequestSweep;
		mSweep.DoBuy += RequestBuy;

		mResult = new MFUIBS_PVE_Lv3_Result(mCanvas_Result);
		mResult.ResultBack += OnResultBack_Click;

		mClose 				= mRoot.GetUI(CLOSE) as UETextButton;
		mClose.OnTouchClick = OnBack_Click;
		mName 				= mRoot.GetUI(NAME) as UELabel;
		mDesc 				= mRoot.GetUI(DESC) as UELabel;
		// These three labels sit inside the sweep canvas, not under the root.
		mPropose 			= mCanvas_Sweep.GetUI(PROPOSE) as UELabel;
		mExp 				= mCanvas_Sweep.GetUI(EXP) as UELabel;
		mSp 				= mCanvas_Sweep.GetUI(SP) as UELabel;
		mStar1 				= mRoot.GetUI(STAR1) as UEImageBox;
		mStar2 				= mRoot.GetUI(STAR2) as UEImageBox;
		mStar3 				= mRoot.GetUI(STAR3) as UEImageBox;
		mBtn 				= mRoot.GetUI(BTN) as UETextButton;
		mBtn.OnTouchClick 	= OnFight_Click;

		for (int i = 1; i <= RewardCount; i++)
		{
			// The slot name is the prefix plus the number, for example Cvs_reward3.
			UECanvas reward = mRoot.GetUI(REWARD + i) as UECanvas;
			mRewards.Add(reward);
		}
    }

    /// <summary>
    /// An id missing from mData does nothing and keeps the previous chapter and level ids; on a hit
    /// the panel opens on the sweep view with the result view hidden.
    /// </summary>
    public void ShowLevel(int chapter, int id)
    {
        BSD_PVE_Level cl;

        if (mData.Levels.TryGetValue(id, out cl))
        {
            mChapterId = chapter;
            mLevelId = id;
            InitData(cl);
            Show();
            mSweep.Show();
            mResult.Hide();
        }
    }

    /// <summary>
    /// 显示基础数据
    /// </summary>
    /// <param name="l"></param>
    private void InitData(BSD_PVE_Level l)
    {
        mSelectData = l;
		mName.Text = mSelectData.LevelName;
        mDesc.Text = mSelectData.LevelOpenTip;
        // Appending string.Empty turns the numeric values into label text.
        mPropose.Text = mSelectData.LevelPropose + string.Empty;
        mExp.Text = mSelectData.LevelExp + string.Empty;
		mSp.Text = mSelectData.LevelSp + string.Empty;

        InitStar();
        InitReward();
        mSweep.Show(l);
    }

    /// <summary>
    /// 显示星星
    /// </summary>
    private void InitStar()
    {
        // All stars are reset first; LevelStar 2 shows stars one and two, 0 shows none, and
        // anything above 3 shows all three.
        mStar1.Visible = false;
        mStar2.Visible = false;
        mStar3.Visible = false;

        if (mSelectData.LevelStar >= 1)
        {
			mStar1.Visible = true;
        }
        if (mSelectData.LevelStar >= 2)
        {
			mStar2.Visible = true;
        }
        if (mSelectData.LevelStar >= 3)
        {
			mStar3.Visible = true;
        }
    }

    /// <summary>
    /// 显示掉落物品
    /// </summary>
    private void InitReward()
    {
        // Every slot is emptied and made visible first, so no items from the previously shown
        // level remain.
        foreach (UECanvas canvas in mRewards)
        {
            canvas.Visible = true;
            canvas.RemoveAllChildren(false);
        }
        int i = 0;
        // Only ids that ItemManager resolves take a slot; items past the sixth are built but not
        // attached.
        foreach (int rewardId in mSelectData.RewardShow)
        {
            ItemBase item = ItemManager.getInstance.getItem(rewardId);
            if (item != null)
            {
                MFItem mfItem = new MFItem(item);
                if (i < mRewards.Count)
                {
                    mfItem.OnTouchClick = this.OnItemClick;
                    mRewards[i].AddChild(mfItem);
                }
                i++;
            }
        }

        // Hides the unused slots; with four resolved items, slots at index 4 and 5 are hidden.
        for (int j = i; j < mRewards.Count; j++)
        {
            mRewards[j].Visible = false;
        }
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void Show()
    {
        // Scale-up and fade-in run together over 0.2 seconds from a tiny, transparent root.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1f;
        scale.ScaleY = 1f;
        scale.Duration = 0.2f;
        scale.TransitionsType = 0;
        mRoot.AddAction(scale);

		mRoot.Alpha = 0f;
        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 1f;
        fade.Duration = 0.2f;
        mRoot.AddAction(fade);
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void Hide()
    {
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = 0.2f;
        scale.TransitionsType = 0;
        mRoot.AddAction(scale);

		mRoot.Alpha = 1f;
        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 0f;
        fade.Duration = 0.2f;
        // Only the fade carries the finish callback, so HideCallBack and the Close event fire
        // once, when the fade ends.
        fade.ActionFinishCallBack = this.HideCallBack;
        mRoot.AddAction(fade);
    }

    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="sender"></param>
    private void OnBack_Click(DisplayNode sender)
    {
        // From the sweep view, back closes the whole panel; from the result view, it clears the
        // results and reloads the level on its sweep view.
        if (mSweep != null && mSweep.IsShow)
        {
            Hide();
            mResult.Clear();
        }
        else
        {
            mResult.Clear();
            ShowLevel(mChapterId, mLevelId);
        }
    }

    /// <summary>
    /// 进入挑战
    /// </summary>
    /// <param name="sender"></param>
    private void OnFight_Click(DisplayNode sender)
    {
        mSysyem.RequestLevelIn(mChapterId, mLevelId);
    }

    public void OnResultBack_Click()
    {
        mResult.Clear();
        ShowLevel(mChapterId, mLevelId);
    }

    /// <summary>
    /// Empty override, so touching the mask does nothing on this panel.
    /// </summary>
    protected override void OnMaskTouchBegin(DisplayNode sender)
    {
    }

    /// <summary>
    /// 点击物品
    /// </summary>
    /// <param name="sender"></param>
    private void OnItemClick(DisplayNode sender)
    {
        // Only MFItem widgets get this handler, from InitReward.
        MFItem item = sender as MFItem;
        ItemBase itemBase = item.GetItemInfo();
        MFItemOP.ShowItemInfoBox(itemBase, mRoot, null, false);
    }

    protected override void HideCallBack(CommonUI.Action.IActionCompment sender)
    {
        if (Close != null)
            Close(mLevelId);
    }

    /// <summary>
    /// 请求扫荡
    /// </summary>
    /// <param name="num">扫荡次数</param>
    private void RequestSweep(short num)
    {
		// Asks for one unit of item 20001002 per sweep, so 10 sweeps need 10; the request goes out
		// from the callback handed to checkStuffIsEnough, not directly.
		Dictionary<int, int> Stuff = new Dictionary<int, int>();
        Stuff.Add(20001002, num);

        RoleDataManager.getInstance().checkStuffIsEnough(Stuff,
            delegate()
            {
				mSysyem.RequestSweep(mChapterId, mLevelId, num);
            }
        );
    }

    /// <summary>
    /// 响应扫荡请求
    /// </summary>
    /// <param name="data"></param>
    public void ResponseSweep(BSS_PVE_Response_Sweep data)
    {
        mSweep.Hide();
        // The result view uses mSelectData, the level last filled by InitData.
        mResult.Show(mSelectData, data);
    }

    /// <summary>
    /// 请求购买次数
    /// </summary>
    private void RequestBuy()
    {
        mSysyem.RequestBuy(mChapterId, mLevelId);
    }

    /// <summary>
    /// 响应购买（刷新扫荡界面）
    /// </summary>
    public void ResponseBuy()
    {
        BSD_PVE_Level level;
        // Reads the level again from mData so the sweep view shows the values of the current data
        // set.
        if (mData.Levels.TryGetValue(mLevelId, out level))
        {
            mSweep.Show(level);
        }
    }
}
