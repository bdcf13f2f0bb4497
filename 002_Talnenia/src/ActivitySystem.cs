/*
 * Runs the activity screens: it opens the panel for a requested tab, sends request protocols for
 * the activity list, Murlocs, watcher challenge and ladder modes, and turns the server's replies
 * into callbacks. Each request method shows the loading indicator and sends one protocol.
 * HandleOnRecvData casts the reply by message id, invokes the matching public delegate if one is
 * set, and in most cases hides the indicator again. Battle-end replies also close the in-game HUD
 * and stage panel and open a result panel. UI code subscribes to the delegates, and Dispose clears
 * most of them.
 */
using System.Collections.Generic;
using Talnenia.Net;
using UnityEngine;

public class ActivitySystem : GameSystemBase
{
    /// <summary>
    /// 活动列表事件
    /// </summary>
    /// <param name="infoList"></param>
    public delegate void HandlerActivityList(List<ActivityInfo> infoList);

    /// <summary>
    /// 鱼人岛购买次数事件
    /// </summary>
    public delegate void HandlerBuyLevelNum();

    /// <summary>
    /// 鱼人岛玩法信息
    /// </summary>
    /// <param name="isOpen">是否开放</param>
    /// <param name="curNum">当前次数</param>
    /// <param name="maxNum">最大次数</param>
    /// <param name="price">花费</param>
    /// <param name="buyNum">当日已购买次数</param>
    /// <param name="maxBuyNum">当日可以购买次数</param>
    public delegate void HandlerMurlocsInfo(byte isOpen, int curNum, int maxNum, int price, byte buyNum, byte maxBuyNum);

    /// <summary>
    /// 鱼人岛结果事件
    /// </summary>
    /// <param name="infoList"></param>
    /// <param name="itemList"></param>
    public delegate void HandlerMurlocsResult(List<MurlocsInfo> infoList, List<ItemInfo> itemList);

    /// <summary>
    /// 守望者挑战信息
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="btnState"></param>
    /// <param name="num"></param>
    public delegate void HandlerEudemonsAbyssInfo(byte isOpen, byte btnState, byte num);

    /// <summary>
    /// 守望者挑战结果事件
    /// </summary>
    /// <param name="infoList"></param>
    /// <param name="itemInfo"></param>
    /// <param name="rewardItemInfo"></param>
    public delegate void HandlerEudemonsAbyssResult(List<EudemosAdyssInfo> infoList, List<ItemInfo> itemInfo, List<ItemInfo> rewardItemInfo);

    /// <summary>
    /// 论剑挑战信息
    /// </summary>
    /// <param name="info"></param>
    public delegate void HandlerLadderInfo(LadderInfoResponse info);

    /// <summary>
    /// 论剑挑战结果事件
    /// </summary>
    /// <param name="isWin"></param>
    /// <param name="honor"></param>
    /// <param name="infoList"></param>
    public delegate void HandlerLadderResult(byte isWin, int honor, List<LadderResultInfo> infoList);

    /// <summary>
    /// 论剑挑战结果事件
    /// </summary>
    /// <param name="isWin"></param>
    public delegate void HandlerLadderFixedResult(byte isWin);

    /// <summary>
    /// 进入成功事件
    /// </summary>
    public delegate void HandlerEnterSuccess();

    /// <summary>
    /// Callbacks are plain public delegate fields, so a subscriber that assigns with = replaces
    /// earlier ones, and outside code can invoke or clear them directly; only OnBuyLevelNum is
    /// declared as an event.
    /// </summary>
    public HandlerActivityList OnActivityList;

    public HandlerMurlocsInfo OnMurlocsInfo;

    public HandlerMurlocsResult OnMurlocsResult;

    public HandlerEudemonsAbyssInfo OnEudemonsAbyssInfo;

    public HandlerEudemonsAbyssResult OnEudemonsAbyssResult;

    public HandlerLadderInfo OnLadderInfo;

    public HandlerLadderResult OnLadderResult;

    public HandlerLadderFixedResult OnLadderFixedResult;

    public HandlerEnterSuccess OnEnterSuccess;

    /// <summary>
    /// Because this is an event, outside code can only add or remove handlers. It fires only on a
    /// successful BUY_LEVEL_NUM_RESPONSE.
    /// </summary>
    public event HandlerBuyLevelNum OnBuyLevelNum;

    /// <summary>
    /// 活动是否打开
    /// </summary>
    public bool activityOpen { get; set; }

    public override void Init()
    {
        // Reset before base.Init, so OpenActivity does nothing until some caller sets activityOpen
        // to true.
        activityOpen = false;
        base.Init();
    }

