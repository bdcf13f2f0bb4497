/*
 * Shows the list of guilds the player can join, as a scrolling list with a countdown to the next
 * list refresh. Construction loads the layout, looks up its widgets, builds a pool of row canvases
 * cloned from a hidden template, subscribes to GuildSystem events and requests the guild list.
 * When the list arrives, the scroll pane asks for a canvas each time a row comes into view, and
 * this form fills it from guildDatas; rows that leave view go back to the pool. Apply and join
 * clicks send a request, and the responses either close the form or mark the guild as applied.
 * Dispose must undo the three event subscriptions made in Init.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Node;

using CommonUI.Editor.UI;
using Talnenia.Net;
using CommonUI.Editor;



    public class MFUIGuildList : MFUIFormBase
    {

        /// <summary>
        /// Number of row canvases in the pool; if more rows than this are in view at once,
        /// OnGuildEnter returns null for the extra ones.
        /// </summary>
        const short pageCount = 9;
        UERoot mRoot;
        UETextButton btnCreateGuild;
        UETextButton btnClose;
        UEScrollPan mScrollPan;
        UECanvas mGuildCvs;
        UECanvas guildSingletion;
        List<GuildData> guildDatas;
        UELabel noData;
        GuildSystem mGuildSystem;
        List<UECanvas> mScrGuildList = new List<UECanvas>();
        UEImageBox mImgArrowUp;
        UEImageBox mImgArrowDown;
        /// <summary>
        /// Id of the guild most recently sent in an apply request.
        /// </summary>
        long mGuildId = 0;
        UELabel noUpdateTime;
        UELabel updateTip;
        UELabel RefreshTime;


        /// <summary>
        /// Seconds left until the list refreshes; TickStep lowers it by one on each tick.
        /// </summary>
        public int timeleft;

        bool isNeedUpdate = false;

        /// <summary>
        /// Real time of the last tick; it starts at 0, so the first Update after the countdown
        /// starts ticks at once.
        /// </summary>
        float mlastTime = 0;
        float mUpdateInterval = 1.0f;


        

        public MFUIGuildList()
        {
            // mRoot must be set before FindCompment, which looks up every widget under it.
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_liebiao.gui.xml");
            AddChild(mRoot);
 
            // FindCompment also calls initScroll and Init, so creating the form already sends the
            // guild list request.
            FindCompment();
        }

        public static void Play()
        {
            MFUIGuildList ctrl = new MFUIGuildList();
            MFUISystem.UIStage.LayerAddChild(ctrl, UILayer.GongGao);
        }

        public override uint GetID()
        {
            return MFUIConstant.UI_ID_GuildList;
        }
        protected override void FindCompment()
        {
            btnCreateGuild = mRoot.GetUI("Btn_create") as UETextButton;
            btnCreateGuild.OnTouchClick = OnBtnCreateGuild;
            btnClose = mRoot.GetUI("Btn_close") as UETextButton;
            btnClose.OnTouchClick = OnBtnClose;
            mGuildCvs = mRoot.GetUI("guildsub") as UECanvas;
            // This holds the same "guildsub" template node as mGuildCvs; it stays hidden and
            // provides the row width and height for the scroll pane.
            guildSingletion = mRoot.GetUI("guildsub") as UECanvas;
            guildSingletion.Visible = false;
            
            mImgArrowUp = mRoot.GetUI("up") as UEImageBox;
            mImgArrowDown = mRoot.GetUI("down") as UEImageBox;
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = false;

            noData = mRoot.GetUI("Txt_moren") as UELabel;
            noData.Visible = false;

            noUpdateTime = mRoot.GetUI("notimetitle") as UELabel;
            updateTip = mRoot.GetUI("timetitle") as UELabel;
            RefreshTime = mRoot.GetUI("time") as UELabel;

            noUpdateTime.Visible = false;
            RefreshTime.Visible = false;
            updateTip.Visible = false;
            // Must run after mGuildCvs is found, because the pool is cloned from it.
            initScroll();
            Init();
        }



        void initScroll()
        {
            // Clones are made visible while the template stays hidden, so only the pooled rows are
            // ever shown.
            for (int i = 0; i < pageCount; i++)
            {
                UECanvas clonecvs = mGuildCvs.Clone() as UECanvas;
                clonecvs.Visible = true;
                mScrGuildList.Add(clonecvs);
            }
        }
        public override void Init()
        {
            mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
            // Subscribing before ReqGuildList ensures the handlers are attached before the request
            // is sent.
            mGuildSystem.OnRecvGuildListHandler += new GuildSystem.OnGuildListHandler(HandleGuildList);
            mGuildSystem.OnRecvGuildCreateHandler += new GuildSystem.OnGuildCreateHandler(HandleGuildCreate);
            mGuildSystem.OnRecvGuildApplyHandler += new GuildSystem.OnGuildApplyHandler(HandleGuildApply);
            mGuildSystem.ReqGuildList();
    
        }
        void HandleGuildApply(GuildApplyResponse response){
            // Only responses with Opt() of 0 are handled; result type 1 closes the form, and type
            // 2 marks the guild as applied.
            if (response.Opt() == 0){
                if (response.resultType == 1){
                    CloseSelf();
                }else if(response.resultType == 2){
                    for (int i = 0;i<guildDatas.Count;i++){
                        if (response.guildId == guildDatas[i].id){
                            // Setting appflag makes FillData show the state label instead of the
                            // buttons; refreshListData then resets the rows so the change is
                            // shown.
                            guildDatas[i].appflag = 1;
                            break;
                        }
                    }
                    refreshListData();
                }
            }
        }
        void HandleGuildCreate(GuildCreateResponse response)
        {
            if (response.Opt() == 0){
                    CloseSelf();
            }
        }
        void HandleGuildList(GuildListResponse response)
        {

            // Replaces the whole list; on an empty list only the no-data label is shown and the
            // scroll pane is left untouched.
            guildDatas = response.guildList;
            if(guildDatas.Count <= 0)
            {
                noData.Visible = true;
            }else
            {
                refreshListData();
            }
            timeleft = response.timeleft;
            if(timeleft >0)
            {
                noUpdateTime.Visible = false;
                RefreshTime.Visible = true;
                updateTip.Visible = true;
                isNeedUpdate = true;
                // Update ignores its argument and uses real time, so this call ticks at once if a
                // second has passed since the last tick; for example, timeleft 3600 shows 59:59 in
                // hh:mm:ss form right away.
                Update(0);
            }else
            {
                noUpdateTime.Visible = true;
                RefreshTime.Visible = false;
                updateTip.Visible = false;
                isNeedUpdate = false;
            }
           
        }
        public void refreshListData()
        {
            // On the first call, this wires the pane callbacks and sizes it as one column of
            // guildDatas.Count rows; later calls only reset the row count.
            if (mScrollPan == null)
            {
                mScrollPan = mRoot.GetUI("listframe") as UEScrollPan;

                mScrollPan.OnChildEnterBounds = OnGuildEnter;
                mScrollPan.OnChildExitBounds = OnGuildExit;
                mScrollPan.OnStop = OnScrollStop;
                mScrollPan.Initialize(guildSingletion.Width, guildSingletion.Height, guildDatas.Count, 1);
            }
            else
            {
                mScrollPan.SetRows(guildDatas.Count, true);
            }
        }

        void FillData(UECanvas canvas, GuildData guildData)
        {
            UELabel guildlv = canvas.GetUI("guildlv") as UELabel;
            guildlv.Text = guildData.level.ToString();
            UELabel guildname = canvas.GetUI("guildname") as UELabel;
            guildname.Text = guildData.name.ToString();
            UELabel memberNum = canvas.GetUI("menbernum") as UELabel;
            int curNum = guildData.curCount;
            // The member cap comes from the level table entry for this guild's level.
            int limitNum = ItemManager.getInstance.guildLvMap[guildData.level].guildMemberNum;
            memberNum.Text = curNum.ToString()+"/"+limitNum.ToString();
            

            UELabel needlv = canvas.GetUI("needlv") as UELabel;
            needlv.Text = guildData.needLv.ToString();
            int roleLv = RoleDataManager.getInstance().characterInfo.lvl;
            if(guildData.needLv < roleLv )
            {
                needlv.SetTextColor(TextConstant.COLOR_WHITE);
            }else
            {
                needlv.SetTextColor(TextConstant.COLOR_WHITE);
            }
            UELabel needzdl = canvas.GetUI("needzdl") as UELabel;
            needzdl.Text = guildData.needBattle.ToString();
            int zhandouli = RoleDataManager.getInstance().GetCombatByType(0);
            if (guildData.needBattle < zhandouli)
            {
                needzdl.SetTextColor(TextConstant.COLOR_WHITE);
            }
            else
            {
                needzdl.SetTextColor(TextConstant.COLOR_WHITE);
            }
            UELabel guildnotice = canvas.GetUI("guildnotice") as UELabel;
            guildnotice.Text = guildData.notice.ToString();
            UETextButton btnshenqing = canvas.GetUI("btn_shenqing") as UETextButton;
            btnshenqing.UserData = guildData.id;
            btnshenqing.OnTouchClick = OnBtnApplyGuild;
            // Canvases are reused from the pool, so both buttons and the state label are hidden
            // first and then one is chosen from the flags.
            btnshenqing.Visible = false;
            UETextButton btnjiaru = canvas.GetUI("btn_jiaru") as UETextButton;
            btnjiaru.UserData = guildData.id;
            btnjiaru.OnTouchClick = OnBtnJoinGuild;
            btnjiaru.Visible = false;

            UELabel state = canvas.GetUI("state") as UELabel;
            state.Visible = false;

            byte appflag = guildData.appflag;
            // appflag 0 with auditFlag 0 shows the join button; appflag 0 with any other auditFlag
            // shows the apply button; any nonzero appflag shows the state label.
            if(appflag == 0)
            {
                byte auditflag = guildData.auditFlag;
                if(auditflag == 0)
                {
                    btnjiaru.Visible = true;
                }else
                {
                    btnshenqing.Visible = true;
                }
            }else
            {
                state.Visible = true;
            }
            
    
            

        }
        DisplayNode OnGuildEnter(int gx, int gy)
        {
            // Takes the oldest pooled canvas for row gy (gx is unused with one column); it returns
            // null when the pool is empty or gy is past the end of the data.
            if (mScrGuildList.Count > 0 && gy < guildDatas.Count)
            {
                UECanvas cvs = mScrGuildList[0];
                mScrGuildList.RemoveAt(0);
                FillData(cvs, guildDatas[gy]);
                return cvs;
            }

            return null;
        }

        void OnGuildExit(int gx, int gy, DisplayNode obj)
        {
            UECanvas cvs = obj as UECanvas;
            // Returns the canvas to the end of the pool so a row entering view can reuse it.
            mScrGuildList.Add(cvs);
        }

        void OnScrollStop(DisplayNode sender)
        {
            UIScrollBase.ScrollPosition pos = (sender as UEScrollPan).GetScrollPosition();
            // Positions not listed here leave both arrows as they were.
            if (pos == UIScrollBase.ScrollPosition.SP_BOTTOM)
            {
                mImgArrowUp.Visible = false;
                mImgArrowDown.Visible = true;
            }
            else if (pos == UIScrollBase.ScrollPosition.SP_TOP)
            {
                mImgArrowUp.Visible = true;
                mImgArrowDown.Visible = false;
            }
            else if (pos == UIScrollBase.ScrollPosition.SP_JUST_ONE_PAGE)
            {
                mImgArrowUp.Visible = true;
                mImgArrowDown.Visible = true;
            }
            else if(pos == UIScrollBase.ScrollPosition.SP_NO_TOP_BOTTOM)
            {
                mImgArrowUp.Visible = false;
                mImgArrowDown.Visible = false;
            }
        }
        void OnBtnApplyGuild(DisplayNode sender)
        {
            UETextButton btn = sender as UETextButton;
            // The cast unboxes the guild id that FillData stored on the button.
            mGuildId = (long)btn.UserData;
            mGuildSystem.ReqApplyGuild(mGuildId);
        }
        void OnBtnJoinGuild(DisplayNode sender)
        {
            UETextButton btn = sender as UETextButton;
            mGuildId = (long)btn.UserData;
            // Join sends the same apply request as the apply button; the server's response type
            // decides the outcome in HandleGuildApply.
            mGuildSystem.ReqApplyGuild(mGuildId);
        }
        void OnBtnCreateGuild(DisplayNode sender)
        {
                  // The create form is added as a child of this form; a create response with Opt()
                  // of 0 then closes this list through HandleGuildCreate.
                  MFUIGuildCreate mf = new MFUIGuildCreate();
            AddChild(mf);
        }
        void OnBtnClose(DisplayNode sender)
        {
            CloseSelf();
        }

        void TickStep()
        {
            // The tick that takes timeleft from 1 to 0 still shows zero; the next tick switches to
            // the no-update label and stops the ticks.
            if (timeleft > 0)
            {
                timeleft--;
                RefreshTime.Text = CommonLang.CUtils.FormatTime(timeleft, "hh:mm:ss");
            }else
            {
                noUpdateTime.Visible = true;
                RefreshTime.Visible = false;
                updateTip.Visible = false;
                isNeedUpdate = false;
            }
                
        }
        protected override void Update(float deltaTime)
        {

            if (!isNeedUpdate)
            {
                return;
            }
            float nowTime = Time.realtimeSinceStartup;
            // Ticks at most once per mUpdateInterval seconds of real time, which is not affected
            // by Time.timeScale or deltaTime.
            if (nowTime > mlastTime + mUpdateInterval)
            {

                TickStep();
                mlastTime = nowTime;
            }
        }

        public override void Dispose()
        {

            // Removing a new delegate works because delegates are equal when they have the same
            // target and method.
            mGuildSystem.OnRecvGuildListHandler -= new GuildSystem.OnGuildListHandler(HandleGuildList);
            mGuildSystem.OnRecvGuildCreateHandler -= new GuildSystem.OnGuildCreateHandler(HandleGuildCreate);
            mGuildSystem.OnRecvGuildApplyHandler -= new GuildSystem.OnGuildApplyHandler(HandleGuildApply);
            mRoot = null;
            mGuildCvs = null;
            btnCreateGuild.OnTouchClick = null;
            btnCreateGuild = null;
            btnClose.OnTouchClick = null;
            btnClose = null;
            // This disposes only the canvases that are in the pool at this moment.
            for (int i = 0; i < mScrGuildList.Count(); i++)
            {
                UECanvas canvas = mScrGuildList[i];
                canvas.Dispose();
                canvas.RemoveFromParent(true);
            }
            if(guildDatas!=null){
                guildDatas.Clear();
                guildDatas = null;
            }
            if (mScrollPan != null)
            {
                mScrollPan.RemoveFromParent(false);
                mScrollPan.Dispose();
                mScrollPan = null;
            }
			base.Dispose();

        }

	}
