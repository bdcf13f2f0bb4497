/*
 * Shows the auction house list of items being bid on as a scrolling list built from a small pool
 * of reusable row views. The row views are cloned once from a template canvas in the layout. The
 * scroll pane takes rows from the pool as they scroll into view and hands them back as they leave.
 * refreshListView reads the auction house system's latest bidding response, looks up an item
 * snapshot for each entry and sizes the list to match. A unit-price/total-price toggle resets the
 * state of every visible row, and rows can read the toggle through GetUnitPriceSelect.
 */
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using Game.Guild.Overview;
using System;
using Assets.Scripts.Game.AuctionHouse.Entity;
using System.Collections.Generic;
using MuGame;

namespace Assets.Scripts.Game.AuctionHouse
{
    public class UIAuctionHouseBiddingPanel:DisplayNode,IRefreshData
    {

        //根
        UERoot mRoot;
        //界面根节点
        public MFUIAuctionHousePanel rootPanel;

        //====================== 
        //扩展类型切换
        private UEToggleButton mToggleBtnShowPrice;
        //物品列表
        private UEScrollPan itemListViewScrollPan;
        //物品组件的UE提供模型
        private UECanvas itemViewSingletion;
        //竞拍物品组件列表 
        private List<BiddingItemSingletion> itemViewList;
        //数据
        List<AuctionHouseBiddingEntity> itemListData;
        //组件创建数量
        private int ViewListCount = 7;

        public UIAuctionHouseBiddingPanel(MFUIAuctionHousePanel rootPanel) : base(String.Empty)
        {
            this.rootPanel = rootPanel;
            
            mRoot = (UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/paimaihang/UI_jingbiao.gui.xml");
            AddChild(mRoot); 

            FindCompment(); 
            Init(); 
        }

        /// <summary>
        /// 查找组件
        /// </summary>
        private void FindCompment()
        {
            itemViewSingletion =  mRoot.GetUI("Cvs_zhuangbei") as UECanvas;
            mToggleBtnShowPrice = mRoot.GetUI("Tbtn_checked") as UEToggleButton; 
            mToggleBtnShowPrice.OnTouchBegin = OnSwitchUnitPrice;
    
        }
        
        public void Init()
        {  
            InitListView(); 
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitListView(){
      
            //创建竞拍物品组件列表
            if (itemViewList == null)
            {
                itemViewList = new List<BiddingItemSingletion>();
                for (int i = 0; i < ViewListCount; ++i)
                {
                    // Each view is built from its own clone of the template, with a back reference
                    // to this panel and its pool index.
                    BiddingItemSingletion itemView = new BiddingItemSingletion(itemViewSingletion.Clone(),this,i);
                    itemViewList.Add(itemView);
                } 
            }
            // The template is hidden after cloning, so only the pooled clones appear in the list.
            itemViewSingletion.Visible = false; 

        }

        /// <summary>
        /// 刷新竞拍物品列表
        /// </summary>
        public void refreshListView()
        {  
            AuctionHouseSystem system = GameSystem.GetInstance().GetAuctionHouseSystem();
            itemListData = system.auctionHouseShowBiddingResponse.itemList;
            for (int i = 0; i < itemListData.Count; ++i)
            {
                // Each entry's item id is resolved to an item snapshot before any row is bound, so
                // setData can use the snapshot.
                itemListData[i].itemSnap = ItemManager.getInstance.getItem(itemListData[i].item);
            }
            
            if (itemListViewScrollPan == null)
            {
                itemListViewScrollPan = mRoot.GetUI("Srp_1") as UEScrollPan;
                itemListViewScrollPan.OnChildEnterBounds = OnEnterBounds;
                itemListViewScrollPan.OnChildExitBounds = OnExitBounds;
                // The scroll pane is set up on the first refresh, with the template's size as the
                // cell size, one row per entry and one column. Later refreshes only reset the row
                // count.
                itemListViewScrollPan.Initialize(itemViewSingletion.Width, itemViewSingletion.Height, itemListData.Count, 1);
                
            }
            else
            {
                itemListViewScrollPan.SetRows(itemListData.Count, true);
            }
        }

        #region 提供滚动控件刷新数据

        DisplayNode OnEnterBounds(int gx, int gy)
        {
            //创造一个新的显示节点，增加在滚动容器
            if (itemViewList.Count > 0 && gy < itemListData.Count)
            {
                BiddingItemSingletion newBiddingSingletion = itemViewList[0];
                itemViewList.RemoveAt(0);
                newBiddingSingletion.setData(itemListData[gy]);
                //竞拍物品列表
                return newBiddingSingletion;
            } 
            return null;
        }

        void OnExitBounds(int gx, int gy, DisplayNode obj)
        {
            BiddingItemSingletion itemView = obj as BiddingItemSingletion;
            // The view that left is returned to the pool, so the next row to come into view can
            // reuse it.
            itemViewList.Add(itemView); 
        }

        #endregion

        #region 物品状态

        /// <summary>
        /// 清掉物品状态
        /// </summary>
        public void CleanViewState(bool upgradePrice=false)
        {
            if (itemListViewScrollPan != null)
            {
                // The rows live in the scroll pane's first child, and each of them is reset. With
                // upgradePrice true they are reset for a change of price display.
                DisplayNode canvers = itemListViewScrollPan.GetChildAt(0);
                BiddingItemSingletion itemView = null;
                for (int i = 0; i < canvers.NumChildren; ++i)
                {
                    itemView = canvers.GetChildAt(i) as BiddingItemSingletion;
                    itemView.CleanState(upgradePrice);
                }
            }
        }

        #endregion

        #region 扩展

        /// <summary>
        /// 切换单价总价
        /// </summary>
        private void OnSwitchUnitPrice(DisplayNode sender)
        {
            //清除物品状态
            CleanViewState(true);
        }

        /// <summary>
        /// 获取单价总价是否切换
        /// </summary>
        /// <returns></returns>
        public bool GetUnitPriceSelect()
        {
            return mToggleBtnShowPrice.IsSelect;
        }
        #endregion
        #region 业务

        /// <summary>
        /// 发起请求
        /// </summary>
        public void PostReq()
        {
            GameSystem.GetInstance().GetAuctionHouseSystem().requestAuctionHouseShowBidding();
        }

        /// <summary>
        /// flag is ignored. Every call sends the same show-bidding request.
        /// </summary>
        public void RequestData(byte flag = 0)
        {
            PostReq();
        }

        #endregion

        public override void Dispose()
        { 
            mRoot = null;
            rootPanel = null;
            // Tears down the scroll pane, the template and the pooled views, then clears the
            // cached response list before the base disposal.
            if (itemListViewScrollPan != null)
            {
                itemListViewScrollPan.RemoveFromParent(false);
                itemListViewScrollPan.Dispose();
                itemListViewScrollPan = null;
            }
            if (itemViewSingletion != null)
            {
                itemViewSingletion.RemoveFromParent(false);
                itemViewSingletion.Dispose();
                itemViewSingletion = null;
            }
            if (itemViewList != null)
            {
                for (int i = 0; i < itemViewList.Count; ++i)
                {
                    itemViewList[i].RemoveFromParent(false);
                    itemViewList[i].Dispose();
                    itemViewList[i] = null;
                }
                itemViewList.Clear();
                itemViewList = null;
            }
            if (itemListData != null)
            {
                itemListData.Clear();
                itemListData = null;
            }
            base.Dispose();
        }

    }
}
