/*
 * Runs the auction house browse panel: it loads a UI layout, wires the category, quality,
 * name-search and unit-price controls, and sends view requests to the auction house system through
 * one shared AuctionHouseSearchHelper. Requests flow through SetLeftProp or PrePostSearchReq into
 * PostSearchReq, and results are read back only when refreshListView is called, which rebuilds
 * itemListData, resizes the scroll pan and updates the page label. A fixed pool of
 * ViewItemSingletion rows, cloned from a template canvas, is lent to the scroll pan as rows enter
 * bounds and handed back as they leave. Stopping a scroll at either end steps the page and
 * requests it again.
 */
using System;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Assets.Scripts.Game.AuctionHouse.Entity;
using Game.Guild.Overview;

namespace Assets.Scripts.Game.AuctionHouse
{
    public class UIAuctionHouseViewPanel : DisplayNode, IRefreshData
    {
        /// <summary>
        /// Size of the row pool: OnEnterBounds returns null once the pool is empty, so at most this
        /// many rows can be shown at once.
        /// </summary>
        private int ViewListCount = 10;
        /*页码*/
        private short currentPage = 1, maxPage = 1;
        UERoot mRoot = null;
		public MFUIAuctionHousePanel rootPanel;
        /*记录类型*/
        private int LeftPartIndex = 0;
        /*左侧显示*/
        private LeftItemSingletion leftItemSingletion;
        /*记录品质*/
        private int curQualityIndex = 0;
        /*真正显示内容 begin*/
        private AuctionHouseSearchHelper searchHelper;
        /*搜索名称*/
        private UETextInput textName;
        /*是否选择搜索结果*/
        private bool mSelectedResult;
        /*页码数量*/
        private float mMaxPageLength = 0;

        /*套装及紫色*/
        public byte[] LeftPartAry = new byte[] { 0, 7, 1, 2, 3, 4, 5, 6 };


        /*品质类型*/
        public byte[] QualityType = new byte[] { 1, 2, 3, 4, 5, 0 };
        /*品质toggle*/
        private UEToggleButton[] qualitySelectBtn;
        /*搜索按钮*/
        private UETextButton btnSearch;
        /*搜索联想*/
        private AuctionHouseAssociatingInput mAssociatingInput;
        /*显示单价*/
        private UEToggleButton mToggleBtnShowPrice;
        /*显示内容 begin*/
        private UEScrollPan itemListViewScrollPan;
        private UECanvas itemViewSingletion;
        private List<ViewItemSingletion> itemViewList;
        private List<AuctionHouseViewEntity> itemListData;

        private UELabel lbPage;
        /// <summary>
        /// FindCompment must run before Init, because InitListView clones the template canvas that
        /// FindCompment looks up.
        /// </summary>
        public UIAuctionHouseViewPanel(MFUIAuctionHousePanel rootPanel):base(string.Empty)
        {
            this.rootPanel = rootPanel;
			mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/paimaihang/UI_liulan.gui.xml") as UERoot;
			AddChild(mRoot);
            
            FindCompment();
            Init();
        }

        void FindCompment()
        {
            UECanvas cvs = mRoot.GetUI("Cvs_type") as UECanvas;
            leftItemSingletion = new LeftItemSingletion(cvs, this);
            

            textName = (mRoot.GetUI("Ipt_mingcheng") as UETextInput);
            textName.ShowText(false);
            textName.OnTouchClick = OnNameInput_Click;
            textName.OnInputFinishCallBack = OnNameInput_FinishCallback;
            btnSearch = (mRoot.GetUI("Btn_sousuo") as UETextButton);
            btnSearch.OnTouchClick = OnSearch_Click;
            // Sized from QualityType so each quality value gets exactly one toggle, filled by the
            // loop below.
            qualitySelectBtn = new UEToggleButton[QualityType.Length];
            searchHelper = new AuctionHouseSearchHelper();

            mAssociatingInput = new AuctionHouseAssociatingInput(mRoot.GetUI("Cvs_search"));
            mAssociatingInput.OnSearchResultClick = OnSearchResultClick;
            mToggleBtnShowPrice = (mRoot.GetUI("Tbtn_checked") as UEToggleButton);
            mToggleBtnShowPrice.OnTouchBegin = OnSwitchUnitPrice;
            // float.Parse throws a FormatException if the configured value is not a number, which
            // aborts the constructor.
            mMaxPageLength = float.Parse(ItemManager.getInstance.gameConfigMap.getValue("AHNumPerPage").gameConfigValue);
            for (int i = 0; i < QualityType.Length; i++)
            {
                // Toggle names are 1-based: index 0 looks up "Tbtn_checked1", while the plain
                // "Tbtn_checked" is the unit-price toggle above.
                qualitySelectBtn[i] = (mRoot.GetUI("Tbtn_checked" + (i + 1)) as UEToggleButton);
                qualitySelectBtn[i].UserTag = QualityType[i];
                qualitySelectBtn[i].OnTouchBegin = OnQuality_Click;
            }
            itemViewSingletion = (mRoot.GetUI("Cvs_zhuangbei") as UECanvas);
            lbPage = (mRoot.GetUI("Txt_yema") as UELabel);

        }

