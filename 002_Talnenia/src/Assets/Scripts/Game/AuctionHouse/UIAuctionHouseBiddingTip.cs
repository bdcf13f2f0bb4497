/*
 * Shows a centred, scale-animated tip for bidding on one auction listing, and sends the bid
 * request only when the amount passes a check. The caller fills it through SetContent, which
 * stores the listing id, current offer, price cap and bidding flag, builds the item icon and picks
 * the equipment or generic detail canvas. Update rewrites the price input on every call, keeping
 * it at or below the stored price. OnBudding_Click checks the amount against the stored offer
 * before calling the auction house system. UpdateBudding can change that offer while the tip is
 * open, which moves both checks.
 */
namespace Assets.Scripts.Game.AuctionHouse
{
    using CommonUI;
    using CommonUI.Action;
    using CommonUI.Editor.UI;
    using CommonUI.Gemo;
    using CommonUI.Node;
    using CommonUI.UI;
    using Game;
    using System.Runtime.CompilerServices;
using CommonUI.Editor;

    public class UIAuctionHouseBiddingTip : MaskScreenUI
    {
        private UERoot mRoot;
        private UECanvas mMainCvs;
        private UECanvas CvsItem;
        private UELabel lbName;
        private UECanvas mCvsEquip;
        private UECanvas mCvsOther;
        private UELabel lbProf;
        private UELabel lbLevel;
        private UELabel lbItemType;
        private UELabel lbItemNum;
        private UELabel lbOfferPrice;
        private UELabel lbPrice;
        private UETextInput textPrice;
        private UETextButton btnBudding;
        private UETextButton btnClose;
        private long auctionId;
        private int offer;
        /// <summary>
        /// Upper bound for the input: Update lowers any larger typed amount to this value.
        /// </summary>
        private int price;
        /// <summary>
        /// Zero means a bid equal to the offer is allowed and the input starts at the offer; any
        /// other value requires at least offer + 1.
        /// </summary>
        private long biddingFlag;

        public UIAuctionHouseBiddingTip()
        {
            this.mRoot = UIEditor.Instance.CreateFromFile(string.Concat(new string[] { "/ui_edit/xml/paimaihang/TIPS_jingbiao.gui.xml" })) as UERoot;
            // The tip covers the whole screen and its root sits at the screen centre, so child
            // canvases are placed relative to that point.
            this.Bounds = new Rectangle2D(0f, 0f, (float) MFUISystem.UIStage.SCREEN_WIDTH, (float) MFUISystem.UIStage.SCREEN_HEIGHT);
            this.mRoot.X = this.Bounds.width * 0.5f;
            this.mRoot.Y = this.Bounds.height * 0.5f;
            base.AddChild(this.mRoot);
            this.FindCompment();
        }

        private void ResetPostiton()
        {
            // Shifting the main canvas by half its own size centres it on the root, whose origin
            // is the screen centre.
            this.mMainCvs.X = -this.mMainCvs.Bounds.width * 0.5f;
            this.mMainCvs.Y = -this.mMainCvs.Bounds.height * 0.5f;
            this.Show();
        }

        public void SetContent(long id, ItemBase item, int offer, int price, long flag)
        {
            // Runs first, so each call to SetContent replays the opening scale animation.
            this.ResetPostiton();
            // Clears the icon from an earlier call so only the current item's MFItem is shown.
            this.CvsItem.RemoveAllChildren(true);
            this.auctionId = id;
            this.offer = offer;
            this.price = price;
            this.biddingFlag = flag;
            MFItem child = new MFItem(item);
            this.CvsItem.AddChild(child);
            this.lbName.Text = item.getItemNameLang();
            this.lbOfferPrice.Text = offer.ToString();
            this.lbPrice.Text = price.ToString();
            this.lbItemNum.Text = item.getItemNum().ToString();
            EquipItem equipItem = item as EquipItem;
            if (equipItem != null)
            {
                this.lbProf.Text = TextConstant.ConvertRoleName((byte) equipItem.getEquipProf());
                this.lbLevel.Text = "Lv." + equipItem.getTips().level.ToString();
                this.mCvsEquip.Visible = true;
                this.mCvsOther.Visible = false;
            }
            else
            {
                this.lbItemType.Text = item.getItemTypeLang();
                this.mCvsEquip.Visible = false;
                this.mCvsOther.Visible = true;
            }
            // Example: with offer 500 the input starts at 500 when flag is 0 and at 501 otherwise,
            // matching the minimum OnBudding_Click accepts.
            if (flag == 0L)
            {
                this.textPrice.Text = offer.ToString();
            }
            else
            {
                this.textPrice.Text = (offer + 1).ToString();
            }
        }

        public override void Show()
        {
            // Starts at one tenth size so the action grows the root to full size over 0.4 seconds.
            this.mRoot.ScaleX = this.mRoot.ScaleY = 0.1f;
            ScaleAction callback = new ScaleAction {
                ScaleX = 1f,
                ScaleY = 1f,
                Duration = 0.4f,
                TransitionsType = 6
            };
            this.mRoot.AddAction(callback);
        }

