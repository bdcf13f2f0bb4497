/*
 * Client-side auction house logic: each request method sends a protocol through NetModule and
 * turns on the loading indicator. HandleOnRecvData dispatches each response to a handler that
 * turns the indicator off, caches the latest view, bidding and own-auction responses for panels to
 * read, or updates those caches in place after a bid or a cancel. After dispatch, successful
 * protocols are forwarded to OnRecvMsgHandler, so subscribers see data that has already been
 * updated. mSearchFlag is set by each view request and decides whether the matching view response
 * shows its message. The bag filter for items that may be listed also lives here.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Assets.Scripts.Game.AuctionHouse.Entity;


public class AuctionHouseSystem : GameSystemBase
{
    /// <summary>
    /// Called for every received protocol whose Opt is SUCCESS, including message ids the switch
    /// does not handle, and always after the switch.
    /// </summary>
    public OnReceiveMsgEventHandler OnRecvMsgHandler;

    public AuctionHouseViewResponse auctionHouseViewResponse;
    public AuctionHouseShowBiddingResponse auctionHouseShowBiddingResponse;
    public AuctionHouseShowAuctionResponse auctionHouseShowAuctionResponse;
    /// <summary>
    /// A single list that GetAuctionBagItem clears and refills, so a reference a caller kept
    /// earlier changes on the next call.
    /// </summary>
    public List<PackData> packAuctionList = new List<PackData>();

    /// <summary>
    /// Written by each requestAuctionHouseView call and read when the next view response arrives.
    /// </summary>
    private bool mSearchFlag;

    public AuctionHouseSystem()
        : base()
    {
    }

    protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        switch ((MessageID)protocol.MessageId())
        {
		//查看拍卖信息
		case MessageID.AuctionHouseViewResponse :
		    HandleAuctionHouseViewResponse((AuctionHouseViewResponse)protocol);
		    break;
		//查看竞价信息
		case MessageID.AuctionHouseShowBiddingResponse :
		    HandleAuctionHouseShowBiddingResponse((AuctionHouseShowBiddingResponse)protocol);
		    break;
		//竞价返回
		case MessageID.AuctionHouseBiddingResponse :
		    HandleAuctionHouseBiddingResponse((AuctionHouseBiddingResponse)protocol);
		    break;
		//拍卖返回
        case MessageID.AuctionHouseAuctionResponse:
		    HandleAuctionHouseAuctionResponse((AuctionHouseAuctionResponse)protocol);
		    break;
		//显示拍卖信息
		case MessageID.AuctionHouseShowAuctionResponse :
		    HandleAuctionHouseShowAuctionResponse((AuctionHouseShowAuctionResponse)protocol);
		    break;
		//取消拍卖返回
		case MessageID.AuctionHouseCancelAuctionResponse :
		    HandleAuctionHouseCancelAuctionResponse((AuctionHouseCancelAuctionResponse)protocol);
		    break;
		}

        // Failed responses are not forwarded, but the handlers above have already shown their
        // prompts.
        if (OnRecvMsgHandler != null && protocol.Opt() == (int)Talnenia.Code.SUCCESS)
        {
            OnRecvMsgHandler(protocol);
        }
    }
    public delegate void OnReceiveMsgEventHandler(Talnenia.Net.Protocol protocol);

    public override uint GetSysID()
    {
        return (uint)SystemName.AUCTION_HOUSE_SYSTEM;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        errorcode = string.Empty;
        // errorcode is always cleared; the result comes only from whether the panel opened.
        return MFUIMgr.OpenUIPanel((uint)PanelID.AuctionHousePanel);
    }

    // 查看拍卖信息返回
    private void HandleAuctionHouseViewResponse(AuctionHouseViewResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);

        // Replaces the whole view cache that GetAuctionHouseViewItem searches.
        auctionHouseViewResponse = response;
        // The server message is shown only when the view request was marked as a search.
        if (mSearchFlag)
        {
            HerosPrompt.Prompt(response.msgData);
        }
        
        //   拍卖搜索时需要弹出提示,进行一次拍卖列表刷新以后
		//   显示一个消息表示检索完毕
    }

    // 查看竞价信息返回
    private void HandleAuctionHouseShowBiddingResponse(AuctionHouseShowBiddingResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);

        auctionHouseShowBiddingResponse = response;
    }

    // 竞价返回 AuctionHouseBiddingResponse
    private void HandleAuctionHouseBiddingResponse(AuctionHouseBiddingResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);

        // Only a successful reply with flag 1 updates the cached view entry: its offer becomes the
        // reply's offer and biddingFlag is set to 1. If the id is not in the cached view, nothing
        // changes. The prompt after this block is shown whatever the outcome.
        if (response.Opt() == (int)Talnenia.Code.SUCCESS && response.flag==1)
        {
            AuctionHouseViewEntity auctionIten = GetAuctionHouseViewItem(response.id);
            if (auctionIten != null)
            {
                auctionIten.offer = response.offer;
                auctionIten.biddingFlag = 1;
            }
        }

        HerosPrompt.Prompt(response.msgData);
    }

    // 显示拍卖信息返回 AuctionHouseShowAuctionRequest AuctionHouseShowAuctionResponse
    private void HandleAuctionHouseShowAuctionResponse(AuctionHouseShowAuctionResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);

        auctionHouseShowAuctionResponse = response;
    }

    // 拍卖返回
    private void HandleAuctionHouseAuctionResponse(AuctionHouseAuctionResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);

        HerosPrompt.Prompt(response.msgData);
    }

    // 取消拍卖返回
    private void HandleAuctionHouseCancelAuctionResponse(AuctionHouseCancelAuctionResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);
        // 成功的话把auctionHouseShowAuctionResponse中的该数据删除
        if (auctionHouseShowAuctionResponse != null && response.Opt() == (int)Talnenia.Code.SUCCESS)
        {
            for (int i = 0; i < auctionHouseShowAuctionResponse.itemList.Count; i++ )
            {
                if (auctionHouseShowAuctionResponse.itemList[i].id == response.auctionId)
                {
                    auctionHouseShowAuctionResponse.itemList.RemoveAt(i);
                    break;
                }
            }
        }
        HerosPrompt.Prompt(response.msgData);
    }

    // 查看拍卖信息请求
    public void requestAuctionHouseView(AuctionHouseSearchHelper info, bool mSearchFlag)
    {
        AuctionHouseViewRequest auctionHouseViewRequest = new AuctionHouseViewRequest();
        auctionHouseViewRequest.currentPage = info.currentPage;
        auctionHouseViewRequest.cType = info.cType;
        auctionHouseViewRequest.itemIds = info.name;
        auctionHouseViewRequest.qLevel = info.qLevel;
        this.mSearchFlag = mSearchFlag;
        NetModule.SendProtocol(auctionHouseViewRequest);
        MFUIAlertManager.ShowLoadings(true);
    }

    // 查看竞价信息请求
    public void requestAuctionHouseShowBidding()
    {
        AuctionHouseShowBiddingRequest request = new AuctionHouseShowBiddingRequest();
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true);
    }

    //竞价请求
    public void requestAuctionHouseBidding(long id, int price)
    {
        AuctionHouseBiddingRequest request = new AuctionHouseBiddingRequest();
        request.id = id;
        request.price = price;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true);
    }

    //显示拍卖信息请求
    public void requestAuctionHouseShowAuction()
    {
        AuctionHouseShowAuctionRequest request = new AuctionHouseShowAuctionRequest();
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true);
    }

    // 拍卖请求 AuctionHouseAuctionRequest
    public void requestAuctionHouseAuction(int index, int num, int offer, int price, byte time,byte notice)
    {
        AuctionHouseAuctionRequest request = new AuctionHouseAuctionRequest();
        request.index = index;
        request.num = num;
        request.offerPrice = offer;
        request.price = price;
        request.timeFlag = time;
        request.noticeFlag = notice;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true);
    }

    // 取消拍卖请求
    public void requestAuctionHouseCancelAuction(long id)
    {
        AuctionHouseCancelAuctionRequest request = new AuctionHouseCancelAuctionRequest();
        request.auctionId = id;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true);
    }

    // 拍卖列表显示(背包中的可拍卖物品)
    public List<PackData> GetAuctionBagItem()
    {
        // Keeps only the pack entries whose item reports a server bind value of 0, and returns the
        // shared field rather than a copy.
        packAuctionList.Clear();
        List<PackData> packList = RoleDataManager.getInstance().GetPackList();
        foreach(PackData pd in packList)
        {
            if (pd.mItem.getServerBind() == 0)
            {
                packAuctionList.Add(pd);
            }
        }
        return packAuctionList;
    }

    // 根据id获取拍卖信息
    public AuctionHouseViewEntity GetAuctionHouseViewItem(long auctionId)
    {
        if (auctionHouseViewResponse != null)
        {
            for (int i = 0; i < auctionHouseViewResponse.itemList.Count; i++)
            {
                if (auctionHouseViewResponse.itemList[i].id == auctionId)
                {
                    return auctionHouseViewResponse.itemList[i];
                }
            }
        }
        return null;
    }
    //根据id获取竞价信息
    public AuctionHouseBiddingEntity GetAuctionHouseBiddingItem(int auctionId)
    {
        if (auctionHouseShowBiddingResponse != null)
        {
            for (int i = 0; i < auctionHouseShowBiddingResponse.itemList.Count; i++)
            {
                if (auctionHouseShowBiddingResponse.itemList[i].id == auctionId)
                {
                    return auctionHouseShowBiddingResponse.itemList[i];
                }
            }
        }
        return null;
    }
	
	//返回码的文字提示
    private void HandleMessageTips(short msgCode, params object[] args)
    {
        // A non-success code is turned into text by HerosComAny.ComCode, and a notification
        // appears only when that text is not empty.
        if (msgCode != (int)Talnenia.Code.SUCCESS)
        {
            string tips = HerosComAny.ComCode(msgCode);
            if (!string.IsNullOrEmpty(tips))
            {
                MFUIAlertManager.Instance.ShowNotifyView(tips);
            }
        }
    }

    protected override void Dispose()
    {
        OnRecvMsgHandler = null;
        auctionHouseViewResponse = null;
        auctionHouseShowBiddingResponse = null;
        auctionHouseShowAuctionResponse = null;
        if (packAuctionList != null)
        {
            packAuctionList.Clear();
            packAuctionList = null;
        }
        
        base.Dispose();
    }
}
