/*
 * Shows one row of the auction browse list with icon, name, remaining time, offer and price, plus
 * a caption chosen by who holds the top bid. The browse panel builds the row around a layout node
 * and calls setData for each entry; updateItem redraws the row for one auction id and keeps its
 * selection, and CleanState hides the highlight or rebuilds the prices. Selecting the row opens an
 * equipment comparison or an item info box wired to the buy and bid handlers. Those handlers
 * refuse the player's own auctions, and the bid handler also refuses an auction whose top bidder
 * is the player.
 */
using System;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor.UI;
using UnityEngine;
using CommonUI.Gemo;
using CommonUI.Action;


namespace Assets.Scripts.Game.AuctionHouse.Entity
{
        public class ViewItemSingletion:UECanvas
        {
            /// <summary>
            /// Layout node wrapped by this row; its click handler is attached in FindCompment and
            /// detached in Dispose.
            /// </summary>
            private UECanvas mRoot;
            private UELabel lbName;
            private UELabel lbDate;
            private UELabel lbOffer;
            private UELabel lbPrice;
            private UECanvas Cvs_Item;
            private UEImageBox img_select;
            private UELabel lbCurPriceTip;
            private UIAuctionHouseViewPanel parent;
            /// <summary>
            /// Entity last passed to setData; updateItem, the price text and every button handler
            /// read from it.
            /// </summary>
            private AuctionHouseViewEntity entity;
            private MFItem item;

            /// <summary>
            /// The layout node is used as a UECanvas, placed at the row's origin and added as a
            /// child before its widgets are cached.
            /// </summary>
            public ViewItemSingletion(DisplayNode root, UIAuctionHouseViewPanel p, int index)
            {
                mRoot = root as UECanvas;
                parent = p;
                mRoot.Visible = true;
                mRoot.X = mRoot.Y = 0;
                AddChild(mRoot);
                FindCompment();
            }

            private void FindCompment()
            {
                // Enabling the root makes the whole row a touch target routed to OnBtn_Click; the
                // labels, icon canvas and highlight are found by their layout names.
                mRoot.Enable = true;
                mRoot.OnTouchClick = OnBtn_Click;
                lbName = mRoot.GetUI("Txt_mingcheng") as UELabel;
                lbDate = mRoot.GetUI("Txt_shijian") as UELabel;
                lbOffer = mRoot.GetUI("Txt_shuzhi1") as UELabel;
                lbPrice = mRoot.GetUI("Txt_shuzhi2") as UELabel;
                Cvs_Item = mRoot.GetUI("Cvs_daojuicon") as UECanvas;
                img_select = mRoot.GetUI("Img_xuanzhong") as UEImageBox;
                lbCurPriceTip = mRoot.GetUI("Txt_dangqianjia") as UELabel;
            }


            public void setData(AuctionHouseViewEntity entity)
            {
                // The highlight is hidden and the previous icon removed before a new MFItem is
                // built from the item snapshot; updateItem relies on this and restores the
                // highlight afterwards.
                CleanState();
                this.entity = entity;
                Cvs_Item.RemoveAllChildren();
                item =new MFItem(entity.itemSnap);
                item.OnTouchClick = OnClickItem;
                Cvs_Item.AddChild(item);
                lbName.Text = entity.itemSnap.getItemNameLang();
                lbDate.Text = ItemManager.getInstance.gameDictMap.getValue("AHTime", "gameDictMap1")
                    .getValue(entity.remainTimeId, "gameDictMap2");
                SetUnitPrice();
                // Here biddingFlag is compared with the player's role id: 0 gives the sell-price
                // caption, the player's own id gives the my-price caption, and any other value
                // gives the current-price caption. With role id 5001, a flag of 5001 shows my
                // price and a flag of 7002 shows the current price.
                if (entity.biddingFlag == 0)
                {
                    lbCurPriceTip.Text = TextConstant.GetValue(TextConstantName.AH_VIEW_CELLPRICE);
                }
                else if (entity.biddingFlag == GameData.Instance.m_Data_CharacterInfo.roleID)
                {
                    lbCurPriceTip.Text = TextConstant.GetValue(TextConstantName.AH_VIEW_MYPRICE);
                }
                else
                {
                    lbCurPriceTip.Text = TextConstant.GetValue(TextConstantName.AH_VIEW_CURRENTPRICE);
                }
            }


