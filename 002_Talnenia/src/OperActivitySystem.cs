/*
 * Connects the operation-activity panel to the server. Each Request method shows a loading
 * indicator and sends one request. HandleOnRecvData matches the reply by message id and passes it
 * to a Handle method, which invokes the matching delegate if one is set; the indicator is hidden
 * after that. Reward, eat and CD-key replies first show their messageTip, and the CD-key reply has
 * no delegate. Subscribers must be attached to the delegate fields before a reply arrives in order
 * to receive it.
 */
using System;
using Talnenia.Net;
using UnityEngine;

public class OperActivitySystem:GameSystemBase
{
    /// <summary>
    /// Takes its system id from the UI data registered for the activity panel rather than from a
    /// constant.
    /// </summary>
    public override uint GetSysID()
    {
        return MFUIMgr.GetUIData(MFUIConstant.UI_ID_OperActivityPanel).SysId;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        UInt32 fullid = data.ToFullId();
        return MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_OperActivityPanel);
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Ids 13859, 13861, 13863, 13865 and 13873 are cast to the list, info, reward, eat and
        // CD-key reply types; other ids are ignored. Subscribers run while the indicator is still
        // shown.
        switch (protocol.MessageId())
        {
            case 13859:
                HandleActivityListResponse(protocol as OperActivityInfoListResponse);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 13861:
                OperActivityInfoResponse res = protocol as OperActivityInfoResponse;
                HandleOperInfoResponse(res);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 13863:
                OperActivityRewardResponse res1 = protocol as OperActivityRewardResponse;
                HerosPrompt.Prompt(res1.messageTip, null, null, false);
                HandleOperRewardResponse(res1);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 13865:
                EatOperResponse eatRes = protocol as EatOperResponse;
                HerosPrompt.Prompt(eatRes.messageTip, null, null, false);
                HandlerEatOperResponse(eatRes);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
            case 13873:
                ExchangeCDKeyResponse exchangeRes = protocol as ExchangeCDKeyResponse;
                HerosPrompt.Prompt(exchangeRes.messageTip, null, null, false);
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                break;
        }
    }


    /// <summary>
    /// Sends the activity id and the entered code; the reply only shows its messageTip.
    /// </summary>
    public void RequestCDKeytOper(int actId, string code)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        ExchangeCDKeyRequest res = new ExchangeCDKeyRequest();
        res.actId = actId;
        res.code = code;
        NetModule.SendProtocol(res);
    }
    public void RequesEatOper(int actId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        EatOperRequest res = new EatOperRequest();
        res.actId = actId;
        NetModule.SendProtocol(res);
    }

    public void RequestOperList()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        OperActivityInfoListRequest res = new OperActivityInfoListRequest();
        NetModule.SendProtocol(res);
    }
    public void RequestOperInfoById(int actId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        OperActivityInfoRequest res=new OperActivityInfoRequest();
        res.actId = actId;
        NetModule.SendProtocol(res);
    }

    /// <summary>
    /// targetId is a byte, so a target index must fit in 0 to 255.
    /// </summary>
    public void RequestOperReward(int actId,byte targetId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        OperActivityRewardRequest res = new OperActivityRewardRequest();
        res.actId = actId;
        res.targetId = targetId;
        NetModule.SendProtocol(res);
    }

    /// <summary>
    /// Each delegate field holds the subscribers for one reply type: += adds one and = replaces
    /// all. The Handle methods do nothing while a field is null.
    /// </summary>
    public delegate void OperActivityEnterEventHandler(OperActivityInfoListResponse response);
    public OperActivityEnterEventHandler OnOperActivityList;

    public delegate void OperActivityInfoHandler(OperActivityInfoResponse response);//执行事件需要的handler
    public OperActivityInfoHandler OnOperActivityInfo;

    public delegate void OperActivityRewardHandler(OperActivityRewardResponse response);//领取活动奖励的handler
    public OperActivityRewardHandler OnOperReward;
    public delegate void EatOpserHandler(EatOperResponse response);//领取爆料的handler
    public EatOpserHandler OnEatOper;

    public void HandleActivityListResponse(OperActivityInfoListResponse response)
    {

        if (OnOperActivityList != null)
        {
            OnOperActivityList(response);
        }
    }

    public void HandleOperInfoResponse(OperActivityInfoResponse response)
    {

        if (OnOperActivityInfo != null)
        {
            OnOperActivityInfo(response);
        }
    }

    public void HandleOperRewardResponse(OperActivityRewardResponse response)
    {

        if (OnOperReward != null)
        {
            OnOperReward(response);
        }
    }


    public void HandlerEatOperResponse(EatOperResponse response)
    {

        if (OnEatOper != null)
        {
            OnEatOper(response);
        }
    }

    protected override void Dispose()
    {
        base.Dispose();
    }
}
