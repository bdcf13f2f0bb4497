/*
 * Keeps the client's PVP matchmaking state and turns server responses into UI actions. Outgoing
 * requests are plain sends, and HandleOnRecvData routes each reply by message id. A successful
 * apply stores the level and match name, a cancel or enter prompt clears that state, and a balance
 * reply opens the end panel. Panels plug in through the public delegate fields and the OnExitMatch
 * event. The queue panel is built only inside a region, so SetMatchName shows it at once there and
 * otherwise leaves it for OnRegionLoaded.
 */
using UnityEngine;
using Talnenia.Net;
using CommonUI.UI;

public class PVPSystem : GameSystemBase, IRegionHandler {
    public event HandleExitMatch OnExitMatch;

    public MatchSuccess HandleMatchSuccess;

    public MatchTitle OnMatchTitle;

    public PVPBalanceInfo OnPVPBalanceInfo;

    public HandlePVPInfo OnPVPInfo;

    /// <summary>
    /// A non-empty value means ShowMatchTips will build the queue panel. Cancel, enter prompts,
    /// disconnect and entering a stage set it back to empty.
    /// </summary>
    public string matchName = string.Empty;
    public string enterName = string.Empty;
    bool isHUD;

    /// <summary>
    /// This holds the wait seconds from the last successful apply, which are handed to the queue
    /// panel.
    /// </summary>
    public int waitTime;

    public override void Init()
    {
        // Registers this object as a region handler with RegionAPI; Dispose removes it.
        RegionAPI.AddHandler(this);
        base.Init();
    }

    protected override void HandleOnDisconnect()
    {
        // Clearing the name and the panel on disconnect stops a later region load from rebuilding
        // the queue panel.
        matchName = string.Empty;
        DeletePVPMatch ();
    }
    protected override void Dispose()
    {
        if (HandleMatchSuccess != null)
        {
            HandleMatchSuccess = null;
        }
        if (OnPVPBalanceInfo != null)
        {
            OnPVPBalanceInfo = null;
        }
        RegionAPI.RemoveHandler (this);
        matchName = string.Empty;
        if (OnMatchTitle != null)
        {
            OnMatchTitle = null;
        }
        if (mMatchPanel != null)
        {
            mMatchPanel.RemoveFromParent (false);
            mMatchPanel.Dispose ();
            mMatchPanel = null;
        }
        mPVPBalanceData = null;

        base.Dispose();
    }

    public override void HandleOnEnterScene(SceneManager sender)
    {
        ESCENE EnterScene = sender.EnteringScene;
        switch (EnterScene)
        {
            case ESCENE.Stage:
                // Entering a stage empties the name, so a later region load does not reshow the
                // queue panel. An existing panel object is left alone here.
                matchName = string.Empty;
                break;
        }
    }

    protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        switch (protocol.MessageId()) {
        case Talnenia.Net.PVPInfoResponse.MessageID:
            Talnenia.Net.PVPInfoResponse info = (Talnenia.Net.PVPInfoResponse)protocol;
            if (OnPVPInfo != null) {
                OnPVPInfo.Invoke (info);
            }
                break;
        case Talnenia.Net.ApplyEnterResponse.MessageID:
            Talnenia.Net.ApplyEnterResponse res = (Talnenia.Net.ApplyEnterResponse)protocol;
            if (protocol.Success) {
                // mLevelId feeds GetPVPMatchState. SetMatchName then shows or defers the queue
                // panel, and HandleMatchSuccess runs last.
                mLevelId = res.levelId;
                    string name = ItemManager.getInstance.levelMap [res.levelId].levelNameLang;
                    SetMatchName(name, res.waitTime);
                    if(HandleMatchSuccess != null)
                    {
                        HandleMatchSuccess();
                    }
            } else {
                    HerosPrompt.Prompt (res.message,null,null,false);
            }
                break;
        case Talnenia.Net.CancelWaitResponse.MessageID:
            Talnenia.Net.CancelWaitResponse re = (Talnenia.Net.CancelWaitResponse)protocol;
            if (protocol.Success) {
                // A cancel also fires HandleMatchSuccess, so a listener such as the 1v1 panel is
                // closed both when queuing and when leaving the queue.
                HandleCancelWaitResponse ();
                    if(HandleMatchSuccess != null)
                    {
                        HandleMatchSuccess();
                    }
            } else {
                    HerosPrompt.Prompt (re.message,null,null,false);
            }
                break;
        case Talnenia.Net.EnterPromptResponse.MessageID:
            Talnenia.Net.EnterPromptResponse enterPrompt = (Talnenia.Net.EnterPromptResponse)protocol;
            if (enterPrompt.Success) {
                // Replies are routed by level type. Marriage levels open the replica success
                // panel, league levels only clear the wait state, and every other type opens the
                // PVP match-success panel. An unsuccessful prompt does nothing.
                int type = ItemManager.getInstance.levelMap [enterPrompt.levelId].levelType;
                    string levelName = ItemManager.getInstance.levelMap [enterPrompt.levelId].levelNameLang;
		        if (type == (int)PBLEVELTYPE.PBLEVELTYPE_MARRIAGE) {
			        HandleEnterReplicaPromptResposne (levelName);
		        } else if (type == (int)PBLEVELTYPE.PBLEVELTYPE_LEAGUE) {
					HandleCancelWaitResponse ();
                } else {
                        HandleEnterPromptResposne ((byte)type,levelName);
                }
            }

                break;
        case PVPBalanceResponse.MessageID:
            // Leaving PVP and hiding the loading view happen before the success check, so they
            // also run on failure.
            BattleAPI.LeavePvP();
            MFUIAlertManager.ShowLoadings(false);
            Talnenia.Net.PVPBalanceResponse balance = (Talnenia.Net.PVPBalanceResponse)protocol;
            mPVPBalanceData = balance.balanceInfo;
            if (protocol.Success)
            {
                // For type 1 the battle view is wound down in order: the result, a win or lose
                // sound, the time scale set back to 1, open panels closed, then the end panel.
                // Other types only open the end panel.
                if (mPVPBalanceData.type == 1)
                {
                    BattleAPI.BattleResult();
                    if (mPVPBalanceData.result == 1)
                    {
                        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_win");
                    }
                    else
                    {
                        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_lose");
                    }
                    Time.timeScale = 1.0f;
                    NGUIApi.CloseUIPanel(805371904u);
                    MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StagePanel);

                    MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_PVPEndPanel);
                    RecordSystem recordsystem = GameSystem.GetGameSystem<RecordSystem>();
                    recordsystem.IsBalance = true;
                }
                else
                {
                    MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_PVPEndPanel);
                }
                if (OnPVPBalanceInfo != null)
                {
                    OnPVPBalanceInfo(balance.balanceInfo);
                    // The callback is one-shot. It is cleared after use, so a listener must set it
                    // again for the next battle.
                    OnPVPBalanceInfo = null;
                }
            }
            else
            {
                MFUIAlertManager ui = MFUIAlertManager.Instance;
                ui.ShowNotifyView(balance.message, 1, null);
            }
            break;
        case Talnenia.Net.PVPTipsResponse.MessageID:
            Talnenia.Net.PVPTipsResponse tip = (Talnenia.Net.PVPTipsResponse)protocol;
                // A new tips panel is made for each tips message and added to the alert layer.
                MFUIPVPTipsPanel mPVPTipPanel = new MFUIPVPTipsPanel ();
                MFUISystem.UIStage.LayerAddChild (mPVPTipPanel, UILayer.Alert);
                mPVPTipPanel.SetPVPCDInfo (tip.name, tip.type, tip.limitType,tip.time,tip.battleName);
                MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_HonorBattlePanel);
            break;
        case Talnenia.Net.ExitMatchResponse.MessageID:
            MFUIAlertManager.ShowLoadings(false);
            Talnenia.Net.ExitMatchResponse res1 = (Talnenia.Net.ExitMatchResponse)protocol;
            // The message goes to every subscriber of the event. For the 1v1 panel this shows a
            // prompt before the apply is sent again with exit 1.
            if (OnExitMatch != null) {
                OnExitMatch.Invoke (res1.message);
            }
            break;
        case Talnenia.Net.MatchTimeoutResponse.MessageID:
            Talnenia.Net.MatchTimeoutResponse res2 = (Talnenia.Net.MatchTimeoutResponse)protocol;
            if (res2.Success) {

                HerosPrompt.Prompt (new Message (60300193, null), (MFUIAlertViewNew clickOk) => {
                    // On confirm the robot match is requested with the level and difficulty from
                    // the timeout reply.
                    Talnenia.Net.AcceptRobotMatchRequest req = new AcceptRobotMatchRequest ();
                    req.levelId = res2.levelId;
                    req.difficulty = res2.difficulty;
                    Talnenia.Net.NetModule.SendProtocol (req);
                },null,false);
            }
                break;
        case Talnenia.Net.AcceptRobotMatchResponse.MessageID:
            Talnenia.Net.AcceptRobotMatchResponse res3 = (Talnenia.Net.AcceptRobotMatchResponse)protocol;
            // Only a failure is handled; a success needs no action here.
            if (!res3.Success) {

                HerosPrompt.Prompt (res3.message,null,null,false);
            }
                break;
        }
    }

    public int mLevelId;
    public bool isMatch;
    private MFUIPVPWaitTimePanel mMatchPanel;

    public BattleBalanceData mPVPBalanceData;

    //是否显示
    public bool GetPVPMatchState(int levelId)
    {
        // This is true only while queued (isMatch is set in ShowMatchTips) and only for the level
        // of the last successful apply. A stale mLevelId has no effect once isMatch is false.
        if (isMatch && levelId == mLevelId)
        {

            return true;
        }
        return false;
    }

    public void PVPInfoRequest(int openFunId)
    {
        Talnenia.Net.PVPInfoRequest request = new Talnenia.Net.PVPInfoRequest ();
        request.openFunId = openFunId;
        Talnenia.Net.NetModule.SendProtocol (request);
    }

    /// <summary>
    /// exit is sent as given. The 1v1 panel uses 0 for its match buttons and 1 after an exit-match
    /// prompt.
    /// </summary>
    public void ApplyEnterRequest(int openFunId, byte exit)
    {
        Talnenia.Net.ApplyEnterRequest request = new Talnenia.Net.ApplyEnterRequest ();
        request.openFunId = openFunId;
        request.exit = exit;
        Talnenia.Net.NetModule.SendProtocol (request);
    }

    public void ResetMatchRequest()
    {
        Talnenia.Net.ResetMatchRequest request = new Talnenia.Net.ResetMatchRequest ();
        Talnenia.Net.NetModule.SendProtocol (request);
    }

    public void CancelWaitRequest()
    {
        Talnenia.Net.CancelWaitRequest request = new Talnenia.Net.CancelWaitRequest ();
        Talnenia.Net.NetModule.SendProtocol (request);
    }

    public void EnterPVPRequest()
    {
    }

    public void PVPReturnRequest()
    {
        Talnenia.Net.PVPReturnRequest request = new Talnenia.Net.PVPReturnRequest ();
        Talnenia.Net.NetModule.SendProtocol (request);
    }

    private void HandleCancelWaitResponse()
    {
        matchName = string.Empty;
        DeletePVPMatch ();
        isMatch = false;
    }

    private void HandleEnterPromptResposne(byte type, string name)
    {
        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_matchok");
        // HidePVPMatch clears matchName only when a panel exists, so the name is also cleared
        // here to keep a later region load from showing the queue panel again.
        HidePVPMatch ();
        matchName = string.Empty;
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_PVPMatchSuccessPanel);
        isMatch = false;
    }

    public void HandleEnterReplicaPromptResposne(string name)
    {
        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_matchok");
        HidePVPMatch ();
        matchName = string.Empty;
        // The level name is kept in enterName for later readers.
        enterName = name;
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_ReplicaMatchSuccessPanel);
        isMatch = false;
    }

    public void EnterCountdown(int time)
    {
        // With no queue panel there is nowhere to show a countdown, so the call is ignored.
        if (mMatchPanel != null) {
            mMatchPanel.ShowEnterCountdown (time);
        }
    }

    public void ShowMatchTips()
    {
        if (matchName != string.Empty) {
            CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_matchbegin");
            // Removing any old panel first keeps at most one queue panel. isMatch becomes true
            // only here, so outside a region GetPVPMatchState stays false until the next region
            // load.
            DeletePVPMatch ();
            mMatchPanel = new MFUIPVPWaitTimePanel ();
            mMatchPanel.SetPVPTime (matchName, waitTime);
            MFUIMainCityHUD.Instance.GetShowLayer().AddChild (mMatchPanel);
            MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_HonorBattlePanel);
            isMatch = true;
        }
    }

    public void SetMatchName(string name, int time)
    {
        matchName = name;
        waitTime = time;
        // Outside a region the name and time wait in the fields until OnRegionLoaded calls
        // ShowMatchTips.
        if (RegionAPI.IsRegion ()) {
            ShowMatchTips ();
        }
    }

    private void HidePVPMatch()
    {
        // This only calls Hide. mMatchPanel still holds the panel until DeletePVPMatch removes and
        // disposes it, for example at the start of the next ShowMatchTips.
        if (mMatchPanel != null) {
            mMatchPanel.Hide ();
            matchName = string.Empty;
        }
    }

    private void DeletePVPMatch()
    {
        // Detaches, disposes and forgets the queue panel; with no panel the call does nothing.
        if (mMatchPanel != null) {
            mMatchPanel.RemoveFromParent (false);
            mMatchPanel.Dispose ();
            mMatchPanel = null;
        }
    }

    int levelId { set; get; }
    int averageTime{set;get;}
    private void SetWaitTime(int level, int time)
    {
        // In a region the time panel is updated at once, named by the level's type, looked up from
        // level to levelType to the type's name. Elsewhere the level and time are stored in
        // levelId and averageTime for ShowWaitTime.
        if (RegionAPI.IsRegion ()) {
            int lvType = ItemManager.getInstance.levelMap [level].levelType;
            string levelName = ItemManager.getInstance.levelTypeMap[lvType].levelTypeNameLang;
            GetWaitTimePanel ().SetPVPTime (levelName, time);
        } else {
            levelId = level;
            averageTime = time;
        }
    }
    public void ShowWaitTime()
    {
            // waitTimePanel is only created by GetWaitTimePanel, so a missing panel counts as
            // hidden.
            if (waitTimePanel == null || !waitTimePanel.Visible) {
                int type = ItemManager.getInstance.levelMap [levelId].levelType;
                string name = ItemManager.getInstance.levelTypeMap [type].levelTypeNameLang;
                GetWaitTimePanel () .SetPVPTime (name, averageTime);
                isShowWait = false;
            }
    }

    private void HideWaitTime()
    {
        waitTimePanel.Hide ();
    }


    private MFUIPVPWaitTimePanel waitTimePanel;

    private bool isShowWait;

    private MFUIPVPWaitTimePanel GetWaitTimePanel()
    {
        // The panel is created lazily and added to the HUD layer once. Later calls reuse the same
        // panel, which is separate from mMatchPanel.
        if (waitTimePanel == null) {
            waitTimePanel = new MFUIPVPWaitTimePanel ();
            MFUIMainCityHUD.Instance.GetShowLayer().AddChild (waitTimePanel);
        }
        return waitTimePanel;
    }

    #region IRegionHandler Members

    public void OnRegionLoaded(int mapid)
    {
        // Each region load rebuilds the queue panel from matchName and waitTime if a name is set;
        // mapid is not used.
        ShowMatchTips ();
    }

    public void OnRegionUnloaded()
    {
    }

    #endregion


    public delegate void HandleExitMatch(Talnenia.Net.Message msg);

    /// <summary>
    /// This single-slot delegate fires after a successful apply and after a successful cancel.
    /// </summary>
    public delegate void MatchSuccess();

    public delegate void MatchTitle(string title);

    public delegate void PVPBalanceInfo(BattleBalanceData data);

    public delegate void HandlePVPInfo(PVPInfoResponse info);
}
