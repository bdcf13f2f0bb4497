/*
 * Drives the PVE chapter panel, which shows one chapter's levels at a time with a normal and elite
 * tab, previous and next arrows, a star section and a level detail child panel. Chapter views are
 * built once from BSD_PVE data and kept in mChapters by chapter id, while mSelectId,
 * mSelectChapter and mSelectType track what is on screen. Switching chapters goes through
 * RequestChapter, which either asks BattleSelectSystem for the level list, answered in
 * ResponseChapter, or shows cached data at once. Level details, sweeps, purchases and star claims
 * follow the same request and response pairing, and Show and Hide animate the root while flags
 * block mask touches.
 */
using UnityEngine;
using CommonLang;
using CommonUI;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonUI.Gemo;

public class MFUIBS_PVE_Lv2 : MFUIBattleSelectPanel
{
    /// <summary>
    /// The layout file is loaded once in the constructor. Every widget name below must exist in it,
    /// since the cast lookups are used without checks.
    /// </summary>
    private const string ROOT = "/ui_edit/xml/guanqia/ui_level.gui.xml";

    private const string CANVAS = "Cvs_level";
    private const string BTN_PUTONG = "Tbtn_easy";
    private const string BTN_JINGYING = "Tbtn_hard";
    private const string BTN_LAST = "Btn_last";
    private const string BTN_NEXT = "Btn_next";
    private const string IMGBG_PUTONG = "Img_easybg";
    private const string IMGBG_JINGYING = "Img_hardbg";
    private const string BTN_Close = "Btn_close";

    /// <summary>
    /// A LevelMove offset must exceed this drag distance in UI units, in either direction, to
    /// change chapter.
    /// </summary>
    private const float DISTANCE = 200f;

    public bool IsShow { get; private set; }

    /// <summary>
    /// This is the id of the shown chapter, and 0 means none, which ResponseStar treats as nothing
    /// to draw.
    /// </summary>
    private int mSelectId = 0;
    private BSD_PVE_Enum.LevelType mSelectType = BSD_PVE_Enum.LevelType.PuTong;
    private MFUIBS_PVE_Lv2_Chapter mSelectChapter;

    /// <summary>
    /// This holds the chapter asked for by the last RequestChapter. Show and Hide reset it to 0, so
    /// a ResponseChapter arriving without a pending request does not open a chapter.
    /// </summary>
    private int mRequestId = 0;
    private BSD_PVE_Enum.LevelType mRequestType = BSD_PVE_Enum.LevelType.PuTong;

    /// <summary>
    /// These are true while the hide or open animation runs, and OnMaskTouchBegin ignores mask
    /// touches while either is set.
    /// </summary>
    private bool mIsHiding;
    private bool mIsOpening;

    private MFUIBS_PVE_Lv3 mLv3;
    private MFUIBS_PVE_Lv2_Star mStar;
    private MFUIBS_PVE_Lv2_StarItem mItem;

    private UECanvas mCanvas;
    private UEToggleButton mBtn_PuTong;
    private UEToggleButton mBtn_JingYing;
    private UETextButton mBtn_Last;
    private UETextButton mBtn_Next;
    private UEImageBox mImgBg_PuTong;
    private UEImageBox mImgBg_JingYing;
    private UETextButton mBtn_Close;

    /// <summary>
    /// Chapter views keyed by chapter id, filled by InitChapter and released in Dispose.
    /// </summary>
    private HashMap<int, MFUIBS_PVE_Lv2_Chapter> mChapters = new HashMap<int, MFUIBS_PVE_Lv2_Chapter>();

    public MFUIBS_PVE_Lv2()
    {
        // LoadFile creates mRoot, mLv3, mStar and all widgets here, so they exist before InitData
        // or any request method is called.
        SelectType = BattleSelectEnum.BattleSelectType.PVE;
        LoadFile();
    }

    public delegate void CloseChapter(int id);
    public event CloseChapter Close;

    public void InitData(BSD_PVE data)
    {
        // Chapters must be built before InitLevel, which only hands levels to views already in
        // mChapters.
        InitChapter(data);
        InitLevel(data);

        // The detail panel and star view get the same data after the chapter views are filled.
        mLv3.InitData(data);
        mStar.InitData(data);
    }

