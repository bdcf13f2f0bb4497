/*
 * Honor shop system that dispatches three server messages to handlers, sends store-data, buy and
 * refresh requests, and passes item-cell UI requests on to delegates that panels register. Panels
 * subscribe by assigning the public delegate fields. Each relay checks for null first, so events
 * with no subscriber are dropped. Buy requests go through the mall system tagged with
 * CurrentShopType. A refresh request shows a loading indicator that the refresh response hides.
 */
using Talnenia.Net;

public class HonorShopSystem : GameSystemBase
{
    public delegate void OnHandleGetStoreDataResponse(MallDataResponse response);
    public OnHandleGetStoreDataResponse OnMsgGetStoreDataResponse;

    public delegate void OnHandleShopBuyItemResponse(MallItemBuyResponse response);
    public OnHandleShopBuyItemResponse OnMsgBuyItemResponse;

    public delegate void CallComparePanel(HonorShopItemNode sender, bool show, HonorShopItemNode storeNode);
    public delegate void CallItemInfoBoxPanel(MFItem data, HonorShopItemNode storeNode);
    public CallComparePanel OnHandleCallComparePanel;
    public CallItemInfoBoxPanel OnHandleItemInfoBoxPanel;

    public byte CurrentShopType = (byte)MallSystem.MallType.eHonorShop;
    public byte CurrentLabelId;
    public short mItemSellID;

    public HonorShopSystem()
    {
    }

    public override uint GetSysID()
    {
        return (uint)FunctionType.HONOR_SHOP;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        return MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_HonorShopPanel);
    }

    //与服务器交互
    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Any message id not listed here is ignored.
        switch (protocol.MessageId())
        {
            case 5905:
                HandleGetStoreDataResponse(protocol as MallDataResponse);
                break;
            case 5907:
                HandleBuyItemResponse(protocol as MallItemBuyResponse);
                break;
            case 5913:
                HandleHonorShopRefreshResponse(protocol as HonorShopRefreshResponse);
                break;
            default:
                break;
        }
    }

    public void SendGetStoreDataRequest()
    {
        // CurrentLabelId must be set before calling, because the request sends it along with the
        // shop type.
        Protocol request = new MallDataRequest() { shopType = CurrentShopType, labelId = CurrentLabelId};
        Talnenia.Net.NetModule.SendProtocol(request);
    }

    public void SendBuyMallItemRequest(byte labelId, short num, int itemId)
    {
        // Builds a single-type purchase order. The shop type is supplied separately to the mall
        // system call.
        MallSystem.PurchaseOrder order = new MallSystem.PurchaseOrder();
        order.type = MallSystem.PurchaseOrder.PurchaseType.eSingle;
        order.labelID = labelId;
        order.itemID = itemId;
        order.count = num;
        GameSystem.GetInstance().GetMallSystem().SendBuyMallItemRequest(order, CurrentShopType);
    }

    #region Reply

    private void HandleGetStoreDataResponse(MallDataResponse response)
    {
            if (OnMsgGetStoreDataResponse != null)
            {
                OnMsgGetStoreDataResponse(response);
            }
    }

    private void HandleBuyItemResponse(MallItemBuyResponse response)
    {
        // Failed buy responses are dropped without notifying subscribers.
        if (response.Success)
        {
            if (OnMsgBuyItemResponse != null)
            {
                OnMsgBuyItemResponse(response);
            }
        }
    }

    private void HandleHonorShopRefreshResponse(HonorShopRefreshResponse response)
    {
        // Hides the loading indicator that SendHonorShopRefreshReq showed, then prompts with the
        // server's message data.
        MFUIAlertManager.ShowLoadings(false);
        HerosPrompt.Prompt(response.msgData);

    }

    public void SendHonorShopRefreshReq(byte flag)
    {
        NetModule.SendProtocol(new HonorShopRefreshRequest() { flag = flag, shopType = CurrentShopType } );
        MFUIAlertManager.ShowLoadings();
    }

    #endregion

    public void CallUIShowComparePanel(HonorShopItemNode sender, bool show, HonorShopItemNode storeNode)
    {
        if (OnHandleCallComparePanel != null)
        {
            OnHandleCallComparePanel(sender, show, storeNode);
        }
    }

    public void CallUIShowItemInfoPanel(MFItem data, HonorShopItemNode storeNode)
    {
        if (OnHandleItemInfoBoxPanel != null)
        {
            OnHandleItemInfoBoxPanel(data, storeNode);
        }
    }

    /// <summary>
    /// Read-once: it returns the stored id and resets it to -1. A stored 7 returns 7, and the next
    /// call returns -1 until the id is set again.
    /// </summary>
    public short GetItemSellID()
    {
        short sellID = mItemSellID;
        mItemSellID = -1;
        return sellID;
    }

    protected override void Dispose()
    {
        // Drops every subscriber so that panels are not called after the system is disposed.
        OnMsgGetStoreDataResponse = null;
        OnMsgBuyItemResponse = null;
        OnHandleCallComparePanel = null;
        OnHandleItemInfoBoxPanel = null;
        base.Dispose();
    }
}
