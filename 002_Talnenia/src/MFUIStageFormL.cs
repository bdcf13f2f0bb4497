/*
 * Builds the left stage panel from a layout file. The panel has a content area with a Task page
 * and a Group page, two tab toggles that switch between those pages, and a toggle that slides the
 * whole panel in and out. The constructor loads the layout. Init then wires the controls and
 * clones the content canvas into the two pages, which poolCursors keeps and which are shown one at
 * a time. Tab presses go through UpdateToTask or UpdateToGroup, which change the visible page and
 * the selected tab together. The toggle handler and the move callback share bMoving and bOpend, so
 * a slide cannot be restarted while it is still running.
 */
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Events;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Node;
using UnityEngine;

/// <summary>
/// MFUIStageFormL
/// MFramework
/// </summary>
public class MFUIStageFormL : MFUIFormBase
{
    #region Enum

    /// <summary>
    /// 面板类型
    /// </summary>
    public enum PanelType
    {
        Null,
        Task,
        Group
    }

    /// <summary>
    /// Stage modes passed to ShowStagePanel; each mode decides which parts of the left panel stay
    /// visible.
    /// </summary>
    public enum STAGEPANEL
    {
        Null,
        Guard,  //大地图 空
        PVP1,
        PVP3,
        PVE1,
        PVE3,

    }
    
    #endregion
    
    #region Fields

    // 参数
    private UECanvas CanPanelRoot = null;
    private UECanvas CanPanel = null;
    private UEToggleButton BtnTask = null;
    private UEToggleButton BtnGroup = null;
    private UEToggleButton BtnToggle = null;
    
    // 界面标识
    private string PanelRootName = "L";
    private string PANEL = "neirong";
    private string BtnTaskName = "renwu";
    private string BtnGroupName = "duiwu";
    private string BtnToggleName = "shousuojian";

    private UERoot mRoot = null;
    private RegionUISystem mRegionUISystem = null;
    // 池
    private Dictionary<PanelType, UECanvas> poolCursors = new Dictionary<PanelType, UECanvas>();

    /// <summary>
    /// True while a slide started by PanelMove is running; only the move's finish callback clears
    /// it.
    /// </summary>
    private bool bMoving = false;
    /// <summary>
    /// Whether the panel is at the open position. It is flipped once per finished slide, so it
    /// stays correct only because slides alternate between open and closed.
    /// </summary>
    private bool bOpend = false;
    #endregion

    #region Func

    public MFUIStageFormL()
    {
        // The layout must be in mRoot before Init, because InitUI finds every control by name
        // under it.
        LoadFile();
    }

    public override void Init()
    {
        mRegionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        // Order matters: InitPanel clones CanPanel and sets BtnToggle, and both are looked up in
        // InitUI.
        InitUI();
        InitPanel();
    }

    public override void UnInit()
    {
    }

    /// <summary>
    /// 是否是动态界面
    /// </summary>
    /// <returns></returns>
    public override bool IsDynamicUI()
    {
        return true; // 永远ReloadUI重载
    }

    public override uint GetID()
    {
        return 0;
    }

