/*
 * Builds a modal tip for putting one bag item up for auction: how many to sell, two prices, a
 * listing-duration choice with its fee, and a broadcast toggle. The constructor loads the layout
 * and binds its widgets. SetContent must then be called to reset the form, fill in the item and
 * play the open animation. While the tip is open, Update rewrites both price fields every frame to
 * keep them in range. The auction button reads the form, sends the request to the auction house
 * system and plays the close animation, after which the tip removes itself from its parent.
 */
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Game.Guild.Overview;
using System;
using CommonUI.Action;

namespace Assets.Scripts.Game.AuctionHouse
{
    public class UIAuctionHouseAuctionTip : MaskScreenUI
    {
        #region Tools 

        /// <summary>
        /// Layout root. It sits at the screen centre, and Show and Hide animate its scale.
        /// </summary>
        private UERoot mRoot;
        private UECanvas mMainCvs;
        private UECanvas CvsItem;
        private UELabel lbName;
        private UECanvas mCvsEquip;
        private UECanvas mCvsOther;
        private UELabel lbProf;
        private UELabel lbLevel;
        private UELabel lbItemType;
        private UETextInput textAuctionNum;
        private UETextButton btnAuctionAdd;
        private UETextButton btnAuctionSub;
        private UETextInput textOfferPrice;
        private UETextInput textPrice;
        private UELabel lbPoundage;
        private UELabel lbNotice;
        private UEToggleButton btnNotice;
        private UETextButton btnAuction;
        private UETextButton btnClose;

        /// <summary>
        /// Quantity currently chosen for sale. SetAuctionNumClick keeps it within 1..itemMaxNum.
        /// </summary>
        private int itemNum;        
        private int itemMaxNum;//取物品最大数量
        private int bagIndex;//取物品背包索引

        #endregion
        #region 拍卖定时几天
        /// <summary>
        /// The three duration toggles, each with UserTag 1..3. timeLimitFee holds the matching fee
        /// for each, by index.
        /// </summary>
        private UEToggleButton[] timeLimitAry = new UEToggleButton[3];
        /// <summary>
        /// Chosen duration tag (1..3) sent with the auction request. It defaults to 1 to match the
        /// first toggle, which reset selects.
        /// </summary>
        private byte timeLimitFlag = 1;
        private int[] timeLimitFee = new int[3];
        #endregion

        public UIAuctionHouseAuctionTip()
        {

            // The root is centred on the screen so that ResetPostiton can centre the main canvas
            // on it by using negative half extents.
            this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/paimaihang/TIPS_paimai.gui.xml");
            this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH,
                MFUISystem.UIStage.SCREEN_HEIGHT);
            this.mRoot.X = this.Bounds.width * 0.5f;
            this.mRoot.Y = this.Bounds.height * 0.5f;
            this.AddChild(this.mRoot);
            FindCompment();
        }

        private void ResetPostiton()
        {
            // Shifts the main canvas left and up by half its size so it is centred on the root,
            // which is already at the screen centre.
            this.mMainCvs.X = -this.mMainCvs.Bounds.width * 0.5f;
            this.mMainCvs.Y = -this.mMainCvs.Bounds.height * 0.5f;
            Show();
        }

