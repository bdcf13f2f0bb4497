/*
 * Shows a masked, animated panel of operational activities: up to three category toggles along the
 * top, a scrolling list of activities for the chosen category, and a detail area whose content
 * depends on the selected activity's style. On construction it loads the layout, clones nine row
 * canvases into a free pool, and asks OperActivitySystem for the activity list.
 * HandlerOperActivityList then places the category toggles and fills the list. The scroll pan
 * takes canvases from the pool as rows come into view and returns them as rows leave. Selecting a
 * row requests its details, which HandlerOperActivityInfo passes to a per-style sub-panel that is
 * created on first use. ChangeButtonTip keeps the red reminder dots in step.
 */
using System;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Action;
using Talnenia.Net;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;

public class MFUIOperActivityPanel : MaskScreenUI, ChangeListener
{
	UERoot mRoot;
	/// <summary>
	/// Indexed by category id minus one (0 = kaifu, 1 = jieri, 2 = richang), not by screen slot.
	/// </summary>
	UEToggleButton[] mOperTogButton = new UEToggleButton[3];
    /// <summary>
    /// Layout positions of the three toggles, captured once in FindCompoment and used as slots, so
    /// the visible toggles are packed into the first slots in id order.
    /// </summary>
    Point2D[] mTogPos = new Point2D[3];
    /// <summary>
    /// Category reminder dots, indexed by screen slot; each one's UserTag holds the category id
    /// shown in that slot.
    /// </summary>
    UEImageBox[] mXiaohongdians = new UEImageBox[3];
	UETextButton mCloseButton;
	
	OperActivitySystem mOperActivitySysytem;
    UECanvas mOperDetail;//活动详细界面
	
	
    UEImageBox mImgArrowUp, mImgArrowDown;

    UECanvas mOperCanvas;
    UEScrollPan mOperListScrollPan;
    /// <summary>
    /// All nine cloned row canvases, whether pooled or on screen.
    /// </summary>
    List<UECanvas> mOperCanvasListAll = new List<UECanvas>();
    /// <summary>
    /// Free pool of row canvases: EnterOperChild takes from its head and ExitOperChild appends to
    /// it.
    /// </summary>
    List<UECanvas> mOperCanvasList = new List<UECanvas>();
    /// <summary>
    /// Rows of the current category, sorted by sortId; a row index from the scroll pan indexes this
    /// list directly.
    /// </summary>
    List<OperActivity> mOperActivityList = new List<OperActivity>();
    /// <summary>
    /// Id of the selected category; 0 until the first list response arrives.
    /// </summary>
    int mTopButtonTag = 0;
    ADictionary<int, Oper> mOperActMap = new ADictionary<int, Oper>();
    List<int> operIdList = new List<int>();
    /// <summary>
    /// When true, the next row 0 that scrolls into view is auto-selected and its details are
    /// requested; it is set again each time a new list is filled.
    /// </summary>
    bool isFirstOpenTog = true;
    ADictionary<int, OperActivityInfoResponse> mOperInfoMap = new ADictionary<int, OperActivityInfoResponse>();
    MFUICDKey mCDKeyUI;
    MFUINormalOper mNormalOperUI;
    MFUIExchangeOper mExchangeOperUI;
    MFUIEatOper mEatOperUI;
    MFUICode4Ad mCode4AdUI;
    /// <summary>
    /// Id of the selected activity; it is also passed to each detail sub-panel's Show.
    /// </summary>
    int mActId;

    public MFUIOperActivityPanel()
    {
        // LoadFile also calls Init, so a new panel starts its show animation and sends the list
        // request during construction.
        LoadFile();
    }

