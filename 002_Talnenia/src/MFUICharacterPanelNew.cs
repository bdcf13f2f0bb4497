/*
 * Runs a full-screen character screen with two pages. One page shows six equipped gear slots and
 * the other shows four fashion slots, beside a bag panel, a 3D model of the player and labels for
 * score, level, name, VIP level and title. The constructor loads the widget tree from a GUI file
 * and caches the widgets. Init subscribes to inventory, character and fashion system events, fills
 * every view and selects the character page; UnInit unsubscribes, closes the 3D model and disposes
 * the sub-panels that were created on demand. Clicking a bag item stores it in mCurrentSelectItem
 * and opens a tip whose buttons depend on the item type. Those buttons send requests whose bag
 * slot is parsed from the selected node's Name, and the subscribed handlers redraw the slots, the
 * bag or the labels when replies arrive.
 */
using System;
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using Talnenia.Net;
using CommonUI.Sound;

public class MFUICharacterPanelNew : MFUIFormBase
{
    /// <summary>
    /// Chooses which slot page is visible. SetPageType stores the value in mPageType, and
    /// RefreshBeiBao forwards it to the bag panel so the bag contents follow the page.
    /// </summary>
    public enum PageType
    {
        eCharactor,
        eFashion,
    }

    private const string UI_NAME_CHARACTER = "UI_beibao";

    /// <summary>
    /// Orthographic size that SetFeatureCameraSize gives the feature camera each time
    /// OpenCharacter3D rebuilds the model.
    /// </summary>
    public const float ORTHORGRAPHIC_SIZE = 1.48f;

    private Rect FeatureCameraRect = new Rect(0.1126761f, 0.13f, 0.35f, 0.72f);

    private const string UI_NAME_FASHION = "UI_fashion";

    /// <summary>
    /// The six gear-slot names below are used twice: FindCompment looks up the slot canvases inside
    /// mRenwu by them, and SetEquip gives the matching name to the icon it places in that slot.
    /// </summary>
    private const string UI_NAME_WEAPON = "cvs_wuqi";

    private const string UI_NAME_BODY = "cvs_xiongjia";

    private const string UI_NAME_GLOVE = "cvs_shoutao";

    private const string UI_NAME_SHOE = "cvs_xiezi";

    private const string UI_NAME_NECK = "cvs_xianglian";

    private const string UI_NAME_RING = "cvs_jiezhi";

    /// <summary>
    /// The four fashion-slot names are used only for canvas lookups inside mShizhuang in
    /// FindCompment; setFashionInfo does not rename the icons it adds.
    /// </summary>
    private const string UI_NAME_FSWUQI = "cvs_fswuqi";

    private const string UI_NAME_FSTOUBU = "cvs_fstoubu";

    private const string UI_NAME_FSSHENTI = "cvs_fsshenti";

    private const string UI_NAME_FSCHIBANG = "cvs_fschibang";

    /// <summary>
    /// Root of the widget tree loaded in LoadFile. The widget lookups, tip boxes and sub-panels of
    /// this class are attached under it, and Dispose drops the reference.
    /// </summary>
    private UERoot mRootCharacter;

    /// <summary>
    /// Set at the end of FindCompment so that LoadFile does the lookups and listener wiring once.
    /// Nothing resets it, including Dispose.
    /// </summary>
    private bool mHasFindCompment;

    /// <summary>
    /// Container of the gear-slot page, shown or hidden by CharatcotPageControl. The six gear
    /// canvases and their placeholder images are looked up inside it.
    /// </summary>
    private UECanvas mRenwu;

    /// <summary>
    /// Container of the fashion-slot page, shown or hidden by FashionPageControl. The four fashion
    /// canvases and their placeholders are looked up inside it.
    /// </summary>
    private UECanvas mShizhuang;

    private UELabel mLBCH;

    /// <summary>
    /// Gear-slot canvases. Each holds at most one MFItem icon, because every writer clears the
    /// canvas before adding. The code keeps each canvas and its matching mImg placeholder in
    /// opposite visibility.
    /// </summary>
    private UECanvas mCvsWuqi;

    private UECanvas mCvsXianglian;

    private UECanvas mCvsXiezi;

    private UECanvas mCvsXiongjia;

    private UECanvas mCvsShoutao;

    private UECanvas mCvsjiezhi;

    /// <summary>
    /// Placeholder images shown while a gear slot is empty. FindCompment resolves them from the
    /// iconNN names, whose numbers do not follow the order of these fields.
    /// </summary>
    private UEImageBox mImgWuqi;

    private UEImageBox mImgXianglian;

    private UEImageBox mImgXiezi;

    private UEImageBox mImgXiongjia;

    private UEImageBox mImgShoutao;

    private UEImageBox mImgjiezhi;

    /// <summary>
    /// Fashion-slot canvases, filled by setFashionInfo from the fashion map keys 1 to 4 and emptied
    /// by ResetFashionIcon.
    /// </summary>
    private UECanvas mCvsFSWuqi;

    private UECanvas mCvsFSToubu;

    private UECanvas mCvsFSChibang;

    private UECanvas mCvsFSShenti;

    /// <summary>
    /// Placeholders for empty fashion slots, toggled opposite to the canvases above.
    /// </summary>
    private UEImageBox mImgFSWuqi;

    private UEImageBox mImgFSToubu;

    private UEImageBox mImgFSChibang;

    private UEImageBox mImgFSShenti;

    /// <summary>
    /// Toggle that switches between showing fashion and showing equipment on the model. It is
    /// visible only on the fashion page.
    /// </summary>
    private UEToggleButton mDressShowBtn;

    /// <summary>
    /// Created on first use and attached to mRootCharacter. CleanUI detaches, disposes and nulls it
    /// together with the other optional sub-panels.
    /// </summary>
    private MFUIPackageConfirmPanel mPackageConfirmPanel;

    private UETextButton mBtnCharacterProperty;

    private MFUICharacterPropertyPanel mCharacterPropertyPanel;

    /// <summary>
    /// Created once in InitBagPanel and attached under the Cvs_beibao container. CleanUI does not
    /// dispose it, unlike the optional sub-panels.
    /// </summary>
    private MFUICharacterBagPanel mCharacterBagPanel;

    private MFUIFashionRenewPanelNew mFashionRenewPanel;

    private MFUIEquipComparePanel mMFUIEquipComparePanel;

    /// <summary>
    /// Page last passed to SetPageType, which RefreshBeiBao hands to the bag panel. It holds
    /// eCharactor, the zero value, until Init sets it explicitly.
    /// </summary>
    private PageType mPageType;

    private MFUICharacterTitlePanel mTitlePanel;

    /// <summary>
    /// Created in FindCompment and ticked from Update every frame. SetCharacterBaseInfo sets the
    /// score label through it, and Dispose releases it.
    /// </summary>
    private ScoreHelper mScoreHelper;

    private MFUIItemShowPanel mItemShowPanel;

    private MFUIDecompositionPanel mDecompositionPanel;

    /// <summary>
    /// Receives a new player avatar when the dress toggle changes or fashion data arrives, so the
    /// region map matches this panel's model.
    /// </summary>
    private RegionMapSystem mRegionMapSystem;

    /// <summary>
    /// Bag item clicked last, or the item that was just identified. Its Name must hold the bag slot
    /// index as digits, because each request that needs a slot reads it through
    /// GetItemBtnIndexByUIBase. UnInit and Dispose do not clear it.
    /// </summary>
    private DisplayNode mCurrentSelectItem;

    /// <summary>
    /// Canvas that the 3D character model is drawn into. FindCompment gives it a percentage layout,
    /// and it is passed to Character3DController on open and on close.
    /// </summary>
    protected UECanvas mCharacter3DCanvas;


    public MFUICharacterPanelNew()
	{
		// The root loaded in LoadFile gets the same TouchPassHere setting. Loading happens here,
		// so every widget exists before Init fills it with data.
		this.TouchStopHere = false;
		this.TouchPassHere = true;
		this.LoadFile();
	}

	/// <summary>
	/// Fixed id of this panel. HandleFashionEquip reopens the panel by this id, and
	/// OnClickLookTitle opens the panel one above it (40140103).
	/// </summary>
	public override uint GetID()
	{
		return 40140102u;
	}

	private void LoadFile()
	{
        // The file's root must be a UERoot. The as-cast yields null for any other type, and the
        // next line would then throw a NullReferenceException.
        mRootCharacter = UIEditor.Instance.CreateFromFile("/ui_edit/xml/juese/juese_beibao.gui.xml") as UERoot;
        mRootCharacter.TouchPassHere = true;
        AddChild(mRootCharacter);

		// Guards the lookups so that widget wiring and bag panel creation happen only on the first
		// load.
		if (!this.mHasFindCompment)
		{
			this.FindCompment ();
		}
	}

	public override void Init()
    {
		Talnenia.Net.CharacterInitInfoNotify cIN = GameData.Instance.m_Data_CharacterInfo;
		((CommonUI.UI.UILabel)((UECompment)mRootCharacter).GetUI("Role_ZDLSZ")).Text = RoleDataManager.getInstance().GetCombatByType(0).ToString();
		// Each subscription is undone in UnInit. Calling Init twice without UnInit in between
		// would attach the += handlers twice, so each event would redraw twice.
		this.AddDataListener();
		// Fills the labels, clears and refills the gear slots, and sets the title before the
		// fashion slots and the bag are filled.
		this.RefreshCharacterInfo();
		this.InitFashionInfo ();
		// SetPageType also refreshes every bag page, so the bag is filled for the character page
		// before ShowAt(0) selects the first tab.
		this.SetPageType(PageType.eCharactor);
		this.mCharacterBagPanel.ShowAt(0);

        // The same "button_equipDecom" switch controls the decomposition buttons in
        // ItemEquipOnClick and ShowEquipComparePanel. Here it is passed to the bag panel's
        // SetAutoDecomposition.
        RegionUISystem mRegionSystem = GameSystem.GetGameSystem<RegionUISystem>();
        bool iAutoDecomOpen = mRegionSystem.IsTurnOn("button_equipDecom");
        mCharacterBagPanel.SetAutoDecomposition(iAutoDecomOpen);
    }