        protected override void FindCompment()
        {
            #region 查找组件

            this.mMainCvs = this.mRoot.GetUI("Cvs_xinxi") as UECanvas;
            CvsItem = this.mRoot.GetUI("Cvs_Icon") as UECanvas;
            lbName = mRoot.GetUI("Txt_name") as UELabel;
            mCvsEquip = mRoot.GetUI("Cvs_zhuangbei") as UECanvas;
            mCvsOther = mRoot.GetUI("Cvs_qita") as UECanvas;

            lbProf = mRoot.GetUI("Txt_zhiye") as UELabel;
            lbLevel = mRoot.GetUI("Txt_dengji") as UELabel;
            lbItemType = mRoot.GetUI("Txt_leixing") as UELabel;

            textAuctionNum = mRoot.GetUI("Input_num") as UETextInput;
            // Numeric keyboard with a four-digit limit. The typed value is clamped only when input
            // finishes, through OnInputFinishCallback.
            textAuctionNum.InputType = UITextInput.KeyBoardType.InputTypeNumber;
            textAuctionNum.MaxLength = 4;
            textAuctionNum.OnInputFinishCallBack = OnInputFinishCallback;

            btnAuctionAdd = mRoot.GetUI("Btn_jia") as UETextButton;
            // Add and subtract share one handler, which tells them apart by comparing the sender.
            btnAuctionAdd.OnTouchClick = OnAuctionNumClick;

            btnAuctionSub = mRoot.GetUI("Btn_jian") as UETextButton;
            btnAuctionSub.OnTouchClick = OnAuctionNumClick;



            lbPoundage = this.mRoot.GetUI("Txt_shouxufei") as UELabel;
            lbNotice = mRoot.GetUI("Img_guangbo") as UELabel;

            string[] AHSellNotice = ItemManager.getInstance.gameConfigMap["AHSellNotice"].gameConfigValue.Split(',');
            // The broadcast notice text uses only the first comma-separated entry of the
            // AHSellNotice config value.
            lbNotice.Text = string.Format(TextConstant.GetValue(TextConstantName.AH_AUCTION_NOTICE), AHSellNotice[0]);

            textOfferPrice = mRoot.GetUI("Input_num1") as UETextInput;
            textOfferPrice.InputType = UITextInput.KeyBoardType.InputTypeNumber;
            textOfferPrice.MaxLength = 8;

            textPrice = mRoot.GetUI("Input_num2") as UETextInput;
            textPrice.InputType = UITextInput.KeyBoardType.InputTypeNumber;
            textPrice.MaxLength = 8;

            //拍卖定时
            string AHFee = ItemManager.getInstance.gameConfigMap["AHFee"].gameConfigValue;
            string[] tmpAry = AHFee.Split(',');
            // Fees are loaded only when the AHFee config value has exactly three comma-separated
            // entries, one per toggle. Otherwise timeLimitFee keeps its default zeros.
            if (tmpAry.Length == timeLimitFee.Length)
            {
                for (int i = 0; i < tmpAry.Length; i++)
                {
                    timeLimitFee[i] = int.Parse(tmpAry[i]);
                }
            }

            for (int i = 0; i < timeLimitAry.Length; i++)
            {
                // Toggles are looked up as Tbtn_checked1..3. Their tag is i + 1, so the flag sent
                // to the server is 1-based while the fee index stays 0-based.
                this.timeLimitAry[i] = mRoot.GetUI("Tbtn_checked" + (i + 1)) as UEToggleButton;
                this.timeLimitAry[i].OnTouchBegin = this.OnTimeLimit_Click;
                this.timeLimitAry[i].UserTag = i + 1;
            }

            // Tbtn_checked4 is the broadcast toggle, read only when the auction is submitted.
            this.btnNotice = mRoot.GetUI("Tbtn_checked4") as UEToggleButton;
            this.btnAuction = mRoot.GetUI("Btn_paimai") as UETextButton;
            this.btnAuction.OnTouchClick = this.OnAuction_Click;

            this.btnClose = mRoot.GetUI("Btn_guanbi") as UETextButton;
            this.btnClose.OnTouchClick = this.OnClose_Click;

            #endregion
        }

        /// <summary>
        /// 拍卖刷新
        /// </summary>
        private void reset()
        {
            this.ResetPostiton();

            // Drops the previous item's icon so SetContent can add a fresh one. The two price
            // fields are emptied, and Update then refills them with its defaults of 10 and 100.
            this.CvsItem.RemoveAllChildren(true);
            this.textOfferPrice.Text = string.Empty;
            this.textPrice.Text = string.Empty;
            this.timeLimitAry[0].IsSelect = true;
            this.timeLimitAry[1].IsSelect = false;
            this.timeLimitAry[2].IsSelect = false;
            this.btnNotice.IsSelect = false;
            this.timeLimitFlag = 1;
        }


        /// <summary>
        /// 设置按钮是否可用
        /// </summary>
        /// <param name="button">按钮</param>
        /// <param name="flag"></param>
        private void SetDisable(UETextButton button, bool flag)
        {
            if (button == null)
            {
                return;
            }
            // Enable and Disable are both written, one the inverse of the other, so the button's
            // state stays consistent whichever property the UI checks.
            button.Enable = !flag;
            button.Disable = flag;
        }

