/*
 * Shows a scrollable list of exchange offers, two per row, taken from the fighting-spirit system's
 * cached mall response. The constructor loads the layout, and FindCompment turns the row template
 * canvas into a pool of twelve ExchangePanel objects. Init and Refresh pass the response items to
 * PrepareListControl, which pairs them into ExchangeData rows and creates the scroll pane on first
 * use. While the list scrolls, the pane takes panels from the pool for rows coming into view and
 * hands them back when rows leave. The up and down arrows follow the scroll position.
 */
using CommonUI.Editor.UI;
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.UI;
using Talnenia.Net;
using UnityEngine;
using CommonUI.Node;
using Game.Guild.Overview;
using System;
namespace Assets.Scripts.Game.Soul.Entity
{
    public class UISoulExchangePage : UICompment, IRefreshData
    {
        private UERoot mRoot;
        public UEScrollPan mDaojuScrollPan;

        public UECanvas mCvsdaoju;
        private UEImageBox mImgArrowUp;
        private UEImageBox mImgArrowDown;

        /// <summary>
        /// Pool of row panels that are not on screen; the pane's enter callback takes from the
        /// front and the exit callback appends to the end.
        /// </summary>
        private List<ExchangePanel> exchangeList = new List<ExchangePanel>();
        /// <summary>
        /// One entry per row, each holding up to two items.
        /// </summary>
        private List<ExchangeData> exchangeData = new List<ExchangeData>();

        public UISoulExchangePage()
            : base(null)
        {
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/DuiHuan.gui.xml");
            AddChild(mRoot);
            FindCompment();
        }

        protected void FindCompment()
        {
            mCvsdaoju = mRoot.GetUI("Cvs_exchange") as UECanvas;
            mImgArrowUp = mRoot.GetUI("up") as UEImageBox;
            mImgArrowUp.Visible = false;
            mImgArrowDown = mRoot.GetUI("down") as UEImageBox;
            mImgArrowDown.Visible = true;

            // Twelve clones limit how many rows can be on screen at once; once the pool is empty,
            // OnEnterBounds returns null for further rows.
            for (int i = 0; i < 12; i++)
            {
                UECanvas canvas = mCvsdaoju.Clone() as UECanvas;
                ExchangePanel panel = new ExchangePanel(canvas, this);
                exchangeList.Add(panel);
            }
            // The template is detached after cloning but kept in mCvsdaoju, because its Width and
            // Height size the pane's rows.
            mCvsdaoju.RemoveFromParent(false);
        }

        public void Init()
        {
            MFUIAlertManager.ShowLoadings(false, false, 10f);
            Refresh();
        }

        private void PrepareListControl(List<MallItemData> itemList)
        {
            exchangeData.Clear();
            // Consumes itemList two entries at a time, so the response's list is empty afterwards.
            // Example: five items give rows (1,2), (3,4) and (5, none), a row count of three.
            while (itemList.Count > 0)
            {
                ExchangeData info1 = new ExchangeData();
                itemList[0].itemSnap = ItemManager.getInstance.getItem(itemList[0].itemCode);

                info1.info1 = itemList[0];
                itemList.RemoveAt(0);
                if (itemList.Count > 0)
                {
                    itemList[0].itemSnap = ItemManager.getInstance.getItem(itemList[0].itemCode);

                    info1.info2 = itemList[0];
                    itemList.RemoveAt(0);
                }
                exchangeData.Add(info1);
            }

            // The pane is looked up and wired only once; later calls only change its row count.
            if (mDaojuScrollPan == null)
            {
                mDaojuScrollPan = mRoot.GetUI("Spn_exchanges") as UEScrollPan;
                mDaojuScrollPan.OnChildEnterBounds = OnEnterBounds;
                mDaojuScrollPan.OnChildExitBounds = OnExitBounds;
                mDaojuScrollPan.OnStop = OnScrollPanStopScroll;
                mDaojuScrollPan.Initialize(mCvsdaoju.Width, mCvsdaoju.Height, exchangeData.Count, 1);
            }
            else
            {
                mDaojuScrollPan.SetRows(exchangeData.Count, true);
            }

            // Rows that fit in the pane, rounded up; for example, a 400-high pane with 100-high
            // rows gives 4.
            int maxRow = (int)Math.Ceiling(mDaojuScrollPan.Height / mCvsdaoju.Height);
            SetDefaultArrow(exchangeData.Count, maxRow);
        }

        private void SetDefaultArrow(int row, int maxRow)
        {
            // This only hides arrows: when every row fits, neither arrow is needed. Otherwise the
            // arrows keep their state from FindCompment or from the last scroll stop.
            if (row <= maxRow)
            {
                mImgArrowDown.Visible = false;
                mImgArrowUp.Visible = false;
            }
        }

        private DisplayNode OnEnterBounds(int gx, int gy)
        {
            // gy is the row index; null leaves the row without a panel when the pool is empty or
            // the index is past the data.
            if (exchangeList.Count > 0 && gy < exchangeData.Count)
            {
                ExchangePanel info = exchangeList[0];
                exchangeList.RemoveAt(0);
                info.setExchangeData(exchangeData[gy]);
                return info;
            }
            return null;
        }

        private void OnExitBounds(int gx, int gy, DisplayNode obj)
        {
            // The panel goes back to the end of the pool so a later row can reuse it.
            ExchangePanel mObj = obj as ExchangePanel;
            exchangeList.Add(mObj);
        }

        private void OnScrollPanStopScroll(DisplayNode sender)
        {
            UIScrollBase.ScrollPosition pos = (sender as UEScrollPan).GetScrollPosition();
            if (pos == UIScrollBase.ScrollPosition.TOP)
            {
                mImgArrowUp.Visible = false;
                mImgArrowDown.Visible = true;
            }
            else if (pos == UIScrollBase.ScrollPosition.BOTTOM)
            {
                mImgArrowUp.Visible = true;
                mImgArrowDown.Visible = false;
            }
            else if (pos == UIScrollBase.ScrollPosition.WITHIN_EDGE)
            {
                mImgArrowUp.Visible = true;
                mImgArrowDown.Visible = true;
            }
            else if (pos == UIScrollBase.ScrollPosition.NONE)
            {
                mImgArrowUp.Visible = false;
                mImgArrowDown.Visible = false;
            }
        }

        private void Refresh()
        {
            MallDataResponse response = GameSystem.GetInstance().GetFightingSpiritSystem().mSoulExchangeDataResponse;
            if (response != null)
            {
                PrepareListControl(response.itemList);
            }
        }

        public void RefreshExchangeEnable()
        {
        }

        /// <summary>
        /// The server is asked for data only while the pane has not been built, that is, before the
        /// first list was shown.
        /// </summary>
        public void RequestData(byte flag = 0)
        {
            if (mDaojuScrollPan == null)
            {
                GameSystem.GetInstance().GetFightingSpiritSystem().requestExchangeData();
            }
        }

        public override void Dispose()
        {
            mRoot = null;
            mDaojuScrollPan = null;
            // Each panel in the pool is detached and disposed before the list is dropped.
            for (int i = 0; i < exchangeList.Count; i++)
            {
                exchangeList[i].RemoveAllChildren(true);
                exchangeList[i].RemoveFromParent(true);
                exchangeList[i].Dispose();
            }
            exchangeList.Clear();
            exchangeList = null;
            if (mCvsdaoju != null)
            {
                mCvsdaoju.Dispose();
                mCvsdaoju = null;
            }
            if (exchangeData != null)
            {
                exchangeData.Clear();
                exchangeData = null;
            }
            base.Dispose();
        }

    }
}
