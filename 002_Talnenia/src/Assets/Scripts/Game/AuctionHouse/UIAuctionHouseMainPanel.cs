/*
 * Hosts the auction house window: three tab buttons, labels for coin, bound diamond and unbound
 * diamond, and a container that shows one of three sub-panels at a time. Tab touches are passed to
 * the owning MFUIAuctionHousePanel through OpenTab. Given a tab id, OnTabOpen marks the matching
 * button, swaps that page into the container and asks it for data. The sub-panels are built once
 * in FindCompment with the same owning panel and reused on every switch. The refresh and request
 * methods forward to the matching sub-panel, so callers can update lists without holding the
 * sub-panels themselves.
 */
namespace Assets.Scripts.Game.AuctionHouse
{
    using CommonUI;
    using CommonUI.Editor.UI;
    using CommonUI.Gemo;
    using CommonUI.Node;
    using CommonUI.UI;
    using Game;
    using global::Game.Guild.Overview;
    using System;
    using System.Collections.Generic;
using CommonUI.Editor;

    public class UIAuctionHouseMainPanel : MFUIFormBase
    {
        private UERoot mRoot;
        private UECanvas CvsContainer;
        private UETextButton btnClose;
        private UETextButton btnRecharge;
        private UELabel lbGold;
        private UELabel lbDiamond;
        private UELabel lbUnbindDiamond;
        /// <summary>
        /// Filled in View, Bidding, Auction order by FindCompment; OnPanelOpen maps tabSwitch
        /// entries to buttons by this index.
        /// </summary>
        private List<UEToggleButton> btnTab = new List<UEToggleButton>();
        private UIAuctionHouseViewPanel uiAuctionHouseViewPanel;
        private UIAuctionHouseBiddingPanel uiAuctionHouseBiddingPanel;
        private UIAuctionHouseAuctionPanel uiAuctionHouseAuctionPanel;
        private MFUIAuctionHousePanel rootPanel;
        /// <summary>
        /// Changed only by OnTabOpen, and only for ids defined in TAB.
        /// </summary>
        private TAB currentTab = TAB.View;

        public UIAuctionHouseMainPanel(MFUIAuctionHousePanel root)
        {
            // Must be set before FindCompment, which passes it to each sub-panel constructor.
            this.rootPanel = root;
            this.mRoot = UIEditor.Instance.CreateFromFile(string.Concat(new string[] { "/ui_edit/xml/paimaihang/UI_auctionmain.gui.xml" })) as UERoot;
            base.AddChild(this.mRoot);
            this.FindCompment();
            // Init fills the currency labels, so FindCompment has to find them first.
            this.Init();
        }

