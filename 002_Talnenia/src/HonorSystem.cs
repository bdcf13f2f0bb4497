/*
 * Routes incoming honor messages by MessageId to per-message handlers. Each handler hides the
 * loading overlay, then caches data, patches cached data after a promotion or reward claim, or
 * shows a notification. After the handler runs, messages with Opt() equal to 0 are forwarded to
 * OnRecvMsgHandler subscribers, so listeners such as the honor panels read an already updated
 * cache. The request methods build protocols from the stored menu id and menu type and turn the
 * loading overlay on. The open methods and Open must therefore set honorBattleMenuId and
 * honorBattleMenuType before the battle requests are sent. Init registers the system with
 * FeedBackSystem and Dispose removes it.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

public class HonorSystem : GameSystemBase,IFeedBack
{
    /// <summary>
    /// The battle mode picked in the UI. GetBattleType turns it into the byte sent on the wire.
    /// </summary>
    public enum MenuType
    {
        Battle_1V1 = 1,
        Battle_3V3 = 2,
        Battle_Murloc = 3,
    };

    /// <summary>
    /// The open methods set these fields. The request methods and both panels read them later.
    /// </summary>
    public int honorRankMenuId = 0;
    public int honorBattleMenuId = 0;
    public MenuType honorBattleMenuType;

    //荣誉信息
    public HonorMilitaryResponse honorMilitaryResponse;
    //军衔排行
    public HonorMilitaryRankResponse honorMilitaryRankResponse;
    //上周军衔排行
    public HonorLastMilitaryRankResponse honorLastMilitaryRankResponse;

    /// <summary>
    /// Raised after the matching handler, and only for messages whose Opt() is 0.
    /// </summary>
    public delegate void OnReceiveMsgEventHandler(Protocol protocol);
    public event OnReceiveMsgEventHandler OnRecvMsgHandler;
	public HonorSystem()
	{

	}

    //获得战斗Type
    public byte GetBattleType(MenuType type)
    {
        // For example, Battle_3V3 gives 53. Any value outside the three members, including the
        // field's initial value 0, falls back to 51, the same as 1V1.
        switch (type)
        {
            case MenuType.Battle_1V1:
                return 51;
            case MenuType.Battle_3V3:
                return 53;
            case MenuType.Battle_Murloc:
                return 2;
            default:
                return 51;
        }
    }
    

    public override void Init()
    {
        base.Init();
        // Registers for the Menu feedback type so that FeedBackSystem can call Open.
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Menu,this);
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 12801:     //HonorMilitaryResponse
                HandleHonorMilitaryResponse((HonorMilitaryResponse)protocol);
                break;
            case 12803:     //HonorMilitaryRankResponse
                HandleHonorMilitaryRankResponse((HonorMilitaryRankResponse)protocol);
                break;
            case 12805:     //HonorLastMilitaryRankResponse
                HandleHonorLastMilitaryRankResponse((HonorLastMilitaryRankResponse)protocol);
                break;
            case 12807:     //HonorUpgradeMilitaryResponse
                HandleHonorUpgradeMilitaryResponse((HonorUpgradeMilitaryResponse)protocol);
                break;
            case 12809:     //HonorGetRewardResponse
                HandleHonorGetRewardResponse((HonorGetRewardResponse)protocol);
                break;
            case 10003:     //HonorBattleResponse
                HandleHonorBattleResponse((HonorBattleResponse)protocol);
                break;
            case 10005:     //HonorBattleBuyConfirmResponse
                HandleHonorBattleBuyConfirmResponse((HonorBattleBuyConfirmResponse)protocol);
                break;
            case 10007:     //HonorBattleBuyResponse
                HandleHonorBattleBuyResponse((HonorBattleBuyResponse)protocol);
                break;
        }
        // The switch runs first so the cache is current before subscribers run. Failed messages
        // still reach their handler for the error notice but are not forwarded.
        if (OnRecvMsgHandler != null && protocol.Opt() == (byte)0)
        {
            OnRecvMsgHandler(protocol);
        }
    }
    
    //军衔
    private void HandleHonorMilitaryResponse(HonorMilitaryResponse response)
    {
        // Each handler hides the overlay that every request method shows with ShowLoadings(true,
        // ...).
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        honorMilitaryResponse = response;
    }

    //军衔排行
    private void HandleHonorMilitaryRankResponse(HonorMilitaryRankResponse response)
    {
        MFUIAlertManager.ShowLoadings(false,false,10f,null);
        honorMilitaryRankResponse = response;
    }

    //周排行
    private void HandleHonorLastMilitaryRankResponse(HonorLastMilitaryRankResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        honorLastMilitaryRankResponse = response;
    }

    //晋升
    private void HandleHonorUpgradeMilitaryResponse(HonorUpgradeMilitaryResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        // Copies the promotion result field by field into the cached info. If no info has arrived
        // yet, the promotion data is dropped. propList is assigned by reference.
        if (honorMilitaryResponse != null)
        {
            honorMilitaryResponse.militaryRankId = response.militaryRankId;
            honorMilitaryResponse.militaryRankName = response.militaryRankName;
            honorMilitaryResponse.milytaryRankLevel = response.militaryRankLevel;
            honorMilitaryResponse.honor = response.honor;

            honorMilitaryResponse.upLvlNeedHonor = response.upLvlNeedHonor;
            honorMilitaryResponse.upLvlNeedRank = response.upLvlNeedRank;
            honorMilitaryResponse.propNumber = response.propNumber;

            honorMilitaryResponse.propList = response.propList;
        }
        // A non-zero msgCode is turned into text by HerosComAny.ComCode. When param is present it
        // fills the format placeholders.
        if (response.msgCode != 0)
        {
            string comCode = HerosComAny.ComCode(response.msgCode);
            if (string.IsNullOrEmpty(response.param))
                MFUIAlertManager.Instance.ShowNotifyView(comCode, 2f, null);
            else
                MFUIAlertManager.Instance.ShowNotifyView(string.Format(comCode, response.param), 2f, null);
        }
    }

    //领取奖励
    private void HandleHonorGetRewardResponse(HonorGetRewardResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        // Marks each cached reward as received when its needWinNumber equals rewardNum; for
        // example, rewardNum 10 marks the entry needing 10 wins. This needs honorMilitaryResponse
        // to be set already.
        if (response.Opt() == (byte)0)
        {
            foreach (DailyRewardEntity entity in honorMilitaryResponse.rewardList)
            {
                if (response.rewardNum == (int)entity.needWinNumber)
                {
                    entity.isReceive = (byte)1;
                }
            }
        }
        if (response.msgCode == 0)
        {
            return;
        }
        string comCode = HerosComAny.ComCode(response.msgCode);
        if (!string.IsNullOrEmpty(comCode))
        {
            // A non-zero honor value is formatted into the message text.
            if (response.honor != 0)
            {
                MFUIAlertManager.Instance.ShowNotifyView(string.Format(comCode, response.honor), 2f, null);
            }
            else
            {
                MFUIAlertManager.Instance.ShowNotifyView(comCode, 2f, null);
            }
        }
    }

    //打开荣誉战斗界面
    private void HandleHonorBattleResponse(HonorBattleResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
    }

    //购买战斗次数弹框响应
    private void HandleHonorBattleBuyConfirmResponse(HonorBattleBuyConfirmResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        if (response.Opt() == 0)
        {
            // coinType 1 selects the gold icon and any other value selects diamond. The format
            // arguments are buyCount, the icon path and coin as a string. The confirm button calls
            // OnExchangeCallback, and cancel has no callback.
            string imageName = response.coinType == 1 ? "'/static/Icon_gold.png'" : "'/static/Icon_diamond.png'";
            MFUIAlertManager.Instance.ShowHtmlAlert(string.Empty,string.Format(TextConstant.GetValue(TextConstantName.HONOR_BATTLE_BUY),response.buyCount,imageName,response.coin+string.Empty),
                                        TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnExchangeCallback,
                                        TextConstant.GetValue(TextConstantName.BTN_CANCEL), null, null);
        }
        if (response.msgCode == 0)
        {
            return;
        }
        string comCode = HerosComAny.ComCode(response.msgCode);
        if (!string.IsNullOrEmpty(comCode))
        {
            MFUIAlertManager.Instance.ShowNotifyView(comCode, 2f, null);
        }
    }

    /// <summary>
    /// The second step of the purchase flow (confirm request, dialog, buy request) sends the actual
    /// buy.
    /// </summary>
    private void OnExchangeCallback(CommonUI.Node.DisplayNode sender)
    {
        requestHonorBattleBuy();
    }

    //购买战斗次数响应
    private void HandleHonorBattleBuyResponse(HonorBattleBuyResponse response)
    {
        // Only hides the loading overlay. The battle panel updates the displayed count through the
        // event.
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
    }


    //请求荣誉战斗
    public void requestHonorBattle()
    {
        // Uses the stored menu id and menu type, so openHonorBattleWithMenuId or Open must run
        // first.
        HonorBattleRequest protocol = new HonorBattleRequest();
        protocol.menuId = honorBattleMenuId;
        protocol.menuType = GetBattleType(honorBattleMenuType);
        NetModule.SendProtocol(protocol);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }
    //请求购买战斗次数弹框
    public void requestHonorBattleBuyConfirm()
    {
        
        HonorBattleBuyConfirmRequest protocol = new HonorBattleBuyConfirmRequest();
        protocol.menuId = honorBattleMenuId;
        protocol.battleType = GetBattleType(honorBattleMenuType);
        NetModule.SendProtocol(protocol);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    //请求购买战斗次数
    public void requestHonorBattleBuy()
    {
        HonorBattleBuyRequest protocol = new HonorBattleBuyRequest();
        protocol.menuId = honorBattleMenuId;
        protocol.battleType = GetBattleType(honorBattleMenuType);
        NetModule.SendProtocol(protocol);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }
	//请求荣誉信息
	public void requestHonorMilitary(int menuId)
	{
		HonorMilitaryRequest request = new HonorMilitaryRequest();
        request.menuId = menuId;
		NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
	}

	//请求军衔排行
	public void requestHonorMilitaryRank()
	{
		HonorMilitaryRankRequest request = new HonorMilitaryRankRequest();
		NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
	}

	//请求上周军衔排行
	public void requestLastHonorMilitaryRank()
	{
		HonorLastMilitaryRankRequest request = new HonorLastMilitaryRankRequest();
		NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
	}

	//请求晋升
	public void requestHonorUpgradeMilitary()
	{
		HonorUpgradeMilitaryRequest request = new HonorUpgradeMilitaryRequest();
		NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
	}
    //请求领取奖励
    public void requestHonorGetReward(short num)
	{
		HonorGetRewardRequest request = new HonorGetRewardRequest();
		// num is sent as needWinNum. The response handler matches cached rewards by their
		// needWinNumber against rewardNum.
		request.needWinNum = num;
		NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
	}


	/*************************************************************
     **                     界面
     ************************************************************/

    public void openHonorRankWithMenuId(int menuId)
    {
        // The rank panel reads honorRankMenuId in its Init to request the honor info.
        honorRankMenuId = menuId;
        MFUIMgr.OpenUIPanel(855703551u);
    }

    public void openHonorBattleWithMenuId(int menuId,MenuType type)
    {
        // Both values must be set before the panel opens, because its constructor copies
        // honorBattleMenuType and sends requestHonorBattle.
        honorBattleMenuId = menuId;
        honorBattleMenuType = type;
        MFUIMgr.OpenUIPanel(855769087u);  
    }

    /*************************************************************
     **                     功能开启
     ************************************************************/
    public FeedBackSystem.FeedBackSysType FBT
    {
        get
        {
            return FeedBackSystem.FeedBackSysType.Menu;
        }
    }

    /// <summary>
    /// Takes the menu id from the second list entry; int.Parse throws if it is not numeric.
    /// honorBattleMenuType keeps whatever value it already had.
    /// </summary>
    public bool Open(FeedBackSystem.FeedBackSysType type, List<String> parmList)
    {
        honorBattleMenuId = int.Parse(parmList[1]);
        MFUIMgr.OpenUIPanel(855769087u);
        return true;
    }

    /// <summary>
    /// Clears subscribers and cached responses and unregisters from FeedBackSystem.
    /// </summary>
    protected override void Dispose()
    {
        OnRecvMsgHandler = null;
        honorRankMenuId = 0;
        honorBattleMenuId = 0;
        honorMilitaryResponse = null;
        honorMilitaryRankResponse = null;
        honorLastMilitaryRankResponse = null;
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Menu);
    }
}
