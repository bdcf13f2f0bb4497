/*
 * Hosts the auction house window: it owns the main panel, the auction and bidding tips and the
 * equipment comparison panel, and routes server messages to them. The constructor registers an
 * auction-house message handler and a character-info listener, and Dispose removes both after
 * tearing down the children. Incoming protocols are dispatched by message id to refresh the
 * browse, bidding or auction lists, or to apply a bid result. Rows call CompareEquip and then
 * OpenCompareEquip, which share the stored candidate and equipped items, and they call
 * openAuctionTip or openBuddingTip to show a tip that is reused.
 */
using System;
using CommonUI.Node;
using UnityEngine;
using CommonUI.Action;
using CommonUI.UI;
using Talnenia.Net;
using Assets.Scripts.Game.AuctionHouse;


/*
 * @Description:交易所系统.
 */

public class MFUIAuctionHousePanel : MFUIFormBase
{
    private Assets.Scripts.Game.AuctionHouse.UIAuctionHouseMainPanel mUIAuctionHouseMainPanel;
    private Assets.Scripts.Game.AuctionHouse.UIAuctionHouseAuctionTip mUIAuctionHouseAuctionTip;
    private Assets.Scripts.Game.AuctionHouse.UIAuctionHouseBiddingTip mUIAuctionHouseBiddingTip;
    /// <summary>
    /// Public so the rows can set its buttons' callbacks right after OpenCompareEquip.
    /// </summary>
    public MFUIEquipComparePanel comparePanel;
    /// <summary>
    /// equipItem is the candidate from the list and equipedItem is what the player wears in its
    /// slot; CompareEquip sets both and OpenCompareEquip reads them.
    /// </summary>
    private EquipItem equipItem;
    private EquipItem equipedItem;

