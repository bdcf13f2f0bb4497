/*
 * Keeps the client's copy of the player's tasks in step with server task messages and turns it
 * into scene behaviour: NPC markers, the tracked-task icon and effect, NPC dialogs and automatic
 * pathing. Task responses arrive through HandleOnRecvData and flow into addTask, updateTask,
 * delTask or GiveUpTask, each of which rebuilds the sorted taskList and then re-marks every
 * registered NPC. allTaskMap is the store keyed by task id, while taskList and npcTaskMap are
 * views rebuilt from it. wayFindingInfo records whether the player is walking under task
 * navigation, so that arrival at an NPC opens the matching task instead of the normal menu. Most
 * requests show a loading overlay that the matching response handler hides, and the dialog panels
 * exist only after a region scene has been prepared.
 */
using Assets.Scripts.Game.Story.Base;
using Talnenia.Net;

using CommonUI.Editor.UI;
using CommonUI.Node;

using static RichTextHtml;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using CommonUI.UI;
using Application = UnityEngine.Application;
using Debug = UnityEngine.Debug;
using Vector3 = UnityEngine.Vector3;




/// <summary>
/// Registers itself with RegionAPI as both region handler and cell handler in the constructor and
/// removes both in Dispose, so scene loads, NPC creation and NPC arrival events reach it for its
/// whole lifetime.
/// </summary>
public class TaskSystem : GameSystemBase, IGuideManager, IRegionCellHandler, IRegionHandler, IStoryManager
{
    #region 变量


    //任务剧情控制lua
    private TaskLuaManager taskLua = null;
    //指引剧情控制lua
    private GuideLuaManager mGuideLuaManager;

    //NPC对话菜单请求数据
    private NpcMenuResponse m_NpcMenuResponse = new NpcMenuResponse();
    //点选npc进入场景前重新设置changeCity2findNpc的Npc编号
    private int changeCity2findNpc = 0;

    #region PUBLIC
    //NPC对应的任务
    public Dictionary<int, List<BaseTask>> npcTaskMap = new Dictionary<int, List<BaseTask>>();

    //体力领取请求完成之后 这里保存了所有的任务消息包
    public RewardAnnouncementResponse rewardTaskRes;
    #endregion

    #region PRIVATE

    //任务监听列表
    internal List<ITask> mITaskList = new List<ITask>();

    /// <summary>
    /// A view of allTaskMap rebuilt by sortTask. Status-5 and type-4 tasks are left out, the rest
    /// are ordered by compare, and a type-1 task is placed first. getTaskList hands out this same
    /// instance, so callers holding it see later rebuilds.
    /// </summary>
    private List<BaseTask> taskList = new List<BaseTask>();
    /// <summary>
    /// The store of known tasks, keyed by id. addTask ignores ids already present. updateTask,
    /// getNpcByTaskId and HandleAcceptTaskResponse index it directly and throw for an unknown id,
    /// while getBaseTask returns null instead.
    /// </summary>
    private Dictionary<int, BaseTask> allTaskMap = new Dictionary<int, BaseTask>();

    #endregion

    #region 手工任务动画
    /// <summary>
    /// Largest distance, in world units, allowed between the player and an AvatarNpc when
    /// OnCellIdled handles arrival. Beyond it the interaction is dropped and an error is logged.
    /// </summary>
    private const float DISTANCE = 3.5f;
    /// <summary>Daily task states (dailyActivityCondition keys): not accepted, done, reward taken.</summary>
    public const int STATUS_NOT_ACCEPT = 0;
    public const int STATUS_FINISH = 2;
    public const int STATUS_ACCEPT_REWARD = 3;
    private const string TASK_XML_PATH = "/script/task/task_guide.xml";
    private const string TASK_ROOT_NAME = "task_guides";
    private const string TASK_GUIDE_ID = "taskGuide";
    private const string TASK_GUIDE_IMAGE = "guideImage";
    private const string LEVEL_ICON = "IMG_PTFB_000";
    /// <summary>
    /// Folder passed together with the chosen icon name to OnSetGuideAvatarEvent by SetGuideAvatar.
    /// </summary>
    private const string GUIDE_ICON_PATH = "/static/zhuUI/icon/";

    //接受任务获得奖励弹出框
    private TaskAcceptTips mTaskAccpetAni;
    //提交任务获得奖励弹出框
    private TaskCompleteTips mTaskCompleteAni;
    //显示NPC，编辑器版
    private MFUINpcDialogPanel mNpcDialogPanel;
    //显示NPC，编辑器版
    private MFUITaskTalk mTaskTalkPanel;

    //追踪任务播放的动画(此动画是任务图标上的动画，在led界面上)
    public event PlayTraceAnimationEventHandler OnPlayTraceAnimationEvent;
    //设置任务图标、名称
    public event SetGuideEventHandler OnSetGuideAvatarEvent;
    //设置任务每日刷新时间
    public event DailyTaskListEventHandler OnGetDailyTaskList;
    //接受与任务完成之后的回调
    public event AcceptTaskHandler OnAcceptTaskEvent;

    /// <summary>
    /// Raised by HandleRewardNumAdd with the response's numConsumeDiamond, and only after a
    /// successful bounty-count increase.
    /// </summary>
    public event AddRewardTaskNumHandler OnAddRewardTaskNumEvent;

    //收到导航包之后的回调
    public event WayFindingHandler OnWayFindingEvent;
    //提交NPC任务的处理
    public event SubmitTaskHandler OnSubmitTaskEvent;
    //放弃任务
    public event GiveUpTaskHandler OnGiveUpTaskEvent;

    //寻径任务数据钩子
    WayFindingInfo wayFindingInfo;

    #endregion

    #region TaskHUD
    /// <summary>
    /// Raised by PlayTaskEffect with the same isPlay value as OnPlayTraceAnimationEvent. That value
    /// has already been forced to false when no task qualifies for tracking.
    /// </summary>
    public event PlayAnimationEventHandler OnPlayAnimationEvent;
    /// <summary>
    /// Receives the icon name chosen by SetGuideAvatar and GUIDE_ICON_PATH as the folder.
    /// </summary>
    public delegate void SetGuideEventHandler(string avatarImgName, string avatarImgPath);
    #endregion

    #endregion

    #region 委托
    public delegate void PlayAnimationEventHandler(bool isPlay);

    /// <summary>
    /// 跟踪动画播放委托
    /// </summary>
    /// <param name="isPlay"></param>
    /// <param name="isTouchAvatar"></param>
    public delegate void PlayTraceAnimationEventHandler(bool isPlay, bool isTouchAvatar = false);


    /// <summary>
    /// 自动改变任务状态之后的回调
    /// </summary>
    /// <param name="task"></param>
    public delegate void SubmitTaskHandler(BaseTask task);

    /// <summary>
    /// Receives the diamond amount that HandleRewardNumAdd reads from the server response.
    /// </summary>
    public delegate void AddRewardTaskNumHandler(int price);

    public delegate void WayFindingHandler();

    /// <summary>
    /// Receives the whole bounty response after its task list has been loaded into allTaskMap.
    /// </summary>
    public delegate void DailyTaskListEventHandler(RewardAnnouncementResponse response);

    /// <summary>
    /// HandleAcceptTaskResponse passes false here when a type-3 (bounty) task has been accepted.
    /// </summary>
    public delegate void AcceptTaskHandler(bool isCheck);

    public delegate void GiveUpTaskHandler();
    #endregion

    public TaskSystem()
    {
        RegionAPI.AddHandler(this);
        RegionAPI.AddCellHandler(this);
    }

    #region 初始化

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// 发送悬赏次数增加请求
    /// </summary>
    /// <param name="sender"></param>
    void SendDailyTaskNumRequest(MFUIAlertViewNew sender)
    {
        // The alert sender is ignored, so this sends exactly what the parameterless overload
        // sends.
        SendDailyTaskNumRequest();
    }

    public void AddTaskListen(ITask task)
    {
        // A plain list: the same listener added twice is held twice, and each RemoveTaskListen
        // call takes out one entry.
        mITaskList.Add(task);
    }

    public void RemoveTaskListen(ITask task)
    {
        mITaskList.Remove(task);
    }
    #endregion

