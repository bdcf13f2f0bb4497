/*
 * Full-screen panel listing tasks: the constructor loads a GUI XML layout, finds its widgets and
 * calls Init, which asks TaskSystem for the list and subscribes to its events. Each list response
 * is drawn into Cvs_renwu1, Cvs_renwu2 and so on, one canvas per task, with per-status button
 * behaviour, reward slots and a cloned colour background. Button clicks go back to TaskSystem
 * (execute, give up, refresh, add count), and its events redraw the list or update the counters.
 * Update runs a countdown that requests a new list when it expires, and Dispose removes every
 * subscription Init made.
 */
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;
using System.Collections.Generic;
using UnityEngine;
public class MFUIRewardTaskPanel : MFUIFormBase
{
    private const string TASK_IMAGE_PATH = "/Icon/xuanshangIcon/";

    private UERoot mRoot;
    private UETextButton mRefreshBtn;
    private UETextButton mCloseBtn;
    private UETextButton mAddBtn;
    private UETextButton mOpenRechargeBtn;

    private UELabel mRoleGoldLabel;
    private UELabel mRoleDiamondLabel;
    private UELabel mRoleBindDiamondLabel;
    private UELabel mFinishTime;
    private UELabel mResidueTimeLabel;
    private UELabel mFreePrompt;
    private UELabel mPriceLabel;
    private UEImageBox mDiamondImageBox;

    /// <summary>
    /// Count shown left of the slash in Txt_cishu; set from the response's acceptedNumber, lowered
    /// by one per submitted task and raised by one when the count is increased.
    /// </summary>
    private int mCurSurplusTime;
    private int mTotalTime;
    /// <summary>
    /// mConsumeDiamond is the price shown in the add-count prompt. mConsumeRefresh is the refresh
    /// cost: -1 (LIMIT) hides the free prompt, a value above 0 asks for confirmation and shows the
    /// price, and 0 refreshes without asking.
    /// </summary>
    private int mConsumeDiamond;
    private int mConsumeRefresh;
    private int mSurplusRefreshTime;
    private int mTotalRefreshTime;

    /// <summary>
    /// Countdown end in whole seconds of Time.realtimeSinceStartup; set to -1 once the countdown
    /// has fired, so Update sends one request per countdown.
    /// </summary>
    private long mSurplusTime;
    private byte mIsRefresh;

    private const int LIMIT = -1;
    private const int COST_REFRESH = 1;
    private const int REFRESH_TIME = 1;

    private bool mIsSetGray = false;
    /// <summary>
    /// Set in Init. The blink animation in ShowTaskContent runs only for responses handled after
    /// this flag has been cleared.
    /// </summary>
    private bool mIsFirstGetData;

    private BaseTask mCurTask;
    private List<BaseTask> mTaskList;
    private TaskSystem mTaskSys;
    private MFUITreasure mTreasure;
    /// <summary>
    /// Background images cloned in ShowTaskCanvas, kept so each redraw and Dispose can detach and
    /// dispose them; without this every redraw would stack another clone in Cvs_bg.
    /// </summary>
    private List<UEImageBox> mBackgroundImageList;
    /// <summary>
    /// mTreasure and the image list are created before LoadFile because LoadFile runs Init, which
    /// wires up the handlers that use them.
    /// </summary>
    public MFUIRewardTaskPanel() : base()
    {
        mTreasure = new MFUITreasure();
        mBackgroundImageList = new List<UEImageBox>();
        LoadFile();
    }

    protected override void CloseLoading()
    {
        base.CloseLoading();
    }