    public MFUIAuctionHousePanel()
    {
        // Listeners are registered when the panel is constructed, so messages are handled before
        // the panel is first opened.
        addEventListener();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_AuctionHousePanel;
    }

    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        // The main panel is created once and reused; on each open it is added again and told of
        // the open before tab 1 is opened and the base handling runs.
        if (mUIAuctionHouseMainPanel == null)
        {
            mUIAuctionHouseMainPanel = new UIAuctionHouseMainPanel(this);
        }
        AddChild(mUIAuctionHouseMainPanel);
        mUIAuctionHouseMainPanel.OnPanelOpen(tabSwitch);
        OpenTab(1);
        base.OnPanelOpen(tabSwitch);
    }

    protected override void OnTabOpen(uint tabId, uint lastTabId)
    {
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.OnTabOpen(tabId, lastTabId);
        }
    }

    private void addEventListener()
    {
        // The message handler is assigned rather than added, so it replaces any handler set
        // earlier; the character event uses += and needs the matching -= in removeEventListener.
        GameSystem.GetInstance().GetAuctionHouseSystem().OnRecvMsgHandler = OnReceiveMsgProcess;
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg += RecCharacterInfo;
    }


    private void removeEventListener()
    {
        GameSystem.GetInstance().GetAuctionHouseSystem().OnRecvMsgHandler = null;
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg -= RecCharacterInfo;
    }

    private void RecCharacterInfo()
    {
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.RefreshTitleData();
        }
    }

    public void OnReceiveMsgProcess(Protocol protocol)
    {
        // Ids not listed are ignored; 14087 and 14099 share one refresh.
        switch (protocol.MessageId())
        {
            case 14083:
                refreshAuctionHouseViewList();
                break;
            case 14085:
                refreshBiddingList();
                break;
            case 14097:
                // The cast expects message 14097 to arrive as an AuctionHouseBiddingResponse.
                handleBiddingLogic((AuctionHouseBiddingResponse)protocol);
                break;
            case 14089:
                refreshAuctionHouseAuctionList();
                break;
            case 14087:
            case 14099:
                refreshAuctionHouseShowAuction();
                break;
        }
    }

    /// <summary>
    /// 刷新交易所列表.
    /// </summary>
    private void refreshAuctionHouseViewList()
    {
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.RefreshAuctionHouseView();
        }
    }
    /// <summary>
    /// 刷新竞拍列表.
    /// </summary>
    private void refreshBiddingList()
    {
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.refreshBiddingList();
        }
    }

    private void handleBiddingLogic(AuctionHouseBiddingResponse response)
    {
        // On success the affected row is redrawn and the open bidding tip gets the new offer. Any
        // other flag closes the tip, and flags 2 and 3 also request the current page again.
        if (response.flag == 1) //出价成功.
        {
            updateAuctionViewItem(response.id);
            updateAuctionPrice(response.offer);
        }
        else
        {
            if (response.flag == 2) //过期.
            {
                reqAuctionHouseCurrentPage();
            }
            else if (response.flag == 3) //已被别人拍走.
            {
                reqAuctionHouseCurrentPage();
            }
            closeBuddingTip();
        }
    }


    /// <summary>
    /// 更新列表.
    /// </summary>
    private void reqAuctionHouseCurrentPage()
    {
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.reqAuctionHouseCurrentPage();
        }
    }

    private void updateAuctionViewItem(long auctionId)
    {
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.updateAuctionViewItem(auctionId);
        }
    }

    /// <summary>
    /// 刷新拍卖列表.
    /// </summary>
    private void refreshAuctionHouseAuctionList()
    {
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.refreshAuctionHouseAuctionList();
        }
    }

    /// <summary>
    /// 收到拍卖列表事件.
    /// </summary>
    private void refreshAuctionHouseShowAuction()
    {
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.refreshAuctionHouseShowAuction();
        }
    }

    public void openAuctionTip(PackData item)
    {
        // The tip is built once and reused; SetContent runs before AddChild so it shows the new
        // item.
        if (mUIAuctionHouseAuctionTip == null)
        {
            mUIAuctionHouseAuctionTip = new UIAuctionHouseAuctionTip();
        }
        mUIAuctionHouseAuctionTip.SetContent(item);
        AddChild(mUIAuctionHouseAuctionTip);
    }

    public void openBuddingTip(long id, ItemBase item, int offer, int price, long flag)
    {
        // The tip is built once and reused; its content is set before it is added.
        if (mUIAuctionHouseBiddingTip == null)
        {
            mUIAuctionHouseBiddingTip = new UIAuctionHouseBiddingTip();
        }
        mUIAuctionHouseBiddingTip.SetContent(id, item, offer, price,flag);
        AddChild(mUIAuctionHouseBiddingTip);
    }

    public void updateAuctionPrice(int price)
    {
        // Does nothing if the bidding tip was never opened.
        if (mUIAuctionHouseBiddingTip != null)
        {
            mUIAuctionHouseBiddingTip.UpdateBudding(price);
        }
    }

    public void closeBuddingTip()
    {
        // Hides the tip without disposing it, so openBuddingTip can reuse it.
        if (mUIAuctionHouseBiddingTip != null)
        {
            mUIAuctionHouseBiddingTip.Hide();
        }
    }


    public void updateCurrentBudding(int price)
    {
        // Same effect as updateAuctionPrice: does nothing if the bidding tip was never opened.
        if (mUIAuctionHouseBiddingTip != null)
        {
            mUIAuctionHouseBiddingTip.UpdateBudding(price);
        }
    }

    public void OpenCompareEquip()
    {
        // Shows the items stored by the last CompareEquip call, so that call must come first; the
        // panel is created once and reused.
        if (comparePanel == null)
        {
            comparePanel = new MFUIEquipComparePanel();
        }
        comparePanel.SetCompareData(equipedItem, true, equipItem, false);
        AddChild(comparePanel);
    }


    /// <summary>
    /// 可以和身体上的装备进行比较
    /// </summary>
    public Boolean CompareEquip(EquipItem equip)
    {
        // Stores the candidate and looks up the item equipped in its slot, both read later by
        // OpenCompareEquip. Returns true only if the candidate's profession equals the player's
        // and that slot holds an EquipItem.
        equipItem = equip;
        byte prof = RoleDataManager.getInstance().characterInfo.prof;
        GetEquipItem(equip.getEquipPlace());
        if (equip.getEquipProf() == prof && equipedItem != null)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 拿到当前位置的装备
    /// </summary>
    private void GetEquipItem(int place)
    {
        // An empty slot, or a slot holding an item that is not an EquipItem, leaves equipedItem
        // null.
        ItemBase item = RoleDataManager.getInstance().getEquipDataByPlace(place);
        if (item != null)
        {
            equipedItem = item as EquipItem;
        }
        else
        {
            equipedItem = null;
        }
    }


    public override void Dispose()
    {
        // Each child is detached, disposed and cleared; the listeners are removed last, just
        // before the base disposal.
        if (mUIAuctionHouseMainPanel != null)
        {
            mUIAuctionHouseMainPanel.RemoveFromParent(false);
            mUIAuctionHouseMainPanel.Dispose();
            mUIAuctionHouseMainPanel = null;
        }
        if (mUIAuctionHouseAuctionTip != null)
        {
            mUIAuctionHouseAuctionTip.RemoveFromParent(false);
            mUIAuctionHouseAuctionTip.Dispose();
            mUIAuctionHouseAuctionTip = null;
        }
        if (mUIAuctionHouseBiddingTip != null)
        {
            mUIAuctionHouseBiddingTip.RemoveFromParent(false);
            mUIAuctionHouseBiddingTip.Dispose();
            mUIAuctionHouseBiddingTip = null;
        }
        if (comparePanel != null)
        {
            comparePanel.RemoveFromParent(false);
            comparePanel.Dispose();
            comparePanel = null;
        }
        equipItem = null;
        equipedItem = null;
        removeEventListener();
        base.Dispose();
    }
}
