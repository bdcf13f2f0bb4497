/*
 * Routes endless-defence server replies by message ID and sends this mode's requests. Most replies
 * pass unchanged through DispatchProtocol to the single OnMsgHandle delegate. Some do extra work
 * first. The mid-round reply also goes to BattleSystem. A defence-type PVE result ends the battle,
 * closes two panels, stores waveNum and cardInfo, and opens the guard result panel. Each Send
 * method builds one request, copies its arguments into fields and hands it to
 * NetModule.SendProtocol. Dispose drops the listener and the stored settle data.
 */
using Talnenia.Net;

public class EndlessDefenceSystem : GameSystemBase
{
    /// <summary>
    /// All listeners share one delegate. Add handlers with +=, because assigning with = replaces
    /// every earlier handler. Dispose sets it to null.
    /// </summary>
    public delegate void OnHandleMsg(Protocol protocol);
    public OnHandleMsg OnMsgHandle;

    private EndlessDefenceSettleResponse mSettleData;

    /// <summary>
    /// waveNum and cardInfo are written only in the defence battle-result case, just before the
    /// result panel opens, so they hold the latest defence result.
    /// </summary>
    public int waveNum = 0;
    public FlipCards cardInfo;
    public EndlessDefenceSystem() : base() { }

    protected override void Dispose()
    {
        this.OnMsgHandle = null;
        mSettleData = null;
        base.Dispose();
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Each cast assumes the message ID matches the response class; a mismatch throws
        // InvalidCastException. IDs with no case fall to default and are ignored.
        switch (protocol.MessageId())
        {
            case (ushort)ProtoMessage.GetEndlessDefenceInfo_Response:
                this.HandleGetEndlessDefenceInfoResponse((GetEndlessDefenceInfoResponse)protocol);
                break;

            case (ushort)ProtoMessage.BuyEndlessDefenceBuff_Response:
                this.DispatchProtocol((BuyEndlessDefenceBuffResponse)protocol);
                break;

            case (ushort)ProtoMessage.ResetEndlessDefenceProcess_Response:
                this.DispatchProtocol((ResetEndlessDefenceProcessResponse)protocol);
                break;
            case (ushort)ProtoMessage.EndlessDefenceMid_Response:
                // BattleSystem gets the mid-round reply first; after that, the listener receives
                // the same object.
                GameSystem.GetGameSystem<BattleSystem>().HandleEnterGuardResponse((EndlessDefenceRoundResponse)protocol);
                this.DispatchProtocol((EndlessDefenceRoundResponse)protocol);
                break;

            case (ushort)ProtoMessage.RefreshEndlessDefenceBuff_Response:
                this.DispatchProtocol((RefreshEndlessDefenceBuffResponse)protocol);
                break;

            case (ushort)ProtoMessage.ExitBatteEnd_request:
                // The loading overlay is hidden before listeners run.
                MFUIAlertManager.ShowLoadings(false);
                this.DispatchProtocol(protocol);
                break;

            case (ushort)ProtoMessage.BuyFlopTimes_response:
                this.DispatchProtocol(protocol);
                break;

            case (ushort)ProtoMessage.EndlessDefenceGetAllReward_response:
                this.DispatchProtocol(protocol);
                break;

            // A card turned and the turns left used up: the flop panel listens for them here.
            case 9493:
            case 9497:
                this.DispatchProtocol(protocol);
                break;
            case (ushort)ProtoMessage.EnterEndlessDefence_Response:
                this.DispatchProtocol(protocol);
                break;

                // PVE战报协议
            case (ushort)ProtoMessage.BRS_PVE_Response_Result:
                BRS_PVE_Response_Result protoc = (BRS_PVE_Response_Result)protocol;
                // 关卡类型
                if (protoc.BattleLevelType == eBattleLevelType.eDefence)
                {
                    MFUIAlertManager.ShowLoadings(false);
                    // Order of steps: pause, show the result, close the buff and level-up panels,
                    // store the wave count and card info, and only then open the result panel.
                    BattleAPI.BattlePause(true);
                    BattleAPI.BattleResult();
                    NGUIApi.CloseUIPanel(UIFormIDs.eUIGuardBuffPanel);
                    MFUIMgr.CloseUIPanel(UIFormIDs.eUIPersonLvUpPanel);
                    waveNum = protoc.waveNum;
                    cardInfo = protoc.cardInfo;
                    MFUIMgr.OpenUIPanel(UIFormIDs.eUIGuardResultPanel);
                }
                break;

            case (ushort)ProtoMessage.BOSSAway_ZhengBa_response:
                this.DispatchProtocol(protocol);
                break;
            case (ushort)ProtoMessage.BOSSAway_GetInfo_response:
                this.DispatchProtocol(protocol);
                break;
            default:
                break;
        }
    }

    private void DispatchProtocol(Protocol protocol)
    {
        // With no subscriber, the message is dropped without notice.
        if (this.OnMsgHandle != null)
        {
            this.OnMsgHandle(protocol);
        }
    }
    #region implement protocol

