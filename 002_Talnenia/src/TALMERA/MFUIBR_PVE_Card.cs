/*
 * Full-screen panel of six Card objects cloned from one template canvas. After InitData, the cards
 * show their mZheng side for SHOWTIME and then run a chained scale-and-move animation; the first
 * OverXi event ends IsXiPai and starts the TIMECOUNT countdown. Clicking a card's mFan side
 * becomes a RequestPVECard call through mSysyem, and ClickIndex counts flips not yet finished.
 * Closing, by button or when the countdown runs out, either calls Close directly or first calls
 * RequestSurplusCard(true). UpDateDate then queues newly opened cards in ClosingCards, FanPai_Over
 * flips them one at a time, and Close's one-second timer finally raises DoClose.
 */
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
using System;
using System.Collections.Generic;

namespace TALMERA
{
    public class MFUIBR_PVE_Card : MFUIBattleResultPanel
    {
        /// <summary>
        /// Number of Card instances created. Their Index values run from 0 to 5.
        /// </summary>
        private const int CARDCOUNT = 6;
        /// <summary>
        /// Horizontal gap added between neighbouring cards' X positions.
        /// </summary>
        private const int CARDDISTANCE = 20;
        /// <summary>
        /// Countdown start. The label shows (int)remaining + 1, so 9.3 displays 10 and 0.2 displays
        /// 1.
        /// </summary>
        private const int TIMECOUNT = 10;
        /// <summary>
        /// Time the cards show mZheng before XiPai_Hide starts the animation.
        /// </summary>
        private const float SHOWTIME = 1f;
        private const float XITIME = 1f;
        /// <summary>
        /// Delay between Close and the DoClose event.
        /// </summary>
        private const float TIMECLOSE = 1f;

        private const string ROOT = "/ui_edit/xml/guanqia/ui_card.gui.xml";

        private const string CANVAS = "Cvs_jiesuan";
        private const string CANVAS_BG = "mid_bg";
        private const string CANVASCARD = "Cvs_card";

        private const string CISHUMIAN = "mianfeicishu";
        private const string CISHUVIP = "zengjiacishu";
        private const string UPDATETIME = "daojishi";
        private const string GOHOME = "Btn_back";

        private UECanvas mCanvas;
        private UECanvas mCanvas_BG;
        private UECanvas mCanvas_Card;

        private UELabel mLabel_CiShu_Mian;
        private UELabel mLable_CiShu_VIP;
        private UELabel mLabel_Time;
        private UETextButton mBtn_Close;

        /// <summary>
        /// Latest data, from InitData or UpDateDate. Null until InitData runs.
        /// </summary>
        private BRD_PVE mData;

        /// <summary>
        /// Seconds left in the countdown. It only decreases once IsXiPai is false.
        /// </summary>
        private float mLastTime;

        /// <summary>
        /// True from construction until the first OverXi. While true, clicks, the close button and
        /// OverFan are ignored.
        /// </summary>
        private bool IsXiPai;

        private float mShowTime;
        private float mXiTime;
        /// <summary>
        /// Set when closing waits for surplus cards. It blocks clicks and a second close request.
        /// </summary>
        private bool IsClosing;
        /// <summary>
        /// Position in ClosingCards of the next card to flip.
        /// </summary>
        private int ClosingIndex;
        /// <summary>
        /// Incremented for each request that leads to flips and decremented in FanPai_Over. Closing
        /// ends only once it reaches 0 or below.
        /// </summary>
        private int ClickIndex;
        /// <summary>
        /// Zero until Close sets it to 1. Example: with three frames of 0.4 it goes 0.6, 0.2, −0.2,
        /// and DoClose fires on the third. It stays at −0.2, so OnClose_Click's == 0 check ignores
        /// later presses.
        /// </summary>
        private float CloseTime;
        /// <summary>
        /// LoadFile runs first because it builds the cards that InitData later fills.
        /// </summary>
        public MFUIBR_PVE_Card()
        {
            LoadFile();
            Init();
            IsXiPai = true;
            mLastTime = TIMECOUNT;
            mShowTime = SHOWTIME;
            mXiTime = XITIME;
        }

        private List<Card> mCards = new List<Card>();
        /// <summary>
        /// Cards found newly opened while IsClosing. They are flipped in order, one per finished
        /// flip.
        /// </summary>
        private List<Card> ClosingCards = new List<Card>();

        #region Xi   