    /// <summary>
    /// The root must be loaded and added before Init, since FindCompment looks every widget up
    /// under mRoot.
    /// </summary>
    private void LoadFile()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/xuanshang/UI_xuanshangrenwu.gui.xml") as UERoot;
        AddChild(mRoot);
        Init();
    }
    override public bool IsDynamicUI()
    {
        return true;
    }
    override public bool IsFullScreen() { return true; }

    override public uint GetID()
    {
        return MFUIConstant.UI_ID_RewardTaskPanel;
    }

    private void InitTreasure()
    {
        mRoleGoldLabel = (mRoot.GetUI("lab_JB")as UELabel);
        mRoleDiamondLabel =(mRoot.GetUI("lab_ZS") as UELabel);
        mRoleBindDiamondLabel = (mRoot.GetUI("lab_BZ") as UELabel);
    }

    protected override void FindCompment()
    {
        mCloseBtn = (mRoot.GetUI("Btn_close")as UETextButton);;
        mRefreshBtn =(mRoot.GetUI("Btn_shuaxin")as UETextButton);;
        mFinishTime = (mRoot.GetUI("Txt_cishu") as UELabel);
		mAddBtn = (mRoot.GetUI("Btn_addcishu")as UETextButton);
		mResidueTimeLabel = (mRoot.GetUI("txt_daojishi")as UELabel);
        mFreePrompt = (mRoot.GetUI("Txt_mianfei") as UELabel);
        mDiamondImageBox = (mRoot.GetUI("Img_icon") as UEImageBox);
        mPriceLabel = (mRoot.GetUI("Txt_jiage") as UELabel);
        mOpenRechargeBtn = (mRoot.GetUI("btn_recharge") as UETextButton);
        mOpenRechargeBtn.OnTouchClick = GoRecharge;
		InitTreasure();
    }


    private void GoRecharge( DisplayNode sender)
    {
        VIPSystem system = GameSystem.GetGameSystem<VIPSystem>();
        system.OpenRechargePanel();
    }

    private void OnItemClick(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRoot);
    }

    /// <summary>
    /// The slot is cleared before adding, so redrawing the same canvas replaces the item instead of
    /// adding a second one. The count is written onto the passed item before it is wrapped.
    /// </summary>
    private void ShowProp(UECanvas taskCanvas, string imageName, ItemBase item, int num)
    {
        UECanvas itemCanvas = (taskCanvas.GetUI(imageName) as UECanvas);
        itemCanvas.Visible = true;
        itemCanvas.RemoveAllChildren(true);
        item.setItemNum(num);
        MFItem curItem = new MFItem(item);
        curItem.OnTouchBegin = OnItemClick;
        itemCanvas.AddChild(curItem);
    }

    /// <summary>
    /// The passed task is swapped for TaskSystem's copy with the same id, so status, reward and
    /// text come from that copy rather than the list entry.
    /// </summary>
    private void ShowTaskCanvas(UECanvas taskCanvas, BaseTask task)
    {
        task = mTaskSys.getBaseTask(task.id);
        //设置名称
        UELabel nameLabel = taskCanvas.GetUI("Txt_name") as UELabel;
        nameLabel.Text = task.name;
        //设置图标
        string icoName = task.icon;
        CommonUI.Display.Image img = MFUICommon.CreateImage(icoName, TASK_IMAGE_PATH);
        UEImageBox icon = taskCanvas.GetUI("Img_icon") as UEImageBox;
        icon.Layout.Style = CommonUI.Layout.UILayoutStyle.Style.LEFT_TOP;
        icon.SetImage(img);
        //设置任务描述
        UETextBoxHtml desc = taskCanvas.GetUI("Txt_desc") as UETextBoxHtml;
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(desc);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(task.desc, string.Empty, string.Empty, string.Empty, false);
        //设置下方按钮
        UETextButton btn = taskCanvas.GetUI("Btn_jieshou") as UETextButton;
        // ExecuteTask is the default click, and status 3 replaces it with GiveUpTask below. The
        // task goes in UserData so the shared handlers know which task was clicked.
        btn.OnTouchClick = ExecuteTask;
        btn.UserData = task;
        //设置按钮文字
        btn.SetButtonText(ItemManager.getInstance.gameDictMap.getValue("rewardtaskCondition", "gameDictMap1").getValue(task.status, "gameDictMap2"));
        //设置背景颜色
        UECanvas backgroupCanvas = taskCanvas.GetUI("Cvs_bg") as UECanvas;
        // The template name is Img_color plus the colour number, e.g. color 2 clones Img_color2
        // from the root; the clone is tracked for later disposal.
        UEImageBox imageNode = (mRoot.GetUI("Img_color" + task.color).Clone() as UEImageBox);
        imageNode.Visible = true;
        backgroupCanvas.AddChild(imageNode);
        mBackgroundImageList.Add(imageNode);
        //获取其他容器
        UEImageBox welldoneImg = taskCanvas.GetUI("Img_welldone") as UEImageBox;
        UEImageBox yilingquImg = taskCanvas.GetUI("Img_yilingqu") as UEImageBox;
        int taskStatus = task.status;
        if (taskStatus == 3)
        {
            btn.OnTouchClick = GiveUpTask;
        }
        UEImageBox blinkImg = taskCanvas.GetUI("Eff_lingqu") as UEImageBox;
        if (taskStatus == 4)
        {
            blinkImg.Visible = true;
        }
        else
        {
            blinkImg.Visible = false;
        }
        Dictionary<int, int> reward = task.reward;
        int index = 1;
        if (reward != null) //奖励
        {
            // Reward slots are filled in dictionary order as Cvs_item1, Cvs_item2 and so on. Slots
            // beyond the reward count are hidden.
            foreach (KeyValuePair<int, int> item in reward)
            {
                ShowProp(taskCanvas, "Cvs_item" + index, ItemManager.getInstance.getItem(item.Key), item.Value);
                index += 1;
            }
        }
        // The loop stops at the first name GetUI does not resolve to a canvas; e.g. with two
        // rewards it starts at Cvs_item3, so slots filled by an earlier draw with more rewards are
        // hidden too.
        UECanvas unusedSlot;
        while ((unusedSlot = taskCanvas.GetUI("Cvs_item" + index) as UECanvas) != null)
        {
            unusedSlot.Visible = false;
            index += 1;
        }
        // Status 5 always disables the button; status 2 is disabled only while some listed task
        // has status 3 or 4 (see CheckAcceptable).
        if (taskStatus == 5 || (!CheckAcceptable() && taskStatus == 2))
        {
            btn.Disable = true;
        }
        else
        {
            btn.Disable = false;
        }
        yilingquImg.Visible = false;
        // Img_welldone shows for status 4 and 5, Img_yilingqu only for 5.
        if (taskStatus == 4 || taskStatus == 5) //按钮态
        {
            if (taskStatus == 5)
            {
                yilingquImg.Visible = true;
            }
            welldoneImg.Visible = true;
        }
        else
        {
            welldoneImg.Visible = false;
        }
    }

    /// <summary>
    /// Detaches and disposes each tracked clone, then empties the list; does nothing when none are
    /// tracked.
    /// </summary>
    private void RemoveCloneImageBox()
    {
        if(mBackgroundImageList.Count > 0)
        {
            foreach (UEImageBox item in mBackgroundImageList)
            {
                item.RemoveFromParent(false);
                item.Dispose();
            }
            mBackgroundImageList.Clear();
        }
    }

    /// <summary>
    /// Old backgrounds are cleared first, then task i is drawn into Cvs_renwu(i+1), so the layout
    /// needs a canvas for every task in mTaskList.
    /// </summary>
    private void ShowTaskList()
    {
        RemoveCloneImageBox();
        for (int i = 0; i < mTaskList.Count; i++)
        {
            UECanvas taskCanvas = mRoot.GetUI("Cvs_renwu" + (i + 1)) as UECanvas;
            ShowTaskCanvas(taskCanvas, mTaskList[i]);
        }
        mTreasure.ShowTreasure(mRoleGoldLabel, mRoleDiamondLabel, mRoleBindDiamondLabel);
    }

    /// <summary>
    /// Returns false as soon as any listed task, read fresh from TaskSystem, has status 3 or 4; an
    /// empty list gives true.
    /// </summary>
    private bool CheckAcceptable()
    {
        foreach (BaseTask item in mTaskList)
        {
            BaseTask fullTask = mTaskSys.getBaseTask(item.id);
            int status = fullTask.status;
            if (status == 3 || status == 4)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Fills the refresh-button template with "(left/total)", e.g. 2 of 5 gives "(2/5)".
    /// </summary>
    private void ShowRefreshTime()
    {
        string btnDesc = ItemManager.getInstance.gameDictMap.getValue("activeRefreshTimes", "gameDictMap1").getValue(COST_REFRESH, "gameDictMap2");
        mRefreshBtn.SetButtonText(string.Format(btnDesc, "(" + mSurplusRefreshTime + "/" + mTotalRefreshTime + ")"));
    }

    /// <summary>
    /// Stores the response and redraws. The countdown end is the current time truncated to whole
    /// seconds plus refreshCountDown plus 10: at 100.7 s with a countdown of 50 it is 160.
    /// </summary>
    private void ShowTaskContent(RewardAnnouncementResponse response)
    {
        mTaskList = response.rewardTaskList;
        mTotalTime = response.totalAcceptNumber;
        mSurplusRefreshTime = response.surplusRefreshTime;
        mTotalRefreshTime = response.totalRefreshTime;
        ShowTaskList();
        mCurSurplusTime = response.acceptedNumber;

        mFinishTime.Text = mCurSurplusTime + TextConstant.GetValue(TextConstantName.SLASH) + mTotalTime; ;
        mSurplusTime = (int)Time.realtimeSinceStartup;
        mSurplusTime += (response.refreshCountDown + 10); 
        mConsumeRefresh = response.consumeDiamond;
        mConsumeDiamond = response.numConsumeDiamond;
        // A cost of 0 matches neither branch and leaves the prompt and price widgets as they were.
        if (mConsumeRefresh == LIMIT)
        {
			mFreePrompt.Visible = false;
        }
        else if (mConsumeRefresh > 0)
        {
            mIsRefresh = COST_REFRESH;
            mFreePrompt.Visible = false;
            mDiamondImageBox.Visible = true;
            mPriceLabel.Text = mConsumeRefresh + "";
        }
        mTreasure.ShowTreasure(mRoleGoldLabel, mRoleDiamondLabel, mRoleBindDiamondLabel);
        // For each task whose status in the response itself (not re-read from TaskSystem) is 2,
        // shows image_texiao and plays its animation.
        if (!mIsFirstGetData)
        {
            for (int i = 0; i < mTaskList.Count; i++)
            {
                UECanvas taskCanvas = mRoot.GetUI("Cvs_renwu" + (i + 1)) as UECanvas;
                UEImageBox blinkImg = taskCanvas.GetUI("image_texiao") as UEImageBox;
                int status = mTaskList[i].status;
                if (status == 2)
                {
                    blinkImg.Visible = true;
                    blinkImg.PlayAnimate(0, 1);
                }
            }
        }
        mIsFirstGetData = false;
    }

    private void GiveUpTask(DisplayNode sender)
    {
        mCurTask = sender.UserData as BaseTask;
        mTaskSys.SendGiveUpTaskRequest(mCurTask.id);
    }

    private void ExecuteTask(DisplayNode sender)
    {
        mCurTask = sender.UserData as BaseTask;
        TaskSystem system = GameSystem.GetInstance().GetTaskSystem();
        system.ExecuteTask(mCurTask);
    }

    /// <summary>
    /// count is the whole seconds left. When it reaches 0 while an end time is set, the label
    /// clears, mSurplusTime becomes -1 so this branch runs once, and a new list is requested with
    /// 0, whose response sets a new end time. Otherwise count is shown as hours, minutes and
    /// seconds, e.g. 3725 gives 01, 02, 05.
    /// </summary>
    protected override void Update(float delatTime)
    {
        int count = (int)(mSurplusTime - Time.realtimeSinceStartup);
        if (count <= 0 && mSurplusTime > 0)
        {
            mResidueTimeLabel.Text = string.Empty;
            mSurplusTime = -1;
            TaskSystem system = GameSystem.GetInstance().GetTaskSystem();
            system.SendRewardAnnouncementRequest(0);
        }
        else if (count > 0)
        {
            string hour = (count / 3600).ToString("D2");
            string min = ((count % 3600) / 60).ToString("D2");
            string second = (count % 60).ToString("D2");
            mResidueTimeLabel.Text = string.Format(TextConstant.GetValue(TextConstantName.SPIRIT_TIME_LEFT), hour, min, second);
        }
    }
    /// <summary>
    /// FindCompment must run first, because the button handlers below are assigned to widgets it
    /// finds. The list request goes out before the handlers are added, and every subscription made
    /// here is removed in Dispose.
    /// </summary>
    public override void Init()
    {
        FindCompment();
        mTaskSys = GameSystem.GetInstance().GetTaskSystem();
        mTaskSys.SendRewardAnnouncementRequest(0);
        mTaskSys.OnGetDailyTaskList += ShowTaskContent;
        mTaskSys.OnAcceptTaskEvent += AcceptTaskCallback;
        mTaskSys.OnWayFindingEvent += CloseCallback;
        mTaskSys.OnSubmitTaskEvent +=RefreshTaskList;
        mTaskSys.OnGiveUpTaskEvent += ShowTaskList;
        mTaskSys.OnAddRewardTaskNumEvent += RefreshTaskNum;
        mRefreshBtn.OnTouchClick = Refresh;
        mCloseBtn.OnTouchClick = CloseCallback;
        mAddBtn.OnTouchClick = AddRewardTask;
        CharacterSystem characterSystem = GameSystem.GetGameSystem<CharacterSystem>();
        characterSystem.OnCurrencyNotify += UpdateGoldAndDiamond;

        mIsFirstGetData = true;
    }
    private void UpdateGoldAndDiamond()
    {
		mTreasure.ShowTreasure(mRoleGoldLabel, mRoleDiamondLabel, mRoleBindDiamondLabel);
    }
    private void AcceptTaskCallback(bool check)
    {
        ShowTaskList();
    }

    /// <summary>
    /// Builds a message with two string parameters and shows it, handing confirmEvent to
    /// HerosPrompt as the confirm handler.
    /// </summary>
    private void PromptInfo(int msgId, string parm1, string parm2,MFAlertEventHandler confirmEvent = null)
    {
        Message msg=new Message();
        msg.id = msgId;
        msg.strParam = new string[2];
        msg.strParam[0] = parm1;
        msg.strParam[1] = parm2;
        HerosPrompt.Prompt(msg, confirmEvent);
    }

    /// <summary>
    /// The confirm handler sends the count request; the price shown comes from the last response or
    /// from RefreshTaskNum.
    /// </summary>
    private void AddRewardTask(DisplayNode sender)
    {
        PromptInfo(60300041, 20100002 + string.Empty, mConsumeDiamond.ToString(), SendAddNumRequest);
    }
    
    private void SendAddNumRequest(DisplayNode sender)
    {
        mTaskSys.SendDailyTaskNumRequest();
    }

    /// <summary>
    /// Both sides of the counter grow by one, and the returned price becomes the one offered in the
    /// next prompt.
    /// </summary>
    private void RefreshTaskNum(int price)
    {
        mTotalTime++;
        mCurSurplusTime++;
        mConsumeDiamond = price;
        mFinishTime.Text = mCurSurplusTime + TextConstant.GetValue(TextConstantName.SLASH) + mTotalTime;
        mTreasure.ShowTreasure(mRoleGoldLabel, mRoleDiamondLabel, mRoleBindDiamondLabel);
    }

    private void SendRefreshRequest(DisplayNode sender = null)
    {
        GameSystem.GetInstance().GetTaskSystem().SendRewardAnnouncementRequest(1);
    }

    /// <summary>
    /// Refresh requests use 1, while Init and the countdown use 0.
    /// </summary>
    private void Refresh(DisplayNode sender)
    {
        if (mConsumeRefresh > 0)
        {
            PromptInfo(60300108, 20100002 + string.Empty, mConsumeRefresh + string.Empty, SendRefreshRequest);
        }
        else
        {
            SendRefreshRequest();
        }
    }

    protected override void CloseSelf()
    {
        base.CloseSelf();
    }

    /// <summary>
    /// Close-button handler; it also clears the last clicked task.
    /// </summary>
    private void CloseCallback(DisplayNode sender)
    {
        mCurTask = null;
        CloseSelf();
    }

    /// <summary>
    /// Way-finding event handler: closes the panel, then passes on mCurTask, the task last set by
    /// ExecuteTask or GiveUpTask.
    /// </summary>
    private void CloseCallback(bool isCheck)
    {
        CloseSelf();
        TaskSystem system = GameSystem.GetInstance().GetTaskSystem();
        system.WayFinding(mCurTask);
    }

    private void CloseCallback()
    {
        CloseSelf();
    }

    /// <summary>
    /// Submit event handler: lowers the shown count by one, redraws the list and shows message
    /// 60300046.
    /// </summary>
    private void RefreshTaskList(BaseTask baseTask)
    {
        mCurSurplusTime--;
        ShowTaskList();
        HerosPrompt.Prompt(new Message() { id = 60300046});
        mFinishTime.Text = mCurSurplusTime + TextConstant.GetValue(TextConstantName.SLASH) + mTotalTime;
    }
    /// <summary>
    /// Removes each of the seven subscriptions made in Init and disposes the cloned backgrounds
    /// before the base class disposes the panel.
    /// </summary>
    override public void Dispose()
    {
        mTaskSys.OnGetDailyTaskList-= ShowTaskContent;
        mTaskSys.OnAddRewardTaskNumEvent -= RefreshTaskNum;
        mTaskSys.OnSubmitTaskEvent -= RefreshTaskList;
        mTaskSys.OnWayFindingEvent -= CloseCallback;
        mTaskSys.OnGiveUpTaskEvent -= ShowTaskList;
        mTaskSys.OnAcceptTaskEvent-= AcceptTaskCallback;
        CharacterSystem characterSystem = GameSystem.GetGameSystem<CharacterSystem>();
        characterSystem.OnCurrencyNotify -= UpdateGoldAndDiamond;
        RemoveCloneImageBox();
        base.Dispose();
    }

}
