/*
 * Shows the task list in a scroll pane over an enlarged mask. The pane's rows reuse a pool of
 * eight nodes. The constructor loads the layout, and Init then finds widgets, registers with the
 * task systems, sorts the tasks and starts a grow-in animation. The mask is built afterwards and
 * painted in Draw. UpdateTaskListUI goes through UpdateTaskData, which resizes the pane or builds
 * it once tasks first appear. Closing shrinks the panel before CloseSelf runs.
 */
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using static HeroUIEditor;
using System;
using System.Collections.Generic;


public class MFUIDailyTaskPanel : MFUIFormBase, IComparer<BaseTask>, ITask
{
    //每日任务面板
    private const string ClassTag = "MFUIDailyTaskPanel | ";
    private const string FILEPATH = "/ui_edit/xml/renwu/meirirenwu.gui.xml";
    /// <summary>
    /// Size of the node pool. At most this many rows hold a node at once; OnEnterChild returns null
    /// for further rows until one exits.
    /// </summary>
    private const int CACHENODE_NUM = 8;

    private UILayout mMaskLayout;
    private float mMaskW;
    private float mMaskH;
    private float mMaskOffsetX;
    private float mMaskOffsetY;


    private UERoot mRoot;

    private UETextButton mBtnClose;
    private UEScrollPan mScrollPan;
    private UELabel mLbTaskTip;

    /// <summary>
    /// Refers to the list getTaskList returned, not a copy. Row gy shows mTaskList[gy].
    /// </summary>
    private List<BaseTask> mTaskList;
    /// <summary>
    /// Free row nodes. A node leaves the pool in OnEnterChild and returns in OnExitChild.
    /// </summary>
    private List<DailyTaskNode> mNodeList;

	public MFUIDailyTaskPanel()
    {
        Bounds = new CommonUI.Gemo.Rectangle2D(0f, 0f, (float)MFUISystem.UIStage.SCREEN_WIDTH, (float)MFUISystem.UIStage.SCREEN_HEIGHT);
        TouchStopHere = true;
        // LoadFile also runs Init, so widgets, listeners, data and the show animation are set up
        // before CreateMask fills the mask fields.
        LoadFile();
        CreateMask();

    }

