/*
 * Client VIP and recharge logic: it opens the shared VIP panel on a chosen tab, sends VIP
 * requests, and turns server responses into callbacks or stored VIP data. Init registers the
 * object with FeedBackSystem as the Recharge handler and Dispose removes it, so the feedback route
 * works only between those two calls. tabType is set just before the panel opens. The recharge
 * info request shows a loading overlay that its response hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Talnenia.Net;

public class VIPSystem : GameSystemBase, IFeedBack
{
    public delegate void PrivilegeInfoData(List<PrivilegeInfo> info);

    public delegate void RechargeInfoData(List<PackageInfo> info);

    public delegate void RechargeSuccess(PackageInfo packageInfo);

    public delegate void VipBaseInfoData(VipBaseInfoResponse data);

    public delegate void VipLevelUpdateHandler(int lv);

    public enum TAB_TYPE
    {
        VIP = 0,
        RECHARGE = 1,
        /// <summary>
        /// PRIVILEGE has the same value as VIP (0), so the two cannot be told apart.
        /// </summary>
        PRIVILEGE = VIP,
    }

    /// <summary>
    /// One panel id serves both tabs; tabType selects which one is meant.
    /// </summary>
    private const uint VIP_PANEL_ID = 671350783u;

    public RechargeInfoData OnRechargeInfoData;

    public PrivilegeInfoData OnPrivilegeInfoData;

    public VipBaseInfoData OnVipBaseInfoData;

    public RechargeSuccess OnRechargeSuccess;

    public VipLevelUpdateHandler OnVipUpdateHandler;

    private VipRechargeInfoResponse rechargeInfo;
    private byte VipLV;

    /// <summary>
    /// Stays RECHARGE until one of the panel-opening methods changes it.
    /// </summary>
    public TAB_TYPE tabType = TAB_TYPE.RECHARGE;

    public VIPSystem()
    {
    }

    public override void Init()
    {
        base.Init();
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Recharge, this);
    }

    public override uint GetSysID()
    {
        return 501u;
    }

    /// <summary>
    /// Tabs 0 and 1 both open the recharge tab and tab 2 the VIP tab; any other tab opens nothing
    /// but still returns true, and errorcode is never set.
    /// </summary>
    public override bool Open(UIData data, ref string errorcode)
    {
        switch (data.TabId)
        {
            case 0:
                OpenRechargePanel();
                break;
            case 1:
                OpenRechargePanel();
                break;
            case 2:
                OpenVIPPanel();
                break;
        }
        return true;
    }

    protected override void Dispose()
    {
        OnRechargeInfoData = null;
        OnPrivilegeInfoData = null;
        OnVipBaseInfoData = null;
        OnRechargeSuccess = null;
        OnVipUpdateHandler = null;
        rechargeInfo = null;
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Recharge);
        base.Dispose();
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case (ushort)MessageID.SMSG_RECHARGE_SUCCESS_RESPONSE:
                RechargeSuccessResponse successResponse = (RechargeSuccessResponse)protocol;
                if (OnRechargeSuccess != null)
                {
                    OnRechargeSuccess(successResponse.info);
                }
                break;
            case (ushort)MessageID.SMSG_VIP_RECHARGE_INFO_RESPONSE:
                // Hides the overlay shown by VipRechargeInfoRequest, even on failure; the list is
                // forwarded only on success.
                MFUIAlertManager.ShowLoadings(false);
                VipRechargeInfoResponse infoResponse = (VipRechargeInfoResponse)protocol;
                if (infoResponse.Success && OnRechargeInfoData != null)
                {
                    OnRechargeInfoData(infoResponse.infoList);
                }
                break;
            case (ushort)MessageID.SMSG_VIP_LV_UPDATE_RESPONSE:
                VipLvUpdateResponse updateResponse = (VipLvUpdateResponse)protocol;
                // The new level goes into the GameData and RoleDataManager copies and the player's
                // vipData before the callback runs, so handlers read the updated values.
                GameData.Instance.m_Data_CharacterInfo.vipLvl = updateResponse.vipLv;
                RoleDataManager.getInstance().characterInfo.vipLvl = updateResponse.vipLv;
                RoleDataManager.getInstance().characterInfo.vipExp = updateResponse.vipExp;
                RoleDataManager.getInstance().getPlayer().vipData.setVipInfo(updateResponse.vipLv, updateResponse.vipExp);
                if (OnVipUpdateHandler != null)
                {
                    OnVipUpdateHandler(updateResponse.vipLv);
                }
                break;
            default:
                // Any other protocol reaching this system is tested for VipPrivilegeResponse;
                // everything else is ignored.
                VipPrivilegeResponse privilegeResponse = protocol as VipPrivilegeResponse;
                if (privilegeResponse != null)
                {
                    HandleVipPrivilegeResponse(privilegeResponse);
                }
                break;
        }
    }

    private void HandleVipPrivilegeResponse(VipPrivilegeResponse res)
    {
        if (OnPrivilegeInfoData != null)
        {
            OnPrivilegeInfoData(res.privilegeInfo);
        }
    }

    public void VipBaseInfoRequest()
    {
        // Sent without the loading overlay.
        VipBaseInfoRequest request = new VipBaseInfoRequest();
        NetModule.SendProtocol(request);
    }

    public void VipRewardRequest(byte lv)
    {
        VipRewardRequest request = new VipRewardRequest();
        request.vipLv = lv;
        NetModule.SendProtocol(request);
    }

    public void VipPrivilegeRequest(byte lv)
    {
        // Saves the requested level in VipLV before sending.
        VipLV = lv;
        VipPrivilegeRequest request = new VipPrivilegeRequest();
        request.vipLv = lv;
        NetModule.SendProtocol(request);
    }

    public void VipRechargeInfoRequest()
    {
        MFUIAlertManager.ShowLoadings(true);
        VipRechargeInfoRequest request = new VipRechargeInfoRequest();
        NetModule.SendProtocol(request);
    }

    public void OpenVIPPanel()
    {
        tabType = TAB_TYPE.VIP;
        MFUIMgr.OpenUIPanel(VIP_PANEL_ID);
    }

    public void OpenRechargePanel()
    {
        tabType = TAB_TYPE.RECHARGE;
        MFUIMgr.OpenUIPanel(VIP_PANEL_ID);
    }

    /// <summary>
    /// Searches payMap linearly for the first entry whose appProductId equals the argument and
    /// returns its packageId. Entries with a null appProductId are skipped, and -1 means no match.
    /// </summary>
    public int getPackageIdByAppProductId(string _appProductId)
    {
        foreach (PayCsv pay in ItemManager.getInstance.payMap.Values)
        {
            if (pay.appProductId != null && pay.appProductId.Equals(_appProductId))
            {
                return pay.packageId;
            }
        }
        return -1;
    }

    public FeedBackSystem.FeedBackSysType FBT
    {
        get
        {
            // Same type as the key Init uses to register this object.
            return FeedBackSystem.FeedBackSysType.Recharge;
        }
    }

    /// <summary>
    /// Ignores type and parmList; always opens the recharge tab and returns true.
    /// </summary>
    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        OpenRechargePanel();
        return true;
    }
}
