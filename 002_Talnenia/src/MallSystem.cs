/*
 * Runs the trader mall: it sends data and purchase requests, receives their replies and keeps the
 * remaining purchase counts in cached item lists up to date. Outgoing calls remember the current
 * shop type and show a loading indicator; the buy reply handlers hide it, update one of the three
 * cached lists chosen by the reply's label id, and show the reply message. HandleOnRecvData
 * dispatches each reply by message id and then passes successful replies to OnMsgHandle.
 * Registering with FeedBackSystem in Init lets that system open the mall panel through the
 * IFeedBack Open method.
 */
using System;
using System.Collections.Generic;

using Talnenia.Net;

/// <summary>
/// 商城系统
/// </summary>
/// 
public class MallSystem : GameSystemBase, IFeedBack
{
    /// <summary>
    /// Shops served by the mall requests.
    /// </summary>
    public enum MallType : byte
    {
        /// <summary>
        /// These values go into the shopType byte of the requests; MallDataResponse reads its
        /// refresh fields for shop type 5.
        /// </summary>
        eMall = 1,
        eHonorShop = 5,
    }

    // 当前的商城id
    public byte shopType;
    // 当前的标签id
    public byte labelId;

    /// <summary>
    /// These caches stay null until assigned, and the Set methods below do nothing while their list
    /// is null.
    /// </summary>
    public List<MallItemData> fashionItemList;
    public List<MallItemData> reItemList;   ///推荐商品。
    public List<MallItemData> otherItemList; ////由于科技树商店，和新野蛮人商店是类似的。

    public delegate void OnHandleMsg(Protocol protocol);
    /// <summary>
    /// Called after the built-in handling, and only for replies whose Success is true.
    /// </summary>
    public OnHandleMsg OnMsgHandle;

    // 当前的订单
    public class PurchaseOrder
    {
        public enum PurchaseType
        {
            eSingle,    // 单个购买
            eBatch,     // 批量购买
        }

        public PurchaseType type;
        public byte shopType;
        public byte labelID;
        public int itemID;
        public Int16 count;

        // 批量
        public List<byte> labelIDList;
        public List<int> idList;
    }

    /// <summary>
    /// Holds the last order sent, single or batch; it is replaced on every send, so only one order
    /// is tracked at a time.
    /// </summary>
    public PurchaseOrder mCurrentOrder = null;

    public override void Init()
    {
        // Registers under ShoppingMall, the same value FBT returns, and Dispose removes that same
        // entry.
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.ShoppingMall, this);

