/*
 * Runs the right-hand panel of the main city screen. Function buttons are laid out three per row
 * across four row canvases. The panel slides between an open and a closed X position, animated
 * each Update. A queue of tips is shown in at most three fixed slots. Init looks up the widgets,
 * places the panel closed, records the tip slot positions, and builds the buttons from the R_C
 * open-function cells. Update first advances the slide and then the tips. Dispose calls UnInit,
 * which empties the tip lists, and the empty UninitUICallBack.
 */
using System;
using System.Collections.Generic;
using CommonLang;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.UI;

/// <summary>
/// 主界面右侧
/// </summary>
public class MFUIMainCityFormRC : MFUIMainCityFormData
{
    /// <summary>
    /// These are rows 0 to 3 of the button grid, which ActiveRightButton fills in that order.
    /// </summary>
    UECanvas Can1;//按鈕
    UECanvas Can2;//按鈕
    UECanvas Can3;//按鈕
    UECanvas Can4;//按鈕

    UECanvas CanPanelRoot;
    UEImageBox CanFrame;//框框

    UEToggleButton BtnToggle;

    /// <summary>
    /// This is the open state the panel is moving toward. IsOpen reports it even while the slide is
    /// still running.
    /// </summary>
    bool m_TargetToggle;
    /// <summary>
    /// OPENED and CLOSED are X positions of the panel root, set in InitPanel.
    /// </summary>
    float OPENED;
    float CLOSED;
    /// <summary>
    /// Stays false until the current slide finishes. The first Update after Init therefore runs a
    /// slide from CLOSED to CLOSED, which ends in the hide callback after mTotalTime.
    /// </summary>
    bool mIsEnd;
    bool mFlexClick = true;
    int index = 1;

    string CANTOPHORIZONTALNAME_1 = "YZ1";
    string CANTOPHORIZONTALNAME_2 = "YZ2";
    string CANTOPHORIZONTALNAME_3 = "YZ3";
    string CANTOPHORIZONTALNAME_4 = "YZ4";
    string PanelRootName = "YZ";
    string Frame = "YZimg1";

    string BtnToggleName = "YZB1";

    public MFUIMainCityFormRC(MFUIMainCityForm parent, MFUIMainCityHUD hud)
            : base(parent, hud, OpenFunUIPos.Null)
    {
        LoadFile();
    }