    #region 消息处理
    /// <summary>
    /// Routes each incoming protocol by its message id to a handler, casting it to the response
    /// type paired with that id. Ids that are not listed are ignored.
    /// </summary>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            //任务列表
            case 5633:
                HandleTaskListResponse((TaskListResponse)protocol);
                break;
            //接受任务列表
            case 5637:
                HandleAcceptTaskResponse((AcceptTaskResponse)protocol);
                break;
            //提交任务
            case 5639:
                HandleSubmitTaskResponse((SubmitTaskResponse)protocol);
                break;
            //任务状态更新
            case 5635:
                DEBUG.GYMLog("MSG_ID_TaskUpdateNotify");
                HandleTaskUpdateNotify((TaskUpdateNotify)protocol);
                break;
            //体力领取
            case 5649:
                HandleRewardAnnouncementResponse((RewardAnnouncementResponse)protocol);
                break;
            //放弃任务
            case 5641:
                HandleGiveUpTaskResponse((GiveUpTaskResponse)protocol);
                break;
            //增加悬赏次数
            case 5651:
                HandleRewardNumAdd((DailyTaskNumResponse)protocol);
                break;
            default:
                break;
        }
    }

    private void HandleRewardNumAdd(DailyTaskNumResponse response)
    {
        // 清除转圈动画
        MFUIAlertManager.ShowLoadings(false);

        // Any nonzero Opt counts as failure: the server message is shown and listeners are not
        // told.
        if (response.Opt() != 0)
        {
            HerosPrompt.Prompt(response.messageTips);
            return;
        }

        if (OnAddRewardTaskNumEvent != null)
        {
            OnAddRewardTaskNumEvent(response.numConsumeDiamond);
        }
    }
    /// <summary>
    /// 收到任务
    /// </summary>
    /// <param name="response"></param>
    private void HandleTaskListResponse(TaskListResponse response)
    {
        // addTask skips ids already known, so a repeated list does not overwrite statuses already
        // held locally.
        addTask(response.taskList);
    }

    /// <summary>
    /// 收到新任务
    /// </summary>
    /// <param name="response"></param>
    private void HandleAcceptTaskResponse(AcceptTaskResponse response)
    {
        // Hides the overlay shown by SendAcceptTaskRequest before any check, so it is cleared on
        // failure as well.
        MFUIAlertManager.ShowLoadings(false);

        if (response.Opt() > 0)
        {
            HerosPrompt.Prompt(response.messageTips);
            Debug.LogError("增加一个新任务error，任务编号：" + response.id);
            return;
        }

        #region 动画
        if (mTaskAccpetAni == null || !mTaskAccpetAni.isNull())
        {
            mTaskAccpetAni = new TaskAcceptTips();
            MFUISystem.UIStage.LayerAddChild(mTaskAccpetAni, UILayer.Tip);
        }

        mTaskAccpetAni.Start();
        #endregion

        // Applies the server's stage and status first, so the lookup below and the rebuilt NPC
        // markers already see the accepted state.
        updateTask(response.id, response.stage, response.status);

        BaseTask currentTask = allTaskMap[response.id];
        //如果是悬赏任务就返回
        if (currentTask.type == 3)
        {
            if (OnAcceptTaskEvent != null)
            {
                // Bounty acceptance ends here without touching the dialog; listeners are told with
                // false.
                OnAcceptTaskEvent(false);
            }
            return;
        }

        //判断是否需要弹出系统
        if (openSystem(currentTask, 3))
        {
            return;
        }

        //自动寻径下一个目标
        if (response.status == 4 && currentTask.acceptNpcId == currentTask.submitNpcId)  //对话后自动寻路任务
        {
            // When the accept and submit NPC are the same and the task is already status 4,
            // pathing targets the submit NPC, which is the NPC the player is standing at.
            WayFinding(currentTask);
        }
        else
        {
            // Otherwise the dialog is closed and WayFinding for the task's new status runs from
            // the close callback; for example, status 3 heads for the task target.
            CloseTaskTalk(currentTask);
        }
    }

    /// <summary>
    /// 收到任务已完成
    /// </summary>
    /// <param name="response"></param>
    private void HandleSubmitTaskResponse(SubmitTaskResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);

        if (response.Opt() > 0)
        {
            HerosPrompt.Prompt(response.messageTips);
            Debug.LogError("提交任务error，任务编号：" + response.id);
            return;
        }

        #region 动画
        if (mTaskCompleteAni == null || !mTaskCompleteAni.isNull())
        {
            mTaskCompleteAni = new TaskCompleteTips();
            MFUISystem.UIStage.LayerAddChild(mTaskCompleteAni, UILayer.Tip);
        }

        mTaskCompleteAni.Start();
        #endregion

        // The id must already be in allTaskMap, because getBaseTask returns null otherwise. Status
        // 5 is set locally before branching, so both paths below treat the task as handed in.
        BaseTask task = getBaseTask(response.id);
        task.status = 5;

        //非主线和支线任务完成之后不删除
        if (task.type != 1 && task.type != 2)
        {
            // Kept tasks go through updateTask with status 5. sortTask then drops them from
            // taskList while they stay in allTaskMap.
            updateTask(response.id, task.stage, 5);

            if (OnSubmitTaskEvent != null)
            {
                OnSubmitTaskEvent(task);
            }

            return;
        }

        // Main and side tasks (types 1 and 2) are removed outright. The local task object still
        // serves the next-task lookup below.
        delTask(response.id);

        //当前资源副本没有了
        foreach (ResPartCsv resPartCsv in ItemManager.getInstance.ResPartCsvMap.Values)
        {
            // A resource part that begins with this task ends the flow: the dialog closes with the
            // default callback and no next task is sought.
            if (resPartCsv.beginTask == task.id)
            {
                CloseTaskTalk(null);
                return;
            }
        }

        //判断是否需要弹出系统
        if (openSystem(task, 5))
        {
            return;
        }

        //自动接受任务
        if (task.nextTaskId == null || task.nextTaskId.Length == 0)
        {
            CloseTaskTalk(null);
            return;
        }
        // nextTaskId is a comma list, and the first id found in allTaskMap wins. For example,
        // "801,802" with only 802 known yields task 802. Every piece before the match must parse
        // as an int, or int.Parse throws.
        string[] nextTaskIds = task.nextTaskId.Split(',');

        BaseTask nextTask = null;
        foreach (string nextTaskId in nextTaskIds)
        {
            nextTask = getBaseTask(int.Parse(nextTaskId));
            if (nextTask != null)
            {
                break;
            }
        }

        // A missing next task, or one still at status 1, stops the automatic flow and closes the
        // dialog.
        if (nextTask == null || nextTask.status == 1)
        {
            CloseTaskTalk(null);
            return;
        }

        // If the next task starts at a different NPC, the dialog is closed first. If it starts at
        // the same NPC, the dialog stays open and pathing targets that NPC again.
        if (nextTask.acceptNpcId != task.submitNpcId)
        {
            CloseTaskTalk(null);
        }

        WayFinding(nextTask);
    }

    private void autoAcceptNextTask()
    {
        // Walks toward the first task in taskList whose status is above 1. It runs after the guide
        // pointer that follows a submit.
        WayFinding();
    }


    /// <summary>
    /// Reads acceptOpenfun for action 3 or submitOpenfun for action 5. This is a ';'-separated list
    /// of "type,id" pairs, and the method acts on the first pair of type 2. For example,
    /// "1,10;2,305" skips the first pair and uses system 305. It returns true only when that system
    /// has a pointer effect and the method has taken over closing the dialog and resuming the flow.
    /// A system without an effect just gets the HUD guide and false, so the caller continues.
    /// </summary>
    private bool openSystem(BaseTask _currentTask, byte _action)
    {
        string openFunStr = null;
        switch (_action)
        {
            case 3://接受任务
                openFunStr = _currentTask.acceptOpenfun;
                break;
            case 5://提交任务
                openFunStr = _currentTask.submitOpenfun;
                break;
            default:
                break;
        }

        if (openFunStr == null || openFunStr.Length == 0)
        {
            return false;
        }

        string[] openFunStrArr = openFunStr.Split(';');

        foreach (string openFunInfo in openFunStrArr)
        {
            //OPENTYPE:2-安装系统 OPENID:系统ID
            if (openFunInfo.Split(',')[0].Equals("2"))
            {
                // The pair's second field must be an integer, or int.Parse throws. GetCell must
                // also return a cell for that id, since its effect is read at once.
                int openFunId = int.Parse(openFunInfo.Split(',')[1]);

                OpenFunCsvCell regionOpenCell = GameSystem.GetGameSystem<RegionUISystem>().GetCell(openFunId);

                //如果没有指向性
                if (regionOpenCell.openFunEffect == OpenFunEffect.Null || (int)regionOpenCell.openFunEffect == 0)
                {
                    MFUIMainCityHUD.Instance.GuideHUD(openFunId);
                    return false;
                }
                else
                {
                    // mTaskTalkPanel must exist, which HandlePrepareEnterScene ensures on entering
                    // a region. The panel is hidden and the NPC sound stopped before the dialog
                    // closes.
                    mTaskTalkPanel.Visible = false;
                    RegionAPI.StopSound();
                    if (_action == 3)
                    {
                        // After the dialog has closed, the system pointer is shown. When the
                        // pointer disappears, pathing resumes for the accepted task.
                        RegionAPI.DlgClose(() =>
                        {
                            //任务系统指针开启,此时模型和UI已经是聚焦状态
                            MFUIMainCityHUD.Instance.GuideHUD(openFunId, () =>
                            {
                                //指针消失之后，自动寻路找NPC
                                WayFinding(_currentTask);
                            });
                        });

                    }
                    else if (_action == 5)
                    {
                        // For a submit, the pointer's end triggers autoAcceptNextTask, which walks
                        // to the first active task.
                        RegionAPI.DlgClose(() =>
                        {
                            //任务系统指针开启,此时模型和UI已经是聚焦状态
                            MFUIMainCityHUD.Instance.GuideHUD(openFunId, () =>
                            {
                                autoAcceptNextTask();
                            });
                        });
                    }

                    return true;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// 主动更新任务状态
    /// </summary>
    /// <param name="response"></param>
    private void HandleTaskUpdateNotify(TaskUpdateNotify response)
    {
        //判断操作是否成功
        if (response.Opt() > 0)
        {
            HerosPrompt.Prompt(response.messageTips);
            return;
        }

        // Each row is [taskId, stage, status]. updateTask applies the row and throws if the id is
        // not in allTaskMap.
        int[][] updateTaskList = response.list.ToArray();

        foreach (var arr in updateTaskList)
        {
            int taskId = arr[0];
            int stage = arr[1];
            int status = arr[2];

            BaseTask task = updateTask(taskId, stage, status);

            //追踪任务更新，判断是否有引导系统
            if (task.status == 4 || task.status == 5)
            {
                // A status 4 (achieved) or 5 (handed in) update runs the scripted guide's function
                // of that status, only when the trace holds a LUA id.
                string taskTraceLuaId = getTaskTraceLuaId(taskId);
                if (taskTraceLuaId == null)
                {
                    continue;
                }

                guideFinding(taskTraceLuaId, task.status);
            }
        }
    }

    /// <summary>
    /// 收到放弃任务的消息包
    /// </summary>
    /// <param name="response"></param>
    private void HandleGiveUpTaskResponse(GiveUpTaskResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);

        // GiveUpTask returns the task to status 2 and redraws the markers before listeners are
        // told.
        GiveUpTask(response.id);

        if (OnGiveUpTaskEvent != null)
        {
            OnGiveUpTaskEvent();
        }

    }

    /// <summary>
    /// 收到悬赏任务的消息包
    /// </summary>
    /// <param name="response"></param>
    private void HandleRewardAnnouncementResponse(RewardAnnouncementResponse response)
    {
        // The response is stored before the Opt check, so rewardTaskRes holds the latest reply
        // even when it failed.
        rewardTaskRes = response;
        MFUIAlertManager.ShowLoadings(false);

        if (response.Opt() == 0)
        {
            Message message = response.messageTips;
            if (null != message)
            {
                HerosPrompt.Prompt(response.messageTips);
            }
            // Old type-3 tasks are cleared from allTaskMap first, so the server's fresh list
            // replaces them instead of being skipped as duplicates by addTask. addTask then
            // rebuilds taskList and the NPC markers.
            deleteTaskByType(3);

            List<BaseTask> dailyTaskList = response.rewardTaskList;
            addTask(dailyTaskList);

            if (OnGetDailyTaskList != null)
            {
                OnGetDailyTaskList(response);
            }
        }
        else
        {
            HerosPrompt.Prompt(response.messageTips);
        }
    }
    #endregion

    #region 发送消息接口
    /// <summary>
    /// 接受任务(主动接受任务)
    /// </summary>
    /// <param name="taskID"></param>
    public void SendAcceptTaskRequest(int taskID)
    {
        //防止重发
        MFUIAlertManager.ShowLoadings(true);

        AcceptTaskRequest acceptTaskReq = new AcceptTaskRequest();

        acceptTaskReq.taskID = taskID;

        NetModule.SendProtocol(acceptTaskReq);

        // After sending, a resource part whose endTask is this task closes the dialog with the
        // default callback. Exceptions from this lookup are swallowed and do not affect the
        // request already sent.
        try
        {
            foreach (ResPartCsv resPartCsv in ItemManager.getInstance.ResPartCsvMap.Values)
            {
                if (resPartCsv.endTask == taskID)
                {
                    CloseTaskTalk(null);
                    break;
                }
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// 发送提交任务请求
    /// </summary>
    /// <param name="taskID"></param>
    public void SendSubmitTaskRequest(int taskID)
    {
        DEBUG.TaskLog("SendSubmitTaskRequest");
        //防止重发
        MFUIAlertManager.ShowLoadings(true);

        SubmitTaskRequest submitTaskReq = new SubmitTaskRequest();
        submitTaskReq.taskID = taskID;
        NetModule.SendProtocol(submitTaskReq);
    }

    /// <summary>
    /// 发送精力领取请求
    /// </summary>
    /// <param name="isRefresh"></param>
    public void SendRewardAnnouncementRequest(byte isRefresh)
    {
        MFUIAlertManager.ShowLoadings(true);

        RewardAnnouncementRequest rar = new RewardAnnouncementRequest();
        // isRefresh is forwarded unchanged in the request.
        rar.isRefresh = isRefresh;
        NetModule.SendProtocol(rar);
    }

    /// <summary>
    /// 放弃任务请求
    /// </summary>
    /// <param name="taskID"></param>
    public void SendGiveUpTaskRequest(int taskID)
    {
        // The give-up request only carries the id. The local status is changed when
        // HandleGiveUpTaskResponse arrives.
        GiveUpTaskRequest giveUpTaskRequest = new GiveUpTaskRequest();

        giveUpTaskRequest.taskId = taskID;

        NetModule.SendProtocol(giveUpTaskRequest);
    }

    /// <summary>
    /// 悬赏次数增加
    /// </summary>
    public void SendDailyTaskNumRequest()
    {
        MFUIAlertManager.ShowLoadings(true);

        DailyTaskNumRequest dailyTaskReq = new DailyTaskNumRequest();
        NetModule.SendProtocol(dailyTaskReq);
    }
    #endregion

    #region 视图监听器回调

    #region IRegionCellHandler 场景格子事件监听器

    /// <summary>
    /// 选中npc，by NPC txt
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool OnCellSelected(IRegionData data)
    {
        // Clicking an NPC stops any running way, starts dialog navigation toward it and clears
        // wayFindingInfo, so OnCellIdled treats the arrival as a manual visit. The method returns
        // false in every case.
        if (data is RNpcCell)
        {
            RNpcCell npc = data as RNpcCell;
            Debuger.Log("TaskSystem.OnNpcSelected " + npc.GetName());

            GameSystem.GetInstance().GetWaySystem().StopWay();

            RegionAPI.NavigateDlg(RegionAPI.GetPlayer(), npc, this);

            wayFindingInfo = null;
        }
        return false;

    }

    /// <summary>
    /// 引擎通知空闲时，页面操作，NPC、寻路
    /// </summary>
    /// <param name="data"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool OnCellIdled(IRegionData data, IRegionData target)
    {
        #region 点击NPC
        // Arrival handling branches on the NPC's type. Branches that do not return early end below
        // by clearing wayFindingInfo and calling StopWay.
        if (target is RNpcCell)
        {
            RNpcCell npc = (RNpcCell)target;
            int npcId = (int)target.GetID();

            //npc可以选择 1:场景npc 2:副本NPC 3:Avatar

            switch (npc.GetNpcCsvCell().npcType)
            {
                case NpcCsvCellType.SceneNpc:
                    if (wayFindingInfo != null)
                    {
                        // For a scene NPC reached under task navigation, the navigation's target
                        // NPC is kept in changeCity2findNpc. OnCellCreate in the next scene then
                        // resumes navigation to it; this pairs with the NPC substitution in
                        // startDialogAutoRoad.
                        changeCity2findNpc = wayFindingInfo.npcId;
                    }
                    break;
                case NpcCsvCellType.GatewayNpc:
                    if (wayFindingInfo == null)  //不是来自任务的路径寻径
                    {
                        GameSystem.GetGameSystem<BattleSelectSystem>().GoGateWay(target.GetID());
                    }
                    else
                    {
                        //如果是副本，或者是活动副本
                        int levelId = wayFindingInfo.taskId;
                        // Here the taskId slot of wayFindingInfo holds either a level type or a
                        // level id. Values below 100 are cast to BSD_PVE_Enum.LevelType when
                        // defined, as stored by wayFinding2gateWay(int). Larger values are read
                        // from levelMap with their chapter, as stored by levelFinding. For
                        // example, 2 becomes LevelType 2, while 10203 is looked up in levelMap.
                        if (levelId < 100)//暂时通过等级与副本ID区分
                        {
                            if (Enum.IsDefined(typeof(BSD_PVE_Enum.LevelType), levelId))
                            {
                                BSD_PVE_Enum.LevelType theEnum = (BSD_PVE_Enum.LevelType)levelId;
                                GameSystem.GetGameSystem<BattleSelectSystem>().TaskGateWay(target.GetID(), theEnum);
                            }
                        }
                        else
                        {
                            LevelCsv levelCsv = ItemManager.getInstance.levelMap[levelId];
                            // getChapterId returns null for a level that sits in no chapter, and
                            // int.Parse then throws. levelMap must also contain the id.
                            int chapterId = int.Parse(getChapterId(levelId + ""));
                            if (Enum.IsDefined(typeof(BSD_PVE_Enum.LevelType), levelCsv.levelType))
                            {
                                GameSystem.GetGameSystem<BattleSelectSystem>().TaskGateWay(target.GetID(), chapterId, levelId, (BSD_PVE_Enum.LevelType)levelCsv.levelType);
                            }
                        }
                    }

                    break;
                case NpcCsvCellType.AvatarNpc:
                    // Both positions are world positions of the cells' root transforms, compared
                    // against DISTANCE.
                    Vector3 playerPos = RegionAPI.GetPlayer().GetRoot().transform.position;
                    Vector3 targetPos = target.GetRoot().transform.position;
                    if (Vector3.Distance(playerPos, targetPos) > DISTANCE)
                    {
                        Debug.LogError("touch npc error!");
                        return false;
                    }

                    //如果不是导航确定的导航状态，就弹出NPC提示框，如果是经过导航之后才点击NPC直接弹出任务框：没完成可接等级拿状态
                    if (wayFindingInfo == null)
                    {
                        NpcCsv npcCsv = ItemManager.getInstance.npcCsvMap[npcId];

                        List<NpcMenuInfo> npcMenuInfoList = new List<NpcMenuInfo>();

                        NpcMenuInfo npcMenuInfo = null;

                        //遍历是否有任务
                        if (npcTaskMap.ContainsKey(npcId) && npcTaskMap[npcId].Count > 0)
                        {
                            //先对话
                            foreach (BaseTask task in npcTaskMap[npcId])
                            {
                                // Submit-ready tasks (status 4) are served before acceptable ones
                                // (status 2). The first match opens its task dialog and returns,
                                // which skips the StopWay call at the end.
                                if (task.status == 4)
                                {
                                    openNpcMenu(getBaseTask(task.id), npcId);
                                    return false;
                                }
                            }

                            //再接受任务
                            foreach (BaseTask task in npcTaskMap[npcId])
                            {
                                if (task.status == 2)
                                {
                                    openNpcMenu(getBaseTask(task.id), npcId);
                                    return false;
                                }
                            }

                        }

                        //遍历功能是否开启
                        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
                        OpenFunCsvCell openFunCell = regionUISystem.GetCellByNpcID(npcId);
                        // A turned-on open function tied to this NPC adds one operate entry, whose
                        // id is the NPC's npcFun parsed as an int.
                        if (openFunCell != null && openFunCell.IsTurnOn)
                        {
                            npcMenuInfo = new NpcMenuInfo(openFunCell.openFunName, (int)NpcMenuInfo.MenuType.OperateType, int.Parse(npcCsv.npcFun));
                            npcMenuInfoList.Add(npcMenuInfo);
                        }

                        // With no menu entry, the NPC's default dialog opens; otherwise the menu
                        // opens. Both paths return early.
                        if (npcMenuInfoList.Count == 0)
                        {
                            openNpcMenu(npcCsv.npcDialog.ToString(), npcId);
                            return false;
                        }

                        if (npcMenuInfoList.Count > 0)
                        {
                            openNpcMenu(npcMenuInfoList, npcId);
                            return false;
                        }
                    }
                    else
                    {
                        // Under navigation, the dialog opens for the navigated task id without
                        // looking at this NPC's own task list.
                        openNpcMenu(getBaseTask(wayFindingInfo.taskId), npcId);
                    }
                    break;
                case NpcCsvCellType.ObjectNpc:
                    NpcCsv regionNpcCsv = ItemManager.getInstance.npcCsvMap[npcId];
                    // Object NPCs open the system whose id is their npcFun, when one is set.
                    if (regionNpcCsv.npcFun != null && regionNpcCsv.npcFun.Length > 0)
                    {
                        RegionUISystem rs = GameSystem.GetGameSystem<RegionUISystem>();
                        OpenFunCsvCell ofc = rs.GetCell(int.Parse(regionNpcCsv.npcFun));
                        rs.OpenSys(ofc);
                    }
                    break;
                default:
                    break;
            }

            //导航管理器判断是否停掉寻路
            wayFindingInfo = null;
            GameSystem.GetInstance().GetWaySystem().StopWay();

        }

        #endregion

        return false;
    }

    public void OnCellIdled(IRegionData data, Vector3 targetpos)
    {
        DEBUG.GYMLog("OnIdled");
    }

    /// <summary>
    /// 已经在地图中，监测特定NPC
    /// </summary>
    /// <param name="data"></param>
    public void OnCellCreate(IRegionData data)
    {
        // Each created NPC is registered in npcTaskMap. If it is the NPC carried over in
        // changeCity2findNpc, dialog navigation to it starts and the field is reset, so this
        // happens once. Any exception is swallowed.
        try
        {
            if (data is RNpcCell)
            {
                setNpcTaskMap((RNpcCell)data);

                int npcId = int.Parse(((RNpcCell)data).GetID().ToString());
                //判断是否有更换场景的NPC需要自动寻路
                if (changeCity2findNpc > 0 && npcId == changeCity2findNpc)
                {
                    RegionAPI.NavigateDlg(RegionAPI.GetPlayer(), RegionAPI.NpcGet(changeCity2findNpc), this);
                    changeCity2findNpc = 0;
                }
            }
        }
        catch (Exception)
        {

        }
    }

    public void OnNavigateCancel(IRegionData data)
    {
        GameSystem.GetInstance().GetWaySystem().StopWay();
    }

    #endregion

    #region IRegionHandler 场景事件监听器

    /// <summary>
    /// 已进入场景，遍历创建NPC
    /// </summary>

    public void OnRegionLoaded(int mapid)
    {
        // Rebuilds the trace widget and icon first, so the effect played next matches the current
        // tracked task.
        SetTaskTrace();//设置Avatar上的默认任务效果

        PlayTaskEffect(true, false);//设置Avatar动画效果显示


    }

    /// <summary>
    /// 场景停止
    /// </summary>
    public void OnRegionUnloaded()
    {
        // Replaced rather than cleared, so the next region's OnCellCreate calls fill an empty map.
        // updateAllNpcTaskMap only visits NPCs present in this map.
        npcTaskMap = new Dictionary<int, List<BaseTask>>();
    }

    //暂时没用到的方法
    public void OnCellDestroy(IRegionData data)
    {

    }

    //暂时没用到的方法
    public void OnRegionLoaded()
    {

    }

    //暂时没用到的方法
    public void OnCellEnter(IRegionData data)
    {

    }

    //暂时没用到的方法
    public void OnCellQuit(IRegionData data)
    {


    }
    #endregion

    #region 剧情监听器
    /// <summary>
    /// 进入剧情
    /// </summary>
    public void OnEnterStory()
    {
    }

    /// <summary>
    /// 退出剧情
    /// </summary>
    public void OnQuitStroy()
    {
    }

    #endregion

    #endregion

    #region 命令行
    public override bool Command(string[] content)
    {
        // content[0] must be present and parse as an int; it is shown as a HUD guide id, and the
        // command always reports success.
        string id = content[0];
        MFUIMainCityHUD.Instance.GuideHUD(int.Parse(id));
        return true;
    }

    //设置系统开启ID，此id在systems.txt表中
    public override uint GetSysID()
    {
        // The system id comes from the UI data of the reward task panel.
        return MFUIMgr.GetUIData(MFUIConstant.UI_ID_RewardTaskPanel).SysId;
    }

    //菜单打开调用方法
    public override bool Open(UIData data, ref string errorcode)
    {
        uint id = data.ToFullId();
        //系统判定
        bool success = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_RewardTaskPanel);
        return success;
    }

    #endregion

    #region 任务对话
    /// <summary>
    /// 关闭NPC对话框
    /// </summary>
    public void CloseTaskTalk(BaseTask _baseTask)
    {
        // Requires mTaskTalkPanel, which exists only after a region has been prepared. With null,
        // the default callback replays the tracking effect once the dialog closes. With a task,
        // WayFinding for that task runs from the close callback instead.
        mTaskTalkPanel.Visible = false;
        RegionAPI.StopSound();
        if (_baseTask == null)
        {
            RegionAPI.DlgClose(CloseDialog_DefaultCallBack);
        }
        else
        {
            RegionAPI.DlgClose(() =>
            {
                	WayFinding(_baseTask);
            });
        }
    }

    /// <summary>
    /// 对话结束之后的回调
    /// </summary>
    public void CloseDialog_DefaultCallBack()
    {
        PlayTaskEffect(true, false);
    }



    public void ExecuteTask(BaseTask task)
    {
        if (task == null)
        {
            return;
        }

        // Status 2 sends an accept request, 4 sends a submit request, 3 walks to the target and
        // raises OnWayFindingEvent, and 5 closes the dialog. Any other status, including 1, does
        // nothing.
        switch (task.status)
        {
            case 2:
                //请求接受任务
                SendAcceptTaskRequest(task.id);
                break;
            case 4:
                //提交任务
                SendSubmitTaskRequest(task.id);
                break;
            case 3:
                WayFinding(task);
                if (OnWayFindingEvent != null)
                {
                    OnWayFindingEvent();
                }
                break;
            case 5:
                CloseTaskTalk(null);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 停止任务自动导航
    /// </summary>
    public void StopAutoRountingTask()
    {
        // Turns the tracking effect back on and clears wayFindingInfo, so the next NPC arrival is
        // handled as a manual visit.
        PlayTaskEffect(true, false);
        if (wayFindingInfo != null)
        {
            wayFindingInfo = null;
        }
    }
    #endregion

    #region 覆盖方法们

    /// <summary>
    /// 加载场景之前先初始化任务系统数据，显示任务动画
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="done"></param>
    public override void HandlePrepareEnterScene(SceneManager sender, PrepareDone done)
    {
        // Panels are built only when the scene being entered is a region, and every region entry
        // builds new ones. They start hidden and become visible through ShowNpcMenuPanel and
        // ShowTaskPanel.
        if (GameLogic.EnteringScene == ESCENE.Region)
        {
            mNpcDialogPanel = new MFUINpcDialogPanel();
            MFUISystem.UIStage.LayerAddChild(mNpcDialogPanel, UILayer.FUN);
            mNpcDialogPanel.Visible = false;

            mTaskTalkPanel = new MFUITaskTalk();
            MFUISystem.UIStage.LayerAddChild(mTaskTalkPanel, UILayer.FUN);
            mTaskTalkPanel.Visible = false;
        }

        base.HandlePrepareEnterScene(sender, done);
    }

    public override void HandleOnEnterScene(SceneManager sender)
    {
        if (sender.EnteringScene == ESCENE.Stage)
        {
            // The NPC menu data is reset whenever a Stage scene is entered.
            m_NpcMenuResponse = new NpcMenuResponse();
        }
        base.HandleOnEnterScene(sender);
    }

    protected override void Dispose()
    {
        // Listeners of these events are dropped before the region handlers registered in the
        // constructor are removed.
        OnGetDailyTaskList = null;
        OnPlayAnimationEvent = null;
        OnPlayTraceAnimationEvent = null;
        OnSetGuideAvatarEvent = null;
        OnAcceptTaskEvent = null;
        OnSubmitTaskEvent = null;

        RegionAPI.RemoveHandler(this);
        RegionAPI.RemoveCellHandler(this);


        //清除剧情异常
        if (mGuideLuaManager != null)
        {
            // The guide player is disposed only if a guide was started through guideFinding.
            GuidePlayer.getInstance().Dispose();
            mGuideLuaManager = null;
        }

        if (taskLua != null)
        {
            taskLua.Dispose();
            taskLua = null;
        }

        base.Dispose();
    }
    #endregion

    #region 重改接口
    /// <summary>
    /// 断开连接，清除数据
    /// </summary>
    protected override void HandleOnDisconnect()
    {
        // The NPC menu data collected for this session is emptied on disconnect.
        m_NpcMenuResponse.npcList.Clear();
        m_NpcMenuResponse.menuIdList.Clear();

    }
    #endregion

    #region Avatar进行任务的时候调用这边

    public void ClearSocietyTaskData()
    {
    }
    /// <summary>
    /// 根据任务ID获取NPC
    /// </summary>
    /// <param name="_taskId"></param>
    /// <returns></returns>
    public int getNpcByTaskId(int _taskId)
    {
        // Status 2 returns the accept NPC, status 4 the submit NPC, and any other status 0. An id
        // not in allTaskMap throws.
        BaseTask baseTask = allTaskMap[_taskId];

        switch (baseTask.status)
        {
            case 2:
                return baseTask.acceptNpcId;
            case 4:
                return baseTask.submitNpcId;
            default:
                return 0;
        }


    }

    public BaseTask getBaseTask(int _taskId)
    {
        if (allTaskMap.ContainsKey(_taskId))
        {
            return allTaskMap[_taskId];
        }
        else
        {
            return null;
        }
    }

    public List<BaseTask> getTaskList()
    {
        return taskList;
    }

    /// <summary>
    /// 增加任务
    /// </summary>
    /// <param name="_baseTasklist"></param>
    public void addTask(List<BaseTask> _baseTasklist)
    {
        BaseTask task = null;
        // Incoming tasks whose id is already known are skipped. For example, incoming ids 7 and 9
        // with 7 known adds only 9. Each new entry is built from id, reward, status, stage and
        // exp.
        foreach (BaseTask yy in _baseTasklist)
        {
            if (allTaskMap.ContainsKey(yy.id))
            {
                continue;
            }

            task = new BaseTask(yy.id, yy.reward, yy.status, yy.stage, yy.exp);
            allTaskMap.Add(yy.id, task);
        }

        // One rebuild after the loop covers all added tasks, then every registered NPC is
        // re-marked.
        sortTask();
        Debug.Log("增加任务！任务数量:" + taskList.Count);
        printTask();

        updateAllNpcTaskMap();
    }

    public void deleteTaskByType(byte _taskType)
    {
        // Ids are collected first because removing from a Dictionary while enumerating it throws.
        // taskList and the markers are not rebuilt here, and HandleRewardAnnouncementResponse
        // relies on its following addTask call for that.
        List<int> taskIds = new List<int>();

        foreach (KeyValuePair<int, BaseTask> pair in allTaskMap)
        {
            if (pair.Value.type == _taskType)
            {
                taskIds.Add(pair.Key);
            }
        }

        foreach (int taskId in taskIds)
        {
            allTaskMap.Remove(taskId);
        }
    }

    public void printTask()
    {
    }

    /// <summary>
    /// 删除任务
    /// </summary>
    /// <param name="_taskId"></param>
    public void delTask(int _taskId)
    {
        TaskCsv taskCsv = ItemManager.getInstance.taskMap.getValue(_taskId, "taskMap");

        // Removing an absent id has no effect, but taskList and the markers are still rebuilt.
        allTaskMap.Remove(_taskId);
        sortTask();
        Debug.Log("删除任务！任务数量:" + taskList.Count);
        printTask();

        updateAllNpcTaskMap();
    }

    /// <summary>
    /// 放弃任务
    /// </summary>
    /// <param name="_taskId"></param>
    private void GiveUpTask(int _taskId)
    {
        TaskCsv taskCsv = ItemManager.getInstance.taskMap.getValue(_taskId, "taskMap");

        BaseTask task = getBaseTask(_taskId);
        // getBaseTask returns null for an unknown id, so the task must be known. Status 2 puts it
        // back among the acceptable tasks before the rebuild.
        task.status = 2;


        sortTask();
        Debug.Log("放弃任务！任务数量:" + taskList.Count);
        printTask();

        updateAllNpcTaskMap();
    }

    /// <summary>
    /// 更新任务
    /// </summary>
    /// <param name="_taskId"></param>
    /// <param name="_stage"></param>
    /// <param name="_status"></param>
    public BaseTask updateTask(int _taskId, int _stage, int _status)
    {
        Debug.Log("修改任务状态前！任务数量:" + taskList.Count);
        printTask();

        // The indexer throws KeyNotFoundException for an unknown id. The stored object is changed
        // in place and returned.
        allTaskMap[_taskId].status = _status;
        allTaskMap[_taskId].stage = _stage;

        sortTask();
        Debug.Log("修改任务状态后！任务数量:" + taskList.Count);
        printTask();
        updateAllNpcTaskMap();


        return allTaskMap[_taskId];
    }

    private void sortTask()
    {
        taskList.Clear();

        BaseTask topBaseTask = null;

        // Only the last type-1 task enumerated survives as the head entry. For example, A (type 1,
        // status 3), B (type 2, status 4), C (type 3, status 2), D (type 4) and E (type 2, status
        // 5) give the list A, B, C.
        foreach (BaseTask taskDic in allTaskMap.Values)
        {
            if (taskDic.type == 1)
            {
                topBaseTask = taskDic;
                continue;
            }

            if (taskDic.type == 4)
                continue;
            if (taskDic.status == 5)
                continue;
            taskList.Add(taskDic);
        }

        taskList.Sort(compare);

        if (topBaseTask != null)
        {
            taskList.Insert(0, topBaseTask);
        }

        // Every rebuild also redraws the trace widget and the guide icon.
        SetTaskTrace();
    }
    public List<BaseTask> sortTask(List<BaseTask> _taskList)
    {
        // Sorts the passed list in place and returns that same list.
        _taskList.Sort(compare);
        return _taskList;
    }

    public List<BaseTask> sortActivityTask(List<BaseTask> _taskList)
    {
        // Handed-in tasks are made negative so the descending status sort puts them last, then
        // restored. For example, statuses 5, 2, 4 become −5, 2, 4, sort to 4, 2, −5 and are
        // restored to 4, 2, 5.
        foreach (BaseTask yy in _taskList)
        {
            if (yy.status == 5)
            {
                yy.status = yy.status * -1;
            }
        }
        _taskList.Sort(compareDailyActivity);

        foreach (BaseTask yy in _taskList)
        {
            if (yy.status < 0)
            {
                yy.status = yy.status * -1;
            }
        }
        return _taskList;
    }

    private int compare(BaseTask task1, BaseTask task2)
    {
        // Orders by status, higher first, then by type, lower first. For example, status 4 type 2
        // comes before status 3 type 1, and with status 4 on both, type 1 comes before type 2.
        if (task1.status < task2.status)
            return 1;
        else if (task1.status > task2.status)
            return -1;

        else if (task1.type < task2.type)
            return -1;
        else if (task1.type > task2.type)
            return 1;

        return 0;
    }

    private int compareDailyActivity(BaseTask task1, BaseTask task2)
    {
        // Same status ordering as compare, but ties are broken by ascending task id instead of
        // type.
        if (task1.status < task2.status)
            return 1;
        else if (task1.status > task2.status)
            return -1;
        else if (task1.id < task2.id)
            return -1;
        else if (task1.id > task2.id)
            return 1;

        return 0;
    }

    /// <summary>
    /// 获取任务导引
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns></returns>
    private string getTaskTraceLuaId(int taskId)
    {

        BaseTask task = getBaseTask(taskId);
        string traceLuaId = null;

        // Returns null when the trace is empty or holds no "LUA". Otherwise it returns the eight
        // characters after "<LUA_". For example, "go <LUA_12345678>" yields "12345678".
        if (task.trace == null || task.trace.Length == 0)
        {
            return traceLuaId;
        }

        if (task.trace.IndexOf("LUA") < 0)
        {
            return traceLuaId;
        }

        traceLuaId = task.trace.Substring(task.trace.IndexOf("<LUA_") + 5, 8);

        return traceLuaId;

    }

    #region NPC与任务的绑定
    /// <summary>
    /// 设置NPC状态地图集，并设置NPC显示状态（场景NPC第一次创建的时候）
    /// </summary>
    /// <param name="npc"></param>
    public void setNpcTaskMap(RNpcCell npc)
    {
        if (npc == null)
        {
            return;
        }

        // The NPC's list is emptied or created first, so repeated calls do not duplicate entries.
        int npcId = int.Parse(npc.GetID().ToString());

        //清除原有NPC任务
        if (npcTaskMap.ContainsKey(npcId))
        {
            npcTaskMap[npcId].Clear();
        }
        else
        {
            npcTaskMap.Add(npcId, new List<BaseTask>());
        }

        //把NPC添加到地图
        foreach (BaseTask task in GameSystem.GetInstance().GetTaskSystem().getTaskList())
        {
            // An NPC lists a task when it is the accept NPC and the status is 1 or 2, or when it
            // is the submit NPC and the status is 3 or 4.
            if (npcId == task.acceptNpcId && (task.status == 2 || task.status == 1)
               || npcId == task.submitNpcId && (task.status == 4 || task.status == 3))
            {
                npcTaskMap[npcId].Add(task);
            }
        }

        if (npcTaskMap[npcId].Count > 0)
        {
            // The overload sorts the NPC's list in place, and its first entry sets the marker. For
            // example, with one task at status 2 and one at status 4, the marker shows status 4.
            List<BaseTask> sortedTask = sortTask(npcTaskMap[npcId]);

            RNpcCell npcCell = RegionAPI.NpcGet(npcId);
            npcCell.SetTaskStatue(sortedTask[0].status, (byte)sortedTask[0].type);
        }
    }

    /// <summary>
    /// 更新NPC状态地图集，并设置NPC的状态
    /// </summary>
    public void updateAllNpcTaskMap()
    {
        // Keys are copied to a list so setNpcTaskMap can run after the enumeration ends. Each
        // marker is reset with status −1 before being rebuilt.
        List<int> oldNpcId = new List<int>();

        //如果现有地图集已经有状态在里面了就把之前的状态清除
        foreach (KeyValuePair<int, List<BaseTask>> item in npcTaskMap)
        {
            oldNpcId.Add(item.Key);

            // If any registered NPC is no longer found, the method returns at once, leaving the
            // remaining NPCs and the rebuild loop untouched.
            if (RegionAPI.NpcGet(item.Key) == null)
            {
                return;
            }

            RegionAPI.NpcGet(item.Key).SetTaskStatue(-1, 0);
        }

        foreach (int npcId in oldNpcId)
        {
            RNpcCell npcCell = RegionAPI.NpcGet(npcId);
            setNpcTaskMap(npcCell);
        }
    }

    /// <summary>
    /// 设置默认的任务特效
    /// </summary>
    public void SetTaskTrace()
    {
        // Does nothing outside a region scene or before the HUD has a task layer.
        if (!RegionAPI.IsRegion())
        {
            return;
        }

        UECanvas taskLayer = MFUIMainCityHUD.Instance.GetTaskLayer();
        if (taskLayer == null)
        {
            return;
        }

        // Removes previous trace widgets, so repeated calls leave exactly one on the layer.
        taskLayer.RemoveAllChildren(true);

        MFUITaskTrace mFUITaskTrace = new MFUITaskTrace();

        taskLayer.AddChild(mFUITaskTrace);


        SetGuideAvatar();
    }

    private string SetAchievedAvatar(BaseTask task)
    {
        // Bounty tasks use the icon from the dailyTaskIcon config; other tasks use the submit
        // NPC's icon.
        if (task.type == 3)
        {
            return ItemManager.getInstance.gameConfigMap["dailyTaskIcon"].gameConfigValue;
        }
        return ItemManager.getInstance.npcCsvMap[task.submitNpcId].npcIcon;
    }

    /// <summary>
    /// 播放任务特效
    /// </summary>
    /// <param name="isPlay"></param>
    /// <param name="isTouchAvatar"></param>
    public void PlayTaskEffect(bool isPlay, bool isTouchAvatar = false)
    {
        BaseTask preUpdateTrace = null;
        List<BaseTask> taskList = getTaskList();

        // The tracked task is the first in taskList that is of type 1 or 2 with status above 1, or
        // of type 3 with status 3 or more. If none qualifies, isPlay is forced to false.
        for (int i = 0; i < taskList.Count; i++)
        {
            BaseTask task = taskList[i];
            if ((task.type <= 2 && task.status > 1)
                 || (task.type == 3 && task.status >= 3))
            {
                preUpdateTrace = task;
                break;
            }
        }

        if (preUpdateTrace == null)
        {
            isPlay = false;
        }

        if (OnPlayAnimationEvent != null)
        {
            OnPlayAnimationEvent(isPlay);
        }

        if (OnPlayTraceAnimationEvent != null)
        {
            OnPlayTraceAnimationEvent(isPlay, isTouchAvatar);
        }
    }

    /// <summary>
    /// 设置头像
    /// </summary>
    public void SetGuideAvatar()
    {
        BaseTask preUpdateTrace = null;

        // Fallback name that stays in use when the tracked task's status is none of 2, 3 or 4.
        string avatarImgName = "npc_nanhai_001";


        foreach (BaseTask task in getTaskList())
        {
            if ((task.type <= 2 && task.status > 1)
            || (task.type == 3 && task.status >= 3))
            {
                preUpdateTrace = task;
                break;
            }
        }

        // With no tracked task, the effect is switched off and no icon event is raised.
        if (preUpdateTrace == null)
        {
            PlayTaskEffect(false);
            return;
        }

        switch (preUpdateTrace.status)
        {
            case 2:  //待接
                avatarImgName = ItemManager.getInstance.npcCsvMap[preUpdateTrace.acceptNpcId].npcIcon;
                break;
            case 4:    //已完成 可提交
                avatarImgName = SetAchievedAvatar(preUpdateTrace);
                break;
            case 3:    //已接待完成
                avatarImgName = preUpdateTrace.traceIcon;
                break;
            default:
                DEBUG.GYMLog("无需改变头像");
                break;
        }



        //回调头像
        if (OnSetGuideAvatarEvent != null)
        {
            OnSetGuideAvatarEvent(avatarImgName, GUIDE_ICON_PATH);
        }
    }
    #endregion

    #region 寻径相关
    /// <summary>
    /// 根据任务ID寻径
    /// </summary>
    /// <param name="_taskId"></param>
    public void WayFinding(int _taskId)
    {
        WayFinding(getBaseTask(_taskId));
    }

    /// <summary>
    /// 是否导航寻径中
    /// </summary>
    /// <returns></returns>
    public bool IsWayFinding()
    {
        if (wayFindingInfo == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 不定点寻路
    /// </summary>
    public void WayFinding()
    {
        // Walks toward the first task in taskList whose status is above 1. An empty list, or one
        // with only status 1 or lower, does nothing.
        foreach (BaseTask bt in getTaskList())
        {
            if (bt.status > 1)
            {
                WayFindingByStatus(bt);
                return;
            }
        }
    }
    public void WayFinding(BaseTask task)
    {
        WayFindingByStatus(task);
    }

    /// <summary>
    /// 根据寻径BASETASK的状态寻径
    /// </summary>
    /// <param name="task"></param>
    private void WayFindingByStatus(BaseTask task)
    {
        // The effect goes off first. startProcessAutoRoad turns it back on for target kinds 4 and
        // above.
        PlayTaskEffect(false);

        switch (task.status)
        {
            case 2:  //待接
                startDialogAutoRoad(task.acceptNpcId, task.id);
                break;
            case 3:
                startProcessAutoRoad(task);
                break;
            case 4:    //已完成 可提交
                if (task.type == 3)  //悬赏任务寻路
                {
                    // The bounty link comes from the dailyTaskTrace text for this status. Its
                    // twelve characters after the first '<' are taken, one fixed id is swapped for
                    // another, underscores become commas, and the result is passed to the
                    // link-click handler.
                    string nestStr = ItemManager.getInstance.gameDictMap.getValue("dailyTaskTrace", "gameDictMap1").getValue(task.status, "gameDictMap2");
                    nestStr = nestStr.Substring(nestStr.IndexOf('<') + 1, 12);
                    nestStr = nestStr.Replace("40021100", "40020700");
                    nestStr = nestStr.Replace("_", ",");

                    RichTextHtmlInstents.HandleOnLinkClick(nestStr);
                }
                else
                {
                    startDialogAutoRoad(task.submitNpcId, task.id);
                }

                break;

            default:
                break;
        }
    }

    #region 瞬移寻径

    /// <summary>
    /// 1:自动导航寻景，受追踪任务影响，导航在指定场景中的NPC
    /// </summary>
    /// <param name="_npcId"></param>
    public void startDialogAutoRoad(int _npcId, int _taskId)
    {
        // wayFindingInfo is set before navigating, so arrival is handled as task navigation and
        // keeps the original NPC even if another NPC is chosen below.
        wayFindingInfo = new WayFindingInfo(_npcId, _taskId);

        if (!npcTaskMap.ContainsKey(_npcId))//如果ＮＰＣ所在的城镇没有创建过，就在月城导航
        {
            // An NPC missing from npcTaskMap is not in the current scene. Its scene id is compared
            // with the first npcFun field of every NPC, and the first match becomes the navigation
            // target. For example, with target scene 12, an NPC whose npcFun is "12,3" is chosen.
            // Without a match, the original id is kept.
            string npcSceneIn = ItemManager.getInstance.npcCsvMap[_npcId].npcSceneIn.ToString();

            foreach (NpcCsv npc in ItemManager.getInstance.npcCsvMap.Values)
            {
                if ((npc.npcFun != null && npc.npcFun.Length > 0) && npcSceneIn.Equals(npc.npcFun.Split(',')[0]))
                {
                    _npcId = npc.npcId;
                    break;
                }
            }
        }

        RegionAPI.NavigateDlg(RegionAPI.GetPlayer(), RegionAPI.NpcGet(_npcId), this);
    }

    private void startRichText(string _baseTaskTrace)
    {
        // Takes the twelve characters after the first '<' and turns underscores into commas. For
        // example, "go <1234_5678_90>" becomes "1234,5678,90". The trace must hold at least twelve
        // characters after '<', or Substring throws.
        string targetNpc = _baseTaskTrace.Substring(_baseTaskTrace.IndexOf('<') + 1, 12);
        targetNpc = targetNpc.Replace("_", ",");

        RichTextHtmlInstents.HandleOnLinkClick(targetNpc.Replace("_", ","));
    }

    /// <summary>
    /// 2:根据requir  自动寻路
    /// </summary>
    public void startProcessAutoRoad(BaseTask baseTask)
    {
        // target[0] is the target kind and target[1] a requirement number; both must parse as
        // ints.
        int requirNum = int.Parse(baseTask.target[1]);

        // 处理强制寻路动画播放
        int taskType = int.Parse(baseTask.target[0]);

        //4 活动任务  5 仙境任务 播放动画
        if (taskType >= 4)
        {
            PlayTaskEffect(true);
        }

        switch (int.Parse(baseTask.target[0]))
        {
            case 1:
            case 4:
            case 5:
                startRichText(baseTask.trace);
                break;
            // Kinds 2 and 3 with requirement 1 or 2 walk to the scene's gateway. The number is
            // passed as a level type, which OnCellIdled later casts. Other requirement values
            // follow the trace link.
            case 2:
                if (requirNum == 1)
                {
                    wayFinding2gateWay(requirNum);
                }
                else if (requirNum == 2)
                {
                    wayFinding2gateWay(requirNum);
                }
                else
                {
                    startRichText(baseTask.trace);
                }
                break;
            case 3:
                if (requirNum == 1)
                {
                    wayFinding2gateWay(requirNum);
                }
                else if (requirNum == 2)
                {
                    wayFinding2gateWay(requirNum);
                }
                else
                {
                    startRichText(baseTask.trace);
                }
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// 3.根据指引导航
    /// </summary>
    /// <param name="_guideId"></param>
    public void guideFinding(string _guideId)
    {
        //先关闭指引系统，再开启新的指引系统
        if (mGuideLuaManager != null)
        {
            // Any running guide is disposed before the new one starts. The tracking effect stays
            // off until EndGuide turns it back on.
            GuidePlayer.getInstance().Dispose();
            mGuideLuaManager = null;
        }
        mGuideLuaManager = new GuideLuaManager(_guideId, this);
        mGuideLuaManager.startGuide(null);

        PlayTaskEffect(false);
    }

    public void guideFinding(string _guideId, int _taskStatus)
    {
        //先关闭指引系统，再开启新的指引系统
        if (mGuideLuaManager != null)
        {
            GuidePlayer.getInstance().Dispose();
            mGuideLuaManager = null;
        }
        mGuideLuaManager = new GuideLuaManager(_guideId, this);
        // The TaskTemplate carries the task status, so the guide script can run the part tied to
        // that status.
        mGuideLuaManager.startGuide(new TaskTemplate(_taskStatus));

        PlayTaskEffect(false);
    }

    //引导开始
    public void StartGuide()
    {

    }

    //引导结束
    public void EndGuide()
    {
        PlayTaskEffect(true);
    }


    /// <summary>
    /// 4.普通关卡寻径
    /// </summary>
    /// <param name="_levelId"></param>
    public void levelFinding(string _levelId)
    {
        // Finds the current scene's gateway for the level's chapter and walks there, storing the
        // level id for OnCellIdled. _levelId must parse as an int.
        int npcId = getNpcGatewayByLevelId(_levelId);
        wayFinding2gateWay(npcId, int.Parse(_levelId));
    }

    /// <summary>
    /// 获取场景中的传送门Npc
    /// </summary>
    /// <returns></returns>
    private int getGateWayNpc()
    {
        RegionMapSystem regionMapSystem = GameSystem.GetGameSystem<RegionMapSystem>();
        List<NpcCsvCell> npcCsvCellList = regionMapSystem.GetNpcCsvByMapid(regionMapSystem.mSceneCsvCell.sceneId);

        // Returns the first gateway NPC in the current scene's NPC list, or 0 when there is none.
        foreach (NpcCsvCell npcCsvCell in npcCsvCellList)
        {
            if (npcCsvCell.npcType == NpcCsvCellType.GatewayNpc)
            {
                return npcCsvCell.npcId;
            }
        }

        return 0;
    }

    private string getChapterId(string _levelId)
    {
        string chapterId = null;

        foreach (ChapterCsv chapterCsv in ItemManager.getInstance.chapterMap.Values)
        {
            // Each break ends only the inner loop, so a later chapter listing the same id
            // overwrites the result and the last match wins. For example, "1001" found in chapter
            // 3's elite list yields "3". With no match, the result is null.
            foreach (string _commonLevelId in chapterCsv.chapterCommonLevels.Split(','))
            {
                if (_commonLevelId.Equals(_levelId))
                {
                    chapterId = chapterCsv.chapterId.ToString();
                    break;
                }
            }
            foreach (string _commonLevelId in chapterCsv.chapterEliteLevels.Split(','))
            {
                if (_commonLevelId.Equals(_levelId))
                {
                    chapterId = chapterCsv.chapterId.ToString();
                    break;
                }
            }
        }

        return chapterId;
    }
    /// <summary>
    /// 获取ＬevelId所在章节的传送门npcId
    /// </summary>
    /// <param name="_levelId"></param>
    /// <returns></returns>
    private int getNpcGatewayByLevelId(string _levelId)
    {
        //获取章节
        string levelId = _levelId;

        string chapterId = getChapterId(_levelId);

        // The error is only logged. A null chapter equals no npcFun entry, so the result is then
        // 0.
        if (chapterId == null)
        {
            Debuger.LogError("LevelId is not exist:" + _levelId);
        }

        int npcGateWayId = 0;

        string[] npcFuns = null;

        RegionMapSystem regionMapSystem = GameSystem.GetGameSystem<RegionMapSystem>();
        List<NpcCsvCell> npcCsvCellList = regionMapSystem.GetNpcCsvByMapid(regionMapSystem.mSceneCsvCell.sceneId);
        foreach (NpcCsvCell npcCSVCell in npcCsvCellList)
        {
            //判断场景内传送门是否存在
            if (npcCSVCell.npcFun != null && npcCSVCell.npcFun.Length > 0)
            {
                npcFuns = npcCSVCell.npcFun.Split(',');

                foreach (string npcFun in npcFuns)
                {
                    // An NPC is a gateway for a chapter when any comma-separated npcFun entry
                    // equals that chapter id.
                    if (npcFun.Equals(chapterId))
                    {
                        npcGateWayId = npcCSVCell.npcId;
                        return npcGateWayId;
                    }
                }
            }
        }
        return npcGateWayId;
    }


    /// <summary>
    /// 导航到传送门并在到达之后自动进入对应关卡
    /// </summary>
    /// <param name="_npcId"></param>
    /// <param name="_levelId"></param>
    public void wayFinding2gateWay(int _npcId, int _levelId)
    {
        RNpcCell targetNpc = RegionAPI.NpcGet(_npcId);
        RPlayerCell player = RegionAPI.GetPlayer();

        if (targetNpc != null && player != null)
        {
            // wayFindingInfo is set only when both the NPC and the player exist, and the level id
            // goes into its taskId slot. Navigate's result does not change anything here.
            wayFindingInfo = new WayFindingInfo(_npcId, _levelId);
            if (RegionAPI.Navigate(RegionAPI.GetPlayer(), targetNpc, this))
            {
            }
        }
    }

    /// <summary>
    /// 导航到传送门
    /// </summary>
    /// <param name="_levelType"></param>
    public void wayFinding2gateWay(int _levelType)
    {
        int _npcId = getGateWayNpc();

        RNpcCell targetNpc = RegionAPI.NpcGet(_npcId);

        RPlayerCell player = RegionAPI.GetPlayer();

        if (targetNpc != null && player != null)
        {
            // The level type goes into the taskId slot, where OnCellIdled reads values below 100
            // as a LevelType.
            wayFindingInfo = new WayFindingInfo(_npcId, _levelType);
            if (RegionAPI.Navigate(RegionAPI.GetPlayer(), targetNpc, this))
            {
            }
        }
    }

    #endregion
    #region NPC菜单对话
    void ShowNpcMenuPanel()
    {
        // Passed to DlgOpen as the callback that shows the menu once the dialog opens.
        if (mNpcDialogPanel != null)
        {
            mNpcDialogPanel.Visible = true;
        }
    }

    void ShowTaskPanel()
    {
        if (mTaskTalkPanel != null)
        {
            mTaskTalkPanel.Visible = true;
        }
    }

    void OpenTaskPanel(int npcId)
    {
        if (mTaskTalkPanel != null)
        {
            mTaskTalkPanel.Visible = true;
        }
    }

    /// <summary>
    /// 打开NPC独白菜单的功能选择框
    /// </summary>
    public void openNpcMenu(List<NpcMenuInfo> _npcMenuList, int npcId)
    {
        #region 打开窗口
        // The menu panel is filled first, and it is shown by ShowNpcMenuPanel when the dialog
        // opening completes.
        mNpcDialogPanel.OpenNpcMenuPanel(_npcMenuList, npcId);
        RPlayerCell player = RegionAPI.GetPlayer();
        RNpcCell target = RegionAPI.NpcGet(npcId);


        RegionAPI.DlgOpen(player, target, ShowNpcMenuPanel);
        #endregion

    }

    /// <summary>
    /// 打开NPC默认独白
    /// </summary>
    /// <param name="_defaultDialog"></param>
    public void openNpcMenu(string _defaultDialog, int npcId)
    {
        #region 打开窗口
        // Fills the talk panel with the NPC's default dialog, shown by ShowTaskPanel once the
        // dialog opens.
        mTaskTalkPanel.OpenDialogDefaultPanel(npcId);
        RPlayerCell player = RegionAPI.GetPlayer();
        RNpcCell target = RegionAPI.NpcGet(npcId);

        RegionAPI.DlgOpen(player, target, ShowTaskPanel);
        #endregion

    }

    public void openNpcMenu(BaseTask _baseTask, int _npcId)
    {
        RNpcCell npc = RegionAPI.NpcGet(_npcId);

        // A task with a story plays it when the dialog opens and then plays the NPC sound. If
        // DlgOpen returns false, the story starts at once without the sound.
        if (hasStory(_baseTask))
        {
            Debug.Log("=============startStory");
            RPlayerCell player = RegionAPI.GetPlayer();
            bool opensuc = RegionAPI.DlgOpen(player, npc, () =>
            {
                startStory(_baseTask, _npcId);
                npc.Sound();
            });
            if (!opensuc)
            {
                startStory(_baseTask, _npcId);
            }
        }
        else
        {
            OpenTaskPanel(_npcId);
            mTaskTalkPanel.OpenTaskTalkPanel(_baseTask);
            RPlayerCell player = RegionAPI.GetPlayer();
            bool opensuc = RegionAPI.DlgOpen(player, npc, ShowTaskPanel);

            // If the dialog could not open, the task panel is shown directly.
            if (!opensuc)
            {
                ShowTaskPanel();
            }
        }
    }

    //任务是否有剧情
    private bool hasStory(BaseTask _baseTask)
    {
        // Any story id above 0 counts as having a story.
        return (_baseTask.story > 0);
    }

    private void openNpcMenuEven(BaseTask _baseTask, int _npcId)
    {
        // Runs when the story finishes and shows the task panel for the task. Any exception is
        // swallowed.
        try
        {
            OpenTaskPanel(_npcId);
            mTaskTalkPanel.OpenTaskTalkPanel(_baseTask);
            ShowTaskPanel();
        }
        catch (Exception)
        {

        }
    }
    //播放剧情

    public void startStory(BaseTask _baseTask, int _npcId)
    {
        // Each call replaces taskLua, and Dispose disposes the current one. When the story ends,
        // openNpcMenuEven shows the task panel.
        taskLua = new TaskLuaManager(_baseTask.story.ToString(), null, this, ()=> { openNpcMenuEven(_baseTask, _npcId); });
        taskLua.startStory(new TaskTemplate(_baseTask.status));
    }


    public void ExitStory()
    {
        Debug.Log("=============ExitStory");
    }

    //进入剧情播放时的回调
    public void EnterStory()
    {
    }

    #endregion

    #endregion

    #region 任务相关的回调

    /// <summary>
    /// One NPC menu entry: display text, a MenuType value and an id. For OperateType entries, the
    /// id is the system id taken from npcFun.
    /// </summary>
    public class NpcMenuInfo
    {
        public string menuContent;
        public int menuType;
        public int id;
        public NpcMenuInfo(string _menuContent, int _menuType, int _id)
        {
            menuContent = _menuContent;
            menuType = _menuType;
            id = _id;
        }
        /// <summary>
        /// OnCellIdled builds OperateType entries from open functions.
        /// </summary>
        public enum MenuType
        {
            OperateType = 1,
            TaskType = 2
        }
    }
    #endregion
}
