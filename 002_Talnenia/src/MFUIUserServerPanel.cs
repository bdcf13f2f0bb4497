/*
 * A server-picker panel built from a UI XML file. The constructor loads the layout and runs Init,
 * which finds the widgets once, wires the close button and scroll callbacks, fills the
 * recommended, last-login and range lists from GameLogic.m_ServerListResponse, and starts a 30
 * second server-list request loop. Servers are grouped into ranges of ten by the last three digits
 * of their id. The scroll pane builds one range row per group while it is visible, and clicking a
 * range lays out up to ten server entries in two columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;

public class MFUIUserServerPanel:MFUIFormBase 
{
       
        // 每隔30s刷新一次
        private const int REFRESH_INTERVAL = 30;

        /** 初始化数据 */
        private UETextButton btnClose;
        private UECanvas recommendServerItem; // 火爆推荐的服务器
        private UECanvas lastLoginServerItem; // 上次登陆的服务器
        private UECanvas serverItemTemplate; // 服务器列表模板
        private UEToggleButton serverRangeTemplate; // 服务器区间模板
        private UECanvas leftXuanqu; // 左侧选区
        private UECanvas rightContentPanel; // 右侧容器(右边整个面板)
        private UEScrollPan serverScroll; // 服务器列表滚动
   
        private UEToggleButton currentToggleBtn; // 当前选中的toggle标签

        private UERoot mRoot;
        private bool mHasFindCompment;
        /// <summary>
        /// Index of the selected range group, parsed from the toggle's Name. -1 means none has been
        /// chosen yet, which makes onEnter auto-select row 0.
        /// </summary>
        private int rangeIndex = -1;
        private Coroutine refreshCoroutine;

        /// <summary>
        /// One range group: ClassifyIndex is the tens bucket of id % 1000, and ServerList holds
        /// that bucket's servers, at most one per id % 1000 value.
        /// </summary>
        private struct ServerClassify
        {
            public int ClassifyIndex;
            public List<ServerInfo> ServerList;
        }
        List<ServerClassify> archiveList = new List<ServerClassify>();
        public MFUIUserServerPanel()
        {
          
            LoadFile();
        }

        

        public override uint GetID ()
        {
            return MFUIConstant.UI_ID_UserServerPanel;
        }
        
        

        /// <summary>
        /// Builds the layout from the XML file and attaches it before Init runs, since FindCompment
        /// looks widgets up under mRoot.
        /// </summary>
        private void LoadFile()
        {

            mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_xuanfu.gui.xml") as UERoot;
            
            this.AddChild(mRoot);            
            Init();
        }
        protected override void FindCompment ()
        {
      
            btnClose = mRoot.GetUI("BtnClose") as UETextButton;
            recommendServerItem = mRoot.GetUI("huobaotuijian") as UECanvas;
            lastLoginServerItem = mRoot.GetUI("shangcidenglu") as UECanvas;
            serverItemTemplate = mRoot.GetUI("serverItemTemplate") as UECanvas;
            
            leftXuanqu = mRoot.GetUI("fwqxuanqu") as UECanvas;
            rightContentPanel = mRoot.GetUI("waikuang") as UECanvas;
            serverScroll = mRoot.GetUI("xuanquliebiao") as UEScrollPan;
            serverRangeTemplate = serverScroll.GetUI("xuanqu") as UEToggleButton;
            mHasFindCompment = true;
            
        }

        #region 客户端初始化
        public override void Init ()
        {      
        

            if (!mHasFindCompment) {
                FindCompment ();
            }

            // UI编辑器编辑UI
            btnClose.OnTouchClick = onClose;
            btnClose.SetSound("s_closezhicaidan");

            recommendServerItem.Visible = true;
            // Both templates stay hidden; only their clones are shown, and clearSiblingExclude
            // keeps the templates while removing the rest.
            serverItemTemplate.Visible = false;
            serverRangeTemplate.Visible = false;
            // The pane calls onEnter to create a row when it scrolls into view and onExit to
            // remove it, so rows exist only while visible.
            serverScroll.OnChildEnterBounds = onEnter;
            serverScroll.OnChildExitBounds = onExit;
            serverScroll.OnStop = onStop;
            //区间信息
            InitServer();

            //刷新列表
            refreshCoroutine = GameSystem.GetInstance().StartCoroutine(refreshServerList());
        }

        IEnumerator refreshServerList()
        {
            // The loop never ends on its own, and the first request fires only after a full 30
            // second wait.
            while (true)
            {
                yield return new WaitForSeconds(REFRESH_INTERVAL);
                GameLogic.Instance.mLoginEventEntity.mLoginRegistEntity.GetServerListRequest();
            }
        }

        public override void UnInit ()
        {
            GameSystem.GetInstance().StopCoroutine(refreshCoroutine);

            btnClose.OnTouchClick = null;
            btnClose = null;

            serverScroll = null;
            mRoot = null;
        }
        #endregion

        /// <summary>
        /// Rebuilds the recommended, last-login and range lists from the current
        /// GameLogic.m_ServerListResponse.
        /// </summary>
        public void HandleServerListEvent()
        {
                    InitServer();
        }

        public override bool IsDynamicUI ()
        {
            return true;
        }

        public override bool IsFullScreen ()
        {
            return false;
        }
        
        protected override void CloseSelf ()
        {
                MFUIMgr.CloseUIPanel(GetID());
        }
        public override void Dispose( )
        {
            UnInit();
            base.Dispose();
        }

        #region 响应函数

        /// <summary>
        /// Closes the panel and returns to registration. The cached server list is cleared unless
        /// an SDK login activity is present; then the game and registration states are quit and
        /// registration is re-entered.
        /// </summary>
        private void onClose (DisplayNode sender)
        {
            CloseSelf();
            if (!SDKManager.getInstance().hasLoginSDKActivity())
            {
                GameLogic.m_ServerList =null;
            }
            GameLogic.Instance.QuitGame ();
            GameLogic.Instance.QuitRegist ();
            GameLogic.Instance.EnterRegist (true, false);
        }


        #region 区间及服务器信息
        private void InitServer ()
        {
            // 区间服务器信息
            List<ServerInfo> serverList = GameLogic.m_ServerListResponse.allServerList;
            // One helper fills the recommended slot and a fresh one fills the last-login slot;
            // with no data, the canvas is initialised empty.
            MFUIServerItem serverItem = new MFUIServerItem ();
            ServerInfo recommendSever=null;
            currentToggleBtn = null;
            if(serverList == null) {
                serverList = new List<ServerInfo>();
            }
            
            if(GameLogic.m_ServerListResponse.RecommendServer.Count>0)
            {         
                 recommendSever=GameLogic.m_ServerListResponse.RecommendServer[0];
            }    
            //推荐服务器处理
            if(recommendSever!=null){
                serverItem.Init (recommendSever.state,recommendSever.name, recommendSever.id,
                                             recommendServerItem);
            }else{
                 serverItem.Init (recommendServerItem); 
            }


            // 上次登陆处理
            serverItem = new MFUIServerItem ();
            if(GameLogic.m_ServerListResponse.visitedServerList.Count>0)
            {
                
                ServerInfo lastLoginServer=GameLogic.m_ServerListResponse.visitedServerList[0];
                
                 serverItem.Init (lastLoginServer.state,lastLoginServer.name, lastLoginServer.id,
                                             lastLoginServerItem);    
            }else{
                serverItem.Init (lastLoginServerItem);  
            }
            
            
            // 分组情况
            Dictionary<int, List<ServerInfo>> classify = new Dictionary<int, List<ServerInfo>> ();
            for (int i = 0; i < serverList.Count; i++) {
                ServerInfo info = serverList [i];
                // serverList 给进来的是所有数据
                /**
                        0xx01( S00)-0xx10( S09)
                        0xx11( S10)-0xx20( S19)
                        0xx21( S20)-0xx30( S29)
                        0xx31( S30)-0xx40( S39)
                */
                int index = 0;
                // Groups servers by the last three id digits. For example, id 12015 gives mod 15
                // and index (15+9)/10-1 = 1, labelled S011-S020, and ids 12011 to 12020 share that
                // group. A multiple of 1000 gives mod 0 and index -1.
                int mod = info.id % 1000;
                if (mod <= 0) {
                    index = mod / 10 - 1; 
                } else {
                    index = (mod + 9) / 10 - 1;
                }
                if (!classify.ContainsKey (index)) {
                    classify.Add (index, new List<ServerInfo> ());
                }
                List<ServerInfo> list = classify [index];

                // Only the first server for each id % 1000 value is kept in a group, so later
                // entries with the same suffix from other thousands are dropped.
                bool exist = false;
                foreach (ServerInfo item in list) {
                    if (item.id % 1000 == info.id % 1000) {
                        exist = true;
                        break;
                    }
                }

                if (!exist) {
                    classify [index].Add (info);
                }
            }
            // Groups are copied in the dictionary's enumeration order, which sets their row order
            // in the scroll pane.
            archiveList.Clear ();
            foreach (KeyValuePair<int, List<ServerInfo>> kv in classify) {
                archiveList.Add(new ServerClassify(){ClassifyIndex=kv.Key,ServerList=kv.Value});
                              
            }        
            // 移除除了模板之外的Item
            clearSiblingExclude (serverRangeTemplate);
            
            serverScroll.Initialize ((int)serverRangeTemplate.Width, (int)serverRangeTemplate.Height, archiveList.Count, 1);

            // With fewer than two groups, the left column is hidden and the right panel is
            // centred, e.g. a 1280 screen and an 800 panel give X = 240. Otherwise the panel sits
            // just right of the column.
            if (archiveList.Count < 2) {
                leftXuanqu.Visible = false;
                rightContentPanel.X = (MFUISystem.UIStage.SCREEN_WIDTH - this.rightContentPanel.Width) * 0.5f;
            } else {
                leftXuanqu.Visible = true;
                rightContentPanel.X = leftXuanqu.X + leftXuanqu.Width;
            }


        }
        #endregion
        #endregion
        #region 左侧区间列表滚动 OnChildEnterBounds OnChildExitBounds
        /// <summary>
        /// Handles a click on a range row's overlay canvas, whose container holds the toggle at
        /// child 0. A click on the already selected toggle only re-marks it. Otherwise the old
        /// toggle is unselected, rangeIndex is read from the toggle's Name, and the server entries
        /// are rebuilt from its UserData list.
        /// </summary>
        void OnBtnRangeClick (DisplayNode sender)
        {
            UECanvas node = sender as UECanvas;
            UEToggleButton toggleBtn = null;
            if (node == null) {
                return;
            }
            toggleBtn = node.Parent.GetChildAt (0) as UEToggleButton;
            if (toggleBtn == null) {
                return;
            }
            toggleBtn.IsSelect = true;
            if (toggleBtn == currentToggleBtn) {
                return;
            }
            // 取消上一次选中
            if (currentToggleBtn != null && !currentToggleBtn.IsDispose) {
                // IsDispose is checked because the previous toggle may belong to a row already
                // removed by onExit or clearSiblingExclude.
                currentToggleBtn.IsSelect = false;
            }
            List<ServerInfo> serverList = toggleBtn.UserData as List<ServerInfo>;
            currentToggleBtn = toggleBtn;
            int.TryParse (toggleBtn.Name, out rangeIndex);

            if (serverList != null) {
                // 移除除了模板之外的Item
                clearSiblingExclude (serverItemTemplate);
                // Entries go in two columns, each half the parent's width, and rows a fifth of its
                // height, centred in each cell; ten entries fill five rows. For example, i = 3
                // lands in column 1, row 1, at x = width + (width - template width)/2.
                float width = serverItemTemplate.Parent.Bounds.width * 0.5f;
                float height = serverItemTemplate.Parent.Bounds.height * 0.20f;
                for (int i = 0; i < serverList.Count && i < 10; i++) {
                    MFUIServerItem serverItem = new MFUIServerItem ();
                    ServerInfo info = serverList [i];
                    UECanvas item = serverItemTemplate.Clone () as UECanvas;
                     float x = (i % 2 == 0 ?  0: width) + (width - serverItemTemplate.Width) * 0.5f;
                    float y = (i / 2) * height + (height - serverItemTemplate.Height) * 0.5f;         
                    serverItemTemplate.Parent.AddChild (item);
                    item.Visible = true;
                    serverItem.Init (info.state,info.name, info.id, item);
                    item.SetLocation (x,  y);

                }
            }
        }

       /// <summary>
       /// Removes a row once it scrolls out of view; onEnter builds it again if it returns.
       /// </summary>
       private void onExit (int gx, int gy, DisplayNode obj)
        {
           
            
            if (obj != null){
                obj.RemoveFromParent(true);
            }

        }

       private UECanvas onEnter (int gx, int gy)
       {
           // The row coordinate gy is the group index; rows past the last group get null.
           int index = gy;
           
           if (index < archiveList.Count) {
               ServerClassify classifyServer = archiveList [index];
               
               UEToggleButton item = serverRangeTemplate.Clone () as UEToggleButton;
            
               UECanvas container = new UECanvas ();
               UECanvas btnCtn = new UECanvas ();
               
               btnCtn.Bounds = new Rectangle2D (0, 0, serverRangeTemplate.Width, serverRangeTemplate.Height);
               btnCtn.X = item.X;
               btnCtn.Y = item.Y;
               // 调整层级，btnCtn必须在btn的上层
               container.AddChildAt (item, 0);
               container.AddChildAt (btnCtn, 1);

               // The label shows the group's ten slots, e.g. ClassifyIndex 1 gives S011-S020.
               item.SetButtonText (string.Format ("S{0:D3}-S{1:D3}", classifyServer.ClassifyIndex * 10 + 1, classifyServer.ClassifyIndex * 10 + 10));
               item.UserData = classifyServer.ServerList;
               item.Visible = true;
               item.Name = classifyServer.ClassifyIndex.ToString ();
               btnCtn.OnTouchClick= OnBtnRangeClick;
               // 初始化选中第一个
               if (rangeIndex == classifyServer.ClassifyIndex || (index == 0 && rangeIndex == -1)) {
                   OnBtnRangeClick (btnCtn);
               }
               return container;
           }
           return null;
       }



        private void onStop (DisplayNode sender)
        {
            UIScrollBase.ScrollPosition position = (sender as UEScrollPan).GetScrollPosition ();
        }
        #endregion



        #region 服务器Item响应函数
      
/** 
 * 工具函数
 */
        #region 工具类函数

        /**
         * 除了模板之外的Item都移除
         */
        void clearSiblingExclude (DisplayNode node)
        {
            // Siblings are collected first and removed afterwards, so the child collection is not
            // changed while it is being enumerated.
            List<DisplayNode> removeChildren = new List<DisplayNode> ();
            foreach (DisplayNode child in node.Parent.GetChildren()) {
                if (child != node) {
                    removeChildren.Add (child);
                }
            }
            foreach (DisplayNode child in removeChildren) {
                child.RemoveFromParent (true);
            }
        }

        #endregion
        #endregion
}