        /// <summary>
        /// 更具数据填充信息面板
        /// </summary>
        /// <param name="pack"></param>
        public void SetContent(PackData pack)
        {
            // reset runs first: it recentres the panel, starts the open animation and restores the
            // default duration, so the fee label below can safely show timeLimitFee[0].
            this.reset();
            MFItem _itemIcon = new MFItem(pack.mItem);
            this.CvsItem.AddChild(_itemIcon);
            this.lbName.Text = pack.mItem.getItemNameLang();
            this.bagIndex = pack.mIndex;
            this.lbPoundage.Text = String.Format(TextConstant.GetValue(TextConstantName.AH_AUCTION_NEEDCOIN), timeLimitFee[0]);
            EquipItem equipItem = pack.mItem as EquipItem;

            this.itemNum = pack.mItem.getItemNum();
            // The whole stack is offered by default, and its size becomes the upper limit for the
            // quantity. For example, a stack of 5 shows 5 with the add button disabled.
            this.itemMaxNum = this.itemNum;
            this.textAuctionNum.Text = this.itemNum.ToString();
            this.SetAuctionNumClick(ref this.itemNum);

            // An equipment item shows profession and level on the equipment canvas. Any other item
            // shows only its type label on the other canvas.
            if (equipItem != null)
            {
                this.lbProf.Text = TextConstant.ConvertRoleName((byte)equipItem.getEquipProf());
                this.lbLevel.Text = "Lv." + equipItem.getTips().level;

                this.mCvsEquip.Visible = true;
                this.mCvsOther.Visible = false;
            }
            else
            {
                this.lbItemType.Text = pack.mItem.getItemTypeLang();
                this.mCvsEquip.Visible = false;
                this.mCvsOther.Visible = true;
            }
        }

        /// <summary>
        /// 拍卖数量输入框输入完成
        /// </summary>
        /// <param name="rtl"></param>
        private void OnInputFinishCallback(string rtl)
        {
            // If parsing fails, itemNum becomes 0, and the clamp below raises it to 1.
            int.TryParse(rtl, out this.itemNum);
            this.SetAuctionNumClick(ref this.itemNum);
        }

        /// <summary>
        /// 拍卖数量点击增减按钮
        /// </summary>
        /// <param name="sender"></param>
        private void OnAuctionNumClick(DisplayNode sender)
        {
            if (sender == this.btnAuctionAdd)
            {
                // The value may step past a limit here. SetAuctionNumClick pulls it back and
                // disables the button at that limit.
                this.itemNum++;
            }
            else
            {
                this.itemNum--;
            }

            //设置拍卖数量
            this.SetAuctionNumClick(ref this.itemNum);

        }

        /// <summary>
        /// 设置拍卖数量
        /// </summary>
        /// <param name="num"></param>
        private void SetAuctionNumClick(ref int num)
        {
            // Both buttons are re-enabled first, so only a bound that is actually reached disables
            // one.
            this.SetDisable(this.btnAuctionAdd, false);
            this.SetDisable(this.btnAuctionSub, false);
            // The lower clamp runs before the upper one, so the upper clamp decides when
            // itemMaxNum is below 1. Example with itemMaxNum 5: an input of 9 becomes 5 and the
            // add button is disabled; an input of 0 becomes 1 and the subtract button is disabled.
            // A stack of 1 disables both buttons.
            if (num <= 1)
            {
                num = 1;
                this.SetDisable(this.btnAuctionSub, true);
            }
            if (num >= this.itemMaxNum)
            {
                num = this.itemMaxNum;
                this.SetDisable(this.btnAuctionAdd, true);
            }
            this.textAuctionNum.Text = num.ToString();
        }

        /// <summary>
        /// 刷新一口价格数量
        /// </summary>
        /// <param name="delatTime"></param>
        protected override void Update(float delatTime)
        {
            // Runs every frame. An empty offer field becomes 10, and any value of 0 or below
            // becomes 1.
            if (this.textOfferPrice != null)
            {
                int offerPrice = 0;
                if (string.IsNullOrEmpty(this.textOfferPrice.Text))
                {
                    offerPrice = 10;
                }
                else
                {
                    offerPrice = int.Parse(this.textOfferPrice.Text);
                    if (offerPrice <= 0)
                    {
                        offerPrice = 1;
                    }
                }
                SetTextInputNum(this.textOfferPrice, offerPrice);
            }

            if (this.textPrice != null)
            {
                int price = 0;
                int offerPrice = 0;
                // An empty price field becomes 100. Otherwise the price is raised to at least the
                // offer value, which the block above has just made non-empty. Example: offer 50
                // and price 30 give a price of 50.
                if (string.IsNullOrEmpty(this.textPrice.Text))
                {
                    price = 100;
                }
                else
                {
                    price = int.Parse(this.textPrice.Text);
                    offerPrice = int.Parse(this.textOfferPrice.Text);
                    if (price <= offerPrice)
                    {
                        price = offerPrice;
                    }
                }

                SetTextInputNum(this.textPrice, price);
            }
        }

