/*
 * Builds a full-screen panel from a GUI layout file where the player picks an equipment item from
 * a paged grid, locks some of its properties and compares them before and after a roll. Init binds
 * the controls, builds and fills the grid from the sophon system's equipList, and subscribes to
 * three sophon-system response events plus a character-info event. Uninit, called from Dispose,
 * removes those subscriptions and disposes the cloned pages. Confirming an item's info box sends
 * an info request whose response stores the property list, lock prices and condition. The roll
 * result switches the buttons to replace/maintain mode, and the replace response switches them
 * back; mCurPropIndex and mCurPropSource, set when an item is clicked, go with every request.
 */
#region using

using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.UI;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Action;


#endregion

public class MFUISophistication : MFUIFormBase {
    /// <summary>
    /// Child canvas inside each grid cell that holds the item icon; it is emptied before a new icon
    /// is added.
    /// </summary>
    private const string SLOT_ICON_NAME = "P_Box_icon";

    /// <summary>
    /// Each of the TOTAL_PAGE page clones holds ROW * LOW cells, so 5 * 25 = 125 cells in all;
    /// SetPagePoint also counts its page dots with ROW, and both are 5 here.
    /// </summary>
    private const int TOTAL_PAGE = 5;
    private const int ROW        = 5;
    private const int LOW        = 5;

    /// <summary>
    /// Values stored in mIsReplace and sent as the type of SendReplaceRequest.
    /// </summary>
    private const byte REPLACE = 1;
    private const byte RESTORE = 2;

    /// <summary>
    /// Number of lock toggles "suo1".."suo4"; SetLock hides those past the property count.
    /// </summary>
    private const int TOTAL_LOCK_NUM = 4;

    private const int TOTAL_PROPERTY = 4;

    private const float PROMPT_TIME  = 2f;
    private const float DELAY_TIME   = 0.5f;

    private const int CHOOSE_SOPHON = 1;
    private const int CHOOSE_REFINE = 2;

    /// <summary>
    /// lockConsumeType value that selects the gold icon and gold-worded prompt; any other value
    /// takes the diamond branch.
    /// </summary>
    private const int  GOLD = 1;

    private const int NEED_DIAMOND = 1;

    /// <summary>
    /// Every page dot is set to the red image first, then the current page's dot to the blue one.
    /// </summary>
    private const string RED_IMAGE   = "img_fy_001";
    private const string BLUE_IMAGE  = "img_fy_000";
    private const string POINT_PATH  = "/static/";

    private const string GOLD_IMAGE_NAME    = "Icon_gold";
    private const string DIAMOND_IMAGE_NAME = "Icon_diamond";

    private const string MATERIAL_KEY      = "materialKey";
    private const string GOLD_KEY          = "goldKey";
    private const string DIAMOND_LOCK_KEY  = "diamondLockKey";
    private const string DIAMOND_KEY       = "diamondKey";

    /// <summary>
    /// Pre-roll properties of the selected item, replaced by each info or replace response; null
    /// until the first info response, and indexed both by lock-button UserTag and by row in
    /// ShowSophonProperty.
    /// </summary>
    private List<SophonProperty>     mBaptizePropertyList;
    /// <summary>
    /// Lock price by lock count: entry k-1 is the price for k locked properties, and its Count caps
    /// how many locks are allowed.
    /// </summary>
    private List<int>                mPriceList;
    /// <summary>
    /// Set by ShowSophon and cleared by OnClickCancel; ShowBiptizePrompt returns at once while it
    /// is null.
    /// </summary>
    private SophonCondition          mBiptizeCondition;
    private SophonCondition          mRefineCondition;


    private UERoot                mRoot;
    private UICompment            mSophionFrame;

    private UELabel               mPromptLabel;
    private UELabel               mLockConsumeLabel;
    private UELabel               mBaptizeConsume;
    private UELabel               mGoldLabel;
    private UELabel               mDiamondLabel;
    private UELabel               mStoneLabel;