	/// <summary>
	/// Reverses Init. Unsubscribing first keeps handlers from redrawing widgets during teardown.
	/// The bag panel and the widget references stay in place, so a later Init can refill them.
	/// </summary>
	public override void UnInit()
    {
		this.RemoveDataListener();
		CloseCharacter3D();
		this.CleanUI();
    }

	/// <summary>
	/// Each optional sub-panel is detached with RemoveFromParent(false), disposed and nulled, so
	/// its next use creates a fresh one through its null check. Null fields are skipped, so UnInit
	/// followed by Dispose does not dispose a panel twice.
	/// </summary>
	private void CleanUI()
	{
		if (mTitlePanel != null)
		{
			mTitlePanel.RemoveFromParent(false);
			mTitlePanel.Dispose();
			mTitlePanel = null;
		}

		if(mCharacterPropertyPanel != null)
		{
			mCharacterPropertyPanel.RemoveFromParent(false);
			mCharacterPropertyPanel.Dispose();
			mCharacterPropertyPanel = null;
		}

		if (mFashionRenewPanel != null)
		{
			mFashionRenewPanel.RemoveFromParent(false);
			mFashionRenewPanel.Dispose();
			mFashionRenewPanel = null;
		}

		if(mPackageConfirmPanel != null)
		{
			mPackageConfirmPanel.RemoveFromParent(false);
			mPackageConfirmPanel.Dispose();
			mPackageConfirmPanel = null;
		}

		if (mItemShowPanel != null)
		{
			mItemShowPanel.RemoveFromParent(false);
			mItemShowPanel.Dispose ();
			mItemShowPanel = null;
		}

		if (mMFUIEquipComparePanel != null)
		{
			mMFUIEquipComparePanel.RemoveFromParent(false);
			mMFUIEquipComparePanel.Dispose();
			mMFUIEquipComparePanel = null;
		}
		
		if (mDecompositionPanel != null)
		{
			mDecompositionPanel.RemoveFromParent(false);
			mDecompositionPanel.Dispose();
			mDecompositionPanel = null;
		}
	}