        public event CloseCard DoClose;
        /// <summary>
        /// Clears the close handler and each card's handlers before disposing the cards, so no
        /// animation callback reaches this panel afterwards.
        /// </summary>
        public override void Dispose()
        {
            DoClose = null;
            foreach (var i in mCards)
            {
                i.Dispose();
            }
            mCards.Clear();
        }
        /// <summary>
        /// The close timer runs every frame. The shuffle timer and the countdown are mutually
        /// exclusive, and the base update runs last.
        /// </summary>
        protected override void Update(float delatTime)
        {
            UpdateClose(delatTime);
            if (IsXiPai)
            {
                XiPai_Update(delatTime);
            }
            else
            {
                UpdateTime(delatTime);
            }

            base.Update(delatTime);
        }

        private void GoClose()
        {
            if (DoClose != null)
            {
                DoClose();
            }
        }
        /// <summary>
        /// Fires GoClose only on the frame that CloseTime crosses from above 0 to 0 or below.
        /// </summary>
        private void UpdateClose(float delatTime)
        {
            if (CloseTime > 0)
            {
                CloseTime -= delatTime;
                if (CloseTime <= 0)
                {
                    GoClose();
                }
            }
        }
        /// <summary>
        /// Calling Close again restarts the full one-second delay.
        /// </summary>
        public void Close()
        {
            CloseTime = TIMECLOSE;
        }

        public override bool IsFullScreen()
        {
            return true;
        }
        public override bool IsDynamicUI()
        {
            return base.IsDynamicUI();
        }

        private void LoadFile()
        {
            // Loads the layout and attaches it before FindCompment looks up the named widgets.
            this.mRoot = UIEditor.Instance.CreateFromFile(ROOT);
            this.AddChild(mRoot);
            FindCompment();
        }
        //查找View
        protected override void FindCompment()
        {
            mCanvas = mRoot.GetUI(CANVAS) as UECanvas;

            mLabel_CiShu_Mian = mRoot.GetUI(CISHUMIAN) as UELabel;
            mLable_CiShu_VIP = mRoot.GetUI(CISHUVIP) as UELabel;
            mLabel_Time = mRoot.GetUI(UPDATETIME) as UELabel;
            // Cleared so that nothing shows until the countdown starts.
            mLabel_Time.Text = string.Empty;

            mBtn_Close = mRoot.GetUI(GOHOME) as UETextButton;

            mBtn_Close.OnTouchClick = OnClose_Click;

            mCanvas_BG = mRoot.GetUI(CANVAS_BG) as UECanvas;
            mCanvas_Card = mRoot.GetUI(CANVASCARD) as UECanvas;
            // The template is hidden. Each Card clones it, makes the clone visible and adds it
            // under mCanvas_BG.
            mCanvas_Card.Visible = false;

            for (int i = 0; i < CARDCOUNT; i++)
            {
                Card card = new Card(i, mCanvas_Card);
                card.DoClick = DoClick;
                // DoClick is assigned, while the two events are subscribed. Card.Dispose clears
                // all three.
                card.OverXi += XiPai_Over;
                card.OverFan += FanPai_Over;
                mCards.Add(card);
                mCanvas_BG.AddChild(card.GetCanvas());
            }
        }

        #endregion
        /// <summary>
        /// Gives every card its data, shows mZheng, fills the counters and resets ClickIndex. The
        /// timers are not reset here.
        /// </summary>
        public void InitData(BRD_PVE data)
        {
            mData = data;
            foreach(var i in mCards)
            {
                i.InitData(data);
            }
            XiPai_Show();
            mLabel_CiShu_Mian.Text = mData.CiShu_Mian;
            mLable_CiShu_VIP.Text = mData.CiShu_Vip;
            ClickIndex = 0;
        }

        /// <summary>
        /// When not closing, each newly opened card flips at once. When closing, they are queued
        /// and only the first flips here. Example: cards 1, 3 and 4 open, so card 1 flips now and
        /// ClosingIndex becomes 1, and FanPai_Over later flips cards 3 and 4.
        /// </summary>
        public void UpDateDate(BRD_PVE data)
        {
            mData = data;
            foreach (var i in mCards)
            {
                if (IsClosing)
                {
                    if (i.UpdateData(data))
                    {
                        ClosingCards.Add(i);
                    }
                }
                else
                {
                    if (i.UpdateData(data))
                    {
                        i.UpdateUI();
                    }
                }
            }
            mLabel_CiShu_Mian.Text = mData.CiShu_Mian;
            mLable_CiShu_VIP.Text = mData.CiShu_Vip;
            if (IsClosing && ClosingCards.Count > 0)
            {
                ClosingIndex = 0;
                ClosingCards[ClosingIndex].UpdateUI();
                ClosingIndex++;
            }
        }