        public override void Hide()
        {
            this.mRoot.ScaleX = this.mRoot.ScaleY = 1f;
            // The tip is detached only in HideCallBack, after the shrink action finishes, so it
            // stays in the tree for the 0.3-second animation.
            ScaleAction callback = new ScaleAction {
                ScaleX = 0.1f,
                ScaleY = 0.1f,
                Duration = 0.3f,
                TransitionsType = 5,
                ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.HideCallBack)
            };
            this.mRoot.AddAction(callback);
        }

        protected override void HideCallBack(IActionCompment sender)
        {
            base.RemoveFromParent(false);
        }

        public override void Dispose()
        {
            this.mRoot = null;
            this.mMainCvs = null;
            this.lbName = null;
            this.lbProf = null;
            this.lbLevel = null;
            this.lbOfferPrice = null;
            this.lbPrice = null;
            this.textPrice = null;
            // Click handlers are cleared before the references are dropped, so the buttons no
            // longer call back into this disposed tip.
            if (this.btnBudding != null)
            {
                this.btnBudding.OnTouchClick = null;
                this.btnBudding = null;
            }
            if (this.btnClose != null)
            {
                this.btnClose.OnTouchClick = null;
                this.btnClose = null;
            }
            if (this.CvsItem != null)
            {
                this.CvsItem.RemoveAllChildren(true);
                this.CvsItem = null;
            }
            base.Dispose();
        }

        protected override void FindCompment()
        {
            this.mMainCvs = this.mRoot.GetUI("Cvs_xinxi") as UECanvas;
            this.CvsItem = this.mRoot.GetUI("Cvs_Icon") as UECanvas;
            this.lbName = this.mRoot.GetUI("Txt_name") as UELabel;
            this.lbProf = this.mRoot.GetUI("Txt_zhiye") as UELabel;
            this.lbLevel = this.mRoot.GetUI("Txt_dengji") as UELabel;
            this.lbItemType = this.mRoot.GetUI("Txt_leixing") as UELabel;
            this.lbItemNum = this.mRoot.GetUI("Txt_num") as UELabel;
            this.mCvsEquip = this.mRoot.GetUI("Cvs_zhuangbei") as UECanvas;
            this.mCvsOther = this.mRoot.GetUI("Cvs_qita") as UECanvas;
            this.lbOfferPrice = this.mRoot.GetUI("Txt_num1") as UELabel;
            this.lbPrice = this.mRoot.GetUI("Txt_mun2") as UELabel;
            this.textPrice = this.mRoot.GetUI("Input_num3") as UETextInput;
            this.textPrice.InputType = UITextInput.KeyBoardType.NUMBER_KEY_BOARD;
            // Eight digits allow at most 99,999,999, which fits in an int for the parse in Update.
            this.textPrice.MaxLength = 8;
            this.btnBudding = this.mRoot.GetUI("Btn_jingbiao") as UETextButton;
            this.btnBudding.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnBudding_Click);
            this.btnClose = this.mRoot.GetUI("Btn_guanbi") as UETextButton;
            this.btnClose.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClose_Click);
        }

        private void OnBudding_Click(DisplayNode sender)
        {
            // A failed parse leaves num at 0, which fails both checks below for any positive
            // offer.
            int num = 0;
            int.TryParse(this.textPrice.Text, out num);
            bool flag = false;
            // With offer 500, flag 0 accepts 500 or more, while any other flag needs 501 or more.
            if (this.biddingFlag == 0L)
            {
                if (num >= this.offer)
                {
                    flag = true;
                }
            }
            else if (num > this.offer)
            {
                flag = true;
            }
            if (flag)
            {
                GameSystem.GetInstance().GetAuctionHouseSystem().requestAuctionHouseBidding(this.auctionId, num);
            }
            else
            {
                // A rejected amount shows a prompt message and sends no request.
                Talnenia.Net.Message mess = new Talnenia.Net.Message {
                    id = 60300106
                };
                HerosPrompt.Prompt(mess, null, null, false);
            }
        }

        private void OnClose_Click(DisplayNode sender)
        {
            this.Hide();
        }

        /// <summary>
        /// Updates both the shown offer label and the stored offer used for validation and
        /// clamping.
        /// </summary>
        public void UpdateBudding(int price)
        {
            this.offer = price;
            this.lbOfferPrice.Text = price.ToString();
        }

        protected override void Update(float delatTime)
        {
            // Rewrites the input on every Update call, so the shown text always holds the adjusted
            // amount.
            if (this.textPrice != null)
            {
                int num = 0;
                // An emptied input is refilled with the current offer straight away.
                if (string.IsNullOrEmpty(this.textPrice.Text))
                {
                    num = this.offer;
                }
                else
                {
                    num = int.Parse(this.textPrice.Text);
                    // Example with offer 500 and price 1000: 1500 becomes 1000 and 0 becomes 500,
                    // while 300 stays, since amounts under the offer are left for OnBudding_Click
                    // to reject.
                    if (num <= 0)
                    {
                        num = this.offer;
                    }
                    else if (num > this.price)
                    {
                        num = this.price;
                    }
                }
                this.textPrice.Text = num.ToString();
            }
        }
    }
}
