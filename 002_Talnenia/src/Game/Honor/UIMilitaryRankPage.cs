/*
 * Shows the current-season and last-season military rank lists in a scroll pan, with two toggle
 * tabs and a label for the player's own rank. Rows come from a fixed pool of 12 clones of a hidden
 * template row. The scroll pan takes a row from the pool through OnEnterBounds when an entry comes
 * into view and returns it through OnExitBounds. Choosing a tab only sends the matching request,
 * and the list changes only when refreshScrollPan reads the stored response for currentTab.
 * currentTab is the state shared by the tab buttons, SwitchPage and refreshScrollPan.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor.UI;
using Game.Honor.Entity;

namespace Game.Honor
{
    /// <summary>
    /// 军衔排行榜
    /// </summary>
    public class UIMilitaryRankPage
    {
        /// <summary>
        /// None is 0 and tells SwitchPage to use currentTab; the other two values are stored in
        /// each button's UserData.
        /// </summary>
        public enum TAB
        {
            None,
            currentRank = 1,
            lastRank = 2,
        }

        /// <summary>
        /// Number of row objects created; no more entries than this can be shown at once.
        /// </summary>
        private const int Rank_PageCount = 12;

        private UECanvas mRoot;
        private List<UEToggleButton> btnTab = new List<UEToggleButton>();
        private TAB currentTab = TAB.currentRank;
        private UEToggleButton btnCurRank;
        private UEToggleButton btnLastRank;
        private UECanvas rankSingletion;
        private UEScrollPan scrollPan;
        private UELabel lbRank;
        /// <summary>
        /// Free rows only: rows that are currently shown are removed from this list until they
        /// scroll out.
        /// </summary>
        private List<RankSingletion> rankList;
        /// <summary>
        /// Holds the same list object as the stored response it was taken from, not a copy.
        /// </summary>
        private List<HonorMilitaryRankEntity> rankListData;
        private HonorSystem honorSystem;

        private MFUIMenuPanel menu;
        private List<string> menuList;

        /// <summary>
        /// FindCompment must run before Init, because Init clones the template row that
        /// FindCompment finds.
        /// </summary>
        public UIMilitaryRankPage(DisplayNode root)
        {
            UECanvas mRoot = root as UECanvas;
            this.mRoot = mRoot;
            FindCompment();

            Init();
        }

        private void FindCompment()
        {
            rankSingletion = mRoot.GetUI("Cvs_list") as UECanvas;

            btnCurRank = mRoot.GetUI("Btn_bensaiji") as UEToggleButton;
            // The initial selection matches the default currentTab.
            btnCurRank.IsSelect = true;
            btnTab.Add(btnCurRank);
            btnCurRank.UserData = TAB.currentRank;
            btnCurRank.OnTouchBegin = SwitchTabClick;

            btnLastRank = mRoot.GetUI("Btn_shangsaiji") as UEToggleButton;
            btnLastRank.IsSelect = false;
            btnTab.Add(btnLastRank);
            btnLastRank.UserData = TAB.lastRank;
            btnLastRank.OnTouchBegin = SwitchTabClick;

            lbRank = mRoot.GetUI("Txt_zijipaiming") as UELabel;

            honorSystem = GameSystem.GetInstance().GetHonorSystem();
        }

        /// <summary>
        /// The template row is hidden and is used only for cloning; the null check makes the pool
        /// be built once.
        /// </summary>
        private void Init()
        {
            rankSingletion.Visible = false;
            if (rankList == null)
            {
                rankList = new List<RankSingletion>();
                for (int i = 0; i < Rank_PageCount; i++)
                {
                    RankSingletion rank = new RankSingletion(rankSingletion.Clone(), this);
                    rankList.Add(rank);
                }
            }
        }
        public void OnName_Click(long id, string name)
        {
        }

        internal void OnNameMenu_Click(byte id, DisplayNode sender)
        {
        }

        /// <summary>
        /// Removes the menu node that was passed in and forgets the menu reference.
        /// </summary>
        internal void OnNameMenuClose_Click(DisplayNode sender)
        {
            sender.RemoveFromParent(false);
            menu = null;
        }

        /// <summary>
        /// Reads the response that belongs to currentTab, so that response must already be stored
        /// in the honor system.
        /// </summary>
        public void refreshScrollPan()
        {
      
            short rank = 0;
            switch (currentTab)
            {
                case TAB.currentRank:
                    rankListData = honorSystem.honorMilitaryRankResponse.rankList;
                    rank = honorSystem.honorMilitaryRankResponse.rank;
                    // Only a current-season refresh updates the last-season button; refreshing the
                    // last-season tab leaves its state unchanged.
                    byte isHasPreSeasonRank = honorSystem.honorMilitaryRankResponse.isHasPreSeasonRank;
                    if (isHasPreSeasonRank == 0)
                    {
                        btnLastRank.Disable = true;
                    }
                    else {
                       btnLastRank.Disable = false;
            
                    }
                    break;
                case TAB.lastRank:
                    rankListData = honorSystem.honorLastMilitaryRankResponse.rankList;
                    rank = honorSystem.honorLastMilitaryRankResponse.rank;
                    break;
            }
            // The first call builds the pan with one column and one row per entry; later calls
            // only reset the row count.
            if (scrollPan == null)
            {

                scrollPan = mRoot.GetUI("Spn_paihangbang")as UEScrollPan;
                scrollPan.OnChildEnterBounds = OnEnterBounds;
                scrollPan.OnChildExitBounds = OnExitBounds;
                scrollPan.EnableElasticity = false;
                scrollPan.Initialize(rankSingletion.Width, rankSingletion.Height, rankListData.Count, 1);

            }
            else
            {
                scrollPan.SetRows(rankListData.Count, true);
            }
            // A rank of 0 shows the unranked text, 1500 shows the fixed over-1000 text, and 37
            // shows "37".
            if (rank == 0)
            {
                lbRank.Text = TextConstant.GetValue(TextConstantName.HONOR_RANK_UNRANK);

            }
            else if (rank > 1000)
            {
                lbRank.Text = TextConstant.GetValue(TextConstantName.HONOR_RANK_1000);
            }
            else {
                lbRank.Text = rank.ToString();
            }
        }

        /// <summary>
        /// gy is the row index; the first free row is filled with rankListData[gy], and null is
        /// returned when the pool is empty or gy is past the data.
        /// </summary>
        private DisplayNode OnEnterBounds(int gx, int gy)
        {
            if (rankList.Count > 0 && gy< rankListData.Count)
            {
                RankSingletion rank = rankList[0];
                rankList.RemoveAt(0);
                rank.setData(rankListData[gy]);
                return rank;
            }
            return null;
        }

        /// <summary>
        /// Puts the row back at the end of the free pool for reuse.
        /// </summary>
        private void OnExitBounds(int gx, int gy, DisplayNode obj)
        {
            RankSingletion rank = obj as RankSingletion;
            rankList.Add(rank);
        }
        
        /// <summary>
        /// Clicking the tab that is already current keeps it selected and sends no request.
        /// </summary>
        private void SwitchTabClick(DisplayNode sender)
        {
            UEToggleButton btn = sender as UEToggleButton;
            TAB tab = (TAB)btn.UserData;
            if (currentTab == tab)
            {
                btn.IsSelect = true;
                return;
            }
            currentTab = tab;
            // Selects only the button whose UserData matches the new tab and requests that tab's
            // data; the other button is deselected.
            foreach (UEToggleButton item in btnTab)
            {
                TAB itemTab = (TAB)item.UserData;
                if (currentTab == itemTab)
                {
                    item.IsSelect = true;
                    SwitchPage(itemTab);
                }
                else
                {
                    item.IsSelect = false;
                }
            }
        }

        /// <summary>
        /// Sends the request for the chosen tab, or for currentTab when called with no argument.
        /// </summary>
        public void SwitchPage(TAB tab = TAB.None)
        {
            if (tab == TAB.None)
            {
                tab = currentTab;
            }
            switch (tab)
            {
                case TAB.currentRank:
                    GameSystem.GetInstance().GetHonorSystem().requestHonorMilitaryRank();
                    break;
                case TAB.lastRank:
                    GameSystem.GetInstance().GetHonorSystem().requestLastHonorMilitaryRank();
                    break;
            }
        }

        public bool Visible
        {
            get
            {
                return mRoot.Visible;
            }
            set
            {
                mRoot.Visible = value;
            }
        }
        /// <summary>
        /// Handlers are removed before the references are dropped; the template, the scroll pan and
        /// the pooled rows are detached and disposed.
        /// </summary>
        public void Dispose()
        {
            honorSystem = null;
            btnCurRank.OnTouchBegin = null;
            btnLastRank.OnTouchBegin = null;
            mRoot = null;
            btnCurRank = null;
            btnLastRank = null;
            lbRank = null;
            if (rankSingletion != null)
            {
                rankSingletion.RemoveFromParent(false);
                rankSingletion.Dispose();
                rankSingletion = null;
            }
            if (scrollPan != null)
            {
                scrollPan.RemoveFromParent(false);
                scrollPan.Dispose();
                scrollPan = null;
            }

            if (btnTab != null)
            {
                for (int i = 0; i < btnTab.Count; i++)
                {
                    btnTab[i].OnTouchBegin = null;
                    btnTab[i] = null;
                }
                btnTab.Clear();
                btnTab = null;
            }
            if (rankList != null)
            {
                for (int i = 0; i < rankList.Count; i++)
                {
                    rankList[i].RemoveFromParent(false);
                    rankList[i].Dispose();
                    rankList[i] = null;
                }
                rankList.Clear();
                rankList = null;
            }

            if (rankListData != null)
            {
                // Because this list object is the one held by the stored response, clearing it
                // also empties that response's rankList.
                rankListData.Clear();
                rankListData = null;
            }
            if (menu != null)
            {
                menu.RemoveFromParent(false);
                menu = null;
            }
            if (menuList != null)
            {
                menuList.Clear();
                menuList = null;
            }
        }
    }
}
