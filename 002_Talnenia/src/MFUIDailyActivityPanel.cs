/*
 * Shows daily activity progress: a gauge and a number for current against total activity, a row of
 * treasure chests tied to score thresholds, and a scrolling list of activity tasks. Construction
 * loads the layout, registers handlers on DailyActivitySystem and TaskSystem, and then requests
 * data. The 5653 reply is cached in mGetActivityInfoResponse and drives UpdateActivityValue, which
 * redraws the gauge, the chests and the task rows; a submitted task adds to the cached total and
 * reruns that redraw. Clicking an eligible chest sends a box request keyed by its threshold, and a
 * successful 5655 reply sets that chest to 3 and redraws it after an animation. Pressing a chest
 * whose status is neither 2 nor 3 shows MFUITreasureRewardTips until the touch ends, moves or
 * leaves.
 */
using System;
using System.Collections.Generic;

using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Action;

using Talnenia.Net;

using CommonUI.Editor.UI;
using CommonUI.Editor;
using CommonUI.Gemo;
using CommonUI.Display;
using UnityEngine;


public class MFUIDailyActivityPanel : MaskScreenUI
{
	private const string ClassTag = "MFUIDailyActivityPanel | ";

    private const string ICONPATH = "/dynamic/guanqia/";
    private const string FILEPATH = "/ui_edit/xml/huoyuedu/huoyuedu.gui.xml";

    /// <summary>
    /// Size of mTreasureArray; a chest index of 20 or more would fall outside it.
    /// </summary>
    private const int TREASURE_NUM = 20;
    #region ui component
    private UERoot mRoot;
    private UETextButton mBtnClose;
    private UELabel mLbCurActivityValue;
    private UEGauge mGauge;
    private UEScrollPan mScrollPan;
    #endregion
    private List<BaseTask> mDataList;
    /// <summary>
    /// Maps each chest threshold, which is also sent as the box request id, to a status byte.
    /// Status 2 makes the chest clickable with a glitter, 3 shows Img_already with no input, and
    /// other values show Img_normal.
    /// </summary>
    private Dictionary<int, byte> mTreasureInfolist;
    private short mTotalActivityValue;
    private List<UECanvas> mRewardCvsList = new List<UECanvas>();
    private List<DailyActivityListNode> mNodeList = new List<DailyActivityListNode>();
    /// <summary>
    /// Rows detached by a rebuild wait here until CleanList disposes them when the panel is
    /// disposed.
    /// </summary>
    private List<DailyActivityListNode> mOldNodeList = new List<DailyActivityListNode>();
    /// <summary>
    /// Cached 5653 reply; later redraws and chest previews read its currentActive and
    /// treasureRewardList.
    /// </summary>
    private GetDailyActivityInfoResponse mGetActivityInfoResponse = null;
    private TaskSystem mTaskSys;
    private const float PERCENT_UPPER_LIMIT = 1.0f;
    private MFUITreasureRewardTips mTreasureRewardTips;

    private int[] mTreasureArray = new int[TREASURE_NUM];

    private DailyActivitySystem mDailyActivitySys = null;

    public MFUIDailyActivityPanel()
    {
        // Bounds must be set before LoadFile, which centers mRoot on half of them.
        Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);

        TouchStopHere = true;
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile(FILEPATH);
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.setSize(PERCENT_UPPER_LIMIT, PERCENT_UPPER_LIMIT);
        this.AddChild(mRoot);

        CreateMask();

        FindCompment();
        // Init registers the message handler before GetActivityData sends the request, so the
        // reply has a handler waiting.
        Init();