        /// <summary>
        /// When the time reaches 0 or below, the close logic runs once, because the outer check
        /// then fails on every later frame. The label is not updated on that frame.
        /// </summary>
        public void UpdateTime(float delatTime)
        {
            if (mLastTime > 0)
            {
                mLastTime -= delatTime;
                if (!IsClosing && mLastTime <= 0)
                {
                    // If cards remain, ask the server for them and count the pending flip.
                    // Otherwise close directly.
                    if (mData != null && mData.IsHaveCard)
                    {
                        IsClosing = true;
                        mSysyem.RequestSurplusCard(true);
                        ClickIndex++;
                    }
                    else
                    {
                        Close();
                    }
                }
                else
                {
                    mLabel_Time.Text = ((int)mLastTime + 1) + string.Empty;
                }
            }



        }

        /// <summary>
        /// Calls XiPai_Hide once, on the frame that mShowTime drops below 0.
        /// </summary>
        private void XiPai_Update(float delatTime)
        {
            if (mShowTime > 0)
            {
                mShowTime -= delatTime;
                if (mShowTime < 0)
                {
                    XiPai_Hide();
                }
            }
        }
        private void XiPai_Show()
        {
            foreach (var i in mCards)
            {
                i.ShowZheng();
            }
        }
        /// <summary>
        /// Starts each card's chain: scale to 0.1 wide showing mZheng, switch to mFan and scale
        /// back, move to TargetX, return to X, then raise OverXi.
        /// </summary>
        private void XiPai_Hide()
        {
            foreach (var i in mCards)
            {
                i.XiQian();
            }
        }
        /// <summary>
        /// The first OverXi from any card ends the shuffle phase; later ones change nothing.
        /// </summary>
        public void XiPai_Over()
        {
            if (IsXiPai)
            {
                IsXiPai = false;
            }
        }
        /// <summary>
        /// 翻拍动画播放完成通知
        /// </summary>
        public void FanPai_Over()
        {
            // Qian's move chain ends in FanWan, so during the shuffle each card raises OverFan
            // too. This guard keeps those events from decrementing ClickIndex.
            if (IsXiPai)
            {
                return;
            }
            ClickIndex--;
            // Example with ClickIndex 1 and three queued cards: each finished flip lowers it to 0,
            // −1 and −2. After the third flip the queue is exhausted, so Close runs.
            if (IsClosing)
            {
                if (ClosingCards.Count > ClosingIndex)
                {
                    ClosingCards[ClosingIndex].UpdateUI();
                    ClosingIndex++;
                }
                else if (ClickIndex <= 0)
                {
                    IsClosing = false;
                    Close();
                }
            }
        }

        private void OnClose_Click(DisplayNode sender)
        {
            // Ignored during the shuffle, while closing is already pending, or once Close has been
            // called.
            if (!IsXiPai && !IsClosing && CloseTime == 0)
            {
                if (mData != null && mData.IsHaveCard)
                {
                    IsClosing = true;
                    mSysyem.RequestSurplusCard(true);
                    ClickIndex++;
                }
                else
                {
                    Close();
                }
            }

        }
        /// <summary>
        /// Click requests are sent only after the shuffle and before closing, and each one counts
        /// as a pending flip.
        /// </summary>
        private void DoClick(int index)
        {
            if (!IsXiPai)
            {
                if (!IsClosing)
                {
                    mSysyem.RequestPVECard(index);
                    ClickIndex++;
                }
            }
        }

        public delegate void CloseCard();

        /// <summary>
        /// One clickable card. It owns a clone of the template canvas, its item display and its
        /// flip animations.
        /// </summary>
        public class Card
        {
            private const string ZHENG = "font";
            private const string FAN = "back";
            private const string CANVAS_ITEM = "cvs_item";
            private const string ITEM_NAME = "item_name";
            private const string EFFECT_PINZHI = "Effect_pinzhi";
            private const string ZUANSHI = "Cvs_jiage";
            private const string JIAGE = "jiage";

