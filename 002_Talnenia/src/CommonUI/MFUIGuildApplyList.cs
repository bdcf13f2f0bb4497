/*
 * Shows the guild's pending join requests in a scrolling list and keeps the applicant and member
 * counts on screen. It lets the user approve one applicant, approve all, or reject all.
 * Construction loads the layout, wires the buttons, builds a pool of row canvases cloned from a
 * hidden template, then subscribes to GuildSystem response events and requests the list. Each
 * response handler updates appDatas and the labels, then calls refreshListData; the scroll pane
 * takes rows from the pool as they scroll in and hands them back as they scroll out. isChange
 * records a membership change so that closing asks for a fresh member list.
 */
using System;
using System.Collections.Generic;
using Talnenia;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
namespace CommonUI
{
    class MFUIGuildApplyList : MFUIFormBase
    {

        //界面交互
        UERoot mRoot;
        UETextButton mBtnClose;
        UEScrollPan mScrollPan;
        UECanvas mGuildCvs;
        private UETextButton btnClose;
        private UETextButton btnReject;
        private UETextButton btnApprove;
        private UELabel noData;
        private UELabel applyNo;
        private UELabel guildNo;
        private GuildSystem mGuildSystem;
        private List<CommonUI.Editor.UI.UECanvas> mScrApplyList = new List<CommonUI.Editor.UI.UECanvas>();
        List<Talnenia.Net.ApplyData> appDatas = new List<Talnenia.Net.ApplyData>();
        /// <summary>
        /// Size of the row pool: once this many rows are on screen, OnGuildEnter has no canvas left
        /// to hand out and returns null.
        /// </summary>
        const short pageCount = 9;//边缘加载最大数
        /// <summary>
        /// Set when an approval changes membership; OnBtnClose reads it and clears it.
        /// </summary>
        private bool isChange;
        /// <summary>
        /// Kept locally so a single approval can bump the shown member count without asking the
        /// server for a new total.
        /// </summary>
        private int mMemberCount;
        private UEImageBox mImgArrowUp;
        private UEImageBox mImgArrowDown;
        public MFUIGuildApplyList()
        {
            this.Y = -70;
            LoadFile();
        }

        private void LoadFile()
        {
            mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_shenqing.gui.xml") as CommonUI.Editor.UI.UERoot;
            this.AddChild(mRoot);
            // FindCompment ends by calling Init, so the events are subscribed and the list request
            // is sent while the form is still being constructed.
            FindCompment();
        }
        protected override void FindCompment()
        {
            noData = mRoot.GetUI("Txt_moren") as UELabel;
            applyNo = mRoot.GetUI("requestnum") as UELabel;
            guildNo = mRoot.GetUI("menber") as UELabel;
            btnClose = mRoot.GetUI("Btn_close") as UETextButton;
            btnClose.OnTouchClick = OnBtnClose;
            btnReject = mRoot.GetUI("Btn_max") as UETextButton;
            btnReject.OnTouchClick = OnBtnReject;
            btnApprove = mRoot.GetUI("Btn_lookover") as UETextButton;
            btnApprove.OnTouchClick = OnBtnApproveBatch;
            mGuildCvs = mRoot.GetUI("playersub") as UECanvas;
            // The template itself is never shown; only its clones become rows, and its width and
            // height set the row size in refreshListData.
            mGuildCvs.Visible = false;
            mImgArrowUp = mRoot.GetUI("up") as UEImageBox;
            mImgArrowDown = mRoot.GetUI("down") as UEImageBox;
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = false;
            initScroll();
            Init();
        }
        private void initScroll()
        {
            for (int i = 0; i < pageCount; i++)
            {
                // Clones are made once here and reused for every row while scrolling.
                CommonUI.Editor.UI.UECanvas canvas = mGuildCvs.Clone() as CommonUI.Editor.UI.UECanvas;
                canvas.Visible = true;
                mScrApplyList.Add(canvas);
            }
        }
        public void refreshListData()
        {
            // The pane is looked up only when data first arrives; that first call initializes it
            // with the template size and the current row count, and later calls only reset the row
            // count.
            if (mScrollPan == null)
            {
                mScrollPan = mRoot.GetUI("listframe") as UEScrollPan;
                mScrollPan.OnChildEnterBounds = OnGuildEnter;
                mScrollPan.OnChildExitBounds = OnGuildExit;
                mScrollPan.OnStop = OnScrollStop;
                mScrollPan.Initialize(mGuildCvs.Width, mGuildCvs.Height, appDatas.Count, 1);
            }
            else
            {
                mScrollPan.SetRows(appDatas.Count, true);
            }
        }
        public override void Init()
        {
            mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
            mGuildSystem.OnRecvGuildApplyListHandler += HandleGuildApplyList;
            mGuildSystem.OnRecvGuildApproveHandler += HandleGuildApprove;
            mGuildSystem.OnRecvGuildApproveBatchHandler += HandleGuildApproveBatch;
            mGuildSystem.OnRecvRejectApplyHandler += HandleGuildApplyReject;
            mGuildSystem.ReqGuildAppListList();
        }

