/*
 * Holds the criteria for an auction search and a clickable row view for one auction entry.
 * AuctionViewItemSingletion wraps a UI node passed in by its parent panel and fills its labels
 * from an AuctionHouseAuctionEntity in setData. Clicking the row or its item icon clears the
 * selection on every row through the parent, highlights this row and opens an item info or
 * equipment comparison box whose cancel action sends a cancel request for the stored auction id.
 * Prices are shown either per unit or as totals, following the parent's unit-price toggle;
 * CleanState(true) redraws them when that toggle changes. setData must run before a click or a
 * price refresh, because both read the entity and item it stores.
 */
using System;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;

namespace Assets.Scripts.Game.AuctionHouse.Entity
{
    /// <summary>
    /// Search criteria that AuctionHouseSystem.requestAuctionHouseView copies field by field into
    /// an AuctionHouseViewRequest.
    /// </summary>
    public class AuctionHouseSearchHelper
    {
        public short currentPage; // 当前页
        public byte cType;        // 搜索类型
        /// <summary>
        /// Sent to the server as the request's itemIds field, not under a name field.
        /// </summary>
        public string name;       // 名称
        public byte qLevel;       // 品质

        public AuctionHouseSearchHelper()
        {

        }

        public void Dispose()
        {

        }
    }
    public class AuctionViewItemSingletion : UECanvas {

        private UECanvas mRoot;
        private UELabel lbName;
        private UELabel lbDate;
        private UELabel lbOffer;
        private UELabel lbPrice;
        private UECanvas Cvs_Item;
        private UEImageBox img_select;
        private UELabel lbNoAuction;
        private UELabel lbHaveAuction;
        private UELabel lbCurrentPrice;

        private MFItem item;

        private AuctionHouseAuctionEntity entity;
        private UIAuctionHouseAuctionPanel parent;

        private long id;

        /// <summary>
        /// The supplied node must be a UECanvas, because FindCompment dereferences the cast result.
        /// It is reparented under this canvas at the origin and made visible.
        /// </summary>
        public AuctionViewItemSingletion(CommonUI.Node.DisplayNode root,UIAuctionHouseAuctionPanel p,int index) {
            mRoot = root as UECanvas;
            this.parent = p;
            mRoot.Visible = true;
            mRoot.X = mRoot.Y = 0;
            this.AddChild(mRoot);
            FindCompment();
        }

        private void FindCompment()
        {
            mRoot.Enable = true;
            // The whole row takes clicks, and the item icon routes to the same handler through
            // OnClickItem.
            mRoot.OnTouchClick = OnBtn_Click;
            lbName = mRoot.GetUI("Txt_mingcheng") as UELabel;
            lbDate = mRoot.GetUI("Txt_shijian") as UELabel;
            lbOffer = mRoot.GetUI("Txt_shuzhi1") as UELabel;
            lbPrice = mRoot.GetUI("Txt_shuzhi2") as UELabel;
            
            Cvs_Item = mRoot.GetUI("Cvs_daojuicon") as UECanvas;
            img_select = mRoot.GetUI("Img_xuanzhong") as UEImageBox;
            lbNoAuction = mRoot.GetUI("Txt_zhuangtai1") as UELabel;
            lbHaveAuction = mRoot.GetUI("Txt_zhuangtai2") as UELabel;
            lbCurrentPrice = mRoot.GetUI("Txt_dangqianjia") as UELabel;
        }