    /// <summary>
    /// 处理接收服务器GraceG信息数据
    /// </summary>
    private void HandleGetEndlessDefenceInfoResponse(GetEndlessDefenceInfoResponse protocol)
    {
        // Forwards the info reply unchanged.
        DispatchProtocol(protocol);
    }

    /// <summary>
    /// 处理接收购买GraceGBuff数据
    /// </summary>
    private void OnHandleBuyGameBuffReponse(BuyEndlessDefenceBuffResponse protocol)
    {
        DispatchProtocol(protocol);
    }

    /// <summary>
    /// 处理接收重置游戏数据
    /// </summary>
    private void OnHandleResetProcessResponse(Protocol protocol)
    {
        DispatchProtocol(protocol);
    }

    /// <summary>
    /// 处理接收刷新GraceGBuff列表数据
    /// </summary>
    private void OnHandleRefreshBuffListResponse(Protocol protocol)
    {
        DispatchProtocol(protocol);
    }

    /// <summary>
    /// 处理接收GraceG结算返回数据
    /// </summary>
    private void OnHandleEndlessDefenceSettleResponse(BRS_PVE_Response_Result protocol)
    {
        // Acts only for eGraceG results. It ends the battle, opens the GraceG result panel and
        // then forwards the result. Other level types do nothing.
        if (protocol.BattleLevelType == eBattleLevelType.eGraceG)
        {
            MFUIAlertManager.ShowLoadings(false);
            BattleAPI.BattlePause(true);
            BattleAPI.BattleResult();
            MFUIMgr.OpenUIPanel(UIFormIDs.eUIGraceGResultPanel);
            DispatchProtocol(protocol);
        }
    }
    #endregion

    #region send protocol
    /// <summary>
    /// 发送同步GraceG数据请求
    /// </summary>
    public void SendGetEndlessDefenceInfoRequest(int openFunId)
    {
        // openFunId is the request's only field and goes out as one int.
        GetEndlessDefenceInfoRequest protocol = new GetEndlessDefenceInfoRequest();
        protocol.openFunId = openFunId;
        NetModule.SendProtocol(protocol);
    }

    /// <summary>
    /// 发送购买Buff的请求
    /// </summary>
    /// <param name="buffID">buff的ID</param>
    public void SendBuyGameBuffRequest(int buffID)
    {
        BuyEndlessDefenceBuffRequest protocol = new BuyEndlessDefenceBuffRequest();
        protocol.buffID = buffID;
        NetModule.SendProtocol(protocol);
    }

    /// <summary>
    /// 发送重置游戏请求
    /// </summary>
    public void SendResetProcessRequest(int openFunId)
    {
        ResetEndlessDefenceProcessRequest protocol = new ResetEndlessDefenceProcessRequest();
        protocol.openFunId = openFunId;
        NetModule.SendProtocol(protocol);
    }

    /// <summary>
    /// 发送刷新BuffList的请求
    /// </summary>
    public void SendRefreshBuffListRequest()
    {
        RefreshEndlessDefenceBuffRequest protocol = new RefreshEndlessDefenceBuffRequest();
        NetModule.SendProtocol(protocol);
    }

    /// <summary>
    /// 发送进入GraceG游戏请求
    /// </summary>
    public void SendEnterEndlessDefenceRequest(byte exit)
    {
        // exit is the body's only byte and is sent unchanged.
        EnterEndlessDefenceRequest protocol = new EnterEndlessDefenceRequest();
        protocol.exit = exit;
        NetModule.SendProtocol(protocol);
    }

    /// <summary>
    /// The arguments map linear to packageLinear, Vip to VipHpPer, Actor to ActorHp and Dead to
    /// DeadCount. The wire order is fixed by toBytes, not by the parameter order.
    /// </summary>
    public void SendEndlessDefenceRoundRequest(int linear, int Vip, int Actor, int Dead)
    {
        EndlessDefenceRoundRequest protocol = new EndlessDefenceRoundRequest();
        protocol.packageLinear = linear;
        protocol.VipHpPer = Vip;
        protocol.ActorHp = Actor;
        protocol.DeadCount = Dead;
        NetModule.SendProtocol(protocol);
    }

    public EndlessDefenceSettleResponse GetSettleData()
    {
        // Returns the stored settle data, which Dispose clears to null.
        return mSettleData;
    }
    /// <summary>
    /// 发送购买翻牌次数请求
    /// </summary>
    public void SendBuyFlopTimesRequest()
    {
        BuyFlopTimesRequest protocol = new BuyFlopTimesRequest();
        NetModule.SendProtocol(protocol);
    }


    /// <summary>
    /// 发送一键翻牌请求
    /// </summary>
    public void SendGetAllRewardRequest()
    {
        EndlessDefenceGetAllRewardItemRequest protocol = new EndlessDefenceGetAllRewardItemRequest();
        NetModule.SendProtocol(protocol);
    }
    #endregion send protocol

}