        /// <summary>
        /// An Opt() of 0 is treated as success; any other result leaves the screen unchanged. The
        /// applicant label uses the response's applyCount, while the rows come from the replaced
        /// appDatas list.
        /// </summary>
        private void HandleGuildApplyList(GuildAppListResponse response)
        {
            if (response.Opt() == 0)
            {
                short applyCount = response.applyCount;

                applyNo.Text = applyCount.ToString();
                noData.Visible = applyCount > 0 ? false : true;
                this.mMemberCount = response.memberCount;
                guildNo.Text = ((int)response.memberCount).ToString();
                appDatas = response.applyDataList;
                refreshListData();
            }
        }

        /// <summary>
        /// Only the first entry with a matching roleId is removed. Example: three applicants, the
        /// second is approved, the list drops to two, the label shows "2" and the member count
        /// rises by one. With no match, the counts stay as they were but the list is still
        /// refreshed.
        /// </summary>
        private void HandleGuildApprove(GuildApproveResponse response)
        {
            if (response.Opt() == 0)
            {
                int newApplyCount = appDatas.Count;
                for (int i = 0; i < appDatas.Count; i++)
                {
                    if (response.RoldId == appDatas[i].roleId)
                    {
                        appDatas.RemoveAt(i);
                        newApplyCount--;
                        this.mMemberCount++;
                        guildNo.Text = mMemberCount.ToString();
                        this.isChange = true;
                        break;
                    }
                }
                applyNo.Text = newApplyCount.ToString();
                noData.Visible = newApplyCount > 0 ? false : true;
                refreshListData();
            }
        }

        /// <summary>
        /// The batch response carries the remaining applicants and both counts, so the local list
        /// and labels are replaced wholesale instead of adjusted.
        /// </summary>
        private void HandleGuildApproveBatch(GuildApproveBatchResponse response)
        {
            if (response.Opt() == 0)
            {
                short applyCount = response.applyCount;
                mMemberCount = response.memberCount;
                guildNo.Text = ((int)response.memberCount).ToString();
                applyNo.Text = applyCount.ToString();
                noData.Visible = applyCount > 0 ? false : true;
                appDatas = response.applyDataList;
                refreshListData();
                this.isChange = true;
            }
        }

        /// <summary>
        /// Rejection empties the list locally rather than reading a list from the response; the
        /// member count is untouched and isChange is not set.
        /// </summary>
        private void HandleGuildApplyReject(GuildApplyRejectResponse response)
        {
            if (response.Opt() == 0)
            {
                appDatas.Clear();
                noData.Visible = true;
                applyNo.Text = "0";
                refreshListData();
            }
        }


