/*
 * Renders one row of the ranking list inside the panel that creates it. The constructor adopts a
 * prepared canvas node, FindCompment binds its named labels, images and two buttons, and setData
 * fills them from a RankingEntity each time the row is reused. Which rank badge, background and
 * change arrow show, and which of the two label sets gets the name and extra fields, depend on the
 * entity and on the parent panel's tab, range, own rank and remaining worship count. Tapping the
 * row reports the player to the panel. Tapping either button asks the panel's RankingListSystem to
 * send a worship request for that row's role id.
 */
using CommonUI.Node;
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Editor.UI;
using System;
using CommonUI.UI;

namespace Assets.Scripts.Game.RankingList.Entity
{
    public class RankSingletion : UECanvas
    {
        /// <summary>
        /// Canvas taken from the layout node. Every control is looked up under it, and it is the
        /// child this row adds to itself.
        /// </summary>
        private UECanvas mRoot;

        private UELabel lbRank;
        private UELabel lbParam1;
        private UELabel bfNameText;
        private UELabel lbParam3;
        private UELabel lbParam4;
        private UELabel lbParam5;

        private UELabel kfNameText;
        private UELabel lbParam7;
        private UELabel lbParam8;
        private UELabel lbParam9;

        private MFUIRankingListPanel parent;
        private RankingEntity mEntity;
        private UETextButton worship;
        private UETextButton parade;

        /// <summary>
        /// Index i holds the badge for rank i+1, and setData shows one of them only for ranks up to
        /// 3.
        /// </summary>
        private UEImageBox[] rankImage = new UEImageBox[3];
        /// <summary>
        /// Index 0 is the plain background and 1 to 3 are the backgrounds for those ranks. Index 4
        /// is the extra background for the player's own row.
        /// </summary>
        private UEImageBox[] rankBackImage = new UEImageBox[5];
        /// <summary>
        /// Index 0 is the rise arrow and 1 the fall arrow, chosen by the sign of rankChange.
        /// </summary>
        private UEImageBox[] rankChangeImg = new UEImageBox[2];

        /// <summary>
        /// The root must already be a UECanvas that holds the named children FindCompment looks up.
        /// It is shown, moved to the row origin and attached before those lookups run.
        /// </summary>
        public RankSingletion(DisplayNode root, MFUIRankingListPanel p)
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
            mRoot.OnTouchClick = OnTouch_Click;

            lbRank = mRoot.GetUI("Txt_neirong1") as UELabel;
            lbParam1 = mRoot.GetUI("Txt_bianhua") as UELabel;
            rankImage[0] = mRoot.GetUI("Img_mingci1") as UEImageBox;
            rankImage[1] = mRoot.GetUI("Img_mingci2") as UEImageBox;
            rankImage[2] = mRoot.GetUI("Img_mingci3") as UEImageBox;

            rankBackImage[0] = mRoot.GetUI("Img_putong") as UEImageBox;
            rankBackImage[1] = mRoot.GetUI("Img_1st") as UEImageBox;
            rankBackImage[2] = mRoot.GetUI("Img_2nd") as UEImageBox;
            rankBackImage[3] = mRoot.GetUI("Img_3rd") as UEImageBox;
            rankBackImage[4] = mRoot.GetUI("Img_wode") as UEImageBox;

            rankChangeImg[0] = mRoot.GetUI("Img_shangsheng") as UEImageBox;
            rankChangeImg[1] = mRoot.GetUI("Img_xiajiang") as UEImageBox;

            bfNameText = mRoot.GetUI("Txt_neirong2")as UELabel;
            bfNameText.Visible = true;

            lbParam3 = mRoot.GetUI("Txt_neirong3") as UELabel;
            lbParam4 = mRoot.GetUI("Txt_neirong4") as UELabel;
            lbParam5 = mRoot.GetUI("Txt_neirong5") as UELabel;
            kfNameText = mRoot.GetUI("Txt_neirong2kf") as UELabel;
            kfNameText.Visible = true;
            lbParam7 = mRoot.GetUI("Txt_neirong5kf") as UELabel;
            lbParam7.Visible = true;
            lbParam8 = mRoot.GetUI("TXt_kuafu1") as UELabel;
            lbParam8.Visible = true;
            lbParam9 = mRoot.GetUI("TXt_kuafu2") as UELabel;
            lbParam9.Visible = true;
            worship = mRoot.GetUI("Btn_gongneng1") as UETextButton;
            worship.OnTouchClick = OnBtnWorkship;

            parade = mRoot.GetUI("Btn_gongneng2") as UETextButton;
            parade.OnTouchClick = OnBtnWorkship;
        }

        /// <summary>
        /// Both buttons use this handler. UserData must hold the boxed Int64 role id that setData
        /// stores. The row is registered on the panel with SetRankSingletion before the request is
        /// sent.
        /// </summary>
        private void OnBtnWorkship(DisplayNode sender)
        {
            UETextButton tb = sender as UETextButton;
            long id = (long)tb.UserData;
            parent.SetRankSingletion(this);
            parent.mRankingListSystem.RequestWorshipGod(id);
        }

        public void HideButton()
        {
            worship.Visible = parade.Visible = false;
        }