    /// <summary>
    /// Sets one activity's row dot and stored flag, then hides the selected category's dot if no
    /// other activity in the current list is still flagged. Only rows now on screen can match,
    /// because ExitOperChild clears UserTag to 0 on recycled canvases.
    /// </summary>
    public void ChangeButtonTip(int actId, byte status)
    {
        for (int i = 0; i < mOperCanvasListAll.Count; i++)
        {
            UECanvas temUCanvas = mOperCanvasListAll[i];
            UEToggleButton temTogButton = temUCanvas.GetUI("zaixianjiangli") as UEToggleButton;
            if (temTogButton.UserTag == actId)
            {
                temUCanvas.GetUI("Img_tixing").Visible = status == 0 ? false : true;
                break;
            }

        }

        // Counts flagged activities other than actId, whose flag is overwritten here rather than
        // counted. Example: flags {A=1, B=0} with ChangeButtonTip(A, 0) give a count of 0, so the
        // category dot is hidden.
        int tem = 0;
        for (int i = 0; i < mOperActivityList.Count; i++)
        {
            if (mOperActivityList[i].actId == actId)
            {
                mOperActivityList[i].xiaohongdian = status;
            }
            else
            {
                if (mOperActivityList[i].xiaohongdian == 1)
                {
                    tem++;
                }
            }
        }

        if (tem == 0)
        {
            // The category dot is found by its UserTag, because dots are indexed by slot, not by
            // category id.
            for (int i = 0; i < 3; i++)
			{
			    if (mXiaohongdians[i].UserTag == mTopButtonTag)
                {
                    mXiaohongdians[i].Visible = false;
                }
			}
                
        }

    }