        GetActivityData();
    }

    public override uint GetID()
    {
        return 40120400u;
    }

    protected override void FindCompment()
    {
        UECanvas mainCvs = mRoot.GetUI("mainCvs") as UECanvas;
        // Offsetting mainCvs by half its size centers it on mRoot, which sits at the screen
        // center.
        mainCvs.X = -mainCvs.Width * 0.5f;
        mainCvs.Y = -mainCvs.Height * 0.5f;

        mBtnClose = mRoot.GetUI("Btn_close") as UETextButton;
        mBtnClose.OnTouchClick = OnCloseBtnClick;

        mLbCurActivityValue = mRoot.GetUI("Txt_huoyuedu") as UELabel;
        mGauge = mRoot.GetUI("Gg_jindutiao") as UEGauge;
    }

    public override void Init()
    {
        mDailyActivitySys = GameSystem.GetInstance().GetDailyActivitySystem();
        AddListener();
        SetGaugeValue(0f);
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

    protected override void BeginTutoial()
    {

    }

    public override void Dispose()
    {
        // Handlers come off first so later replies or task events no longer call into this panel.
        UnInit();
        CleanList();

        mRoot = null;
        mBtnClose = null;
        mLbCurActivityValue = null;
        mGauge = null;
        mScrollPan = null;

        if (mDataList != null)
        {
            mDataList.Clear();
            mDataList = null;
        }
        if (mTreasureInfolist != null)
        {
            mTreasureInfolist.Clear();
            mTreasureInfolist = null;
        }

        if(mTreasureRewardTips != null)
        {
            mTreasureRewardTips.Dispose();
        }
        base.Dispose();
    }

    private void CleanList()
    {
        if (mRewardCvsList != null)
        {
            int length = mRewardCvsList.Count;
            for (int i = 0; i < length; i++)
            {
                mRewardCvsList[i].RemoveFromParent(false);
                mRewardCvsList[i].Dispose();
            }
            mRewardCvsList.Clear();
            mRewardCvsList = null;
        }

        if (mNodeList != null)
        {
            int length = mNodeList.Count;
            for (int i = 0; i < length; i++)
            {
                mNodeList[i].RemoveFromParent(false);
                mNodeList[i].Dispose();
            }
            mNodeList.Clear();
            mNodeList = null;
        }

        if (mOldNodeList != null)
        {
            int length = mOldNodeList.Count;
            for (int i = 0; i < length; i++)
            {
                // Old rows were already detached during a rebuild, so they only need disposing.
                mOldNodeList[i].Dispose();
            }
            mOldNodeList.Clear();
            mOldNodeList = null;
        }
    }

    private void AddListener()
    {
        // Plain assignment replaces any handler already on the system, while the task event uses
        // += and must be undone in RemoveListener.
        mDailyActivitySys.OnMsgHandle = OnHandleSystemMsg;
        mTaskSys = GameSystem.GetGameSystem<TaskSystem>();
        mTaskSys.OnSubmitTaskEvent += RefreshTreasureInfo;
    }

    private void RemoveListener()
    {
        mDailyActivitySys.OnMsgHandle = null;
        mTaskSys.OnSubmitTaskEvent -= RefreshTreasureInfo;
    }

    public override void Draw(Graphics g)
    {

    }

    public override void Show()
    {
        // Grows mRoot from 0.1 to full scale over 0.4 seconds.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = 0.40f;
        action.TransitionsType = 6;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        // Shrinks back to 0.1 over 0.3 seconds, and HideCallBack closes the panel only once that
        // finishes.
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.30f;
        action.TransitionsType = 5;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// A submitted task adds its activity value to the cached total and swaps in the updated task,
    /// then redraws everything. It needs a cached info response, so it does nothing if a task is
    /// submitted before the first 5653 reply arrives.
    /// </summary>
    private void RefreshTreasureInfo(BaseTask task)
    {
        if (mGetActivityInfoResponse == null) return;
        mGetActivityInfoResponse.currentActive += mDailyActivitySys.GetActivityValue(task.reward);
        // Removing and re-adding moves the updated task to the end of the list; sortActivityTask
        // reorders it when UpdateActivityValue rebuilds the rows. Breaking right after the change
        // keeps the foreach from continuing over the modified list.
        foreach (BaseTask item in mDataList)
        {
            if (item.id == task.id)
            {
                mDataList.Remove(item);
                mDataList.Add(task);
                break;
            }
        }
        UpdateActivityValue(mGetActivityInfoResponse);
    }

    #region event
    private void OnCloseBtnClick(DisplayNode sender)
    {
        Hide();
    }
    /// <summary>
    /// 淡出动画播放完毕后，关闭界面
    /// </summary>
    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    private void InitScrollPan(int length)
    {
        if (mScrollPan == null)
        {
            mScrollPan = mRoot.GetUI("Scp_01") as UEScrollPan;
        }

        // Rows are built before Initialize so the first row's size is known.
        InitScrollPanChildren();

        mScrollPan.OnChildEnterBounds = OnEnterChild;
        mScrollPan.OnChildExitBounds = OnExitChild;

        // Every row shares the size of the first node.
        if (mNodeList.Count == 0) return;
        DisplayNode child = mNodeList[0];
        mScrollPan.Initialize(child.Bounds.width, child.Bounds.height, length, 1);
    }

    private void InitScrollPanChildren()
    {
        UECanvas CvsTemp = mRoot.GetUI("Cvs_neirong1") as UECanvas;
        // The response's tasks are handed to the task system, and the sorted list it returns
        // replaces mDataList for display.
        mTaskSys.addTask(mDataList);
        mDataList = mTaskSys.sortActivityTask(mDataList);
        // Cvs_neirong1 is only a template cloned for each row, so it stays hidden; existing rows
        // are detached and parked in mOldNodeList rather than disposed.
        CvsTemp.Visible = false;
        if (mNodeList.Count != 0)
        {
            foreach (DailyActivityListNode nodeTemp in mNodeList)
            {
                nodeTemp.RemoveFromParent(false);
                mOldNodeList.Add(nodeTemp);
            }
        }
        mNodeList.RemoveRange(0, mNodeList.Count);

        for (int i = 0; i < mDataList.Count; i++)
        {
            DailyActivityListNode node = new DailyActivityListNode();
            node.SetMainCvs(CvsTemp.Clone() as UECanvas, mRoot);
            node.SetInfo(mDataList[i], i);
            mNodeList.Add(node);
            mScrollPan.AddChild(node);
            // Rows stack downward by their own height: with 80-pixel rows, row 2 sits 160 below
            // the template's position.
            node.SetLocation(node.X, node.Y + i * node.Height);
        }
    }

    private DisplayNode OnEnterChild(int gx, int gy)
    {
        return null;
    }

    private void OnExitChild(int gx, int gy, DisplayNode obj)
    {
        mNodeList.Add((DailyActivityListNode)obj);
    }

    private void OnHandleSystemMsg(Protocol msg)
    {
        // Replies are dispatched by message id, and any other id is ignored.
        switch (msg.MessageId())
        {
            case 5653:
                OnHandleGetDailyActivityInfoResponse((GetDailyActivityInfoResponse)msg);
                break;
            case 5655:
                OnHandleGetTreasureBoxResponse((GetTreasureBoxResponse)msg);
                break;
            default:
                break;
        }
    }

    private void OnHandleGetDailyActivityInfoResponse(GetDailyActivityInfoResponse response)
    {
        // Clears tasks of type 4 from the task system before UpdateActivityValue hands it this
        // reply's task list through addTask.
        mTaskSys.deleteTaskByType(4);
        mGetActivityInfoResponse = response;
        UpdateActivityValue(response);
        // Calls the base tutorial step directly, bypassing this class's empty override, once the
        // data is shown.
        base.BeginTutoial();
    }

    private void OnHandleGetTreasureBoxResponse(GetTreasureBoxResponse response)
    {
        if (response.Success)
        {
            FindChestByID(response.rewardID);
        }
        else
        {
            // On failure the server's message is prompted and no chest changes.
            HerosPrompt.Prompt(response.messageTips);
        }
    }

    #endregion

    private void GetActivityData()
    {
        mDailyActivitySys.SendGetDailyActivityInfoRequest();
    }

    private void InitRewardList(int len)
    {
        // Appends Cvs_reward1 to Cvs_rewardlen in order, so the m-th dictionary entry pairs with
        // Cvs_reward(m+1).
        for (int i = 1; i <= len; i++)
        {
            UECanvas cvs = mRoot.GetUI("Cvs_reward" + i) as UECanvas;
            mRewardCvsList.Add(cvs);
        }
    }

    private void UpdateActivityValue(GetDailyActivityInfoResponse response)
    {
        SetCurrentActivityValue(response.currentActive);

        float percent = 0;
        // Fraction of the total rounded to two places: 50 of 150 gives 0.33, and 130 of 120 gives
        // 1.08, which SetGaugeValue clamps to 1.0.
        percent = (float)response.currentActive / response.totalActive;
        percent = (float)Math.Round(percent, 2);
        SetGaugeValue(percent);

        mTreasureInfolist = response.mList;
        // The system keeps the same dictionary, so status changes made here are visible to it.
        mDailyActivitySys.treasureInfolist = mTreasureInfolist;
        if (mTreasureInfolist == null) return;
        int length = mTreasureInfolist.Count;

        InitRewardList(length);

        mTotalActivityValue = (short)response.totalActive;

        int m = 0;
        int position = 0;

        foreach(KeyValuePair<int, byte> valuePair in mTreasureInfolist)
        {
            // SetBoxInfo raises the status only on its own copy, so its return value tells which
            // threshold became newly eligible.
            int activateID = SetBoxInfo(mRewardCvsList[m], valuePair.Key, valuePair.Value, m, mTotalActivityValue);
            if (position == 0)
            {
                position = activateID;
            }
            m++;
        }
        // Only the first eligible key in enumeration order is written back as 2. Example: keys 20,
        // 40 and 60 with statuses 0, 3 and 0 and a currentActive of 50 return 20, 0 and 0, so
        // entry 20 becomes 2.
        if (position != 0)
        {
            mTreasureInfolist[position] = (byte)2;
        }

        // Task rows are rebuilt on every redraw, including ones caused by a task submit.
        mDataList = response.mNodeInfoList;
        if (mDataList != null) {
            InitScrollPan(mDataList.Count);
        }
    }

    private void SetCurrentActivityValue(int value)
    {
        mLbCurActivityValue.Text = value + string.Empty;
    }

    private void SetGaugeValue(float percent)
    {
        if (percent > PERCENT_UPPER_LIMIT)
        {
            percent = PERCENT_UPPER_LIMIT;
        }
        mGauge.Percent = percent;
    }

    private int SetBoxInfo(UECanvas mainCvs, int score, byte activityStatus, int index, short totalNumber)
    {
        int activityID = 0;
        // Reaching the threshold swaps Txt_an for Txt_liang, while below it those labels keep
        // their earlier visibility. A status below 2 is raised to 2 locally, and the threshold is
        // returned.
        if (score <= mGetActivityInfoResponse.currentActive)
        {
            mainCvs.GetUI("Txt_liang").Visible = true;

            mainCvs.GetUI("Txt_an").Visible = false;

            if (activityStatus < 2)
            {
                activityStatus = 2;
                activityID = score;
            }

        }

        UEImageBox unReceivedImgBox = mainCvs.GetUI("Img_already") as UEImageBox;
        UEImageBox receivedImgBox = mainCvs.GetUI("Img_normal") as UEImageBox;
        UEImageBox glitterImgBox = mainCvs.GetUI("Eff_enough") as UEImageBox;

        // All three images are hidden first so that exactly one of them ends up visible for the
        // chosen status.
        unReceivedImgBox.Visible = false;
        receivedImgBox.Visible = false;
        glitterImgBox.Visible = false;

        // Every chest starts with the long-press preview handlers, and the status branches below
        // may drop the preview start and set a click.
        mainCvs.OnTouchBegin = OnGet_Long;
        mainCvs.OnTouchEnd = OnGet_End;
        mainCvs.OnTouchOut = OnGet_End;
        mainCvs.OnTouchMove = OnGet_End;
        mainCvs.UserData = index;
        // Remembers the threshold so the preview text can show it.
        mTreasureArray[index] = score;
        if (activityStatus == 2)
        {
            //play glittering effect
            glitterImgBox.Visible = true;
            mainCvs.OnTouchClick = OnChestClick;
            mainCvs.OnTouchBegin = null;
            // UserTag carries the threshold that OnChestClick sends as the box request id.
            mainCvs.UserTag = score;
        }
        else if (activityStatus == 3)
        {
            mainCvs.OnTouchBegin = null;
            mainCvs.OnTouchClick = null;
            unReceivedImgBox.Visible = true;
        }
        else
        {
            receivedImgBox.Visible = true;
        }
        return activityID;
    }

    #region menu by finger
    private void OnGet_Long(DisplayNode sender)
    {
        int i = (int)((UICompment)sender).UserData;
        if(mTreasureRewardTips == null)
        {
            mTreasureRewardTips = new MFUITreasureRewardTips();
        }
        // UserData is the chest index, used both in treasureRewardList and in mTreasureArray.
        mTreasureRewardTips.ShowItem(mGetActivityInfoResponse.treasureRewardList[i]);
        string desc = ItemManager.getInstance.gameDictMap.getValue("activeValueReward", 
            "gameDictMap1").getValue(1, "gameDictMap2");
        if(desc != null)
        {
            // The dictionary text is a format string filled with the chest's threshold; without
            // it, no description is set.
            string strOut = string.Format(desc, mTreasureArray[i]);
            mTreasureRewardTips.SetRewardDesc(strOut);
        }
        mRewardCvsList[i].AddChild(mTreasureRewardTips);
        // Centers the preview on the chest, then shifts it 80 left and 105 down.
        mTreasureRewardTips.GetShow().X = mRewardCvsList[i].Width/2 - mTreasureRewardTips.GetShow().Width/2 - 80;
        mTreasureRewardTips.GetShow().Y = mRewardCvsList[i].Height/2 - mTreasureRewardTips.GetShow().Height / 2 + 105;
    }

    private void OnGet_End(DisplayNode sender)
    {
        if(mTreasureRewardTips != null)
        {
            int i = (int)((UICompment)sender).UserData;
            // The preview is disposed rather than hidden, so the next press builds a new one.
            mTreasureRewardTips.RemoveFromParent(true);
            mTreasureRewardTips.Dispose();
            mTreasureRewardTips = null;
        }
    }
    #endregion

    private void OnChestClick(DisplayNode sender)
    {
        UECanvas TreasureBox = sender as UECanvas;

        CommonUI.Sound.SoundManager.GetInstance().PlaySound("signButton");

        mDailyActivitySys.SendGetTreasureBoxRequest(TreasureBox.UserTag);
    }

    private void FindChestByID(int targetID)
    {
        byte receiveStatus = 3;

        if (mTreasureInfolist != null)
        {
            // Counts the dictionary position to find the matching canvas, relying on the same
            // enumeration order that was used when the canvases were assigned.
            int Cvsindex = 0;
            foreach (KeyValuePair<int, byte> treasureInfo in  mTreasureInfolist)
            {
                if (treasureInfo.Key == targetID)
                {
                    mTreasureInfolist[targetID] = receiveStatus;

                    UEImageBox glitterImgBox = mRewardCvsList[Cvsindex].GetUI("Eff_enough") as UEImageBox;
                    //play glittering effect
                    glitterImgBox.Visible = true;
                    // After the glitter animation plays once, SetBoxInfo redraws the chest with
                    // status 3, which hides the glitter and removes its click.
                    glitterImgBox.PlayAnimate(1, 1, delegate(UIImageBox a)
                    {
                        SetBoxInfo(mRewardCvsList[Cvsindex], treasureInfo.Key, receiveStatus, Cvsindex, mTotalActivityValue);
                        
                    });
                    break;
                }
                Cvsindex++;
            }
        }
    }
}
