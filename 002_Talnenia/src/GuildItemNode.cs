/*
 * Renders one guild shop product inside a cloned UI canvas and handles its two interactions.
 * SetData first resets every control through CleanVisable, then fills in the name and item icon,
 * the currency price and the purchase limit from the GuildItemData. It keeps that object for later
 * refreshes and for the buy request. Tapping the exchange button shows a confirm prompt whose
 * confirm sends a buy request for one unit. Tapping the item marks the node selected and asks the
 * guild system for either an equipment compare panel or the plain item info panel.
 */
using UnityEngine;


using Talnenia.Net;

using CommonUI;


using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Gemo;

public class GuildItemNode :DisplayNode
{
    UECanvas mRoot;
    //物品
    UECanvas mCvsItem;
    //左上
    UELabel mItemName;
    //右上
    UELabel mItemPrice;
    //下左上
    UELabel mItemNumTitle;
    //下左下
    UELabel mItemNum;
    //背景
    UEImageBox mImgBg;
    //货币图标
    UEImageBox mImgIcon;
    UEImageBox mImgOutStock;
    UETextButton mBtnExchange;
    /// <summary>
    /// The equipment the player wears in the same place as the tapped equipment. It is null when
    /// that place is empty or when the worn item is not an EquipItem.
    /// </summary>
    EquipItem mCompareItem;
    
    /// <summary>
    /// Currency item looked up by currencyId in SetPrice; GetSnap returns it.
    /// </summary>
    ItemBase mCurrencySnap;

    GuildItemData mGuildItemData; 

    public GuildItemNode(DisplayNode node):base(string.Empty)
    {
        // The node must be a UECanvas that contains the named children FindCompment looks up;
        // otherwise the cast yields null and the next line throws.
        mRoot = node as UECanvas;
        mRoot.Visible = true;
        AddChild(mRoot);
        FindCompment();
        Bounds = mRoot.Bounds;
    }

    void FindCompment()
    {
        mCvsItem = mRoot.GetUI("cvs_wupin") as UECanvas;
        mItemName = mRoot.GetUI("itemname") as UELabel;
        mItemPrice = mRoot.GetUI("Txt_MGX") as UELabel;
        mItemNumTitle = mRoot.GetUI("Txt_shengyu") as UELabel;
        mItemNum = mRoot.GetUI("itemnum") as UELabel;
        mImgBg = mRoot.GetUI("Img_xuanzhong") as UEImageBox;
        mImgIcon = mRoot.GetUI("Img_MGX1") as UEImageBox;
        mImgOutStock = mRoot.GetUI("Img_shouqing") as UEImageBox;
        mBtnExchange = mRoot.GetUI("Btn_duihuan") as UETextButton;
        mBtnExchange.OnTouchClick = OnExchange_Click;
    }

    public void CleanVisable()
    {
        // Nodes are reused for other products as rows scroll. Every control a previous product may
        // have changed, including the sold-out image and a disabled button, is put back to its
        // default here. The old MFItem is removed because FillData adds a new one each time.
        mCvsItem.RemoveAllChildren(true);
        mItemName.Text = string.Empty;
        mItemPrice.Text = "0";
        mItemNumTitle.SetTextColor(0x23FF00FF);
        mItemNum.SetTextColor(0x23FF00FF);
        mItemNum.Text = "0";
        mImgIcon.RemoveAllChildren(true);
        mImgOutStock.Visible = false;
        mImgBg.Visible = false;
        mItemNumTitle.Visible = true;
        mItemNum.Visible = true;
        mBtnExchange.Disable = false;
        mBtnExchange.Enable = true;
    }

    public void SetData(GuildItemData itemData)
    {
        CleanVisable();
        if (itemData != null)
        {
            mGuildItemData = itemData;
            FillData(itemData);
            SetPrice(itemData);
            SetRestric(itemData);
        }
    }

    public void UpdateItem(int productId)
    {
        // Re-renders only when this node still shows the given product. After a purchase the shop
        // updates the stored GuildItemData in place, so SetData on the same object picks up the
        // new remaining count.
        if (mGuildItemData != null && mGuildItemData.productId == productId)
        {
            SetData(mGuildItemData);
        }
    }

    void OnExchange_Click(DisplayNode sender)
    {
        Message msg = new Message();
        msg.id = 60300199;
        msg.strParam=new string[]{ mGuildItemData.currencyPrice.ToString(), mGuildItemData.itemSnap.getItemNameLang() };
        HerosPrompt.Prompt(msg, OnBtnConfirm);
    }

    void OnBtnConfirm(DisplayNode sender)
    {
        GameSystem.GetInstance().GetGuildSystem().ReqGuildShopBuy(mGuildItemData.productId, 1);
    }