            private UECanvas mCanvas;
            private UECanvas mZheng;
            private UECanvas mFan;
            private UECanvas mItem;
            private UELabel mItem_Name;
            private UEImageBox mItem_Effect;
            private UECanvas mZuan;
            private UELabel mZuan_Num;
            /// <summary>
            /// Set on the first update where the server marks the card open. From then on, clicks
            /// on this card are ignored.
            /// </summary>
            private bool IsOpen;
            /// <summary>
            /// Replaced only when the incoming Cards list reaches this Index.
            /// </summary>
            private BRD_PVE.CardItem mData;
            public delegate void ClickCard(int index);
            public ClickCard DoClick;

            public int Index
            {
                get;
                private set;
            }
            /// <summary>
            /// Home X position. TargetX is the shared point that all cards move to during the
            /// shuffle.
            /// </summary>
            public float X;

            public float TargetX;
            public Card(int index, UECanvas root)
            {
                Index = index;
                mCanvas = root.Clone() as UECanvas;
                // Example with Width 100: (120 × 5 − 20) / 2 = 290, so every card gathers at the
                // template's X + 290.
                TargetX = mCanvas.X + ((mCanvas.Width + CARDDISTANCE) * 5 - 20) / 2;
                // Card i is shifted by i × (Width + 20). With Width 100 the offsets are 0, 120, …
                // 600.
                mCanvas.X += (mCanvas.Width + CARDDISTANCE) * index;
                X = mCanvas.X;
                mCanvas.Visible = true;
                LoadFile();
            }
            private void LoadFile()
            {
                mZheng = mCanvas.GetUI(ZHENG) as UECanvas;
                mFan = mCanvas.GetUI(FAN) as UECanvas;
                mFan.OnTouchClick = OnFan_Click;
                mItem = mCanvas.GetUI(CANVAS_ITEM) as UECanvas;
                mItem_Name = mCanvas.GetUI(ITEM_NAME) as UELabel;
                mItem_Effect = mCanvas.GetUI(EFFECT_PINZHI) as UEImageBox;
                mZuan = mCanvas.GetUI(ZUANSHI) as UECanvas;
                mZuan_Num = mCanvas.GetUI(JIAGE) as UELabel;
            }

            /// <summary>
            /// Rebuilds the item icon and name from mData and shows the price box only when
            /// NextPrice is not empty.
            /// </summary>
            public void InitData(BRD_PVE data)
            {
                if (Index < data.Cards.Count)
                {
                    mData = data.Cards[Index];
                }
                mItem.RemoveAllChildren();
                mItem_Name.Text = string.Empty;
                ItemBase i = ItemManager.getInstance.getItem(mData.ItemId);
                if (i != null)
                {
                    i.setItemNum(mData.ItemNum);
                    MFItem item = new MFItem(i);
                    mItem.AddChild(item);
                    mItem_Name.Text = i.getItemNameLang();
                }
                if (string.IsNullOrEmpty(data.NextPrice))
                {
                    mZuan.Visible = false;
                }
                else
                {
                    mZuan.Visible = true;
                    mZuan_Num.Text = data.NextPrice;
                }

            }

            /// <summary>
            /// Returns true only on the first update where mData is open and the local flag is not.
            /// On that call the price box is left unchanged.
            /// </summary>
            public bool UpdateData(BRD_PVE data)
            {
                bool IsClose = false;
                if (Index < data.Cards.Count)
                {
                    mData = data.Cards[Index];
                }

                if (mData.IsOpen == true && IsOpen == false)
                {
                    IsOpen = true;
                    IsClose = true;
                }
                else if (string.IsNullOrEmpty(data.NextPrice))
                {
                    mZuan.Visible = false;
                }
                else
                {
                    mZuan.Visible = true;
                    mZuan_Num.Text = data.NextPrice;
                }


                return IsClose;
            }
            /// <summary>
            /// Shows mData's item, plays the flip sound and starts FanQian. Qian's move chain then
            /// raises OverFan for the panel.
            /// </summary>
            public void UpdateUI()
            {
                mItem.RemoveAllChildren();
                mItem_Name.Text = string.Empty;
                ItemBase i = ItemManager.getInstance.getItem(mData.ItemId);
                if (i != null)
                {
                    i.setItemNum(mData.ItemNum);
                    MFItem item = new MFItem(i);
                    mItem.AddChild(item);
                    mItem_Name.Text = i.getItemNameLang();
                }
                SoundManager.GetInstance().PlaySound("s_flop");

                FanQian();
                
            }
            public void Dispose()
            {
                DoClick = null;
                OverXi = null;
                OverFan = null;
                mItem.RemoveAllChildren();
            }