    private UETextButton          mConfirmBtn;
    private UETextButton          mReplaceBtn;
    private UETextButton          mMaintainBtn;

    private UEToggleButton        mSophionToggleBtn;
    private UEToggleButton        mRefineToggleBtn;

    private UECanvas              mEquipIcon;
    private UECanvas              mBaptizePropCas;
    private UELabel               mPropNumLabel;
    private UELabel               mEquipName;

    private UEImageBox            mPitchOnAnimation;
    private UEImageBox            mLockMaterial;

    /// <summary>
    /// All grid cells of all pages in page order, so cell j of zero-based page p sits at p * 25 +
    /// (j - 1).
    /// </summary>
    private List<UICompment> sophonList = new List<UICompment>();
    private List<GEquipItem> item       = new List<GEquipItem>();

    /// <summary>
    /// One cloned page per scroll page, handed to the scroll pan by page index; mPropList holds the
    /// item views in grid order and is indexed by a cell's UserData.
    /// </summary>
    private List<UICompment> mBaptizeCansList = new List<UICompment>();
    private List<MFItemNew> mPropList = new List<MFItemNew>();

    private MFItemNew         mCurBiptizep;
    private byte              mSophonType;
    /// <summary>
    /// Keys of the locked properties, kept free of duplicates so its Count can index mPriceList.
    /// </summary>
    private List<byte>        mKeyList       = new List<byte>();

    private MFUITreasure     mTreasure      = new MFUITreasure();

    private int lockNum;
    private int nullNum;
    private int sophonNum;

    /// <summary>
    /// Pack index or equip location of the selected item; mCurPropSource is 0 for a pack item
    /// (ChangeBaptizeProp searches packList) and otherwise selects the equipped list.
    /// </summary>
    private short            mCurPropIndex;
    private byte             mCurPropSource;

    private byte             mLockConsumeType;

    private byte             mIsReplace;

    /// <summary>
    /// The layout must be loaded into mRoot before Init, because Init finds every control by name
    /// in it.
    /// </summary>
    public MFUISophistication() {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/zhuangbei/zhuangbei_xilian.gui.xml");
        AddChild(mRoot);
        Init();
    }

    protected override void OnPanelClose() {
        RegionAPI.DlgClose(null);
    }

    public override  bool IsFullScreen() {
        return true;
    }

    public override uint GetID() {
        return MFUIConstant.UI_ID_BaptizePanel;
    }

    public override void Init() {
        mLockConsumeLabel = mRoot.GetUI("suodingxiaohao") as UELabel;
        mBaptizeConsume   = mRoot.GetUI("xilianshishuliang") as UELabel;
        mPromptLabel      = mRoot.GetUI("gaishuxing") as UELabel;

        mConfirmBtn   = mRoot.GetUI("quedinganniu") as UETextButton;
        mReplaceBtn   = mRoot.GetUI("tihuananniu") as UETextButton;
        mMaintainBtn  = mRoot.GetUI("weichianniu") as UETextButton;
        var mCloseBtn = mRoot.GetUI("close") as UETextButton;

        mEquipIcon   = mRoot.GetUI("Icon_zhuangbei1") as UECanvas;
        mEquipName   = mRoot.GetUI("zhuangbeimingcheng") as UELabel;

        mPitchOnAnimation = mRoot.GetUI("choose1") as UEImageBox;
        mLockMaterial     = mRoot.GetUI("jinbi") as UEImageBox;

        mGoldLabel    = mRoot.GetUI("m_shuliang") as UELabel;
        mDiamondLabel = mRoot.GetUI("d_shuliang") as UELabel;

        mBaptizePropCas = mRoot.GetUI("xilianshi") as UECanvas;


        // Each toggle keeps its index in UserTag, which LockProperty uses to pick the matching
        // entry in mBaptizePropertyList.
        for (int i = 0; i < TOTAL_LOCK_NUM; ++i) {
            var button = mRoot.GetUI("suo" + (i + 1)) as UEToggleButton;
            button.UserTag = i;

            button.OnTouchBegin = LockProperty;
        }

        mConfirmBtn.OnTouchClick   = OnClickConfirm;
        mReplaceBtn.OnTouchClick   = OnClickReplace;
        mMaintainBtn.OnTouchClick  = OnClickMaintain;
        mCloseBtn.OnTouchClick     = OnClickClose;

        
        // SophisticationPack must come first: it creates the cells in sophonList and sets item,
        // which ShowSophonPack then fills.
        SophisticationPack();
        ShowSophonPack();
        SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
        // Server responses reach the panel only through these handlers; Uninit removes each one
        // again.
        system.OnSophonInfoResponse += this.ShowSophonInfo;
        system.OnSophonResponse     += this.ShowSophonedInfo;
        system.OnSophonReplaceResponse += this.ShowReplacedInfo;
     
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg += this.GetCurrency;
        // Replace stays disabled until a roll result arrives and ChangeStatus(true) enables it.
        mReplaceBtn.Disable = true;
        ClearPropertyText();
        GetCurrency();
    }