        public void Init()
        {
            InitListView();
        }

        /// <summary>
        /// 选择左侧类型
        /// </summary>
        /// <param name="part"></param>
        public void SetLeftProp(int part)
        {
            // Only a change of category sends a request; it resets the page to 1, the quality
            // level to 0 and the name to empty, but leaves curQualityIndex and the toggles as they
            // are, so the next search button press sends the selected quality again.
            if (LeftPartIndex != part)
            {
                LeftPartIndex = part;
				searchHelper.currentPage=1;
				searchHelper.cType = (byte)LeftPartIndex;
				searchHelper.qLevel = 0;
				searchHelper.name = string.Empty;
				// Page 0 keeps the page set just above, and the request goes with mSearchFlag
				// false.
				PostSearchReq(0, false); 
            }
        }

        /// <summary>
        /// 清理品质状态
        /// </summary>
        private void CleanQualityState()
        {
            for (int i = 0; i < qualitySelectBtn.Length; i++)
            {
                qualitySelectBtn[i].IsSelect = false;
            }
        }
        /// <summary>
        /// 拉取数据
        /// </summary>
        /// <param name="mSearchFlag"></param>
        /// <param name="cleanSearchFlag"></param>
        private void PrePostSearchReq(bool mSearchFlag = true, bool cleanSearchFlag = false)
        {
            searchHelper.currentPage = 1;
            searchHelper.cType = (byte)LeftPartIndex;
            searchHelper.qLevel = (byte)curQualityIndex;
            // When a suggestion was picked, its UserData is sent as the name instead of the typed
            // text; cleanSearchFlag then overrides either choice with an empty name.
            if (mSelectedResult)
            {
                searchHelper.name = textName.UserData.ToString();
            }
            else
            {
                searchHelper.name = textName.Text;
            }
            if (cleanSearchFlag)
                searchHelper.name = string.Empty;
            PostSearchReq(0, mSearchFlag);
        }

        private void PostSearchReq(short page, bool mSearchFlag)
        {
            // Page 0 is the "keep searchHelper.currentPage" case; any other value overwrites it.
            // The reply is not handled here but read later in refreshListView.
            if (page != 0)
                searchHelper.currentPage = page;
            GameSystem.GetInstance().GetAuctionHouseSystem().requestAuctionHouseView(searchHelper, mSearchFlag);
        }

        #region 品质
        /// <summary>
        /// 品质切换
        /// </summary>
        /// <param name="sender"></param>
        private void OnQuality_Click(DisplayNode sender)
        {
            UEToggleButton qualityBtn = sender as UEToggleButton;
            if (qualityBtn != null)
            {
                // All toggles are cleared before the clicked one is set, so they act as a
                // single-choice group.
                CleanQualityState();
                qualityBtn.IsSelect = true;
                // No request is sent here; the new level is used by the next PrePostSearchReq,
                // from the search button or RequestData.
                if (curQualityIndex != qualityBtn.UserTag)
                {
                    curQualityIndex = qualityBtn.UserTag;
                }
            }
        }
        #endregion

        #region 搜索
        private void OnSearch_Click(DisplayNode sender)
        {
            PrePostSearchReq();
        }

        private void OnNameInput_Click(DisplayNode sender)
        {
            textName.ShowText(false);
        }

