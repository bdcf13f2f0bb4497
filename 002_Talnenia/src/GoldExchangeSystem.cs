/*
 * Gold exchange feature with system id 502. It opens the exchange panel either directly or through
 * the Treasure feedback entry, sends the main-info and exchange requests, and routes the two
 * responses to the callbacks the panel sets. Each request shows a loading indicator and each
 * matching response hides it again, so the indicator stays up from request until response.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI;


public class GoldExchangeSystem : GameSystemBase, IFeedBack
{
	#region receive message events
	public delegate void OnReceiveMsgEventHandler(Protocol protocol);
	public event OnReceiveMsgEventHandler OnRecvMsgHandler;
	#endregion

    /// <summary>
    /// The panel assigns these callbacks; a response that arrives while one is null is dropped
    /// after the loading indicator is hidden.
    /// </summary>
    public HandleGoldExchangInfo OnGoldExchangInfo;
    public HandleGetGoldNum OnGetGoldNum;

    public delegate void HandleGoldExchangInfo(int cur, int max, int diamond, int money);
    public delegate void HandleGetGoldNum(int gold,string crit,int cur, int max, int diamond, int money);

	public override void Init()
	{
		base.Init();

		// Paired with the removal in Dispose, so the Treasure entry points here only while this
		// system is alive.
		FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Treasure, this);
	}

	public override uint GetSysID()
	{
		return 502u;
	}

	//打开金币兑换面板；
	public override bool Open(UIData data, ref string errorcode)
	{
		uint uiFullID = data.ToFullId();
		bool opened = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_GoldExchangePanel);
		return opened;
	}
	
	protected override void HandleOnRecvData(Protocol protocol)
	{
		switch(protocol.MessageId())
		{
		case 4389:
			{
				MFUIAlertManager.ShowLoadings(false, false, 10, null);
				GoldExchangeMainResponse res = (GoldExchangeMainResponse)protocol;
				
				if(OnGoldExchangInfo!=null)
				{
					OnGoldExchangInfo(res.curNum,res.maxNum,res.diamond,res.money);
				}
			}
			break;
		case 4391:
			{
				MFUIAlertManager.ShowLoadings(false, false, 10, null);
				GoldExchangeResponse res = (GoldExchangeResponse)protocol;

                // On failure the server's message is shown as a prompt and OnGetGoldNum is not
                // called, so the panel keeps its old counts.
                if (res.Success)
				{
                    if (OnGetGoldNum != null)
                    {
                        OnGetGoldNum(res.gainMoney, res.critImg, res.curNum, res.maxNum, res.diamond, res.money);
                    }
				}
				else
				{
					HerosPrompt.Prompt(res.message, null, null, false);
				}
			}
			break;
		default:
			break;
		}
	}
	//请求首次协议
	public void requestGoldExchangeMain()
	{
		GoldExchangeMainRequest req = new GoldExchangeMainRequest();
		NetModule.SendProtocol(req);
		
		MFUIAlertManager.ShowLoadings(true, false, 10, null);
	}
    //请求点石成金协议
    public void requestGoldExchange() 
    {
        GoldExchangeRequest req = new GoldExchangeRequest();
        NetModule.SendProtocol(req);

        MFUIAlertManager.ShowLoadings(true, false, 10, null);
    }

	#region IFeedBack
	// 实现IFeedBack接口
	public FeedBackSystem.FeedBackSysType FBT { get { return FeedBackSystem.FeedBackSysType.Treasure; } }
	
	/// <summary>
	/// Ignores its arguments and reports success whatever OpenUIPanel returns, unlike the other
	/// Open.
	/// </summary>
	public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
	{
		//打开 金币兑换
		MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_GoldExchangePanel);
		return true;
	}
	#endregion
	
	protected override void Dispose()
	{
		OnRecvMsgHandler = null;
		//移除IFeedBack接口实现
		FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Treasure);
		base.Dispose();
	}	
}
