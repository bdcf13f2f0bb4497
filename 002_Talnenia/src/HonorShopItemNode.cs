/*
 * One cell of the honor shop list, wrapping a canvas that is passed in and located by child names.
 * The constructor hides the cell, caches its widgets and hooks the exchange button. SetData shows
 * and fills the cell, or hides it when given null. Filling covers the item icon, the name coloured
 * by item quality, the price and currency icon, and the purchase-limit state. Pressing the button
 * shows a confirm prompt, and confirming sends a one-unit buy request through HonorShopSystem
 * using the parent panel's current label. Clicking the icon selects the cell and asks
 * HonorShopSystem for either a compare panel or an item-info panel.
 */
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using Talnenia.Net;
using CommonUI.Action;

public class HonorShopItemNode
{
    private UECanvas mRoot;
    private UECanvas mCvsItem;
    private UELabel mItemName;
    private UELabel mItemNumTitle;
    private UELabel mItemPrice;
    private UELabel mItemNum;
    private UEImageBox mImgBg;
    private UEImageBox mImgIcon;
	private UEImageBox mImgOutStock;
    private UETextButton mBtnExchange;
    private ItemBase mCurrencySnap = null;
	/// <summary>
	/// This is the fallback currency. SetPrice reads it only when the first data given to a cell
	/// has no price entry, and overwrites it whenever a price entry exists.
	/// </summary>
	private int mCurrencyItemId = (int)ItemBase.CurrencyCode.HONOR;//可以做配置
	private int mCurrencyPrice = 0;
    private MallItemData itemData;
    private EquipItem mCompareItem = null;

    /// <summary>
    /// Must be set through SetParent before a purchase is confirmed, because OnBtnConfirm reads the
    /// current label from it.
    /// </summary>
    private MFUIHonorShopPanel mParent = null;

    public HonorShopItemNode(DisplayNode node)
    {
        mRoot = node as UECanvas;
        mRoot.Visible = false;

        FindCompment();
    }

