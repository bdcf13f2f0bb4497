/*
 * Builds the per-item views used by the soul panel: equip grooves, exchange-shop entries, soul
 * icons and summon-category buttons. EquipSlot checks the player's level or VIP level against its
 * groove row to decide whether it is locked. Once unlocked, it registers its canvas in the panel's
 * rangeList, and setSoul attaches an FSItem and records that item's server index in mServPos.
 * FSItem wraps a loaded GUI layout, fills in missing data when SpiritInfo is set, and routes taps
 * and long presses back to MFUISoulPanel. UIFightingSlot shows one MallItemData entry and requests
 * a purchase, while SummonSlot parses its cost and shows a lock using the same level rules.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Soul.Entity
{
    /// <summary>
    /// One equip groove on the soul panel; mLocked, mTips and mCanEquipImg are not set by the
    /// constructor and must be assigned before UpdateRangeList or setSoul run, since both
    /// dereference them.
    /// </summary>
    public class EquipSlot
    {
        public UECanvas mCvsSlot;//圣灵槽图片
        public UEImageBox mLocked;//圣灵槽上锁图片
        public UELabel mTips;//文字提示
        public UEImageBox mCanEquipImg;//可装备时的图片

        public int index;//第几个
        /// <summary>
        /// -2 while the groove's open condition is unmet, 0 when it first unlocks, and the equipped
        /// item's itemIndex after setSoul; onUpgradeClick only sends a request when this is 0 or
        /// above.
        /// </summary>
        public int mServPos;
        public SoulGrooveCsv groove;


        public EquipSlot(UECanvas mCvsSlot, int index, SoulGrooveCsv csv)
        {
            this.mCvsSlot = mCvsSlot;
            this.index = index;
            this.groove = csv;
        }

        /// <summary>
        /// Open type 1 compares soulGrooveLv with the role level and type 2 with the VIP level; any
        /// other type leaves the slot untouched. Example: soulGrooveLv 30 with role level 25 keeps
        /// the slot locked, with mServPos -2 and the tip formatted with 30; at level 30 it unlocks
        /// and joins rangeList.
        /// </summary>
        public void UpdateRangeList(MFUISoulPanel uiBase)
        {
            int vipLv = RoleDataManager.getInstance().characterInfo.vipLvl;
            int roleLv = RoleDataManager.getInstance().characterInfo.lvl;

            switch (this.groove.soulGrooveOpenType)
            {
                //Condition:1   Unit:Level 
                case 1:
                    if (this.groove.soulGrooveLv <= roleLv)
                    {
                        // Like the VIP case, the guard keeps repeated refreshes from adding the
                        // slot twice or resetting an equipped mServPos back to 0.
                        if (!uiBase.rangeList.Contains(mCvsSlot))
                        {
                            mServPos = 0;
                            uiBase.rangeList.Add(mCvsSlot);
                            // Called after mServPos is set to 0, so setVisible takes its open
                            // branch and shows the "can equip" tip and image.
                            this.setVisible(false);
                        }
                        mLocked.Visible = false;
                    }
                    else
                    {
                        // Marks the slot locked so onUpgradeClick ignores it.
                        mServPos = -2;
                        mLocked.Visible = true;
                        // Entry 1 of the openCondition dictionary is used as a format string, with
                        // the required level as its first argument.
                        mTips.Text = String.Format(ItemManager.getInstance.gameDictMap.getValue("openCondition", "gameDictMap1").getValue(1, "gameDictMap2"), groove.soulGrooveLv);
                        mTips.SetTextColor(0xCB0000FF);
                    }
                    break;
                //Condition:2   Unit:VipLevel
                case 2:
                    // Same flow as case 1, but checked against the VIP level and using dictionary
                    // entry 2 for the tip.
                    if (this.groove.soulGrooveLv <= vipLv)
                    {
                        if (!uiBase.rangeList.Contains(mCvsSlot))
                        {
                            mServPos = 0;
                            uiBase.rangeList.Add(mCvsSlot);
                            this.setVisible(false);
                        }

                        mLocked.Visible = false;

                    }
                    else
                    {
                        mServPos = -2;
                        mLocked.Visible = true;
                        mTips.Text = String.Format(ItemManager.getInstance.gameDictMap.getValue("openCondition", "gameDictMap1").getValue(2, "gameDictMap2"), groove.soulGrooveLv);
                        mTips.SetTextColor(0xCB0000FF);
                    }
                    break;
                default:
                    break;
            }
        }
        /**
         * 设置圣灵
         * */
        public void setSoul(FSItem item)
        {
            
            // For a non-null item, setVisible(true) first sets mServPos to -1, and the next line
            // overwrites it with the item's itemIndex, so the upgrade click targets that index.
            if(item!=null)
            {
                setVisible(true);
                mServPos = item.mSpiritInfo.itemIndex;
                mCvsSlot.AddChild(item);
                mTips.Text = item.mSpiritInfo.itemSnap.getItemNameLang();
                mTips.SetTextColor(TextConstant.GetColorByItemLv((byte)item.mSpiritInfo.itemSnap.getItemColor()));
                mCanEquipImg.Visible = false;
            }
            else
            {
                // mServPos keeps its previous value here, so an open slot (0 or above) shows the
                // "can equip" tip again, while a locked one (-2) keeps its lock tip.
                setVisible(false);
            }
        }

        /// <summary>
        /// 设置是否开放
        /// </summary>
        /// <param name="flag"></param>
        private void setVisible(bool flag)
        {
            // true only sets the transient -1 that setSoul overwrites; false redraws the "can
            // equip" tip just for open slots.
            if (flag)
            {
                mServPos = -1;
                return;
            }
            else
            {
                if (mServPos >= 0)
                {
                    mTips.Text = ItemManager.getInstance.gameDictMap.getValue("soulCondition", "gameDictMap1").getValue(1, "gameDictMap2");//"可装备";
                    mTips.SetTextColor(0xFFFEF6FF);
                    mCanEquipImg.Visible = true;
                }
            }
        }

        /// <summary>
        /// Sends an upgrade request for the stored server position; slots at -1 or -2 send nothing.
        /// </summary>
        private void onUpgradeClick(DisplayNode sender)
        {
            if (mServPos >= 0)
            {
                GameSystem.GetInstance().GetFightingSpiritSystem().requestSoulUpgrade(mServPos);
            }
        }



        /// <summary>
        /// 设置开启
        /// </summary>
        /// <param name="flag"></param>
        public void setOpen(bool flag)
        {
        }
    }






    /// <summary>
    ///  单个格子
    /// </summary>
    public class UIFightingSlot
    {
        /// <summary>
        /// Shared counter whose value is appended to each new root canvas name, so the first two
        /// slots get suffixes 0 and 1.
        /// </summary>
        private static int nItemSeedId = 0;

        private Talnenia.Net.MallItemData itemInfo;
        /// <summary>
        /// 圣灵兑换
        /// </summary>
        private UISoulExchangePage basePanel;

        /// <summary>
        /// 根控件
        /// </summary>
        public UECanvas cavRoot;
        /// <summary>
        /// 物品图标
        /// </summary>
        public UECanvas btnIcon;
        /// <summary>
        /// 购买按键 
        /// </summary>
        public UETextButton btnBuy;
        /// <summary>
        /// 物品名称 
        /// </summary>
        public UELabel lblItemName;
        /// <summary>
        /// 价格 
        /// </summary>
        public UELabel lblPrice;
        /// <summary>
        /// 价格图标
        /// </summary>
        public UEImageBox mImgPrice;
        /// <summary>
        /// 圣灵属性
        /// </summary>
        private SoulCsv mSoulProp;
        /// <summary>
        /// 构造函数
        /// </summary>
        public UIFightingSlot(UISoulExchangePage baseUI, UECanvas prefab)
        {
            basePanel = baseUI;
            cavRoot = prefab;
            InitControl(cavRoot);
            cavRoot.Name += nItemSeedId++;
        }
        /// <summary>
        /// 属性：物品信息 
        /// </summary>
        public Talnenia.Net.MallItemData ItemInfo
        {
            get { return this.itemInfo; }
            // Rebuilds the whole entry from the new data: it clears the icon canvas and caches the
            // soul properties by itemCode, which OnItemClick later reads. It then adds a 64x64
            // icon offset by 2, colours the name by the item's colour grade, and finally updates
            // the price.
            set
            {
                this.itemInfo = value;
                btnIcon.RemoveAllChildren();
                mSoulProp = GameSystem.GetInstance().GetFightingSpiritSystem().GetSoulProperty(itemInfo.itemCode);
                UEImageBox img = new UEImageBox();
                img.setSize(64.0f, 64.0f);
                img.SetImage(MFUICommon.CreateImage(itemInfo.itemSnap.getItemIcon(), "/Icon/", ".png"));
                btnIcon.AddChild(img);
                img.X = img.Y = 2;
                lblItemName.SetTextColor(TextConstant.GetColorByItemLv((byte)itemInfo.itemSnap.getItemColor()));
                lblItemName.Text = itemInfo.itemSnap.getItemNameLang();
                SetPrice(itemInfo);
            }
        }


        /// <summary>
        /// Only the first price entry is shown; with an empty priceList, the price icon and label
        /// keep whatever they showed before.
        /// </summary>
        private void SetPrice(MallItemData itemData)
        {
            if (itemData.priceList.Count > 0)
            {
                ItemBase item = ItemManager.getInstance.getItem(itemData.priceList[0].itemCode);
                Image ImagePrice = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
                // The mini icon widget is resized to the loaded image's own size.
                mImgPrice.setSize(ImagePrice.Width, ImagePrice.Height);
                mImgPrice.SetImage(ImagePrice);
                lblPrice.Text = this.itemInfo.priceList[0].priceNum.ToString();
            }
        }
        /// <summary>
        /// 按键初始化
        /// </summary>
        public void InitControl(UICompment uiBase)
        {
            // Child widgets are found by their layout names; a name that is missing leaves its
            // field null, and assigning the handlers below then throws.
            cavRoot = uiBase as UECanvas;
            btnIcon = uiBase.GetUI("Cvs_daoju") as UECanvas;
            btnBuy = uiBase.GetUI("Btn_exchange") as UETextButton;
            lblItemName = uiBase.GetUI("Txt_soulname") as UELabel;
            lblPrice = uiBase.GetUI("Txt_chipnum") as UELabel;
            mImgPrice = uiBase.GetUI("Img_chipicon") as UEImageBox;
            btnBuy.OnTouchClick = OnBtnBuyItemClick;
            btnIcon.OnTouchClick = OnItemClick;
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        /// <param name="bVisible"> 是否显示 </param>
        public void SetVisible(bool bVisible)
        {
            if (cavRoot == null){ return; }
            cavRoot.Visible = bVisible;
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Detaches the tap handlers after removing the root, so the slot no longer calls back
            // into the exchange page.
            this.cavRoot.RemoveFromParent(true);
            this.btnBuy.OnTouchClick = null;
            
            if (this.btnIcon != null){
                this.btnIcon.OnTouchClick = null;
                this.btnIcon = null;
            }

        }
        /// <summary>
        /// 掉起tip面板
        /// </summary>
        public void OnItemClick(DisplayNode sender)
        {
            // Acts only when the soul panel is open. The ItemInfo setter must have run first,
            // since it caches mSoulProp, which this method reads.
            MFUISoulPanel ui = (MFUISoulPanel)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_FightingSpiritPanel);
            if (ui != null)
            {
                SpiritData spiritInfo = new SpiritData();
                spiritInfo.level = mSoulProp.soulLv;
                spiritInfo.itemSnap = this.itemInfo.itemSnap as ItemSoul;
                spiritInfo.itemProp = mSoulProp;
                // soulType 99 uses the openTips(SpiritData, bool) overload with false; every other
                // type uses openTips(0, spiritInfo).
                if (mSoulProp.soulType == 99)
                {
                    ui.openTips(spiritInfo, false);
                }
                else
                {
                    ui.openTips(0, spiritInfo);
                }
            }
        }
        /// <summary>
        /// 购买武魂
        /// </summary>
        public void OnBtnBuyItemClick(DisplayNode sender)
        {
            // Builds a one-entry cost map from the first price and passes the buy request to
            // checkStuffIsEnough as its callback; an empty priceList throws here.
            Dictionary<int, int> costStuffs = new Dictionary<int, int>();
            costStuffs.Add(itemInfo.priceList[0].itemCode, itemInfo.priceList[0].priceNum);

            RoleDataManager.getInstance().checkStuffIsEnough(costStuffs, delegate()
            {
                GameSystem.GetInstance().GetFightingSpiritSystem().requestBuySoul(itemInfo.itemid);
            });
        }

        private void sendExchangeReq(MFUIAlertViewNew sender)
        {
            return;
        }
    }

    /// <summary>
    /// 单个圣灵
    /// </summary>
    public class FSItem : DisplayNode
    {
        /// <summary>
        /// ui基类
        /// </summary>
        internal MFUISoulPanel basePanel;

        /// <summary>
        ///  圣灵信息
        /// </summary>
        internal SpiritData mSpiritInfo;

        public short nIndex;

        /// <summary>
        /// 根控件
        /// </summary>
        public UERoot mRoot;

        /// <summary>
        /// 图标
        /// </summary>
        public UECanvas ue_img;

        /// <summary>
        /// 等级文本
        /// </summary>
        public UELabel lb_level;

        /// <summary>
        /// 等级文本背景
        /// </summary>
        public UEImageBox img_bg;


        /// <summary>
        /// 构造函数
        /// </summary>
        public FSItem(MFUISoulPanel baseUI)
            : base(string.Empty)
        {
            // Loads the item layout, adds it as a child and copies its bounds before binding
            // widgets; basePanel must not be null, because the SpiritInfo setter asks it for the
            // icon image.
            basePanel = baseUI;
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/Item_soul.gui.xml");
            AddChild(mRoot);
            Bounds = mRoot.Bounds;
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            FindCompment();
        }

        /// <summary>
        /// The clone shares the same SpiritData object and hides the level label and background
        /// after the setter runs, since the setter shows them for types other than 99. An empty
        /// item clones to null.
        /// </summary>
        public override DisplayNode Clone()
        {
            if (mSpiritInfo != null)
            {
                FSItem itemInfo = new FSItem(basePanel);
                itemInfo.SpiritInfo = this.mSpiritInfo;
                itemInfo.lb_level.Visible = false;
                itemInfo.img_bg.Visible = false;
                return itemInfo;
            }
            return null;
        }
        /// <summary>
        /// 查找控件
        /// </summary>
        protected void FindCompment()
        {
            ue_img = mRoot.GetUI("item") as UECanvas;
            img_bg = mRoot.GetUI("Img_dengjiditu") as UEImageBox;
            ue_img.Layout.Style = UILayoutStyle.Style.MID_BOTTOM;
            lb_level = mRoot.GetUI("zhanhunLv") as UELabel;
            ue_img.OnTouchClick = OnBtnSpiritGridClick;
            // A press held for 0.3 seconds fires OnLongTouch, which passes this item to the
            // panel's move handling.
            ue_img.OnLongTouch = OnClickMove;
            ue_img.LongTouchTime = 0.3f;
        }
        /// <summary>
        /// 设置圣灵信息 
        /// </summary>
        public void SetSpiritInfo(SpiritData info)
        {
            // Stores the data without the lookups and redraw that the SpiritInfo setter performs.
            mSpiritInfo = info;
        }
        /// <summary>
        /// 获得/设置圣灵信息 
        /// </summary>
        public SpiritData SpiritInfo
        {
            get
            {
                return mSpiritInfo;
            }
            set
            {
                // Fills a missing itemSnap or itemProp from itemId before drawing, so callers may
                // pass a SpiritData with only itemId and level set; null clears the item instead.
                mSpiritInfo = value;
                if (mSpiritInfo != null)
                {
                    if (mSpiritInfo.itemSnap == null)
                    {
                        mSpiritInfo.itemSnap = ItemManager.getInstance.getItem(mSpiritInfo.itemId) as ItemSoul;
                    }
                    if (mSpiritInfo.itemProp == null)
                    { 
                        this.mSpiritInfo.itemProp = GameSystem.GetInstance().GetFightingSpiritSystem().GetSoulProperty(this.mSpiritInfo.itemId);
                    }

                    lb_level.Text = "Lv." + mSpiritInfo.level;
                    ue_img.SetImage(basePanel.GetImage("Icon/", mSpiritInfo.itemSnap.getItemIcon()));

                    // The level text is always written above, but it is shown only for types other
                    // than 99.
                    if (mSpiritInfo.itemProp.soulType != 99)
                    {
                        lb_level.Visible = true;
                        img_bg.Visible = true;
                    }
                    else
                    {
                        //特殊武魂没有品质跟等级
                        lb_level.Visible = false;
                        img_bg.Visible = false;
                    }
                }
                else
                {
                    this.Clear();
                }
            }
        }
        /// <summary>
        /// 是否有圣灵
        /// </summary>
        public bool IsEmpty()
        {
            return mSpiritInfo == null;
        }
        /// <summary>
        /// 清空圣灵信息
        /// </summary>
        public void Clear()
        {
            // After this, IsEmpty returns true and the level text and its background are cleared.
            this.mSpiritInfo = null;
            lb_level.Text = string.Empty;
            img_bg.Visible = false;
        }
        /// <summary>
        /// 按键宽度
        /// </summary>
        public float Width
        {
            get
            {
                return mRoot.Width;
            }
        }
        /// <summary>
        /// 按键高度
        /// </summary>
        public float Height
        {
            get
            {
                return mRoot.Height;
            }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        /// <param name="bVisible">是否显示 </param>
        public void SetVisible(bool bVisible)
        {
            if (mRoot == null){ return; }
            mRoot.Visible = bVisible;
        }
        /// <summary>
        /// 资源释放
        /// </summary>
        public override void Dispose()
        {
            // ue_img is read after the other fields are nulled, so it must still be set when
            // Dispose runs.
            mRoot = null;
            lb_level = null;
            basePanel = null;
            mSpiritInfo = null;
            img_bg = null;
            ue_img.OnTouchClick = null;
            ue_img.OnLongTouch = null;
            ue_img = null;
            base.Dispose();
        }
        /// <summary>
        /// 武魂格子点击
        /// </summary>
        public void OnBtnSpiritGridClick(DisplayNode sender)
        {
            if (basePanel != null && mSpiritInfo != null)
            {
                // Clicking an empty item does nothing.
                if (mSpiritInfo.itemProp.soulType != 99)
                {
                    // The parent canvas decides the route: an EditName equal to the panel's
                    // UE_CVS_BAG goes to the bag handler, and any other canvas goes to the equip
                    // handler. A parent that is not a UECanvas leaves cvs null, and the comparison
                    // throws.
                    UECanvas cvs = base.Parent as UECanvas;

                    if (cvs.EditName == basePanel.UE_CVS_BAG)
                    {
                        basePanel.OnBtnSpiritGridClick(this);
                    }
                    else
                    {
                        basePanel.OnEquipIconClick(this);
                    }
                }
                else
                {
                    // soulType 99 items skip bag and equip routing and open tips with true.
                    basePanel.openTips(mSpiritInfo,true);
                }
            }
        }

        /// <summary>
        /// 拖动圣灵
        /// </summary>
        /// <param name="sender"></param>
        public void OnClickMove(DisplayNode sender)
        {
            basePanel.OnClickMove(this);
        }
    }

    /**
     * 召唤类别
     * */
    public class SummonSlot
    {
        public UECanvas mRoot;
        //召唤类别
        private UEToggleButton mBtnSummon;
        //锁
        private UEImageBox mImgLock;
        //提示
        private UELabel mLabelTip;

        public SoulSummonCsv summonSnap;

        /**货币ID**/
        public int priceId;
        /**货币价格**/
        public string price;


        private MFUISoulPanel uiBase;

        public SummonSlot(MFUISoulPanel uiBase,DisplayNode node,SoulSummonCsv snap)
        {
            this.uiBase = uiBase;
            this.summonSnap = snap;
            mRoot = node as UECanvas;
            this.FindCompment();
        }


        protected void FindCompment()
        {
            mLabelTip = mRoot.GetUI("jiesuo") as UELabel;

            mImgLock = mRoot.GetUI("suo") as UEImageBox;

            mBtnSummon = mRoot.GetUI("zhs") as UEToggleButton;

            // The toggle starts unselected and disabled; SetEnable later changes only IsSelect,
            // not Enable.
            mBtnSummon.IsSelect = false;

            mBtnSummon.Enable = false;

            if (this.summonSnap != null)
            {
                // soulSummonCost is split on commas: the first part must parse as an int currency
                // id, and the second is kept as a string. For example, "3,100" gives priceId 3 and
                // price "100". A string with fewer than two parts throws.
                string[] arr = this.summonSnap.soulSummonCost.Split(new char[] { ',' });
                this.priceId = int.Parse(arr[0]);
                this.price = arr[1];
            }
            this.SetLock();

        }

        private void SetLock()
        {
            // Uses the same rule as EquipSlot.UpdateRangeList: type 1 compares soulSummonLv with
            // the role level and type 2 with the VIP level. A null row or any other type leaves
            // the lock as laid out.
            if (this.summonSnap != null)
            {
                int vipLv = RoleDataManager.getInstance().characterInfo.vipLvl;
                int roleLv = RoleDataManager.getInstance().characterInfo.lvl;

                switch (summonSnap.soulSummonType)
                {
                    //Condition:1   Unit:Level 
                    case 1:
                        if (summonSnap.soulSummonLv <= roleLv)
                        {
                            mImgLock.Visible = false;
                        }
                        else
                        {
                            mImgLock.Visible = true;
                            mLabelTip.Text = string.Format(ItemManager.getInstance.gameDictMap.getValue("openCondition", "gameDictMap1").getValue(1, "gameDictMap2"), summonSnap.soulSummonLv);
                        }
                        break;
                    //Condition:2   Unit:VipLevel
                    case 2:
                        if (summonSnap.soulSummonLv <= vipLv)
                        {
                            mImgLock.Visible = false;
                        }
                        else
                        {
                            mImgLock.Visible = true;
                            mLabelTip.Text = string.Format(ItemManager.getInstance.gameDictMap.getValue("openCondition", "gameDictMap1").getValue(2, "gameDictMap2"), summonSnap.soulSummonLv);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /**
         * 设置可选状态
         * */
        public void SetEnable(bool flag)
        {
            mBtnSummon.IsSelect = flag;
        }
    }
}
