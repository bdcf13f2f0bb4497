/*
 * Client-side guild module that turns UI calls into guild requests sent through NetModule and
 * routes the server's replies back by message id. HandleOnRecvData maps each id to a typed
 * protocol object and a small Handle or Notify method, which updates the shared GuildInfo and
 * member list and then calls whatever UI callbacks are attached through public delegate fields or
 * events. Most Req methods raise the loading overlay, and the matching reply branch or shop
 * handler lowers it again, so a reply that never arrives leaves the overlay to its own 10-second
 * argument. Some replies chain a follow-up request: name change, upgrade and contribution
 * re-request the overview, while firing a member and replacing the leader re-request the member
 * list. Dispose resets the delegate fields but leaves the event subscriptions in place.
 */
using Talnenia.Net;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildSystem : GameSystemBase
{
    /// <summary>
    /// Local guild state shared by the whole class. Open reads GuildId to choose a panel, the info
    /// and change notifies overwrite the id, rank and donation fields, the overview reply sets name
    /// and level, and the quit and fire paths reset it through clear().
    /// </summary>
    private GuildInfo guildInfo = new GuildInfo();

	/// <summary>
	/// init() runs once here, so GuildInfo is already prepared before any notify or UI call reaches
	/// it.
	/// </summary>
	public GuildSystem()
	{
        guildInfo.init();
	}

    /// <summary>
    /// These callbacks are plain public delegate fields, not events. Any caller can replace them
    /// with = or invoke them directly, and Dispose sets them to null. The members declared with
    /// event below can only be added to or removed from outside the class.
    /// </summary>
    public GuildSystem.OnGuildReplichandler OnRecvGuildReplichandler;
    public GuildSystem.OnGuildReplicBattleInfo OnRecvGuildReplicBattleInfo;
    public GuildSystem.OnGuildReplicDeath OnRecvGuildReplicDeath;
    public GuildSystem.OnGuildReplicResult OnRecvGuildReplicResult;
    public GuildSystem.OnGuildShopHandler OnRecvGuildShopHandler;
    public GuildSystem.OnGuildShopBuyHandler OnRecvGuildShopBuyHandler;
    public GuildSystem.CallComparePanel OnHandleCallComparePanel;
    public GuildSystem.CallItemInfoBoxPanel OnHandleItemInfoBoxPanel;
    /// <summary>
    /// UI panels subscribe here with += and unsubscribe with -=. Each matching Handle method checks
    /// for null before raising, so an event with no subscribers is simply skipped.
    /// </summary>
    public event OnGuildListHandler OnRecvGuildListHandler;
    public event OnGuildCreateHandler OnRecvGuildCreateHandler;
    public event OnGuildApplyHandler OnRecvGuildApplyHandler;
    public event OnGuildOverViewHandler OnRecvGuildOverViewHandler;
    public event OnGuildNameVerifyHandler OnRecvGuildNameVerifyHandler;
    public event OnGuildNameChangeHandler OnRecvGuildNameChangeHandler;
    /// <summary>
    /// Takes no arguments. It is raised only from HandleGuildNameChange, and only when the outcome
    /// is 0 and OnRecvGuildNameChangeHandler also has at least one subscriber.
    /// </summary>
    public event OnGuildNameChangeListener OnGuildNameChange;
    public event OnGuildSettingHandler OnRecvGuildSettingHandler;
    public event OnGuildGuildAnnounceHandler OnRecvGuildAnnounceHandler;
    public event OnGuildSettingInfoHandler OnRecvGuildSettingInfoHandler;
    public event OnGuildAddContribute OnRecvGuildAddContribute;
    public event OnGuildUpgradeHandler OnRecvGuildUpgradeHandler;
    public event OnGuildQuitHandler OnRecvGuildQuitHandler;
    public event OnGuildMailHandler OnRecvGuildMailHandler;
    public event OnGuildMemberListHandler OnRecvGuildMemberListHandler;
    public event OnGuildApplyListHandler OnRecvGuildApplyListHandler;
    public event OnGuildApproveHandler OnRecvGuildApproveHandler;
    public event OnGuildApproveBatchHandler OnRecvGuildApproveBatchHandler;
    public event OnGuildRejectApplyandler OnRecvRejectApplyHandler;
    public event OnGuildRankNameChangeHandler OnRecvRankNameChangeHandler;
    public event OnGuildContriListHandler OnRecvGuildContriListHandler;
    public event OnGuildReplaceLeaderHandler OnRecvGuildReplaceLeaderHandler;
    public event OnGuildAppointHandler OnRecvGuildAppointHandler;
    public event OnGuildFireHandler OnRecvGuildFireHandler;
    public event OnGuildFireNotify OnRecvGuildFireNotify;

    public GuildInfo GuildInfo
    {
        get
        {
            return this.guildInfo;
        }
    }

    /// <summary>
    /// Filled from leftAddCount whenever an overview reply arrives with an Opt() other than 1. It
    /// keeps its last value until the next such reply.
    /// </summary>
    public int AddContriMax { get; set; }

    /// <summary>
    /// Looks up the player's current rank row by casting guildInfo.RankId to int and using it as a
    /// key into ItemManager's guildRankMap. What happens for a rank id with no row depends on the
    /// ADictionary indexer.
    /// </summary>
    public GuildRankCsv GetMyGuildRankCsv() 
    {
        ADictionary<int, GuildRankCsv> guildRankMap = ItemManager.getInstance.guildRankMap;
        GuildRankCsv itemRank = guildRankMap[(int)this.guildInfo.RankId];
        return itemRank;
    }


    /// <summary>
    /// Fixed id that identifies this system to GameSystemBase.
    /// </summary>
    public override uint GetSysID()
    {
        return 408u;
    }

    /// <summary>
    /// Set each time a member-list reply arrives and read by outside code. It starts as an empty
    /// list, so reads made before the first reply see zero members.
    /// </summary>
    public List<GuildMemberEntity> mMemberList = new List<GuildMemberEntity>();

    /// <summary>
    /// Chooses which guild screen to open from the local membership state and forwards data.TabId
    /// to it. The return value is whatever MFUIMgr.OpenUIPanel reported.
    /// </summary>
    public override bool Open(UIData data, ref string errorcode)
    {
        uint id = data.ToFullId();
        bool result = false;
        // A GuildId of 0 takes the else branch. That is the state after construction, and the
        // state left by guildInfo.clear() if clear() zeroes the id.
        if (this.guildInfo != null && this.guildInfo.GuildId != 0L)
        {
            result = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_GuildPanel);
            if (result)
            {
                // The panel is fetched and its tab is set only when opening succeeded. A false
                // result returns without touching the UI object.
                MFUIGuildMain mFUI = (MFUIGuildMain)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_GuildPanel);
                mFUI.OpenTab(data.TabId);
            }
        }
        else
        {
            result = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_GuildList);
            if (result)
            {
                MFUIGuildList mFUI2 = (MFUIGuildList)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_GuildList);
                mFUI2.OpenTab(data.TabId);
            }
        }
        return result;
    }


	/// <summary>
	/// Dispatches on protocol.MessageId(). Each case casts the protocol to its reply type, hands it
	/// to a Handle method, may show messageTip through HerosPrompt, and usually lowers the loading
	/// overlay. Ids with no case are ignored.
	/// </summary>
	protected override void HandleOnRecvData(  Protocol protocol)
	{
		switch (protocol.MessageId())
		{
            // Full snapshot of the player's guild fields. HandleGuildInfo copies them into
            // guildInfo without raising any callback.
            case 10537: //GuildInfoNotifyCode
                GuildInfoNotify guildInfoNotify = protocol as GuildInfoNotify;
                this.HandleGuildInfo(guildInfoNotify);
                break;
            // Same four fields as the full notify, copied by a separate method so the two messages
            // can diverge later.
            case 10535:
                GuildInfoChangeNotify guildInfoChangeNotify = protocol as GuildInfoChangeNotify;
                this.HandleGuildInfoChange(guildInfoChangeNotify);
                break;
            // Changes one rank's display name in GuildInfo.rankMap, which is keyed by rank id.
            case 10547: 
                GuildRankChangeNotify guildRankChangeNotify = protocol as GuildRankChangeNotify;
                this.HandleRankInfoChange(guildRankChangeNotify);
                break;
            //通知玩家收到公会邀请
            case 10529:
                GuildInviteNotify guildInviteNotify = protocol as GuildInviteNotify;
                this.NotifyGuildInvite(guildInviteNotify);

                // The overlay is lowered even though this notify does not answer a request. That
                // clears any overlay still open from an earlier call.
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //获取公会列表
            case 10497: 
                GuildListResponse guildListResponse = protocol as GuildListResponse;
                this.HandleGuildList(guildListResponse);

                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            // Here messageTip is shown when Opt() is 0, the reverse of the Opt() == 1 rule used by
            // most other cases. NotifyGuildFire then checks Opt() again before it clears the local
            // guild state.
            case 10597:
                {
                    GuildFireNotify notify = protocol as GuildFireNotify;
                    if (notify.Opt() == 0)
                    {
                        HerosPrompt.Prompt(notify.messageTip);
                    }
                    NotifyGuildFire(notify);
                }
                break;
            //创建公会
            case 10505 :
                // This case uses a direct cast, so a protocol object of another type throws here
                // instead of yielding null.
                GuildCreateResponse guildCreateResponse = (GuildCreateResponse)protocol;
                this.HandleGuildCreate(guildCreateResponse);
                // The prompt appears whatever the outcome, after HandleGuildCreate has already
                // raised the event and possibly opened the guild panel.
                HerosPrompt.Prompt(guildCreateResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //退出公会
            case 10563: 
                GuildQuitResponse guildQuitResponse = protocol as GuildQuitResponse;
                this.HandleGuildQuit(guildQuitResponse);
                // On quit, the tip is shown only for Opt() 1. The 0 outcome is handled quietly
                // inside HandleGuildQuit, which clears guildInfo.
                if (guildQuitResponse.Opt() == 1)
                {
                    HerosPrompt.Prompt(guildQuitResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //校验公会名
            case 10533: 
                GuildNameVerifyResponse guildNameVerifyResponse = protocol as GuildNameVerifyResponse;
                this.HandleGuildNameVerify(guildNameVerifyResponse);
                if (guildNameVerifyResponse.Opt() == 1)
                {
                    HerosPrompt.Prompt(guildNameVerifyResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //申请加入公会
            case 10513: 
                GuildApplyResponse guildApplyResponse = protocol as GuildApplyResponse;
                this.HandleGuildApply(guildApplyResponse);
                if (guildApplyResponse.Opt() == 1)
                {
                    HerosPrompt.Prompt(guildApplyResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //获取公会信息
            case 10499:
                GuildOverViewResponse guildOverViewResponse = protocol as GuildOverViewResponse;
                this.HandleGuildOverView(guildOverViewResponse);
                // Subscribers receive the reply first. Only afterwards do GuildName, Lv and
                // AddContriMax change, so a handler that reads GuildInfo during the event still
                // sees the old values.
                if (guildOverViewResponse.Opt() == 1)
                {
                    HerosPrompt.Prompt(guildOverViewResponse.messageTip);
                }
                else
                {
                    GuildInfo.GuildName = guildOverViewResponse.guildName;
                    GuildInfo.Lv = guildOverViewResponse.guildLv;
                    AddContriMax = guildOverViewResponse.leftAddCount;
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //公会名字修改
            case 10549: 
                GuildNameChangeResponse guildNameChangeResponse = protocol as GuildNameChangeResponse;
                // HandleGuildNameChange may send a fresh overview request before this prompt is
                // shown. The new name reaches GuildInfo only when that overview reply arrives.
                this.HandleGuildNameChange(guildNameChangeResponse);
                HerosPrompt.Prompt(guildNameChangeResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //公会公告
            case 10551: 
                GuildAnnounceResponse guildAnnounceResponse = protocol as GuildAnnounceResponse;
                this.HandleGuildAnnounce(guildAnnounceResponse);
                if (guildAnnounceResponse.Opt() == 1)
                {
                    HerosPrompt.Prompt(guildAnnounceResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //设置加入条件
            case 10553: 
                GuildSettingResponse guildSettingResponse = protocol as GuildSettingResponse;
                this.HandleGuildSetting(guildSettingResponse);
                HerosPrompt.Prompt(guildSettingResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
                // Settings-info replies raise their event without any prompt, unlike the
                // settings-change reply above, which always shows messageTip.
                case 10583: 
                GuildSettingInfoResponse guildSettingInfoResponse = (GuildSettingInfoResponse)protocol;
                this.HandleGuildSettingInfo(guildSettingInfoResponse);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //公会邮件
            case 10581: 
                GuildMailResponse guildMailResponse = protocol as GuildMailResponse;
                this.HandleGuildMail(guildMailResponse);
                HerosPrompt.Prompt(guildMailResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
                // Contribution-list replies carry no prompt. The overlay lowering is the only side
                // effect besides the event.
                case 10579: 
                GuildContriListResponse guildContriListResponse = (GuildContriListResponse)protocol;
                this.HandleGuildContriList(guildContriListResponse);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
                // HandleGuildAddContribute may send an overview request before this prompt runs,
                // so AddContriMax is refreshed by that later reply.
                case 10577: 
                GuildAddContributeResponse guildContributeResponse = (GuildAddContributeResponse)protocol;
                this.HandleGuildAddContribute(guildContributeResponse);
                HerosPrompt.Prompt(guildContributeResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            // HandleGuildUpgrade raises no event. It only re-requests the overview when the
            // outcome is 0, and the prompt always shows.
            case 10569: 
                GuildUpgradeResponse guildUpgradeResponse = protocol as GuildUpgradeResponse;
                this.HandleGuildUpgrade(guildUpgradeResponse);
                HerosPrompt.Prompt(guildUpgradeResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //获取公会成员列表
            case 10501: 
                GuildMemberListResponse guildMemberListResponse = (GuildMemberListResponse)protocol;
                // mMemberList is replaced before HandleGuildMemberList raises its event, so
                // subscribers that read mMemberList rather than the reply already see the new
                // list.
                this.mMemberList = ((GuildMemberListResponse)protocol).memberList;
                this.HandleGuildMemberList(guildMemberListResponse);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 10565: 
                GuildAppointResponse guildAppointResponse = (GuildAppointResponse)protocol;
                this.HandleGuildAppoint(guildAppointResponse);
                HerosPrompt.Prompt(guildAppointResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 10567: 
                GuildReplaceLeaderResponse guildReplaceLeaderResponse = protocol as GuildReplaceLeaderResponse;
                this.HandleReplaceLeader(guildReplaceLeaderResponse);
                HerosPrompt.Prompt(guildReplaceLeaderResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            // The rank-name reply only raises its event. The local rankMap changes only when the
            // separate rank-change notify arrives and is handled by HandleRankInfoChange.
            case 10545: 
                GuildRankNameChangeResponse guildRankNameChangeResponse = protocol as GuildRankNameChangeResponse;
                this.HandleRankeNameChange(guildRankNameChangeResponse);
                if (guildRankNameChangeResponse.Opt() == 1)
                {
                    HerosPrompt.Prompt(guildRankNameChangeResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //申请列表
            case 10503: 
                // Application lists are passed straight to subscribers and are not stored on this
                // class.
                GuildAppListResponse guildAppListResponse = (GuildAppListResponse)protocol;
                this.HandleGuildApplyList(guildAppListResponse);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //审批公会成员
            case 10515:
                    GuildApproveResponse guildApproveResponse = protocol as GuildApproveResponse;
                    this.HandleGuildApprove(guildApproveResponse);
                    if (guildApproveResponse.Opt() == 1)
                    {
                        HerosPrompt.Prompt(guildApproveResponse.messageTip);
                    }
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 10517 : 
                GuildApproveBatchResponse guildApproveBatchResponse = protocol as GuildApproveBatchResponse;
                this.HandleGuildApproveBatch(guildApproveBatchResponse);
                if (guildApproveBatchResponse.Opt() == 1)
                {
                    HerosPrompt.Prompt(guildApproveBatchResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //拒绝批准
            case 10519: 
                GuildApplyRejectResponse guildApplyRejectResponse = protocol as GuildApplyRejectResponse;
                this.HandleGuildApplyReject(guildApplyRejectResponse);
                if (guildApplyRejectResponse.Opt() == 1)
                {
                    HerosPrompt.Prompt(guildApplyRejectResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            // HandleGuildInvite has an empty body, so this reply's only visible effects are the
            // prompt and lowering the overlay.
            case 10521: 
                GuildInviteResponse guildInviteResponse = protocol as GuildInviteResponse;
                this.HandleGuildInvite(guildInviteResponse);
                HerosPrompt.Prompt(guildInviteResponse.messageTip);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            // HandleInviteGuildAccept has an empty body. Acceptance is reflected locally only by
            // the messageTip when Opt() is 1, and by any later guild info notify.
            case 10531: 
                GuildAcceptResponse guildAcceptResponse = protocol as GuildAcceptResponse;
                 this.HandleInviteGuildAccept(guildAcceptResponse);
                 if(guildAcceptResponse.Opt() == 1)
                 {
                     HerosPrompt.Prompt(guildAcceptResponse.messageTip);
                 }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //开除成员
            case 10561: 
                GuildFireResponse guildFireResponse = protocol as GuildFireResponse;
                // Unlike other cases, the prompt comes before the handler. A 0 outcome then sends
                // a member-list request, which raises the overlay again.
                HerosPrompt.Prompt(guildFireResponse.messageTip);
                this.HandleGuildFire(guildFireResponse);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //公会副本信息
            case 10599: 
                GuildReplicInfoResponse guildReplicInfo = protocol as GuildReplicInfoResponse;
                this.HandleGuildReplicInfo(guildReplicInfo);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //副本战斗信息
            case 9991: 
                // This case does not lower the loading overlay. Battle-info updates arrive without
                // a matching Req call in this class.
                GuildReplicBattleResponse gulidReplicBattleInfo = protocol as GuildReplicBattleResponse;
                this.HandleGuildReplicBattleInfo(gulidReplicBattleInfo);
                break;
            //副本结果
            case 10001: 
                GuildReplicResultResponse guildReplicInfoResult = protocol as GuildReplicResultResponse;
                // The battle is left and its result step runs before any guild panel changes. The
                // two close calls then remove the battle and guild UI, so exactly one of the
                // result panels below is opened on a clean screen.
                BattleAPI.LeavePvP();
                BattleAPI.BattleResult();
                NGUIApi.CloseUIPanel(805371904u);
                MFUIMgr.CloseUIPanel(537395199u);

                // resultType 2 opens one panel and passes only hurt and deathRewardItem to the
                // death callback. Every other resultType opens the other panel and passes the
                // whole reply to OnRecvGuildReplicResult.
                if (guildReplicInfoResult.resultType == 2)
                {
                    MFUIMgr.OpenUIPanel(806748159u);
                    this.HanddleGuildResplicDeath(guildReplicInfoResult.hurt, guildReplicInfoResult.deathRewardItem);
                }
                else
                {
                    MFUIMgr.OpenUIPanel(806813695u);
                    this.HandeGuildReplicResult(guildReplicInfoResult);


                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            //request if you can open guild battle;result if notice to enter battle.
            case 10601: 
                GuildReplicOpenResponse guildReplicOpenResponse = protocol as GuildReplicOpenResponse;
                // The open request gets a prompt only when Success is false. A successful open
                // just lowers the overlay.
                if (!guildReplicOpenResponse.Success)
                {
                    HerosPrompt.Prompt(guildReplicOpenResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 10609: 
                 GuildReplicWarResponse gulidReplicWatResponse = protocol as GuildReplicWarResponse;
                 // Three outcomes: Success with state 1 shows the tip, Success with any other
                 // state closes the guild panel, and a false Success shows the tip.
                 if(gulidReplicWatResponse.Success)
                 {
                     if(gulidReplicWatResponse.state == 1)
                     {
                         HerosPrompt.Prompt(gulidReplicWatResponse.messageTip);
                     }else
                     {
                         MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_GuildPanel);
                     }
                 }else
                 {
                     HerosPrompt.Prompt(gulidReplicWatResponse.messageTip);
                 }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 10611: 
                GuildReplicWarCancelResponse guildReplicWarCancelResponse = (GuildReplicWarCancelResponse)protocol;
                // As with the open reply, cancelling prints a tip only when Success is false.
                if (!guildReplicWarCancelResponse.Success)
                {
                    HerosPrompt.Prompt(guildReplicWarCancelResponse.messageTip);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            // The three shop cases lower the overlay inside their own handlers instead of in the
            // switch. The public handlers therefore behave the same if called directly.
            case 10585:
                this.HandleGuildShopResponse((GuildShopResponse)protocol);
                break;
            case 10593:
                this.HandleGuildShopBuyResponse((GuildShopBuyResponse)protocol);
                break;
            case 10595:
                this.HandleGuildShopRefreshResponse((GuildShopRefreshResponse)protocol);
                break;
		}
	}

    /// <summary>
    /// Overwrites id, rank, donation and total donation with no event. The UI must read GuildInfo
    /// later or rely on another reply to refresh.
    /// </summary>
    void HandleGuildInfo(GuildInfoNotify notify)
    {
        guildInfo.GuildId = notify.GuildId;
        guildInfo.RankId = notify.RankId;
        guildInfo.Donate = notify.Donate;
        guildInfo.AllDonate = notify.AllDonate;
    }

    /// <summary>
    /// Identical field copy to HandleGuildInfo. A change in one that should apply to both has to be
    /// repeated here.
    /// </summary>
    void HandleGuildInfoChange(GuildInfoChangeNotify notify)
    {
        guildInfo.GuildId = notify.GuildId;
        guildInfo.RankId = notify.RankId;
        guildInfo.Donate = notify.Donate;
        guildInfo.AllDonate = notify.AllDonate;
    }

    /// <summary>
    /// Writes the new name under the rank id. Existing ids are replaced and other ranks are left
    /// untouched.
    /// </summary>
    void HandleRankInfoChange(GuildRankChangeNotify notify)
    {
        byte rankId = notify.RankId;
        string rankName = notify.RankName;
        GuildInfo.rankMap[rankId] = rankName;
    }

    /// <summary>
    /// Typical request: raise the overlay, then send an empty request whose reply reaches
    /// HandleGuildList through the switch.
    /// </summary>
    public void ReqGuildList()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildListRequest request  = new GuildListRequest();
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Forwards the list unchanged. Nothing is cached, so a panel that subscribes after the reply
    /// has to request again.
    /// </summary>
    void HandleGuildList(GuildListResponse response)
    {
        if (OnRecvGuildListHandler != null)
        {
            OnRecvGuildListHandler(response);
        }
    }

    /// <summary>
    /// Besides UI callers, this is sent automatically after a name change, an upgrade and a
    /// contribution when each outcome is 0, so the overview panel refreshes without user action.
    /// </summary>
    public void ReqGuildOverView()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildOverViewRequest request = new GuildOverViewRequest();
        NetModule.SendProtocol(request);
    }

    void HandleGuildOverView(GuildOverViewResponse response)
    {
        if (OnRecvGuildOverViewHandler != null)
            OnRecvGuildOverViewHandler(response);
    }

    public void ReqGuildMemberList()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildMemberListRequest request = new GuildMemberListRequest();
        NetModule.SendProtocol(request);
    }

    void HandleGuildMemberList(GuildMemberListResponse response)
    {
        if (OnRecvGuildMemberListHandler != null)
        {
            OnRecvGuildMemberListHandler(response);
        }
    }

    /// <summary>
    /// Its reply is handled by HandleGuildApplyList.
    /// </summary>
    public void ReqGuildAppListList()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildAppListRequest request = new GuildAppListRequest();
        NetModule.SendProtocol(request);
    }

    void HandleGuildApplyList(GuildAppListResponse response)
    {
        if (OnRecvGuildApplyListHandler != null)
        {
            OnRecvGuildApplyListHandler(response);
        }
    }

    public void ReqCreateGuild(string name, string content)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildCreateRequest
        {
            Name = name,
            Content = content
        });
    }

    /// <summary>
    /// Only outcome 0 raises OnRecvGuildCreateHandler and opens the guild panel. Other outcomes
    /// raise nothing, and the switch still shows messageTip.
    /// </summary>
    void HandleGuildCreate(GuildCreateResponse response)
    {
        if (response.Opt() == 0)
        {
            if (OnRecvGuildCreateHandler != null)
            {
                OnRecvGuildCreateHandler(response);
            }
            bool isOk = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_GuildPanel);
            if (isOk)
            { 
                MFUIGuildMain mFUI = (MFUIGuildMain)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_GuildPanel);
            }
        }
    }

    public void ReqApplyGuild(long guildId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildApplyRequest
        {
            GuildId = guildId
        });
    }

    /// <summary>
    /// The event is raised for every outcome. The guild panel is opened only when Opt() is 0 and
    /// resultType is 1, so a pending application leaves the current screen as is.
    /// </summary>
    void HandleGuildApply(GuildApplyResponse response)
    {
        if (OnRecvGuildApplyHandler != null)
        {
            OnRecvGuildApplyHandler(response);
        }

        if (response.Opt() == 0 && response.resultType == 1)
        {
            bool isOk = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_GuildPanel);
            if (isOk)
            { 
                MFUIGuildMain mFUI = (MFUIGuildMain)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_GuildPanel);
            }
        }
    }

    public void ReqQuitGuild()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildQuitRequest request = new GuildQuitRequest();
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Subscribers are notified before clear(), so during the event GuildInfo still holds the guild
    /// being left.
    /// </summary>
    void HandleGuildQuit(GuildQuitResponse response)
    {
        if (OnRecvGuildQuitHandler != null)
            OnRecvGuildQuitHandler(response);
        if (response.Opt() == 0)
        {
            this.guildInfo.clear();
        }
    }

    /// <summary>
    /// The applicant is chosen by role id. The reply raises OnRecvGuildApproveHandler and prompts
    /// only when Opt() is 1.
    /// </summary>
    public void ReqApproveGuild(long roleId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildApproveRequest
        {
            RoleId = roleId
        });
    }

    void HandleGuildApprove(GuildApproveResponse response)
    {
        if (OnRecvGuildApproveHandler != null)
        {
            OnRecvGuildApproveHandler(response);
        }
    }

    /// <summary>
    /// Sends no ids, so the request covers whatever set the server applies a batch approval to.
    /// </summary>
    public void ReqApproveBatchGuild()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildApproveBatchRequest request = new GuildApproveBatchRequest();
        NetModule.SendProtocol(request);
    }

    void HandleGuildApproveBatch(GuildApproveBatchResponse response)
    {
        if (OnRecvGuildApproveBatchHandler != null)
        {
            OnRecvGuildApproveBatchHandler(response);
        }
    }

    /// <summary>
    /// Unlike most requests, this one raises no overlay, but its reply still lowers it, which can
    /// also close an overlay opened by another pending request.
    /// </summary>
    public void ReqRejectGuildApply()
    {
        GuildApplyRejectRequest request = new GuildApplyRejectRequest();
        NetModule.SendProtocol(request);
    }

    void HandleGuildApplyReject(GuildApplyRejectResponse response)
    {
        if (OnRecvRejectApplyHandler != null)
        {
            OnRecvRejectApplyHandler(response);
        }
    }

    /// <summary>
    /// No overlay is raised here. The reply always prompts and lowers the overlay, and its handler
    /// does nothing.
    /// </summary>
    public void ReqInviteGuild(long roleId)
    {
        NetModule.SendProtocol(new GuildInviteRequest
        {
            RoleID = roleId
        });
    }

    public void HandleGuildInvite(GuildInviteResponse response)
    {
    }

    /// <summary>
    /// Holds the guild id from the latest invite notify. A second invite arriving before the first
    /// dialog is confirmed overwrites it, so OK then accepts the newer guild.
    /// </summary>
    long InviteGuild;

    /// <summary>
    /// The id is stored before the dialog is shown because the OK callback receives only the alert
    /// view, not the notify.
    /// </summary>
    public void NotifyGuildInvite(GuildInviteNotify notify)
    {
        InviteGuild = notify.GuildID;
        HerosPrompt.Prompt(notify.messageTip, OnClickOk, OnClickCanel);
    }

    /// <summary>
    /// Sends the accept for the stored InviteGuild, read at click time rather than when the dialog
    /// opened.
    /// </summary>
    void OnClickOk(MFUIAlertViewNew sender)
    {
        ReqAcceptInvite(InviteGuild);
    }
    /// <summary>
    /// Declining sends nothing. The invite is simply dropped on the client side.
    /// </summary>
    void OnClickCanel(MFUIAlertViewNew sender)
    { 
        
    }

    /// <summary>
    /// Public so a UI can accept a known guild id directly, bypassing the invite dialog and
    /// InviteGuild.
    /// </summary>
    public void ReqAcceptInvite(long guildId)
    {
        NetModule.SendProtocol(new GuildAcceptRequest
        {
            GuildId = guildId
        });
    }

    void HandleInviteGuildAccept(GuildAcceptResponse response)
    { 

    }

    /// <summary>
    /// Only checks a candidate name. The result reaches subscribers of
    /// OnRecvGuildNameVerifyHandler, and messageTip is shown only for Opt() 1.
    /// </summary>
    public void ReqVerifyGuildName(string guildName)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildNameVerifyRequest
        {
            GuildName = guildName
        });
    }

    void HandleGuildNameVerify(GuildNameVerifyResponse response)
    {
        if (OnRecvGuildNameVerifyHandler != null)
        {
            OnRecvGuildNameVerifyHandler(response);
        }
    }

    public void ReqChangeGuildName(string guildName)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildNameChangeRequest
        {
            GuildName = guildName
        });
    }

    /// <summary>
    /// Outcome 0 raises OnRecvGuildNameChangeHandler and then OnGuildNameChange, but the second is
    /// nested inside the first's null check, so with no reply subscribers neither fires.
    /// </summary>
    void HandleGuildNameChange(GuildNameChangeResponse response)
    {
        if (response.Opt() == 0)
        {
            if (OnRecvGuildNameChangeHandler != null)
            {
                OnRecvGuildNameChangeHandler(response);
                if (OnGuildNameChange != null)
                {
                    OnGuildNameChange();
                }
            }
            // Runs for outcome 0 whether or not any subscriber exists. The overview reply writes
            // the new name into GuildInfo.
            ReqGuildOverView();
        }
    }

    /// <summary>
    /// Sends the three join conditions as given. Their meanings and allowed ranges are decided by
    /// the server, not checked here.
    /// </summary>
    public void ReqGuildSetting(byte needAudit, short needLv, int needBattle)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildSettingRequest
        {
            needAudit = needAudit,
            needLv = needLv,
            needBattle = needBattle
        });
    }

    void HandleGuildSetting(GuildSettingResponse response)
    {
        if (OnRecvGuildSettingHandler != null)
        {
            OnRecvGuildSettingHandler(response);
        }
    }

    /// <summary>
    /// Fetches the stored settings, which arrive through HandleGuildSettingInfo.
    /// </summary>
    public void ReqGuildSettingInfo()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildSettingInfoRequest request = new GuildSettingInfoRequest();
        NetModule.SendProtocol(request);
    }

    void HandleGuildSettingInfo(GuildSettingInfoResponse response)
    {
        if (OnRecvGuildSettingInfoHandler != null)
        { 
            OnRecvGuildSettingInfoHandler(response);
        }
    }

    /// <summary>
    /// Raises OnRecvGuildMailHandler for any outcome, while the switch always prompts with
    /// messageTip.
    /// </summary>
    void HandleGuildMail(GuildMailResponse response)
    {
        if (OnRecvGuildMailHandler != null)
        {
            OnRecvGuildMailHandler(response);
        }
    }

    /// <summary>
    /// Renames the rank with the given id. Local names change only through the separate rank-change
    /// notify.
    /// </summary>
    public void ReqChangeRankName(byte rankId, string rankName)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildRankNameChangeRequest
        {
            RankId = rankId,
            RankName = rankName
        });
    }

    void HandleRankeNameChange(GuildRankNameChangeResponse response)
    {
        if (OnRecvRankNameChangeHandler != null)
        {
            OnRecvRankNameChangeHandler(response);
        }
    }

    public void ReqGuildAnnounce(string content)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildAnnounceRequest
        {
            Content = content
        });
    }

    /// <summary>
    /// Any outcome is forwarded. The prompt for Opt() 1 comes afterwards in the switch.
    /// </summary>
    void HandleGuildAnnounce(GuildAnnounceResponse response)
    {
        if (OnRecvGuildAnnounceHandler != null)
        {
            OnRecvGuildAnnounceHandler(response);
        }
    }
    public void ReqUpgradeGuild()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildUpgradeRequest request = new GuildUpgradeRequest();
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// No event is raised for this reply. A panel that needs the new level learns it from the
    /// overview requested below.
    /// </summary>
    void HandleGuildUpgrade(GuildUpgradeResponse response)
    {
        if (response.Opt() == 0)
        {
            ReqGuildOverView();
        }
    }

    /// <summary>
    /// Passes type and count through untouched. Limits such as AddContriMax are not checked on the
    /// client.
    /// </summary>
    public void ReqAddGuildContribute(byte type, int cout)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildAddContributeRequest
        {
            Type = type,
            Count = cout
        });
    }

    /// <summary>
    /// The event fires for every outcome, before the overview refresh is sent, so subscribers see
    /// the contribution reply before the updated AddContriMax.
    /// </summary>
    void HandleGuildAddContribute(GuildAddContributeResponse response)
    {

        if (OnRecvGuildAddContribute != null)
        {
            OnRecvGuildAddContribute(response);
        }
        if (response.Opt() == 0)
        {
            ReqGuildOverView();
        }
    }

    /// <summary>
    /// The type byte selects which contribution list to fetch. The server decides its meaning.
    /// </summary>
    public void ReqGuildContriList(byte type)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildContriListRequest
        {
            Type = type
        });
    }

    void HandleGuildContriList(GuildContriListResponse response)
    {
        if (OnRecvGuildContriListHandler != null)
        {
            OnRecvGuildContriListHandler(response);
        }
    }

    /// <summary>
    /// Opens the rank-appointment UI for one member without any network traffic. The actual change
    /// is sent later through ReqAppointGuildRank.
    /// </summary>
    public void OpenApoointRuakUI(long roleId, string roleName)
    {
        CommonUI.MFUIGuildAppointRank.Play(roleId, roleName);
    }

    /// <summary>
    /// Sends the role and target rank. The reply raises OnRecvGuildAppointHandler and always
    /// prompts.
    /// </summary>
    public void ReqAppointGuildRank(long roleId, byte rankId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildAppointRequest
        {
            RoleId = roleId,
            RankId = rankId
        });
    }
    void HandleGuildAppoint(GuildAppointResponse response)
    {
        if (OnRecvGuildAppointHandler != null)
        {
            OnRecvGuildAppointHandler(response);
        }
    }

    public void ReqFireGuildMember(long roleId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new GuildFireRequest
        {
            RoleId = roleId
        });
    }

    /// <summary>
    /// Outcome 0 refreshes the member list so mMemberList drops the removed member. The fire reply
    /// itself raises no event.
    /// </summary>
    void HandleGuildFire(GuildFireResponse response)
    {
        if (response.Opt() == 0)
        {
            ReqGuildMemberList();
        }
    }

    /// <summary>
    /// This notify is about the local player. Outcome 0 raises OnRecvGuildFireNotify first and then
    /// clears guildInfo, so subscribers can still read the old guild during the callback.
    /// </summary>
    void NotifyGuildFire(GuildFireNotify response)
    {
        if (response.Opt() == 0)
        {

            if (OnRecvGuildFireNotify != null)
            {
                OnRecvGuildFireNotify(response);
            }
            this.guildInfo.clear();
        }
    }

    /// <summary>
    /// Sends no role id. The server chooses which leader change applies.
    /// </summary>
    public void ReqReplaceLeader()
    {

        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        GuildReplaceLeaderRequest request = new GuildReplaceLeaderRequest();
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Outcome 0 re-requests the member list so displayed ranks are refreshed. No event is raised
    /// here.
    /// </summary>
    public void HandleReplaceLeader(GuildReplaceLeaderResponse response)
    {
        if (response.Opt() == 0)
        {
            ReqGuildMemberList();
        }
    }

    /// <summary>
    /// No overlay is raised, although the mail reply lowers it. The mail type, topic and content go
    /// through unchecked.
    /// </summary>
    public void ReqGuildMail(byte mMailType, string topic, string content)
    {
        NetModule.SendProtocol(new GuildMailRequest
        {
            Type = mMailType,
            Topic = topic,
            Content = content
        });
    }

    /// <summary>
    /// Sends before raising the overlay. The reply branch for replic info lowers it.
    /// </summary>
    public void GuildReplicInfoRequest()
    {

        GuildReplicInfoRequest request = new GuildReplicInfoRequest();
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    /// <summary>
    /// levelId picks the replic level to open. The reply only prompts when Success is false.
    /// </summary>
    public void GuildReplicOpenRequest(int levelId)
    {
        NetModule.SendProtocol(new GuildReplicOpenRequest
        {
            levelId = levelId
        });
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    /// <summary>
    /// Its reply either prompts, or on Success with a state other than 1 closes the guild panel.
    /// </summary>
    public void GuildReplicWarRequest()
    {
        GuildReplicWarRequest request = new GuildReplicWarRequest();
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    /// <summary>
    /// Reply prompts only when Success is false.
    /// </summary>
    public void GuildReplicWarCancelRequest()
    {
        GuildReplicWarCancelRequest request = new GuildReplicWarCancelRequest();
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    /// <summary>
    /// Forwards replic info to the single delegate field. Assigning to OnRecvGuildReplichandler
    /// with = replaces any previous listener.
    /// </summary>
    void HandleGuildReplicInfo(GuildReplicInfoResponse res)
    {
        if (OnRecvGuildReplichandler != null)
            OnRecvGuildReplichandler(res);
    }

    void HandleGuildReplicBattleInfo(GuildReplicBattleResponse response)
    {
        if (OnRecvGuildReplicBattleInfo != null)
        {
            OnRecvGuildReplicBattleInfo(response);
        }
    }

    /// <summary>
    /// Receives only the damage value and reward items taken from a result reply whose resultType
    /// is 2, not the reply object itself.
    /// </summary>
    void HanddleGuildResplicDeath(int hurt, List<ItemBaseNetData> itemList)
    {
        if (OnRecvGuildReplicDeath != null)
        {
            OnRecvGuildReplicDeath(hurt, itemList);
        }
    }

    /// <summary>
    /// Called for every result type other than 2 with the full reply.
    /// </summary>
    void HandeGuildReplicResult(GuildReplicResultResponse response)
    {
        if (OnRecvGuildReplicResult != null)
        {
            OnRecvGuildReplicResult(response);
        }
    }

    #region GuildShop

    /// <summary>
    /// Sends before raising the overlay. HandleGuildShopResponse lowers it.
    /// </summary>
    public void ReqGuildShop()
    {
        GuildShopRequest request = new GuildShopRequest();
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    /// <summary>
    /// Product id and count are sent as given. Stock and price checks happen on the server.
    /// </summary>
    public void ReqGuildShopBuy(int productId, short count)
    {
        NetModule.SendProtocol(new GuildShopBuyRequest
        {
            productId = productId,
            count = count
        });
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    public void ReqGuildShopRefresh()
    {
        GuildShopRefreshRequest request = new GuildShopRefreshRequest();
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    /// <summary>
    /// Lowers the overlay first, so it closes even when no subscriber exists. When Success is true
    /// the reply goes to OnRecvGuildShopHandler, and when it is false only messageTip is shown.
    /// </summary>
    public void HandleGuildShopResponse(GuildShopResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        if (response.Success)
        {
            if (OnRecvGuildShopHandler != null)
            {
                OnRecvGuildShopHandler(response);
            }
        }
        else
        {
            HerosPrompt.Prompt(response.messageTip);
        }
    }

    /// <summary>
    /// messageTip is shown for every outcome. OnRecvGuildShopBuyHandler runs only when Success is
    /// true and a listener is set.
    /// </summary>
    public void HandleGuildShopBuyResponse(GuildShopBuyResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        HerosPrompt.Prompt(response.messageTip);
        if (response.Success && OnRecvGuildShopBuyHandler != null)
        {
            OnRecvGuildShopBuyHandler(response);
        }
    }

    /// <summary>
    /// Refresh replies raise no callback. A shop UI that needs the new stock has to request it
    /// through ReqGuildShop.
    /// </summary>
    public void HandleGuildShopRefreshResponse(GuildShopRefreshResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        HerosPrompt.Prompt(response.messageTip);
    }

    #endregion

    /// <summary>
    /// Relays a comparison request from an item node to whichever UI has set
    /// OnHandleCallComparePanel. With none set, the call does nothing.
    /// </summary>
    public void CallUIShowComparePanel(GuildItemNode sender, bool show,GuildItemNode itemNode)
    {
        if (this.OnHandleCallComparePanel != null)
        { 
            this.OnHandleCallComparePanel(sender, show, itemNode);
        }
    }

    /// <summary>
    /// Passes the item and its node to OnHandleItemInfoBoxPanel when it is set. Otherwise the call
    /// is ignored.
    /// </summary>
    public void CallUIShowItemInfoPanel(MFItem data,GuildItemNode itemNode)
    {
        if (this.OnHandleItemInfoBoxPanel != null)
        { 
            this.OnHandleItemInfoBoxPanel(data, itemNode);
        }
    }
    
    /// <summary>
    /// Every one of the eight delegate fields ends as null, whatever it held. Subscriptions made
    /// with event += remain and must be removed by their subscribers.
    /// </summary>
    protected override void Dispose()
    {
        if (this.OnRecvGuildReplichandler != null)
        {
            this.OnRecvGuildReplichandler = null;
        }

        if (this.OnRecvGuildReplicBattleInfo != null)
        {
            this.OnRecvGuildReplicBattleInfo = null;
        }

        if (this.OnRecvGuildReplicDeath != null)
        {
            this.OnRecvGuildReplicDeath = null;
        }

        if (this.OnRecvGuildReplicResult != null)
        {
            this.OnRecvGuildReplicResult = null;
        }

        this.OnRecvGuildShopHandler = null;
        this.OnRecvGuildShopBuyHandler = null;
        this.OnHandleCallComparePanel = null;
        this.OnHandleItemInfoBoxPanel = null;
        base.Dispose();
    }

    /// <summary>
    /// Signatures for the UI callbacks above. Most take the typed reply of one message.
    /// </summary>
    public delegate void CallComparePanel(GuildItemNode sender, bool show, GuildItemNode storeNode);
    public delegate void CallItemInfoBoxPanel(MFItem data, GuildItemNode storeNode);
    public delegate void OnGuildAddContribute(GuildAddContributeResponse response);
    public delegate void OnGuildApplyHandler(GuildApplyResponse response);
    public delegate void OnGuildApplyListHandler(GuildAppListResponse response);
    public delegate void OnGuildAppointHandler(GuildAppointResponse response);
    public delegate void OnGuildApproveBatchHandler(GuildApproveBatchResponse response);
    public delegate void OnGuildApproveHandler(GuildApproveResponse response);
    public delegate void OnGuildContriListHandler(GuildContriListResponse response);
    public delegate void OnGuildCreateHandler(GuildCreateResponse response);
    public delegate void OnGuildFireHandler(GuildFireResponse response);
    public delegate void OnGuildFireNotify(GuildFireNotify notify);
    public delegate void OnGuildGuildAnnounceHandler(GuildAnnounceResponse response);
    public delegate void OnGuildListHandler(GuildListResponse response);
    public delegate void OnGuildMailHandler(GuildMailResponse response);
    public delegate void OnGuildMemberListHandler(GuildMemberListResponse response);
    public delegate void OnGuildNameChangeHandler(GuildNameChangeResponse response);
    public delegate void OnGuildNameChangeListener();
    public delegate void OnGuildNameVerifyHandler(GuildNameVerifyResponse response);
    public delegate void OnGuildOverViewHandler(GuildOverViewResponse response);
    public delegate void OnGuildQuitHandler(GuildQuitResponse response);
    public delegate void OnGuildRankNameChangeHandler(GuildRankNameChangeResponse response);
    public delegate void OnGuildRejectApplyandler(GuildApplyRejectResponse response);
    public delegate void OnGuildReplaceLeaderHandler(GuildReplaceLeaderResponse response);
    public delegate void OnGuildReplicBattleInfo(GuildReplicBattleResponse response);
    /// <summary>
    /// Matches the values passed from a result reply with resultType 2: the hurt value and its
    /// deathRewardItem list.
    /// </summary>
    public delegate void OnGuildReplicDeath(int hurt, List<ItemBaseNetData> itemList);
    public delegate void OnGuildReplicResult(GuildReplicResultResponse response);
    public delegate void OnGuildReplichandler(GuildReplicInfoResponse response);
    public delegate void OnGuildSettingHandler(GuildSettingResponse response);
    public delegate void OnGuildSettingInfoHandler(GuildSettingInfoResponse response);
    public delegate void OnGuildShopBuyHandler(GuildShopBuyResponse response);
    public delegate void OnGuildShopHandler(GuildShopResponse response);
    public delegate void OnGuildUpgradeHandler(GuildUpgradeResponse response);
}
