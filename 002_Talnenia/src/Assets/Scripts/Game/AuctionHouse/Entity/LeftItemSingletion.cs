/*
 * Binds the eight category toggle buttons of the browse panel's left column and keeps exactly one
 * selected. Each button carries, as its UserTag, the value from the parent's LeftPartAry at the
 * same index; pressing a button selects it, deselects the rest and passes its value to the
 * parent's SetLeftProp.
 */
using System;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor.UI;
using UnityEngine;

namespace Assets.Scripts.Game.AuctionHouse.Entity
{
     public class LeftItemSingletion
        {
            private UEToggleButton[] btnAry;
            private UIAuctionHouseViewPanel parent;

            public LeftItemSingletion(DisplayNode root, UIAuctionHouseViewPanel p)
            {
                UECanvas mRoot = root as UECanvas;
                parent = p;
                FindCompment(mRoot);
            }

            private void FindCompment(UECanvas canvas)
            {
                // Buttons are found as Btn_type1 to Btn_type8, so the layout and
                // parent.LeftPartAry must each provide at least eight entries.
                btnAry=new UEToggleButton[8];
                for (int i = 0; i < btnAry.Length; i++)
                {
                    btnAry[i] = canvas.GetUI("Btn_type"+(i+1)) as UEToggleButton;
                    btnAry[i].UserTag = (int)(parent.LeftPartAry[i]);
                    // The handler runs on touch begin, not on click, so the selection changes as
                    // soon as a button is pressed.
                    btnAry[i].OnTouchBegin = OnBtn_Click;
                }
            }


            private void OnBtn_Click(DisplayNode sender)
            {
                for (int i = 0; i < btnAry.Length; i++)
                {
                    // Buttons are compared with the sender by reference; only the pressed one
                    // stays selected and reports its value.
                    if (btnAry[i] == sender)
                    {
                        btnAry[i].IsSelect = true;
                        parent.SetLeftProp(btnAry[i].UserTag);
                    }
                    else
                    {
                        btnAry[i].IsSelect = false;
                    }
                }
            }


            public void Dispose()
            {
                parent = null;
                for (int i = 0; i < btnAry.Length; i++)
                {
                    btnAry[i] = null;
                }
                Array.Clear(btnAry, 0, btnAry.Length);
            }
        }
}