    private void FindCompment()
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
        { SetVisible(false); }
    }

    private void FillData()
    {
        if (itemData != null)
        {
            // Removes the previous item icon so that refilling a reused cell does not stack icons
            // on top of each other.
            mCvsItem.RemoveAllChildren(true);

            ItemBase item = itemData.itemSnap;
            // The count is written onto the itemSnap object itself before the MFItem is built from
            // it.
            item.setItemNum(itemData.itemNum);
            MFItem icons = new MFItem(itemData.itemSnap);
            icons.OnTouchClick = OnItemTouchClick;
            mCvsItem.AddChild(icons);

            uint color = TextConstant.GetColorByItemLv((byte)itemData.itemSnap.getItemColor());
            mItemName.SetTextColor(color);
            mItemName.Text = itemData.itemSnap.getItemNameLang();

            // SetPrice must run before SetIcon, because SetIcon reads mCurrencySnap, which
            // SetPrice assigns.
            SetPrice(itemData);
            SetIcon(itemData);
            SetRestric(itemData);
        }
    }

    private void SetIcon(MallItemData data)
    {
        Image img =MFUICommon.CreateImage(mCurrencySnap.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
        // The source rectangle covers the whole image.
        Rectangle2D rect = new Rectangle2D(0f, 0f, img.Width, img.Height);
        mImgIcon.SetImage(img, rect);
    }

    /// <summary>
    /// Only the first price entry is used. With no prices the price becomes 0, but the currency id
    /// and item keep their last values; a fresh cell looks up the item from the default id.
    /// </summary>
    private void SetPrice(MallItemData data)
    {
        if (data.priceList.Count > 0)
        {
            mCurrencyPrice = data.priceList[0].priceNum;
			mCurrencyItemId =data.priceList[0].itemCode;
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
		// Reset first so that a reused cell does not keep the sold-out mark from earlier data.
		mImgOutStock.Visible = false;
        if (data.limitType == (byte)MallItemData.LimitType.None)
        {
            mItemNumTitle.Visible = false;
            mItemNum.Visible = false;
            // Enable and Disable are always set as an opposite pair in this method.
            mBtnExchange.Enable = true;
            mBtnExchange.Disable = false;
        }
        else
        {
			
            mItemNumTitle.Visible = true;
            mItemNum.Visible = true;
            mItemNum.Text = data.limitRemainNum.ToString();
            // A remaining count of 0 disables the button and shows the sold-out image. A count of
            // 3 shows "3" and leaves the button active.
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
        // The prompt receives the currency id and price as strings. A price of 50 gives the
        // arguments { id, "50" }.
        string[] strs = new string[] { mCurrencyItemId.ToString(), mCurrencyPrice.ToString() };
        Message message = new Message(60300056, strs);
        HerosPrompt.Prompt(message, OnBtnConfirm);
    }

    private void OnBtnConfirm(DisplayNode sender)
    {
		// Maps the currency id to the amount needed. The buy request is sent from the callback
		// given to checkStuffIsEnough rather than directly, and it always buys count 1 of this
		// cell's item.
		Dictionary<int, int> dic = new Dictionary<int, int>();
		dic.Add(mCurrencyItemId, mCurrencyPrice);
        RoleDataManager.getInstance().checkStuffIsEnough(dic,()=>{
            GameSystem.GetInstance().GetHonorShopSystem().SendBuyMallItemRequest(mParent.GetCurrentLab(), 1, itemData.itemid);
        });
    }

    private void OnItemTouchClick(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        CheckResult(item);
    }

    /// <summary>
    /// Marks this cell selected, then chooses which panel to show. For equipment, it first looks up
    /// what the role wears at the same place. The compare panel is used only when the equipment's
    /// profession matches the role's and something is worn there. Every other case, including any
    /// non-equipment item, opens the info panel.
    /// </summary>
    private void CheckResult(MFItem sender)
    {
        ItemBase item = sender.GetItemInfo();
        SetSelect(true);
        if (item is EquipItem)
        {
            EquipItem equip = (EquipItem)item;
            byte prof = RoleDataManager.getInstance().characterInfo.prof;
            GetEquipElementItemId((byte)equip.getEquipPlace());
            if (equip.getEquipProf() == prof && mCompareItem != null)
            {
                // This node is passed as both the sender and the store node.
                GameSystem.GetInstance().GetHonorShopSystem().CallUIShowComparePanel(this, true, this);
            }
            else
            { GameSystem.GetInstance().GetHonorShopSystem().CallUIShowItemInfoPanel(sender, this); }
        }
        else
        { GameSystem.GetInstance().GetHonorShopSystem().CallUIShowItemInfoPanel(sender, this); }
    }

    /// <summary>
    /// A null result clears mCompareItem, so nothing is compared when that place is empty.
    /// </summary>
    private void GetEquipElementItemId(byte type)
    {
        ItemBase item = RoleDataManager.getInstance().getEquipDataByPlace(type);
        if (item != null)
        {
            mCompareItem = item as EquipItem;//嵌入到可比较物品类中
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
    /// Returns the currency item used for the price, not the item being sold.
    /// </summary>
    public ItemBase GetSnap()
    {
        return mCurrencySnap;
    }

    public void SetParent(MFUIHonorShopPanel parent)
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

        // The root is detached and disposed, and then the item canvas is also detached and
        // disposed on its own.
        if (mRoot != null)
        {
            mRoot.RemoveFromParent();
            mRoot.Dispose();
            mRoot = null;
        }

        if (mCvsItem != null)
        {
            mCvsItem.RemoveFromParent();
            mCvsItem.Dispose();
            mCvsItem = null;
        }

        if (mBtnExchange != null)
        {
            // Clearing the handler stops later clicks from calling back into this disposed node.
            mBtnExchange.OnTouchClick = null;
            mBtnExchange = null;
        }
    }
}