    public override void Dispose()
    {
        // Subscribers are dropped first, then the owned child views and the canvas are disposed
        // and nulled before the base panel.
        Close = null;
        if (mItem != null)
        {
            mItem.Dispose();
            mItem = null;
        }

        if (mChapters != null)
        {
            foreach (var item in mChapters.Values)
            {
                item.Dispose();
            }
            mChapters.Clear();
            mChapters = null;
        }
        if (mLv3 != null)
        {
            mLv3.Dispose();
            mLv3 = null;
        }
        if (mStar != null)
        {
            mStar.Dispose();
            mStar = null;
        }

        if (mCanvas != null)
        {
            mCanvas.Dispose();
            mCanvas = null;
        }

        base.Dispose();
    }

    /// <summary>
    /// 章的添加
    /// </summary>
    /// <param name="data"></param>
    private void InitChapter(BSD_PVE data)
    {
        if (data.Chapters != null)
        {
            foreach (var item in data.Chapters.Values)
            {
                // Ids already present are skipped, so calling InitChapter again with the same data
                // adds nothing. Chapters with IsShowLv2 false get no view at all.
                if (!mChapters.ContainsKey(item.ChapterId))
                {
                    if (item.IsShowLv2)
                    {
                        MFUIBS_PVE_Lv2_Chapter chapter = new MFUIBS_PVE_Lv2_Chapter(item, mRoot, LevelMove);
                        mChapters.Put(item.ChapterId, chapter);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 关的添加
    /// </summary>
    /// <param name="data"></param>
    private void InitLevel(BSD_PVE data)
    {
        if (data.Levels != null)
        {
            foreach (var item in data.Levels.Values)
            {
                if (item.IsShow)
                {
                    // Every shown level is offered to every chapter view, together with
                    // RequestLevel as its click callback, and each chapter view decides which
                    // levels it keeps. ResponseChapter reuses this to feed freshly received
                    // levels.
                    foreach (var item2 in mChapters.Values)
                    {
                        item2.InitData(item, RequestLevel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 注入
    /// </summary>
    private void LoadFile()
    {
        // The root is placed at the screen centre, which is why FindCompment shifts the level
        // canvas back by half the root size.
        mRoot = UIEditor.Instance.CreateFromFile(ROOT);
        Bounds = new Rectangle2D(0f, 0f, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot.X = Bounds.width / 2f;
        mRoot.Y = Bounds.height / 2f;
        AddChild(mRoot);
        FindCompment();
    }

    protected override void FindCompment()
    {
        mLv3 = new MFUIBS_PVE_Lv3();
        // Closing the detail panel calls CloseLevel, which detaches it from the root's parent.
        mLv3.Close += CloseLevel;
        mItem = new MFUIBS_PVE_Lv2_StarItem();
        // The star view reports claims through RequestDoStar, which forwards them to the system,
        // and the result returns through ResponseDoStar.
        mStar = new MFUIBS_PVE_Lv2_Star(mRoot, mItem, RequestDoStar);
        mCanvas = mRoot.GetUI(CANVAS) as UECanvas;
        mCanvas.X -= mRoot.Width / 2f;
        mCanvas.Y -= mRoot.Height / 2f;
        mBtn_PuTong = mRoot.GetUI(BTN_PUTONG) as UEToggleButton;
        // The difficulty tabs react on touch begin, while the other buttons react on a completed
        // click. Both tabs reload the current chapter with their type.
        mBtn_PuTong.OnTouchBegin = OnPuTong_Click;
        mBtn_JingYing = mRoot.GetUI(BTN_JINGYING) as UEToggleButton;
        mBtn_JingYing.OnTouchBegin = OnJingYing_Click;
        mBtn_Last = mRoot.GetUI(BTN_LAST) as UETextButton;
        mBtn_Last.OnTouchClick = OnLast_Click;
        mBtn_Next = mRoot.GetUI(BTN_NEXT) as UETextButton;
        mBtn_Next.OnTouchClick = OnNext_Click;
        mImgBg_PuTong = mRoot.GetUI(IMGBG_PUTONG) as UEImageBox;
        mImgBg_JingYing = mRoot.GetUI(IMGBG_JINGYING) as UEImageBox;
        mBtn_Close = mRoot.GetUI(BTN_Close) as UETextButton;
        mBtn_Close.OnTouchClick = OnBack_Click;
    }

    /// <summary>
    /// 是否全屏
    /// </summary>
    /// <returns></returns>
    public override bool IsFullScreen()
    {
        return false;
    }

    /// <summary>
    /// 是否为动态
    /// </summary>
    /// <returns></returns>
    public override bool IsDynamicUI()
    {
        return base.IsDynamicUI();
    }

    /// <summary>
    /// 打开章节
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool ShowChapter(int id, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        bool result = false;
        MFUIBS_PVE_Lv2_Chapter chapter;
        // This returns true only if the chapter view exists and its Show accepts the type. On a
        // new id, the previous chapter is hidden before the switch, and the type is stored even
        // when the id is unchanged.
        if (mChapters.TryGetValue(id, out chapter))
        {
            if (chapter.Show(type))
            {
                if (mSelectId != id)
                {
                    mSelectId = id;
                    if (mSelectChapter != null)
                    {
                        mSelectChapter.Hide();
                    }
                    mSelectChapter = chapter;
                }
                result = true;
                mSelectType = type;
            }
        }
        // UpdateShow runs even when the chapter could not be shown, so tabs and arrows reflect
        // whatever selection remains.
        UpdateShow();
        return result;
    }

    /// <summary>
    /// 判断地图是否需要请求数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool NeedRequset(int id, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        // Unknown chapter ids default to needing a request.
        bool result = true;
        MFUIBS_PVE_Lv2_Chapter chapter;
        if (mChapters.TryGetValue(id, out chapter))
        {
            result = chapter.NeedRequest(type);
        }
        return result;
    }

    /// <summary>
    /// 关卡请求数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    public void RequestChapter(int id, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        mRequestId = id;
        mRequestType = type;

        // Either the server is asked and ResponseChapter later shows the chapter, or the cached
        // chapter is shown now and its stars are refreshed.
        if (NeedRequset(mRequestId, mRequestType))
        {
            mSysyem.RequestLevelList(mRequestId, mRequestType);
        }
        else
        {
            ShowChapter(mRequestId, mRequestType);
            ResponseStar();
        }
    }

    /// <summary>
    /// 关卡返回
    /// </summary>
    public void ResponseChapter(BSD_PVE data)
    {
        InitLevel(data);

        // mRequestId is 0 after Show or Hide, so a reply with no pending request only feeds level
        // data into the views.
        if (mRequestId > 0)
        {
            ShowChapter(mRequestId, mRequestType);
        }
    }

    /// <summary>
    /// 购买返回
    /// </summary>
    public void ResponseBuy()
    {
        // The purchase result is passed straight to the detail panel.
        mLv3.ResponseBuy();
    }

    /// <summary>
    /// 打开关卡详情
    /// </summary>
    /// <param name="id"></param>
    public void OpenLevel(int id)
    {
        if (mLv3 != null)
        {
            // The detail panel is added next to the root in the root's parent, so the panel must
            // be attached before a level opens. CloseLevel removes it again.
            mRoot.Parent.AddChild(mLv3);

            if (mSelectChapter != null)
            {
                mLv3.ShowLevel(mSelectChapter.ChapterId(), id);
            }
        }
    }

    /// <summary>
    /// 关卡信息请求
    /// </summary>
    /// <param name="id"></param>
    public void RequestLevel(int id)
    {
        // Details are asked for a level of the selected chapter only. ResponseLevel opens the
        // panel when the returned id is positive.
        if (mSelectChapter != null)
        {
            mSysyem.RequestLevelInfo(mSelectChapter.ChapterId(), id);
        }
    }

    /// <summary>
    /// 关卡详情返回
    /// </summary>
    /// <param name="level"></param>
    public void ResponseLevel(int level)
    {
        if (level > 0)
        {
            //打开关卡详情
            OpenLevel(level);
        }
    }

    /// <summary>
    /// 扫荡返回
    /// </summary>
    /// <param name="data"></param>
    public void ResponseSweep(BSS_PVE_Response_Sweep data)
    {
        // The sweep result is forwarded only while the detail panel still exists.
        if (mLv3 != null)
        {
            mLv3.ResponseSweep(data);
        }
    }

    /// <summary>
    /// 显示章所有星星
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    private void ShowStar(int id, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        mStar.ShowChapter(id, type);
    }

    /// <summary>
    /// 星星继续返回
    /// </summary>
    public void ResponseStar()
    {
        // Stars are drawn only when a chapter is selected, using the current tab type.
        if (mSelectId > 0)
        {
            ShowStar(mSelectId, mSelectType);
        }
    }

    /// <summary>
    /// 做星星
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="type"></param>
    /// <param name="star"></param>
    public void RequestDoStar(int chapter, byte type, short star)
    {
        mSysyem.RequestDoStar(chapter, type, star);
    }

    /// <summary>
    /// 领取星星的回包
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <param name="star"></param>
    public void ResponseDoStar(int id, byte type, short star)
    {
        // A star claim reply updates the star view for that chapter, type and star count.
        mStar.Update(id, type, star);
    }

    public override void Show()
    {
        // The root scales from 0.1 to 1 and fades from alpha 0 to 1, both over 0.2 seconds. The
        // fade callback clears mIsOpening, so mask touches stay blocked until then.
        mIsOpening = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1f;
        scale.ScaleY = 1f;
        scale.Duration = 0.2f;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.Linear;
        mRoot.AddAction(scale);

        mRoot.Alpha = 0f;
        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 1;
        fade.Duration = 0.2f;
        fade.ActionFinishCallBack = OpenCallBack;
        mRoot.AddAction(fade);

        IsShow = true;
        mRequestId = 0;
    }

    public override void Hide()
    {
        mIsHiding = true;
        // The selected chapter is hidden at once, before the shrink and fade out. HideCallBack
        // finishes the reset once the fade ends.
        if (mSelectChapter != null)
        {
            mSelectChapter.Hide();
            mSelectChapter = null;
        }

        mRoot.ScaleX = mRoot.ScaleY = 1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = 0.2f;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.Linear;
        mRoot.AddAction(scale);

        mRoot.Alpha = 1f;
        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 0;
        fade.Duration = 0.2f;
        fade.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(fade);

        IsShow = false;
        mRequestId = 0;
    }

    private void OnPuTong_Click(DisplayNode sender)
    {
        RequestChapter(mSelectId, BSD_PVE_Enum.LevelType.PuTong);
    }

    private void OnJingYing_Click(DisplayNode sender)
    {
        RequestChapter(mSelectId, BSD_PVE_Enum.LevelType.JingYing);
    }

    private void OnLast_Click(DisplayNode sender)
    {
        MoveLast();
    }

    private void OnNext_Click(DisplayNode sender)
    {
        MoveNext();
    }

    private void OnBack_Click(DisplayNode sender)
    {
        Hide();
    }

    /// <summary>
    /// Mask touches are passed to the base only when no open or hide animation is running.
    /// </summary>
    protected override void OnMaskTouchBegin(DisplayNode sender)
    {
        if (!mIsHiding && !mIsOpening)
        {
            base.OnMaskTouchBegin(sender);
        }
    }

    protected void OpenCallBack(IActionCompment sender)
    {
        mIsOpening = false;
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        // This runs when the fade out ends: the flags and selection are cleared, then Close
        // subscribers are notified.
        mIsHiding = false;
        mSelectId = 0;

        if (mSelectChapter != null)
        {
            mSelectChapter.Hide();
            mSelectChapter = null;
        }

        Close(mSelectId);
    }

    public void LevelMove(float off)
    {
        // Positive offsets beyond 200 move to the previous chapter and negative ones beyond -200
        // move to the next. For example, 250 calls MoveLast, while -150 does nothing.
        if (off > DISTANCE)
        {
            MoveLast();
        }
        else if (off < -DISTANCE)
        {
            MoveNext();
        }
    }

    /// <summary>
    /// 关闭详情
    /// </summary>
    /// <param name="id"></param>
    public void CloseLevel(int id)
    {
        mRoot.Parent.RemoveChild(mLv3);
    }

    /// <summary>
    /// 上一章
    /// </summary>
    private void MoveLast()
    {
        int last = 0;
        if (mSelectChapter != null)
        {
            // With no selected chapter, id 0 is looked up instead.
            last = mSelectChapter.Last();
        }

        MFUIBS_PVE_Lv2_Chapter chapter;
        if (mChapters.TryGetValue(last, out chapter))
        {
            // In elite mode the move is refused when the target chapter has no elite levels.
            // Otherwise the chapter is requested with the current tab type kept.
            if (mSelectType == BSD_PVE_Enum.LevelType.JingYing && !chapter.IsHaveJingYing())
            {
                return;
            }
            RequestChapter(last, mSelectType);
        }
    }

    /// <summary>
    /// 下一章
    /// </summary>
    private void MoveNext()
    {
        int next = 0;
        if (mSelectChapter != null)
        {
            // This mirrors MoveLast using the chapter's Next id, with the same elite check.
            next = mSelectChapter.Next();
        }

        MFUIBS_PVE_Lv2_Chapter chapter;
        if (mChapters.TryGetValue(next, out chapter))
        {
            if (mSelectType == BSD_PVE_Enum.LevelType.JingYing && !chapter.IsHaveJingYing())
            {
                return;
            }
            RequestChapter(next, mSelectType);
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void UpdateShow()
    {
        // Refreshes tab selection, elite tab visibility, backgrounds and arrows from mSelectType
        // and mSelectChapter.
        UpdateClick();
        UpdateJingYing();
        UpdateBg();
        UpdateJianTou();
    }

    private void UpdateClick()
    {
        if (mSelectType == BSD_PVE_Enum.LevelType.PuTong)
        {
            mBtn_PuTong.IsSelect = true;
            mBtn_JingYing.IsSelect = false;
            mImgBg_PuTong.Visible = true;
            mImgBg_JingYing.Visible = false;
        }
        else if (mSelectType == BSD_PVE_Enum.LevelType.JingYing)
        {
            mBtn_PuTong.IsSelect = false;
            mBtn_JingYing.IsSelect = true;
            mImgBg_PuTong.Visible = false;
            mImgBg_JingYing.Visible = true;
        }
    }

    public void UpdateJingYing()
    {
        // The elite tab is shown only when the selected chapter has elite levels.
        if (mSelectChapter != null && mSelectChapter.IsHaveJingYing())
        {
            mBtn_JingYing.Visible = true;
        }
        else
        {
            mBtn_JingYing.Visible = false;
        }
    }

    public void UpdateBg()
    {
        if (mSelectType == BSD_PVE_Enum.LevelType.PuTong)
        {
            mImgBg_PuTong.Visible = true;
            mImgBg_JingYing.Visible = false;
        }
        else if (mSelectType == BSD_PVE_Enum.LevelType.JingYing)
        {
            mImgBg_PuTong.Visible = false;
            mImgBg_JingYing.Visible = true;
        }
    }

    public void UpdateJianTou()
    {
        int last = 0;
        int next = 0;

        // Arrows keep their previous visibility when no chapter is selected.
        if (mSelectChapter != null)
        {
            last = mSelectChapter.Last();
            next = mSelectChapter.Next();

            MFUIBS_PVE_Lv2_Chapter chapter;
            // An arrow shows only when the neighbouring id has a view in mChapters and, in elite
            // mode, that chapter has elite levels. These are the same checks MoveLast and MoveNext
            // apply.
            if (mChapters.TryGetValue(last, out chapter))
            {
                mBtn_Last.Visible = true;
                if (mSelectType == BSD_PVE_Enum.LevelType.JingYing && !chapter.IsHaveJingYing())
                {
                    mBtn_Last.Visible = false;
                }
            }
            else
            {
                mBtn_Last.Visible = false;
            }

            if (mChapters.TryGetValue(next, out chapter))
            {
                mBtn_Next.Visible = true;
                if (mSelectType == BSD_PVE_Enum.LevelType.JingYing && !chapter.IsHaveJingYing())
                {
                    mBtn_Next.Visible = false;
                }
            }
            else
            {
                mBtn_Next.Visible = false;
            }
        }
    }
}