    public override bool IsDynamicUI()
    {
        return false;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    /// <summary>
    /// Shows or hides the title button, which is looked up by name on the root at each call.
    /// </summary>
    public void SetTitleBtn(bool isShow)
    {
        ((UECompment)mRootCharacter).GetUI("Btn_chenghao").Visible = isShow;
    }

	/// <summary>
	/// Resolves widgets by name: gear widgets inside mRenwu and fashion widgets inside mShizhuang,
	/// so the same iconNN name points to a different image on each page. It also wires the toggle,
	/// title, property and bag controls and creates the score helper.
	/// </summary>
	protected override void FindCompment()
	{
		mRenwu = ((UECompment)mRootCharacter).GetUI("renwu") as UECanvas;
		mShizhuang = ((UECompment)mRootCharacter).GetUI("shizhuang") as UECanvas;
		mLBCH = ((UECompment)mRootCharacter).GetUI("chenghaoname") as UELabel;
		mCvsWuqi = ((UECompment)mRenwu).GetUI(UI_NAME_WEAPON) as UECanvas;
		mCvsXiongjia = ((UECompment)mRenwu).GetUI(UI_NAME_BODY) as UECanvas;
		mCvsShoutao = ((UECompment)mRenwu).GetUI(UI_NAME_GLOVE) as UECanvas;
		mCvsXiezi = ((UECompment)mRenwu).GetUI(UI_NAME_SHOE) as UECanvas;
		mCvsXianglian = ((UECompment)mRenwu).GetUI(UI_NAME_NECK) as UECanvas;
		mCvsjiezhi = ((UECompment)mRenwu).GetUI(UI_NAME_RING) as UECanvas;
		// Placeholders pair by icon number with the slot constants: icon01 with UI_NAME_WEAPON,
		// icon02 with UI_NAME_NECK, icon03 with UI_NAME_BODY, icon04 with UI_NAME_GLOVE, icon05
		// with UI_NAME_SHOE and icon06 with UI_NAME_RING.
		mImgWuqi = ((UECompment)mRenwu).GetUI("icon01") as UEImageBox;
		mImgXiongjia = ((UECompment)mRenwu).GetUI("icon03") as UEImageBox;
		mImgShoutao = ((UECompment)mRenwu).GetUI("icon04") as UEImageBox;
		mImgXiezi = ((UECompment)mRenwu).GetUI("icon05") as UEImageBox;
		mImgXianglian = ((UECompment)mRenwu).GetUI("icon02") as UEImageBox;
		mImgjiezhi = ((UECompment)mRenwu).GetUI("icon06") as UEImageBox;

		mCvsFSWuqi = ((UECompment)mShizhuang).GetUI(UI_NAME_FSWUQI) as UECanvas;
		mCvsFSToubu = ((UECompment)mShizhuang).GetUI(UI_NAME_FSTOUBU) as UECanvas;
		mCvsFSShenti = ((UECompment)mShizhuang).GetUI(UI_NAME_FSSHENTI) as UECanvas;
		mCvsFSChibang = ((UECompment)mShizhuang).GetUI(UI_NAME_FSCHIBANG) as UECanvas;
		// For two slots the icon numbers differ from setFashionInfo's keys. Key 3, the Shenti
		// slot, uses icon04, and key 4, the Chibang slot, uses icon03.
		mImgFSWuqi = ((UECompment)mShizhuang).GetUI("icon01") as UEImageBox;
		mImgFSToubu = ((UECompment)mShizhuang).GetUI("icon02") as UEImageBox;
		mImgFSShenti = ((UECompment)mShizhuang).GetUI("icon04") as UEImageBox;
		mImgFSChibang = ((UECompment)mShizhuang).GetUI("icon03") as UEImageBox;
        mDressShowBtn = ((UECompment)mRootCharacter).GetUI("togbtn_yincang") as UEToggleButton;
        // The toggle starts hidden and unselected. It is then selected when the stored isDress
        // flag is 0, which matches OnClickDressShow sending 0 while the toggle is selected.
        mDressShowBtn.OnTouchBegin = OnClickDressShow;
        mDressShowBtn.Visible = false;
        mDressShowBtn.IsSelect = false;
        byte hideFastion = RoleDataManager.getInstance().characterInfo.isDress;
        if (hideFastion == 0)
        {
            mDressShowBtn.IsSelect = true;
        }
        ((UECompment)mRootCharacter).GetUI("Btn_chenghao").OnTouchClick = this.OnClickLookTitle;
		// The property button opens the attribute dialog through HandleOnClick_ShuXing and
		// ShowShuXingDialog.
		mBtnCharacterProperty = ((UECompment)mRootCharacter).GetUI("Btn_shuxing") as UETextButton;
		mBtnCharacterProperty.OnTouchClick = this.HandleOnClick_ShuXing;
		// The model canvas is resolved here so that OpenCharacter3D and CloseCharacter3D always
		// pass the same canvas.
		mCharacter3DCanvas = ((UECompment)mRootCharacter).GetUI("Cvs_renwu") as UECanvas;
        ((UECompment)mCharacter3DCanvas).Layout.Style = UILayoutStyle.Style.LAYOUT_PERCENTAGE;
		// The bag panel is built before mHasFindCompment is set, so it exists when Init calls
		// SetPageType and ShowAt.
		this.InitBagPanel();
		mHasFindCompment = true;

        mScoreHelper = new ScoreHelper();

        // Cached so that the dress toggle and fashion updates can push the new avatar to the
        // region map.
        mRegionMapSystem = GameSystem.GetGameSystem<RegionMapSystem>();
    }

    /// <summary>
    /// 手势图层回调
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="length"></param>
    private void GesturesLayerCallBack(GesturesLayer.GesturesLayerSwipeDirection direction, float length)
    {
        switch (direction)
        {
            case GesturesLayer.GesturesLayerSwipeDirection.Left:
                Character3DController.RotateModel(0, -length, 0);
                break;
            case GesturesLayer.GesturesLayerSwipeDirection.Right:
                Character3DController.RotateModel(0, -length, 0);
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// 装备皮肤时候点击的按钮
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickDressShow(DisplayNode sender)
    {
        // A selected toggle sends FashionShowRequest(0) and passes false to ShowEquipAndDress; an
        // unselected toggle sends 1 and true. The model and the region map avatar are rebuilt from
        // GetPlayerAvatatr straight away, without waiting for any reply.
        UEToggleButton mBtn = sender as UEToggleButton;
        if (mBtn.IsSelect)
        {
            GameSystem.GetInstance().GetFashionSystem().FashionShowRequest(0);
            RoleDataManager.getInstance().ShowEquipAndDress(false);
        }
        else
        {
            GameSystem.GetInstance().GetFashionSystem().FashionShowRequest(1);
            RoleDataManager.getInstance().ShowEquipAndDress(true);
        }
        OpenCharacter3D();

        mRegionMapSystem.UpdateAvatar(RoleDataManager.getInstance().GetPlayerAvatatr());
    }

	private void InitBagPanel()
	{
		// The bag reports item clicks to OnItemClick and the decompose-all action to
		// OnClickAllDecomposition. Those two callbacks drive most of this panel's tips and
		// dialogs.
		mCharacterBagPanel = new MFUICharacterBagPanel();
		mCharacterBagPanel.SetBagItemClickListener(this.OnItemClick);
		mCharacterBagPanel.SetAllDecompositionListener(this.OnClickAllDecomposition);
		// Fixed offset in pixels inside the Cvs_beibao container, so the bag keeps this position
		// whatever the layout of its parent.
		mCharacterBagPanel.X = 496;
		mCharacterBagPanel.Y = 21;
        // Tips raised by the bag are placed on this panel's root, the same root used for every
        // other tip box here.
        mCharacterBagPanel.SetTipsRoot(mRootCharacter);
		((UECompment)mRootCharacter).GetUI("Cvs_beibao").AddChild(mCharacterBagPanel);
	}

	private void OnBtnCHClick(DisplayNode sender)
	{
		// The title panel is created once and reused. AddChild runs on every click, and CleanUI
		// disposes the panel.
		if(mTitlePanel == null)
		{
			mTitlePanel = new MFUICharacterTitlePanel();
		}
		mRootCharacter.AddChild(mTitlePanel);
	}

	private void HandleOnClick_ShuXing(DisplayNode sender)
	{
		this.ShowShuXingDialog();
	}

	private void OnClickLookTitle(DisplayNode sender)
	{
        // Opens the panel whose id is one above this panel's id: 40140102 + 1 = 40140103.
        MFUIMgr.OpenUIPanel(GetID() + 1);
	}

	public override void Dispose()
	{
		// CleanUI runs first, while the sub-panel fields are still set. The widget fields are
		// nulled afterwards, so base.Dispose runs with no references held by this class.
		this.CleanUI();

		if (mScoreHelper != null)
		{
			mScoreHelper.Dispose();
			mScoreHelper = null;
		}

		// Only references are dropped here; the widgets themselves belong to the tree under the
		// root, which the base class and the UI system handle.
		mRootCharacter = null;
		mRenwu = null;
		mShizhuang = null;
		mCvsWuqi = null;
		mCvsXiongjia = null;
		mCvsShoutao = null;
		mCvsXiezi = null;
		mCvsXianglian = null;
		mCvsjiezhi = null;
		mImgWuqi = null;
		mImgXiongjia = null;
		mImgShoutao = null;
		mImgXiezi = null;
		mImgXianglian = null;
		mImgjiezhi = null;
		mCvsFSWuqi = null;
		mCvsFSToubu = null;
		mCvsFSShenti = null;
		mCvsFSChibang = null;
		mImgFSWuqi = null;
		mImgFSToubu = null;
		mImgFSShenti = null;
		mImgFSChibang = null;
        mDressShowBtn = null;

        base.Dispose();
    }

    private void AddDataListener()
    {
        // This is plain assignment, not +=. The panel becomes the only OnMsgHandle handler and
        // replaces any earlier one, and RemoveDataListener sets it to null whatever was assigned
        // since.
        GameSystem.GetInstance().GetInventorySystem().OnMsgHandle = this.OnHandleSystemMsg;
		GameSystem.GetInstance().GetInventorySystem().OnReloadInventoryData += this.HandleOnReloadInventoryData;
		GameSystem.GetInstance().GetInventorySystem().OnInventoryChangeNotify += this.HandleOnInventoryChange;
		GameSystem.GetInstance().GetInventorySystem().OnEquipItemResponse += this.HandleOnEquipItemResponse;
		GameSystem.GetInstance().GetInventorySystem().OnUnEquipItemResponse += this.HandleOnUnEquipItemResponse;
		GameSystem.GetInstance().GetInventorySystem().OnUnlockSlot += this.HandleOnUnlockSlot;
		GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg += this.HandleUpdateCharacterInfo;
		// Fashion messages refresh the fashion slots, the 3D model, the bag and the region avatar,
		// through HandleUpdateFashionInfo.
		GameSystem.GetInstance().GetFashionSystem().OnRecvFashionMsg += this.HandleUpdateFashionInfo;

		// Equip changes re-place the gear icons through SetEquipGridInfo, the same path as a
		// successful equip reply.
		GameSystem.GetInstance().GetInventorySystem().OnEquipChangeNotify += this.HandleEquipChangeNotify;
        ///<summary>
        ///装备皮肤部分
        ///</summary>
        GameSystem.GetInstance().GetFashionSystem().OnFashionEquip = this.HandleFashionEquip;
    }

    private void RemoveDataListener()
    {
        // Clears the single-delegate handlers and removes each += handler that AddDataListener
        // added, so a disposed panel receives no further inventory, character or fashion events.
        GameSystem.GetInstance().GetInventorySystem().OnMsgHandle = null;
		GameSystem.GetInstance().GetInventorySystem().OnReloadInventoryData -= this.HandleOnReloadInventoryData;
		GameSystem.GetInstance().GetInventorySystem().OnInventoryChangeNotify -= this.HandleOnInventoryChange;
		GameSystem.GetInstance().GetInventorySystem().OnEquipItemResponse -= this.HandleOnEquipItemResponse;
		GameSystem.GetInstance().GetInventorySystem().OnUnEquipItemResponse -= this.HandleOnUnEquipItemResponse;
		GameSystem.GetInstance().GetInventorySystem().OnUnlockSlot -= this.HandleOnUnlockSlot;
		GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg -= this.HandleUpdateCharacterInfo;        
		GameSystem.GetInstance().GetFashionSystem().OnRecvFashionMsg -= this.HandleUpdateFashionInfo;
		GameSystem.GetInstance().GetInventorySystem().OnEquipChangeNotify -= this.HandleEquipChangeNotify;
         ///<summary>
         ///装备皮肤部分
         ///</summary>
        GameSystem.GetInstance().GetFashionSystem().OnFashionEquip = null;
    }

    private void OnHandleSystemMsg(Talnenia.Net.Protocol msg)
    {
        // Hides the loading indicator for every message, including ids that the switch does not
        // handle.
        MFUIAlertManager.ShowLoadings(false, false, 10, null);

        // Each id is paired with the response type it is cast to. A message carrying one of these
        // ids with a different type would throw InvalidCastException at the cast, and unknown ids
        // do nothing further.
        switch (msg.MessageId())
        {
			case 4887:
                    this.HandleUseItemResponse((Talnenia.Net.UseItemResponse)msg);
                    break;
			case 4929:
                    this.HandleItemDecompositionResponse((Talnenia.Net.ItemDecompositionResponse)msg);
                    break;
            case 4905:
                    this.HandleItemIdentifyResponse((Talnenia.Net.ItemIdentifyResponse)msg);
                    break;
			case 4357:
					this.HandleCharacterLevelUpNotify((Talnenia.Net.CharacterLevelUpNotify)msg);
					break;
            default:
                break;
        }
    }
	
	private void SetCharacterBaseInfo()
	{
		// The score label is given to mScoreHelper together with the current score. Init writes
		// the plain score text first, and this call then hands the label to the helper.
		UELabel zdls = mRootCharacter.GetUI("Role_ZDLSZ") as UELabel;
		mScoreHelper.SetScore(zdls, RoleDataManager.getInstance().GetCombatByType(0));
		((CommonUI.UI.UILabel)((UECompment)mRootCharacter).GetUI("Role_LVSZ")).Text = RoleDataManager.getInstance().characterInfo.lvl.ToString();
		((CommonUI.UI.UILabel)((UECompment)mRootCharacter).GetUI("ID")).Text = RoleDataManager.getInstance().characterInfo.name;
		CommonUI.UI.UILabel mLBVip = ((UECompment)mRootCharacter).GetUI("vipdj") as UELabel;
		// Concatenating with an empty string turns the VIP level into text, for example 3 becomes
		// "3".
		mLBVip.Text = RoleDataManager.getInstance().characterInfo.vipLvl + "";
	}

    private void SetEquipGridInfo()
    {
		// The equipment notify held by GameData is read here, but the slots are drawn from
		// RoleDataManager's equip data below.
		Talnenia.Net.CharacterEquipmentNotify eN = GameData.Instance.m_Data_Equip;
		for (int i = 0; i < eN.equipDataList.Count; i++)
		{
			ItemBaseNetData equip = eN.equipDataList[i];
		}

		// Places an icon for each equipped item but clears no slot first, so a slot with nothing
		// equipped keeps whatever it showed. RefreshCharacterInfo and HandleCharacterLevelUpNotify
		// call ResetEquipIcon beforehand, and unequip replies clear their slot in
		// HandleOnUnEquipItemResponse.
		foreach (ItemBase equipInfo in RoleDataManager.getInstance().GetEquipData().Values)
        {
			SetEquip(equipInfo);
        }
	}

	private void SetEquip(ItemBase ee)
	{
		// A null entry is skipped, which leaves that slot as it was.
		if(ee == null) {
			return;
		}
		// Builds a new icon each time. Clicking it opens the equipped-item tip with the strengthen
		// and unload buttons through OnCharacterEquipClick.
		MFItem icon = new MFItem(ee);
		icon.OnTouchClick = this.OnCharacterEquipClick;
		// The item must be an EquipItem; the direct cast throws InvalidCastException for any other
		// item type.
		EquipItem eee = (EquipItem)ee;
		// Maps the equip place to its slot: 1 weapon, 2 body, 3 glove, 4 shoe, 5 neck, 6 ring. For
		// example, place 3 clears mCvsShoutao, adds the icon named UI_NAME_GLOVE, shows the canvas
		// and hides mImgShoutao.
		switch (eee.getEquipPlace())
		{
			case 3:
				icon.Name = UI_NAME_GLOVE;
				mCvsShoutao.RemoveAllChildren(true);
				mCvsShoutao.AddChild(icon);
				mCvsShoutao.Visible = true;
				mImgShoutao.Visible = false;
				break;
			case 2:
				icon.Name = UI_NAME_BODY;
				mCvsXiongjia.RemoveAllChildren(true);
				mCvsXiongjia.AddChild(icon);
				mCvsXiongjia.Visible = true;
				mImgXiongjia.Visible = false;
				break;
			case 1:
				icon.Name = UI_NAME_WEAPON;
				mCvsWuqi.RemoveAllChildren(true);
				mCvsWuqi.AddChild(icon);
				mCvsWuqi.Visible = true;
				mImgWuqi.Visible = false;
				break;
			case 4:
				icon.Name = UI_NAME_SHOE;
				mCvsXiezi.RemoveAllChildren(true);
				mCvsXiezi.AddChild(icon);
				mCvsXiezi.Visible = true;
				mImgXiezi.Visible = false;
				break;
			case 5:
				icon.Name = UI_NAME_NECK;
				mCvsXianglian.RemoveAllChildren(true);
				mCvsXianglian.AddChild(icon);
				mCvsXianglian.Visible = true;
				mImgXianglian.Visible = false;
				break;
			case 6:
				{
					icon.Name = UI_NAME_RING;
					mCvsjiezhi.RemoveAllChildren(true);
					mCvsjiezhi.AddChild(icon);
					mCvsjiezhi.Visible = true;
					mImgjiezhi.Visible = false;
				}
				break;
			// Any other place only logs a warning, and the icon built above is never attached.
			default:
				DEBUG.WWFLogWarning("UpdateEquip Can not find correct equip location: " + eee.getEquipPlace());
				break;
		}
	}

	private void SetEquipGridInfo(byte equipLoc, int itemID)
	{
	}

	private void RefreshCharacterInfo()
	{
		// Full redraw used by Init: labels, then all six slots cleared and refilled, then the
		// title.
		this.SetCharacterBaseInfo();
		this.ResetEquipIcon();
		this.SetEquipGridInfo();
		this.RefreshCharacterTitle();
	}
	
	private void RefreshCharacterPartInfo()
	{
		// Lighter redraw for character-info messages. It updates the labels, the title and the
		// bag's base info and leaves the gear slots and bag contents unchanged.
		this.SetCharacterBaseInfo();
		this.RefreshCharacterTitle();

		// The null check lets this run even if a character message arrives when no bag panel
		// exists.
		if(mCharacterBagPanel != null) {
			mCharacterBagPanel.RefreshBaseInfo();
		}
	}

	private void RefreshCharacterTitle()
	{
		var title = RoleDataManager.getInstance().getPlayer().titleData;
		// With no title data, the label keeps its previous text, colour and visibility.
		if(title == null) return;
		// The colour value is cast to byte and mapped through the item-level colour table before
		// the label is recoloured.
		uint colorValue = TextConstant.GetColorByItemLv((byte)title.color);
		mLBCH.SetTextColor(colorValue);
		// An empty or null title name shows the "chenghao" widget in place of the name label;
		// otherwise the label shows the name.
		if (string.IsNullOrEmpty(title.name)) 
        {
            ((UECompment)mRootCharacter).GetUI("chenghao").Visible = true;
            mLBCH.Visible = false;
        }
        else
        {
            ((UECompment)mRootCharacter).GetUI("chenghao").Visible = false;
            mLBCH.Visible = true;
            mLBCH.Text = title.name;
        }
	}

	private CharactorEquipPanelInfo CreateCharacterEquipInfo(EquipNetData ee)
	{
		CharactorEquipPanelInfo pi = new CharactorEquipPanelInfo();
		pi.equipNetData = ee;
		return pi;
	}

	private void ShowShuXingDialog()
	{
		// The property panel is created once and reused until CleanUI disposes it.
		if(mCharacterPropertyPanel == null) {
			mCharacterPropertyPanel = new MFUICharacterPropertyPanel();
		}
        // ShowAttrAndCombat runs on every open, not only when the panel is first created.
        mCharacterPropertyPanel.ShowAttrAndCombat();
		mRootCharacter.AddChild(mCharacterPropertyPanel);
	}

	private void HandleOnUnlockSlot(Talnenia.Net.UnlockInventorySlotResponse response)
	{
		// Unlock replies go straight to the bag panel, which owns the slot grid.
		this.UnLockBagSlot(response);
	}

	private void HandleUpdateCharacterInfo()
	{
		this.RefreshCharacterPartInfo();
	}

	private void RefreshBeiBao(bool allPage)
	{
		// Passes the current page with the request, so the bag shows the items that belong to
		// whichever page SetPageType selected last.
		mCharacterBagPanel.RefreshBeiBao(mPageType, allPage);
	}

	private void UnLockBagSlot(Talnenia.Net.UnlockInventorySlotResponse response)
	{
		mCharacterBagPanel.UnLockBagSlot(response);
	}

	private void HandleCharacterLevelUpNotify(Talnenia.Net.CharacterLevelUpNotify response)
	{
        // A level-up redraws the labels, clears and refills every gear slot, and refreshes all bag
        // pages. This is more than RefreshCharacterPartInfo does.
        SetCharacterBaseInfo();
		this.ResetEquipIcon();
		this.SetEquipGridInfo();
        RefreshBeiBao(true);
	}

	private void HandleUseItemResponse(Talnenia.Net.UseItemResponse response)
	{
		// Each server message is prompted in order, and an empty list shows nothing.
		for (int i = 0; i < response.message.Count; i++)
		{
			HerosPrompt.Prompt(response.message[i]);
		}
	}

	private void HandleGetUnlockPriceResponse(Talnenia.Net.GetUnLockPriceResponse response)
	{
		this.ShowUnlockConfirmBox(response.packLine, response.packPrice);
	}

	private void HandleGetItemDecompositionInfoResponse(Talnenia.Net.GetItemDecompositionInfoResponse response)
	{
		if (!response.Success) {
			MFUIAlertManager.Instance.ShowFloatingTips(response.msg, TextConstant.COLOR_RED, 150, mRootCharacter);
            return;
		}
		if (null != this.mCurrentSelectItem)
		{
			MFItemNew temp = this.mCurrentSelectItem as MFItemNew;
			if (null != temp)
			{
				var itemInfo = temp.GetItemBaseInfo();
				ShowDecompositionPanel(itemInfo, response);
			}
		}
	}

	private void HandleItemDecompositionResponse(Talnenia.Net.ItemDecompositionResponse response)
	{
		// On success the open decomposition panel is closed and the decompose sound plays.
		if (response.Success) {
			// mVisible is checked so that only a panel that is showing gets hidden; a panel never
			// opened is null and skipped.
			if(mDecompositionPanel != null && mDecompositionPanel.mVisible) {
				mDecompositionPanel.Hide();
			}
            SoundManager.GetInstance().PlaySound("s_fenjiezhuangbei");
		}
		// The server message is prompted whether the request succeeded or not.
		HerosPrompt.Prompt(response.message);
	}

	private void ShowDecompositionPanel(GoodItemBase itemInfo, GetItemDecompositionInfoResponse response)
	{
	}

	private void HandleItemIdentifyResponse(Talnenia.Net.ItemIdentifyResponse response)
	{
		// Only a successful identify reopens the item. A failure shows nothing from this handler.
		if (response.Success) {
			MuGame.MFUIEffectLayerPanel mIdentifyEffect = new MuGame.MFUIEffectLayerPanel();
			// The identified item comes back from the inventory system. If there is none, nothing
			// opens, but the identify sound below still plays.
			ItemBase equipItem = GameSystem.GetInstance().GetInventorySystem().ShowIdentifyItem();
			if (null != equipItem)
			{
				MFItem mfItem = new MFItem(equipItem);
				mCurrentSelectItem = mfItem;

                // The Name carries the inventory system's mEquipIndex as text, because the later
                // button handlers read the bag slot with short.Parse on Name. For example, an
                // mEquipIndex of 12 gives the Name "12".
                mCurrentSelectItem.Name = "" + GameSystem.GetInstance().GetInventorySystem().mEquipIndex;

                // Runs the normal bag click path for the new item, which also sets
                // mCurrentSelectItem again.
                this.OnItemClick(mCurrentSelectItem);

				// Uses the same rule as OnItemClick. Equipment of the character's profession, or
				// of profession 0, with an item already on that place gets the comparison panel
				// carrying the effect.
				if (equipItem.getItemType() == 2)
				{
					EquipItem ee = equipItem as EquipItem;
					if (ee.getEquipProf() == RoleDataManager.getInstance().characterInfo.prof ||
						ee.getEquipProf() == 0)
					{
						ItemBase equippiedItem = RoleDataManager.getInstance().getEquipDataByPlace(ee.getEquipPlace());
						if(equippiedItem != null) {
							 this.ShowEquipComparePanel(equippiedItem, equipItem);
							 this.mMFUIEquipComparePanel.AddChild(mIdentifyEffect);
							 mIdentifyEffect.PlayEffect();
							 // The return also skips the identify sound at the end of the method.
							 return;
						}
					}
					// In every other case, equipment gets an item tip with decomposition and load
					// buttons, and the effect is played on that tip.
					MFItemInfoBase upTmp = MFItemOP.ShowItemInfoBox(equipItem, mRootCharacter, null, false);
					if(upTmp != null) {
						upTmp.SetType(MFItemInfoBase.PanelType.eDecompositionAndLoad, this.OnDecompositionBtnClick, this.OnLoadClick);
					}
					upTmp.AddChild(mIdentifyEffect);
					mIdentifyEffect.PlayEffect();
				}
			}

            SoundManager.GetInstance().PlaySound("s_jiandingzhuangbei");
		}
	}


	public void ShowUnlockConfirmBox(byte packLine, int packPrice)
	{
		// The icon path, price and line are passed as format arguments 0, 1 and 2 to the localised
		// template, in that order.
		string diamondIconPath = "'/static/Icon_diamond.png'";
		string priceText = packPrice + "";
		string lineText = packLine + "";
		string mUnlockMsg = string.Format(TextConstant.GetValue(TextConstantName.INVENTORY_UNLOCK_SLOT_CONFIRM), diamondIconPath, priceText, lineText);
		// The confirm callback returns at once and the cancel callback is null, so neither button
		// sends any request from this method.
		MFUIAlertManager.Instance.ShowHtmlAlert(string.Empty, mUnlockMsg, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), (sender => { return; }), TextConstant.GetValue(TextConstantName.BTN_CANCEL), null, mRootCharacter);
	}

	private void HandleOnReloadInventoryData(Talnenia.Net.CharacterInventoryNotify response)
	{
		// A full inventory reload refreshes every bag page for the current page type.
		this.RefreshBeiBao(true);
	}

	private void HandleOnEquipItemResponse(Talnenia.Net.EquipItemResponse response)
	{
		// An equip reply re-places every equipped icon without clearing first. The slot that
		// receives the new item has its old icon replaced by SetEquip.
		this.SetEquipGridInfo();
	}

	private void HandleEquipChangeNotify(EquipChangeNotify notify)
	{
		// Equip-change notices take the same path as equip replies.
		this.SetEquipGridInfo();
	}

	private void HandleOnInventoryChange(Talnenia.Net.InventoryChangeNotify response)
	{
		// Any inventory change refreshes every bag page, not only the changed slot.
		this.RefreshBeiBao(true);
	}
	
	private void HandleOnUnEquipItemResponse(Talnenia.Net.UnEquipItemResponse response)
	{
		// Failed unequip replies are ignored: no sound and no slot change.
		if(!response.Success) { return; }

        SoundManager.GetInstance().PlaySound("s_zhuangbeiremov");

		// Uses the same place mapping as SetEquip. For example, location 1 clears mCvsWuqi, hides
		// it and shows mImgWuqi.
		switch (response.equipLoc)
		{
			case 3:
				mCvsShoutao.RemoveAllChildren(true);
				mCvsShoutao.Visible = false;
				mImgShoutao.Visible = true;
				break;
			case 2:
				mCvsXiongjia.RemoveAllChildren(true);
				mCvsXiongjia.Visible = false;
				mImgXiongjia.Visible = true;
				break;
			case 1:
				mCvsWuqi.RemoveAllChildren(true);
				mCvsWuqi.Visible = false;
				mImgWuqi.Visible = true;
				break;
			case 4:
				mCvsXiezi.RemoveAllChildren(true);
				mCvsXiezi.Visible = false;
				mImgXiezi.Visible = true;
				break;
			case 5:
				mCvsXianglian.RemoveAllChildren(true);
				mCvsXianglian.Visible = false;
				mImgXianglian.Visible = true;
				break;
			case 6:
				mCvsjiezhi.RemoveAllChildren(true);
				mCvsjiezhi.Visible = false;
				mImgjiezhi.Visible = true;
				break;
			default:
				DEBUG.WWFLogWarning("UpdateEquip Can not find correct equip location: " + response.equipLoc);
				break;
		}
	}

	private void ResetEquipIcon()
	{
		// Empties all six gear slots and shows every placeholder. After this, only the slots that
		// SetEquipGridInfo refills will show icons.
		mCvsWuqi.RemoveAllChildren(true);
		mCvsXiongjia.RemoveAllChildren(true);
		mCvsShoutao.RemoveAllChildren(true);
		mCvsXiezi.RemoveAllChildren(true);
		mCvsXianglian.RemoveAllChildren(true);
		mCvsjiezhi.RemoveAllChildren(true);

		mCvsWuqi.Visible = false;
		mCvsXiongjia.Visible = false;
		mCvsShoutao.Visible = false;
		mCvsXiezi.Visible = false;
		mCvsXianglian.Visible = false;
		mCvsjiezhi.Visible = false;

		mImgWuqi.Visible = true;
		mImgXiongjia.Visible = true;
		mImgShoutao.Visible = true;
		mImgXiezi.Visible = true;
		mImgXianglian.Visible = true;
		mImgjiezhi.Visible = true;
	}

    /// <summary>
    /// 根据Equip名字获得Equip索引
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
	private byte GetEquipBtnIndexByName(string name)
	{
		if (name.Equals(UI_NAME_BODY))
		{
			return 2;
		}
		if (name.Equals(UI_NAME_GLOVE))
		{
			return 3;
		}
		if (name.Equals(UI_NAME_WEAPON))
		{
			return 1;
		}
		if (name.Equals(UI_NAME_SHOE))
		{
			return 4;
		}
		if (name.Equals(UI_NAME_NECK))
		{
			return 5;
		}
		if (name.Equals(UI_NAME_RING))
		{
			return 6;
		}
		return 6;
	}

    /// <summary>
    /// 当角色ui点击穿上装备的时候执行的操作
    /// </summary>
    /// <param name="ui"></param>
    /// <returns></returns>
    private short GetItemBtnIndexByUIBase(DisplayNode ui)
    {
        // short.Parse throws FormatException for a non-numeric Name and OverflowException outside
        // -32768..32767. A Name of "37" yields slot 37.
        return short.Parse(ui.Name);
    }
	
	public void SetPageType(PageType type)
	{
        // Stored before the switch so that RefreshBeiBao in either branch sends the new page.
        this.mPageType = type;
        switch (type)
        {
            case PageType.eCharactor:
                CharatcotPageControl(true);
                FashionPageControl(false);
                // The bag's clean-up control is turned on for the character page and off for the
                // fashion page.
                mCharacterBagPanel.bagCleanUpControl(true);
				RefreshBeiBao(true);
                // The dress toggle is hidden on the character page because it only applies to
                // fashion display.
                mDressShowBtn.Visible = false;
                break;
            case PageType.eFashion:
                CharatcotPageControl(false);
                FashionPageControl(true);
                mCharacterBagPanel.bagCleanUpControl(false);
				RefreshBeiBao(true);
                mDressShowBtn.Visible = true;
                break;
        }
	}

    private void CharatcotPageControl(bool visible)
    {
        mRenwu.Visible = visible;
    }
    private void FashionPageControl(bool visible)
    {
        mShizhuang.Visible = visible;
    }

	/// <summary>
	/// Ticks the score helper before the base update runs.
	/// </summary>
	protected override void Update(float delatTime)
	{
		if (mScoreHelper != null)
		{
			mScoreHelper.Update();
		}
		base.Update(delatTime);
	}

    public void SetVisible(bool flag)
    {
        // Hiding the panel also tears down the 3D model, and showing it rebuilds the model from
        // the current avatar.
        base.Visible = flag;
        
        if (flag)
        {
            OpenCharacter3D();
        }
        else
        {
            CloseCharacter3D();
        }
    }
    #region 分解面板
    /// <summary>
    /// 点击分解按钮
    /// </summary>
	private void OnClickAllDecomposition()
	{
		// The decomposition panel is created once and reused. Show runs before AddChild on every
		// click.
		if(mDecompositionPanel == null) {
			mDecompositionPanel = new MFUIDecompositionPanel();
		}
        mDecompositionPanel.Show();
		mRootCharacter.AddChild(mDecompositionPanel);
	}
    #endregion
    #region Bag点击方法
    /// <summary>
    /// Item点击事件
    /// </summary>
    /// <param name="sender"></param>
    private void OnItemClick(CommonUI.Node.DisplayNode sender)
    {

        // Senders that are not MFItem are ignored, and in that case the selection is left
        // unchanged.
        if (sender is MFItem)
        {
            MFItem item = sender as MFItem;
            MFItemInfoBase tempPanel = null;
			// Stored before any tip opens, because the tip buttons read the selection when they
			// are pressed.
			mCurrentSelectItem = item;
			// 装备穿上比较
			if(item.GetItemInfo().getItemType() == 2) {
				EquipItem ee = item.GetItemInfo() as EquipItem;
				if(ee.getEquipProf() == RoleDataManager.getInstance().characterInfo.prof ||
					ee.getEquipProf() == 0)
				{
					ItemBase equippiedItem = RoleDataManager.getInstance().getEquipDataByPlace(ee.getEquipPlace());
					if(equippiedItem != null) {
						this.ShowEquipComparePanel(equippiedItem, item.GetItemInfo());
						return;
					}
				}
			}

			// Bag tips pass true as the last ShowItemInfoBox argument, while the equipped-slot,
			// fashion-slot and identify tips pass false.
			tempPanel = MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRootCharacter, null, true);
			// Sets the tip's buttons by item type. Type 1, type 8 and unlisted types keep whatever
			// buttons the tip has by default.
			switch (item.GetItemInfo().getItemType())
			{
                case 0:
                    ItemBaseOnClick(tempPanel);
					break;
                case 1:
                    break;
                case 2:
                    ItemEquipOnClick(tempPanel);
                    break;
                case 3:
                    ItemDressOnClick(tempPanel);
                    break;
                case 4:
                    ItemStuffOnClick(tempPanel);
                    break;
                case 5:
                    ItemGemOnClick(tempPanel);
                    break;
                case 6:
                    ItemPropOnClick(tempPanel);
                    break;
                case 7:
                    ItemSupplyOnClick(tempPanel);
                    break;
                case 9:
                    ItemPartOnClick(tempPanel);
                    break;
			}
		}
    }
	#endregion

    /// <summary>
    /// 装备对比
    /// </summary>
    /// <param name="g1"></param>
    /// <param name="g2"></param>
    private void ShowEquipComparePanel(ItemBase g1, ItemBase g2)
    {
		// The comparison panel is created once and refreshed with new data on each use.
		if(mMFUIEquipComparePanel == null) {
			mMFUIEquipComparePanel = new MFUIEquipComparePanel();
		}

        // The equipped item goes first with true, and the candidate goes second with false.
        mMFUIEquipComparePanel.SetCompareData(g1, true, g2, false);

		//判断鉴定按钮是否打开
		EquipItem tEquipItem = g2 as EquipItem;
		// An identified candidate gets load, plus decomposition if the "button_equipDecom" switch
		// is on; an unidentified one gets only the identify button.
		if(tEquipItem.getIdentify() == (int)MFUIItemTipIdentifyState.eIdentify_IS)
		{
			RegionUISystem mRegionSystem = GameSystem.GetGameSystem<RegionUISystem>();
			bool mDecomp = mRegionSystem.IsTurnOn("button_equipDecom");
			if (mDecomp)
			{
				mMFUIEquipComparePanel.SetType(MFItemInfoBase.PanelType.eDecompositionAndLoad, this.OnDecompositionBtnClick, this.OnLoadClick);
			}
			else
			{
				mMFUIEquipComparePanel.SetType(MFItemInfoBase.PanelType.eLoad, this.OnLoadClick);
			}
		}
		else
		{
			mMFUIEquipComparePanel.SetType(MFItemInfoBase.PanelType.eIdentify, this.OnIdentifyBtnClick);
		}
        mRootCharacter.AddChild(mMFUIEquipComparePanel);
    }
	#region 鉴定
	private void OnIdentifyBtnClick(CommonUI.Node.DisplayNode sender)
	{
		// Nothing happens without a selection. The selection must be an MFItem holding an
		// EquipItem, because both casts below are used unchecked.
		if (null == mCurrentSelectItem) { return; }
		
		MFItem tempItem = mCurrentSelectItem as MFItem;
		EquipItem equipItem = tempItem.GetItemInfo() as EquipItem;
		// Items that are already identified stop here, so the cost prompt never appears for them.
		if ((int)MFUIItemTipIdentifyState.eIdentify_IS == equipItem.getIdentify()) { return; }
		//装备鉴定;
		string cost = equipItem.getTips().shroffCost.ToString();
		// The cost comes from the item's tips. The callback reads mCurrentSelectItem when the
		// prompt is confirmed, not when it opened, so the request goes to whatever is selected at
		// that moment.
		HerosPrompt.Prompt(new Message(60300005, new string[] { cost}), delegate(MFUIAlertViewNew click)
		{
			GameSystem.GetInstance().GetInventorySystem().SendItemIdentifyRequest(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem));
		});
	}
	#endregion
	#region 分解物品
	private void OnDecompositionBtnClick(CommonUI.Node.DisplayNode sender)
	{
		if (null == mCurrentSelectItem) { return; }
		
		MFItem tempItem = mCurrentSelectItem as MFItem;
		EquipItem equipItem = tempItem.GetItemInfo() as EquipItem;
		EquipDress dItem = tempItem.GetItemInfo() as EquipDress;

		List<ItemBase.ItemSimpleInfo> mItems = null;
		int mCost = 0;
		int price = 0;
		// Equipment supplies both a result list and a price; fashion items supply only a list, so
		// their price stays 0. If the item is neither, the panel gets a null list.
		if (equipItem != null) {
			mItems = equipItem.getEquipDecom().equipDecomItemList;
			price = equipItem.getEquipDecom().decomPrice;
		} else if (dItem != null) {
			mItems = dItem.getEquipDecom().dreessDecomItemList;
		}
		if(mItemShowPanel == null) {
			mItemShowPanel = new MFUIItemShowPanel();
		}
		mRootCharacter.AddChild(mItemShowPanel);
        // The callback captures price. For example, a decomPrice of 200 adds a confirmation prompt
        // showing 200 before the request, while a price of 0 sends the request directly.
        mItemShowPanel.SetItemInfo(ITEMSHOW_TYPE.Decompose, mItems, (onClick) =>
        {
            if (price > 0)
            {
                OnClickConfirm(price);
            }
            else
            {
                GameSystem.GetInstance().GetInventorySystem().SendItemDecompositionRequest(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem));
            }
        });
    }

    private void OnClickConfirm(int price)
    {
        // Message 603000178 is shown with the price as its only argument. The request uses the
        // selection current at confirmation time.
        HerosPrompt.Prompt(new Message(603000178,new string[]{price.ToString()}),(MFUIAlertViewNew sender) => {
            GameSystem.GetInstance().GetInventorySystem().SendItemDecompositionRequest(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem));
        });
    }
	#endregion
	#region 出售
	/// <summary>
	/// 点击出售按钮
	/// </summary>
	/// <param name="sender"></param>
	private void OnSellBtnClick(CommonUI.Node.DisplayNode sender)
	{
		if (null == mCurrentSelectItem) { return; }
		
		MFItem tempItem = mCurrentSelectItem as MFItem;
		ItemBase item = tempItem.GetItemInfo();
	}
	
	/// <summary>
	/// 点击确定出售
	/// </summary>
	/// <param name="panel"></param>
	private void OnSellSubmitBtnClick(MFUIItemSellPanelNew panel)
	{
		if (null != mCurrentSelectItem) {
			GameSystem.GetInstance().GetInventorySystem().RequestSellItem(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem), (short)panel.GetSellNum());
		}
	}
	#endregion

    private void IsMISC(MFItemInfoBase tempPanel)
    {
		tempPanel.SetType(MFItemInfoBase.PanelType.eSell, this.OnSellBtnClick);
    }
    private void IsEquip(MFItemInfoBase tempPanel)
    {
        EquipItem ee = tempPanel.GetItemInfo() as EquipItem;
        if (ee.getIdentify() == (int)MFUIItemTipIdentifyState.eIdentify_NO)
        {
            tempPanel.SetType(MFItemInfoBase.PanelType.eIdentify, this.OnIdentifyBtnClick);
        }
        else
        {
			tempPanel.SetType(MFItemInfoBase.PanelType.eDecompositionAndLoad, this.OnDecompositionBtnClick, this.OnLoadClick);
        }
    }
	private void OnLoadClick(CommonUI.Node.DisplayNode sender)
	{
		// Loading reads the selection as an equipment item. The tip that calls this is opened only
		// for bag equipment.
		if (null != mCurrentSelectItem) 
        {
            MFItem temp = mCurrentSelectItem as MFItem;
			EquipItem tmpEquip = temp.GetItemInfo() as EquipItem;
			// Profession check: an item of another profession that is not 0 shows message 60300027
			// and is not equipped. For example, a profession 3 item on a profession 1 character is
			// refused, and a profession 0 item is allowed.
			if(tmpEquip.getEquipProf() != RoleDataManager.getInstance().characterInfo.prof 
				&& tmpEquip.getEquipProf() != 0) 
			{
				HerosPrompt.Prompt(new Message(60300027));
				return;
			}
            // A server bind of 1 equips directly. Otherwise an item bind of 2 asks for
            // confirmation with message 60300023 first, and any other item equips directly.
            if (temp.GetItemInfo().getServerBind() == 1)
            {
                GameSystem.GetInstance().GetInventorySystem().RequestEquipItem(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem));
            }
            else if (temp.GetItemInfo().getItemBind() == 2)
            {
                HerosPrompt.Prompt(new Message(60300023),(MFUIAlertViewNew node) => {
                    GameSystem.GetInstance().GetInventorySystem().RequestEquipItem(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem));
                });
            }
            else
            {

                GameSystem.GetInstance().GetInventorySystem().RequestEquipItem(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem));
            }
		}
	}

	/// <summary>
	/// 显示时装升级框
	/// </summary>
	private void openFashionRenewUI(EquipDress item, int index, FashionSystem.FASHION_ITEM_SELECT_TYPE type)
	{
		// The renew panel is created once and reused, with fresh info set on each open.
		if (mFashionRenewPanel == null)
		{
			mFashionRenewPanel = new MFUIFashionRenewPanelNew();
		} 
		mFashionRenewPanel.setInfo(item, index, type);
		mRootCharacter.AddChild(mFashionRenewPanel);
	} 

	private void IsFashion(MFItemInfoBase tempPanel)
	{
		MFUIFashionTipsPanel temp = tempPanel as MFUIFashionTipsPanel;
		if (null != temp) {
			ItemBase itemInfo = temp.GetItemInfo();
			if (itemInfo.getItemPeriod() == -1)
			{
				tempPanel.SetType(MFItemInfoBase.PanelType.eRenewAndSell, this.OnSellBtnClick, this.OnBagEquipFashionRenew);
			}
			else
			{
				tempPanel.SetType(MFItemInfoBase.PanelType.eLoadAndSell, this.OnSellBtnClick, this.OnFashionEquip);
			}
		}
	}

	private void OnFashionEquip(CommonUI.Node.DisplayNode sender)
	{
		if (null != mCurrentSelectItem)
		{
			// Equips the selected bag fashion item by its slot index.
			GameSystem.GetInstance().GetFashionSystem().RequestFashionItem(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem));
		}
	}

	private void OnFashionUnLoadClick(CommonUI.Node.DisplayNode sender)
	{
		// The sender must be the fashion tip panel itself. Unloading sends the item id, not a slot
		// index, because the item is already worn.
		MFUIFashionTipsPanel temp = sender as MFUIFashionTipsPanel;
		if (null == temp)
		{
			return;
		}
		EquipDress equipItem = temp.GetItemInfo() as EquipDress;
		GameSystem.GetInstance().GetFashionSystem().RequestUnEquipFashionItem(equipItem.getItemId());
	}

	private void OnEquipFashionRenew(CommonUI.Node.DisplayNode sender)
	{
		// Renewing a worn fashion item passes its item id in the index position with the eEQUIP
		// type.
		MFUIFashionTipsPanel temp = sender as MFUIFashionTipsPanel;
		if (null == temp)
		{
			return;
		}
		EquipDress equipItem = temp.GetItemInfo() as EquipDress;
		openFashionRenewUI(equipItem, equipItem.getItemId(), FashionSystem.FASHION_ITEM_SELECT_TYPE.eEQUIP);
	}

	private void OnBagEquipFashionRenew(CommonUI.Node.DisplayNode sender)
	{
		// Renewing a bag fashion item passes the bag slot parsed from the selection with the
		// eINVENTORY type. This is the counterpart of OnEquipFashionRenew.
		MFUIFashionTipsPanel temp = sender as MFUIFashionTipsPanel;
		if (null == temp)
		{
			return;
		}
		EquipDress equipItem = temp.GetItemInfo() as EquipDress;
		openFashionRenewUI(equipItem, this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem), FashionSystem.FASHION_ITEM_SELECT_TYPE.eINVENTORY);
	}

	private void OnFashionEquipClick(CommonUI.Node.DisplayNode sender)
	{
		// Fashion-slot icons open a tip with an unload button and the worn-item renew callback.
		// This click does not change mCurrentSelectItem.
		if (sender is MFItem)
		{
			MFItem item = sender as MFItem;
			EquipDress equipItem = item.GetItemInfo() as EquipDress;
			MFItemInfoBase tempPanel = null;
			tempPanel = MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRootCharacter, null, false);
			if (null != tempPanel) {
				var temp = tempPanel as MFUIFashionTipsPanel;
				tempPanel.SetType(MFItemInfoBase.PanelType.eUnLoad, this.OnFashionUnLoadClick);
				temp.SetRenewCallBack(this.OnEquipFashionRenew);
			}
		}
	}
    private void IsRune(MFItemInfoBase tempPanel)
    {
		tempPanel.SetType(MFItemInfoBase.PanelType.eCompoundAndSell, this.OnCellSellBtnClick, this.OnComposeBtnClick);
    }
    #region 宝石合成
	private void OnComposeBtnClick(CommonUI.Node.DisplayNode sender)
	{
		// The selection must hold an EquipGem when it is an MFItem, because the gem cast is used
		// unchecked.
		if (null == mCurrentSelectItem) { return; }
		
		MFItem tempItem = mCurrentSelectItem as MFItem;
		if (null != tempItem) {
			EquipGem jemInfo = tempItem.GetItemInfo() as EquipGem;
			// A next gem id of 0 means the gem cannot be compounded further: a floating tip is
			// shown and no panel opens.
			if (0 == jemInfo.getNextGemId()) {
				MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.COMPOUND_LEVEL_PROMPT));
				return ;
			}
			int index = this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem);
			// The compound panel receives the bag slot and the item. A new panel is created on
			// each click and is not tracked by CleanUI.
			MFUIRuneNum runeNum = new MFUIRuneNum(index, tempItem);
			mRootCharacter.AddChild(runeNum);
		}
    }
    #endregion
    private void IsChest(MFItemInfoBase tempPanel)
    {
        tempPanel.SetType(MFItemInfoBase.PanelType.eUse, this.OnUseClick);
    }

    private void OnUseClick(CommonUI.Node.DisplayNode sender)
    {
    }

	private void ShowPackageConfirmPanel(Talnenia.Net.UseItemResponse response)
	{
		if (mPackageConfirmPanel == null)
		{
			mPackageConfirmPanel = new MFUIPackageConfirmPanel();
		}
		mPackageConfirmPanel.SetInfo(response);
		mRootCharacter.AddChild(mPackageConfirmPanel);
	}

	/// <summary>
	/// 角色装备点击按钮
	/// </summary>
	/// <param name="sender"></param>
	private void OnCharacterEquipClick(CommonUI.Node.DisplayNode sender)
	{
		// Equipped-slot icons open a tip with strengthen and unload buttons. The click does not
		// touch mCurrentSelectItem, because these actions read the item from the tip.
		if (sender is MFItem)
		{
			MFItem item = sender as MFItem;
			MFItemInfoBase tempPanel = null;
			tempPanel = MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRootCharacter, null, false);
			if (null != tempPanel)
			{
                tempPanel.SetType(MFItemInfoBase.PanelType.eStrengthenAndUnLoad, this.OnStrengthenClick, this.OnUnLoadClick);
			}
		}
	}

	private void OnStrengthenClick(CommonUI.Node.DisplayNode sender)
	{
		// The sender must be the equipment tip. It is detached before the panel with id 40140100u
		// is closed and the strengthen panel opens on the item's equip place.
		EquipInfoPanel temp = sender as EquipInfoPanel;
		if (null == temp) { return; }
		temp.RemoveFromParent(false);
		EquipItem equipItem = temp.GetItemInfo() as EquipItem;
		MFUIMgr.CloseUIPanel(40140100u);
		StrengthenSystem mStrengthenSystem = GameSystem.GetGameSystem<StrengthenSystem>();
		mStrengthenSystem.OpenStrengthenPanel(StrengthenSystem.StrengthenType.show_Strengthen, equipItem.getEquipPlace());
	}
	
	private void OnUnLoadClick(CommonUI.Node.DisplayNode sender)
	{
		EquipInfoPanel temp = sender as EquipInfoPanel;
		if (null == temp) { return; }
		EquipItem equipItem = temp.GetItemInfo() as EquipItem;
		// Unequips by place. The result comes back through HandleOnUnEquipItemResponse, which
		// clears the slot.
		GameSystem.GetInstance().GetInventorySystem().RequestUnequipItem((byte)equipItem.getEquipPlace());
	}

	private void InitFashionInfo()
	{
		// Initial fill used by Init. Unlike RefreshFashionInfo, it does not rebuild the 3D model.
		ResetFashionIcon();
		setFashionInfo();
	}
	
	private void RefreshFashionInfo()
	{
		// Same as InitFashionInfo, then the model is rebuilt so that it wears the new fashion set.
		ResetFashionIcon();
		setFashionInfo();
		OpenCharacter3D();
	}

	private void setFashionInfo()
	{
		// Places one icon per entry in the fashion system's map. Keys 1 to 4 pick the slot, other
		// keys are ignored, and slots missing from the map stay empty after ResetFashionIcon.
		Dictionary<byte, EquipDress> tepMap = GameSystem.GetInstance().GetFashionSystem().fashionItemMap;
		foreach(KeyValuePair<byte, EquipDress> entry in tepMap)
		{
			
			MFItem icon = new MFItem(entry.Value);
			icon.OnTouchClick = this.OnFashionEquipClick;
			
			// Each branch clears its canvas first, so two entries with the same key cannot stack
			// icons.
			if(entry.Key == 1) // weapon
			{
				mCvsFSWuqi.RemoveAllChildren(true);
				mCvsFSWuqi.AddChild(icon);
				mCvsFSWuqi.Visible = true;
				mImgFSWuqi.Visible = false;
			} else if(entry.Key == 2) { // toubu
				mCvsFSToubu.RemoveAllChildren(true);
				mCvsFSToubu.AddChild(icon);
				mCvsFSToubu.Visible = true;
				mImgFSToubu.Visible = false;
			} else if(entry.Key == 3) { // ShENTI
				mCvsFSShenti.RemoveAllChildren(true);
				mCvsFSShenti.AddChild(icon);
				mCvsFSShenti.Visible = true;
				mImgFSShenti.Visible = false;
			} else if(entry.Key == 4) { // chibang
				mCvsFSChibang.RemoveAllChildren(true);
				mCvsFSChibang.AddChild(icon);
				mCvsFSChibang.Visible = true;
				mImgFSChibang.Visible = false;
			} 
		}
	}

	private void HandleUpdateFashionInfo()
	{
		// Fashion messages refresh the fashion slots and the model, then every bag page, then the
		// region map avatar.
		this.RefreshFashionInfo();
		this.RefreshBeiBao(true);
        mRegionMapSystem.UpdateAvatar(RoleDataManager.getInstance().GetPlayerAvatatr());
    }

	private void ResetFashionIcon()
	{
		// Empties all four fashion slots and shows their placeholders before setFashionInfo
		// refills them.
		mCvsFSWuqi.RemoveAllChildren(true);
		mCvsFSToubu.RemoveAllChildren(true);
		mCvsFSShenti.RemoveAllChildren(true);
		mCvsFSChibang.RemoveAllChildren(true);
		
		mCvsFSWuqi.Visible = false;
		mCvsFSToubu.Visible = false;
		mCvsFSShenti.Visible = false;
		mCvsFSChibang.Visible = false;
		
		mImgFSWuqi.Visible = true;
		mImgFSToubu.Visible = true;
		mImgFSShenti.Visible = true;
		mImgFSChibang.Visible = true;
	}

    private void OpenCharacter3D()
    {
        // The model is always built from the avatar held by RoleDataManager, so the dress toggle
        // and fashion changes appear once that data has changed.
        AssemblerInfo tmp = RoleDataManager.getInstance().GetPlayerAvatatr();

		Character3DController.Update3D(true, 
		                               GameData.Instance.m_Data_CharacterInfo.prof,
		                               Character3DController.OpenType.CHARATOR_PACK,
		                               tmp, 
		                               mCharacter3DCanvas);

        // The camera size is set after every open, because Update3D is called before it on each
        // open.
        SetFeatureCameraSize(RegionAPI.GetFeatureCamera());
	} 
    #region 物品Tip显示及按钮设置
	/// <summary>
	/// 设置摄像机拍摄大小
	/// </summary>
    public void SetFeatureCameraSize(Camera mFeatureCamera)
    {
        // A missing feature camera is skipped, and the model keeps whatever size the camera had.
        if (mFeatureCamera == null)
        {
            return;
        }

        mFeatureCamera.orthographicSize = MFUICharacterPanelNew.ORTHORGRAPHIC_SIZE;
    }

	private void CloseCharacter3D()
	{
		// Closing passes null as the avatar, with the same profession, open type and canvas used
		// for opening.
		Character3DController.Update3D(false,
		                              GameData.Instance.m_Data_CharacterInfo.prof,
		                              Character3DController.OpenType.CHARATOR_PACK,
		                              null,
		                              mCharacter3DCanvas);
	} 
    /// <summary>
    /// 消耗品点击设下
    /// </summary>
    /// <param name="tempPanel"></param>
    private void IsCell(MFItemInfoBase tempPanel)
	{
		if (tempPanel.GetItemInfo().getItemPrice() > 0) {
			tempPanel.SetType(MFItemInfoBase.PanelType.eSell, this.OnCellSellBtnClick);
		}
	}
	
	/// <summary>
	/// 出售按钮设置
	/// </summary>
	/// <param name="sender"></param>
	private void OnCellSellBtnClick(CommonUI.Node.DisplayNode sender)
	{
		// Nothing happens without a selection; a selection that is not an MFItem is also ignored.
		if (null == mCurrentSelectItem) { return; }
		
		MFItem tempItem = mCurrentSelectItem as MFItem;
		if (null != tempItem) {
			ItemBase itemInfo = tempItem.GetItemInfo();
			// A single item is sold at once with count 1 and no confirmation. Larger stacks open
			// the sell panel.
			if (1 == itemInfo.getItemNum()) {
				SellItemRequest request = new SellItemRequest();
				request.index = this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem);
				request.count = 1;
				NetModule.SendProtocol(request);
			} else {
				// The sell panel gets the stack size as its limit, the unit price and the current
				// coin balance. For example, a stack of 5 lets the player pick 1 to 5 and submit
				// through OnCellSellSubmitBtnClick.
				int curHuangjindingNum = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN);
				MFItemOP.ShowItemSellPanel((short)itemInfo.getItemNum(), itemInfo.getItemPrice(), this.OnCellSellSubmitBtnClick, MFUIItemSellPanelNew.PANELTYPE.eSale, MFUIItemSellPanelNew.ECONOMICTYPE.eGold, curHuangjindingNum, mRootCharacter);
			}
		}
	}

	private void OnCellSellSubmitBtnClick(MFUIItemSellPanelNew panel)
	{
		if (null != mCurrentSelectItem) {
			SellItemRequest request = new SellItemRequest();
			request.index = this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem);
			// The chosen count is cast to short and sent with the slot parsed from the selection
			// current at submit time.
			request.count = (short)panel.GetSellNum();
			NetModule.SendProtocol(request);
		}
	}

	private void OnCellUseBtnClick(CommonUI.Node.DisplayNode sender)
	{
		if (null == mCurrentSelectItem) { return; }
		
		MFItem tempItem = mCurrentSelectItem as MFItem;
		if (null != tempItem) {
			// The item id must exist in propMap, because its funType is read by direct lookup.
			int funType = ItemManager.getInstance.propMap[tempItem.GetItemInfo().getItemId()].funType;
			int mNum = tempItem.GetItemInfo().getItemNum();
			// Props of type 6 with funType 1 and more than one in the stack open the batch panel.
			// For example, a stack of 10 opens the panel, while a stack of 1 falls through to a
			// single use.
			if (tempItem.GetItemInfo().getItemType() == 6 && funType == 1 && mNum > 1) {
				//批量使用
				MFUIBatchUsePanel batchUsePanel = new MFUIBatchUsePanel();
				batchUsePanel.SetItemNum(mNum);
				// The batch callback sends the chosen count with the slot read when the player
				// confirms.
				batchUsePanel.OnUse = (num) => {
					GameSystem.GetInstance().GetInventorySystem().SendUseItemRequest(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem), num);
				};
				mRootCharacter.AddChild(batchUsePanel);
			}else if(mCurrentSelectItem != null) {
                // funType 2 asks first with message 60300171, passing the item id and "5", then
                // uses one item. Any other funType uses one item directly.
                if(funType == 2)
                {
   					HerosPrompt.Prompt(new Message(60300171,new string[]{tempItem.GetItemInfo().getItemId().ToString(), "5"}), delegate(MFUIAlertViewNew OnClick)
					{
						GameSystem.GetInstance().GetInventorySystem().SendUseItemRequest(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem), 1);
					});
                }else{
                     GameSystem.GetInstance().GetInventorySystem().SendUseItemRequest(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem), 1);
                }
			}

		}
	}
    
	/// <summary>
	/// 消耗品点击事件集合
	/// </summary>
	/// <param name="sender"></param>
	private void OnCellCompoundBtnClick(CommonUI.Node.DisplayNode sender)
	{
		if (null == mCurrentSelectItem) { return; }
		
		MFItem tempItem = mCurrentSelectItem as MFItem;
		if (null != tempItem && null != mCurrentSelectItem)
		{
		}
	}
	
	/// <summary>
	/// 消耗品锻造
	/// </summary>
	/// <param name="sender"></param>
	private void OnCellForgeBtnClick(CommonUI.Node.DisplayNode sender)
	{
		if (null == mCurrentSelectItem) { return; }
		
		MFItem tempItem = mCurrentSelectItem as MFItem;
		if (null != tempItem && null != mCurrentSelectItem)
		{
		}
	}

    /// <summary>
    /// 原Tip面板的设置位置针对背包不同的类型显示相应的按钮
    /// </summary>
    /// <param name="tempPanel">Tip面板类型eInfo/eIdentity......</param>
    private void ItemBaseOnClick(MFItemInfoBase tempPanel)
    {
        // Type 0 items get a sell button only when they have a positive price, and keep the
        // default tip buttons otherwise.
        if (tempPanel.GetItemInfo().getItemPrice() > 0)
        {
            tempPanel.SetType(MFItemInfoBase.PanelType.eSell, this.OnCellSellBtnClick);
        }
    }

    private void ItemResOnClick(MFItemInfoBase tempPanel)
    {
    }

    /// <summary>
    /// 装备类型设置
    /// </summary>
    /// <param name="tempPanel"></param>
    private void ItemEquipOnClick(MFItemInfoBase tempPanel)
    {
        // The tip's item must be an EquipItem. Unidentified items get only the identify button;
        // identified ones get load, plus decomposition when "button_equipDecom" is on.
        EquipItem ee = tempPanel.GetItemInfo() as EquipItem;
        if (ee.getIdentify() == (int)MFUIItemTipIdentifyState.eIdentify_NO)
        {
            tempPanel.SetType(MFItemInfoBase.PanelType.eIdentify, this.OnIdentifyBtnClick);
        }
        else
        {
			RegionUISystem mRegionSystem = GameSystem.GetGameSystem<RegionUISystem>();
			bool mDecomp = mRegionSystem.IsTurnOn("button_equipDecom");
			if (mDecomp)
			{
				tempPanel.SetType(MFItemInfoBase.PanelType.eDecompositionAndLoad, this.OnDecompositionBtnClick, this.OnLoadClick);
			}
			else
			{
				tempPanel.SetType(MFItemInfoBase.PanelType.eLoad, this.OnLoadClick);
			}
        }
    }
    /// <summary>
    /// 时装类型设置
    /// </summary>
    /// <param name="tempPanel"></param>
    private void ItemDressOnClick(MFItemInfoBase tempPanel)
    {
		// Fashion items get decomposition and fashion-equip buttons plus the bag-renew callback. A
		// tip that is not an MFUIFashionTipsPanel is left unchanged.
		MFUIFashionTipsPanel temp = tempPanel as MFUIFashionTipsPanel;
		if (null != temp) {
			ItemBase itemInfo = temp.GetItemInfo();
			tempPanel.SetType(MFItemInfoBase.PanelType.eDecompositionAndLoad, this.OnDecompositionBtnClick, this.OnFashionEquip);
			temp.SetRenewCallBack(this.OnBagEquipFashionRenew);
		}
    }
	/// <summary>
	/// 原材料设置
	/// </summary>
	/// <param name="tempPanel"></param>
	private void ItemStuffOnClick(MFItemInfoBase tempPanel)
	{
		// Material items get a sell button only when they have a positive price.
		if (tempPanel.GetItemInfo().getItemPrice() > 0) {
			tempPanel.SetType(MFItemInfoBase.PanelType.eSell, this.OnCellSellBtnClick);
		} 
	}
	/// <summary>
	/// 宝石按钮设置
	/// </summary>
	/// <param name="tempPanel"></param>
	private void ItemGemOnClick(MFItemInfoBase tempPanel)
	{
		// Gems always get compound; a positive price adds sell.
		if (tempPanel.GetItemInfo().getItemPrice() > 0) {
			tempPanel.SetType(MFItemInfoBase.PanelType.eCompoundAndSell, this.OnCellSellBtnClick, this.OnComposeBtnClick);
		}else{
			tempPanel.SetType(MFItemInfoBase.PanelType.eCompound, this.OnComposeBtnClick);
		}
	}
	/// <summary>
	/// 消耗品类型
	/// </summary>
	/// <param name="tempPanel"></param>
	private void ItemPropOnClick(MFItemInfoBase tempPanel)
	{
		// Props always get use; a positive price uses the combined sell-and-use layout.
		if (tempPanel.GetItemInfo().getItemPrice() > 0) {
			tempPanel.SetType(MFItemInfoBase.PanelType.eCell, this.OnCellSellBtnClick, this.OnCellUseBtnClick);
		} else {
			tempPanel.SetType(MFItemInfoBase.PanelType.eUse, this.OnCellUseBtnClick);
		}
	}
	/// <summary>
	/// 补给品类型
	/// </summary>
	/// <param name="tempPanel"></param>
	private void ItemSupplyOnClick(MFItemInfoBase tempPanel)
	{
		// Supply items get a sell button only when they have a positive price.
		if (tempPanel.GetItemInfo().getItemPrice() > 0) {
			tempPanel.SetType(MFItemInfoBase.PanelType.eSell, this.OnCellSellBtnClick);
		} 
	}
	/// <summary>
	/// 碎片类型
	/// </summary>
	/// <param name="tempPanel"></param>
	private void ItemPartOnClick(MFItemInfoBase tempPanel)
    {
		// The compose info is built from the item id once, and the button lambdas capture it. A
		// compose type of 1 offers compound and any other type offers forge, while a positive
		// price adds sell.
		var itemComposeInfo = new ItemBase.ItemComposeInfo(tempPanel.GetItemInfo().getItemId());
		if (tempPanel.GetItemInfo().getItemPrice() > 0) {
			if (itemComposeInfo.type == 1) {
				tempPanel.SetType(MFItemInfoBase.PanelType.eCompoundAndSell, this.OnCellSellBtnClick, sender =>{ this.SetItemComposeInfo(itemComposeInfo); });
			} else {
				tempPanel.SetType(MFItemInfoBase.PanelType.eForgeAndSell, this.OnCellSellBtnClick, sender => { this.SetItemComposeInfo(itemComposeInfo); });
			}
		} else {
			if (itemComposeInfo.type == 1) {
				tempPanel.SetType(MFItemInfoBase.PanelType.eCompound, sender => { this.SetItemComposeInfo(itemComposeInfo); });
			} else {
				tempPanel.SetType(MFItemInfoBase.PanelType.eForge, sender => { this.SetItemComposeInfo(itemComposeInfo); });
			}	
		}
    }

	private void SetItemComposeInfo(ItemBase.ItemComposeInfo info)
	{
		// Opens a new panel per click: type 1 chip compose, type 2 item forge, type 3 equip forge.
		// Any other type opens nothing, and these panels are not tracked by CleanUI.
		switch (info.type) {
		case 1:
			{
				MFUIChipComposePanel temp = new MFUIChipComposePanel();
				temp.SetComposeInfo(info, this.OnClickCompose);
				mRootCharacter.AddChild(temp);
			} 
			break;
		case 2:
			{
				XMainClient.MFUIItemForgePanel temp = new XMainClient.MFUIItemForgePanel();
				temp.SetComposeInfo(info, this.OnClickCompose);
				mRootCharacter.AddChild(temp);
			}
			break;
		case 3:
			{
				MuGame.MFUIEquipForgePanel temp = new MuGame.MFUIEquipForgePanel();
				temp.SetComposeInfo(info, this.OnClickCompose);
				mRootCharacter.AddChild(temp);
			}
			break;
		}
	}

	private void OnClickCompose(byte type, short place)
	{
		// The panel supplies the type and place, and the slot is parsed from the current
		// selection.
		GameSystem.GetInstance().GetInventorySystem().SendCompoundItemRequest(this.GetItemBtnIndexByUIBase(this.mCurrentSelectItem), type, place);
	}

    #endregion

	private void HandleFashionEquip()
	{
		// A fashion-equip event from the fashion system reopens this panel by its own id.
		MFUIMgr.OpenUIPanel(GetID());
	}

	public UICompment GetItemComponent(int itemId)
	{
		int tabIndex = 0;
		int itemIndex = 0;
		bool isFound = false;

		// Searches the pack list in order and stops at the first entry holding the item id, so
		// only the first stack of that item is found.
		List<PackData> mPackList = RoleDataManager.getInstance().GetPackList();
		for(int i=0; i<mPackList.Count; i++)
		{
			if(itemId == mPackList[i].mItem.getItemId())
			{
				// Pack slots are numbered across tabs of 25. An mIndex of 37 gives tab 37 / 25 = 1
				// and position 37 % 25 = 12.
				tabIndex = mPackList[i].mIndex/25;
				itemIndex = mPackList[i].mIndex%25;
				isFound = true;
				break;
			}
		}
		
		// An item not in the pack returns null, and the bag tab is left unchanged.
		if(!isFound)
			return null;

		// The bag switches to the item's tab before the tab's canvas is read, so the returned
		// canvas is the one on screen.
		mCharacterBagPanel.ShowAt(tabIndex);
		MFUIBeiBaoListNode node = mCharacterBagPanel.mMFUIBeiBaoNodeList[tabIndex];
		UECanvas textureCanvas = node.GetCanvas(itemIndex);

		// The canvas's EditName is set to the item id as text before it is returned.
		textureCanvas.EditName = itemId.ToString();
		return textureCanvas;
	}
}
