/*
 * Drives the fighting-spirit panel. It loads its layout from XML and wires three tab buttons:
 * Summon and Equip share one bag page, paired with the summon or equip page, while Exchange shows
 * its own page. Server replies are routed by message id to refresh those pages. Summon replies put
 * placeholder items in free bag cells and queue SummonInfo entries, and Update pops one entry
 * every 0.3 seconds; popped entries with a cell play an effect, and the trailing entry with bag
 * index -1 finally sets the current summoner. Spirit icons fly along a three-point Bezier path
 * into their cells, and the root stays disabled until the counted flights land. Drag and drop
 * between bag and equip slots, and the tip dialogs, end in SpiritInfoClick, which sends the equip,
 * unequip, upgrade or convert request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Talnenia.Net;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Editor;
using CommonUI.Cell.Game;
using CommonLang;
using CommonUI.Loader;
using CommonUI.Layout;
using CommonUI.Gemo;
using Assets.Scripts.Game.Soul.Entity;
using CommonUI.Display;

namespace Assets.Scripts.Game.Soul
{
    /// <summary>
    /// OnClickMove passes this panel to TALMERADropManager.BeginDrop, and the MFUIIDrop members
    /// GetStage, GetGridList, GetBounds and ChildDrop are this panel's side of that drag.
    /// </summary>
    public class MFUISoulPanel : MFUIFormBase, IGuideComponent, MFUIIDrop
    {
        /// <summary>
        /// Root of the layout built in the constructor; flying clones are attached to it, and its
        /// Enable flag is what the summon replies turn off while flights run.
        /// </summary>
        public UERoot mRoot;

        /// <summary>
        /// Values double as tab ids: FindCompment stores them in each tab's UserData, OnTabOpen
        /// compares UserData with the tab id, and OnPanelOpen opens id 1, which is Summon.
        /// </summary>
        public enum TAB : uint
        {
            Summon = 1,
            Equip = 2,
            Exchange = 3,
        }
        /// <summary>
        /// Filled in FindCompment in the order Summon, Equip, Exchange; index i pairs with
        /// mImgTabHit[i] in UpdateMapButtonNotifyEvent and with tabSwitch[i] in OnPanelOpen, and
        /// SwitchSummonPage relies on index 0 being Summon.
        /// </summary>
        private List<UEToggleButton> btnTab = new List<UEToggleButton>();

        /// <summary>
        /// 战魂系统提示红点标签集
        /// </summary>
        private UEImageBox[] mImgTabHit = new UEImageBox[3];
        /// <summary>
        /// Changed only for ids accepted by Enum.IsDefined in OnTabOpen; OnClickMove allows
        /// dragging only while this is Equip, and Refresh picks the summon or equip page from it.
        /// </summary>
        public TAB currentTab = TAB.Summon;
        //提示框的父节点
        UECanvas CvsContainer;

        UETextButton btnClose;
        UETextButton btnRecharge;

        /// <summary>
        /// Currency labels whose UserTag holds the number last shown; RecCharacterInfo compares
        /// that number with the current count to decide whether to animate.
        /// </summary>
        UELabel mJinbiSZ;
        UELabel mZuanshiSZ;
        UELabel mBindZuanshiSZ;

        /// <summary>
        /// Second coin label, written together with mJinbiSZ but without a UserTag of its own.
        /// </summary>
        UELabel mJinbiSZ2;
        public UELabel mPiecesSZ;
        /// <summary>
        /// One of these two canvases is visible at a time: SetCurrencyVisible(0) shows the first
        /// for Summon and Equip, any other flag shows the second for Exchange.
        /// </summary>
        UECanvas mCvsCurrency1;
        UECanvas mCvsCurrency2;

        /// <summary>
        /// Red dot set by RefreshSoulTabStatus from soulTabNotify.soulEquipStatus.
        /// </summary>
        UEImageBox mImgEquipIcon;

        /// <summary>
        /// Flying icon clones, hidden after they land; they stay in the tree until Dispose removes
        /// and disposes each one.
        /// </summary>
        public List<UICompment> removeList = new List<UICompment>();
        /// <summary>
        /// One animator per currency label; RecCharacterInfo starts them and updateCharacterInfo
        /// reads them every frame.
        /// </summary>
        private NumberIncHelper mJinbiNumHelper = new NumberIncHelper();
        private NumberIncHelper mDiamondNumHelper = new NumberIncHelper();
        private NumberIncHelper mBindDiamondNumHelper = new NumberIncHelper();
        /// <summary>
        /// True while UpdateSimulateSummon is draining mAllSummonData; set by both summon replies
        /// and cleared when the queue is empty.
        /// </summary>
        public bool bSimulateSummon = false;

        /// <summary>
        /// First-in first-out queue of summon results. Entries with a bag index play an effect when
        /// popped, entries with index -1 are held in lastInfo, and each summon reply ends its batch
        /// with one such entry carrying the next summoner.
        /// </summary>
        private List<OneKeySummonResponse.SummonInfo> mAllSummonData = new List<OneKeySummonResponse.SummonInfo>();
        /// <summary>
        /// Seconds between pops of mAllSummonData, set to 0.3 by both summon replies and measured
        /// with Time.realtimeSinceStartup against mLastTriggerTime.
        /// </summary>
        private float mTriggerInterval = 0;
        private float mLastTriggerTime = 0;
        /// <summary>
        /// Cleared by UpdateAllowInput once real time passes it; zero means no deadline.
        /// </summary>
        private float mAllowEndTime;

        /// <summary>
        /// Item being dragged, hidden while the drag runs; ChildDrop shows it again, and
        /// ReplaceConfirm reads it after the confirm dialog and then clears it.
        /// </summary>
        private DisplayNode currentMoveItem;
        /// <summary>
        /// Handed out by GetGridList as the list of drop targets.
        /// </summary>
        public List<DisplayNode> rangeList = new List<DisplayNode>();
        /// <summary>
        /// Equip slot recorded when a drop lands on an occupied slot, kept for ReplaceConfirm.
        /// </summary>
        private int targetIndex;

        /// <summary>
        /// Message from a one-key summon reply, held until flyEndCallback shows it after the
        /// flights.
        /// </summary>
        private Message cacheTips = null;
        /// <summary>
        /// flyTempStep counts landings in SummonSpiritActionStopCallback, and flyEndCallback runs
        /// when it reaches flyCount; a flyCount of 0 turns the check off.
        /// </summary>
        private int flyCount;//飞行效果数
        private int flyTempStep;//记录飞行步数

        /// <summary>
        /// Edit names compared in ChildDrop and GetEquipCanvas: a node named UE_CVS_BAG is the bag
        /// area, any other node is an equip slot.
        /// </summary>
        public string UE_CVS_BAG = "Cvs_beibaoge";
        public string UE_CVS_BAGRID = "Cvs_beibao";
        public string UE_CVS_EQUIP = "Cvs_soul";
        /// <summary>
        /// Pages are created once in FindCompment and reused on every tab switch; the bag page is
        /// shared by Summon and Equip, and setView hands it the summon or equip page.
        /// </summary>
        Assets.Scripts.Game.Soul.Entity.UISoulBagPage uiSoulBagPage;
        public UISoulSummonPage uiSoulSummonPage;
        Assets.Scripts.Game.Soul.Entity.UISoulEquipPage uiSoulEquipPage;
        Assets.Scripts.Game.Soul.Entity.UISoulExchangePage uiSoulExchangePage;
        public Assets.Scripts.Game.Soul.Entity.UISoulDialogPage spiritDialogUI;
        public Assets.Scripts.Game.Soul.Entity.UISoulCrystalPage crystalUI;
        public Assets.Scripts.Game.Soul.Entity.UISpiritConvertPage spiritConvertUI;

        /// <summary>
        /// Public; when it is DiamondSummon, flights start at the summon page's diamond point
        /// instead of the summoner's slot.
        /// </summary>
        public FightingSpiritSystem.SummonType summonType;
        /// <summary>
        /// Last popped entry with bag index -1, passed to continueSimulateSummon when the queue
        /// runs empty.
        /// </summary>
        OneKeySummonResponse.SummonInfo lastInfo;

        /// <summary>
        /// Builds the layout, sizes the panel to it, then runs FindCompment, which also subscribes
        /// to events and sends the initial data request.
        /// </summary>
        public MFUISoulPanel()
        {
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/Main.gui.xml");
            this.AddChild(mRoot);
            this.Bounds = mRoot.Bounds;
            FindCompment();
        }
        public override uint GetID()
        {
            return MFUIConstant.UI_ID_FightingSpiritPanel;
        }
        /// <summary>
        /// Empty override; Init calls base.BeginTutoial directly, so the base version still runs
        /// there.
        /// </summary>
        protected override void BeginTutoial()
        {

        }

        #region PRIVATE_METHOD
        /// <summary>
        /// Subscribes with +=, so each extra call would add another delivery of every message;
        /// FindCompment calls it once and Dispose undoes it through removeEventListener.
        /// </summary>
        public void addEventListener()
        {
            GameSystem.GetInstance().GetFightingSpiritSystem().OnRecvMsgHandler += OnReceiveMsgProcess;
            GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg += RecCharacterInfo;

            RegionUISystem mRegionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
            GameSystem.GetInstance().GetRegionUISystem().OnUpdateMapButtonHint += this.UpdateMapButtonNotifyEvent;
        }
        /// <summary>
        /// Called from Dispose to detach this panel from the three events subscribed in
        /// addEventListener.
        /// </summary>
        public void removeEventListener()
        {
            GameSystem.GetInstance().GetFightingSpiritSystem().OnRecvMsgHandler = null;
            GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg -= RecCharacterInfo;

            GameSystem.GetInstance().GetRegionUISystem().OnUpdateMapButtonHint -= this.UpdateMapButtonNotifyEvent;
        }

        /// <summary>
        /// Sets each tab's red dot from RegionUISystem.IsNormalHit, keyed by the tab Name. It must
        /// run after FindCompment assigns those names, so it is called at the end of FindCompment
        /// and again on every OnUpdateMapButtonHint.
        /// </summary>
        public void UpdateMapButtonNotifyEvent()
        {
            RegionUISystem mRegionUISystem = GameSystem.GetGameSystem<RegionUISystem>();

            for (int ii = 0; ii < btnTab.Count; ++ii)
            {
                mImgTabHit[ii].Visible = mRegionUISystem.IsNormalHit(btnTab[ii].Name);
            }
        }

        /// <summary>
        /// Tabs, labels and pages are looked up or built first; the data request and the red-dot
        /// update come last, once everything they touch exists.
        /// </summary>
        protected override void FindCompment()
        {
            addEventListener();

            // Each tab gets its TAB value as UserData and a fixed Name; onTabClick reads the
            // former and UpdateMapButtonNotifyEvent reads the latter.
            UEToggleButton tabButton = mRoot.GetUI("SZ_ZH") as UEToggleButton;
            tabButton.SetSound("s_biaoqian", DisplayStage.TouchType.TouchBegin);
            tabButton.UserData = TAB.Summon;
            tabButton.Name = "tab_soulSummon";
            tabButton.OnTouchBegin = onTabClick;
            btnTab.Add(tabButton);

            tabButton = mRoot.GetUI("SZ_ZB") as UEToggleButton;
            tabButton.SetSound("s_biaoqian", DisplayStage.TouchType.TouchBegin);
            tabButton.UserData = TAB.Equip;
            tabButton.Name = "tab_soulEquip";
            tabButton.OnTouchBegin = onTabClick;
            btnTab.Add(tabButton);

            tabButton = mRoot.GetUI("SZ_DH") as UEToggleButton;
            tabButton.SetSound("s_biaoqian", DisplayStage.TouchType.TouchBegin);
            tabButton.UserData = TAB.Exchange;
            tabButton.Name = "tab_soulShop";
            tabButton.OnTouchBegin = onTabClick;
            btnTab.Add(tabButton);

            // Indexes 0 to 2 match the order of btnTab.
            mImgTabHit[0] = mRoot.GetUI("Img_tixing1") as UEImageBox;
            mImgTabHit[1] = mRoot.GetUI("Img_tixing2") as UEImageBox;
            mImgTabHit[2] = mRoot.GetUI("Img_tixing3") as UEImageBox;

            btnClose = mRoot.GetUI("SY_GB") as UETextButton;
            btnClose.SetSound("s_closezhicaidan");
            CvsContainer = mRoot.GetUI("Z") as UECanvas;
            btnClose.OnTouchClick = OnBtn_Close;

            mJinbiSZ = mRoot.GetUI("lab_JB") as UELabel;
            mBindZuanshiSZ = mRoot.GetUI("lab_BZ") as UELabel;
            mZuanshiSZ = mRoot.GetUI("lab_ZS") as UELabel;
            btnRecharge = mRoot.GetUI("btn_recharge") as UETextButton;
            btnRecharge.OnTouchClick = OnRechageClick;

            mImgEquipIcon = mRoot.GetUI("Img_tixing") as UEImageBox;
            mJinbiSZ2 = mRoot.GetUI("lab_JB1") as UELabel;
            mPiecesSZ = mRoot.GetUI("lab_SP1") as UELabel;
            mCvsCurrency1 = mRoot.GetUI("SY") as UECanvas;
            mCvsCurrency2 = mRoot.GetUI("SY1") as UECanvas;
            // The null guards keep existing pages if this runs again, while the three dialog pages
            // below are rebuilt on every call.
            if (uiSoulBagPage == null)
            {
                uiSoulBagPage = new Assets.Scripts.Game.Soul.Entity.UISoulBagPage(this);
            }
            if (uiSoulSummonPage == null)
            {
                uiSoulSummonPage = new UISoulSummonPage(this);
            }
            if (uiSoulEquipPage == null)
            {
                uiSoulEquipPage = new Assets.Scripts.Game.Soul.Entity.UISoulEquipPage(this);
            }
            if (uiSoulExchangePage == null)
            {
                uiSoulExchangePage = new Assets.Scripts.Game.Soul.Entity.UISoulExchangePage();
            }
            spiritConvertUI = new Assets.Scripts.Game.Soul.Entity.UISpiritConvertPage(this);
            spiritDialogUI = new Assets.Scripts.Game.Soul.Entity.UISoulDialogPage(this);
            crystalUI = new Assets.Scripts.Game.Soul.Entity.UISoulCrystalPage(this);

            GameSystem.GetInstance().GetFightingSpiritSystem().requestFightingSpiritData();
            UpdateMapButtonNotifyEvent();
        }

        /// <summary>
        /// tabSwitch[i] shows or hides btnTab[i]; a shorter array leaves the remaining tabs
        /// unchanged, and null leaves all of them. The panel then opens Summon before the base
        /// handler runs.
        /// </summary>
        protected override void OnPanelOpen(bool[] tabSwitch)
        {
            if (tabSwitch != null)
            {
                for (int i = 0; i < btnTab.Count && i < tabSwitch.Length; i++)
                {
                    btnTab[i].Visible = tabSwitch[i];
                }
            }
            //默认打开召唤界面
            OpenTab(1);
            base.OnPanelOpen(tabSwitch);
        }

        /// <summary>
        /// Marks the tab whose UserData equals tabId as selected, then swaps the container content;
        /// an id outside TAB updates the selection but leaves the content and currentTab unchanged.
        /// </summary>
        protected override void OnTabOpen(uint tabId, uint lastTabId)
        {
            foreach (UEToggleButton tab in btnTab)
            {
                tab.IsSelect = (uint)tab.UserData == tabId;
            }
            if (Enum.IsDefined(typeof(TAB), tabId))
            {
                currentTab = (TAB)tabId;
                // Summon and Equip both show the shared bag page, and setView picks the page it
                // works with; only Equip opens the 3D character, so the other two tabs close it.
                switch (currentTab)
                {
                    case TAB.Summon:
                        uiSoulEquipPage.CloseCharacter3D();
                        uiSoulBagPage.setView(uiSoulSummonPage);
                        SetCurrencyVisible(0);
                        addCardPage(uiSoulBagPage);
                        break;
                    case TAB.Equip:
                        uiSoulBagPage.setView(uiSoulEquipPage);
                        SetCurrencyVisible(0);
                        uiSoulEquipPage.RequestData(0);
                        addCardPage(uiSoulBagPage);
                        uiSoulEquipPage.OpenCharacter3D();
                        break;
                    case TAB.Exchange:
                        uiSoulEquipPage.CloseCharacter3D();
                        SetCurrencyVisible(1);
                        // Exchange shows its own page instead of the bag page, together with the
                        // second currency canvas.
                        uiSoulExchangePage.RequestData(0);
                        addCardPage(uiSoulExchangePage);
                        break;
                }
            }
        }

        /// <summary>
        /// Called every frame from Update. For a single summon with a free cell the queue holds
        /// [result, next-summoner entry]. About 0.3 s after the reply the result plays its effect,
        /// at 0.6 s the next-summoner entry moves into lastInfo, and at 0.9 s the empty queue stops
        /// the run and passes lastInfo to continueSimulateSummon.
        /// </summary>
        private void UpdateSimulateSummon()
        {
            if (bSimulateSummon)
            {
                float deltaTime = Time.realtimeSinceStartup - mLastTriggerTime;
                if (deltaTime < mTriggerInterval)
                {
                    return;
                }
                // An empty queue ends the run; lastInfo is consumed once and then cleared.
                if (mAllSummonData == null || mAllSummonData.Count == 0)
                {
                    bSimulateSummon = false;
                    if (lastInfo != null)
                    {
                        continueSimulateSummon(lastInfo);
                        lastInfo = null;
                    }
                    return;
                }

                // Entries without a bag cell are not animated. When several have index -1 only the
                // last is kept, and in both summon replies that is the trailing next-summoner
                // entry.
                if (mAllSummonData[0].bagIndex != -1)
                {
                    uiSoulSummonPage.playEffect(mAllSummonData[0]);
                }
                else
                {
                    lastInfo = mAllSummonData[0];
                }

                // Pops the entry and restarts the timer, so one entry is handled per interval.
                mAllSummonData.RemoveAt(0);
                mLastTriggerTime = Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// For an entry with a spirit and a cell, tries the flight and falls back to writing the
        /// slot directly when no flight starts; for the trailing entry (null spirit, index -1)
        /// neither happens. In every case the entry's summonerId becomes the system's current
        /// summoner and the summon page is refreshed.
        /// </summary>
        public void continueSimulateSummon(OneKeySummonResponse.SummonInfo info)
        {
            if (!ExecuteOneSummonFlyEffect(info.summonerId, info.bagIndex, info.spiritInfo))
            {
                if (info.bagIndex >= 0 && info.spiritInfo != null)
                {
                    uiSoulBagPage.RefreshOneBagSlot((short)info.bagIndex, info.spiritInfo);
                }
            }

            SpiritSytemResponse data = GameSystem.GetInstance().GetFightingSpiritSystem().SpiritSystemData;
            data.summonerID = info.summonerId;
            uiSoulSummonPage.RefreshSummonSpirit();
        }

        /// <summary>
        /// Returns false with nothing changed when there is no summoner, spirit or root, no cell,
        /// or a cell that already holds more than the one placeholder. Otherwise it starts a 0.6 s
        /// flight and returns true, leaving the slot update to SummonSpiritActionStopCallback.
        /// </summary>
        private bool ExecuteOneSummonFlyEffect(int summonerId, int bagIndex, SpiritData info)
        {
            if (summonerId == 0 || info == null || mRoot == null)
            {
                return false;
            }

            // bagIndex < 0 is tested first, so the list is never indexed with -1.
            if (bagIndex < 0 || uiSoulBagPage.mCvsBagList[bagIndex].NumChildren > 1)
            {
                return false;
            }

            OneKeySummonResponse.SummonInfo data = new OneKeySummonResponse.SummonInfo(summonerId, bagIndex, info);
            UECanvas tempCanvas = null;

            // Both ends of the path are converted from global to root-local coordinates, because
            // the clone becomes a child of mRoot.
            Point2D startPoint = null;
            //取得召唤部位位置
            if (summonType == FightingSpiritSystem.SummonType.DiamondSummon)
            {
                startPoint = uiSoulSummonPage.GetDiamondSummonPoint();
            }
            else
            {
                SummonSlot slot = uiSoulSummonPage.GetSummonSlot(summonerId);
                startPoint = slot.mRoot.GetGlobalPoint();
            }
            startPoint = mRoot.GlobalToLocal(startPoint);

            //取得背包位置
            Point2D endPoint = null;
            // The clone of the bag cell template carries the spirit icon and is added to mRoot
            // rather than to the bag, so it sits in the same space as startPoint and endPoint.
            tempCanvas = uiSoulBagPage.CvsBag_Templete.Clone() as UECanvas;
            UECanvas bagCell = uiSoulBagPage.mCvsBagList[bagIndex] as UECanvas;
            endPoint = bagCell.GetGlobalPoint();
            endPoint = mRoot.GlobalToLocal(endPoint);

            tempCanvas.X = tempCanvas.Y = 0;
            tempCanvas.SetImage(GetImage("Icon/", info.itemSnap.getItemIcon()));
            mRoot.AddChild(tempCanvas);

            int borderOffsetX = 0;
            int borderOffsetY = 0;

            tempCanvas.SetLocation(startPoint.x + borderOffsetX, startPoint.y + borderOffsetY);

            // Middle path point: Vector3.left rotated about the z axis by a whole-degree angle
            // from 0 to 359 and scaled to 100, then offset from the start with x added and y
            // subtracted. Example: an angle of 90 gives (0, -100), so the point is (X, Y + 100).
            float angle = UnityEngine.Random.Range(0, 360);
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            Vector3 flyTargetPos = rotation * Vector3.left * 100;
            flyTargetPos.x += tempCanvas.X;
            flyTargetPos.y = tempCanvas.Y - flyTargetPos.y;

            // The three points are the start, the random detour and the target cell, in that
            // order.
            Vector2[] paths = new Vector2[3];
            paths[0] = new Vector2(tempCanvas.X, tempCanvas.Y);
            paths[1] = new Vector2(flyTargetPos.x, flyTargetPos.y);
            paths[2] = new Vector2(endPoint.x, endPoint.y);

            // UserData carries the result to the stop callback, which refreshes the slot from it.
            tempCanvas.UserData = data;
            MoveUIBaseTo(tempCanvas, SPIRIT_UI_MOVE_TYPE.MT_BEZIER, paths, 0.6f, SummonSpiritActionStopCallback);
            return true;
        }

        /// <summary>
        /// Runs when a flight ends: hides the clone and keeps it in removeList for Dispose, writes
        /// the spirit into its bag slot, and counts landings. Example: a one-key summon of 5 where
        /// 2 results found no cell sets flyCount to 3, and the third landing brings flyTempStep to
        /// 3 and calls flyEndCallback.
        /// </summary>
        public void SummonSpiritActionStopCallback(CommonUI.Action.IActionCompment sender)
        {
            UICompment tempComponent = sender as UICompment;
            if (tempComponent != null)
            {
                tempComponent.Visible = false;
                removeList.Add(tempComponent);
            }
            if (tempComponent.UserData == null)
            {
                return;
            }
            OneKeySummonResponse.SummonInfo data = tempComponent.UserData as OneKeySummonResponse.SummonInfo;
            uiSoulBagPage.RefreshOneBagSlot((short)data.bagIndex, data.spiritInfo);
            if (flyCount != 0)
            {
                flyTempStep++;
                if (flyCount == flyTempStep)
                {
                    flyEndCallback();
                }
            }
        }

        /// <summary>
        /// Shows the cached message once and re-enables the root that the summon reply disabled.
        /// </summary>
        private void flyEndCallback()
        {

            if (cacheTips != null)
            {
                HerosPrompt.Prompt(cacheTips);
                cacheTips = null;
            }
            mRoot.Enable = true;
        }

        public enum SPIRIT_UI_MOVE_TYPE
        {
            MT_LINE,//直线
            MT_BEZIER,//贝塞尔
        }
        /// <summary>
        /// Adds one movement action to uiTemp and returns true, or returns false without adding one
        /// when the path is unusable. A line move goes to vPath[0] and ignores interval; a Bezier
        /// move needs at least two points, uses them in order as path points over interval seconds
        /// with linear easing, and both kinds call callback when finished.
        /// </summary>
        public bool MoveUIBaseTo(UICompment uiTemp, SPIRIT_UI_MOVE_TYPE type, Vector2[] vPath, float interval, CommonUI.Action.ActionBase.ActionFinishHandler callback)
        {
            CommonUI.Action.ActionBase action = null;
            if (type == SPIRIT_UI_MOVE_TYPE.MT_LINE)
            {
                if (vPath == null)
                {
                    return false;
                }
                CommonUI.Action.MoveAction action1 = new CommonUI.Action.MoveAction();
                action1.TargetX = vPath[0].x;
                action1.TargetY = vPath[0].y;
                action1.ActionFinishCallBack = callback;
                action = action1;
            }
            else
            {
                if (vPath == null || vPath.Length < 2)
                {
                    return false;
                }
                BezierMove bz = new BezierMove();
                for (int i = 0; i < vPath.Length; i++)
                {
                    bz.AddPathPoint(vPath[i]);
                }
                bz.ActionFinishCallBack = callback;
                bz.Duration = interval;
                bz.TransitionsType = iTween.EaseType.linear;
                action = bz;
            }
            uiTemp.AddAction(action);
            return true;
        }

        //////////////////////////////
        //////////////////////////////MFUIIDrop
        public DisplayNode GetStage()
        {
            // The layout root serves as the drag stage.
            return mRoot;
        }

        public List<DisplayNode> GetGridList()
        {
            return rangeList;
        }

        /// <summary>
        /// Called when a drag ends. Dropping an item from an equip slot onto the bag unequips it,
        /// and dropping one from the bag onto a slot equips it; a drop within the same area, or on
        /// null, only shows the item again. currentMoveItem stays set, and ReplaceConfirm reads it
        /// if a confirmation dialog opens.
        /// </summary>
        public void ChildDrop(DisplayNode target)
        {
            if (currentMoveItem == null)
            {
                return;
            }
            if (target != null)
            {
                UECanvas tmpCanvas = target as UECanvas;
                FSItem tmpItem = currentMoveItem as FSItem;
                UECanvas tmpItemParent = tmpItem.Parent as UECanvas;
                // The two areas are told apart only by an EditName equal to UE_CVS_BAG, checked on
                // the target and on the item's current parent.
                if (tmpCanvas.EditName == UE_CVS_BAG && tmpItemParent.EditName != UE_CVS_BAG)
                {
                    //装备到背包 item 
                    onItemLandBag(tmpCanvas, tmpItem);
                }
                else if (tmpCanvas.EditName != UE_CVS_BAG && tmpItemParent.EditName == UE_CVS_BAG)
                {
                    //背包到装备 target
                    onItemLandEquip(tmpCanvas, tmpItem);
                }
            }
            currentMoveItem.Visible = true;
        }

        /// <summary>
        /// Finds the child named UE_CVS_EQUIP inside a slot canvas; a null canvas gives null.
        /// </summary>
        private UECanvas GetEquipCanvas(UECanvas canvas)
        {
            if (canvas != null)
            {
                return canvas.GetUI(UE_CVS_EQUIP) as UECanvas;
            }
            return null;
        }

        public Rectangle2D GetBounds()
        {
            return mRoot.Bounds;
        }

        /// <summary>
        /// The target is not used; the spirit's grooveId names what to unequip, and -1 is passed as
        /// the slot argument.
        /// </summary>
        private void onItemLandBag(UECanvas target, FSItem item)
        {
            SpiritInfoClick(UISoulDialogPage.FUNCTION_TYPE.FT_UNEQUIP, -1, item.mSpiritInfo.grooveId);
        }

        /// <summary>
        /// Three cases for a slot. A spirit with soulType 99 only shows an alert and sends nothing;
        /// an empty slot (no children) equips straight into target.UserTag; an occupied slot either
        /// asks for confirmation or equips directly.
        /// </summary>
        private void onItemLandEquip(UECanvas target, FSItem item)
        {
            if (target != null)
            {
                //检测战灵是否是智灵，如果是禁止穿戴
                if (item.mSpiritInfo.itemProp.soulType == 99)
                {
                    string EquipName = TextConstant.GetValue(TextConstantName.SPIRIT_WISDOM_NAME);
                    MFUIAlertManager.Instance.ShowAlert(string.Empty, string.Format(TextConstant.GetValue(TextConstantName.SPIRIT_NOT_EQUIP), EquipName), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
                }
                else if (target.NumChildren == 0)
                {
                    SpiritInfoClick(Assets.Scripts.Game.Soul.Entity.UISoulDialogPage.FUNCTION_TYPE.FT_EQUIP, target.UserTag, item.mSpiritInfo.itemIndex);
                }
                else
                {
                    targetIndex = target.UserTag;
                    FSItem replaceItem = uiSoulEquipPage.GetEquipSlotByIndex(target.UserTag);
                    // Confirmation is asked only when the slot holds an item and GetEquipSlotExist
                    // returns false for the dragged spirit's name and this slot. The dialog names
                    // both spirits as name + "lv" + level, and only ReplaceConfirm then sends the
                    // request.
                    if (replaceItem != null && !uiSoulEquipPage.GetEquipSlotExist(item.mSpiritInfo.itemSnap.getItemNameLang(), targetIndex))
                    {
                        MFUIAlertManager.Instance.ShowAlert(string.Empty, string.Format(TextConstant.GetValue(TextConstantName.SPIRIT_REPLACE_CONFIRM), item.mSpiritInfo.itemSnap.getItemNameLang() + "lv" + item.mSpiritInfo.level, replaceItem.mSpiritInfo.itemSnap.getItemNameLang() + "lv" + replaceItem.mSpiritInfo.level), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), ReplaceConfirm, TextConstant.GetValue(TextConstantName.BTN_CANCEL), null);
                    }
                    else
                    {
                        SpiritInfoClick(Assets.Scripts.Game.Soul.Entity.UISoulDialogPage.FUNCTION_TYPE.FT_EQUIP, targetIndex, item.mSpiritInfo.itemIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Confirm-button handler; it reuses targetIndex and currentMoveItem recorded when the drop
        /// happened, then clears the drag item.
        /// </summary>
        private void ReplaceConfirm(MFUIAlertViewNew sender)
        {
            FSItem item = currentMoveItem as FSItem;
            SpiritInfoClick(Assets.Scripts.Game.Soul.Entity.UISoulDialogPage.FUNCTION_TYPE.FT_EQUIP, targetIndex, item.mSpiritInfo.itemIndex);
            currentMoveItem = null;
        }

        private void cancelButton(MFUIAlertViewNew sender)
        {
            Debuger.Log("cancel");
        }

        /// <summary>
        /// 穿戴的战灵的点击事件
        /// </summary>
        /// <param name="Slot"></param>
        public void OnEquipIconClick(FSItem Slot)
        {
            SpiritData item = Slot.mSpiritInfo;
            if (item == null)
            {
                return;
            }
            Debuger.Log("OnEquipIconClick " + item.grooveId);
            // An equipped spirit opens the dialog with -1 as begin index and its grooveId as end
            // index, the value that FT_UNEQUIP and FT_UPGRADE send as grooveId.
            uint uiMask = 0xA;
            openTips(uiMask, item, -1, item.grooveId);
        }

        /// <summary>
        /// Dialog variant: attached to this panel, then filled by Show, with beginIndex and
        /// endIndex passed through unchanged.
        /// </summary>
        public void openTips(uint uMask, SpiritData info, int beginIndex = 0, int endIndex = 0)
        {
            if (spiritDialogUI == null)
            {
                return;
            }
            this.AddChild(spiritDialogUI);
            spiritDialogUI.Show(uMask, info, beginIndex, endIndex);
        }

        /// <summary>
        /// Crystal variant: filled by Show first, then attached.
        /// </summary>
        public void openTips(SpiritData mSpiritInfo, bool showBtn = true)
        {
            if (crystalUI == null)
            {
                return;
            }
            crystalUI.Show(mSpiritInfo, showBtn);
            this.AddChild(crystalUI);
        }

        /// <summary>
        /// 军械库战灵点击事件
        /// </summary>
        internal void OnBtnSpiritGridClick(FSItem Slot)
        {
            // Empty grid cells open nothing.
            if (Slot.IsEmpty())
            {
                return;
            }
            // Mask 4 for soulType 99 and 5 otherwise; the item index becomes the end index, the
            // value that FT_EQUIP and FT_CONVERT send.
            uint uiMark = 0;
            SpiritData mSpiritInfo = Slot.SpiritInfo;
            if (mSpiritInfo.itemProp.soulType == 99)
            {
                uiMark = 4; //智灵的Tips
            }
            else
            {
                uiMark = 5; //其他战灵的Tips
            }
            openTips(uiMark, mSpiritInfo, -1, Slot.mSpiritInfo.itemIndex);
        }

        /// <summary>
        /// 军械库拖拽
        /// </summary>
        /// <param name="sender"></param>
        internal void OnClickMove(DisplayNode sender)
        {
            // Dragging is ignored outside the Equip tab; the item is hidden and remembered until
            // ChildDrop shows it again.
            if (currentTab == TAB.Equip)
            {
                sender.Visible = false;
                currentMoveItem = sender;
                TALMERADropManager.GetInstance().BeginDrop(this, sender);
            }
        }

        //////////////////////////////
        //////////////////////////////ICallback
        /// <summary>
        /// 装备战灵
        /// </summary>
        public void SpiritInfoClick(UISoulDialogPage.FUNCTION_TYPE type, int beginIndex, int endIndex, int itemId = 0, int num = 0)
        {
            // beginIndex is the equip slot and endIndex the spirit's item or groove index;
            // FT_EQUIP passes them to requestEquipSpirit with endIndex first. FT_UPGRADE builds a
            // one-entry cost of itemId to num and sends its request from inside the callback given
            // to checkStuffIsEnough.
            switch (type)
            {
                case UISoulDialogPage.FUNCTION_TYPE.FT_EQUIP:
                    //发送装备申请
                    GameSystem.GetInstance().GetFightingSpiritSystem().requestEquipSpirit(endIndex, beginIndex);
                    break;
                case UISoulDialogPage.FUNCTION_TYPE.FT_UNEQUIP:
                    NetModule.SendProtocol(new UnEquipSpiritRequest() { grooveId = endIndex });
                    break;
                case UISoulDialogPage.FUNCTION_TYPE.FT_UPGRADE:
                    Dictionary<int, int> consumeData = new Dictionary<int, int>();
                    consumeData.Add(itemId, num);
                    RoleDataManager.getInstance().checkStuffIsEnough(consumeData, delegate ()
                    {
                        NetModule.SendProtocol(new UpgradeSpiritRequest() { grooveId = endIndex });
                    });
                    break;
                case UISoulDialogPage.FUNCTION_TYPE.FT_CONVERT:
                    // The index is narrowed to short for the request.
                    NetModule.SendProtocol(new ConvertRequest() { index = (short)endIndex });
                    break;
            }
        }

        #endregion

        #region EVENT
        /// <summary>
        /// Does nothing unless bOK. An empty quality list sends isExchange 1 and a non-empty one
        /// sends 0, and the list is attached in both cases.
        /// </summary>
        public void SpiritConvertOptionCallback(bool bOK, List<byte> list)
        {
            if (bOK)
            {
                OneKeyConvertRequest msg = new OneKeyConvertRequest();
                if (list.Count == 0)
                {
                    msg.isExchange = 1;
                }
                else
                {
                    msg.isExchange = 0;
                }
                msg.reqQualityList = list;
                NetModule.SendProtocol(msg);
            }
        }

        public void OnYijianzhuanhuaClick(DisplayNode sender)
        {
            this.AddChild(spiritConvertUI);
        }

        /// <summary>
        /// Per-frame order: input deadline, one summon-queue step, currency animation, then the bag
        /// page's own counters.
        /// </summary>
        protected override void Update(float delatTime)
        {
            UpdateAllowInput();
            UpdateSimulateSummon();
            updateCharacterInfo();
            uiSoulBagPage.UpdateNumHelper();
        }

        /// <summary>
        /// 协议消息处理
        /// </summary>
        /// <param name="protocol"></param>
        private void OnReceiveMsgProcess(Protocol protocol)
        {
            // Dispatches on message id. Each case downcasts with as and reads the result without a
            // null check, so each id must arrive as its matching response type.
            switch (protocol.MessageId())
            {
                // Full reload: Init updates counts, pages and the tutorial, then the equip red dot
                // is refreshed and the loading indicator hidden.
                case 9217:
                    Init();
                    RefreshSoulTabStatus();
                    MFUIAlertManager.ShowLoadings(false);
                    break;
                case 9221:
                    SummonResponse response = protocol as SummonResponse;
                    // Single summon: the result is queued only when GetFirstNullGrid finds a cell,
                    // and then an FSItem with no spirit set is placed there as a placeholder. The
                    // next-summoner entry is queued either way.
                    if (response.Opt() == 0)
                    {
                        SpiritData spirit = GameSystem.GetInstance().GetFightingSpiritSystem().GetLastSoulData();
                        // 首先将召唤者添加到summonInfo列表首位
                        int summonerId = GameSystem.GetInstance().GetFightingSpiritSystem().mSpiritSystemReponse.summonerID;
                        OneKeySummonResponse.SummonInfo summonInfo = new OneKeySummonResponse.SummonInfo(summonerId, -1, spirit);

                        //播放一个动画 随后整个控件切换到另外有动画
                        short bagNull = uiSoulBagPage.GetFirstNullGrid();
                        if (bagNull != -1)
                        {
                            summonInfo.bagIndex = bagNull;
                            FSItem item = new FSItem(this);
                            uiSoulBagPage.mCvsBagList[bagNull].AddChild(item);
                            // Placeholder offset inside the cell, the same one the one-key path
                            // uses.
                            item.X = 8;
                            item.Y = 13;
                            mAllSummonData.Add(summonInfo);
                        }
                        summonInfo = new OneKeySummonResponse.SummonInfo(response.nextSummonerId, -1, null);
                        mAllSummonData.Add(summonInfo);

                        mLastTriggerTime = Time.realtimeSinceStartup;
                        mTriggerInterval = 0.3f;
                        bSimulateSummon = true;
                        // When a cell was found, input stays off until the single flight ends
                        // (flyCount 1) and flyEndCallback runs.
                        mRoot.Enable = bagNull == -1;
                        flyCount = bagNull != -1 ? 1 : 0;
                        flyTempStep = 0;

                        RefreshTitleData();
                        RefreshOneKeyConvertButton();
                    }
                    break;
                case 9235:
                    // One-key summon: flyCount starts at the number of results and drops by one
                    // for each result that finds no cell; those results keep bagIndex -1 and are
                    // never flown. Each placed result gets an FSItem already showing its spirit.
                    OneKeySummonResponse summonResponse = protocol as OneKeySummonResponse;
                    if (summonResponse.Success)
                    {
                        if (summonResponse.summonInfoList.Count > 0)
                        {
                            flyCount = summonResponse.summonInfoList.Count;//飞行效果数
                            flyTempStep = 0;//记录飞行步数
                        }
                        for (int index = 0; index < summonResponse.summonInfoList.Count; index++)
                        {
                            // Each loop adds a placeholder to the cell it gets, so every result in
                            // the batch that finds a free cell receives a different one.
                            short bagIndex = uiSoulBagPage.GetFirstNullGrid();
                            summonResponse.summonInfoList[index].bagIndex = bagIndex;
                            if (bagIndex == -1)
                            {
                                flyCount--;
                                continue;
                            }
                            mRoot.Enable = false;
                            FSItem item = new FSItem(this);
                            item.SetSpiritInfo(summonResponse.summonInfoList[index].spiritInfo);
                            item.X = 8;
                            item.Y = 13;
                            uiSoulBagPage.mCvsBagList[bagIndex].AddChild(item);
                        }
                        // Trailing entry with the summoner id and no spirit; its index -1 makes it
                        // lastInfo at the end of the run.
                        OneKeySummonResponse.SummonInfo summonInfo = new OneKeySummonResponse.SummonInfo(summonResponse.summonerId, -1, null);
                        summonResponse.summonInfoList.Add(summonInfo);
                        mAllSummonData.AddRange(summonResponse.summonInfoList);
                        mLastTriggerTime = Time.realtimeSinceStartup;
                        mTriggerInterval = 0.3f;
                        bSimulateSummon = true;

                        RefreshTitleData();
                        RefreshOneKeyConvertButton();
                    }
                    //将成就提示的消息记录下，待动画后提示
                    if (summonResponse.msgData != null)
                    {
                        // Stored even when Success is false; flyEndCallback shows it only when the
                        // landing count reaches flyCount.
                        cacheTips = summonResponse.msgData;
                    }
                    break;
                // Single convert: the bag page plays its own fly effect from the reply.
                case 9223:
                    ConvertResponse convertResponse = protocol as ConvertResponse;
                    uiSoulBagPage.ExecuteOneConvertFlyEffect(convertResponse);
                    uiSoulBagPage.RefreshSpiritStorage();
                    RefreshOneKeyConvertButton();
                    break;
                case 9225:
                    OneKeyConvertResponse oneKeyConvertResponse = protocol as OneKeyConvertResponse;
                    uiSoulBagPage.ProcessMsgOneKeyConvert(oneKeyConvertResponse);
                    uiSoulBagPage.RefreshSpiritStorage();
                    RefreshOneKeyConvertButton();
                    break;
                // Pages refresh only on Opt 0, while the convert button is refreshed whatever the
                // outcome.
                case 9233:
                    EquipSpiritResponse equipResponse = protocol as EquipSpiritResponse;
                    if (equipResponse.Opt() == 0)
                    {
                        uiSoulEquipPage.RefreshSpiritEquip();
                        uiSoulBagPage.RefreshSpiritStorage();
                    }
                    RefreshOneKeyConvertButton();
                    break;
                case 9237:
                    UnEquipSpiritResponse unequipResponse = protocol as UnEquipSpiritResponse;
                    if (unequipResponse.Opt() == 0)
                    {
                        uiSoulEquipPage.RefreshSpiritEquip();
                        uiSoulBagPage.RefreshSpiritStorage();
                        RefreshOneKeyConvertButton();
                    }
                    break;
                // On success the counts, title and equip page refresh, then the open dialog is
                // refreshed with the returned spirit.
                case 9239:
                    UpgradeSpiritResponse upgradeResponse = protocol as UpgradeSpiritResponse;
                    if (upgradeResponse.Opt() == 0)
                    {
                        SetFightSpiritCount();
                        RefreshTitleData();
                        uiSoulEquipPage.RefreshSpiritEquip();
                        if (spiritDialogUI != null)
                        {
                            spiritDialogUI.Refresh(upgradeResponse.spiritInfo);
                        }
                    }
                    break;
                case 5905:
                    uiSoulExchangePage.Init();
                    RefreshTitleData();
                    RefreshOneKeyConvertButton();
                    break;
                case 5907:
                    SetFightSpiritCount();
                    RefreshTitleData();
                    break;
                case 9241:
                    uiSoulBagPage.RefreshSpiritStorage();
                    break;
                case 9253:
                    //刷新Tab标志状态
                    RefreshSoulTabStatus();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 刷新战魂Tab状态
        /// </summary>
        private void RefreshSoulTabStatus()
        {
            // A null notify leaves the dot as it was; status 0 shows it and any other value hides
            // it.
            SoulTabNotify notify = GameSystem.GetInstance().GetFightingSpiritSystem().soulTabNotify;
            if (notify != null)
            {
                if (notify.soulEquipStatus == 0)
                {
                    //显示红点
                    mImgEquipIcon.Visible = true;
                }
                else
                {
                    //隐藏红点
                    mImgEquipIcon.Visible = false;
                }
            }
        }

        /// <summary>
        /// 刷新一键炼魂按钮状态
        /// </summary>
        public void RefreshOneKeyConvertButton()
        {
            uiSoulBagPage.RefreshOneKeyConvertButton();
        }

        /// <summary>
        /// Pushes item counts to the system, refreshes the title and pages, then starts the
        /// tutorial through the base class.
        /// </summary>
        public override void Init()
        {
            SetFightSpiritCount();
            this.Refresh();
            base.BeginTutoial();
        }

        /// <summary>
        /// Pushes the two item counts into FightingSpiritSystem; called by Init, on a successful
        /// upgrade and on message 5907.
        /// </summary>
        public void SetFightSpiritCount()
        {
            GameSystem.GetInstance().GetFightingSpiritSystem().SetSpiritCount(GetSpiritCount());
            GameSystem.GetInstance().GetFightingSpiritSystem().SetSpiritChipCount(GetSpiritChipCount());
        }

        public int GetSpiritCount()
        {
            return RoleDataManager.getInstance().getItemCount(20100007);
        }

        /// <summary>
        /// 战灵碎片的数量
        /// </summary>
        /// <returns></returns>
        public int GetSpiritChipCount()
        {
            return RoleDataManager.getInstance().getItemCount(20100006);
        }

        /// <summary>
        /// Opens Summon through the same path as a tap, since btnTab[0] is the Summon tab.
        /// </summary>
        public void SwitchSummonPage()
        {
            onTabClick(btnTab[0]);
        }

        private void OnRechageClick(DisplayNode sender)
        {
            VIPSystem mVIPSystem = GameSystem.GetGameSystem<VIPSystem>();
            mVIPSystem.OpenRechargePanel();
        }

        /// <summary>
        /// Selects only the tapped tab and opens the tab id stored in its UserData.
        /// </summary>
        private void onTabClick(DisplayNode sender)
        {
            UEToggleButton tab = sender as UEToggleButton;
            foreach (UEToggleButton tempTab in btnTab)
            {
                tempTab.IsSelect = tempTab == tab ? true : false;
            }
            TAB tabType = (TAB)(uint)tab.UserData;
            OpenTab((uint)tabType);
        }

        /// <summary>
        /// Builds a sprite layout from effect files under
        /// /dynamic/zhanhun/effect/&lt;folderName&gt;/output/ and assigns it to img.
        /// </summary>
        public void CreateMeta(UEImageBox img, string folderName, string xmlName, string cpjName)
        {
            CSpriteMeta tempMeta = MFUICommon.CreateCSpriteMeta(xmlName, "/dynamic/zhanhun/effect/" + folderName + "/output/", cpjName);
            UILayout layout = new UILayout(UILayoutStyle.Style.S_SINGLE_IMAGE);
            layout.InitFromSprite(UILayoutStyle.Style.S_SPRITE, tempMeta);
            img.Layout = layout;
        }

        /// <summary>
        /// A flag of 0 shows the first currency canvas; any other value shows the second.
        /// </summary>
        private void SetCurrencyVisible(byte flag)
        {
            if (flag == 0)
            {
                mCvsCurrency1.Visible = true;
                mCvsCurrency2.Visible = false;
            }
            else
            {
                mCvsCurrency1.Visible = false;
                mCvsCurrency2.Visible = true;
            }
        }

        private void OnBtn_Close(CommonUI.Node.DisplayNode sender)
        {
            CloseSelf();
        }

        /// <summary>
        /// Keeps one page in the container by clearing it before adding panel; a null panel leaves
        /// the current page in place.
        /// </summary>
        private void addCardPage(DisplayNode panel)
        {
            if (panel != null)
            {
                CvsContainer.RemoveAllChildren(false);
                CvsContainer.AddChild(panel);
            }
        }

        /// <summary>
        /// Title and bag always refresh; the Summon tab refreshes the summon page, and any other
        /// tab, Exchange included, refreshes the equip page.
        /// </summary>
        public void Refresh()
        {
            RefreshTitleData();
            uiSoulBagPage.RefreshSpiritStorage();
            if (currentTab == TAB.Summon)
            {
                uiSoulSummonPage.RefreshSummonSpirit();
            }
            else
            {
                uiSoulEquipPage.RefreshSpiritEquip();
            }
        }

        /// <summary>
        /// CharacterInfoMsg中的属性刷新
        /// </summary>
        public void RecCharacterInfo()
        {
            // UserTag holds the value currently on the label, so each animation starts from what
            // is shown, even mid-animation. Example: the label shows 100 and coins are now 250, so
            // mJinbiNumHelper runs from 100 to 250 and updateCharacterInfo writes each step back.
            int jinbiLastValue = (int)mJinbiSZ.UserTag;
            int jinbiValue = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN);

            int zuanshiLastValue = (int)mZuanshiSZ.UserTag;
            int zuanshiValue = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND);

            int bindZuanshiLastValue = (int)mBindZuanshiSZ.UserTag;
            int bindZuanshiValue = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND);

            if (jinbiLastValue != jinbiValue)
            {
                mJinbiNumHelper.Start(Time.realtimeSinceStartup, jinbiLastValue, jinbiValue);
            }
            if (zuanshiLastValue != zuanshiValue)
            {
                mDiamondNumHelper.Start(Time.realtimeSinceStartup, zuanshiLastValue, zuanshiValue);
            }
            if (bindZuanshiLastValue != bindZuanshiValue)
            {
                mBindDiamondNumHelper.Start(Time.realtimeSinceStartup, bindZuanshiLastValue, bindZuanshiValue);
            }

            // The equip page is reinitialised and its VIP level updated on every character info
            // message.
            if (uiSoulEquipPage != null)
            {
                uiSoulEquipPage.Init();
            }

            if (uiSoulEquipPage != null)
            {
                uiSoulEquipPage.updateEquipVipLevel();
            }
        }

        /// <summary>
        /// Called every frame; only active helpers are written, and UserTag is kept equal to the
        /// text so RecCharacterInfo can start the next run from it.
        /// </summary>
        public void updateCharacterInfo()
        {
            if (this.mJinbiNumHelper.Acitive)
            {
                int jinbi = mJinbiNumHelper.GetCurNumber(Time.realtimeSinceStartup);

                mJinbiSZ.Text = FormatValue(jinbi);
                mJinbiSZ2.Text = FormatValue(jinbi);
                mJinbiSZ.UserTag = jinbi;
            }
            if (this.mDiamondNumHelper.Acitive)
            {
                int zuanshi = mDiamondNumHelper.GetCurNumber(Time.realtimeSinceStartup);

                mZuanshiSZ.Text = FormatValue(zuanshi);
                mZuanshiSZ.UserTag = zuanshi;
            }
            if (this.mBindDiamondNumHelper.Acitive)
            {
                int bindZuanshi = mBindDiamondNumHelper.GetCurNumber(Time.realtimeSinceStartup);

                mBindZuanshiSZ.Text = FormatValue(bindZuanshi);
                mBindZuanshiSZ.UserTag = bindZuanshi;
            }
        }

        /// <summary>
        /// Sets labels and UserTag to the current counts at once, without animation, so a later
        /// RecCharacterInfo finds no difference for these values.
        /// </summary>
        public void RefreshTitleData()
        {

            mJinbiSZ.Text = FormatValue(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));
            mJinbiSZ2.Text = FormatValue(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));
            mJinbiSZ.UserTag = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN);

            mZuanshiSZ.Text = FormatValue(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND));
            mZuanshiSZ.UserTag = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND);

            mBindZuanshiSZ.Text = FormatValue(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND));
            mBindZuanshiSZ.UserTag = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND);

            mPiecesSZ.Text = GetSpiritChipCount().ToString();
            if (uiSoulBagPage != null)
            {
                uiSoulBagPage.updateSoulNumber();
            }
        }

        public string FormatValue(int number)
        {
            return TextConstant.NumberToString(number);
        }

        /// <summary>
        /// 令操作解禁
        /// </summary>
        private void UpdateAllowInput()
        {
            // Resets the deadline once real time passes it; values of 0 or below are left alone.
            if (mAllowEndTime > 0 && Time.realtimeSinceStartup > mAllowEndTime)
            {
                mAllowEndTime = 0f;
            }
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="path">图片路径</param>
        /// <param name="name">图片名</param>
        /// <returns></returns>
        public Image GetImage(string path, string name)
        {
            // The path is root + "/" + path + name + ".png"; with path "Icon/" and a name n, as
            // ExecuteOneSummonFlyEffect passes, that gives <root>/Icon/n.png.
            AbstractLoader loader = CommonUI.Editor.UIEditor.Instance.AddImage(name);
            string tempPath = CommonUI.Editor.UIEditor.Instance.GetRoot() + "/" + path + name + ".png";
            Image image = loader.GetImage(tempPath);
            return image;
        }

        #endregion
        /// <summary>
        /// Unsubscribes first so no further message reaches the panel while it is torn down. It
        /// then unhooks the buttons, disposes the flying clones held in removeList, clears the
        /// queues, and removes and disposes every page before base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            removeEventListener();
            mRoot = null;
            CvsContainer = null;
            mJinbiSZ = null;
            mZuanshiSZ = null;
            mJinbiNumHelper = null;
            mDiamondNumHelper = null;
            mJinbiSZ = null;
            mZuanshiSZ = null;
            for (int i = 0; i < btnTab.Count; i++)
            {
                btnTab[i].OnTouchClick = null;
                btnTab[i] = null;
            }
            btnTab.Clear();
            btnTab = null;
            btnRecharge.OnTouchClick = null;
            btnRecharge = null;
            btnClose.OnTouchClick = null;
            btnClose = null;
            for (int i = 0; i < removeList.Count; i++)
            {
                removeList[i].UserData = null;
                removeList[i].RemoveAllChildren(true);
                removeList[i].RemoveFromParent(true);
                removeList[i].Dispose();
            }
            removeList.Clear();
            removeList = null;
            mAllSummonData.Clear();
            mAllSummonData = null;
            for (int i = 0; i < rangeList.Count; i++)
            {
                rangeList[i] = null;
            }
            rangeList.Clear();
            rangeList = null;
            currentMoveItem = null;
            if (uiSoulBagPage != null)
            {
                uiSoulBagPage.RemoveFromParent();
                uiSoulBagPage.Dispose();
                uiSoulBagPage = null;
            }
            if (uiSoulSummonPage != null)
            {
                uiSoulSummonPage.RemoveFromParent();
                uiSoulSummonPage.Dispose();
                uiSoulSummonPage = null;
            }
            if (uiSoulEquipPage != null)
            {
                uiSoulEquipPage.RemoveFromParent();
                uiSoulEquipPage.Dispose();
                uiSoulEquipPage = null;
            }
            if (uiSoulExchangePage != null)
            {
                uiSoulExchangePage.RemoveFromParent();
                uiSoulExchangePage.Dispose();
                uiSoulExchangePage = null;
            }
            if (spiritDialogUI != null)
            {
                spiritDialogUI.RemoveFromParent();
                spiritDialogUI.Dispose();
                spiritDialogUI = null;
            }
            if (crystalUI != null)
            {
                crystalUI.RemoveFromParent();
                crystalUI.Dispose();
                crystalUI = null;
            }
            if (spiritConvertUI != null)
            {
                spiritConvertUI.RemoveFromParent();
                spiritConvertUI.Dispose();
                spiritConvertUI = null;
            }
            base.Dispose();
        }

        /// <summary>
        /// Delegates to the bag page; returns null once Dispose has cleared it.
        /// </summary>
        public UICompment GetItemComponent(int itemId)
        {
            if (uiSoulBagPage != null)
            {
                return uiSoulBagPage.GetItemComponent(itemId);
            }
            return null;
        }
    }
}
