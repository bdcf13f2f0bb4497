/*
 * Client side of the ranking feature. Request methods build protocol objects and send them through
 * NetModule, and all of them except the tips request open the loading overlay. HandleOnRecvData
 * matches each reply by message id, closes that overlay and passes the result on. Ranking lists
 * are stored in rankingListResponse and raised through OnEnterRankListHandler, successful worship
 * replies go to OnEnterWorshipHandler, shake replies go to OnShakeesponse and tips go to
 * OnRankingTips. A handler sees a reply only if it is subscribed when that reply arrives, and each
 * reply id is its request id plus one.
 */
using Assets.Scripts.Game.RankingList;

using Assets.Scripts.Game.RankingList.Entity;
using System;
using System.Collections.Generic;
using UnityEngine;
using Talnenia.Net;

public class RankingListSystem : GameSystemBase
{
    public event OnEnterRankListEventHandler OnEnterRankListHandler;
    public event OnEnterWorshipEventHandler OnEnterWorshipHandler;
    public delegate void HandlerRankingTips(byte type, List<RankingTipsInfo> info);
    public HandlerRankingTips OnRankingTips;
    public delegate void HanledShakeOver(ShakedOverResponse response);
    public HanledShakeOver OnShakeesponse;
    public delegate void OnEnterRankListEventHandler(RankingListResponse protocol);
    public delegate void OnEnterWorshipEventHandler(WorshipGodResponse protocol);

    /// <summary>
    /// Holds the latest ranking-list reply after the event fires, so it can be read later. Dispose
    /// clears it.
    /// </summary>
    public RankingListResponse rankingListResponse = null;
    public RankingTipsResponse rankingTispresponse = null;

    public RankingListSystem() { }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            // Each reply closes the loading overlay opened by its request. The tips reply closes
            // none, because RankingTipsRequest opens no overlay; it is stored and handed to
            // OnRankingTips.
            case 13569:
                RankingListResponse rankingListResponse = protocol as RankingListResponse;
                HandleRankingListResponse(rankingListResponse);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;

            case 13571:
                WorshipGodResponse worshipGodResponse = protocol as WorshipGodResponse;
                // Only a status of 0 reaches the worship handler, but the message tip is prompted
                // in both cases.
                if (worshipGodResponse.Opt() == 0)
                {
                    HandleWorShipResponse(worshipGodResponse);
                }
                HerosPrompt.Prompt(worshipGodResponse.messageTip, null, null, false);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;

            // Red-packet replies have no handler of their own, so only their message tip is shown.
            case 13575:
                GetRedPacketResponse getRedPacket = protocol as GetRedPacketResponse;
                HerosPrompt.Prompt(getRedPacket.messageTip, null, null, false);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;

            case 13573:
                ShakedOverResponse shakedOverResponse = protocol as ShakedOverResponse;
                HandleShakedOver(shakedOverResponse);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;

            case 13577:
                RankingTipsResponse tipsResponse = protocol as RankingTipsResponse;
                this.rankingTispresponse = tipsResponse;
                if (OnRankingTips != null)
                    OnRankingTips(tipsResponse.type, tipsResponse.tipsInfo);
                break;

            default:
                break;
        }
    }

    public override uint GetSysID()
    {
        return MFUIMgr.GetUIData(MFUIConstant.UI_ID_RankingListPanel).SysId;
    }

    /// <summary>
    /// Opens the ranking panel and, only if that succeeds, passes data.TabId to it. The return
    /// value is the result of opening the panel.
    /// </summary>
    public override bool Open(UIData data, ref string errorcode)
    {
        uint fullId = data.ToFullId();

        bool success = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_RankingListPanel);

        if (success)
        {
            // tabid是透传参数，可以由服务器进行设置标识，和打开界面之后发的事情相关联，默认为0
            MFUIRankingListPanel window = (MFUIRankingListPanel)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_RankingListPanel);
            window.OpenTab(data.TabId);
        }
        return success;
    }
    void HandleRankingListResponse(RankingListResponse response)
    {
        this.rankingListResponse = response;
        if (OnEnterRankListHandler != null)
        {
            OnEnterRankListHandler(response);

        }
    }

    void HandleWorShipResponse(WorshipGodResponse response)
    {
        if (OnEnterWorshipHandler != null)
        {
            OnEnterWorshipHandler(response);
        }
    }

    void HandleShakedOver(ShakedOverResponse response)
    {
        if (OnShakeesponse != null)
        {
            OnShakeesponse(response);
        }
    }
    /// <summary>
    /// The parameters come rank type first, while the request writes the range byte first.
    /// </summary>
    public void RequestRankingList(byte rankType, byte rangType)
    {
        RankingListRequest request = new RankingListRequest();
        request.rangType = rangType;
        request.rankType = rankType;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);

    }

    /// <summary>
    /// The role id comes from a row button's UserData. The overlay is closed when the 13571 reply
    /// is handled.
    /// </summary>
    public void RequestWorshipGod(Int64 roleId)
    {
        WorshipGodRequest request = new WorshipGodRequest();
        request.roleId = roleId;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    public void RequestShakedOver(Int64 roleId)
    {
        ShakedOverRequest request = new ShakedOverRequest();
        request.roleId = roleId;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    public void RequestGetRedPacket(Int64 roleId)
    {
        GetRedPacketRequest request = new GetRedPacketRequest();
        request.roleId = roleId;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    /// <summary>
    /// Sends an empty body. Its 13577 reply is stored in rankingTispresponse before OnRankingTips
    /// is called.
    /// </summary>
    public void RankingTipsRequest()
    {
        RankingTipsRequest request = new RankingTipsRequest();
        NetModule.SendProtocol(request);
    }

    public void openRankingList()
    {
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_RankingListPanel);
    }

    /// <summary>
    /// Clears the list handler, the stored list and the tips callback. The worship and shake
    /// handlers and the stored tips reply are left as they are.
    /// </summary>
    protected override void Dispose()
    {
        OnEnterRankListHandler = null;
        rankingListResponse = null;
        OnRankingTips = null;
        base.Dispose();
    }

}
