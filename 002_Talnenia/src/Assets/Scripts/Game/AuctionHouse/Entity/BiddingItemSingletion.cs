/*
 * Displays one row of the bidding list with an item icon, its name, the remaining time, the offer
 * and price amounts, and a pair of status labels chosen by the entity's biddingFlag. The bidding
 * panel builds the row around a layout node, then calls setData for each entity and later
 * CleanState to hide the highlight or rebuild the price text. Tapping the row or its icon selects
 * it and opens either the equipment comparison panel or an item info box, both wired to this row's
 * buy and bid handlers. A buy needs a confirmation prompt before the auction-house system is asked
 * to bid the entity's full price.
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
    public class BiddingItemSingletion: UECanvas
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
            private UELabel lbBidding;
            private UELabel lbPass;
            private UIAuctionHouseBiddingPanel parent;
            /// <summary>
            /// Entity last passed to setData; the price text and every button handler read from it.
            /// </summary>
            private AuctionHouseBiddingEntity entity;
            /// <summary>
            /// Icon built for the current entity; OnBtn_Click opens nothing while it is null.
            /// </summary>
            private MFItem item;

            /// <summary>
            /// The layout node is used as a UECanvas, placed at the row's origin and added as a
            /// child before its widgets are looked up.
            /// </summary>
            public BiddingItemSingletion(DisplayNode root, UIAuctionHouseBiddingPanel p, int index)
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
                // widgets below are found by their layout names and stay null if a name is not in
                // the layout.
                mRoot.Enable = true;
                mRoot.OnTouchClick = OnBtn_Click;
                lbName = mRoot.GetUI("Txt_mingcheng") as UELabel;
                lbDate = mRoot.GetUI("Txt_shijian") as UELabel;
                lbOffer = mRoot.GetUI("Txt_shuzhi1") as UELabel;
                lbPrice = mRoot.GetUI("Txt_shuzhi2") as UELabel;
                Cvs_Item = mRoot.GetUI("Cvs_daojuicon") as UECanvas;
                img_select = mRoot.GetUI("Img_xuanzhong") as UEImageBox;
                lbCurPriceTip = mRoot.GetUI("Txt_dangqianjia") as UELabel;
                lbBidding = mRoot.GetUI("Txt_zhuangtai1") as UELabel;
                lbPass = mRoot.GetUI("Txt_zhuangtai2") as UELabel;
            }


            public void setData(AuctionHouseBiddingEntity entity)
            {
                // The row can be reused for another entity, so the highlight is hidden and any
                // previous icon is removed before a new MFItem is built from the item snapshot.
                CleanState();
                this.entity = entity;
                Cvs_Item.RemoveAllChildren();
                item = new MFItem(entity.itemSnap);
                Cvs_Item.AddChild(item);
                item.OnTouchClick = OnClickItem;
                lbName.Text = entity.itemSnap.getItemNameLang();
                // The remaining-time text is looked up in the AHTime dictionary with the entity's
                // remainTimeId as the key.
                lbDate.Text = ItemManager.getInstance.gameDictMap.getValue("AHTime", "gameDictMap1")
                    .getValue(entity.remainTimeId, "gameDictMap2");
                // Runs after entity is assigned, because the price text is derived from it.
                SetUnitPrice();
                // A flag of 1 shows the current-price caption and the lbPass label; any other
                // value shows the my-price caption and the lbBidding label.
                if (entity.biddingFlag == 1)
                {
                    //已出价
                    lbCurPriceTip.Text = TextConstant.GetValue(TextConstantName.AH_VIEW_CURRENTPRICE);
                    lbBidding.Visible = false;
                    lbPass.Visible = true;
                }
                else
                {
                    //未出价
                    lbCurPriceTip.Text = TextConstant.GetValue(TextConstantName.AH_VIEW_MYPRICE);
                    lbBidding.Visible = true;
                    lbPass.Visible = false;
                }


            }


            private void OnClickItem(DisplayNode sender)
            {
                // Icon taps go through the row handler, so tapping the icon or the row has the
                // same effect; that handler does not read the sender.
                OnBtn_Click(null);
            }

            private void OnBuyBtnClick(DisplayNode sender)
            {
                // The prompt carries the entity's full price; the request is sent only from
                // OnBtnConfirm when the prompt is confirmed.
                Talnenia.Net.Message msg = new Talnenia.Net.Message(60300056, new String[] {(20100001.ToString()), entity.price.ToString()});
                HerosPrompt.Prompt(msg, OnBtnConfirm);
            }

            private void OnBiddingBtnClick(DisplayNode sender)
            {
                // A flag of 0 only shows a notice and opens nothing.
                if (entity.biddingFlag == 0)
                {
                    //只有加价才能二次加价.
                    MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.AH_VIEW_BUDDINGTIP),
                        2, null);
                }
                else
                {
                    // Opens the root panel's bidding tip with this entity's id, item, offer, price
                    // and flag; nothing happens if the root panel is absent.
                    if (parent.rootPanel != null)
                    {
                        parent.rootPanel.openBuddingTip(entity.id, entity.itemSnap, entity.offer, entity.price,
                            entity.biddingFlag);
                    }
                }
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
                    // OpenCompareEquip then shows, so it must run first. Non-equipment, or a
                    // failed check, falls back to the plain item info box.
                    if (equip != null && parent.rootPanel.CompareEquip(equip))
                    {
                        parent.rootPanel.OpenCompareEquip();
                        // Both panels are set to the bidding type with this row's buy and bid
                        // callbacks.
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
            /// With upgradePrice true only the offer and price text is rebuilt and the highlight is
            /// kept, which needs setData to have run first. Otherwise only the highlight is hidden.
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
                // When the parent's unit-price option is on, both amounts are divided by the stack
                // count in float and shown with one decimal: an offer of 300 and a price of 1000
                // over 4 items show 75.0 and 250.0. Otherwise the raw totals are shown.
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

            /// <summary>
            /// Clears references, detaches the row's click handler, empties the icon canvas, then
            /// unhooks and disposes the MFItem before the base disposal.
            /// </summary>
            public override void Dispose()
            {
                lbName = null;
                lbDate = null;
                lbOffer = null;
                lbPrice = null;
                img_select = null;
                lbCurPriceTip = null;
                lbBidding = null;
                lbPass = null;
                entity = null;
                parent = null;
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
