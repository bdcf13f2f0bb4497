/*
 * Shows a dialog, centred on screen, listing what one spirit breaks down into: its name and icon,
 * plus up to two result items, each with an icon and a computed amount. Show stores the spirit
 * data and calls Refresh, which fills in the name and icon and then calls SetCovert for the
 * amounts. The decompose button forwards an FT_CONVERT request to the owning MFUISoulPanel and
 * closes the dialog. Dispose runs UnInit before the base teardown.
 */
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using static MFUISystem;
using CommonUI.Display;
using CommonUI.Gemo;

namespace Assets.Scripts.Game.Soul.Entity
{
    public class UISoulCrystalPage : MaskScreenUI
    {
        private SpiritData mSpiritInfo;

        private UERoot root;
        private UETextButton mClose;
        private UETextButton btnFenjie;
        private UECanvas mDaojutupian;
        private UEImageBox mIcon;
        private UELabel mDaojumingcheng; 

        /// <summary>
        /// There are two result slots: entry i of the decomposition list uses mCvsImgAry[i] and
        /// mLabelValueAry[i].
        /// </summary>
        private UECanvas[] mCvsImgAry;
        private UELabel[] mLabelValueAry;

        private MFUISoulPanel parent;
        
        public UISoulCrystalPage(MFUISoulPanel parent)
        {
            this.parent = parent;
            root = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/FenJie.gui.xml");
            this.AddChild(root);
            // Centres the root, e.g. a 1280-wide screen and a 600-wide root give X = 680 >> 1 =
            // 340.
            this.root.X = (int)(UIStage.SCREEN_WIDTH - this.root.Width) >> 1;
            this.root.Y = (int)(UIStage.SCREEN_HEIGHT - this.root.Height) >> 1;
            Init();
        }

        public override void Init()
        {
            mDaojutupian = root.GetUI("daojutupian") as UECanvas;
            mDaojumingcheng = root.GetUI("daojumingcheng") as UELabel;
            mClose = root.GetUI("close") as UETextButton;
            mClose.OnTouchClick = OnCloseClick;

            btnFenjie = root.GetUI("Btn_FJ") as UETextButton;
            btnFenjie.OnTouchClick = OnFenjieClick;

            // The name icon box is created here rather than taken from the layout, and Refresh
            // adds it to the daojutupian canvas each time it runs.
            mIcon = new UEImageBox();
            mCvsImgAry = new UECanvas[2];
            mCvsImgAry[0] = root.GetUI("cvs1") as UECanvas;
            mCvsImgAry[1] = root.GetUI("cvs2") as UECanvas;
            mLabelValueAry = new UELabel[2];
            mLabelValueAry[0] = root.GetUI("num1") as UELabel;
            mLabelValueAry[1] = root.GetUI("num2") as UELabel;
        }

        public override void UnInit()
        {
            root = null;
            btnFenjie = null;
            mDaojutupian = null;
            mDaojumingcheng = null;
            mClose.OnTouchClick = null;
            mClose = null;
            parent = null;
            if (mIcon != null)
            {
                mIcon.Dispose();
                mIcon = null;
            }
            if (mDaojutupian != null)
            {
                mDaojutupian.OnTouchClick = null;
                mDaojutupian = null;
            }
        }

        private void Refresh()
        {
            // Without spirit data nothing is redrawn, and the previous contents remain on screen.
            if (mSpiritInfo != null)
            {
                CleanCvs();
                mDaojumingcheng.Text = mSpiritInfo.itemSnap.getItemNameLang();
                Image icon = parent.GetImage("Icon/", mSpiritInfo.itemSnap.getItemIcon());
                Rectangle2D rect = new CommonUI.Gemo.Rectangle2D(0, 0, icon.Width, icon.Height);
                mIcon.SetImage(icon, rect);
                mIcon.X = mIcon.Y = 2;
                this.mDaojutupian.AddChild(mIcon);
                SetCovert();
            }
        }

        private void CleanCvs()
        {
            // Hides both value labels, so a result entry whose item cannot be found shows no
            // number from an earlier spirit.
            for (int i = 0; i < 2; i++)
            {
                mLabelValueAry[i].Visible = false;
            }
        }

        private void SetCovert()
        {
            // soulDecom is read as "id,amount" pairs separated by ';'. upgradeCost is read as
            // comma-separated values whose second field is the soul cost, and a null upgradeCost
            // counts as a cost of 0.
            string[] strs = mSpiritInfo.itemProp.soulDecom.Split(';');

            string[] costs = null;
            if (mSpiritInfo.itemProp.upgradeCost == null)
            {
                costs = new string[] { "0", "0" };
            }
            else
            {
                costs = mSpiritInfo.itemProp.upgradeCost.Split(',');
            }
            int soulCost = int.Parse(costs[1]); 
            
            for (int i = 0; i < strs.Length; i++)
            {
                string[] pair = strs[i].Split(',');
                int entity = int.Parse(pair[0]);
                int value = int.Parse(pair[1]);
                ItemBase item = ItemManager.getInstance.getItem(entity);
                if (item != null)
                {
                    this.mCvsImgAry[i].RemoveAllChildren(true);
                    Image icon = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
                    UEImageBox itemImage = new UEImageBox();
                    itemImage.SetImage(icon, new CommonUI.Gemo.Rectangle2D(0, 0, icon.Width, icon.Height));
                    this.mCvsImgAry[i].AddChild(itemImage);
                    // This is integer arithmetic with truncating division: for level L, toSoul =
                    // soulCost * (L - 1 + (L - 2)(L - 1)(2L - 3) / 3) / 3 + amount. For example,
                    // with L = 3, soulCost = 30 and amount = 5: 1*2*3 = 6, 6 / 3 = 2, 2 + 2 = 4,
                    // 30 * 4 = 120, 120 / 3 = 40, plus 5 gives 45. At L = 1 the bracket is 0 and
                    // only the amount shows.
                    int toSoul = (soulCost * (mSpiritInfo.level - 1 + (mSpiritInfo.level - 2) * (mSpiritInfo.level - 1) * (2 * mSpiritInfo.level - 3) / 3)) / 3 + value;
                    this.mLabelValueAry[i].Text = toSoul.ToString();
                    this.mLabelValueAry[i].Visible = true;
                }
            }
        }
        #region 响应事件
        private void OnCloseClick(DisplayNode sender)
        {
            CloseSelf();
        }

        private void OnFenjieClick(DisplayNode sender)
        {
            if (parent != null && mSpiritInfo != null)
            {
                // The spirit's itemIndex is passed as both index arguments, with zeros for the
                // rest. The dialog closes whether or not the request was sent.
                parent.SpiritInfoClick(UISoulDialogPage.FUNCTION_TYPE.FT_CONVERT, mSpiritInfo.itemIndex, mSpiritInfo.itemIndex, 0, 0);
            }
            CloseSelf();
        }
        #endregion
        protected override void CloseSelf()
        {
            // Closing only detaches the dialog from its parent; Dispose is a separate call.
            base.RemoveFromParent(false);
        }


        public void Show(SpiritData mSpiritInfo, bool show)
        {
            this.mSpiritInfo = mSpiritInfo;
            Refresh();
            // show controls only the decompose button, so the dialog can display a spirit without
            // offering to break it down.
            btnFenjie.Visible = show;
        }

        public override void Dispose()
        {
            UnInit();
            base.Dispose();
        }
    }
}