            private void OnBuyBtnClick(DisplayNode sender)
            {
                // An ownerFlag of 1 blocks a direct buy with a notice; otherwise a confirmation
                // prompt with the full price is shown, and the request is sent only when it is
                // confirmed.
                if (entity.ownerFlag == 1)
                {
                    //自己拍卖,不能直接购买.
                    MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.AH_VIEW_BUYTIP), 2,
                        null);
                }
                else
                {
                    Talnenia.Net.Message msg = new Talnenia.Net.Message(60300056, new String[] {(20100001.ToString()), entity.price.ToString()});
                    HerosPrompt.Prompt(msg, OnBtnConfirm);
                }
            }

            private void OnBiddingBtnClick(DisplayNode sender)
            {
                // The player's own auction ends here with a notice, before the top-bidder check.
                if (entity.ownerFlag == 1)
                {
                    //自己拍卖,抢先报价.
                    MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.AH_VIEW_BUYTIP), 2,
                        null);
                    return;
                }
                // A top bid already held by the player only shows a notice; the bidding tip opens
                // only when another bidder leads or there is no bid.
                if (entity.biddingFlag == GameData.Instance.m_Data_CharacterInfo.roleID)
                {
                    //只有加价才能二次加价.
                    MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.AH_VIEW_BUDDINGTIP),
                        2, null);
                }
                else
                {
                    if (parent.rootPanel != null)
                    {
                        // The bidding tip receives the same id, amounts and flag that this row
                        // shows.
                        parent.rootPanel.openBuddingTip(entity.id, entity.itemSnap, entity.offer, entity.price,
                            entity.biddingFlag);
                    }
                }
            }

            private void OnClickItem(DisplayNode sender)
            {
                // Icon taps go through the row handler, so the icon and the row behave the same;
                // the sender is not read there.
                OnBtn_Click(null);
            }

            private void OnBtn_Click(DisplayNode sender)
            {
                // The parent's view state is reset before this row's highlight is shown.
                parent.CleanViewState();
                img_select.Visible = true;
                if (item != null)
                {
                    ItemBase itemBase = item.GetItemInfo();
                    EquipItem equip = itemBase as EquipItem;
                    // CompareEquip stores the candidate and the equipped item that
                    // OpenCompareEquip then shows, so it must run first; non-equipment or a failed
                    // check falls back to the info box.
                    if (equip != null && parent.rootPanel.CompareEquip(equip))
                    {
                        parent.rootPanel.OpenCompareEquip();
                        // Both panels use the bidding type, so their buttons call OnBuyBtnClick
                        // and OnBiddingBtnClick above.
                        parent.rootPanel.comparePanel.SetType(MFItemInfoBase.PanelType.eBidding, OnBuyBtnClick,
                            OnBiddingBtnClick);
                    }
                    else
                    {
                        MFItemInfoBase item_info = MFItemOP.ShowItemInfoBox(itemBase, parent);
                        item_info.SetType(MFItemInfoBase.PanelType.eBidding, OnBuyBtnClick, OnBiddingBtnClick);
                    }
                }
            }

            private void OnBtnConfirm(DisplayNode sender)
            {
                // Bids the entity's full price for this auction id.
                GameSystem.GetInstance().GetAuctionHouseSystem().requestAuctionHouseBidding(entity.id, entity.price);
            }


            /// <summary>
            /// With upgradePrice true only the price text is rebuilt and the highlight is kept,
            /// which needs setData to have run; otherwise only the highlight is hidden.
            /// </summary>
            public void CleanState(bool upgradePrice = false)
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

            private void SetUnitPrice()
            {
                // With the unit-price option on, both amounts are divided by the stack count in
                // float and shown with one decimal: a price of 900 for 6 items shows 150.0, and
                // 100 for 3 items shows 33.3. Otherwise the raw totals are shown.
                if (parent.GetUnitPriceSelect())
                {
                    //数量
                    float itemNum = entity.itemSnap.getItemNum();
                    lbOffer.Text = (entity.offer/itemNum).ToString("0.0");
                    lbPrice.Text = (entity.price/itemNum).ToString("0.0");
                }
                else
                {
                    lbOffer.Text = entity.offer.ToString();
                    lbPrice.Text = entity.price.ToString();
                }
            }

            public void updateItem(long auctionId)
            {
                // Other ids leave the row untouched. The same entity object is passed back to
                // setData, so the row shows whatever that object now holds.
                if (entity.id == auctionId)
                {
                    // setData hides the highlight, so its state is read first and written back
                    // afterwards.
                    Boolean visible = img_select.Visible;
                    setData(entity);
                    img_select.Visible = visible;
                }
            }

            /// <summary>
            /// Clears references, detaches the row's click handler, empties the icon canvas, then
            /// unhooks and disposes the MFItem before the base disposal.
            /// </summary>
            public override void Dispose()
            {
                parent = null;
                entity = null;
                lbName = null;
                lbDate = null;
                lbOffer = null;
                lbPrice = null;
                img_select = null;
                lbCurPriceTip = null;
                mRoot.OnTouchClick = null;
                mRoot = null;
                if (Cvs_Item != null)
                {
                    Cvs_Item.RemoveAllChildren();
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
