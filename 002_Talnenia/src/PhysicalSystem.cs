/*
 * Runs the physical purchase and recovery-tip exchanges between the UI and the server. Requests go
 * out through NetModule. HandleOnRecvData matches each response by message id. The prompt and
 * purchase replies push current, maximum and timer values to OnPhysicalInfo. A recovery-tip reply
 * creates or refreshes a tip widget on the main-city HUD. The system registers as a region handler
 * in Init; in Dispose it unregisters, drops its callbacks and removes the tip. It also answers the
 * PhysicalPurchase feedback type by starting a purchase.
 */
using System.Collections.Generic;

using Talnenia.Net;

public class PhysicalSystem : GameSystemBase, IFeedBack, IRegionHandler
{
	public delegate void HandlePhysicalInfo(int curNum,int maxNum, int replyTime, int totalTime);
	public HandlePhysicalInfo OnPhysicalInfo;

    public delegate void HandleBuySuccess();
    public HandleBuySuccess OnBuySuccess;

    /// <summary>
    /// 是否提示购买
    /// </summary>
    private bool isPrompt;

    private MFUIPhysicalReply mPhysicalTips;

    public PhysicalSystem():base()
	{

	}

	public override void Init ()
	{
        // Registration pairs with RemoveHandler in Dispose. Both region callbacks in this class do
        // nothing.
        RegionAPI.AddHandler(this);

        base.Init();
	}

	protected override void Dispose()
	{
		if(OnPhysicalInfo != null)
		{
			OnPhysicalInfo = null;
		}

		if(OnBuySuccess != null)
		{
			OnBuySuccess = null;
		}

        DeletePhysicalyTips();

        RegionAPI.RemoveHandler(this);

		base.Dispose();
	}
    // GameSystemBase interface


    public override uint GetSysID()
    {
        return 503;
    }

    //GameSystemBase interface
    public override bool Open(UIData data, ref string errorcode)
    {
        uint fullid = data.ToFullId();

        // The return value is just whether MFUIMgr opened the purchase panel. The UIData does not
        // select a different panel.
        bool isopen = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_PhysicalBuyPanel);

        return isopen;
    }

    protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        switch (protocol.MessageId())
        {
           case 4385:
                BuyPhysicalPromptResponse buyPromptRes = protocol as BuyPhysicalPromptResponse;
                // This ShowLoadings(false, ...) call pairs with the ShowLoadings(true, ...) call
                // made when the request was sent.
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);

                if (OnPhysicalInfo != null)
                {
                    // surplusTime is passed as replyTime and needTime as totalTime, following the
                    // delegate's parameter order.
                    OnPhysicalInfo(buyPromptRes.curNum, buyPromptRes.maxNum, buyPromptRes.surplusTime, buyPromptRes.needTime);
                }
                break;
            case 4387:
                BuyPhysicalResponse buyRes = protocol as BuyPhysicalResponse;
                MFUIAlertManager.ShowLoadings(false, false, 10f, null);

                // Only a successful purchase refreshes the values and fires OnBuySuccess. The
                // server's message is prompted in both cases.
                if (buyRes.Success)
                {
                    if (OnPhysicalInfo != null)
                    {
                        OnPhysicalInfo(buyRes.curNum, buyRes.maxNum, buyRes.surplusTime, buyRes.needTime);
                    }

                    if(OnBuySuccess != null)
                    {
                        OnBuySuccess();
                    }
                }

                HerosPrompt.Prompt(buyRes.message, null, null, false);
                break;
            case 4425:
                ReplyPhysicalTipsResponse physicalRes = protocol as ReplyPhysicalTipsResponse;
                HandlePhysicalyTips(physicalRes.replyTime);
                break;
        }
    }

    void HandlePhysicalyTips(int replyTime)
    {
        // The tip widget is created once on the main-city tip layer. Later replies reuse it until
        // DeletePhysicalyTips drops it.
        if (mPhysicalTips == null)
        {
            mPhysicalTips = new MFUIPhysicalReply();
            MFUIMainCityHUD.Instance.GetTipLayer().AddChild(mPhysicalTips);
        }

        mPhysicalTips.SetReplyTime(replyTime);
    }

    public void DeletePhysicalyTips()
    {
        if (mPhysicalTips != null)
        {
            // The widget is detached before Dispose and the field is cleared afterward, so the
            // next tip reply builds a fresh widget.
            mPhysicalTips.RemoveFromParent(false);
            mPhysicalTips.Dispose();
            mPhysicalTips = null;
        }
    }

    /// <summary>
    /// 请求挑战点回复
    /// </summary>
    public void ReplyPhysicalTipsRequest()
    {
        ReplyPhysicalTipsRequest requset = new ReplyPhysicalTipsRequest();

        NetModule.SendProtocol(requset);
    }

    public void BuyBuyPhysical()
    {
        // While isPrompt is false, the server is first asked for the prompt data. Otherwise the
        // purchase request is sent directly.
        if(!isPrompt)
        {
            BuyPhysicalPromptRequest();
        }
        else
        {
            BuyPhysicalRequest();
        }
    }

    /// <summary>
    /// 发送购买体力提示请求
    /// </summary>
    public void BuyPhysicalPromptRequest()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        BuyPhysicalPromptRequest request = new BuyPhysicalPromptRequest();

        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 发送购买体力请求
    /// </summary>
    public void BuyPhysicalRequest()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        BuyPhysicalRequest request = new BuyPhysicalRequest();

        NetModule.SendProtocol(request);
    }

    private void OnClickVIP(MFUIAlertViewNew sender)
    {
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_VIPPanel);
    }

    private void OnClickBuyCanel(MFUIAlertViewNew sender)
    {
    }

    private void OnClickBuy(MFUIAlertViewNew sender)
    {
        BuyPhysicalRequest();
    }

    private void OnClickRecharge(MFUIAlertViewNew sender)
    {
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_VIPPanel);
    }

    private void OnClickClose(MFUIAlertViewNew sender)
    {
    }




    public FeedBackSystem.FeedBackSysType FBT
    {
        get { return FeedBackSystem.FeedBackSysType.PhysicalPurchase; }
    }

    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        // The purchase goes through the PhysicalSystem instance that GameSystem holds, not through
        // this object.
        PhysicalSystem system = GameSystem.GetGameSystem<PhysicalSystem>();
        system.BuyBuyPhysical();
        return true;
    }


    public void OnRegionLoaded(int mapid)
    {
    }

    public void OnRegionUnloaded()
    {
    }
}