        protected override void FindCompment()
        {
            UEToggleButton child = this.mRoot.GetUI("Tbtn_liulan") as UEToggleButton;
            // UserData holds the TAB value that onTabClick sends to OpenTab and that OnTabOpen
            // compares against the tab id.
            child.UserData = TAB.View;
            child.OnTouchBegin = new DisplayNode.TouchBeginEventHandler(this.onTabClick);
            child.SetSound("s_biaoqian", DisplayStage.TouchType.TOUCH_BEGIN);
            this.btnTab.Add(child);
            UEToggleButton item = this.mRoot.GetUI("Tbtn_jingbiao") as UEToggleButton;
            item.UserData = TAB.Bidding;
            item.OnTouchBegin = new DisplayNode.TouchBeginEventHandler(this.onTabClick);
            item.SetSound("s_biaoqian", DisplayStage.TouchType.TOUCH_BEGIN);
            this.btnTab.Add(item);
            UEToggleButton button3 = this.mRoot.GetUI("Tbtn_paimai") as UEToggleButton;
            button3.UserData = TAB.Auction;
            button3.OnTouchBegin = new DisplayNode.TouchBeginEventHandler(this.onTabClick);
            button3.SetSound("s_biaoqian", DisplayStage.TouchType.TOUCH_BEGIN);
            this.btnTab.Add(button3);
            this.btnRecharge = this.mRoot.GetUI("btn_recharge") as UETextButton;
            this.btnRecharge.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnRechageClick);
            this.lbGold = this.mRoot.GetUI("Txt_shuzhi1") as UELabel;
            this.lbDiamond = this.mRoot.GetUI("Txt_shuzhi2") as UELabel;
            this.lbUnbindDiamond = this.mRoot.GetUI("Txt_shuzhi3") as UELabel;
            this.CvsContainer = this.mRoot.GetUI("Cvs_xianshiquyu") as UECanvas;
            this.btnClose = this.mRoot.GetUI("btn_close") as UETextButton;
            this.btnClose.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnBtn_Close);
            this.btnClose.SetSound("s_closezhicaidan", DisplayStage.TouchType.TOUCH_END);
            // The null checks keep a single instance of each sub-panel, which SwitchPage adds
            // again on every switch.
            if (this.uiAuctionHouseViewPanel == null)
            {
                this.uiAuctionHouseViewPanel = new UIAuctionHouseViewPanel(this.rootPanel);
            }
            if (this.uiAuctionHouseBiddingPanel == null)
            {
                this.uiAuctionHouseBiddingPanel = new UIAuctionHouseBiddingPanel(this.rootPanel);
            }
            if (this.uiAuctionHouseAuctionPanel == null)
            {
                this.uiAuctionHouseAuctionPanel = new UIAuctionHouseAuctionPanel(this.rootPanel);
            }
        }

        public override void Dispose()
        {
            this.mRoot = null;
            this.CvsContainer = null;
            this.lbUnbindDiamond = null;
            this.lbGold = null;
            this.lbDiamond = null;
            this.rootPanel = null;
            // At most one sub-panel sits in the container at a time, so each one is detached and
            // disposed here on its own.
            if (this.uiAuctionHouseViewPanel != null)
            {
                this.uiAuctionHouseViewPanel.RemoveFromParent(false);
                this.uiAuctionHouseViewPanel.Dispose();
                this.uiAuctionHouseViewPanel = null;
            }
            if (this.uiAuctionHouseBiddingPanel != null)
            {
                this.uiAuctionHouseBiddingPanel.RemoveFromParent(false);
                this.uiAuctionHouseBiddingPanel.Dispose();
                this.uiAuctionHouseBiddingPanel = null;
            }
            if (this.uiAuctionHouseAuctionPanel != null)
            {
                this.uiAuctionHouseAuctionPanel.RemoveFromParent(false);
                this.uiAuctionHouseAuctionPanel.Dispose();
                this.uiAuctionHouseAuctionPanel = null;
            }
            if (this.btnTab != null)
            {
                // Entries are set to null, but the list keeps its count.
                for (int i = 0; i < this.btnTab.Count; i++)
                {
                    this.btnTab[i].OnTouchBegin = null;
                    this.btnTab[i] = null;
                }
            }
            if (this.btnClose != null)
            {
                this.btnClose.OnTouchClick = null;
                this.btnClose = null;
            }
            base.Dispose();
        }

        public override void Init()
        {
            this.RefreshTitleData();
        }

        private string NumberToString(int num)
        {
            return TextConstant.NumberToString(num);
        }

        private void OnBtn_Close(DisplayNode sender)
        {
            if (this.rootPanel != null)
            {
                // Closes the whole window by the owning panel's id instead of hiding only this
                // form.
                MFUIMgr.CloseUIPanel(this.rootPanel.GetID());
            }
        }

        private void onTabClick(DisplayNode sender)
        {
            UEToggleButton button = sender as UEToggleButton;
            // Selects the touched button at once, then has the owning panel open the tab given by
            // the button's TAB value.
            button.IsSelect = true;
            this.rootPanel.OpenTab((uint) button.UserData);
        }

        public void OnPanelOpen(bool[] tabSwitch)
        {
            // A null array leaves every button as it was.
            if (tabSwitch != null)
            {
                int num = 0;
                // Example: {true, false, true} puts View at x 0, hides Bidding and puts Auction at
                // x 120; a shorter array hides every button past its end.
                for (int i = 0; i < this.btnTab.Count; i++)
                {
                    if (i < tabSwitch.Length)
                    {
                        this.btnTab[i].Visible = tabSwitch[i];
                    }
                    else
                    {
                        this.btnTab[i].Visible = false;
                    }
                    if (this.btnTab[i].Visible)
                    {
                        this.btnTab[i].SetLocation((float) (num * 120), 1f);
                        num++;
                    }
                }
            }
        }

        private void OnRechageClick(DisplayNode sender)
        {
            VIPSystem gameSystem = GameSystem.GetGameSystem<VIPSystem>();
            gameSystem.OpenRechargePanel();
        }

        public void OnTabOpen(uint tabId, uint lastTabId)
        {
            foreach (UEToggleButton button in this.btnTab)
            {
                // Every button is set, so an id that matches none deselects all of them.
                button.IsSelect = ((uint) button.UserData) == tabId;
            }
            // Only ids 1 to 3 change the page; for any other id, currentTab and the shown page
            // stay the same.
            if (Enum.IsDefined(typeof(TAB), tabId))
            {
                this.currentTab = (TAB) tabId;
                this.SwitchPage(this.currentTab);
            }
        }

        /// <summary>
        /// These forwarders skip a null sub-panel, so they do nothing after Dispose.
        /// </summary>
        public void refreshAuctionHouseAuctionList()
        {
            if (this.uiAuctionHouseAuctionPanel != null)
            {
                this.uiAuctionHouseAuctionPanel.refreshLeftListView();
            }
        }

        public void refreshAuctionHouseShowAuction()
        {
            if (this.uiAuctionHouseAuctionPanel != null)
            {
                this.uiAuctionHouseAuctionPanel.refreshListView();
            }
        }

        public void RefreshAuctionHouseView()
        {
            if (this.uiAuctionHouseViewPanel != null)
            {
                this.uiAuctionHouseViewPanel.refreshListView();
            }
        }

        public void refreshBiddingList()
        {
            if (this.uiAuctionHouseBiddingPanel != null)
            {
                this.uiAuctionHouseBiddingPanel.refreshListView();
            }
        }

        /// <summary>
        /// Reads the three currency counts from RoleDataManager and formats them with
        /// TextConstant.NumberToString; Init calls it once, and later calls refresh the labels.
        /// </summary>
        public void RefreshTitleData()
        {
            this.lbGold.Text = this.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));
            this.lbDiamond.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND));
            this.lbUnbindDiamond.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND));
        }

        public void reqAuctionHouseCurrentPage()
        {
            // The view panel is always asked for its current page. The bidding panel is asked only
            // while it has a parent, as after addCardPage put it in the container.
            if (this.uiAuctionHouseViewPanel != null)
            {
                this.uiAuctionHouseViewPanel.reqCurrentPage(false);
            }
            if ((this.uiAuctionHouseBiddingPanel != null) && (this.uiAuctionHouseBiddingPanel.Parent != null))
            {
                this.uiAuctionHouseBiddingPanel.PostReq();
            }
        }

        private void SwitchPage(TAB tab)
        {
            // Values outside the three cases add nothing, and OnTabOpen passes only defined
            // values.
            switch (tab)
            {
                case TAB.View:
                    this.addCardPage(this.uiAuctionHouseViewPanel);
                    break;

                case TAB.Bidding:
                    this.addCardPage(this.uiAuctionHouseBiddingPanel);
                    break;

                case TAB.Auction:
                    this.addCardPage(this.uiAuctionHouseAuctionPanel);
                    break;
            }
        }

        private void addCardPage(DisplayNode panel)
        {
            if (panel != null)
            {
                // The container holds one page at a time; it is cleared with false, and the same
                // panel objects are added again on later switches.
                this.CvsContainer.RemoveAllChildren(false);
                this.CvsContainer.AddChild(panel);
            }
            // A null panel fails this test, so nothing is requested. A panel implementing
            // IRefreshData is asked for data with 0 on every switch, not only the first.
            if (panel is IRefreshData)
            {
                IRefreshData data = panel as IRefreshData;
                data.RequestData(0);
            }
        }

        public void updateAuctionViewItem(long auctionId)
        {
            if (this.uiAuctionHouseViewPanel != null)
            {
                this.uiAuctionHouseViewPanel.updateAuctionViewItem(auctionId);
            }
        }

        /// <summary>
        /// Values start at 1, serve as button UserData and as the uint tab ids, and Enum.IsDefined
        /// in OnTabOpen checks ids against them.
        /// </summary>
        public enum TAB : uint
        {
            View = 1,
            Bidding = 2,
            Auction = 3
        }
    }
}