            public UECanvas GetCanvas()
            {
                return mCanvas;
            }

            public void ShowZheng()
            {
                mZheng.Visible = true;
                mFan.Visible = false;
            }
            public void ShowFan()
            {
                mZheng.Visible = false;
                mFan.Visible = true;

            }
            /// <summary>
            /// Second move of the shuffle: slide to TargetX over 0.3, then Fen slides back.
            /// </summary>
            public void Ju(IActionCompment sender)
            {
                MoveAction action = new MoveAction();
                action.TargetX = TargetX;
                action.TargetY = mCanvas.Y;
                action.Duration = 0.3f;
                action.ActionFinishCallBack = Fen;
                action.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_IN_OUT;
                mCanvas.AddAction(action);
            }
            public void Fen(IActionCompment sender)
            {
                MoveAction action = new MoveAction();
                action.TargetX = X;
                action.TargetY = mCanvas.Y;
                action.Duration = 0.3f;
                action.ActionFinishCallBack = XiWan;
                action.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_IN_OUT;
                mCanvas.AddAction(action);
            }
            public delegate void XiPaiOver();
            public event XiPaiOver OverXi;
            /// <summary>
            /// Last step of the shuffle chain. It notifies the panel through OverXi.
            /// </summary>
            public void XiWan(IActionCompment sender)
            {
                if (OverXi != null)
                {
                    OverXi();
                }
            }

            /// <summary>
            /// Slides half a card width right over 0.2; Hou brings it back to X and then raises
            /// OverFan.
            /// </summary>
            void Qian()
            {
                MoveAction action = new MoveAction();
                action.TargetX = X + mCanvas.Width / 2;
                action.TargetY = mCanvas.Y;
                action.Duration = 0.2f;
                action.ActionFinishCallBack = Hou;
                action.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_IN_OUT;
                mCanvas.AddAction(action);
            }
            void Hou(IActionCompment sender)
            {
                MoveAction action = new MoveAction();
                action.TargetX = X;
                action.TargetY = mCanvas.Y;
                action.Duration = 0.2f;
                action.ActionFinishCallBack = FanWan;
                action.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_IN_OUT;
                mCanvas.AddAction(action);
            }
            public delegate void FanPaiOver();
            public event FanPaiOver OverFan;
            public void FanWan(IActionCompment sender)
            {
                if (OverFan != null)
                {
                    OverFan();
                }
            }
            /// <summary>
            /// Narrows the card to 0.1 width while Qian runs; XiHou then widens it showing mFan and
            /// continues with Ju.
            /// </summary>
            public void XiQian()
            {
                ShowZheng();
                Qian();
                ScaleAction qian = new ScaleAction();
                qian.ActionFinishCallBack = XiHou;
                qian.ScaleX = 0.1f;
                qian.ScaleY = 1f;
                qian.Duration = 0.2f;
                qian.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_IN_OUT;
                mCanvas.AddAction(qian);
            }
            public void XiHou(IActionCompment sender)
            {
                ShowFan();
                ScaleAction hou = new ScaleAction();
                hou.ScaleX = 1f;
                hou.ScaleY = 1f;
                hou.Duration = 0.2f;
                hou.ActionFinishCallBack = Ju;
                hou.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_IN_OUT;
                mCanvas.AddAction(hou);
            }

            /// <summary>
            /// Mirror of XiQian: mFan shows while the card narrows, and FanHou shows mZheng as it
            /// widens. The chain ends there without moving the card.
            /// </summary>
            public void FanQian()
            {
                ShowFan();
                Qian();
                ScaleAction qian = new ScaleAction();
                qian.ActionFinishCallBack = FanHou;
                qian.ScaleX = 0.1f;
                qian.ScaleY = 1f;
                qian.Duration = 0.2f;
                qian.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_IN_OUT;
                mCanvas.AddAction(qian);

            }
            public void FanHou(IActionCompment sender)
            {
                ShowZheng();
                ScaleAction hou = new ScaleAction();
                hou.ScaleX = 1f;
                hou.ScaleY = 1f;
                hou.Duration = 0.2f;
                hou.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_IN_OUT;
                mCanvas.AddAction(hou);
            }

            /// <summary>
            /// Reports the click only while the card is not yet open.
            /// </summary>
            private void OnFan_Click(DisplayNode sender)
            {
                if (IsOpen == false)
                {
                    if (DoClick != null)
                    {
                        DoClick(Index);
                    }
                }
            }
        }
    }
}
