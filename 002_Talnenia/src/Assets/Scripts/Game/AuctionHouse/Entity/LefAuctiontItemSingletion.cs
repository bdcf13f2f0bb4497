/*
 * Shows one row of the sell-side pack list, holding up to two pack items in two slot canvases.
 * setData fills the slots, hides any slot whose data is null and tags each filled slot canvas with
 * its index. A tap on an icon reads that tag to remember which PackData was chosen, then opens the
 * equipment comparison panel or an item info box in auction mode. The auction button there opens
 * the root panel's auction tip for the remembered item.
 */
using CommonUI.Editor.UI;
using UnityEngine;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

namespace Assets.Scripts.Game.AuctionHouse.Entity
{
       public class LefAuctiontItemSingletion : UECanvas
    {
            private UECanvas[] mPackCvs;
            private PackData[] mPackData;
            /// <summary>
            /// Item chosen by the last icon tap, kept because the auction button callback receives
            /// only its sender.
            /// </summary>
            private PackData mCurrentPackData;
            private UIAuctionHouseAuctionPanel parent;

            public LefAuctiontItemSingletion(DisplayNode root, UIAuctionHouseAuctionPanel p, int index)
            {
                // The layout node is placed at the row's origin and added as a child before the
                // two slot canvases are bound.
                UECanvas mRoot = root as UECanvas;
                parent = p;
                mRoot.Visible = true;
                mRoot.X = mRoot.Y = 0;
                AddChild(mRoot);
                FindCompment(mRoot);
            }

            private void FindCompment(UECanvas canvas)
            {
                // Exactly two slots; setData and Dispose both loop over this array's length.
                mPackCvs = new UECanvas[2];
                mPackData = new PackData[2];
                mPackCvs[0] = canvas.GetUI("Cvs_daojuicon1") as UECanvas;
                mPackCvs[1] = canvas.GetUI("Cvs_daojuicon2") as UECanvas;
            }

            /// <summary>
            /// item2 defaults to null, so a row built with one item shows only its first slot.
            /// </summary>
            public void setData(PackData item1, PackData item2 = null)
            {
                mPackData[0] = item1;
                mPackData[1] = item2;
                for (int i = 0; i < mPackCvs.Length; i++)
                {
                    // Each slot is emptied first, so a reused row keeps no old icon.
                    mPackCvs[i].RemoveAllChildren();
                    if (mPackData[i] != null)
                    {
                        MFItem item = new MFItem(mPackData[i].mItem);
                        item.OnTouchClick = OnClickItem;
                        mPackCvs[i].AddChild(item);
                        // The index is stored on the slot canvas, not on the item, because
                        // OnClickItem reads it through the item's Parent.
                        mPackCvs[i].UserTag = i;
                        mPackCvs[i].Visible = true;
                    }
                    else
                    {
                        mPackCvs[i].Visible = false;
                    }
                }
            }


            private void OnClickItem(DisplayNode sender)
            {
                MFItem item = sender as MFItem;
                // Expects the sender to be an MFItem still parented to a slot canvas tagged with
                // an int; tapping the second icon gives index 1 and selects mPackData[1].
                int index = (int) ((UECanvas) item.Parent).UserTag;
                mCurrentPackData = mPackData[index];
                ItemBase itemBase = item.GetItemInfo();
                EquipItem equip = itemBase as EquipItem;
                // CompareEquip stores the items that OpenCompareEquip shows, so it runs first; the
                // compare panel gets no second callback.
                if (equip != null && parent.rootPanel.CompareEquip(equip))
                {
                    parent.rootPanel.OpenCompareEquip();
                    parent.rootPanel.comparePanel.SetType(MFItemInfoBase.PanelType.eAuction, OnAuctionBtnClick, null);
                }
                else
                {
                    MFItemInfoBase item_info = MFItemOP.ShowItemInfoBox(itemBase, parent);
                    item_info.SetType(MFItemInfoBase.PanelType.eAuction, OnAuctionBtnClick);
                }
            }


            private void OnAuctionBtnClick(DisplayNode sender)
            {
                if (parent.rootPanel != null)
                {
                    // Opens the tip for the last tapped item.
                    parent.rootPanel.openAuctionTip(mCurrentPackData);
                }
            }


            public override void Dispose()
            {
                if (mPackData != null)
                {
                    // Clears the data references and empties each slot canvas before the base
                    // disposal.
                    System.Array.Clear(mPackData, 0, mPackData.Length);
                }
                if (mPackCvs != null)
                {
                    for (int i = 0; i < mPackCvs.Length; i++)
                    {
                        mPackCvs[i].RemoveAllChildren();
                        mPackCvs[i] = null;
                    }
                    mPackCvs = null;
                }
                base.Dispose();
            }
        }

}