    public override void Dispose()
    {
        mRoot = null;
        CanPanelRoot = null;
        if (CanPanel != null)
        {
            // The Task and Group pages were added as children of CanPanel, so this also detaches
            // them before the pool is cleared.
            CanPanel.RemoveAllChildren(true); 
            CanPanel.RemoveFromParent(false);
            CanPanel.Dispose();
            CanPanel = null;
        }
        poolCursors.Clear();
        BtnTask = null;
        BtnGroup = null;
        BtnToggle = null;
        base.Dispose();
    }

    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUI/UI_zhuUI_L.gui.xml") as UERoot;
        this.AddChild(mRoot);
    }

    private void LoadControlFile()
    {
    }

    private void InitUI()
    {
        mRoot.TouchPassHere = true;
        this.TouchPassHere = true;
        (mRoot.GetUI("LCanvas") as UECanvas).TouchPassHere = true;
        (mRoot.GetUI("LCanvas") as UECanvas).X -= MFUISystem.UIStage.StageOffsetX;
        (mRoot.GetUI("LCanvas") as UECanvas).Y -= MFUISystem.UIStage.StageOffsetY;

        CanPanelRoot = mRoot.GetUI(PanelRootName) as UECanvas;
        CanPanel = mRoot.GetUI(PANEL) as UECanvas;

        BtnTask = mRoot.GetUI(BtnTaskName) as UEToggleButton;
        BtnTask.OnTouchBegin = OnBtnTaskClick;

        BtnGroup = mRoot.GetUI(BtnGroupName) as UEToggleButton;
        BtnGroup.OnTouchBegin = OnBtnGroupClick;

        BtnToggle = mRoot.GetUI(BtnToggleName) as UEToggleButton;
        BtnToggle.OnTouchBegin = OnBtnToggleClick;
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update(float delatTime)
    {
        base.Update(delatTime);
    }

    public UECanvas GetGroupPage()
    {
        Debuger.Log("CanPanelRoot.X " + CanPanelRoot.X);
        // The dictionary indexer throws KeyNotFoundException if this is called before Init has
        // built the pages.
        return poolCursors[PanelType.Group];
    }

    public void EnableGroupGage()
    {
        UpdateToGroup();
    }

    public UECanvas GetTaskPage()
    {
        return poolCursors[PanelType.Task];
    }

    public void ShowStagePanel(STAGEPANEL type)
    {
        // Guard and PVP1 hide the whole panel, PVE1 hides the Group tab, PVE3 and Null change
        // nothing, and PVP3 hides the Task tab and switches to Group.
        switch(type)
        {
            case STAGEPANEL.Guard:
                CanPanelRoot.Visible = false;   
                break;
            case STAGEPANEL.PVE1:
                BtnGroup.Visible = false;
                break;
            case STAGEPANEL.PVE3:
                break;
            case STAGEPANEL.PVP1:
                CanPanelRoot.Visible = false;
                break;
            case STAGEPANEL.PVP3:
                BtnTask.Visible = false;
                BtnGroup.X=-30;
                // The Task tab is hidden in this mode, so the Group page and tab are selected
                // here.
                OnBtnGroupClick(BtnGroup);
                break;
        }
    }

    public void OpenPanel()
    {
        // Selecting the toggle before the click handler makes it slide the panel to the open
        // position of 0.
        BtnToggle.IsSelect = true;
        OnBtnToggleClick(BtnToggle);
    }


    private void InitPanel()
    {
        // The first clone becomes the Task page, placed at the content origin and hidden until
        // ShowPage picks it.
        UECanvas tmp = CanPanel.Clone() as UECanvas;
        poolCursors[PanelType.Task] = tmp;
        tmp.X = 0;
        tmp.Y = 0;
        CanPanel.AddChild(tmp);
        tmp.Visible = false;

        tmp = CanPanel.Clone() as UECanvas;
        poolCursors[PanelType.Group] = tmp;
        tmp.X = 0;
        tmp.Y = 0;
        CanPanel.AddChild(tmp);
        tmp.Visible = false;

        // 内容
        UpdateToTask();

        // 面板
        CanPanelRoot.X = -186;
        // -186 is the same closed X that OnBtnToggleClick uses. The toggle and bOpend are set to
        // match it, so the first press opens the panel.
        BtnToggle.IsSelect = false;
        bOpend = false;
    }


    private void OnBtnTaskClick(DisplayNode sender)
    {
        UpdateToTask();
    }

    private void OnBtnGroupClick(DisplayNode sender)
    {
        UpdateToGroup();
    }

    private void UpdateToTask()
    {
        if (IsPageCanUse(PanelType.Task))
        {
            ShowPage(PanelType.Task);
            ShowTab(PanelType.Task);
        }
        else
        {
            // Even without a Task page, the Task tab is still marked as selected.
            ShowTab(PanelType.Task);
        }
    }

    private void UpdateToGroup()
    {
        if (IsPageCanUse(PanelType.Group))
        {
            ShowPage(PanelType.Group);
            ShowTab(PanelType.Group);
        }
        else
        {
            // Without a Group page, the panel falls back to the Task page and tab.
            UpdateToTask();
        }
    }

    private bool IsPageCanUse(PanelType pt)
    {
        if (!poolCursors.ContainsKey(pt))
        {
            return false;
        }
        UECanvas c = poolCursors[pt];
        if (c == null)
        {
            return false;
        }
        return true;
    }

    private void ShowPage(PanelType pt)
    {
        UECanvas c = poolCursors[pt];
        // Exactly the chosen page becomes visible and every other page is hidden; null entries are
        // skipped.
        foreach (UECanvas tmp in poolCursors.Values)
        {
            if (tmp == null)
            {
                continue;
            }
            if (tmp == c)
            {
                tmp.Visible = true;
            }
            else
            {
                tmp.Visible = false;
            }
        }
    }

    private void ShowTab(PanelType pt)
    {
        switch (pt)
        {
            case PanelType.Task:
                BtnTask.IsSelect = true;
                BtnGroup.IsSelect = false;
                break;
            case PanelType.Group:
                BtnGroup.IsSelect = true;
                BtnTask.IsSelect = false;
                break;
        }
    }

    private void OnBtnToggleClick(DisplayNode sender)
    {
        if (bMoving)
        {
            // A press during a slide is undone. For example, while sliding open from closed,
            // bOpend is still false, so the toggle stays selected and matches the target.
            BtnToggle.IsSelect = !bOpend;
            return;
        }

        // A selected toggle slides the panel to X 0 (open); otherwise it slides to -186 (closed).
        // Y is kept in both cases.
        if (BtnToggle.IsSelect)
        {
            PanelMove(new Vector2(0, CanPanelRoot.Y));
        }
        else
        {
            PanelMove(new Vector2(-186, CanPanelRoot.Y));
        } 
    }

    private void PanelMove(Vector2 endPos)
    {
        bMoving = true;

        MoveAction action = new MoveAction();
        action.TargetX = endPos.x;
        action.TargetY = endPos.y;
        action.Duration = 0.5f;
        // The slide lasts 0.5 seconds with an elastic ease-out, and the callback runs once it
        // ends.
        action.ActionFinishCallBack = HandleHorizontalCallback;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.Elastic_EaseOut;
        CanPanelRoot.AddAction(action);
    }

    private void HandleHorizontalCallback(IActionCompment sender)
    {
        bMoving = false;
        // Flipped without checking the target, relying on the blocking in OnBtnToggleClick to keep
        // moves alternating.
        bOpend = !bOpend;
    }


    #endregion
}