    private void GetCurrency() {
    }

    private void OnClickClose(DisplayNode sender) {

        // While a roll result awaits a decision, closing asks first; confirming calls
        // OnClickMaintain, which sends RESTORE, and the panel stays open.
        if (GameSystem.GetInstance().GetSophonSystem().isSophoning) {
            MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.SOPHION_PROMPT), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnClickMaintain, TextConstant.GetValue(TextConstantName.BTN_CANCEL), null, null, false);
            return;
        }
        CloseSelf();
    }

    /// <summary>
    /// 锁定属性
    /// </summary>
    /// <param name="sender"></param>
    private void LockProperty(DisplayNode sender) {
        UEToggleButton button = sender as UEToggleButton;

        // While a result is pending the locks are frozen, so the toggle's new state is flipped
        // back.
        if (GameSystem.GetInstance().GetSophonSystem().isSophoning) {
            button.IsSelect = !button.IsSelect;
            return;

        }

        // Until ShowSophonInfo has filled the lists the toggle is undone. The list must have more
        // entries than this button's index; SetLock hides buttons beyond its count.
        if (null == mBaptizePropertyList || null == mPriceList) {
            button.IsSelect = !button.IsSelect;
            return;
        }
        byte propKey = mBaptizePropertyList[((UICompment)sender).UserTag].propertyKey;
        if (button.IsSelect) {
            // With as many locks as prices, a new lock is refused: with three prices and three
            // locks, a fourth toggle is undone and an alert shown.
            if (mKeyList.Count >= mPriceList.Count) {
                button.IsSelect = false;

                MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.LOCK_FULL_PROMPT), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null, false);
                return;
            }

            if (!mKeyList.Contains(propKey)) {
                mKeyList.Add(propKey);
            }

        } else {
            mKeyList.Remove(propKey);
        }

        // The label shows the price for the current lock count, e.g. two locks with prices [10,
        // 20, 40] give "x 20".
        if (mKeyList.Count == 0) {
            mLockConsumeLabel.Text = "x " + 0;
        } else {
            mLockConsumeLabel.Text = "x " + mPriceList[mKeyList.Count - 1];
        }

    }

    /// <summary>
    /// Loads the named png from POINT_PATH into the given image box.
    /// </summary>
    private void SetPointPage(string pointControlName, string pointImageName) {
        var videoControl = mRoot.GetUI(pointControlName) as UEImageBox;
        var image = MFUICommon.CreateImage(pointImageName,POINT_PATH, ".png");
        videoControl.SetImage(image, null);
    }

    /// <summary>
    /// page is zero-based from the scroll pan, so page 2 turns "Icon_choose3" blue after all dots
    /// were set red.
    /// </summary>
    private void SetPagePoint(int page) {
        for (int i = 1; i <= ROW; i++) {
            SetPointPage("Icon_choose" + i, RED_IMAGE);
        }

        SetPointPage("Icon_choose" + (page + 1), BLUE_IMAGE);
    }

    private void SophisticationPack() {
        // Empties the icons of cells already built; on the first call sophonList is still empty.
        for (int i = 0; i < sophonList.Count; i++) 
        {
            var Cans = (UECanvas)sophonList[i].GetUI(SLOT_ICON_NAME);
            Cans.RemoveAllChildren(true);
        }

        SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
        // The system first rebuilds its equipList, which then becomes the grid's item source.
        system.ShowSophisticationPack();
        item = system.equipList;

        UEScrollPan scrollPan = ((UEScrollPan)mRoot.GetUI("P_huadong"));

        // The template frame is looked up once and cloned for every page.
        if (null == mSophionFrame) {
            mSophionFrame = mRoot.GetUI("P_IconFrame") as UICompment;
        }

        scrollPan.OnChildEnterBounds = SendSophionChild;
        scrollPan.OnStop             = HandleOnScrollPanStopped;
        scrollPan.EnablePage         = true;

        for (int i = 1; i <= TOTAL_PAGE; i++) {
            
                var equipPanel = mSophionFrame.Clone() as UICompment;
                mBaptizeCansList.Add(equipPanel);
                // Appends cells "P_Cvs_icon1".."P_Cvs_icon25" of this page in order, e.g. cell 3
                // of the second page lands at index 27.
                for (int j = 1; j <= ROW * LOW; j++)
                {
                    sophonList.Add(equipPanel.GetUI("P_Cvs_icon" + j) as UICompment);
                }
            
        }

        // Pages are sized to the template frame; the pan fetches each page through
        // SendSophionChild.
        scrollPan.Initialize(mSophionFrame.Width, mSophionFrame.Height, 1, TOTAL_PAGE);

        
    }

    /// <summary>
    /// gx is the page index; indexes past the last clone return null and gy is not used.
    /// </summary>
    private UICompment SendSophionChild(int gx, int gy)
    {
        if (gx < mBaptizeCansList.Count)
        {
            return mBaptizeCansList[gx];
        }
        return null;
    }

    /// <summary>
    /// Repaints the page dots once scrolling stops.
    /// </summary>
    private void HandleOnScrollPanStopped(DisplayNode sender) {
        int page = ((UEScrollPan)sender).GetCurrentPage();
        SetPagePoint(page);
    }

    /// <summary>
    /// 显示装备属性
    /// </summary>
    /// <param name="sophonPropertyList">要显示的属性列表</param>
    /// <param name="propertyLabelName">显示属性的控件名</param>
    /// <param name="maxPropertyName">显示属性最大属性的控件名</param>
    /// <param name="keyLabelName">显示属性名的控件名</param>
    private void ShowSophonProperty(List<SophonProperty> sophonPropertyList, string propertyLabelName, string maxPropertyName, string keyLabelName) {

        // Row i of the given list is compared with row i of mBaptizePropertyList, which must be at
        // least as long. A value at its maximum is orange, equal to before is yellow, higher is
        // green, lower is red: before 30, after 45, max 50 gives green, after 50 gives orange.
        // Showing the pre-roll list against itself therefore gives yellow except at maximum.
        for (int i = 0; i < sophonPropertyList.Count; ++i) {
            var sophonProperty  = sophonPropertyList[i];
            var sophonProperty2 = mBaptizePropertyList[i];

            var valueLabel = mRoot.GetUI(propertyLabelName + (i+1)) as UELabel;
            var propName   = TextConstant.PropTypeToString(sophonProperty.propertyKey);
            
            valueLabel.Text = sophonProperty.propertyValue + string.Empty;

            if (sophonProperty.propertyValue == sophonProperty.maxValue) {
                valueLabel.SetTextColor(TextConstant.COLOR_ORANGE);
            } else if(sophonProperty2.propertyValue == sophonProperty.propertyValue) {
                valueLabel.SetTextColor(TextConstant.COLOR_YELLOW);
            } else if(sophonProperty2.propertyValue < sophonProperty.propertyValue) {
                valueLabel.SetTextColor(TextConstant.COLOR_GREEN);
            } else {
                valueLabel.SetTextColor(TextConstant.COLOR_RED);
            }

            // Only the after-roll call passes a max column; there a locked property shows
            // placeholder text instead of its value.
            if (maxPropertyName != string.Empty) {
                var maxValueLabel = mRoot.GetUI(maxPropertyName + (i+1)) as UELabel;

                maxValueLabel.Text = sophonProperty.maxValue + string.Empty;

                if (mKeyList.Contains(sophonProperty.propertyKey)) {
                    valueLabel.Text = TextConstant.GetValue(TextConstantName.NO_SHOW_NUMERICAL);
                }
            }


            if (keyLabelName != string.Empty) {
                var keyLabel = mRoot.GetUI(keyLabelName + (i+1)) as UELabel;

                // The property name is a format template; its placeholder is filled with an empty
                // string.
                keyLabel.Text = string.Format(propName, string.Empty);
            }
        }
    }

    /// <summary>
    /// 清空属性值(置空)
    /// </summary>
    private void ClearPropertyText() {

        // Empties all four rows of the before, after, maximum and name columns.
        for (int i = 0; i < TOTAL_PROPERTY; ++i) {
            (mRoot.GetUI("xilianqianshuxing" + (i + 1)) as UELabel).Text = string.Empty; 
            (mRoot.GetUI("xilianhoushuxing" + (i + 1)) as UELabel).Text = string.Empty; 
            (mRoot.GetUI("xilianhoushuzhizuidazhi" + (i + 1)) as UELabel).Text = string.Empty; 

            (mRoot.GetUI("shuxing" + (i + 1)) as UELabel).Text = string.Empty; 
        }

        mBaptizeConsume.Text = "x " + 0;

    }

    /// <summary>
    /// 替换 或维持时，改变界面元素状态
    /// </summary>
    /// <param name="onoff"></param>
    private void ChangeStatus(bool onoff) {
        foreach (var item in mPropList) {
            item.Enable = onoff;
        }

        mConfirmBtn.Visible  = !onoff; 
        mReplaceBtn.Disable  = !onoff; 

        mReplaceBtn.Visible  = onoff; 
        mMaintainBtn.Visible = onoff; 
    }

    /// <summary>
    /// 洗练成功后，显示洗练前，洗练后的数据
    /// </summary>
    /// <param name="sophonPropertyList">洗练前的属性列表</param>
    /// <param name="sophonedPropertyList">洗练后的属性列表</param>
    /// <param name="sophonCondition">洗练条件</param>
    private void ShowSophon(List<SophonProperty> sophonPropertyList, List<SophonProperty> sophonedPropertyList, SophonCondition sophonCondition) {
        ClearPropertyText();

        // Names are written only with the before list; the after and maximum columns are filled
        // only when an after list is given.
        ShowSophonProperty(sophonPropertyList, "xilianqianshuxing", string.Empty, "shuxing");

        if (null != sophonedPropertyList) {
            ShowSophonProperty(sophonedPropertyList, "xilianhoushuxing", "xilianhoushuzhizuidazhi", string.Empty);
        }


        // Keeping the newest condition lets ShowBiptizePrompt compare the current need against
        // stock.
        mBiptizeCondition    = sophonCondition;
        mBaptizeConsume.Text = "x " + sophonCondition.propNeedNum;


        GetCurrency();
    }

    /// <summary>
    /// 设置锁定个数
    /// </summary>
    private void SetLock() {
        // Each info response clears locks and shows one unselected toggle per property, so locks
        // from a previous item do not carry over.
        mKeyList.Clear();
        for(int i = 0; i < TOTAL_LOCK_NUM; ++i) {
            var button = mRoot.GetUI("suo" + (i + 1)) as UEToggleButton;
            if (i < mBaptizePropertyList.Count) {
                button.Visible  = true;
                button.IsSelect = false;
            } else {
                button.Visible = false;
            }


        }

        mLockConsumeLabel.Text = "x " + 0;
    }


    // 显示替换后的洗练信息
    private void ShowReplacedInfo(SophonReplaceResponse sophonResponse) {
        // The returned list becomes the new pre-roll baseline and is shown without an after
        // column.
        ChangeStatus(false);

        mBaptizePropertyList   = sophonResponse.sophonPropertyList;
        ShowSophon(mBaptizePropertyList, null, sophonResponse.sophonCondition);
    }

    // 显示洗练页面
    private void ShowSophonInfo(SophonInfoResponse sophonInfoResponse) {
        mBiptizeCondition          = sophonInfoResponse.sophonCondition;
        // Both conditions come from the same response; mRefineCondition is only null-checked in
        // ShowBiptizePrompt.
        mRefineCondition           = sophonInfoResponse.sophonCondition;
        mBaptizePropertyList       = sophonInfoResponse.sophonPropertyList;

        ShowSophon(mBaptizePropertyList, null, mBiptizeCondition);

        // 设置锁 
        mLockConsumeType = sophonInfoResponse.lockConsumeType;
         // SetLock reads mBaptizePropertyList, so that list must be stored first.
         SetLock();

        if (mLockConsumeType == GOLD) {
            mLockMaterial.SetImage(MFUICommon.CreateImage(GOLD_IMAGE_NAME, POINT_PATH, ".png"), null);
        } else {
            mLockMaterial.SetImage(MFUICommon.CreateImage(DIAMOND_IMAGE_NAME, POINT_PATH, ".png"), null);
        }

        // LockProperty undoes every toggle until both this list and the property list are set.
        mPriceList = sophonInfoResponse.priceList;
        
    }

    private void ShowSophonedInfo(SophonResponse sophonResponse) {
        // Hides the loading view shown by OnClickBiptize.
        MFUIAlertManager.ShowLoadings(false,false,10f,null);

        // Opt 0 means success: the stored list is shown against the rolled one and decision mode
        // starts; otherwise the message shows for PROMPT_TIME seconds and confirm mode stays.
        if (sophonResponse.Opt() == 0) {
            ShowSophon(mBaptizePropertyList, sophonResponse.sophonedPropertyList, sophonResponse.sophonCondition);
            ChangeStatus(true);
        } else {
            MFUIAlertManager.Instance.ShowNotifyView(sophonResponse.message, PROMPT_TIME, null);
        }
    }

    /// <summary>
    /// 背包初始化
    /// </summary>
    protected void ShowSophonPack() {
        // Example: packNum 60, 50 pack items and 8 equipment entries give lockNum 20, nullNum 10,
        // sophonNum 8 and haveSpace 38.
        lockNum       = 80 - GameData.Instance.Data_Inventory.packNum;
        nullNum       = GameData.Instance.Data_Inventory.packNum - GameData.Instance.Data_Inventory.packList.Count;
        sophonNum     = GameSystem.GetInstance().GetSophonSystem().equipList.Count;
        int haveSpace = lockNum + nullNum + sophonNum;

        // Only indexes below item.Count get an icon; sophonList must hold at least that many
        // cells.
        for (int i = 0; i < GameSystem.GetInstance().GetSophonSystem().totalPackNum; i++) {
            string iconPath     = string.Empty;
            // 物品的索引
            int propIndex       = 0;
            MFItemNew prop      = null;

            // 有物品
            if (i < item.Count) {
                prop = new MFItemNew(item[i]);
                prop.Enable = false;
                var itemCans = ((UECanvas)sophonList[i].GetUI(SLOT_ICON_NAME));
                var UserDate = sophonList[i].GetUI("P_Zdl_biaoshi1") as UEImageBox;

                itemCans.RemoveAllChildren(true);
                itemCans.AddChild(prop);
                itemCans.OnTouchClick = OnClickEquip;
                var system = GameSystem.GetInstance().GetSophonSystem();
                // UserTag keeps the item's index from indexList, later sent as mCurPropIndex;
                // UserData keeps i, the position in mPropList and sourceList.
                itemCans.UserTag = system.indexList[i];
                itemCans.UserData = i;
                mPropList.Add(prop);
                // The marker shows for items whose source is non-zero.
                if (system.sourceList[i] == 0)
                {
                    UserDate.Visible = false;
                }
                else
                {
                    UserDate.Visible = true;
                }
                continue;
            } 
            // 没有可用格子
            if (i < nullNum + sophonNum) {
                continue;
            }

            if (i < haveSpace) {
                continue;
            }
        }
    }

    /// <summary>
    /// On a match, mCurBiptizep is rebuilt from the given current item data.
    /// </summary>
    private bool IsCurProp(int index, GoodItemBase prop) {
        if (index == mCurPropIndex) {
            mCurBiptizep = new MFItemNew(prop);
            return true;
        }

        return false;
    }

    /// <summary>
    /// For source 0 it scans pack items of ptype 0 for packIndex equal to mCurPropIndex; otherwise
    /// it scans equipped items with extra properties for equipLoc equal to it. The first match
    /// replaces the clone, and with no match the clone is kept.
    /// </summary>
    private void ChangeBaptizeProp() {
        if (null != mCurBiptizep) {
            if (mCurPropSource == 0) {
                var packList = GameData.Instance.Data_Inventory.packList;
                for (int i = 0; i < packList.Count; i++) {
                    if (packList[i].itemProp.ptype == 0) {
                        var index = packList[i].packIndex;

                        if (IsCurProp(index, packList[i].itemProp)) {
                            break;
                        }
                    }

                }
            } else {
                var equipList = GameData.Instance.m_Data_Equip.equipList;
                for (int i = 0; i < equipList.Count; i++) {
                    var equip = equipList[i].itemProp as GEquipItem;
                    if (null != equip && equip.extraPropList.Count > 0) {
                        var index = equipList[i].equipLoc;

                        if (IsCurProp(index, equip)) {
                            break;
                        }
                    }
                }
            }

        }
    }

    private void SetType(bool onoff, byte type) {
        mSophonType = type;
    }


    /// <summary>
    /// 单击装备,更新洗练属性
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickEquip(DisplayNode sender) {
        var system = GameSystem.GetInstance().GetSophonSystem();
        // sender is the icon canvas, so its Parent is the grid cell used to place the highlight.
        var UserData = sender.Parent as UECanvas;

        mCurPropIndex = (short)((UICompment)sender).UserTag;
        var nums = ((UICompment)sender).UserData;
        // A clone is taken so the grid's own view stays in its cell when the copy moves into
        // mEquipIcon.
        mCurBiptizep = mPropList[(int)nums].Clone() as MFItemNew;
        mCurPropSource = system.sourceList[(int)nums];
        ChangeBaptizeProp();
        MFItemInfoBase itemInfoBox = MFItemOP.ShowItemInfoBox(mCurBiptizep.GetItemBaseInfo(), mRoot, null);
        // Confirming this info box calls OnClickDialogBox.
        itemInfoBox.SetType(MFItemInfoBase.PanelType.eSophn,OnClickDialogBox);
        mPitchOnAnimation.Visible = true;
        DEBUG.GYMLog("mPitchOnAnimation.position:" + mPitchOnAnimation.X + mPitchOnAnimation.Y);
        // The highlight is placed 7 and 8 units left and up of the cell's position.
        mPitchOnAnimation.SetLocation(UserData.X - 7, UserData.Y - 8);
    }

    private void OnClickDialogBox(DisplayNode sender)
    {
        var system = GameSystem.GetInstance().GetSophonSystem();
        // The reply arrives in ShowSophonInfo, which fills properties, locks and prices for this
        // item.
        system.SendSophonInfoRequest(mCurPropIndex, mCurPropSource);

        mEquipIcon.RemoveAllChildren(true);
        mEquipIcon.AddChild(mCurBiptizep);
        // Clicking the item in the equip slot deselects it through OnClickCancel.
        mCurBiptizep.OnTouchClick = OnClickCancel;

        var itemInfo  = mCurBiptizep.GetItemBaseInfo();
        mEquipName.Text = itemInfo.name;
        mEquipName.SetTextColor(TextConstant.GetColorByItemLv(itemInfo.qLvl));
    }

    /// <summary>
    /// 取消选中装备时，清空属性
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickCancel(DisplayNode sender) {
        MFItemNew item = sender as MFItemNew;

        SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
        // Same pending-result guard as closing the panel.
        if (system.isSophoning) {
            MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.SOPHION_PROMPT), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnClickMaintain, TextConstant.GetValue(TextConstantName.BTN_CANCEL), null, null, false);
            return;
        }
        ClearPropertyText();
        mEquipIcon.RemoveAllChildren(true);
        mEquipName.Text = string.Empty;
        // With the condition null, confirming does nothing until another item's info arrives.
        mBiptizeCondition = null;
    }


    private void ShowBiptizePrompt(SophonCondition condition) {
        var alert = MFUIAlertManager.Instance;

        // Both the passed condition and the stored roll condition must be set.
        if (null == condition || null == mBiptizeCondition) {
            return;
        }

        // 洗练消费的金币或钻石
        string content = string.Empty;
        // The lock cost line is added only when something is locked, priced at entry Count - 1.
        if (mKeyList.Count != 0) {
            if (mLockConsumeType == GOLD) {
                content +=  string.Format(TextConstant.GetValue(TextConstantName.PROMPT_BIPTIZE_GOLD), mPriceList[mKeyList.Count - 1]);
            } else {
                content += string.Format(TextConstant.GetValue(TextConstantName.PROMPT_BIPTIZE_DIMAND), mPriceList[mKeyList.Count - 1]);
            }
        }



        content += "\n";
        // 洗练消费的洗晶石改为钻石
        if (mBiptizeCondition.propNeedNum > mBiptizeCondition.propStock) {
            content += string.Format(TextConstant.GetValue(TextConstantName.PROMPT_BIPTIZE_DIAMOND_PROP), mBiptizeCondition.diamond);
        } else {
            OnClickBiptize(null);
            return;
        }

        alert.ShowAlertAndTips(content, MATERIAL_KEY, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnClickBiptize, TextConstant.GetValue(TextConstantName.BTN_CANCEL), null, false, false, null);
    }

    private void OnClickConfirm(DisplayNode sender) {
        // mRefineCondition serves only as the null check in ShowBiptizePrompt.
        ShowBiptizePrompt(mRefineCondition);
    }

    private void SendResultRequest(byte type) {
        // The replace or restore reply arrives in ShowReplacedInfo, which returns the panel to
        // confirm mode.
        mIsReplace = type;
        SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
        system.SendReplaceRequest(mCurPropIndex, mIsReplace, mCurPropSource);
    }

    private void OnClickReplace(DisplayNode sender) {
        SendResultRequest(REPLACE);
    }

    private void OnClickMaintain(DisplayNode sender) {
        SendResultRequest(RESTORE);
    }


    private void OnClickBiptize(DisplayNode sender) {
        // The loading view is hidden again in ShowSophonedInfo.
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);

        SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
    }

    /// <summary>
    /// Mirrors Init: each handler added there is removed, then the page clones are detached,
    /// disposed and every list emptied.
    /// </summary>
    public void Uninit() {
        var system = GameSystem.GetInstance().GetSophonSystem();
        system.OnSophonInfoResponse -= this.ShowSophonInfo;
        system.OnSophonResponse     -= this.ShowSophonedInfo;
        system.OnSophonReplaceResponse -= this.ShowReplacedInfo;
        

        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg -= this.GetCurrency;
        foreach(var item in mBaptizeCansList)
        {
            item.RemoveFromParent(true);
            item.Dispose();
        }
        sophonList.Clear();
        item.Clear();
        mBaptizeCansList.Clear();
        mPropList.Clear();
    }

    public override  void Dispose() {
        // Uninit runs before the base class disposes, while mRoot and its controls still exist.
        Uninit();
        base.Dispose();
    }
}
