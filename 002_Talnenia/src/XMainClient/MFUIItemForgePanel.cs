/*
 * Shows a forging popup with two required materials, their held and needed counts, the forged
 * equipment with a star row, a forge button and a close button. The constructor loads the layout,
 * caches widgets in Init and starts the Show animation at once. SetComposeInfo then fills the
 * materials and output and stores the forge callback. Closing or forging hides the panel, and the
 * hide-animation callback detaches and disposes it, so each instance serves a single showing.
 */
namespace XMainClient
{
    using CommonUI.Action;
    using CommonUI.Editor;
    using CommonUI.Editor.UI;
    using CommonUI.Gemo;
    using CommonUI.Node;
    using CommonUI.UI;

    public class MFUIItemForgePanel : MaskLayerUI
    {
        private const string PATH = "/ui_edit/xml/tips/UI_zhuangbeiduanzao1.gui.xml";
        private UERoot					mRoot;
        private UECanvas				mForgeItemCvs;
        private UECanvas				mStarFrameCvs;
        private UECanvas				mStarCvs;
        private UETextButton			mForgeBtn;
        private InventorySystem.HandleComposeClick   mOnClick;

        public MFUIItemForgePanel()
        {
            this.mRoot = UIEditor.Instance.CreateFromFile(PATH) as UERoot;
            this.AddChild(mRoot);
            // Lets touches on the root pass through; the panel itself is a MaskLayerUI that
            // handles the surrounding layer.
            this.mRoot.TouchPassHere = true;

            this.mRoot.X = this.Bounds.width * 0.5f;
            this.mRoot.Y = this.Bounds.height * 0.5f;
            Init();
        }

        public override void Show()
        {
            this.isShow = true;
            this.Enable = true;

            this.mRoot.ScaleX = this.mRoot.ScaleY = 0.1f;
            ScaleAction showAct = new ScaleAction();
            showAct.ScaleX = 1; 
            showAct.ScaleY = 1; 
            showAct.Duration = 0.4f;
            showAct.TransitionsType = (int)CommonUI.Action.TransitionsType.ExpoEaseOut;
            this.mRoot.AddAction(showAct);
        }
        
        public override void Hide()
        {
            this.isShow = false;
            this.ScaleX = this.ScaleY = 1;
            ScaleAction hideAct = new ScaleAction();
            hideAct.ScaleX = 0.1f; 
            hideAct.ScaleY = 0.1f;
            hideAct.Duration = 0.3f;
            hideAct.TransitionsType = (int)CommonUI.Action.TransitionsType.BackEaseIn;
            hideAct.ActionFinishCallBack = HideCallBack;
            mRoot.AddAction(hideAct);
        }

        protected override void HideCallBack(IActionCompment sender)
        {
            // Detaches and then disposes when the hide animation finishes, so the panel cannot be
            // shown again afterwards.
            base.RemoveFromParent(false);
            this.Dispose();
        }

        public override void Dispose()
        {
            this.mForgeItemCvs = null;
            this.mStarFrameCvs = null;
            this.mStarCvs = null;
            this.mForgeBtn = null;
            this.mOnClick = null;
            base.Dispose();
        }
        
        private void Init()
        {
            UECanvas cvs = this.mRoot.GetUI("cvs_duanzao") as UECanvas;
            cvs.X = -cvs.Width * 0.5f;
            cvs.Y = -cvs.Height * 0.5f;
            this.mRoot.GetUI("btn_close").OnTouchClick = OnClickClose;
            this.mForgeBtn = this.mRoot.GetUI("duanzao") as UETextButton;
            this.mForgeBtn.OnTouchClick = OnClickForge;

            this.mForgeItemCvs = this.mRoot.GetUI("Cvs_item3") as UECanvas;
            this.mStarFrameCvs = this.mRoot.GetUI("Cvs_xingji") as UECanvas;
            this.mStarCvs = this.mRoot.GetUI("Cvs_xing1") as UECanvas;
            this.Show();
        }

