/*
 * Dialog for choosing a new guild rank for one member, whose role id and name are passed in. Init
 * subscribes to appoint responses and builds one toggle per entry of the guild's rankMap,
 * pre-selecting the member's current rank found in GuildSystem.mMemberList. onTabClick makes the
 * toggles act as a single-choice group and records the chosen rank id. Confirming sends that id,
 * and a successful response refreshes the member list and closes the dialog.
 */
using System.Collections.Generic;
using Talnenia;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
namespace CommonUI
{
    public class MFUIGuildAppointRank : MFUIFormBase
    {
        UERoot mRoot;
        UETextButton mBtnClose;
        private UEToggleButton mTogSelected;
        private UELabel mPlayerName;
        private long mRoleId;
        private string mRoleName;
        private int mMyRankId;
        /// <summary>
        /// Starts at 5, but Init overwrites it with getRankId, which yields 0 when the member is
        /// not found.
        /// </summary>
        private int mMemberRankId = 5;
        private GuildSystem mGuildSystem;
        private List<UEToggleButton> togButtons = new List<UEToggleButton>();
        public MFUIGuildAppointRank(long roleId, string roleName)
        {
            this.mRoleId = roleId;
            this.mRoleName = roleName;
            mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_renming.gui.xml") as CommonUI.Editor.UI.UERoot;
            this.AddChild(mRoot);
            this.TouchStopHere = false;
            this.TouchPassHere = true;  
            FindCompment();
        }

        public static void Play(long roleId,string roleName)
        {
            MFUIGuildAppointRank win = new MFUIGuildAppointRank(roleId,roleName);
            MFUISystem.UIStage.LayerAddChild(win, UILayer.UI);
        }

        protected override void FindCompment()
        {
            mBtnClose = mRoot.GetUI("Btn_close") as UETextButton;
            mBtnClose.OnTouchClick = OnBtnClose;
            UETextButton mBtnOK = mRoot.GetUI("Btn_sure") as UETextButton;
            mBtnOK.OnTouchClick = OnBtnSure;
            mPlayerName = mRoot.GetUI("playername") as UELabel;
            mPlayerName.Text = mRoleName;
            Init();
        }
        /// <summary>
        /// Every toggle is cleared before the sender is selected, so exactly one stays on; its
        /// UserTag holds the rank id set in Init.
        /// </summary>
        private void onTabClick(DisplayNode sender)
        {
            for (int i = 0; i < togButtons.Count; i++)
            {
                togButtons[i].IsSelect = false;
            }
            UEToggleButton tabView = sender as UEToggleButton;
            tabView.IsSelect = true;
            this.mMemberRankId = tabView.UserTag;
        }
        /// <summary>
        /// Linear search of the cached member list; returns 0 if the role id is not there.
        /// </summary>
        private int getRankId()
        {
            int rankId = 0;
            List<GuildMemberEntity> mList = mGuildSystem.mMemberList;
            for (int i = 0; i < mList.Count; i++)
            {
                if (mList[i].roleId == this.mRoleId)
                {
                    rankId = mList[i].rankId;
                    break;
                }
            }
            return rankId;
        }
        /// <summary>
        /// On success the member list is requested again so ranks shown elsewhere can update, and
        /// then the dialog closes.
        /// </summary>
        private void HandleGuildAppoint(GuildAppointResponse response)
        {
            if (response.Opt() == 0)
            {
                mGuildSystem.ReqGuildMemberList();
                this.RemoveFromParent(true);
            }
        }
        public override void Init()
        {
            mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
            mGuildSystem.OnRecvGuildAppointHandler += HandleGuildAppoint;
            GuildInfo guildInfo = mGuildSystem.GuildInfo;
            this.mMyRankId = guildInfo.RankId;
            mMemberRankId = getRankId();

            int i = 0;
            string lblName = "rankname";
            string togName = "Tbtn_setrank";
            string cvsName = "Cvs_rank";
            string imgName = "Img_title";
            // Entries are numbered from 1 in enumeration order to build control names; for
            // example, the third entry uses rankname3, Tbtn_setrank3, Cvs_rank3 and Img_title3.
            // Ranks whose id is at or below the user's own rank id get their canvas disabled and
            // title image hidden. For example, with an own rank of 2, ranks 1 and 2 are greyed
            // out, though their toggles are still wired.
            foreach (KeyValuePair<int, string> kvp in guildInfo.rankMap)
            {
                int index = i + 1;
                int rankId = kvp.Key;
                UELabel lbl = mRoot.GetUI(lblName + index) as UELabel;
                lbl.Text = kvp.Value;
                if (rankId <= mMyRankId)
                {
                    UECanvas cvs = mRoot.GetUI(cvsName + index) as UECanvas;
                    cvs.Enable = false;
                    cvs.Disable = true;
                    UEImageBox img = mRoot.GetUI(imgName + index) as UEImageBox;
                    img.Visible = false;
                }

                UEToggleButton toggle = mRoot.GetUI(togName + index) as UEToggleButton;
                toggle.UserTag = kvp.Key;
                toggle.OnTouchBegin = onTabClick;
                togButtons.Add(toggle);
                if (rankId == mMemberRankId)
                {
                    toggle.IsSelect = true;
                }
                i++;
            }
        }
        private void OnBtnClose(DisplayNode sender)
        {
            RemoveFromParent(true);
        }

        private void OnBtnSure(DisplayNode sender)
        {
            // The rank id is narrowed to a byte for the request; the dialog stays open until a
            // successful appoint response arrives.
            mGuildSystem.ReqAppointGuildRank(mRoleId, (byte)mMemberRankId);
        }
        public override void Dispose()
        {
            // mGuildSystem is only assigned in Init, so it is checked before unsubscribing.
            if (mGuildSystem != null)
            {
                mGuildSystem.OnRecvGuildAppointHandler -= HandleGuildAppoint;
            }
            base.Dispose();
        }

    }
    

}