        base.Init();
    }

    protected override void Dispose()
    {
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.ShoppingMall);
        // Clearing the delegate stops listeners from being called after disposal.
        OnMsgHandle = null;
        base.Dispose();
    }

    public override uint GetSysID()
    {
        return (UInt32)SystemDef.SystemEnum.TraderMall;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        uint panelId = data.ToFullId();

        return MFUIMgr.OpenUIPanel(MFUITraderMallManager.PanelID);
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 5905:
                {
                    HandleMallDataResponse((MallDataResponse)protocol);
                }
                break;
            case 5907:
                {
                    HandleBuyMallItemResponse((MallItemBuyResponse)protocol);
                }
                break;
            case 5909:
                {
                    HandleBatchBuyMallItemResponse((BatchBuyMallItemResponse)protocol);
                }
                break;
            default:
                break;
        }

        // Failed replies still update the loading indicator and prompts above, but they are not
        // passed to listeners.
        if (OnMsgHandle != null
            && protocol.Success)
        {
            OnMsgHandle(protocol);
        }
    }
	
	/// <summary>
	/// 处理商城返回消息
	/// </summary>
	/// <param name="response"></param>
    private void HandleMallDataResponse(MallDataResponse response)
    {
    }

	/// <summary>
	/// 处理右侧面板消息
	/// </summary>
	/// <param name="response"></param>
    private void HandleBuyMallItemResponse(MallItemBuyResponse response)
    {
		// 隐藏loading
		MFUIAlertManager.ShowLoadings( false);
		
		// 填入购买结果
        if (response.Success)
        {
			// 如果是推荐商品。
            if (response.labelId == (byte)MFUIThreeLevelButton.ButtonState.Recommand)
            {
                // The reply's label id picks the cache: the Recommand tab updates reItemList, the
                // Fashion tab updates fashionItemList, and any other label updates otherItemList.
                SetMallHotItemNum(response.itemId, response.limitRemainCount);
            }
			
			// 如果是魂匣页
			else if (response.labelId == (byte)MFUIThreeLevelButton.ButtonState.Fashion)
            {
                SetMallFashionItemNum(response.itemId, response.limitRemainCount);
            }
			
			// 其余剩余更新
			else
			{
				SetMallItemNum(response.itemId, response.limitRemainCount);
			}	
        }
		
		// 发送提示
        HerosPrompt.Prompt(response.msgData);
    }

	/// <summary>
	/// 处理批量购买的消息
	/// </summary>
	private void HandleBatchBuyMallItemResponse(BatchBuyMallItemResponse response)
	{
		// 隐藏loading
		MFUIAlertManager.ShowLoadings( false);
		
		// 填入购买结果
		if (response.Success)
		{
			// Batch results only separate recommended items from the rest, so every
			// non-recommended result updates fashionItemList.
			for (int i = 0; i < response.resultList.Count; ++i)
			{
				// 如果是推荐商品。
				if (response.resultList[i].labelId == (byte)MFUIThreeLevelButton.ButtonState.Recommand)
				{
					SetMallHotItemNum(response.resultList[i].itemId, response.resultList[i].remainCount);
				}
				
				// 如果是魂匣页
				else
				{
					SetMallFashionItemNum(response.resultList[i].itemId, response.resultList[i].remainCount);
				}
			}
		}
		
		// 发送提示
		HerosPrompt.Prompt(response.msgData);
	}
    /// <summary>
    /// 发送获取商城数据请求
    /// </summary>
    public void SendGetMallDataRequest(byte shopType, byte labelId = 0)
    {
        this.shopType = shopType;
        // A labelId of 0 means "keep the stored one"; if the field holds 3 and the call passes 0,
        // the request sends 3.
        if (labelId != 0)
            this.labelId = labelId;
        MallDataRequest bagItemListRequest = new MallDataRequest();
        bagItemListRequest.shopType = shopType;
        bagItemListRequest.labelId = this.labelId;
        NetModule.SendProtocol(bagItemListRequest);

        // The stored label is reset after each send, so a preset label is used once; the next call
        // that passes 0 sends 0.
        this.labelId = 0;

		// 显示loading
		MFUIAlertManager.ShowLoadings();
    }


    // 发送购买请求（具象化网络请求）
    public void SendPurchaseOrder(PurchaseOrder order)
    {
        // Routes the order by type; a batch order uses labelIDList and idList, and a single order
        // uses labelID, itemID and count.
        switch (order.type)
        {
            case PurchaseOrder.PurchaseType.eBatch:
                {
                    SendBatchBuyMallItemRequest(order);
                }
                break;
            case PurchaseOrder.PurchaseType.eSingle:
                SendBuyMallItemRequest(order);
                break;
            default:
                break;
        }
    }
	
    /// <summary>
    /// 商城购买物品
    /// </summary>
    /// <param name="order"></param>
    /// <param name="shopType">传别的shoptype进来就是预留给科技树的。</param>
    public void SendBuyMallItemRequest(PurchaseOrder order, byte shopType = 0)
    {
        MallItemBuyRequest request = new MallItemBuyRequest();
        // Passing 0 uses the shop from the last data request; any other value is sent as the shop
        // type for this purchase only.
        request.shopType = shopType == 0 ? this.shopType : shopType;
        request.labelId = order.labelID;
        request.itemId = order.itemID;
        request.count = order.count;

        // The order is stored before sending so it is already set when the reply arrives.
        mCurrentOrder = order;
        NetModule.SendProtocol(request);

		// 显示loading
		MFUIAlertManager.ShowLoadings();
    }

    /// <summary>
    /// 批量购买
    /// </summary>
    /// 4级面板应该调用这个
    private void SendBatchBuyMallItemRequest(PurchaseOrder order)
    {
        BatchBuyMallItemRequest request = new BatchBuyMallItemRequest();
        // Batch purchases always use the current shopType, with no way to override it.
        request.shopType = shopType;
        request.labelList = order.labelIDList;
        request.itemList = order.idList;

        mCurrentOrder = order;
        NetModule.SendProtocol(request);

		// 显示loading
		MFUIAlertManager.ShowLoadings();
    }
    #region IFeedBack Member

    public FeedBackSystem.FeedBackSysType FBT
    {
        get
        {
            return FeedBackSystem.FeedBackSysType.ShoppingMall;
        }
    }

    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        MFUIMgr.OpenUIPanel(MFUITraderMallManager.PanelID);
        return true;
    }

    #endregion

    /// <summary>
    /// 设置所有商品本地缓存的剩余数量
    /// </summary>
    /// <param name="itemId"> 商品ID </param>
    /// <param name="realNum"> 剩余数量 </param>
    private void SetMallItemNum(int itemId, int realNum)
    {
        // Updates only the first entry with a matching item id; duplicates later in the list keep
        // their old count.
        if (otherItemList == null)
            return;

        for (int i = 0; i < otherItemList.Count; ++i)
        {
            if (otherItemList[i].itemid == itemId)
            {
                otherItemList[i].limitRemainNum = realNum;
                break;
            }
        }
    }

    /// <summary>
    /// 设置魂匣商品本地缓存的剩余数量
    /// </summary>
    private void SetMallFashionItemNum(int itemId, int realNum)
    {
        if (fashionItemList == null)
            return;

        for (int i = 0; i < fashionItemList.Count; ++i)
        {
            if (fashionItemList[i].itemid == itemId)
            {
                fashionItemList[i].limitRemainNum = realNum;
                break;
            }
        }
    }

    /// <summary>
    /// 设置推荐商品的数量
    /// </summary>
    private void SetMallHotItemNum(int itemId, int realNum)
    {
        if (reItemList == null)
            return;

        for (int i = 0; i < reItemList.Count; ++i)
        {
            if (reItemList[i].itemid == itemId)
            {
                reItemList[i].limitRemainNum = realNum;
                break;
            }
        }
    }

}