        private void OnNameInput_FinishCallback(string rlt)
        {
            //208-7-13 最大限制7个字符串
            if (rlt.Length > 7)
            {
                textName.Text = rlt.Substring(0, 7);
            }

            textName.ShowText(true);
            // Finishing a new input drops any earlier suggestion pick, so the next search uses the
            // typed text.
            mSelectedResult = false;
            mAssociatingInput.ShowResult(rlt);
        }

        private void OnSearchResultClick(string rlt, object result)
        {

            // Even when rlt is empty and the box keeps its typed text, the next search sends
            // result.ToString() as the name.
            mSelectedResult = true;
            textName.UserData = result;
            if (!string.IsNullOrEmpty(rlt))
            {
                textName.Text = rlt;
            }
        }

        #endregion
        #region  查看部分
        private void InitListView()
        {
            // The pool is built once; later calls only hide the template again, since only its
            // clones are shown.
            if (itemViewList == null)
            {
                itemViewList = new List<ViewItemSingletion>();
                for (int i = 0; i < ViewListCount; i++)
                {
                    ViewItemSingletion viewItemSingletion = new ViewItemSingletion(this.itemViewSingletion.Clone(), this, i);
                    itemViewList.Add(viewItemSingletion);
                }
            }
            itemViewSingletion.Visible = false;
        }
        public void refreshListView()
        {
            AuctionHouseSystem AHSystem = GameSystem.GetInstance().GetAuctionHouseSystem();
            QueryRefreshListView(AHSystem);
            SetPageView(AHSystem.auctionHouseViewResponse.currentPage, AHSystem.auctionHouseViewResponse.totalPage);
        }

        private void QueryRefreshListView(AuctionHouseSystem AHSystem)
        {
            // The response list is copied, so the scroll pan's row indices address this snapshot,
            // but the entries are shared objects, so setting itemSnap also changes them in the
            // response.
            itemListData = new List<AuctionHouseViewEntity>(AHSystem.auctionHouseViewResponse.itemList);
            for (int i = 0; i < itemListData.Count; i++)
            {
                itemListData[i].itemSnap = ItemManager.getInstance.getItem(itemListData[i].item);
            }
            // The scroll pan is found and hooked up on the first refresh only, with cell size
            // taken from the template; later refreshes just reset the row count.
            if (itemListViewScrollPan == null)
            {
                itemListViewScrollPan = (mRoot.GetUI("Srp_2") as UEScrollPan);
                itemListViewScrollPan.OnChildEnterBounds = OnEnterBounds;
                itemListViewScrollPan.OnChildExitBounds = OnExitBounds;
                itemListViewScrollPan.OnStop = OnScrollPanStopScroll;
                itemListViewScrollPan.Initialize(itemViewSingletion.Width, itemViewSingletion.Height, itemListData.Count);
            }
            else
            {
                itemListViewScrollPan.SetRows(itemListData.Count, true);
            }

        }
        private void OnScrollPanStopScroll(DisplayNode sender)
        {
            UIScrollPan scrollPan = sender as UIScrollPan;
            UIScrollBase.ScrollPosition pos = scrollPan.GetScrollPosition();
            // Stopping at the LEFT_OR_DOWN end loads the next page and at the RIGHT_OR_UP end the
            // previous one; both handlers do nothing at the first or last page.
            switch (pos)
            {
                case UIScrollBase.ScrollPosition.LEFT_OR_DOWN:
                    //请求下一页
                    OnNextPage_Click(null);
                    break;
                case UIScrollBase.ScrollPosition.RIGHT_OR_UP:
                    //请求上一页
                    OnPreviousPage_Click(null);
                    break;
            }
        }

        /// <summary>
        /// 向viewchild添加item
        /// </summary>
        /// <param name="gx">第几列</param>
        /// <param name="gy">第几行</param>
        /// <returns></returns>
        private DisplayNode OnEnterBounds(int gx, int gy)
        {
            // Takes the first pooled row and fills it with the entry for row gy; gx is not used.
            // It returns null when the pool is empty or gy is past the data.
            if (itemViewList.Count > 0 && gy < itemListData.Count)
            {
                ViewItemSingletion viewItem = itemViewList[0];
                itemViewList.RemoveAt(0);
                viewItem.setData(itemListData[gy]);
                return viewItem;
            }
            return null;
        }