    void OnItemTouchClick(DisplayNode sender)
    {
        MFItem mfItem = sender as MFItem;
        CheckResult(mfItem);
    }

    void FillData(GuildItemData itemData)
    {
        mItemName.SetTextColor(TextConstant.GetColorByItemLv((byte)itemData.itemSnap .getItemColor()));
        mItemName.Text = itemData.itemSnap.getItemNameLang();
        ItemBase item;
        item = itemData.itemSnap;
        // The count is set on the snap object itself before the MFItem is built from it.
        item.setItemNum(itemData.itemNum);
 
        MFItem mfItem = new MFItem(itemData.itemSnap);
        mfItem.OnTouchClick = OnItemTouchClick;
        mCvsItem.AddChild(mfItem);
    }

    /// <summary>
    /// 设置花费的货币
    /// </summary>
    /// <param name="data"></param>
    void SetPrice(GuildItemData data)
    {
        mCurrencySnap = ItemManager.getInstance.getItem(data.currencyId);
        Image img = MFUICommon.CreateImage(mCurrencySnap.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
        Rectangle2D rect = new Rectangle2D(0, 0, img.Width, img.Height);
        mImgIcon.SetImage(img, rect);
        mItemPrice.Text = data.currencyPrice.ToString();
    }

    /// <summary>
    /// 设置购买限制
    /// </summary>
    /// <param name="data"></param>
    void SetRestric(GuildItemData data)
    {
        // The remaining count is shown only when limitType equals the data's limit field. When
        // that count is zero, the count labels are recolored, the sold-out image appears and the
        // exchange button is disabled. Any other limitType hides both count labels.
        if (data.limitType == data.limit)
        {
            if (data.limitRemainNum == 0)
            {
                mItemNumTitle.SetTextColor(0x6E6E6EFF);
                mItemNum.SetTextColor(0x6E6E6EFF);
                mImgOutStock.Visible = true;
                mBtnExchange.Disable = true;
                mBtnExchange.Enable = false;
            }
            mItemNum.Text = data.limitRemainNum.ToString();
        }
        else
        {
            mItemNum.Visible = false;
            mItemNumTitle.Visible = false;
        }
    }

    public void SetSelect(bool flag)
    {
        mImgBg.Visible = flag;
    }

    void CheckResult(MFItem sender)
    {
        ItemBase itemBase = sender.GetItemInfo();
        // The shop form clears this highlight in OnHandleClose, or when a different node becomes
        // the current one.
        SetSelect(true);

        if (itemBase is EquipItem)
        {
            EquipItem equipItem = itemBase as EquipItem;
            byte prof = RoleDataManager.getInstance().characterInfo.prof;
            // Stores the equipment worn in the same place. It is cleared when nothing
            // is worn there.
            GetEquipElementItemId((byte)equipItem.getEquipPlace());
            // The compare panel is used only when the equipment matches the player's prof and
            // something is worn in that place; otherwise the ordinary info panel is shown.
            if ((equipItem.getEquipProf() == prof) && (mCompareItem != null))
            {
                GameSystem.GetInstance().GetGuildSystem().CallUIShowComparePanel(this, true, this);
            }
            else
            {
                GameSystem.GetInstance().GetGuildSystem().CallUIShowItemInfoPanel(sender, this);
            }
        }
        else
        {
            GameSystem.GetInstance().GetGuildSystem().CallUIShowItemInfoPanel(sender, this);
        }
    }

    public ItemBase GetCompareItem()
    {
        return mCompareItem;
    }

    public ItemBase GetSnap()
    {
        return mCurrencySnap;
    }
    void GetEquipElementItemId(byte type)
    {
        ItemBase equipItem = RoleDataManager.getInstance().getEquipDataByPlace(type);
        if (equipItem != null)
        {
            mCompareItem = equipItem as EquipItem;
        }
        else
        {
            mCompareItem = null;
        }
    }



    public override void Dispose()
    {
        RemoveAllChildren(true);
        if (mImgIcon != null)
        {
            mImgIcon.RemoveAllChildren(true);
        }
        if (mCvsItem != null)
        {
            mCvsItem.RemoveAllChildren(true);
        }
        if (mBtnExchange != null)
        {
            mBtnExchange.OnTouchClick = null;
            mBtnExchange = null;
        }
        mRoot = null;
        mItemName = null;
        mItemPrice = null;
        mItemNumTitle = null;
        mItemNum = null;
        mImgBg = null;
        mImgOutStock = null;
        mCompareItem = null;
        mCurrencySnap = null;
        mGuildItemData = null;
        base.Dispose();
    }

}