        /// <summary>
        /// Both buttons are hidden, and the given popularity replaces the param3 value that setData
        /// put in lbParam4.
        /// </summary>
        public void ChangeWorkShop(int popularity)
        {
            HideButton();
            lbParam4.Text = popularity.ToString();
        }
        public void setData(RankingEntity entity)
        {
            // Every badge and background is hidden first, so a reused row keeps nothing from its
            // previous entity.
            mEntity = entity;
            for (int i = 0; i < 3; i++)
            {
                rankImage[i].Visible = false;
            }
            rankBackImage[0].Visible = false;
            rankBackImage[1].Visible = false;
            rankBackImage[2].Visible = false;
            rankBackImage[3].Visible = false;
            rankBackImage[4].Visible = false;

            // Ranks 1 to 3 show images instead of the number. Rank 2 shows rankBackImage[2] and
            // rankImage[1] and hides lbRank, while rank 7 shows rankBackImage[0] and lbRank reads
            // 7.
            if (entity.rank <= 3)
            {
                rankBackImage[entity.rank].Visible = true;
                lbRank.Text = string.Empty;
                lbRank.Visible = false;
                rankImage[entity.rank - 1].Visible = true;
            }
            else
            {
                rankBackImage[0].Visible = true;
                lbRank.Visible = true;
                lbRank.Text = entity.rank.ToString();
            }

            HideButton();
            //设置鼓舞按钮
            short myRank = parent.myCurRank;

            // Buttons can appear only on the Standing tab in the BF range while the panel still
            // has worship times left. flag turns false when this role id is already among the
            // worshipped ids, which keeps the chosen button hidden.
            if (parent.currentTab == kRankType.Standing && parent.currentRange == kRangeType.BF && parent.GetWorkshipTimes() > 0)
            {
                bool flag = true;
                List<Int64> roleIds = parent.GetWorkshipRoleIds();
                for (int i = 0; i < roleIds.Count; i++)
                {
                    if (entity.roleId == roleIds[i])
                    {
                        flag = false;
                        break;
                    }
                }
               
                // With myRank 5, a row ranked 2 gets the worship button and a row ranked 8 gets
                // the parade button. The player's own row, where the ranks are equal, gets
                // neither.
                if (myRank == 0) //没有排行显示鼓舞
                {
                    worship.Visible = flag;
                    worship.UserData = entity.roleId;                   
                }
                else if (myRank > entity.rank)//比你排名高的友军鼓舞
                {
                    worship.Visible = flag;
                    worship.UserData = entity.roleId;
                }
                else if (myRank < entity.rank)//比你排名低的敌军阅兵
                {
                    parade.Visible = flag;
                    parade.UserData = entity.roleId;
                }
            }

            //是本人
            if (entity.roleId == GameData.Instance.m_Data_CharacterInfo.roleID)
            {
                // The own-row background shows on top of the rank background chosen above, and the
                // own-row text color is applied.
                rankBackImage[4].Visible = true;
                setAllTextColor(0xFF33FF);
            }
            else
            {
                setAllTextColor(0xFFFFFFFF);
            }

            string valueSt = string.Empty;
            if (entity.rankChange == 0)
            {
                valueSt = string.Empty;
            }
            else
            {
                // Only the size of the change is printed, so -3 becomes 3. The arrows below show
                // the direction, and a zero change leaves both the text and the arrows empty.
                valueSt = Mathf.Abs(entity.rankChange).ToString();
            }
            lbParam1.Text = valueSt;

            // 排名变化
            if (entity.rankChange > 0)
            {
                rankChangeImg[0].Visible = true;
                rankChangeImg[1].Visible = false;
            }
            else if (entity.rankChange < 0)
            {
                rankChangeImg[0].Visible = false;
                rankChangeImg[1].Visible = true;
            }
            else
            {
                rankChangeImg[0].Visible = false;
                rankChangeImg[1].Visible = false;
            }

            lbParam3.Text = entity.param2;
            lbParam4.Text = entity.param3;
            // In the BF range the name and param4 go to the bf labels and the kf labels are
            // blanked. Otherwise the reverse applies: param5 always goes to lbParam8, and it goes
            // to lbParam9 only when param4 is not empty.
            if (parent.currentRange == kRangeType.BF)
            {
                bfNameText.Text = entity.roleName;
                lbParam5.Text = entity.param4;
                kfNameText.Text = string.Empty;
                lbParam7.Text = string.Empty;
                lbParam8.Text = string.Empty;
                lbParam9.Text = string.Empty;
            }
            else
            {
                bfNameText.Text = string.Empty;
                lbParam5.Text = string.Empty;
                kfNameText.Text = entity.roleName;
                lbParam7.Text = entity.param4;
                lbParam8.Text = entity.param5;
                if (string.IsNullOrEmpty(entity.param4))
                {
                    lbParam9.Text = string.Empty;
                }
                else
                {
                    lbParam9.Text = entity.param5;
                }

            }
    }

        /// <summary>
        /// Covers seven labels. lbRank, lbParam8 and lbParam9 are not recolored here.
        /// </summary>
        private void setAllTextColor(uint color)
        {
            lbParam1.SetTextColor(color);
            bfNameText.SetTextColor(color);
            lbParam3.SetTextColor(color);
            lbParam4.SetTextColor(color);
            lbParam5.SetTextColor(color);
            kfNameText.SetTextColor(color);
            lbParam7.SetTextColor(color);
        }

        /// <summary>
        /// Reads mEntity, so setData must have run for this row before a tap.
        /// </summary>
        private void OnTouch_Click(DisplayNode sender)
        {
            if (parent != null)
            {
                parent.OnName_Click(mEntity.roleId, mEntity.roleName);
            }
        }

        /// <summary>
        /// Drops the references to the panel, entity, root and some of the labels, then runs the
        /// base disposal.
        /// </summary>
        public override void Dispose()
        {
            parent = null;
            mEntity = null;
            mRoot = null;
            lbRank = null;
            lbParam1 = null;
            bfNameText = null;
            lbParam3 = null;
            lbParam4 = null;
            lbParam5 = null;
            base.Dispose();
        }
    }
}
