#region U3DAutoFromXml
/*该代码是通过U3D工具自动生成，如果编辑功能缺失请及时提“策划需求”，如果页面效果不符修改该代码不会被覆盖并生效*/
using System;
using System.Collections.Generic;
using System.Linq;
using CommonUI.UI;
using CommonUI.Layout;
using Talnenia.Net;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;
namespace Assets.Scripts.Game.Soul.Entity
{
    public class UISoulDialogPage : MaskScreenUI
    {
        /// <summary>
        /// The values are distinct powers of two, so they combine into one mask; for example a mask
        /// of 5 (1 | 4) makes Refresh show the equip and convert buttons.
        /// </summary>
        public enum FUNCTION_TYPE
        {
            FT_NONE = 0,
            FT_EQUIP = 1,       //装备
            FT_UNEQUIP = 2,     //卸下
            FT_CONVERT = 4,     //分解
            FT_UPGRADE = 8,     //升级
        }
        /// <summary>
        /// Bit mask set by Show that selects which action buttons Refresh makes visible; 0 shows
        /// none of them.
        /// </summary>
        uint mMask = 0;
        SpiritData mSpiritInfo = null;
		/// <summary>
		/// Stored by Show and passed unchanged to parent.SpiritInfoClick by every action button.
		/// </summary>
		int beginIndex,endIndex;
        private CommonUI.Editor.UI.UERoot root;
        private UETextButton mClose;
        private UECanvas mDaojutupian;
        private UEImageBox mIcon;
        private UELabel mDaojumingcheng;
        private UELabel[] lbNumAry;
        private UECanvas[] mCvsImgAry;
        private UELabel[] mLabelValueAry;
        private UELabel[] mLabelNextValueAry;
        private UECanvas mCvsNextAttritube;
        private UECanvas mCvsUpgrade;
        private UELabel mLabelUpgrade;
        /// <summary>
        /// Read once in Init from the game config and left at 0 when the entry is absent; CleanCvs
        /// compares the spirit's level against it to show the cost row and enable the upgrade
        /// button.
        /// </summary>
        private int mSoulMaxLevel;
        /// <summary>
        /// Factor read in Init that SetCovert multiplies into the decomposition amount before
        /// dividing by 100.
        /// </summary>
        private int msoulDecomFix;
        /// <summary>
        /// Set by UpgradeUse from the first field of upgradeCost and sent with the upgrade request.
        /// </summary>
        private int upgradeId;
        private UETextButton mBtn_FJ;
        private UETextButton mBtn_ZB;
        private UETextButton mBtn_SJ;
        private UETextButton mBtn_XX;
        MFUISoulPanel parent;
        /// <summary>
        /// Rebuilt on each Refresh with the visible action buttons, in the order equip, unequip,
        /// convert, upgrade.
        /// </summary>
        List<UETextButton> tempBtnList=new List<UETextButton>();
        public UISoulDialogPage(MFUISoulPanel parent)
            : base()
        {
            this.parent = parent;
            root = (CommonUI.Editor.UI.UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/Tips.gui.xml");
            this.AddChild(root);
            // Centers the layout on screen with a halving shift; for example, a 1280-wide stage
            // and a 600-wide root give X = 340.
            this.root.X = (int)(MFUISystem.UIStage.SCREEN_WIDTH - root.Width) >> 1;
            this.root.Y = (int)(MFUISystem.UIStage.SCREEN_HEIGHT - root.Height) >> 1;
            // Init looks up children of root by name, so it runs only after the layout has been
            // loaded.
            Init();
        }
        public override uint GetID()
        {
            return MFUIConstant.UI_ID_SoulTips;
        }
        public override void Init()
        {
            //#MobileButton
            mDaojutupian =this.root.GetUI("daojutupian") as CommonUI.Editor.UI.UECanvas;
            mDaojumingcheng =this.root.GetUI("daojumingcheng") as CommonUI.Editor.UI.UELabel;
            mBtn_ZB =this.root.GetUI("Btn_ZB") as CommonUI.Editor.UI.UETextButton;
            mBtn_ZB.SetSound("equipup",DisplayStage.TouchType.TOUCH);
            mBtn_XX =this.root.GetUI("Btn_XX") as CommonUI.Editor.UI.UETextButton;
            mBtn_XX.SetSound("equipdown",DisplayStage.TouchType.TOUCH);
            mBtn_FJ =this.root.GetUI("Btn_FJ") as CommonUI.Editor.UI.UETextButton;
            mBtn_SJ =this.root.GetUI("Btn_SJ") as CommonUI.Editor.UI.UETextButton;
            mClose =this.root.GetUI("close") as CommonUI.Editor.UI.UETextButton;
            lbNumAry = new UELabel[2];
            lbNumAry[0] =this.root.GetUI("SXlab1") as CommonUI.Editor.UI.UELabel;
            lbNumAry[1] =this.root.GetUI("SXlab2") as CommonUI.Editor.UI.UELabel;
            mCvsImgAry = new UECanvas[2];
            mCvsImgAry[0] =this.root.GetUI("cvs1") as CommonUI.Editor.UI.UECanvas;
            mCvsImgAry[1] =this.root.GetUI("cvs2") as CommonUI.Editor.UI.UECanvas;
            mLabelValueAry = new UELabel[2];
            mLabelValueAry[0] =this.root.GetUI("num1") as CommonUI.Editor.UI.UELabel;
            mLabelValueAry[1] =this.root.GetUI("num2") as CommonUI.Editor.UI.UELabel;
            mLabelNextValueAry = new UELabel[2];
            mLabelNextValueAry[0] =this.root.GetUI("SJlab1") as CommonUI.Editor.UI.UELabel;
            mLabelNextValueAry[1] =this.root.GetUI("SJlab2") as CommonUI.Editor.UI.UELabel;
            mCvsNextAttritube =this.root.GetUI("shengjixiaoguo") as CommonUI.Editor.UI.UECanvas;
            mCvsUpgrade =this.root.GetUI("cvs3") as CommonUI.Editor.UI.UECanvas;
            mLabelUpgrade =this.root.GetUI("num3") as CommonUI.Editor.UI.UELabel;
            //#EndMobileButton

            mBtn_ZB.OnTouchClick = OnBtn_ZBClick;
            mBtn_XX.OnTouchClick = OnBtn_XXClick;
            mBtn_FJ.OnTouchClick = OnBtn_FJClick;
            mBtn_SJ.OnTouchClick = OnBtn_SJClick;
            mClose.OnTouchClick = OnCloseClick;
            // A single icon box is created here and re-added to the picture canvas on each
            // Refresh.
            mIcon = new UEImageBox();

            // Each value is parsed only when its config entry exists, so a missing entry keeps the
            // field at 0.
            if (ItemManager.getInstance.gameConfigMap.getValue("soulMaxLv", "gameConfigMap") != null)
            {
                this.mSoulMaxLevel = int.Parse(ItemManager.getInstance.gameConfigMap.getValue("soulMaxLv", "gameConfigMap").gameConfigValue);
            }
            //获取魂灵分解战魂的可变系数
            if (ItemManager.getInstance.mathConfigMap.getValue("soulDecomFix", "mathConfigMap") != null)
            {
                this.msoulDecomFix = ItemManager.getInstance.mathConfigMap.getValue("soulDecomFix", "mathConfigMap").mathConfigValue;
            }
        }
        /// <summary>
        /// Detaches every touch handler before dropping the references and disposes the icon box;
        /// Dispose calls this before the base dispose.
        /// </summary>
        public override void UnInit()
        {
            this.mDaojutupian.OnTouchClick = null;
            this.mBtn_ZB.OnTouchClick = null;
            this.mBtn_XX.OnTouchClick = null;
            this.mBtn_FJ.OnTouchClick = null;
            this.mBtn_SJ.OnTouchClick = null;
            this.mClose.OnTouchClick = null;
            mClose = null;
            parent = null;
            mMask = 0;
            mSpiritInfo = null;
            root = null;
            mDaojutupian = null;
            mDaojumingcheng = null;
            if (lbNumAry != null)
            {
                lbNumAry[0] = null;
                lbNumAry[1] = null;
            }
            mBtn_ZB = null;
            mBtn_XX = null;
            mBtn_FJ = null;
            mBtn_SJ = null;
            if (null != mIcon)
            {
                mIcon.Dispose();
                mIcon = null;
            }
            if (null != this.mDaojutupian)
            {
                this.mDaojutupian = null;
            }
        }
        void OnBtn_ZBClick(CommonUI.Node.DisplayNode sender)
        {
            // Switches the parent to tab 2 when it is not already on the equip tab, then forwards
            // the equip action.
            if(parent.currentTab!=MFUISoulPanel.TAB.Equip)
            {
                parent.OpenTab(2);
            }
            if (null != parent)
            {
                parent.SpiritInfoClick(FUNCTION_TYPE.FT_EQUIP,this.beginIndex,this.endIndex);
            }
            // The equip, unequip and convert actions close the dialog after forwarding.
            CloseSelf();
        }
        void OnBtn_XXClick(CommonUI.Node.DisplayNode sender)
        {
            if (null != parent)
            {
                parent.SpiritInfoClick(FUNCTION_TYPE.FT_UNEQUIP,this.beginIndex,this.endIndex);
            }
            CloseSelf();
        }
        void OnBtn_FJClick(CommonUI.Node.DisplayNode sender)
        {
            if (null != parent)
            {
                parent.SpiritInfoClick(FUNCTION_TYPE.FT_CONVERT,this.beginIndex,this.endIndex);
            }
            CloseSelf();
        }
        void OnBtn_SJClick(CommonUI.Node.DisplayNode sender)
        {
            if (null != parent)
            {
                // Upgrade keeps the dialog open and sends the cost parsed from the label text, so
                // that label must hold the integer written by UpgradeUse.
                parent.SpiritInfoClick(FUNCTION_TYPE.FT_UPGRADE, this.beginIndex, this.endIndex, upgradeId, Int32.Parse(mLabelUpgrade.Text));
            }
        }
        void OnCloseClick(CommonUI.Node.DisplayNode sender)
        {
            CloseSelf();
        }
        protected override void CloseSelf()
        {
            // Only detaches the page from its parent; fields stay set, so a later Show can reuse
            // the same instance.
            base.RemoveFromParent(false);
        }
        /// <summary>
        /// A null argument keeps the spirit stored earlier, so Show can call this with no argument;
        /// the method returns early when no spirit has ever been set.
        /// </summary>
        public void Refresh(SpiritData info = null)
        {
            if (null != info)
            {
                mSpiritInfo = info;
            }
            if (null == mSpiritInfo)
            {
                return;
            }
            mDaojumingcheng.SetTextColor(TextConstant.GetColorByItemLv((byte)mSpiritInfo.itemSnap.getItemColor()));
            // The title reads as the localized item name followed by " Lv." and the level, for
            // example "Name Lv.3".
            mDaojumingcheng.Text = mSpiritInfo.itemSnap.getItemNameLang() + " Lv." + mSpiritInfo.level;
            Image texture = parent.GetImage("Icon/", mSpiritInfo.itemSnap.getItemIcon());
            CommonUI.Gemo.Rectangle2D rect = new CommonUI.Gemo.Rectangle2D(0f, 0f, texture.Width, texture.Height);
            mIcon.SetImage(texture, rect);
            mIcon.X = mIcon.Y = 2;
            this.mDaojutupian.AddChild(mIcon);
            // All four buttons are hidden first so flags from an earlier Show do not leave a
            // button visible.
            mBtn_FJ.Visible = false;
            mBtn_XX.Visible = false;
            mBtn_ZB.Visible = false;
            mBtn_SJ.Visible = false;
            tempBtnList.Clear();
            if ((mMask & (uint)UISoulDialogPage.FUNCTION_TYPE.FT_EQUIP) != 0)
            {
                mBtn_ZB.Visible = true;
                tempBtnList.Add(mBtn_ZB);
            }
            if ((mMask & (uint)UISoulDialogPage.FUNCTION_TYPE.FT_UNEQUIP) != 0)
            {
                mBtn_XX.Visible = true;
                tempBtnList.Add(mBtn_XX);
            }
            if ((mMask & (uint)UISoulDialogPage.FUNCTION_TYPE.FT_CONVERT) != 0)
            {
                mBtn_FJ.Visible = true;
                tempBtnList.Add(mBtn_FJ);
            }
            if ((mMask & (uint)UISoulDialogPage.FUNCTION_TYPE.FT_UPGRADE) != 0)
            {
                mBtn_SJ.Visible = true;
                tempBtnList.Add(mBtn_SJ);
            }
            // The upgrade-cost row is tied to the upgrade flag only, not to the equip flag.
            bool showUpgrade = (mMask & (uint)UISoulDialogPage.FUNCTION_TYPE.FT_UPGRADE) != 0 ? true : false;
            // Order matters: CleanCvs hides every row, SetCovert and SetAttribute reveal only the
            // rows they fill, and UpgradeUse runs last to set upgradeId and the cost label used by
            // the upgrade button.
            CleanCvs(showUpgrade);
            SetCovert();
            SetAttribute();
            UpgradeUse();
        }
        private void CleanCvs(bool showUpgrade)
        {
            for (int i = 0; i < 2; i++)
            {
                this.lbNumAry[i].Visible = false;
                this.mLabelValueAry[i].Visible = false;
                this.mLabelNextValueAry[i].Visible = false;
                this.mCvsImgAry[i].Visible = false;
            }
            // The cap is parsed from the config again here instead of using the cached
            // mSoulMaxLevel, and it decides whether the next-level attribute block is shown.
            int maxlevel = int.Parse(ItemManager.getInstance.gameConfigMap.getValue("soulMaxLv", "gameConfigMap").gameConfigValue);
            if (this.mSpiritInfo.level >= maxlevel)
            {
                this.mCvsNextAttritube.Visible = false;
            }
            else
            {
                this.mCvsNextAttritube.Visible = true;
            }
            // The cost row needs both the upgrade flag and a level below the cap; for example,
            // level 10 with a cap of 10 hides it.
            if (showUpgrade && (this.mSpiritInfo.level < this.mSoulMaxLevel))
            {
                this.mCvsUpgrade.Visible = true;
                this.mLabelUpgrade.Visible = true;
            }
            else
            {
                this.mCvsUpgrade.Visible = false;
                this.mLabelUpgrade.Visible = false;
            }
            // Whether the upgrade button is enabled depends only on the level, not on the mask.
            if (this.mSpiritInfo.level < this.mSoulMaxLevel)
            {
                mBtn_SJ.Disable = false;
                this.mBtn_SJ.Enable = true;
            }
            else
            {
                mBtn_SJ.Disable = true;
                this.mBtn_SJ.Enable = false;
            }
        }
        private void UpgradeUse()
        {
            // upgradeCost is read as "itemId,amount"; for example "7,10" gives upgradeId 7 and
            // cost 10.
            string[] item = this.mSpiritInfo.itemProp.upgradeCost.Split(new char[] { ',' });
            upgradeId = int.Parse(item[0]);
            int cost = int.Parse(item[1]);
            ItemBase ib = ItemManager.getInstance.getItem(upgradeId);
            Image icon = MFUICommon.CreateImage(ib.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
            UEImageBox smallIcon = new UEImageBox();
            // Clears the previous cost icon before a new one is added, so repeated refreshes do
            // not stack icons.
            this.mCvsUpgrade.RemoveAllChildren(true);
            if (null != icon) 
            {
                smallIcon.SetImage(icon, new CommonUI.Gemo.Rectangle2D(0f, 0f, icon.Width, icon.Height));
                this.mCvsUpgrade.AddChild(smallIcon);
                // The cost grows with the square of level - 1: cost 10 gives 10 at level 1, 30 at
                // level 2 and 90 at level 3 (10 + 2*10*4).
                int useValue = cost+2*cost*(int)Math.Pow((this.mSpiritInfo.level-1), 2);
                this.mLabelUpgrade.Text =useValue.ToString();
                //计算当前用户拥有的素材数量是否满足当前经验值，
                int itemCount = RoleDataManager.getInstance().getItemCount(upgradeId);
                // The label color shows whether the player's count of the upgrade item covers the
                // required amount.
                if (useValue <= itemCount)
                {
                    this.mLabelUpgrade.SetTextColor(4075146239);
                }
                else
                {
                    this.mLabelUpgrade.SetTextColor(3405775103);
                }
            }
        }

        /// <summary>
        /// soulDecom holds ";"-separated "itemId,amount" entries, and entry i fills row i of the
        /// two icon and value rows. upgradeCost is split the same way, and each decomposition entry
        /// is paired by index with a cost entry.
        /// </summary>
        private void SetCovert()
        {
            string[] coverts = this.mSpiritInfo.itemProp.soulDecom.Split(new char[] { ';' });
            string[] costs = this.mSpiritInfo.itemProp.upgradeCost.Split(new char[] { ';' });
            List<string> costList = new List<string>(costs);
            // Pads the cost list with "0,0" so that every decomposition entry has a cost. For
            // example, "a,5;b,3" with costs "7,10" pairs b with a zero cost, so row 2 shows just
            // its amount, 3.
            if (costList.Count < coverts.Length)
            {
                int count = coverts.Length - costList.Count;
                for (int i = 0; i < count; i++)
                {
                    costList.Add("0,0");
                }
            }

            for (int i = 0; i < coverts.Length; i++)
            {
                string[] item = coverts[i].Split(new char[] { ',' });
                string[] cost = costList[i].Split(new char[] { ',' });//升级经验
                int soulId = int.Parse(item[0]);
                int indexNum = int.Parse(item[1]);
                int itemCost = int.Parse(cost[1]);
                ItemBase ib = ItemManager.getInstance.getItem(soulId);
                // Unknown item ids leave their row hidden, as CleanCvs left it.
                if (ib != null)
                {
                    this.mCvsImgAry[i].RemoveAllChildren(true);
                    Image icon = MFUICommon.CreateImage(ib.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
                    UEImageBox smallIcon = new UEImageBox();
                    smallIcon.SetImage(icon, new CommonUI.Gemo.Rectangle2D(0f, 0f, icon.Width, icon.Height));
                    this.mCvsImgAry[i].AddChild(smallIcon);
                    // The bracket is the sum of UpgradeUse's per-level factor 1 + 2(l-1)^2 over l
                    // = 1..L-1, so it scales the total upgrade cost for reaching level L. Level 3,
                    // cost 10, factor 50 and amount 5 give bracket 2 + 6/3 = 4, then 10*4*50/100 +
                    // 5 = 25. At level 1 the bracket is 0 and only the amount remains.
                    int value = (itemCost * ((mSpiritInfo.level - 1) + (mSpiritInfo.level - 2) * (mSpiritInfo.level - 1) * (2 * mSpiritInfo.level - 3) / 3) * this.msoulDecomFix) / 100 + indexNum;
                    this.mLabelValueAry[i].Text = value.ToString();//赋值
                    this.mLabelValueAry[i].Visible = true;
                    this.mCvsImgAry[i].Visible = true;
                }
            }
        }
        /// <summary>
        /// Each attrMap value holds a base and a per-level gain. Level 3 with [100, 20] shows
        /// "+140" now and "+160" at the next level. Only the first two entries get labels; later
        /// ones are counted but skipped.
        /// </summary>
        private void SetAttribute()
        {
            Dictionary<int,int[]> attrMap = mSpiritInfo.itemProp.attrMap;
            int index = 0;
            string str = string.Empty;
            int currAttr;int nextAttr;
            foreach (KeyValuePair<int,int[]> kvp in attrMap)
            {
                if (index < lbNumAry.Length)
                {
                    HerosPrompt.TryGetStr(new Message() { id = kvp.Key }, out str);
                    currAttr = kvp.Value[0] + kvp.Value[1] * (mSpiritInfo.level - 1);
                    nextAttr = currAttr + kvp.Value[1];
                    this.lbNumAry[index].Text = str+"+" +currAttr;
                    this.mLabelNextValueAry[index].Text = str+"+"+ nextAttr;
                    this.lbNumAry[index].Visible = true;
                    this.mLabelNextValueAry[index].Visible = true;
                }
                index++;
            }
        }
        /// <summary>
        /// Entry point for showing the dialog: it stores the mask, spirit and indices, redraws from
        /// that stored state, then reports the page as shown.
        /// </summary>
        public void Show(uint uMask, SpiritData info,int beginIndex,int endIndex)
        {
            mMask = uMask;
            mSpiritInfo = info;
            this.beginIndex=beginIndex;
            this.endIndex=endIndex;
            Refresh();
            ShowCallBack(this);
        }
        public override void Dispose()
        {
            UnInit();
            base.Dispose();
        }
    }
#endregion
}