    public override void Init()
    {
        InitUI();
        InitUICallBack();
        FlushOpenFun();
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override uint GetID()
    {
        return 0;
    }

    public override void Dispose()
    {
        UnInit();
        UninitUICallBack();
        base.Dispose();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUInew/YZ.xml.gui.xml");
        AddChild(mRoot);
    }

    private void InitUI()
    {
        mRoot.TouchPassHere = true;
        TouchPassHere = true;
        mRoot.GetUI("ZhuUI").TouchPassHere = true;
        mRoot.GetUI("YZ").TouchPassHere = true;
        mRoot.GetUI("YZ_tips1").TouchPassHere = true;
        mRoot.GetUI("YZ_tips2").TouchPassHere = true;
        mRoot.GetUI("YZ_tips3").TouchPassHere = true;

        // X is increased by the stage offset, while Y is decreased by it.
        mRoot.GetUI("ZhuUI").X += MFUISystem.UIStage.StageOffsetX;
        mRoot.GetUI("ZhuUI").Y -= MFUISystem.UIStage.StageOffsetY;

        Can1 = mRoot.GetUI(CANTOPHORIZONTALNAME_1) as UECanvas;
        Can1.TouchPassHere = true;

        Can2 = mRoot.GetUI(CANTOPHORIZONTALNAME_2) as UECanvas;
        Can2.TouchPassHere = true;

        Can3 = mRoot.GetUI(CANTOPHORIZONTALNAME_3) as UECanvas;
        Can3.TouchPassHere = true;

        Can4 = mRoot.GetUI(CANTOPHORIZONTALNAME_4) as UECanvas;
        Can4.TouchPassHere = true;

        InitPanel();

        TipInit();
    }

    private void InitUICallBack()
    {

    }

    private void UninitUICallBack()
    {

    }

    public override void UnInit()
    {
        TipUnit();
    }

    protected override void Update(float delatTime)
    {
        base.Update(delatTime);

        UpdateContentCanvas(delatTime);        

        UpdateTipShow();
    }

    public void UpdateData()
    {

    }

    protected override void OnLoadMapButton()
    {
        base.OnLoadMapButton();
        FlushOpenFun();
    }

    /// <summary>
    /// 右边按钮
    /// </summary>
    private void ActiveRightButton()
    {
        // This starts at int.MaxValue, so no button counts as after the unlocked one until that
        // one is found.
        int targetShowpos = int.MaxValue;
        UECanvas targetShowParent = null;
        MapButtonElement ele = null;
        int line = 0;
        int rol = 0;
        // Buttons are taken in ascending order. rol is the column and line is the row, and only
        // placed buttons advance them.
        for (var i = 0; i < mIds.Count; i++)
        {
            ele = mIds[i];
            if (m_DicBtn.ContainsKey(ele.parentid))
            {
                // A repeated parent id is skipped without an alert and takes no grid cell.
                continue;
            }
            UECanvas template = (UECanvas)mMFUIMainCityForm.GetUITemplate(ele.parentid.ToString());
            if (template == null)
            {
                MFUIAlertManager.Instance.ShowAlert("MFUIMainCityFormRC.ActiveRightButton ", "GetUI: " + ele.parentid + " " + ele.imgname, "submit", null);
                continue;
            }
            UECanvas btn = (UECanvas)template.Clone();
            if (btn == null)
            {
                Debuger.LogWarning("Can not Clone " + ele.parentid);
                continue;
            }

            btn.Enable = true;
            btn.OnTouchClick = OnOpenFunction;
            btn.GetUI("xiaohongdian").Visible = ele.isHint;
            btn.GetUI("new").Visible = ele.isNew;

            btn.EditName = ele.id.ToString();
            btn.Visible = true;
            CreateMeta(ele.imgname, (UEImageBox)btn.GetUI("caption"), ele.isHint ? 1 : 0);
            btn.SetImage(null, null);
            m_DicBtn.Add(ele.parentid, btn);
            UECanvas parent = null;
            switch (line)
            {
                case 0:
                    parent = Can1;
                    break;
                case 1:
                    parent = Can2;
                    break;
                case 2:
                    parent = Can3;
                    break;
                case 3:
                    parent = Can4;
                    break;
            }
            btn.X = btn.Width * rol;
            btn.Y = 0;
            parent.AddChild(btn);
            if (IsNeedMove() && ele.parentid == mUnlockHudId)
            {
                targetShowpos = i;
                targetShowParent = parent;
            }

            BtnUserData userData = new BtnUserData();
            userData.openfunid = ele.id;

            // Later buttons in the same row as the unlocked one start one column further left and
            // keep their final X in targetX. Buttons in other rows are not moved.
            if (targetShowParent == parent && targetShowpos < i)
            {
                userData.targetX = btn.X;
                btn.X = btn.Width * (rol-1);
            }
            else
            {
                userData.targetX = -1;
            }
            btn.UserData = userData;
            rol++;
            if (rol == 3)
            {
                line++;
                rol = 0;
            }           
        }

        // The row holding the unlocked button is swapped with the last child of its parent, so it
        // ends up last in that child list.
        if (targetShowParent != null && targetShowParent.Parent != null)
        {
            targetShowParent.Parent.SwapChildren(targetShowParent.Parent.GetChildAt(targetShowParent.Parent.NumChildren - 1), targetShowParent);
        }

        targetShowpos = int.MaxValue;
        targetShowParent = null;
    }

    protected override void PrepareUnlock(int unlockid)
    {
        // Rebuilds the grid and opens the panel at once, without a slide.
        mFlexClick = true;
        FlushOpenFun();
        SetPanel(true);
    }

    public UERoot GetRoot()
    {
        return mRoot;
    }

    /// <summary>
    /// 刷新开放系统按钮
    /// </summary>
	private void FlushOpenFun()
    {
        foreach (var item in m_DicBtn.Values)
        {
            item.RemoveFromParent(true);
        }
        m_DicBtn.Clear();

        OpenFunCsvCell[] cells = mRegionUISystem.GetByOpenFunUIPos(OpenFunUIPos.R_C);
        if (cells == null)
        {
            return;
        }
        mIds.Clear();
        for (int i = 0; i < cells.Length; i++)
        {
            MapButtonElement element = new MapButtonElement();
            element.id = cells[i].openFunId;
            element.parentid = cells[i].openFunParentId == 0 ? cells[i].openFunId : cells[i].openFunParentId;
            element.seqeun = (byte)cells[i].openFunUiPosSeqeun;
            element.imgname = cells[i].openFunIcon;
            element.isUpdate = cells[i].IsUpdate;
            element.isHint = cells[i].IsNormalHint;
            element.isNew = cells[i].IsNew ? (cells[i].IsUpdate && cells[i].IsNew && !cells[i].IsNormalHint) : cells[i].IsNew;

            mIds.Add(element);
        }

        mIds.Sort(SortById);
        ActiveRightButton();
    }

    /// <param name="open"></param>
    private void SetPanel(bool open)
    {
        // Places the panel directly. The start and target both become the same end, so a slide
        // that is running finishes at that spot.
        if (open)
        {
            CanPanelRoot.X = OPENED;
            BtnToggle.IsSelect = true;
            m_TargetToggle = true;
            mTargetY = OPENED;
            mStartY = OPENED;
        }
        else
        {
            CanPanelRoot.X = CLOSED;
            BtnToggle.IsSelect = false;
            m_TargetToggle = false;
            mTargetY = CLOSED;
            mStartY = CLOSED;
        }
    }

    public void Toggle(bool flag)
    {
        // Asking for the state that is already the target does nothing, so the slide is not
        // restarted.
        if (flag == m_TargetToggle)
        {
            return;
        }
        m_TargetToggle = flag;
        mFlexClick = true;


        if (flag)
        {
            mTargetY = OPENED;
            // The slide always runs from the opposite end, not from the current X. mCurrentTime is
            // reset so the full mTotalTime is replayed.
            mStartY = CLOSED;
        }
        else
        {
            mTargetY = CLOSED;
            mStartY = OPENED;
        }
        mCurrentTime = 0.0f;
        BtnToggle.IsSelect = flag;
        
        mIsEnd = false;
    }

    int mTransitions = 0;
    /// <summary>
    /// The slide lasts 0.5 in the same units as the deltaTime passed to Update. mTransitions
    /// selects the curve passed to Transitions.GetTransitionValue.
    /// </summary>
    float mTotalTime = 0.5f;
    float mCurrentTime = 0.0f;
    /// <summary>
    /// Despite the Y names, mTargetY and mStartY hold X positions of the panel root.
    /// </summary>
    float mTargetY = 0.0f;
    float mStartY = 0.0f;

    private void InitPanel()
    {
        CanPanelRoot = mRoot.GetUI(PanelRootName) as UECanvas;
        CanFrame = mRoot.GetUI(Frame) as UEImageBox;
        BtnToggle = mRoot.GetUI(BtnToggleName) as UEToggleButton;
        BtnToggle.Name = BtnToggleName;
        BtnToggle.OnTouchBegin = OnBtnToggleClick;
        // OPENED puts the panel's right edge on the root's right edge. CLOSED pushes it right by
        // the frame width. With a root width of 1280, a panel of 400 and a frame of 300, OPENED is
        // 880 and CLOSED is 1180, leaving 100 visible.
        OPENED = mRoot.Width - CanPanelRoot.Width;
        CLOSED = mRoot.Width - (CanPanelRoot.Width - (CanFrame).Width);
        SetPanel(false);
    }

    /// <summary>
    /// 开关按钮
    /// </summary>
    /// <param name="sender"></param>
    private void OnBtnToggleClick(DisplayNode sender)
    {
        // The new state is read from the button's IsSelect rather than flipped here.
        m_TargetToggle = BtnToggle.IsSelect;
        mFlexClick = true;
        if (m_TargetToggle)
        {
            mTargetY = OPENED;
            mStartY = CLOSED;
            mCurrentTime = 0;
        }
        else
        {
            mTargetY = CLOSED;
            mStartY = OPENED;
            mCurrentTime = 0;
        }


        mIsEnd = false;
    }

    private void UpdateContentCanvas(float deltaTime)
    {
        if (mIsEnd)
        {
            return;
        }
        float deltaTime2 = mTotalTime - mCurrentTime;
        float deltaTime3 = (deltaTime > deltaTime2) ? (deltaTime - deltaTime2) : 0;
        // Elapsed time is clamped to mTotalTime, which keeps ratio between 0 and 1.
        mCurrentTime = Math.Min(mTotalTime, mCurrentTime + deltaTime);

        float ratio = mCurrentTime / mTotalTime;

        float deltaTarget = mTargetY - mStartY;

        float value = Transitions.GetTransitionValue(mTransitions, ratio);

        // The eased value interpolates between the two ends. For example, with start 1180, target
        // 880 and a value of 0.5, the panel sits at 1030.
        float currentTarget = mStartY + value * deltaTarget;

        CanPanelRoot.X = currentTarget;
        // The guide show or hide call fires once per slide, because mIsEnd stops later frames.
        if (mCurrentTime >= mTotalTime)
        {
            mIsEnd = true;
            if (m_TargetToggle)
            {
                GuidePlayer.getInstance().OnHUDShow();
            }
            else
            {
                GuidePlayer.getInstance().OnHUDHide();
            }
        }
    }

    public bool IsOpen()
    {
        return m_TargetToggle;
    }

    #region 加载 TIPS

    /// <summary>
    /// index is the tip's slot, from 0 to 2, and tip is the shown component.
    /// </summary>
    public class TipCell
    {
        public int index;
        public UICompment tip;
    }

    /// <summary>
    /// These are the slot positions, copied from the three tip placeholders in the layout.
    /// </summary>
    Point2D pTips1;
    Point2D pTips2;
    Point2D pTips3;

    /// <summary>
    /// mListTips is the FIFO wait queue, and mListTipCells holds the tips currently shown.
    /// </summary>
    public List<UICompment> mListTips = new List<UICompment>();

    public List<TipCell> mListTipCells = new List<TipCell>();

    private void TipInit()
    {
        UECanvas YZ_tips1 = (UECanvas)mRoot.GetUI("YZ_tips1");
        pTips1 = new Point2D(YZ_tips1.X, YZ_tips1.Y);

        UECanvas YZ_tips2 = (UECanvas)mRoot.GetUI("YZ_tips2");
        pTips2 = new Point2D(YZ_tips2.X, YZ_tips2.Y);

        UECanvas YZ_tips3 = (UECanvas)mRoot.GetUI("YZ_tips3");
        pTips3 = new Point2D(YZ_tips3.X, YZ_tips3.Y);
    }

    private void TipUnit()
    {
        // Only the two lists are emptied here. Tip nodes already added to CanPanelRoot are not
        // detached.
        for (int i = mListTipCells.Count - 1; i >= 0; i--)
        {
            TipCell cell = mListTipCells[i];            
            mListTipCells.Remove(cell);
        }
        mListTipCells.Clear();

        for (int i = mListTips.Count - 1; i >= 0; i--)
        {
            UICompment icon = mListTips[i];            
            mListTips.Remove(icon);
        }
        mListTips.Clear();
    }

    /// <summary>
    /// 加入新tip
    /// </summary>
    /// <param name="child"></param>
    public void TipAdd(CommonUI.UI.UICompment child)
    {
        //在显示队列中的不添加
        for (int i = mListTipCells.Count - 1; i >= 0; i--)
        {
            TipCell cell = mListTipCells[i];
            if (cell.tip == child)
            {
                return;
            }
        }
        //在等待队列中 也不添加
        for (int i = mListTips.Count - 1; i >= 0; i--)
        {
            UICompment icon = mListTips[i];
            if (icon == child)
            {
                return;
            }
        }
        // New tips wait at the end of the queue and are shown one per frame by FlushNew.
        mListTips.Add(child);
    }

    /// <param name="tip"></param>
    public void TipRemove(CommonUI.UI.UICompment tip)
    {
        // Only tips shown through FlushNew carry a TipCell as UserData. A tip that is only waiting
        // has none and is taken out of the wait queue here.
        TipCell cell = (TipCell)tip.UserData;
        if (cell == null)
        {
            mListTips.Remove(tip);
            return;
        }
        //在显示队列中删除
        for (int i = mListTipCells.Count - 1; i >= 0; i--)
        {
            TipCell c = mListTipCells[i];
            // The loop also drops cells that are null or whose tip no longer has a parent. That
            // frees their slots for FlushNew.
            if (c == null || c.tip.Parent == null)
            {
                mListTipCells.Remove(c);
                continue;
            }
            if (c == cell)
            {
                mListTipCells.Remove(c);
                continue;
            }
        }
        //在等待队列中 删除
        for (int i = mListTips.Count - 1; i >= 0; i--)
        {
            UICompment icon = mListTips[i];
            if (icon == tip)
            {
                mListTips.Remove(icon);
                break;
            }
        }
    }
    
    private void UpdateTipShow()
    {
        for (int i = 0; i < mListTipCells.Count; i++)
        {
            TipCell cell = mListTipCells[i];
            // Each frame resets only X to the slot position, and Y is left as it is.
            cell.tip.X = GetTipTemplateByIndex(cell.index).x;
        }

        // At most three tips are shown, and at most one waiting tip is brought in per frame.
        if(mListTipCells.Count < 3)
        {
            FlushNew();
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    private void FlushNew()
    {
        if (mListTips.Count == 0)
        {
            return;
        }

        UICompment tip = mListTips[0];
        // A null entry is taken off the queue and dropped.
        mListTips.RemoveAt(0);

        if (tip == null)
        { 
            return;
        }

        TipCell cell = new TipCell();
        cell.index = 0;
        int flag = 0;
        for(int i = 0; i < mListTipCells.Count; i++)
        {
            // Builds a bitmask of the occupied slots. For example, shown slots 0 and 2 give 0b101,
            // so the first free slot is 1. If no bit is free, the slot stays 0.
            flag = flag | (1 << mListTipCells[i].index);
        }
        for(int i = 0; i < 3; i++)
        {
            if((flag & (1 << i)) == 0)
            {
                cell.index = i;
                break;
            }                
        }
        cell.tip = tip;
        mListTipCells.Add(cell);


        CanPanelRoot.AddChild(tip);

        // FlushNew sets UserData only here, which is how TipRemove tells a shown tip from a
        // waiting one.
        tip.UserData = cell;

        tip.Visible = true;

        tip.X = GetTipTemplateByIndex(cell.index).x;
        tip.Y = GetTipTemplateByIndex(cell.index).y;
    }

    private Point2D GetTipTemplateByIndex(int index)
    {
        Point2D point = null;
        switch (index)
        {
            case 0:
                point = pTips1;
                break;
            case 1:
                point = pTips2;
                break;
            case 2:
                point = pTips3;
                break;
            // Any index outside 0 to 2 falls back to the first slot.
            default:
               point = pTips1;
                break;
        }
        return point;
    }

    #endregion

}