        /// <summary>
        /// 设置输入框内容
        /// </summary>
        /// <param name="input"></param>
        /// <param name="num"></param>
        private void SetTextInputNum(UETextInput input, int num)
        {
            if (input != null)
            {
                input.Text = num.ToString();
            }
        }

        #region 拍卖申请，事件相关

        private void OnTimeLimit_Click(DisplayNode sender)
        {
            // Works like a radio group: every toggle is cleared, and only the touched one is
            // reselected, its tag stored and its fee shown.
            for (int i = 0; i < timeLimitAry.Length; i++)
            {
                timeLimitAry[i].IsSelect = false;
                if (sender == timeLimitAry[i])
                {
                    timeLimitAry[i].IsSelect = true;
                    this.timeLimitFlag = (byte)timeLimitAry[i].UserTag;
                    this.lbPoundage.Text = String.Format(TextConstant.GetValue(TextConstantName.AH_AUCTION_NEEDCOIN), timeLimitFee[i]);
                }
            }
        }

        /// <summary>
        /// 拍卖申请事件
        /// </summary>
        /// <param name="sender"></param>
        private void OnAuction_Click(DisplayNode sender)
        {
            int price = 0;
            int offerPrice = 0;
            // The first input's value goes out as the third request argument and the second
            // input's value as the fourth. Text that cannot be parsed sends 0.
            int.TryParse(this.textOfferPrice.Text, out price);
            int.TryParse(this.textPrice.Text, out offerPrice);
            int isNotice = this.btnNotice.IsSelect ? 1 : 0;

            // The tip starts closing right after the request is sent and does not wait for any
            // reply.
            GameSystem.GetInstance().GetAuctionHouseSystem().requestAuctionHouseAuction(this.bagIndex,
                this.itemNum, price, offerPrice, timeLimitFlag, (byte)isNotice);
            this.Hide();
        }

        /// <summary>
        /// 关闭拍卖信息窗口
        /// </summary>
        /// <param name="sender"></param>
        private void OnClose_Click(DisplayNode sender)
        {

            this.Hide();
        }
        #endregion

        public override void Show()
        {
            // Grows the root from 0.1 to full scale over 0.4 seconds with an elastic ease. It is
            // reached through SetContent, by way of reset and ResetPostiton.
            mRoot.ScaleX = mRoot.ScaleY = 0.1f;
            ScaleAction s = new ScaleAction();
            s.ScaleX = 1f;
            s.ScaleY = 1f;
            s.Duration = 0.4f;
            s.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT_ELASTIC;
            mRoot.AddAction(s);
        }

        public override void Hide()
        {
            mRoot.ScaleX = mRoot.ScaleY = 1f;
            ScaleAction s = new ScaleAction();
            s.ScaleX = 0.1f;
            s.ScaleY = 0.1f;
            s.Duration = 0.3f;
            s.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT;
            // Removal from the parent is deferred to the end of the 0.3-second shrink, so the
            // close animation can play out.
            s.ActionFinishCallBack = HideCallBack;
            mRoot.AddAction(s);
        }

        protected override void HideCallBack(IActionCompment sender)
        {
            base.RemoveFromParent(false);
        }

        public override void Dispose()
        {
            this.mRoot = null;
            this.mMainCvs = null;
            lbName = null;
            lbProf = null;
            lbLevel = null;

            textOfferPrice = null;
            textPrice = null;
            lbPoundage = null;
            lbNotice = null;
            btnNotice = null;

            if (this.CvsItem != null)
            {
                this.CvsItem.RemoveAllChildren(true);
                this.CvsItem = null;
            }
            if (timeLimitAry != null)
            {
                for (int i = 0; i < timeLimitAry.Length; i++)
                {
                    // Touch handlers are cleared before the toggles are released, so the toggles
                    // no longer call back into this disposed tip.
                    timeLimitAry[i].OnTouchBegin = null;
                    timeLimitAry[i] = null;
                }
            }
            if (this.btnAuction != null)
            {
                this.btnAuction.OnTouchClick = null;
                this.btnAuction = null;
            }
            if (this.btnClose != null)
            {
                this.btnClose.OnTouchClick = null;
                this.btnClose = null;
            }

            if (timeLimitFee != null)
                Array.Clear(timeLimitFee, 0, timeLimitFee.Length);

            base.Dispose();
        }
    }
}
