using System;
using CommonLang;
using UnityEngine;
using Talnenia.Net;

/// <summary>
/// Links the store panel to the network. Requests carry the current shop type and tab, and
/// HandleOnRecvData routes store-data and purchase responses by message id to delegate fields that
/// the panel assigns. Item cells use the same delegate pattern to ask the panel for a compare or
/// info panel. Every delegate is checked for null, so calls made while no handler is set do
/// nothing.
/// </summary>
public class StoreSystem : GameSystemBase
{
    public delegate void CallComparePanel(StoreItemNode sender, bool show, StoreItemNode storeNode);
    public delegate void CallItemInfoBoxPanel(MFItem data, StoreItemNode storeNode);

    public delegate void OnHandleGetStoreDataResponse(MallDataResponse response);
    public delegate void OnHandleShopBuyItemResponse(MallItemBuyResponse response);

    public OnHandleGetStoreDataResponse OnMsgGetStoreDataResponse;
    public OnHandleShopBuyItemResponse OnMsgBuyItemResponse;

    public CallComparePanel OnHandleCallComparePanel;
    public CallItemInfoBoxPanel OnHandleItemInfoBoxPanel;

    /// <summary>
    /// Tab id sent with store-data requests.
    /// </summary>
    public byte CurrentLabelId;

    public Int16 mItemSellID;

    /// <summary>
    /// Shop type sent with every store-data, refresh and purchase request.
    /// </summary>
    public byte CurrentShopType = 3;
    public StoreSystem()
    {

    }

    public override uint GetSysID()
    {
        return 990u;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        // Opening only asks the UI manager for the store panel; the panel's constructor then sends
        // the store-data request.
        return MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_ShopPanel);
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 5905:
                HandleGetStoreDataResponse((MallDataResponse)protocol);
                break;
            case 5907:
                HandleBuyItemResponse((MallItemBuyResponse)protocol);
                break;
            default:
                break;
        }
    }

    public void SendGetStoreDataRequest()
    {
        MallDataRequest request = new MallDataRequest();
        request.shopType = CurrentShopType;
        request.labelId = CurrentLabelId;
        NetModule.SendProtocol(request);
    }

    public void SendBuyMallItemRequest(byte labelId, Int16 num, Int32 itemId)
    {
        // Wraps the purchase in a single-item order and hands it to the mall system together with
        // this store's shop type.
        MallSystem.PurchaseOrder order = new MallSystem.PurchaseOrder();
        order.type = MallSystem.PurchaseOrder.PurchaseType.eSingle;
        order.labelID = labelId;
        order.itemID = itemId;
        order.count = num;
        GameSystem.GetInstance().GetMallSystem().SendBuyMallItemRequest(order, CurrentShopType);
    }

    private void HandleGetStoreDataResponse(MallDataResponse response)
    {
        if (OnMsgGetStoreDataResponse != null)
            OnMsgGetStoreDataResponse(response);
    }

    private void HandleBuyItemResponse(MallItemBuyResponse response)
    {
       
        // Failed purchases are not forwarded, so the panel's handler only sees successful ones.
        if (response.Success && OnMsgBuyItemResponse != null)
        {
            OnMsgBuyItemResponse(response);
        }
    }


    /// <summary>
    /// flag is 0 when the panel's countdown runs out and 1 for the refresh button.
    /// </summary>
    public void SendHonorShopRefreshReq(byte flag)
    {
        HonorShopRefreshRequest req = new HonorShopRefreshRequest();
        req.flag = flag;
        req.shopType = CurrentShopType;
        NetModule.SendProtocol(req);
        // Shows the loading indicator that the store panel hides when the next store-data or
        // purchase response arrives.
        MFUIAlertManager.ShowLoadings(true, false, 10, null);
    }

    public void CallUIShowComparePanel(StoreItemNode sender , bool show ,StoreItemNode storeNode)
    { 
        if(OnHandleCallComparePanel != null)
        {
            OnHandleCallComparePanel(sender, show, storeNode);
        }
    }

    public void CallUIShowItemInfoPanel(MFItem data, StoreItemNode storeNode)
    {
        if (OnHandleItemInfoBoxPanel != null)
        {
            OnHandleItemInfoBoxPanel(data, storeNode);
        }
    }

    /// <summary>
    /// Read-once value: returns the stored id and resets it to -1.
    /// </summary>
    public Int16 GetItemSellID()
    {
        Int16 id = mItemSellID;
        mItemSellID = -1;
        return id;
    }

    protected override void Dispose()
    {
        OnMsgGetStoreDataResponse = null;
        OnMsgBuyItemResponse = null;
        OnHandleCallComparePanel = null;
        OnHandleItemInfoBoxPanel = null;
        base.Dispose();
    }
}
