/*
 * Builds a full-screen equipment panel from an XML layout and hosts five tabbed sub-panels
 * (strengthen, quality promote, baptize, inlay, inherit) inside one content canvas, next to a role
 * info panel. A tab button touch sends the button's EditName through onTabClick to OpenTab as a
 * Tab id. OnTabOpen hides every sub-panel, and showPanel then sets the role panel's mode flag and
 * shows and refreshes the chosen sub-panel. Init must run after the layout is loaded, and UnInit
 * reverses it by uninitialising the sub-panels and dropping the currency subscription. XMLTable in
 * the same file walks an XML file into a Hashtable of rows, each keyed by an id field or by a
 * combined key.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using System.Xml;
using CommonUI;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using CommonLang;
using Talnenia.Net;
using CommonUI.Action;

public class MFUIStrengthenlPanel : MFUIFormBase
{
    /// <summary>
    /// These values are the tab ids passed to OpenTab and received by OnTabOpen. They start at 1,
    /// so an id of 0 or above 5 is not defined and OnTabOpen leaves every sub-panel hidden.
    /// </summary>
    private enum Tab : uint
    {
        QiangHua = 1,
        TuPo = 2,
        XiLian = 3,
        XiangQian = 4,
        ChuangCheng = 5,
    }

    /// <summary>
    /// Edit names of the five tab toggle buttons in the layout. onTabClick matches the sender's
    /// EditName against these to choose a Tab.
    /// </summary>
    public const string QIANGHUA = "Btn_qianghua";
    public const string TUPO = "Btn_tupo";
    public const string XILIAN = "Btn_xilian";
    public const string XIANGQIAN = "Btn_xiangqian";
    public const string CHUANGCHENG = "Btn_jichen";

    /// <summary>
    /// Cell names that ShowMark looks up in mCitySystem to get the openFunId that decides whether
    /// each guide mark is shown.
    /// </summary>
    const string STRENGTHEN_TAB_NAME = "tab_equipStren";
    const string QUALITY_TAB_NAME = "tab_equipColor";
    const string INLAY_TAB_NAME = "tab_gem";

    public const string BtnClose = "close";
    public const string GemFrame = "baoshi";
    public const string GemSynthesisFrame = "H_Cvs";
    public const string GemMosaicFrame = "X_Cvs";
    public const string GemPackFrame = "P_Cvs";
    public const string ForgeFrame = "zhuangbei";
    public const string StrengthenFrame = "qianghua";
    public const string RoleFrame = "Cvs_role";
    public const string NUllGem = "P_Cvs1";

    /// <summary>
    /// Root of the layout loaded in the constructor. Every element lookup goes through root.GetUI,
    /// and the "as" casts give null when an element is missing or has another type.
    /// </summary>
    public UERoot root;

    private MFUIStrengthen mStrengthen;
    private MFUIEquipRoleInfoPanel mRoleInfoPanel;
    private MFUIRuneInlay mRuneInlay;
    private MFUIEquipQualityPromote mEquipQualityPromote;
    private MFUIEquipInherit mEquipInherit;
    private MFUIBaptizePanel mBaptize;
    /// <summary>
    /// Created with the panel itself, so it already exists when Init first calls
    /// UpdateGoldAndDiamond.
    /// </summary>
    private MFUITreasure mTreasure = new MFUITreasure();

    UEImageBox mCombineArtImageBox;
    UEImageBox mInlayArtImageBox;
    UEImageBox mBiptizeArtImageBox;
    /// <summary>
    /// Guide marks beside the tabs. ShowMark toggles their visibility, and OnPanelOpen moves them
    /// along with their tabs.
    /// </summary>
    UEImageBox mStrengMarkImageBox;
    UEImageBox mQualityMarkImageBox;
    UEImageBox mInlayMarkImageBox;

	const byte DEFAULT_LOCATION = 1;
    /// <summary>
    /// Number of slots SetSelectEquip scans. It must not exceed the length of the locs array there,
    /// or the loop indexes past its end.
    /// </summary>
    const int TOTAL_EQUIP_LOC = 6;

    public string equipTabName = string.Empty;

    UEToggleButton mXiLianBtn;
    UEToggleButton mQiangHuaBtn;
    UEToggleButton mXiangQianBtn;
    UEToggleButton mTuPoBtn;
    UEToggleButton mChuangChengBtn;
    UELabel mGoldLabel;
    UELabel mDiamondLabel;
    UELabel mBindingDiamondLabel;
    UECanvas mContentCanvas;
    UETextButton mGoRechargeBtn;
    RegionUISystem mCitySystem;

    bool mIsFirst = true;

    static Dictionary<string, int> jh;

    /// <summary>
    /// The layout is loaded and attached before Init runs, because Init and everything it calls
    /// look up elements through root.
    /// </summary>
    public MFUIStrengthenlPanel()
        : base()
    {
        root = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuangbei/UI_zhuangbei.gui.xml") as UERoot;
        AddChild(root);
        Init();
    }

    /// <summary>
    /// Refreshes the three currency labels. Init subscribes it to CharacterSystem.OnCurrencyNotify
    /// and UnInit removes it.
    /// </summary>
    void UpdateGoldAndDiamond()
    {
        mTreasure.ShowTreasure(mGoldLabel, mDiamondLabel, mBindingDiamondLabel);
    }


    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    /// <summary>
    /// UnInit must run before the sub-panel fields are set to null, because it calls Uninit on each
    /// of them and would throw on a null field.
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        mStrengthen = null;
        mRoleInfoPanel = null;
        mRuneInlay = null;
        mEquipQualityPromote = null;
        mEquipInherit = null;
        mBaptize = null;
        RemoveFromParent(true);

        base.Dispose();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_StrengthenPanel;
    }

    /// <summary>
    /// Resolves the tab buttons, recharge button, guide marks and content canvas, and hooks their
    /// touch handlers. All five tabs share onTabClick, which tells them apart by EditName. This
    /// must run before the Init* sub-panel methods, which add children to mContentCanvas.
    /// </summary>
    void FindComponent()
    {
        mQiangHuaBtn = root.GetUI(QIANGHUA) as UEToggleButton;
        mTuPoBtn = root.GetUI(TUPO) as UEToggleButton;
        mXiLianBtn = root.GetUI(XILIAN) as UEToggleButton;
        mXiangQianBtn = root.GetUI(XIANGQIAN) as UEToggleButton;
        mChuangChengBtn = root.GetUI(CHUANGCHENG) as UEToggleButton;

        mGoRechargeBtn = root.GetUI("Btn_recharge") as UETextButton;

        mQiangHuaBtn.OnTouchBegin = onTabClick;

        mXiangQianBtn.OnTouchBegin = onTabClick;
        mXiLianBtn.OnTouchBegin = onTabClick;
        mTuPoBtn.OnTouchBegin = onTabClick;

        mChuangChengBtn.OnTouchBegin = onTabClick;

        mGoRechargeBtn.OnTouchBegin = GoRecharge;

        //引导图案
        mStrengMarkImageBox = root.GetUI("Img_tixing1") as UEImageBox;
        mQualityMarkImageBox = root.GetUI("Img_tixing2") as UEImageBox;
        mInlayMarkImageBox = root.GetUI("Img_tixing3") as UEImageBox;

        //设置界面显示区域
        mContentCanvas = root.GetUI("jiemian") as UECanvas;

        // Only the QiangHua and XiangQian buttons are given the tab sound here.
        mQiangHuaBtn.SetSound("s_biaoqian");
        mXiangQianBtn.SetSound("s_biaoqian");
    }

    /// <summary>
    /// Adds a sub-panel to the content canvas at most once. The sub-panel's isAdd flag records that
    /// it has already been added.
    /// </summary>
    private void AddChild(MFUIEquipment equipInterface)
    {
        if (!equipInterface.isAdd)
        {
            mContentCanvas.AddChild(equipInterface);
            equipInterface.isAdd = true;
        }
    }

    /// <summary>
    /// Applies tabSwitch to the tabs in the order QiangHua, TuPo, XiLian, XiangQian, ChuangCheng,
    /// then packs the visible tabs to the left. It then opens the QiangHua tab and selects an
    /// equipment slot before handing over to the base class.
    /// </summary>
    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        UEToggleButton[] tabArray = new UEToggleButton[]{mQiangHuaBtn,mTuPoBtn,mXiLianBtn,mXiangQianBtn,mChuangChengBtn};
        // Indexed like tabArray. The null at index 2 means XiLian has no guide mark, and
        // ChuangCheng at index 4 falls outside the array, so it has none either.
        UEImageBox[] markArray = new UEImageBox[] { mStrengMarkImageBox, mQualityMarkImageBox, null, mInlayMarkImageBox };
        int offsetIndex = 0;
        for (int i = 0; i < tabArray.Length; i++)
        {
            // Tabs beyond the length of tabSwitch keep whatever visibility they already had.
            if (i < tabSwitch.Length)
            {
                tabArray[i].Visible = tabSwitch[i];
            }
            if (tabArray[i].Visible)
            {
                // offsetIndex counts only visible tabs. With tabSwitch {true, false, true}, the
                // tabs at i=0 and i=2 land at x=0 and x=120.
                tabArray[i].SetLocation(offsetIndex * 120, 0);
                //引导图片
                if (i < markArray.Length && markArray[i] != null)
                {//设置相关位置
                    // Keeps the mark 92 units to the right of its tab's new X, while its Y stays
                    // the same.
                    markArray[i].SetLocation(tabArray[i].X + 92f, markArray[i].Y);
                }
                offsetIndex++;
            }
        }
        // Always starts on the QiangHua tab, whatever tabSwitch says.
        onTabClick(mQiangHuaBtn);

        SetSelectEquip();
        base.OnPanelOpen(tabSwitch);
    }

    void InitTreasure()
    {
        mGoldLabel = root.GetUI("m_shuliang") as UELabel;
        mDiamondLabel = root.GetUI("d_shuliang") as UELabel;
        mBindingDiamondLabel = root.GetUI("bd_shuliang") as UELabel;
    }

    /// <summary>
    /// The order of steps matters. The currency labels and components are looked up first, since
    /// UpdateGoldAndDiamond and the Init* methods use them. mCitySystem is set before ShowMark,
    /// which reads it.
    /// </summary>
    public override void Init()
    {
        InitTreasure();

        root.GetUI(BtnClose).OnTouchClick = OnClickClose;

        FindComponent();

        var equips = RoleDataManager.getInstance().GetEquipData();

        // With no equipment, a placeholder element is shown and the content canvas is hidden, but
        // the sub-panels below are still created.
        if (equips.Values.Count == 0)
        {
            root.GetUI("weizhuangbei").Visible = true;
            mContentCanvas.Visible = false;
        }

        CharacterSystem characterSystem = GameSystem.GetGameSystem<CharacterSystem>();

        // Paired with the removal in UnInit. Without that removal, the handler would keep running
        // on currency notifications after UnInit.
        characterSystem.OnCurrencyNotify += this.UpdateGoldAndDiamond;
        

        mCitySystem = GameSystem.GetGameSystem<RegionUISystem>();

        InitStrength();
        InitRolePanel();
        InitRuneInlay();
        InitEquipPromote();
        InitEquipInherit();
        InitBaptize();

        StopAllTabAnimation();
        UpdateGoldAndDiamond();

        ShowMark();
    }

    /// <summary>
    /// Shows the mark exactly when RegionUISystem.IsNormalHit returns true for the id and hides it
    /// otherwise, so a later call can also clear a mark.
    /// </summary>
    private void ShowMarkByOpenFunId(int openFunId, UEImageBox markImageBox)
    {
        RegionUISystem system = GameSystem.GetGameSystem<RegionUISystem>();
        if (system.IsNormalHit(openFunId))
        {
            markImageBox.Visible = true;
        }
        else
        {
            markImageBox.Visible = false;
        } 
    }

    /// <summary>
    /// Sets the strengthen, quality and inlay marks from their cells' openFunId. It is called from
    /// Init and from UpdateCharacterInfo, so the marks follow state changes.
    /// </summary>
    void ShowMark()
    {
        int strengOpenFunId = mCitySystem.GetCell(STRENGTHEN_TAB_NAME).openFunId;
        ShowMarkByOpenFunId(strengOpenFunId, mStrengMarkImageBox);

        int qualityOpenFunId = mCitySystem.GetCell(QUALITY_TAB_NAME).openFunId;
        ShowMarkByOpenFunId(qualityOpenFunId, mQualityMarkImageBox);

        int inlayOpenFunId = mCitySystem.GetCell(INLAY_TAB_NAME).openFunId;
        ShowMarkByOpenFunId(inlayOpenFunId, mInlayMarkImageBox);
    }
    /// <summary>
    /// 去商城VIP界面 直接打开钻石购买
    /// </summary>
    /// <param name="sender"></param>
    void GoRecharge(DisplayNode sender)
    {
        VIPSystem vipSystem = GameSystem.GetGameSystem<VIPSystem>();
        vipSystem.OpenRechargePanel();
    }

    /// <summary>
    /// A slot stored in the strengthen system's equipLoc wins and is consumed by resetting it to 0,
    /// so it applies to one opening only. Otherwise the first slot from 1 to 6 that holds an
    /// EquipItem is clicked: with slots 1 and 2 empty and slot 3 filled, slot 3 is selected. With
    /// no equipment at all, nothing is clicked.
    /// </summary>
    void SetSelectEquip()
    {
        var strenSys = GameSystem.GetInstance().GetStrengthenSystem();
        int loc = strenSys.equipLoc;
        if (loc != 0)
        {
            mRoleInfoPanel.ClickEquip(loc);
            strenSys.equipLoc = 0;
            return;
        }
        else
        {
            byte[] locs = new byte[]{ 1, 2, 3, 4, 5, 6 };
            for (int i = 0; i < TOTAL_EQUIP_LOC; i++)
            {
                int o = locs[i];
                var equip = RoleDataManager.getInstance().getEquipDataByPlace(o) as EquipItem;
                if (equip != null)
                {
                    mRoleInfoPanel.ClickEquip(o);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Needs the sub-panels created by Init, since it calls Uninit on each of them. It also
    /// deselects every tab through hidePanel and unsubscribes from currency notifications.
    /// </summary>
    public override void UnInit()
    {
        hidePanel();
        mIsFirst = true;

        mStrengthen.Uninit();
        mRuneInlay.Uninit();
        mRoleInfoPanel.Uninit();
        mBaptize.Uninit();
        mEquipInherit.Uninit();
        mEquipQualityPromote.Uninit();

        CharacterSystem characterSystem = GameSystem.GetGameSystem<CharacterSystem>();

        characterSystem.OnCurrencyNotify -= this.UpdateGoldAndDiamond;
        
    }

    void UninitCombining()
    {

    }

    /// <summary>
    /// Starts the animation only when it is not already playing, so repeated calls do not restart
    /// it.
    /// </summary>
    void StartSelectAnimation(UEImageBox node)
    {
        if (!node.IsPlayAnimation())
            node.PlayAnimate(0, -1);
    }

    void StopAnimation(UEImageBox node)
    {
        node.StopAnimate(false);
    }

    void OnClickClose(DisplayNode sender)
    {
        CloseSelf();
    }

    void StopAllTabAnimation()
    {
    }

    /// <summary>
    /// Hides the five tab sub-panels and deselects all tab buttons. The role info panel stays as it
    /// is. OnTabOpen calls this before showPanel so that only one tab is active.
    /// </summary>
    void hidePanel()
    {
        mStrengthen.Visible = false;
        mRuneInlay.Visible = false;
        mEquipQualityPromote.Visible = false;
        mEquipInherit.Visible = false;
        mBaptize.Visible = false;

        mQiangHuaBtn.IsSelect = false;
        mXiangQianBtn.IsSelect = false;
        mXiLianBtn.IsSelect = false;
        mTuPoBtn.IsSelect = false;
        mChuangChengBtn.IsSelect = false;
        StopAllTabAnimation();
    }

    /// <summary>
    /// Clears every mode flag on the role info panel and its reminder, then sets the one flag for
    /// the chosen tab. It shows and refreshes that sub-panel and selects its button. SetDataByLoc
    /// runs last, so the role panel reloads with the new flag already in place.
    /// </summary>
    void showPanel(Tab tab)
    {
        mStrengthen.isShow = false;
        mRoleInfoPanel.isInlay = false;
        mRoleInfoPanel.isStrengthen = false;
        mRoleInfoPanel.isBaptize = false;
        mRoleInfoPanel.isPromote = false;
        mRoleInfoPanel.isInherit = false;
        mRoleInfoPanel.HideRemind();

        switch (tab)
        {
            case Tab.QiangHua:
                mRoleInfoPanel.isStrengthen = true;
                mStrengthen.Visible = true;
                mQiangHuaBtn.IsSelect = true;
                mStrengthen.SetStrengthenData();
                mStrengthen.isShow = true;
                break;
            case Tab.TuPo:
                mRoleInfoPanel.isPromote = true;
                mEquipQualityPromote.Visible = true;
                mTuPoBtn.IsSelect = true;
                mEquipQualityPromote.isShow = true;
                mEquipQualityPromote.SetQualityPromoteData();
                break;
            case Tab.XiLian:
                mRoleInfoPanel.isBaptize = true;
                mBaptize.Visible = true;
                mBaptize.RefreshBaptizeData();

                mXiLianBtn.IsSelect = true;
                break;
            case Tab.XiangQian:
                mRoleInfoPanel.isInlay = true;
                mRuneInlay.RefreshRune(6, mRuneInlay);
                mRuneInlay.ShowGemPack();
                mRuneInlay.UpdateRuneInlayInfo();
                mRuneInlay.Visible = true;
                mXiangQianBtn.IsSelect = true;
                break;
            case Tab.ChuangCheng:
                mRoleInfoPanel.isInherit = true;
                mEquipInherit.Visible = true;
                mChuangChengBtn.IsSelect = true;
                mEquipInherit.UpdateInheritData();
                break;
            default:
                break;
        }
        mRoleInfoPanel.SetDataByLoc();
    }

    /// <summary>
    /// hidePanel always runs. An id that is not a Tab value, such as 0, then leaves every sub-panel
    /// hidden.
    /// </summary>
    protected override void OnTabOpen(uint tabId, uint lastTabId)
    {
        hidePanel();
        if (Enum.IsDefined(typeof(Tab), tabId))
            showPanel((Tab)tabId);
    }

    /// <summary>
    /// Marks the touched toggle as selected and maps its EditName to a Tab id for OpenTab. Any
    /// other name only selects the button. A sender that is not a UEToggleButton casts to null and
    /// throws when IsSelect is set.
    /// </summary>
    void onTabClick(DisplayNode sender)
    {
        UEToggleButton node = sender as UEToggleButton;
        node.IsSelect = true;
        switch (node.EditName)
        {
            case QIANGHUA:
                OpenTab((uint)Tab.QiangHua);
                break;
            case TUPO:
                OpenTab((uint)Tab.TuPo);
                break;
            case XILIAN:
                OpenTab((uint)Tab.XiLian);
                break;
            case XIANGQIAN:
                OpenTab((uint)Tab.XiangQian);
                break;
            case CHUANGCHENG:
                OpenTab((uint)Tab.ChuangCheng);
                break;
        }
    }

    //========================各个子面板================================

    void InitRolePanel()
    {
		// The role panel uses the layout's own canvas rather than mContentCanvas, and it is
		// initialised with this panel.
		UECanvas canvas = root.GetUI("juese") as UECanvas;
        mRoleInfoPanel = new MFUIEquipRoleInfoPanel();
        mRoleInfoPanel.Init(canvas, this);
    }

    void InitStrength()
    {
        // Added to the canvas and left visible, unlike the sub-panels below, which are hidden
        // after creation. The tab opened first decides what is finally shown.
        mStrengthen = new MFUIStrengthen();
        mContentCanvas.AddChild(mStrengthen);

        mStrengthen.Init(this);
    }

    void InitRuneInlay()
    {
        // Initialised before being added to the canvas, the reverse of the other sub-panels'
        // order.
        mRuneInlay = new MFUIRuneInlay();
        mRuneInlay.Init(this);

        mContentCanvas.AddChild(mRuneInlay);
        mRuneInlay.Visible = false; 
    }

    void InitEquipPromote()
    {
        mEquipQualityPromote = new MFUIEquipQualityPromote();
        mContentCanvas.AddChild(mEquipQualityPromote);
        mEquipQualityPromote.Init(this);
        mEquipQualityPromote.Visible = false; 
    }

    void InitEquipInherit()
    {
        mEquipInherit = new MFUIEquipInherit();
        mContentCanvas.AddChild(mEquipInherit);
        mEquipInherit.Init(this);
        mEquipInherit.Visible = false;
    }

    void InitBaptize()
    {
        mBaptize = new MFUIBaptizePanel();
        mContentCanvas.AddChild(mBaptize);
        mBaptize.Init(this);
        mBaptize.Visible = false;
    }

    /// <summary>
    /// Forwards the chosen slot to all five sub-panels, hidden ones included, so whichever tab
    /// opens next already has that slot.
    /// </summary>
    public void ClickEquip(int loc)
    {
        mRuneInlay.ClickEquipment(loc);
        mStrengthen.ClickEquipment(loc);
        mEquipQualityPromote.ClickEquipment(loc);
        mBaptize.ClickEquipment(loc);
        mEquipInherit.ClickEquipment(loc);
    }

    /// <summary>
    /// Refreshes the role panel, the currency labels and the guide marks together.
    /// </summary>
    public  void UpdateCharacterInfo()
    {
        mRoleInfoPanel.UpdateCharacterInfo();
        UpdateGoldAndDiamond();

        ShowMark();
    }

    
}

/// <summary>
/// 解析类
/// </summary>
public class XMLTable
{

    /// <summary>
    /// Maps each row key (the id node's text, or the combined key) to a Hashtable of that row's
    /// field names and texts. A successful load replaces it with a new Hashtable, so one instance
    /// holds one file at a time.
    /// </summary>
    public Hashtable Table = null;

    public XMLTable() { }

    /// <summary>
    /// 解析XML
    /// </summary>
    /// <param name="nodeList">要解析的内容集合</param>
    /// <param name="dialogTable">行表HashTable</param>
    /// <param name="idString">行表主键ID</param>
    private void GetNode(XmlNodeList nodeList, Hashtable dialogTable, string idString)
    {
        for (int i = 0; i < nodeList.Count; i++)
        {
            XmlNode node1 = nodeList.Item(i);
            string nodeV = node1.InnerText;
            string nodeN = node1.Name;

            if (nodeN != null && node1.HasChildNodes)
            {
                if (nodeN == idString)
                {
                    dialogTable = new Hashtable();
                    Table.Add(nodeV, dialogTable);
                }
                else if (dialogTable != null)
                {
                    dialogTable.Add(nodeN, nodeV);
                }
            }
            if (node1.HasChildNodes)//如果此节点下有子节点继续查找子节点
            {
                XmlNodeList node11 = node1.ChildNodes;
                GetNode(node11, dialogTable, idString);
            }
        }
    }

    /// <summary>
    /// Returns the inner text of the first node named nodeName that has children, or "0" when none
    /// matches. A missing second field therefore gives a key prefix of 0.
    /// </summary>
    private string GetSiblingNodeValue(XmlNodeList nodeList, string nodeName)
    {
        for (int i = 0; i < nodeList.Count; i++)
        {
            XmlNode node1 = nodeList.Item(i);
            string nodeV = node1.InnerText;
            string nodeN = node1.Name;
            if (nodeN != null && node1.HasChildNodes && nodeN == nodeName)
            {
                return nodeV;
            }
        }

        return "0";
    }

    /// <summary>
    /// Walks the tree like GetNode, but the row key is secondField × 100 + id. With id 7 and a
    /// sibling value of 3, the key is "307". The sibling is searched across the whole list, so it
    /// may come before or after the id. Non-numeric text in either field makes int.Parse throw.
    /// </summary>
    private void GetNodeWithTwoField(XmlNodeList nodeList, Hashtable dialogTable, string idString, string sceondField)
    {
        for (int i = 0; i < nodeList.Count; i++)
        {
            XmlNode node1 = nodeList.Item(i);
            string nodeV = node1.InnerText;
            string nodeN = node1.Name;

            if (nodeN != null && node1.HasChildNodes)
            {
                if (nodeN == idString)
                {
                    string secondFieldValue = GetSiblingNodeValue(nodeList, sceondField);
                    string keyValue = (int.Parse(secondFieldValue) * 100 + int.Parse(nodeV)).ToString();
                    dialogTable = new Hashtable();
                    Table.Add(keyValue, dialogTable);
                }
                else if (dialogTable != null)
                {
                    dialogTable.Add(nodeN, nodeV);
                }
            }
            if (node1.HasChildNodes)//如果此节点下有子节点继续查找子节点
            {
                XmlNodeList node11 = node1.ChildNodes;
                GetNodeWithTwoField(node11, dialogTable, idString, sceondField);
            }
        }
    }

    /// <summary>
    /// Loads bytes through CommonLang.IO.Resource and parses them with XMLTool. Any exception,
    /// including a missing inquireNode, shows an alert and returns null, which the Mpq callers
    /// check for. Null data only logs a warning before parsing is tried. Table is reset before the
    /// node lookup, so a failed lookup still leaves an empty Table.
    /// </summary>
    private XmlNodeList GetMpqXml(string filePath, string inquireNode)
    {
        string file = filePath;
        byte[] data = CommonLang.IO.Resource.LoadData(file);
        if (data == null)
        {
            Debuger.LogWarning("can not find " + filePath);
        }
        try
        {
            XmlDocument xd = CommonUI.Tool.XMLTool.Instance.GetXml(data);
            Table = new Hashtable();
            return xd.SelectSingleNode(inquireNode).ChildNodes;
        }
        catch (Exception)
        {
            MFUIAlertManager.Instance.ShowAlert(string.Empty, "XML load failure!", TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
        }

        return null;
    }

    /// <summary>
    /// Loads a text asset through MFResources and parses it with XmlResolver set to null, so
    /// external resources are not resolved. Nothing is caught here, so a missing inquireNode throws
    /// on ChildNodes to the caller. resData is disposed once its text has been parsed.
    /// </summary>
    private XmlNodeList GetXml(string filePath, string inquireNode)
    {
        XmlDocument xd = new XmlDocument();
        xd.XmlResolver = null;
        Table = new Hashtable();
        ResData resData = MFResources.LoadTextAsset(filePath);
        xd.LoadXml(resData.textasset.text);
        resData.Dispose();

        return xd.SelectSingleNode(inquireNode).ChildNodes;
    }

    /// <summary>
    /// 对要解析的XML传入table
    /// </summary>
    /// <param name="filePath">xml文件名（包含路径扩展名）。</param>
    /// <param name="inquireNode">要查找节点的父节点</param>
    /// <param name="idString">ID字段的字面值，如果找到将指向此节点</param>
    public void AnalysisXml(string filePath, string inquireNode, string idString)
    {
        Hashtable dialogTable = null;
        XmlNodeList nodeList = GetXml(filePath, inquireNode);
        GetNode(nodeList, dialogTable, idString);
    }

    /// <summary>
    /// Works like AnalysisXml but reads through GetMpqXml, and skips the walk when that load
    /// returned null.
    /// </summary>
    public void AnalysisMpqXml(string filePath, string inquireNode, string idString)
    {
        Hashtable dialogTable = null;
        XmlNodeList nodeList = GetMpqXml(filePath, inquireNode);

        if (nodeList != null)
        {
            GetNode(nodeList, dialogTable, idString);
        }
    }

    /// <summary>
    /// Combined-key version of AnalysisMpqXml; it also skips the walk when the load failed.
    /// </summary>
    public void AnalysisMpqXmlWithTwoField(string filePath, string inquireNode, string idString, string secondField)
    {
        Hashtable dialogTable = null;
        XmlNodeList nodeList = GetMpqXml(filePath, inquireNode);

        if (nodeList != null)
        {
            GetNodeWithTwoField(nodeList, dialogTable, idString, secondField);
        }
    }

    public void AnalysisXmlWithTwoField(string filePath, string inquireNode, string idString, string secondField)
    {
        Hashtable dialogTable = null;
        XmlNodeList nodeList = GetXml(filePath, inquireNode);
        GetNodeWithTwoField(nodeList, dialogTable, idString, secondField);
    }

    /// <summary>
    /// A second call does nothing, since Table is null after the first.
    /// </summary>
    public void Dispose()
    {
        if (Table != null)
        {
            Table.Clear();
            Table = null;
        }
    }

}