    /// <summary>
    /// Maps data.TabId to exactly one panel: 0 activity list, 1 endless defence, 2 Murlocs, 3 1v1
    /// PvP, 4 replica list, 5 watcher challenge, 6 honor battle, 7 ladder. errorcode is never
    /// written here.
    /// </summary>
    public override bool Open(UIData data, ref string errorcode)
    {
        // Any tab above 7 opens nothing, yet the method still returns true.
        switch (data.TabId)
        {
            case 0:
                MFUIMgr.OpenUIPanel((uint)EUIID.UIID_Activity);
                break;
            case 1:
                MFUIMgr.OpenUIPanel((uint)EUIID.UIID_EndlessDefence);
                break;
            case 2:
                MFUIMgr.OpenUIPanel((uint)EUIID.UIID_Murlocs);
                break;
            case 3:
                MFUIMgr.OpenUIPanel((uint)EUIID.UIID_PVP1V1);
                break;
            case 4:
                MFUIMgr.OpenUIPanel((uint)EUIID.UIID_ReplicaList);
                break;
            case 5:
                // Tabs 5 and 7 take their ids from MFUIConstant rather than from EUIID.
                MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_EudemonsAbyssPanel);
                break;
            case 6:
                MFUIMgr.OpenUIPanel((uint)EUIID.UIID_HonorBattle);
                break;
            case 7:
                MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_LadderPanel);
                break;
        }
        return true;
    }

    /// <summary>
    /// 活动面板是否打开
    /// </summary>
    public void OpenActivity()
    {
        // activityOpen works as a one-shot flag: the panel opens only while it is set, and it is
        // cleared right after, so a second call does nothing until something sets it again.
        if (!activityOpen) {
            return;
        }
        MFUIMgr.OpenUIPanel((uint)EUIID.UIID_Activity, null);
        activityOpen = false;
    }

    /// <summary>
    /// 获得系统ID
    /// </summary>
    /// <returns></returns>     
    public override uint GetSysID()
    {
        return (uint)GameSystemManager.GM_SysID.eActivity;
    }

    /// <summary>
    /// 资源释放
    /// </summary>
    protected override void Dispose()
    {
        // Drops the subscribers of the fields listed below before base.Dispose, so this system no
        // longer holds references to their handlers.
        if (OnBuyLevelNum != null) {
            OnBuyLevelNum = null;
        }
        if (OnActivityList != null) {
            OnActivityList = null;
        }

        //鱼人岛活动
        if (OnMurlocsInfo != null) {
            OnMurlocsInfo = null;
        }
        if (OnMurlocsResult != null) {
            OnMurlocsResult = null;
        }

        //论剑台
        if (OnLadderInfo != null) {
            OnLadderInfo = null;
        }
        if (OnLadderResult != null) {
            OnLadderResult = null;
        }

        //守望者挑战
        if (OnEudemonsAbyssInfo != null) {
            OnEudemonsAbyssInfo = null;
        }
        if (OnEudemonsAbyssResult != null) {
            OnEudemonsAbyssResult = null;
        }
        if (OnLadderFixedResult != null) {
            OnLadderFixedResult = null;
        }
        base.Dispose();
    }

    /// <summary>
    /// 服务器返回数据
    /// </summary>
    /// <param name="protocol"></param>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Dispatches on message id. Each case casts protocol to the class for that id, so the id
        // and the concrete class must match or the cast throws InvalidCastException.
        switch (protocol.MessageId()) {
            case GameProtocol.ACTIVITY_LIST_RESPONSE: {//请求成功返回
                    ActivityListResponse response = (ActivityListResponse)protocol;
                    if (OnActivityList != null) {
                        OnActivityList(response.mActivityInfo);
                    }
                    // Hides the indicator that ActivityListRequest showed, whether or not anyone
                    // subscribed.
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    break;
                }
            case GameProtocol.BUY_LEVEL_NUM_RESPONSE: {//购买关卡次数请求
                    BuyLevelNumResponse response = (BuyLevelNumResponse)protocol;
                    // The event fires only when the server reports success, but the server's
                    // message is prompted in both cases.
                    if (response.Success && OnBuyLevelNum != null) {
                        OnBuyLevelNum();
                    }
                    HerosPrompt.Prompt(response.message);
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    break;
                }
            case GameProtocol.MURLOCS_INFO_RESPONSE: {//请求成功返回
                    MurlocsInfoResponse response = (MurlocsInfoResponse)protocol;
                    if (OnMurlocsInfo != null) {
                        OnMurlocsInfo(response.isOpen, response.curNum, response.maxNum, response.price, response.buyNum, response.maxBuyNum);
                    }
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    break;
                }
            // One battle-result message serves several modes, and BattleLevelType picks the
            // branch. Any other level type leaves the panels and the loading indicator unchanged
            // here.
            case GameProtocol.BATTLE_RESULT_RESPONSE://战斗结算
                {
                    BRS_PVE_Response_Result result = (BRS_PVE_Response_Result)protocol;
                    if (result.BattleLevelType == (int)BattleLevelType.eMurlocsLevelType) {
                        // Each branch keeps the same order: end the battle and close the HUD and
                        // stage, open that mode's result panel, pass the data to subscribers, then
                        // hide the indicator.
                        BattleResult();
                        MFUIMgr.OpenUIPanel((uint)EUIID.UIID_MeleeBalance, null);
                        if (OnMurlocsResult != null) {
                            OnMurlocsResult(result.murlocsInfoList, result.itemInfoList);
                        }
                        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    }
                    else if (result.BattleLevelType == (int)BattleLevelType.eLadderFixed) {
                        BattleResult();
                        MFUIMgr.OpenUIPanel((uint)EUIID.UIID_LadderFixedResult, null);
                        if (OnLadderFixedResult != null) {
                            // Only the win flag reaches subscribers, with result.Result narrowed
                            // to a byte.
                            OnLadderFixedResult((byte)result.Result);
                        }
                        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    }
                    else if (result.BattleLevelType == (int)(BattleLevelType.eEuDemonstAdys)) {
                        BattleResult();
                        MFUIMgr.OpenUIPanel((uint)EUIID.UIID_EudemonsAbyssResult, null);
                        if (OnEudemonsAbyssResult != null) {
                            // difficultyList is passed as the itemInfo argument and rewardList as
                            // rewardItemInfo.
                            OnEudemonsAbyssResult(result.eudemoAdyList, result.difficultyList, result.rewardList);
                        }
                        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    }
                }
                break;
            case GameProtocol.LADDER_INFO_RESPONSE: {//请求成功返回
                    LadderInfoResponse response = (LadderInfoResponse)protocol;
                    if (OnLadderInfo != null) {
                        OnLadderInfo(response);
                    }
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    break;
                }
            case GameProtocol.LADDER_RESULT_RESPONSE://战斗结算
                {
                    LadderResultResponse result = (LadderResultResponse)protocol;
                    // Ladder results arrive as their own message rather than through
                    // BATTLE_RESULT_RESPONSE. Here the code leaves PvP first, then does the battle
                    // cleanup, and sets Time.timeScale back to 1 to restore normal game speed.
                    BattleAPI.LeavePvP();
                    BattleAPI.BattleResult();
                    Time.timeScale = 1;
                    // These two closes match what the BattleResult helper does, written out inline
                    // after the timeScale reset.
                    NGUIApi.CloseUIPanel((uint)EUIID.UIID_IngameHud);
                    MFUIMgr.CloseUIPanel((uint)EUIID.UIID_Stage);
                    MFUIMgr.OpenUIPanel((uint)EUIID.UIID_LadderResult, null);
                    if (OnLadderResult != null) {
                        OnLadderResult(result.result, result.honor, result.infoList);
                    }
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    break;
                }
            case GameProtocol.MURLOCS_ENTER_RESPONSE: {//请求成功返回
                    // The enter replies hide the indicator before checking success because the
                    // failure path returns early. On failure the server's message is prompted and
                    // OnEnterSuccess does not fire.
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    MurlocsEnterResponse response = (MurlocsEnterResponse)protocol;
                    if (response.Success != true) {
                        HerosPrompt.Prompt(response.message);
                        return;
                    }
                    if (OnEnterSuccess != null) {
                        OnEnterSuccess();
                    }
                    break;
                }
            case GameProtocol.EUDEMONSABYSS_RESPONSE: {//守望者挑战请求
                    EudemonsAbyssResponse response = (EudemonsAbyssResponse)protocol;
                    if (OnEudemonsAbyssInfo != null) {
                        OnEudemonsAbyssInfo(response.isOpen, response.btnState, response.challengeNum);
                    }
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    break;
                }
            // Same pattern as the Murlocs enter reply. All the enter replies share OnEnterSuccess,
            // so the callback alone does not tell a subscriber which mode was entered.
            case GameProtocol.EUDEMONSABYSS_ENTER_RESPONSE: {//请求成功返回
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    EudemonsAbyssEnterResponse response = (EudemonsAbyssEnterResponse)protocol;
                    if (response.Success != true) {
                        HerosPrompt.Prompt(response.message);
                        return;
                    }
                    if (OnEnterSuccess != null) {
                        OnEnterSuccess();
                    }
                    break;
                }
            // Same success check and early return as the other enter replies.
            case GameProtocol.LADDER_ENTER_RESPONSE: {//请求成功返回
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    LadderEnterResponse response = (LadderEnterResponse)protocol;
                    if (response.Success != true) {
                        HerosPrompt.Prompt(response.message);
                        return;
                    }
                    if (OnEnterSuccess != null) {
                        OnEnterSuccess();
                    }
                    break;
                }
            // Fixed-ladder entry also fires OnEnterSuccess. Its battle outcome comes later through
            // BATTLE_RESULT_RESPONSE with eLadderFixed.
            case GameProtocol.LADDER_FIXED_ENTER_RESPONSE: {//请求成功返回
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    LadderFixedResponse response = (LadderFixedResponse)protocol;
                    if (response.Success != true) {
                        HerosPrompt.Prompt(response.message);
                        return;
                    }
                    if (OnEnterSuccess != null) {
                        OnEnterSuccess();
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// 活动列表请求
    /// </summary>
    public void ActivityListRequest()
    {
        // Each request method follows this pattern: show the loading indicator, build the
        // protocol, then send it. The matching case in HandleOnRecvData hides the indicator.
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        Talnenia.Net.ActivityListRequest request = new Talnenia.Net.ActivityListRequest();
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求购买关卡次数
    /// </summary>
    public void BuyLevelNumRequest(byte levelType)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        Talnenia.Net.BuyLevelNumRequest request = new Talnenia.Net.BuyLevelNumRequest();
        // levelType is sent unchanged. The reply only fires OnBuyLevelNum and does not say which
        // level type was bought.
        request.levelType = levelType;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求鱼人岛信息
    /// </summary>
    public void MurlocsInfoRequest(int opneFunId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        Talnenia.Net.MurlocsInfoRequest request = new Talnenia.Net.MurlocsInfoRequest();
        // The reply, MURLOCS_INFO_RESPONSE, unpacks into the six OnMurlocsInfo arguments.
        request.openFunId = opneFunId;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求挑战请求
    /// </summary>
    public void MurlocsEnterRequest(byte exit)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        Talnenia.Net.MurlocsEnterRequest request = new Talnenia.Net.MurlocsEnterRequest();
        // The exit byte is sent unchanged, and the reply is MURLOCS_ENTER_RESPONSE.
        request.exit = exit;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求论剑台信息
    /// </summary>
    public void LadderInfoRequest(int openFunId, byte type)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        Talnenia.Net.LadderInfoRequest request = new Talnenia.Net.LadderInfoRequest();
        request.openFunId = openFunId;
        // The reply, LADDER_INFO_RESPONSE, is handed to OnLadderInfo as the whole response object.
        request.type = type;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求论剑台挑战
    /// </summary>
    public void LadderEnterRequest(byte exit)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        Talnenia.Net.LadderEnterRequest request = new Talnenia.Net.LadderEnterRequest();
        // The reply is LADDER_ENTER_RESPONSE. The fight's result later arrives as
        // LADDER_RESULT_RESPONSE.
        request.exit = exit;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求论剑台挑战
    /// </summary>
    public void LadderFixdEnterRequest(byte exit)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        // Sends the fixed-ladder request class, whose reply is LADDER_FIXED_ENTER_RESPONSE.
        Talnenia.Net.LadderFixedRequest request = new Talnenia.Net.LadderFixedRequest();
        request.exit = exit;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求守望者挑战请求
    /// </summary>
    public void EudemonsAbyssEnterRequest(byte exit)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        Talnenia.Net.EudemonsAbyssEnterRequest request = new Talnenia.Net.EudemonsAbyssEnterRequest();
        // The byte argument goes into the request's step field.
        request.step = exit;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求守望者挑战
    /// </summary>
    public void EudemonsAbyssRequest()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        // The reply, EUDEMONSABYSS_RESPONSE, forwards isOpen, btnState and challengeNum to
        // OnEudemonsAbyssInfo.
        Talnenia.Net.EudemonsAbyssRequest request = new Talnenia.Net.EudemonsAbyssRequest();
        NetModule.SendProtocol(request);

    }

    /// <summary>
    /// 战斗结果
    /// </summary>
    private void BattleResult()
    {
        // Shared cleanup for the three BATTLE_RESULT_RESPONSE branches: it ends the battle, then
        // closes the in-game HUD through NGUIApi and the stage panel through MFUIMgr.
        BattleAPI.BattleResult();
        NGUIApi.CloseUIPanel((uint)EUIID.UIID_IngameHud);
        MFUIMgr.CloseUIPanel((uint)EUIID.UIID_Stage);
    }
}