        /// <summary>
        /// gy is the row index into appDatas. A canvas is taken from the front of the pool; null
        /// comes back when the pool is empty or the index is past the data.
        /// </summary>
        private DisplayNode OnGuildEnter(int gx, int gy)
        {
            if (mScrApplyList.Count > 0 && gy < appDatas.Count)
            {
                CommonUI.Editor.UI.UECanvas node = mScrApplyList[0];
                mScrApplyList.RemoveAt(0);
                FillData(node, appDatas[gy]);
                return node;
            }
            return null;
        }
        /// <summary>
        /// The role id is stored on the row's approve button so OnBtnApprove knows which applicant
        /// it is for; the click handler is set again each time a pooled canvas is reused.
        /// </summary>
        void FillData(UECanvas canvas, Talnenia.Net.ApplyData guildData)
        {
            UELabel name = canvas.GetUI("playername") as UELabel;
            name.Text = guildData.roleName.ToString();
            UELabel lv = canvas.GetUI("palyerlv") as UELabel;
            lv.Text = guildData.lv.ToString();
            UELabel prof = canvas.GetUI("palyerzy") as UELabel;
            prof.Text = TextConstant.ConvertRoleName(guildData.prof);
            UELabel fightNo = canvas.GetUI("palyerzdl") as UELabel;
            fightNo.Text = guildData.battle.ToString();
            UETextButton btn = canvas.GetUI("btn_approve") as UETextButton;
            btn.UserData = guildData.roleId;
            btn.OnTouchClick = OnBtnApprove;
        }
        
        /// <summary>
        /// The canvas goes back to the end of the pool, ready for the next row that enters.
        /// </summary>
        void OnGuildExit(int gx, int gy, DisplayNode obj)
        {
            UECanvas canvas = obj as UECanvas;
            mScrApplyList.Add(canvas);
        }
        /// <summary>
        /// Back shows only the down arrow, Front only the up arrow, Middle both, and Enough
        /// neither.
        /// </summary>
        void OnScrollStop(DisplayNode sender)
        {
            UIScrollBase.ScrollPosition tmpPosition = (sender as UEScrollPan).GetScrollPosition();
            if (tmpPosition == UIScrollBase.ScrollPosition.Back)
            {
                mImgArrowUp.Visible = false;
                mImgArrowDown.Visible = true;
            }
            else if (tmpPosition == UIScrollBase.ScrollPosition.Front)
            {
                mImgArrowUp.Visible = true;
                mImgArrowDown.Visible = false;
            }
            else if (tmpPosition == UIScrollBase.ScrollPosition.Middle)
            {
                mImgArrowUp.Visible = true;
                mImgArrowDown.Visible = true;
            }
            else if (tmpPosition == UIScrollBase.ScrollPosition.Enough)
            {
                mImgArrowUp.Visible = false;
                mImgArrowDown.Visible = false;
            }
        }

        private void OnBtnApprove(DisplayNode sender)
        {
            UETextButton btnSel = sender as UETextButton;
            // The cast matches the long role id stored by FillData; the row is not removed here
            // but when the approve response arrives.
            long roleId = (long)btnSel.UserData;
            mGuildSystem.ReqApproveGuild(roleId);
        }
        private void OnBtnClose(DisplayNode sender)
        {
            // The member list is asked for again only if an approval happened while this form was
            // open.
            if (isChange) {
                mGuildSystem.ReqGuildMemberList();
                isChange = false;
            }
            RemoveFromParent(true);
        }

        private void OnBtnReject(DisplayNode sender)
        {
            // With nothing listed, no reject request is sent.
            if (appDatas.Count == 0)
            {
                return;
            }
            mGuildSystem.ReqRejectGuildApply();
        }

        private void OnBtnApproveBatch(DisplayNode sender)
        {
            if (appDatas.Count == 0)
            {
                return;
            }
            mGuildSystem.ReqApproveBatchGuild();
        }

        public override void Dispose()
        {

            mGuildSystem.OnRecvGuildApplyListHandler -= HandleGuildApplyList;
            mGuildSystem.OnRecvGuildApproveHandler -= HandleGuildApprove;
            mGuildSystem.OnRecvGuildApproveBatchHandler -= HandleGuildApproveBatch;
            mGuildSystem.OnRecvRejectApplyHandler -= HandleGuildApplyReject;

            // Disposes and detaches the canvases that are in the pool at this moment.
            for (int i = 0; i < mScrApplyList.Count; i++)
            {
                UECanvas canvas = mScrApplyList[i];
                canvas.Dispose();
                canvas.RemoveFromParent(true);
            }
            mScrApplyList.Clear();
            base.Dispose();
        }
    }
}
