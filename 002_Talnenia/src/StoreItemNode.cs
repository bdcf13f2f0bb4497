/*
 * Drives one store cell cloned from the panel's template. SetData either hides the cell or redraws
 * the item icon, the name in its level colour, the price, the currency icon and the purchase
 * limit. The exchange button asks for confirmation, checks that the player has enough of the price
 * currency, and sends a one-item purchase with the parent panel's tab id, so SetParent must be
 * called before any purchase. Touching the item icon highlights the cell and asks StoreSystem to
 * show either a compare panel or an item info panel.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Editor.UI;
using Talnenia.Net;

public class StoreItemNode
{
    /// <summary>
    /// Currency item id used when a price list is empty and no earlier price has set it. Each
    /// non-empty price list overwrites it.
    /// </summary>
    int mCurrencyItemId = 20100008;
    private UECanvas mRoot;
    /// <summary>
    /// 物品图标
    /// </summary>
    private UECanvas mCvsItem;
    /// <summary>
    /// 物品名称
    /// </summary>
    private UELabel mItemName;
    /// <summary>
    /// 剩余标题
    /// </summary>
    private UELabel mItemNumTitle;
    /// <summary>
    /// 物品价格
    /// </summary>
    private UELabel mItemPrice;
    /// <summary>
    /// 物品剩余数
    /// </summary>
    private UELabel mItemNum;
    /// <summary>
    /// 背景
    /// </summary>
    private UEImageBox mImgBg;
    /// <summary>
    /// 货币图标
    /// </summary>
    private UEImageBox mImgIcon;
    /// <summary>
    /// 售罄
    /// </summary>
    private UEImageBox mImgOutStock;
    /// <summary>
    /// 兑换按钮
    /// </summary>
    private UETextButton mBtnExchange;

    /// <summary>
    /// Currency item and amount from the first price entry, read by the exchange button, the
    /// confirm step and GetSnap.
    /// </summary>
    ItemBase mCurrencySnap;
    int mCurrencyPrice;

    MallItemData itemData;

    EquipItem mCompareItem;
    MFUIStorePanel mParent;

    /// <summary>
    /// The cell starts hidden and becomes visible only when SetData receives a non-null item.
    /// </summary>
    public StoreItemNode(DisplayNode node, int pIndex=-1, int index=-1)
    {
        mRoot = node as UECanvas;
        mRoot.Visible = false;
        FindCompment(pIndex, index);
    }

    private void FindCompment(int pIndex=-1, int index=-1)
    {
        mCvsItem = mRoot.GetUI("cvs_wupin") as UECanvas;
        mItemName = mRoot.GetUI("Txt_name") as UELabel;
        mItemPrice = mRoot.GetUI("Txt_num") as UELabel;
        mItemNumTitle = mRoot.GetUI("Txt_shengyu") as UELabel;
        mItemNum = mRoot.GetUI("Txt_geshu") as UELabel;
        mBtnExchange = mRoot.GetUI("Btn_goumai") as UETextButton;
        mBtnExchange.OnTouchClick = OnExchange_Click;
        mImgBg = mRoot.GetUI("Img_xuanzhong") as UEImageBox;
        mImgIcon = mRoot.GetUI("Img_icon") as UEImageBox;
        mImgOutStock = mRoot.GetUI("Img_shouqing") as UEImageBox;
        // Gives each clone's button a distinct edit name; for example, row 1 column 0 becomes
        // "Btn_goumai10".
        if(pIndex!=-1 || index!=-1)
        {mBtnExchange.EditName = "Btn_goumai" + pIndex + index; }   
    }

    public void SetData(MallItemData itemData)
    {
        this.itemData = itemData;
        if (itemData != null)
        {
            SetVisible(true);
            FillData();
        }
        else
        {
            SetVisible(false);
        }
    }

    private void FillData()
    {
        if (itemData != null)
        {
            // Removes the previous item's icon before adding the new one, so a reused cell shows a
            // single item.
            mCvsItem.RemoveAllChildren(true);
            ItemBase data = itemData.itemSnap;
            // The snapshot's count is set from itemNum before MFItem wraps it.
            data.setItemNum(itemData.itemNum);
            MFItem item = new MFItem(itemData.itemSnap);
            item.OnTouchClick = OnItemTouchClick;
            mCvsItem.AddChild(item);
            // The name colour is chosen from the item's colour grade through
            // TextConstant.GetColorByItemLv.
            uint color = TextConstant.GetColorByItemLv((byte)itemData.itemSnap.getItemColor());
            mItemName.SetTextColor(color);
            mItemName.Text = itemData.itemSnap.getItemNameLang();

            SetPrice(itemData);
            SetIcon(itemData);
            SetRestric(itemData);
        }
    }

    private void SetIcon(MallItemData data)
    {
        // Uses mCurrencySnap from SetPrice, so it must run after it.
        Image img = MFUICommon.CreateImage(mCurrencySnap.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
        Rectangle2D rect = new Rectangle2D(0, 0, img.Width, img.Height);
        mImgIcon.SetImage(img, rect);
    }

    /// <summary>
    /// Only the first price entry is used; an empty list shows a price of 0 and keeps the previous
    /// currency id; a fresh cell looks up the item from the default id.
    /// </summary>
    private void SetPrice(MallItemData data)
    {
        if (data.priceList.Count > 0)
        {
            mCurrencyPrice = data.priceList[0].priceNum;
            mCurrencyItemId = data.priceList[0].itemCode;
            mItemPrice.Text = mCurrencyPrice.ToString();
            mCurrencySnap = ItemManager.getInstance.getItem(mCurrencyItemId);
        }
        else
        {
            mCurrencyPrice = 0;
            mItemPrice.Text = "0";
            if (mCurrencySnap == null)
            {
                mCurrencySnap = ItemManager.getInstance.getItem(mCurrencyItemId);
            }
        }
    }

    private void SetRestric(MallItemData data)
    {
        mImgOutStock.Visible = false;
        // A limit type of 0 means no purchase limit, so the remaining count is hidden and the
        // button is enabled.
        if (data.limitType == 0) 
        {
            mItemNumTitle.Visible = false;
            mItemNum.Visible = false;
            mBtnExchange.Enable = true;
            mBtnExchange.Disable = false;
        }
        else
        {
            mItemNumTitle.Visible = true;
            mItemNum.Visible = true;
            mItemNum.Text = data.limitRemainNum.ToString();
            // Example: limitType 1 with limitRemainNum 0 shows a count of 0, disables the button
            // and shows the sold-out image. With limitRemainNum 3, the button stays usable.
            if (data.limitRemainNum == 0)
            {
                mBtnExchange.Enable = false;
                mBtnExchange.Disable = true;
                mImgOutStock.Visible = true;
            }
            else
            {
                mBtnExchange.Enable = true;
                mBtnExchange.Disable = false;
            }
        }
    }

    private void OnExchange_Click(DisplayNode sender)
    {
        // The confirmation message takes the currency item id and the price as its two parameters,
        // and OnBtnConfirm runs on confirmation.
        string[] paramString = new string[2];
        paramString[0] = mCurrencyItemId.ToString();
        paramString[1] = mCurrencyPrice.ToString();
        Message msg = new Message(60300056, paramString);
        HerosPrompt.Prompt(msg, OnBtnConfirm, null, false);
    }

    private void OnBtnConfirm(DisplayNode sender)
    {
        Dictionary<int, int> stuffInfos = new Dictionary<int, int>();
        stuffInfos.Add(mCurrencyItemId, mCurrencyPrice);
        RoleDataManager.getInstance().checkStuffIsEnough(stuffInfos,
          () =>
          {
              // Buys one unit of itemData.itemid. itemData is read when the callback runs, not
              // when the button was pressed.
              GameSystem.GetInstance().GetShopSystem().SendBuyMallItemRequest(mParent.GetCurrentLab(), 1, itemData.itemid);
          });
    }

    private void OnItemTouchClick(DisplayNode sender)
    {
        MFItem data = sender as MFItem;
        CheckResult(data);

    }

    private void CheckResult(MFItem sender)
    {
        ItemBase data = sender.GetItemInfo();
        // The cell is highlighted before either panel is requested; the store panel deselects it
        // on close or when another cell is chosen.
        SetSelect(true);
        if (data is EquipItem)
        {
            EquipItem equipItem = data as EquipItem;
            byte prof = RoleDataManager.getInstance().characterInfo.prof;
            // Sets mCompareItem to what is worn in that place, or null when nothing is.
            GetEquipElementItemId((byte)equipItem.getEquipPlace());
            // The compare panel is used only for equipment of the player's own profession with
            // something already worn in that place; everything else gets the info panel.
            if (equipItem.getEquipProf() == prof && mCompareItem != null)
            {
                // This cell is passed both as the sender and as the node to select.
                GameSystem.GetInstance().GetShopSystem().CallUIShowComparePanel(this, true, this);
            }
            else
            {
                GameSystem.GetInstance().GetShopSystem().CallUIShowItemInfoPanel(sender, this);
            }
        }
        else
        {
            GameSystem.GetInstance().GetShopSystem().CallUIShowItemInfoPanel(sender, this);
        }
    }

    private void GetEquipElementItemId(byte type)
    {
        ItemBase item = RoleDataManager.getInstance().getEquipDataByPlace(type);
        if (item != null)
        {
            mCompareItem = item as EquipItem;
        }
        else
        {
            mCompareItem = null;
        }
    }

    private void SetVisible(bool flag)
    {
        mRoot.Visible = flag;
    }

    /// <summary>
    /// Holds the result of the last equipment check made by CheckResult.
    /// </summary>
    public ItemBase GetCompareItem()
    {
        return mCompareItem;
    }

    public void SetSelect(bool flag)
    {
        mImgBg.Visible = flag;
    }

    public MallItemData GetItem()
    {
        return itemData;
    }

    /// <summary>
    /// Returns the currency item set by SetPrice, not the item on sale.
    /// </summary>
    public ItemBase GetSnap()
    {
        return mCurrencySnap;
    }

    public void SetParent(MFUIStorePanel parent)
    {
        mParent = parent;
    }

    public void SetLocation(float x, float y)
    {
        mRoot.X = x;
        mRoot.Y = y;
    }

    public void Dispose()
    {
        mItemName = null;
        mItemNumTitle = null;
        mItemPrice = null;
        mItemNum = null;
        mImgBg = null;
        mImgIcon = null;
        mCurrencySnap = null;
        itemData = null;
        mCompareItem = null;
        mParent = null;
        // The root is a clone placed in the panel's container, so it is detached before it is
        // disposed.
        if (mRoot != null)
        {
            mRoot.RemoveFromParent(false);
            mRoot.Dispose();
            mRoot = null;
        }

        if (mCvsItem != null)
        {
            mCvsItem.RemoveFromParent(false);
            mCvsItem.Dispose();
            mCvsItem = null;
        }

        if (mBtnExchange != null)
        {
            mBtnExchange.OnTouchClick = null;
            mBtnExchange = null;
        }
    }
}