    private void LoadFile()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile(FILEPATH) as UERoot;
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        AddChild(mRoot);
        Init();
    }

    public override uint GetID()
    {
        return UIFormIDs.eUIDailyTaskPanel;
    }

    public override void Init()
    {
        // FindCompment must set mScrollPan and mLbTaskTip before InitData uses them.
        FindCompment();
        AddListener();
        InitData();
        Show();
    }

    public override void UnInit()
    {
        RemoveListener();
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void Dispose()
    {
        // UnInit unregisters from the task system and clears the item-info callback before any
        // field is nulled.
        UnInit();
        mMaskLayout = null;
        mRoot = null;
        mBtnClose = null;
        mScrollPan = null;
        mLbTaskTip = null;
        if (mTaskList != null)
        {
            mTaskList.Clear();
            mTaskList = null;
        }
        if (mNodeList != null)
        {
            int len = mNodeList.Count;
            for (int i = 0; i < len; ++i)
            {
                mNodeList[i].RemoveFromParent(false);
                mNodeList[i].Dispose();
            }
            mNodeList.Clear();
            mNodeList = null;
        }
        base.Dispose();
    }

    protected override void FindCompment()
    {
        UECanvas cvs = mRoot.GetUI("Cvs_caifu") as UECanvas;
        cvs.X = -cvs.Width * 0.5f;
        cvs.Y = -cvs.Height * 0.5f;
        mBtnClose = mRoot.GetUI("BtnClose") as UETextButton;
        mBtnClose.OnTouchClick = OnCloseBtnClick;
        mScrollPan = mRoot.GetUI("Scp_neirong") as UEScrollPan;
        mLbTaskTip = mRoot.GetUI("tasktip") as UELabel;
        mLbTaskTip.Visible = false;
    }

    public override void Draw(Graphics g)
    {
        if (mMaskLayout != null)
        {
            // The mask is painted at its negative offset, so the enlarged rectangle stays centred.
            // The push and pop keep the translation out of later drawing.
            g.pushTransform();
            g.translate(mMaskOffsetX, mMaskOffsetY);
            mMaskLayout.Render(g, mMaskW, mMaskH);
            g.popTransform();
        }
    }

    private void AddListener()
    {
        GameSystem.GetInstance().GetTaskSystem().AddTaskListen(this);
        GameSystem.GetInstance().GetDailyTaskSystem().SetShowItemInfoCallBack(ShowItemInfoBox);
    }

    private void RemoveListener()
    {
        GameSystem.GetInstance().GetTaskSystem().RemoveTaskListen(this);
        GameSystem.GetInstance().GetDailyTaskSystem().SetShowItemInfoCallBack(null);
    }

    private void InitData()
    {
        List<BaseTask> taskList = GameSystem.GetInstance().GetTaskSystem().getTaskList();
        // A null or empty list shows the tip and returns early, leaving mNodeList null;
        // UpdateTaskData builds the pool later.
        if (taskList == null || taskList.Count == 0)
        {
            mLbTaskTip.Visible = true;
            return;
        }
        mLbTaskTip.Visible = false;
        mTaskList = taskList;
        mTaskList.Sort(this);
        // The pool must exist before InitScrollPan reads the first node's size.
        CreateCacheNode();
        InitScrollPan(taskList.Count);
    }

    private void UpdateTaskData()
    {
        List<BaseTask> taskList = GameSystem.GetInstance().GetTaskSystem().getTaskList();
        // A null or empty list shows the tip and sets zero rows. A null list then returns early
        // with mTaskList null.
        if (taskList == null || taskList.Count == 0)
        {
            mLbTaskTip.Visible = true;
            mScrollPan.SetRows(0);
        }
        else
        {
            mLbTaskTip.Visible = false;
        }
        mTaskList = taskList;
        if (mTaskList == null)
        {
            return;
        }
        mTaskList.Sort(this);
        // mNodeList is null when no pane has been built yet, so the pool and pane are built on the
        // first non-empty list.
        if (mNodeList == null)
        {
            if (mTaskList.Count > 0)
            {
                CreateCacheNode();
                InitScrollPan(mTaskList.Count);
            }
            return;
        }
        mScrollPan.SetRows(mTaskList.Count);
    }

    /// <summary>
    /// 初始化滑动
    /// </summary>
    private void InitScrollPan(int length)
    {
        mScrollPan.OnChildEnterBounds = OnEnterChild;
        mScrollPan.OnChildExitBounds = OnExitChild;
        DisplayNode node = mNodeList[0];
        // Row size comes from the first pooled node's bounds, and length is the row count.
        mScrollPan.Initialize(node.Bounds.width, node.Bounds.height, length, 1);
    }

    /// <summary>
    /// 初始化cache
    /// </summary>
    private void CreateCacheNode()
    {
        mNodeList = new List<DailyTaskNode>();
        for (int i = 0; i < CACHENODE_NUM; i++)
        {
            mNodeList.Add(new DailyTaskNode());
        }
    }

    private DisplayNode OnEnterChild(int gx, int gy)
    {
        // Returns null when the pool is empty or gy is past the last task. Example: with 8 pooled
        // nodes and 3 tasks, gy 0 to 2 get nodes and gy 3 gets null.
        if (mNodeList.Count > 0)
        {
            if (mTaskList.Count > gy)
            {
                DailyTaskNode node = mNodeList[0];
                mNodeList.RemoveAt(0);
                node.SetInfo(mTaskList[gy]);
                node.OnTouchClick = OnItemClick;
                return node;
            }
            return null;
        }
        else
        {
            return null;
        }
    }

    private void OnExitChild(int gx, int gy, DisplayNode obj)
    {
        // Nodes are appended while OnEnterChild takes from index 0, so the pool is first in, first
        // out.
        mNodeList.Add((DailyTaskNode)obj);
    }


    /// <summary>
    /// 创建遮罩
    /// </summary>
    private void CreateMask()
    {
        mMaskLayout = new UILayout(UILayoutStyle.Style.STATIC_PART_CENTER);
        mMaskLayout.Color = TextConstant.TIPS_MASK_COLOR;

        Image img = MFUICommon.CreateImage("bg_common_inner_C", "/static/", ".png");
        if (img != null)
        {
            mMaskLayout.SetImage(img, UILayoutStyle.Style.STATIC_PART_STRETCH, 20);
        }
        mMaskW = MFUISystem.UIStage.SCREEN_WIDTH * MFUISystem.UIStage.GetMaxStageScale();
        mMaskH = MFUISystem.UIStage.SCREEN_HEIGHT * MFUISystem.UIStage.GetMaxStageScale();
        // Example: screen width 960 and stage scale 1.5 give mMaskW 1440 and an offset of (960 -
        // 1440) / 2 = -240.
        mMaskOffsetX = (MFUISystem.UIStage.SCREEN_WIDTH - mMaskW) * 0.5f;
        mMaskOffsetY = (MFUISystem.UIStage.SCREEN_HEIGHT - mMaskH) * 0.5f;
    }

    public override void Show()
    {
        // Grows from scale 0.1 to 1 over a Duration of 0.4.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1;
        action.ScaleY = 1;
        action.Duration = 0.4f;
        action.TransitionsType = 6;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = 5;
        // CloseSelf runs from HideCallBack only after the shrink action finishes.
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    private void ShowItemInfoBox(GoodItemBase info)
    {
        MFItemOP.ShowItemInfoBox(info, this);
    }

    private void OnItemClick(DisplayNode node)
    {
        DailyTaskNode RTNode = node as DailyTaskNode;
        BaseTask task = RTNode.GetBaseTask();
        // Status 4 sends a submit request for task.id and keeps the panel open. Status 5 does
        // nothing. Any other status starts way-finding for the task and then hides the panel.
        if (task.status == 4)
        {
            //可提交
            GameSystem.GetInstance().GetTaskSystem().SendSubmitTaskRequest(task.id);
        }
        else if (task.status == 5)
        {
            //已提交
        }
        else
        {
            GameSystem.GetInstance().GetTaskSystem().WayFinding(task);
            OnCloseBtnClick(null);
        }
    }

    private void OnCloseBtnClick(DisplayNode sender)
    {
        // Closing is deferred: this starts the Hide animation, and CloseSelf follows in
        // HideCallBack.
        Hide();
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    public void UpdateCurrentTask(BaseTask task)
    {
    }

    public void UpdateTaskListUI(List<BaseTask> taskList)
    {
        // UpdateTaskData fetches the list from the task system itself.
        UpdateTaskData();
    }

    public int Compare(BaseTask x, BaseTask y)
    {
        return 0;
    }
}