        public void SetComposeInfo(ItemBase.ItemComposeInfo info, InventorySystem.HandleComposeClick OnClick)
        {
            // Requires needStuffList to hold at least two entries. number2 is passed as the held
            // amount and number1 as the needed amount.
            ItemBase.ItemSimpleInfo itemInfo1 = info.needStuffList[0];
            SetStuff1Info(itemInfo1.itemBase, itemInfo1.number2, itemInfo1.number1);

            ItemBase.ItemSimpleInfo itemInfo2 = info.needStuffList[1];
            SetStuff2Info(itemInfo2.itemBase, itemInfo2.number2, itemInfo2.number1);
            // Each key overwrites the same name label, icon canvas and stars, so with several
            // outputs only the last enumerated key is shown.
            foreach (ItemBase item in info.outItemMap.Keys)
            {
                SetForgeItem(item);
            }

            this.mOnClick = OnClick;

            // If either material is short, the button is disabled and OnClickForge cannot be
            // reached through it. Otherwise the button keeps its layout state.
            if (itemInfo1.number2 < itemInfo1.number1 || itemInfo2.number2 < itemInfo2.number1)
            {
                this.mForgeBtn.Disable = true;
                this.mForgeBtn.Enable = false;
            }
        }

        private void SetStuff1Info(ItemBase item, int have, int need)
        {
            UECanvas cvs = this.mRoot.GetUI("Cvs_item1") as UECanvas;
            UELabel haveLb = this.mRoot.GetUI("cailiao2") as UELabel;
            UELabel needLb = this.mRoot.GetUI("cailiao1") as UELabel;
            SetStuffItem(cvs, haveLb, needLb, item, have, need);
        }

        private void SetStuff2Info(ItemBase item, int have, int need)
        {
            UECanvas cvs = this.mRoot.GetUI("Cvs_item2") as UECanvas;
            UELabel haveLb = this.mRoot.GetUI("cailiao4") as UELabel;
            UELabel needLb = this.mRoot.GetUI("cailiao3") as UELabel;
            SetStuffItem(cvs, haveLb, needLb, item, have, need);
        }

        private void SetStuffItem(UECanvas cvs, UELabel haveLb, UELabel needLb, ItemBase item, int have, int need)
        {
            MFItem lastItem = new MFItem(item);
            lastItem.OnTouchClick = OnClickItem;
            cvs.RemoveAllChildren(true);
            cvs.AddChild(lastItem);

            haveLb.Text = have.ToString();
            needLb.Text = need.ToString();
            // The needed count is green by default and turns red only when the held count is below
            // it. For example, have 2 and need 5 shows red.
            needLb.SetTextColor(TextConstant.COLOR_GREEN);
            if (have < need)
            {
                needLb.SetTextColor(TextConstant.COLOR_RED);
            }
        }

        private void SetForgeItem(ItemBase item)
        {
            UELabel lb = this.mRoot.GetUI("zhuangbeimingzi") as UELabel;
            lb.SetTextColor(TextConstant.GetColorByItemLv((byte)item.getItemColor()));
            lb.Text = item.getItemNameLang();
            MFItem lastItem = new MFItem(item);
            lastItem.OnTouchClick = OnClickItem;
            mForgeItemCvs.RemoveAllChildren(true);
            mForgeItemCvs.AddChild(lastItem);

            // Assumes the output is an EquipItem, since its tips supply the current and maximum
            // star counts.
            EquipItem equip = item as EquipItem;
            this.SetStar(equip.getTips().equipStar, equip.getTips().equipStarMax);
        }

        private void SetStar(int star, int maxStar)
        {
            int step = 15;
            // Centres the star row. For example, frame width 100, maxStar 5 and step 15 give 50 −
            // 37.5 = 12.5, truncated to 12, so stars sit at 12, 27, 42, 57 and 72.
            int startX = (int)(this.mStarFrameCvs.Width * 0.5f - (maxStar * 0.5) * step);
            this.mStarFrameCvs.RemoveAllChildren(false);
            for (int i = 0; i < maxStar; i++)
            {
				UECanvas cvs = mStarCvs.Clone() as UECanvas;
                cvs.Visible = true;
                cvs.X = (float)(startX + step * i);
                // Stars with index below the current star count show their filled image; the
                // others keep the clone's default visibility.
                if (star > i)
                {
                    cvs.GetUI("Img_xing1").Visible = true;
                }
                this.mStarFrameCvs.AddChild(cvs);
            }
        }

        private void OnClickItem(DisplayNode sender)
        {
            MFItem item = sender as MFItem;
            // Opens the info box for the clicked icon's item with no anchor node or position.
            MFItemOP.ShowItemInfoBox(item.GetItemInfo(), (DisplayNode)null, (Point2D)null, false);
        }
        
        private void OnClickClose(DisplayNode sender)
        {
            this.Hide();
        }

        private void OnClickForge(DisplayNode sender)
        {
            if (mOnClick != null)
            {
                // The callback always receives 0, 0. The panel then hides whether or not a
                // callback was set.
                mOnClick(0, 0);
            }
            Hide();
        }
    }
}