        private void OnExitBounds(int gx, int gy, DisplayNode obj)
        {
            ViewItemSingletion item = obj as ViewItemSingletion;
            // The row goes back to the pool still holding its old data until setData fills it on
            // reuse.
            itemViewList.Add(item);
        }

        public void CleanViewState(bool upgradePrice = false)
        {
            if (itemListViewScrollPan != null)
            {
                // Every child of the pan's first child is treated as a pooled row and told to
                // reset its state.
                var list = itemListViewScrollPan.GetChildAt(0);
                ViewItemSingletion item = null;
                for (int i = 0; i < list.NumChildren; i++)
                {
                    item = list.GetChildAt(i) as ViewItemSingletion;
                    item.CleanState(upgradePrice);
                }
            }

        }

        //切换单价与总价显示
        private void OnSwitchUnitPrice(DisplayNode sender)
        {
            //单位切换后价格显示不准确，清理后重新从右边加载
            CleanViewState(true);
        }

        public void updateAuctionViewItem(long auctionId)
        {
            if (itemListViewScrollPan != null)
            {
                var list = itemListViewScrollPan.GetChildAt(0);
                ViewItemSingletion item = null;

                // Each visible row gets the auction id and handles it itself in updateItem.
                for (int i = 0; i < list.NumChildren; i++)
                {
                    item = list.GetChildAt(i) as ViewItemSingletion;
                    item.updateItem(auctionId);
                }
            }
        }


        public bool GetUnitPriceSelect()
        {
            return mToggleBtnShowPrice.IsSelect;
        }

        private void SetPageView(short curPage, short maxPage)
        {
            this.currentPage = curPage;
            this.maxPage = maxPage;
            // For example, page 3 of 12 shows "3/12".
            lbPage.Text = curPage + "/" + maxPage;
        }

        private void OnPreviousPage_Click(DisplayNode sender)
        {
            //上一页
            if (currentPage > 1)
            {
                // The page number changes before any reply arrives; the next refreshListView
                // replaces it with the page the server reports. For example, at page 3 this
                // requests page 2.
                currentPage--;
                reqCurrentPage(false);
            }
        }

        private void OnNextPage_Click(DisplayNode sender)
        {
            //下一页
            if (currentPage < maxPage)
            {
                currentPage++;
                reqCurrentPage(false);
            }
        }

        public void reqCurrentPage(bool mSearchFlag = true)
        {
            // The default mSearchFlag is true, unlike the paging handlers, which pass false.
            PostSearchReq(currentPage, mSearchFlag);
        }
        #endregion

        public override void Dispose()
        {
            mRoot = null;
            rootPanel = null;
            searchHelper = null;
            textName = null;
            lbPage = null;
            if (LeftPartAry != null)
            {
                Array.Clear(LeftPartAry, 0, LeftPartAry.Length);
                LeftPartAry = null;
            }
            if (QualityType != null)
            {
                Array.Clear(QualityType, 0, QualityType.Length);
                QualityType = null;
            }
                
            if (leftItemSingletion != null)
            {
                leftItemSingletion.Dispose();
                leftItemSingletion = null;
            }
            // Assumes FindCompment has run, since qualitySelectBtn is used without a null check.
            for (int i = 0; i < qualitySelectBtn.Length; i++)
            {
                qualitySelectBtn[i].OnTouchBegin = null;
                qualitySelectBtn[i] = null;
            }
            if (btnSearch != null)
            {
                btnSearch.OnTouchClick = null;
                btnSearch = null;
            }
            if (itemListViewScrollPan != null)
            {
                itemListViewScrollPan.RemoveFromParent();
                itemListViewScrollPan.Dispose();
                itemListViewScrollPan = null;
            }
            if (itemViewSingletion != null)
            {
                itemViewSingletion.RemoveFromParent();
                itemViewSingletion.Dispose();
                itemViewSingletion = null;
            }
            if (itemViewList != null)
            {

                // Only rows currently in the pool are in itemViewList here; rows lent to the
                // scroll pan are not in this list.
                for (int i = 0; i < itemViewList.Count; i++)
                {
                    itemViewList[i].RemoveFromParent();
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

        #region IRefreshData
        public void RequestData(byte flag = 0)
        {
            // The flag is ignored: every call resends page 1 with the current category and
            // quality, an empty name and mSearchFlag false.
            PrePostSearchReq(false, true);
        }
        #endregion

    }
}
