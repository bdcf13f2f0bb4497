/*
 * Connects team replica network traffic to UI callbacks. The request methods show a loading
 * indicator (EnterReplicaRequest does not) and send a protocol. HandleOnRecvData dispatches
 * replies by MessageId, hides the indicator, and calls the delegate fields that panels assign.
 * Init registers the system as a region handler and as the Team feedback handler; Dispose removes
 * both registrations and drops several delegates. A replica result ends the battle, plays the win
 * or lose sound, restores the time scale, swaps the stage panel for the balance panel, and then
 * passes the parsed result on.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Sound;
using UnityEngine;

public class TeamReplicaSystem : GameSystemBase, IFeedBack, IRegionHandler
{
    public delegate void ReplicaSurplusNum(short num);

    public ReplicaSurplusNum OnReplicaSurplusNum;

    public delegate void ReplicaBalanceData(ReplicaResultResponse res);

    public ReplicaBalanceData OnReplicaBalanceData;

    /// <summary>
    /// The TeamReplicaListResponse fields arrive unpacked, in the same order they are parsed.
    /// </summary>
    public delegate void GetReplicaList(byte open, short curNum, short maxNum, List<ReplicaNetInfo> infoList, int price, byte buyNum, byte maxBuyNum, byte maxResetNum);

    public GetReplicaList OnReplicaList;

    public delegate void ResetReplicaNum();

    /// <summary>
    /// Raised only when the reset-purchase reply 8469 reports success.
    /// </summary>
    public ResetReplicaNum OnResetReplicaNum;

    public delegate void EnterSuccess();

    /// <summary>
    /// Raised when reply 8483 succeeds; a failed reply shows a prompt instead.
    /// </summary>
    public EnterSuccess OnEnterSuccess;

    public delegate void ShowBtnTag(byte type);

    public ShowBtnTag OnShowBtnTag;

    public List<ReplicaNetInfo> replicaInfoList = new List<ReplicaNetInfo>();

    private Dictionary<byte, List<ReplicaNetInfo>> mDicReplicaInfo = new Dictionary<byte,List<ReplicaNetInfo>>();

    private bool isHUD = false;

    private string Name;

    private bool isGuid = false;

    public int ReplicaId { get; set; }

    public override void Init()
    {
        // Registers as a region handler before the base initialization and as the feedback handler
        // after it.
        RegionAPI.AddHandler(this);
        base.Init();
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Team, this);
    }

    protected override void Dispose()
    {
        // Setting these to null drops the references to subscriber methods held by this system.
        if (OnReplicaSurplusNum != null)
        {
            OnReplicaSurplusNum = null;
        }
        if (OnReplicaBalanceData != null)
        {
            OnReplicaBalanceData = null;
        }
        if (OnShowBtnTag != null)
        {
            OnShowBtnTag = null;
        }
        if (OnEnterSuccess != null)
        {
            OnEnterSuccess = null;
        }
        RegionAPI.RemoveHandler(this);
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Team);
        if (replicaInfoList != null)
        {
            replicaInfoList.Clear();
            replicaInfoList = null;
        }

        if (mDicReplicaInfo != null)
        {
            mDicReplicaInfo.Clear();
            mDicReplicaInfo = null;
        }
        base.Dispose();
    }

    public override void HandleOnEnterScene(SceneManager sender)
    {
        // Name is cleared when entering Stage and when leaving Region, so OnRegionLoaded sees it
        // empty after either change.
        ESCENE enteringScene = sender.EnteringScene;
        switch (enteringScene)
        {
            case ESCENE.Stage:
                Name = string.Empty;
                break;

            default:
                break;
        }
    }

    public override void HandleOnLeaveScene(SceneManager sender)
    {
        ESCENE leavingScene = sender.LeavingScene;
        switch (leavingScene)
        {
            case ESCENE.Region:
                Name = string.Empty;
                break;

            default:
                break;
        }
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 8481:
                // Every reply case hides the loading indicator that the request methods show.
                MFUIAlertManager.ShowLoadings(false, false, 10, null);
                TeamReplicaListResponse listRes = (TeamReplicaListResponse)protocol;
                HandleTeamReplicaList(listRes);
                break;

            case 8483:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10, null);
                    ChallengeResponse response = (ChallengeResponse)protocol;
                    // On failure, the prompt's OK action opens the RegionUISystem cell with id
                    // 40070200.
                    if (!response.Success)
                        HerosPrompt.Prompt(response.message, delegate(MFUIAlertViewNew OnClickOk)
                        {
                            RegionUISystem system = GameSystem.GetGameSystem<RegionUISystem>();
                            OpenFunCsvCell cell = system.GetCell(40070200);
                            system.OpenSys(cell);
                        }, null, false);
                    else
                    {
                        if (OnEnterSuccess != null)
                        {
                            OnEnterSuccess();
                        }
                    }
                }
                break;

            // Reply to the BSS_PVE_Request_Buy sent by ResetChallengeRequest. The loading
            // indicator is hidden whether or not it succeeds.
            case 8469:
                BSS_PVE_Response_Buy resetRes = (BSS_PVE_Response_Buy)protocol;
                if (resetRes.Success && OnResetReplicaNum != null)
                {
                    OnResetReplicaNum();
                }
                MFUIAlertManager.ShowLoadings(false, false, 10, null);
                break;

            case 8485:
                {
                    // Leaves PvP before any result UI is shown.
                    BattleAPI.LeavePvP();
                    MFUIAlertManager.ShowLoadings(false, false, 10, null);
                    ReplicaResultResponse response = (ReplicaResultResponse)protocol;
                    // Result 0 plays s_win; any other value plays s_lose.
                    if (response.result == 0)
                    {
                        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_win");
                    }
                    else
                    {
                        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_lose");
                    }
                    BattleAPI.BattleResult();
                    // Restores normal game speed in case the battle changed the time scale.
                    Time.timeScale = 1;
                    NGUIApi.CloseUIPanel(UIConstant.UIID_INGAME_HUD);
                    MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StagePanel);
                    MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_ReplicaBalancePanel);
                    // Fires only after the HUD and stage panel are closed and the balance panel is
                    // opened.
                    if (OnReplicaBalanceData != null)
                    {
                        OnReplicaBalanceData(response);
                    }
                }
                break;
            default:
                break;
        }
    }

    private void OnClickReset(MFUIAlertViewNew sender)
    { 
    
    }

    private void OnClickVIP(MFUIAlertViewNew sender)
    {
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_VIPPanel);
    }

    private void HandleChallengeResponse(string name, int time)
    {
        PVPSystem system = GameSystem.GetGameSystem<PVPSystem>();
        system.SetMatchName(name, time);
    }

    private void HandleTeamReplicaList(TeamReplicaListResponse res)
    { 
        
        if (OnReplicaList != null)
        {
            // Passes each list field on as is; infoList is the same list object held by the
            // response.
            OnReplicaList(res.isOpen, res.curNum, res.maxNum, res.infoList, res.price, res.buyNum, res.maxBuyNum, res.maxResetNum);
        }

        MFUIAlertManager.ShowLoadings(false, false, 10, null);
    }

    public void ClearReplicaInfo()
    {
        if (mDicReplicaInfo != null)
        {
            mDicReplicaInfo.Clear();
        }
    }

    public void TeamReplicaListRequest(int openFunId)
    {
        // Shown here and hidden in the 8481 case of HandleOnRecvData.
        MFUIAlertManager.ShowLoadings(true, false, 10, null);
        NetModule.SendProtocol(new TeamReplicaListRequest()
        {
            openFunId = openFunId
        });
    }

    public void ChallengeRequest(int id, byte grade, byte exit)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);
        NetModule.SendProtocol(new ChallengeRequest()
        {
            id = id,
            grade = grade,
            exit = exit
        });
    }

    public void EnterReplicaRequest()
    {
        // Sent without a loading indicator; HandleOnRecvData has no case for its reply.
        EnterReplicaRequest request = new EnterReplicaRequest();
        NetModule.SendProtocol(request);
    }

    public void ResetChallengeRequest(int id)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);
        // The replica id is sent as LevelId, and the reply arrives as case 8469.
        NetModule.SendProtocol(new BSS_PVE_Request_Buy()
            {
               LevelId = id 
            });
    }

    #region IFeedback实现
    public FeedBackSystem.FeedBackSysType FBT
    {
        get
        {
            return FeedBackSystem.FeedBackSysType.Team;
        }
    }

    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        // Always accepts the request and ignores type and parmList.
        isGuid = true;
        return true;
    }
    #endregion

    #region IRegionHandler
    public void OnRegionLoaded(int mapid)
    {
        // isHUD is true between OnRegionLoaded and OnRegionUnloaded.
        isHUD = true;
        if (!string.IsNullOrEmpty(Name))
        {
            PVPSystem system = GameSystem.GetGameSystem<PVPSystem>();
        }
    }
    public void OnRegionUnloaded()
    {
        isHUD = false;
    }
    #endregion    
}