        public void setData(AuctionHouseAuctionEntity entity)
        {
            // Rows are filled again with new data, so the selection highlight is hidden first, and
            // the old icon is removed below before a new MFItem is added, which keeps icons from
            // stacking.
            CleanState();
            this.entity =entity;
            id = entity.id;
            Cvs_Item.RemoveAllChildren(true);//清除道具子节点
            item = new MFItem(entity.itemSnap); 
            Cvs_Item.AddChild(item);
            item.OnTouchClick = OnClickItem;
            lbName.Text = entity.itemSnap.getItemNameLang();
            // The remaining-time text is looked up in the game dictionary by the entity's
            // remainTimeId.
            lbDate.Text = ItemManager.getInstance.gameDictMap.getValue("AHTime", "gameDictMap1").getValue(entity.remainTimeId, "gameDictMap2");


            // Runs after this.entity is set, because SetUnitPrice reads it.
            SetUnitPrice();

            // An empty bidder name means nobody has bid yet, so the "no auction" state and the
            // base-price caption are shown. A null name is not equal to String.Empty and takes the
            // else branch.
            if (entity.bidderName == String.Empty)
            {
                lbNoAuction.Visible =true;
                lbHaveAuction.Visible = false;
                lbCurrentPrice.Text = TextConstant.GetValue(TextConstantName.AH_VIEW_CELLPRICE);
            }
            else {

                lbNoAuction.Visible = false;
                lbHaveAuction.Visible = true;
                lbCurrentPrice.Text = TextConstant.GetValue(TextConstantName.AH_VIEW_CURRENTPRICE);
            }
        }

        /// <summary>
        /// A click on the icon acts as a row click. Passing null is fine because OnBtn_Click never
        /// reads its sender.
        /// </summary>
        private void OnClickItem(CommonUI.Node.DisplayNode sender) {
            OnBtn_Click(null);
        }

        //取消拍卖
        private void OnCancelAuctionBtnClick(CommonUI.Node.DisplayNode sender)
        {
            GameSystem.GetInstance().GetAuctionHouseSystem().requestAuctionHouseCancelAuction(id);
        }

       
        private void OnBtn_Click(CommonUI.Node.DisplayNode sender)
        {
            // The parent clears the highlight on all rows first, so only this row stays selected.
            parent.CleanViewState(false);
            img_select.Visible = true;
            
            if (item != null)
            {
                ItemBase mItem = item.GetItemInfo();
                EquipItem eitem = mItem as EquipItem;

                // Equipment that the root panel agrees to compare opens the comparison view.
                // Anything else opens the general info box. Both boxes wire their cancel button to
                // OnCancelAuctionBtnClick. Before setData has run, item is null and only the
                // highlight changes.
                if (eitem != null && parent.rootPanel.CompareEquip(eitem))
                {
                    parent.rootPanel.OpenCompareEquip();
                    parent.rootPanel.comparePanel.SetType(MFItemInfoBase.PanelType.eCancelAuction, OnCancelAuctionBtnClick);
                }
                else {

                    MFItemInfoBase info = MFItemOP.ShowItemInfoBox(mItem, parent);
                    info.SetType(MFItemInfoBase.PanelType.eCancelAuction, OnCancelAuctionBtnClick);
                }
            }
        }

        /// <summary>
        /// When upgradePrice is true, only the price text is redrawn and the selection is kept.
        /// When it is false, only the selection highlight is hidden.
        /// </summary>
        public void CleanState(bool upgradePrice=false)
        {
            if (upgradePrice) 
            {
                SetUnitPrice();
            }
            else
            {
                img_select.Visible = false;
            }
        }

        private void SetUnitPrice() {
            if (parent.GetUnitPriceSelect())
            {
                // In per-unit mode both values are divided by the item count as floats and shown
                // to one decimal: an offer of 250 for 4 items shows "62.5", and a price of 100 for
                // 3 items shows "33.3".
                float num = entity.itemSnap.getItemNum();
                lbOffer.Text = (entity.offer/num).ToString("0.0");
                lbPrice.Text = (entity.price/num).ToString("0.0");
            }
            else {
                lbOffer.Text = entity.offer.ToString();
                lbPrice.Text = entity.price.ToString();
            }
        }

        public override void Dispose()
        {
            parent = null;

            lbName = null;
            lbDate = null;
            lbOffer = null;
            lbPrice = null;
            img_select = null;
            lbNoAuction = null;
            lbHaveAuction = null;
            lbCurrentPrice = null;
            mRoot.OnTouchClick = null;
            mRoot = null;
            // The icon children are removed from the canvas before the item is unhooked and
            // disposed.
            if (Cvs_Item != null)
            {
                Cvs_Item.RemoveAllChildren(true);
            }
            if (item != null)
            {
                item.OnTouchClick = null;
                item.Dispose();
                item = null;
            }
            base.Dispose();
        }
    }
}
