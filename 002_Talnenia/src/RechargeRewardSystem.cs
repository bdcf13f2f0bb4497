/*
 * Game system that drives the recharge reward screens and their two request and response round
 * trips. Open picks the monthly panel when the tab is the month type and the cumulative panel for
 * any other tab. Each request method shows the loading overlay before sending, and
 * HandleOnRecvData hides it when the matching response arrives. A successful list response then
 * goes to OnRechargeRewardInfo and a successful claim to OnReceiveReward. Dispose drops all
 * subscribers.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class RechargeRewardSystem : GameSystemBase
{
   public delegate void HandleRechargeRewardInfo(int num, List<RechargeRewardInfo> awardInfoList);
    /// <summary>
    /// A public delegate field rather than an event, so assigning to it from outside replaces every
    /// earlier subscriber.
    /// </summary>
    public HandleRechargeRewardInfo OnRechargeRewardInfo;
     public delegate void HandleReceiveReward();
    public event HandleReceiveReward OnReceiveReward;
    public override uint GetSysID()
    {
        return (uint)ESystemDefine.ESD_RECHARGE_REWARD;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        bool isSucc = false;
        if (data.TabId == (uint)ERechargeType.Month)
        {
            isSucc = MFUIMgr.OpenUIPanel((uint)EUI.RecharegeMonth);
        }
        else
        {
            isSucc = MFUIMgr.OpenUIPanel((uint)EUI.RecharegeCumulative);
        }
        return isSucc;
    }
    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case (ushort)MessageID.SC_RECHARGE_AWARD_RESPONSE:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10, null);
                    // The cast relies on this message id arriving as a RechargeRewardResponse;
                    // subscribers get the running total and the parsed list.
                    RechargeRewardResponse responese = (RechargeRewardResponse)protocol;
                    if (responese.Success&&OnRechargeRewardInfo!=null)
                    {
                        OnRechargeRewardInfo(responese.curAdd,responese.awardInfoList);
                    }
                }
                break;
            case (ushort)MessageID.SC_RECEIVE_RECHARGE_AWARD_RESPONSE:
                {
                     MFUIAlertManager.ShowLoadings(false , false, 10, null);
                    ReceiveRechargeRewardResponse responese = (ReceiveRechargeRewardResponse)protocol;
                    if (responese.Success&&OnReceiveReward!=null)
                    {
                        OnReceiveReward();
                    }
                    // The server message is prompted whether or not the claim succeeded.
                    HerosPrompt.Prompt(responese.message, null, null, false);
                }
                break;
        }
    }

    public void RechargeRewardRequest(byte type)
    {
        MFUIAlertManager .ShowLoadings(true, false, 10, null);
        RechargeRewardRequest request = new RechargeRewardRequest() { type = type };
        NetModule.SendProtocol(request);
    }
    public void ReceiveRechargeRewardRequest(int awardId)
    {
        MFUIAlertManager.ShowLoadings(true , false, 10, null);
        ReceiveRechargeRewardRequest request = new ReceiveRechargeRewardRequest() { awardId = awardId };
        NetModule.SendProtocol(request);
    }
    protected override void Dispose()
    {
        if(OnRechargeRewardInfo!=null)
        {
            OnRechargeRewardInfo = null;
        }
         if(OnReceiveReward!=null)
         {
            OnReceiveReward=null;
         }
        base.Dispose();
    }
}