    #region 布局方法

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_OperActivityPanel;
    }

    /* 加载场景 */
    void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/jincaihuodong/UI_jingcaihuodong.gui.xml");

        // The mask covers the whole screen. mRoot sits at the screen center, and the inner canvas
        // is offset by half its size so the content is centered on mRoot's origin.
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);//设置屏蔽层大小
        mRoot.TouchPassHere = true;

        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;

        this.AddChild(mRoot);//添加场景到屏蔽层

        UECanvas temp = mRoot.GetUI("Cvs_jingcaihuodong") as UECanvas;
        temp.X = -temp.Width * 0.5f;
        temp.Y = -temp.Height * 0.5f;

        Init();
    }

    void FindCompoment()
    {
        mCloseButton = mRoot.GetUI("btn_close") as UETextButton;
        // Close starts the animated Hide; the panel closes when that animation finishes.
        mCloseButton.OnTouchClick = OnClickClose;

        mImgArrowUp = mRoot.GetUI("box_shanggun") as UEImageBox;
        mImgArrowDown = mRoot.GetUI("box_xiagun") as UEImageBox;

        mImgArrowUp.Visible = false;
        mImgArrowDown.Visible = false;

        mOperDetail = mRoot.GetUI("Cvs_neirong") as UECanvas;


        // Category toggles react on touch begin, not on click.
        mOperTogButton[0] = mRoot.GetUI("kaifu") as UEToggleButton;
        mOperTogButton[0].OnTouchBegin = OnClick_TopButton;

        mTogPos[0] = new Point2D(mOperTogButton[0].X, mOperTogButton[0].Y);

        mOperTogButton[1] = mRoot.GetUI("jieri") as UEToggleButton;
        mOperTogButton[1].OnTouchBegin = OnClick_TopButton;

        mTogPos[1] = new Point2D(mOperTogButton[1].X, mOperTogButton[1].Y);

        mOperTogButton[2] = mRoot.GetUI("richang") as UEToggleButton;
        mOperTogButton[2].OnTouchBegin = OnClick_TopButton;

        mTogPos[2] = new Point2D(mOperTogButton[2].X, mOperTogButton[2].Y);

        mXiaohongdians[0] = mRoot.GetUI("Img_tixing1") as UEImageBox;
        mXiaohongdians[0].Visible = false;
        mXiaohongdians[1] = mRoot.GetUI("Img_tixing2") as UEImageBox;
        mXiaohongdians[1].Visible = false;
        mXiaohongdians[2] = mRoot.GetUI("Img_tixing3") as UEImageBox;
        mXiaohongdians[2].Visible = false;


        // Toggles stay hidden until the list response says which categories exist.
        HideTogButton();
    }

    void HideTogButton()
    {
        for (int i = 0; i < 3; i++)
        {
            mOperTogButton[i].Visible = false;
            mOperTogButton[i].IsSelect = false;
        }
    }

    #endregion
    public override void Init()
    {
        // Components must be found before Show and the list setup, because those use mRoot
        // children and the arrow images.
        FindCompoment();
        Show();

        InitOperScrollPanUI();
       

        mOperActivitySysytem = GameSystem.GetGameSystem<OperActivitySystem>();
        // Callbacks are set before the request so the response has a handler.
        mOperActivitySysytem.OnOperActivityList = HandlerOperActivityList;
        mOperActivitySysytem.OnOperActivityInfo = HandlerOperActivityInfo;

        mOperActivitySysytem.RequestOperList();

    }

    /// <summary>
    /// Ascending comparer that never returns 0; for example, ids {3, 1, 2} sort to {1, 2, 3}.
    /// </summary>
    public int SortRule(int operId1, int operId2)
    {
        if (operId1 >= operId2)
        {
            return 1;
        }
        return -1;
    }

    /// <summary>
    /// Rebuilds the category toggles from the server's category map, selects the lowest id, and
    /// loads its activities into the list.
    /// </summary>
    void HandlerOperActivityList(OperActivityInfoListResponse response)
    {
        mOperActMap = response.operActMap;
        operIdList.Clear();

        foreach (int operId in mOperActMap.Keys)
        {
            operIdList.Add(operId);
        }

        operIdList.Sort(SortRule);

        HideTogButton();
        // Shows at most three categories. Each category id must be 1 to 3, because it indexes
        // mOperTogButton. Example: ids {2, 3} move the jieri toggle to slot 0's position and the
        // richang toggle to slot 1's position, with dots 0 and 1 tagged 2 and 3.
        for (int i = 0; i < operIdList.Count && i < 3; i++)
        {
            UEToggleButton tem = mOperTogButton[operIdList[i] - 1];
            tem.Visible = true;
            tem.UserTag = operIdList[i];
            if (i == 0)
            {
                tem.IsSelect = true;
            }

            tem.X = mTogPos[i].x;
            tem.Y = mTogPos[i].y;

            Oper oper = mOperActMap[operIdList[i]];
            // A category status of 1 turns its reminder dot on.
            if (oper.status == 1)
            {
                mXiaohongdians[i].Visible = true;
            }
            else
            {
                mXiaohongdians[i].Visible = false;
            }
            mXiaohongdians[i].UserTag = operIdList[i];
        }

        if (operIdList.Count > 0)
        {
            mTopButtonTag = operIdList[0];

            // The rows are copied into mOperActivityList, so sorting does not reorder the map's
            // own list.
            List<OperActivity> temList = mOperActMap[operIdList[0]].operList;
            mOperActivityList.Clear();
            temList.ForEach(i => mOperActivityList.Add(i));
            mOperActivityList.Sort(SortRule);

            // The flag is set before filling, so the first row entering view becomes the selection
            // and requests its details.
            isFirstOpenTog = true;
            FillOperScrollPanDate();
        }
    }

    /// <summary>
    /// Orders activities by ascending sortId; it never returns 0.
    /// </summary>
    public int SortRule(OperActivity operAc1, OperActivity operAc2)
    {
        if (operAc1.sortId >= operAc2.sortId)
        {
            return 1;
        }
        return -1;
    }

    /// <summary>
    /// Switching category clears every toggle, selects the touched one, and reloads the list.
    /// Touching the current category only keeps its toggle selected.
    /// </summary>
    void OnClick_TopButton(DisplayNode sender)
    {

        UEToggleButton tem = sender as UEToggleButton;
        int actid = tem.UserTag;

        if (mTopButtonTag == actid)
        {
            tem.IsSelect = true;
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            mOperTogButton[i].IsSelect = false;
        }

        tem.IsSelect = true;
        mTopButtonTag = actid;

        // If the id is missing from the map, the toggle still becomes selected but the old rows
        // stay.
        if (mOperActMap.ContainsKey(actid))
        {
            List<OperActivity> temList = mOperActMap[actid].operList;

            mOperActivityList.Clear();
            temList.ForEach(i => mOperActivityList.Add(i));
            mOperActivityList.Sort(SortRule);

            isFirstOpenTog = true;
            FillOperScrollPanDate();
        }
    }

    /// <summary>
    /// Keeps the latest response for each actBianhao, replacing an earlier one, and then displays
    /// it.
    /// </summary>
    void HandlerOperActivityInfo(OperActivityInfoResponse response)
    {
        if (mOperInfoMap.ContainsKey(response.actBianhao))
        {
            mOperInfoMap[response.actBianhao] = response;
        }
        else
        {
            mOperInfoMap.Add(response.actBianhao, response);
        }
        ShowInfoDetail(response);
    }

    /// <summary>
    /// Hides every detail sub-panel already created except the one for the given style.
    /// </summary>
    void HideInfoWithOutStyle(kOperStyle style)
    {
        if (mNormalOperUI != null && style != kOperStyle.kNormal)
        {
            mNormalOperUI.Hide();
        }
        if (mCDKeyUI != null && style != kOperStyle.kCDKey)
        {
            mCDKeyUI.Hide();
        }
        if (mEatOperUI != null && style != kOperStyle.kEat)
        {
            mEatOperUI.Hide();
        }
        if (mCode4AdUI != null && style != kOperStyle.kCode4Ad)
        {
            mCode4AdUI.Hide();
        }
        if (mExchangeOperUI != null && style != kOperStyle.kExchange)
        {
            mExchangeOperUI.Hide();
        }
    }

    /// <summary>
    /// Each style has one sub-panel, created on first use and attached to mOperDetail. Normal,
    /// exchange and eat panels register this panel as their ChangeListener; CDKey and Code4Ad
    /// panels do not. A style outside these cases leaves the current detail unchanged.
    /// </summary>
    void ShowInfoDetail(OperActivityInfoResponse response)
    {
        switch (response.style)
        {
            case (int)kOperStyle.kNormal:
                HideInfoWithOutStyle(kOperStyle.kNormal);
                if (mNormalOperUI == null)
                {
                    mNormalOperUI = new MFUINormalOper();
                    mNormalOperUI.setChangeListener(this);
                    mOperDetail.AddChild(mNormalOperUI);
                }
                mNormalOperUI.Show(response, mActId);
                break;
            case (int)kOperStyle.kExchange:
                HideInfoWithOutStyle(kOperStyle.kExchange);
                if (mExchangeOperUI == null)
                {
                    mExchangeOperUI = new MFUIExchangeOper();
                    mExchangeOperUI.setChangeListener(this);
                    mOperDetail.AddChild(mExchangeOperUI);
                }
                mExchangeOperUI.Show(response, mActId);
                break;
            case (int)kOperStyle.kCDKey:
                HideInfoWithOutStyle(kOperStyle.kCDKey);
                if (mCDKeyUI == null)
                {
                    mCDKeyUI = new MFUICDKey();
                    mOperDetail.AddChild(mCDKeyUI);
                }
                mCDKeyUI.Show(response, mActId);
                break;
            case (int)kOperStyle.kEat:
                HideInfoWithOutStyle(kOperStyle.kEat);
                if (mEatOperUI == null)
                {
                    mEatOperUI = new MFUIEatOper();
                    mEatOperUI.setChangeListener(this);
                    mOperDetail.AddChild(mEatOperUI);
                }
                mEatOperUI.Show(response, mActId);
                break;
            case (int)kOperStyle.kCode4Ad:
                HideInfoWithOutStyle(kOperStyle.kCode4Ad);
                if (mCode4AdUI == null)
                {
                    mCode4AdUI = new MFUICode4Ad();
                    mOperDetail.AddChild(mCode4AdUI);
                }
                mCode4AdUI.Show(response, mActId);
                break;

        }
    }

    /// <summary>
    /// Highlights the given canvas by reference identity: its toggle is selected and shown in
    /// yellow, and all others are white.
    /// </summary>
    void SetClickUECanvas(UECanvas temoNode)
    {
        for (int i = 0; i < mOperCanvasListAll.Count; i++)
        {
            UEToggleButton temTogButton = mOperCanvasListAll[i].GetUI("zaixianjiangli") as UEToggleButton;

            if (temoNode == mOperCanvasListAll[i])
            {

                temTogButton.IsSelect = true;
                temTogButton.SetFontColor(TextConstant.COLOR_YELLOW);
            }
            else
            {
                temTogButton.IsSelect = false;
                temTogButton.SetFontColor(TextConstant.COLOR_WHITE);
            }
        }
    }

    /// <summary>
    /// Same highlighting as SetClickUECanvas, but matched by activity id held in UserTag.
    /// </summary>
    void SetClickLeftButton(UEToggleButton togButton)
    {
        int actId = togButton.UserTag;
        UEToggleButton temTogButton;
        for (int i = 0; i < mOperCanvasListAll.Count; i++)
        {
            temTogButton = mOperCanvasListAll[i].GetUI("zaixianjiangli") as UEToggleButton;
            if (temTogButton.UserTag == actId)
            {
                temTogButton.SetFontColor(TextConstant.COLOR_YELLOW);
                temTogButton.IsSelect = true;
            }
            else
            {
                temTogButton.IsSelect = false;
                temTogButton.SetFontColor(TextConstant.COLOR_WHITE);
            }
        }
    }


    void FillOperButtonData(UECanvas temoNode, OperActivity operActivity)
    {
        // Any nonzero flag shows the row's dot.
        temoNode.GetUI("Img_tixing").Visible = operActivity.xiaohongdian == 0 ? false : true;


        UEToggleButton temTogButton = temoNode.GetUI("zaixianjiangli") as UEToggleButton;
        temTogButton.SetButtonText(operActivity.actName);
        // UserTag carries the activity id that clicks, highlighting and ChangeButtonTip match
        // against.
        temTogButton.UserTag = operActivity.actId;
    }

    void InitOperScrollPanUI()
    {
        // The template row stays hidden and is used only as the source for clones and for the cell
        // size.
        if (mOperCanvas == null)
        {
            mOperCanvas = mRoot.GetUI("Cvs_anjiu") as UECanvas;
            mOperCanvas.Visible = false;
        }

        // Nine clones form a fixed pool; the scroll pan cannot show more rows at once than this
        // pool holds.
        for (int i = 0; i < 9; i++)
        {
            UECanvas nhp = mOperCanvas.Clone() as UECanvas;
            nhp.Visible = true;
            mOperCanvasListAll.Add(nhp);

            //left
            UEToggleButton togButton = nhp.GetUI("zaixianjiangli") as UEToggleButton;
            // Disabling the toggle leaves touch handling to the canvas, so OnClick_OperCanvas
            // handles every row click.
            togButton.Enable = false;
            //canvas
            nhp.Enable = true;
            nhp.OnTouchClick = OnClick_OperCanvas;
        }
        // At start every clone is free.
        mOperCanvasListAll.ForEach(i => mOperCanvasList.Add(i));
    }


    /// <summary>
    /// Selects a row and requests its details. Clicking the row that is already selected only
    /// restores its highlight and sends no request.
    /// </summary>
    void OnClick_OperCanvas(DisplayNode sender)
    {
        UECanvas temCanvas = sender as UECanvas;
        UEToggleButton temTog = temCanvas.GetUI("zaixianjiangli") as UEToggleButton;
        int actId = temTog.UserTag;
        if (mActId == actId)
        {
            temTog.IsSelect = true;
            temTog.SetFontColor(TextConstant.COLOR_YELLOW);
            return;
        }
        mActId = actId;

        SetClickLeftButton(temTog);
        mOperActivitySysytem.RequestOperInfoById(mActId);
    }

    /// <summary>
    /// Same selection logic as OnClick_OperCanvas, driven by a toggle's UserTag.
    /// </summary>
    void OnClick_OperButton(DisplayNode sender)
    {
        UEToggleButton togButton = sender as UEToggleButton;
        int actId = togButton.UserTag;
        if (mActId == actId)
        {
            togButton.IsSelect = true;
            togButton.SetFontColor(TextConstant.COLOR_YELLOW);
            return;
        }
        mActId = actId;

        SetClickLeftButton(togButton);
        mOperActivitySysytem.RequestOperInfoById(mActId);
    }

    /// <summary>
    /// The scroll pan is set up on the first fill with the template's cell size, one column and a
    /// row per activity. Later fills only reset the row count.
    /// </summary>
    void FillOperScrollPanDate()
    {
        if (mOperListScrollPan == null)
        {
            mOperListScrollPan = mRoot.GetUI("scrollpan_hd") as UEScrollPan;
            mOperListScrollPan.OnChildEnterBounds = EnterOperChild;
            mOperListScrollPan.OnChildExitBounds = ExitOperChild;
            mOperListScrollPan.OnStop = StopOperChild;
            mOperListScrollPan.EnableElasticity = true;
            mOperListScrollPan.Initialize(mOperCanvas.Width, mOperCanvas.Height, mOperActivityList.Count, 1);
        }
        else
        {
            mOperListScrollPan.SetRows(mOperActivityList.Count, true);
        }

        mImgArrowUp.Visible = false;
        mImgArrowDown.Visible = false;
        // The arrows are reset for a fresh list, and the down arrow shows when there are more than
        // six rows. After that, StopOperChild updates the arrows when scrolling stops.
        if (mOperActivityList.Count > 6)
        {
            mImgArrowDown.Visible = true;
        }
    }

    /// <summary>
    /// Resets a row leaving view and returns it to the pool. Clearing UserTag to 0 keeps
    /// ChangeButtonTip and highlighting from matching a recycled canvas.
    /// </summary>
    void ExitOperChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas temCanvas = obj as UECanvas;
        UEToggleButton temTog = temCanvas.GetUI("zaixianjiangli") as UEToggleButton;
        temTog.IsSelect = false;
        temTog.SetFontColor(TextConstant.COLOR_WHITE);
        temTog.UserTag = 0;

        mOperCanvasList.Add(temCanvas);
    }

    /// <summary>
    /// Fills the pool's head canvas for row gy and hands it to the scroll pan. It returns null when
    /// the pool is empty or gy is past the last activity.
    /// </summary>
    UECanvas EnterOperChild(int gx, int gy)
    {
        if (mOperCanvasList.Count > 0 && gy < mOperActivityList.Count)
        {
            UECanvas tempOperNode = mOperCanvasList[0];
            OperActivity operActivity = mOperActivityList[gy];

            FillOperButtonData(tempOperNode, operActivity);

            // Auto-selects row 0 once per list fill. Otherwise it restores the highlight when the
            // row is the selected activity, which keeps the selection visible after scrolling away
            // and back.
            if (isFirstOpenTog && gy == 0)
            {
                mActId = operActivity.actId;
                mOperActivitySysytem.RequestOperInfoById(operActivity.actId);
                SetClickUECanvas(tempOperNode);
                isFirstOpenTog = false;
            }
            else if (mActId == operActivity.actId)
            {
                UEToggleButton temTog = tempOperNode.GetUI("zaixianjiangli") as UEToggleButton;
                temTog.IsSelect = true;
                temTog.SetFontColor(TextConstant.COLOR_YELLOW);
            }

            // The canvas is removed from the pool only once the scroll pan takes it; it comes back
            // through ExitOperChild.
            mOperCanvasList.RemoveAt(0);

            return tempOperNode;
        }

        return null;
    }

    void StopOperChild(DisplayNode sender)
    {
        UIScrollBase.ScrollPosition s = (sender as UEScrollPan).GetScrollPosition();
        // At the top only the down arrow shows, at the bottom only the up arrow, in between both,
        // and none when all rows fit.
        if (s == UIScrollBase.ScrollPosition.kMin)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = true;
        }
        else if (s == UIScrollBase.ScrollPosition.kMax)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = false;
        }
        else if (s == UIScrollBase.ScrollPosition.kMiddle)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = true;
        }
        else if (s == UIScrollBase.ScrollPosition.kAll)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = false;
        }
    }

    #region 界面
    public override Boolean IsFullScreen()
    {
        return false;
    }

    /// <summary>
    /// Starts mRoot at one tenth scale and grows it to full size over 0.4 s with circular ease-out.
    /// </summary>
    public override void Show()
    {
        isShow = true;
        this.Enable = true;

		mRoot.ScaleX = mRoot.ScaleY = 0.1f;
       

        ScaleAction tempA = new ScaleAction();

        tempA.ScaleX = 1.0f;
        tempA.ScaleY = 1.0f;
        tempA.Duration = 0.4f;
        tempA.TransitionsType = (int)CommonUI.Action.TransitionsType.CIRCOUT;
        mRoot.AddAction(tempA);
    }

    /// <summary>
    /// Shrinks mRoot to one tenth over 0.3 s, and the panel closes only when the action finishes.
    /// </summary>
    public override void Hide()
    {
        isShow = false;
        this.ScaleX = this.ScaleY = 1;
        ScaleAction tempA = new ScaleAction();

        tempA.ScaleX = 0.1f;
        tempA.ScaleY = 0.1f;
        tempA.Duration = 0.3f;
        tempA.TransitionsType = (int)CommonUI.Action.TransitionsType.EASEIN;
        tempA.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(tempA);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    /// <summary>
    /// Closes immediately, without the shrink animation.
    /// </summary>
    public void HideSelf()
    {
        CloseSelf();
    }

    /// <summary>
    /// Removes and drops the detail sub-panels that exist, then disposes the row canvases still in
    /// the free pool.
    /// </summary>
    public override void UnInit()
    {
        if (mNormalOperUI != null)
        {
            mNormalOperUI.RemoveFromParent(true);
            mNormalOperUI = null;
        }
        if (mEatOperUI != null)
        {
            mEatOperUI.RemoveFromParent(true);
            mEatOperUI = null;
        }
        if (mCDKeyUI != null)
        {
            mCDKeyUI.RemoveFromParent(true);
            mCDKeyUI = null;
        }
        if (mCode4AdUI != null)
        {
            mCode4AdUI.RemoveFromParent(true);
            mCode4AdUI = null;
        }

        for (int i = 0; i < mOperCanvasList.Count; i++)
        {

            UECanvas temUCanvas = mOperCanvasList[i];
            temUCanvas.RemoveFromParent(false);
            temUCanvas.Dispose();

        }

        mRoot = null;
        mCloseButton.OnTouchClick = null;
    }


    public override void Dispose()
    {
        // UnInit runs before base disposal so the sub-panels and pooled canvases are released
        // first.
        this.UnInit();
        base.Dispose();
    }

    #endregion

    #region 事件
    void OnClickClose(DisplayNode sender)
    {
        this.Hide();
    }

    #endregion
}
