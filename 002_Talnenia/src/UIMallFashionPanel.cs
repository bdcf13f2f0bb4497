/*
 * A mall try-on panel: it loads its layout from a GUI XML file, shows the player's 3D model in a
 * canvas, and lets mall fashion items be previewed on that model before buying. Four slot
 * canvases, keyed 1 to 4, show the icon of whatever is worn or previewed in each slot. Previews
 * are kept in mAssemblerMap by slot and applied to mCurInfo, a cloned appearance that
 * Character3DController redraws. The model and mCurInfo are created lazily on the first Update
 * frame, so previewing or unequipping needs that frame to have run. The buy button totals the
 * previews' first price entries and hands the order to the parent panel.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonLang;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Loader;
using CommonUI.Node;
using CommonUI.UI;
using Game.Guild.Overview;

public class UIMallFashionPanel : DisplayNode, IRefreshData
{
	/// <summary>
	/// Values stored in direction by the turn-button handlers and read by Update each frame.
	/// </summary>
	private const byte DIRECTION_LEFT = 1;

	private const byte DIRECTION_RIGHT = 2;

	private const byte DIRECTION_NULL = 0;

	public UERoot mRoot;

	private UECanvas mCvsMX;

	private UETextButton mBtnLeft;

	private UETextButton mBtnRight;

	private UEScrollPan mScrollFashionPan;

	private UECanvas mCvsItemNode;

	private UETextButton mBtnRestore;

	private UETextButton mBtnBuy;

	private UEImageBox mImgArrowUp;

	private UEImageBox mImgArrowDown;

	/// <summary>
	/// Set by the touch-begin handlers and reset to 0 on touch end or touch out, so the model turns
	/// only while a turn button is held.
	/// </summary>
	private byte direction;

	/// <summary>
	/// Becomes true on the first Update frame; OpenCharacter3D does nothing until then.
	/// </summary>
	private bool hasModelInit;

	/// <summary>
	/// Pool of reusable list nodes: a node is taken out while shown in the scroll pan and added
	/// back when it scrolls away.
	/// </summary>
	private List<MallItemNode> mFashionItemList;

	private List<MallItemData> mFashionItemListData;

	private List<ItemBase> mCharacterFashionList;

	/// <summary>
	/// Working copy of the player's appearance that previews edit; null until the model is first
	/// opened, and replaced by a fresh clone on restore.
	/// </summary>
	private AssemblerInfo mCurInfo;

	/// <summary>
	/// Slot to previewed mall item; created on the first TryItemFashion call, so null means nothing
	/// has been tried on yet.
	/// </summary>
	private HashMap<byte, MallItemData> mAssemblerMap;

	/// <summary>
	/// Slot canvas and border image share the same slot key; the border is shown when its slot
	/// shows no icon.
	/// </summary>
	private HashMap<byte, UECanvas> mFashionCvsMap;

	private HashMap<byte, UEImageBox> mFashionImgBorderMap;

	/// <summary>
	/// Size of the node pool; when more rows enter view than this, OnFashionItemEnterChild returns
	/// null for the extra rows.
	/// </summary>
	private int HOT_NUM = 7;

	/// <summary>
	/// Item of the last slot info box opened; the unequip button acts on its slot.
	/// </summary>
	private EquipDress mCurrentItemData;

	/// <summary>
	/// Price item code to total amount, rebuilt on every buy click.
	/// </summary>
	private Dictionary<int, int> needItemList;

	private MFUIMallMainPanel mParent;

	public UIMallFashionPanel(MFUIMallMainPanel parent) : base(string.Empty)
	{
		// mParent must be set before FindCompment, which asks the parent for the item template
		// canvas.
		mParent = parent;
		mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/shangcheng/UI_shangcheng_shiyijiandaoju.gui.xml");
		AddChild(mRoot);
		FindCompment();
		// Init runs after FindCompment because it iterates the slot maps built there.
		Init();
	}

	public void FindCompment()
	{
		mCvsMX = mRoot.GetUI("Cvs_moxing") as UECanvas;
		mBtnRight = mRoot.GetUI("Btn_right") as UETextButton;
		mBtnRight.OnTouchBegin = OnTurnRightBtnTouchBegin;
		mBtnRight.OnTouchEnd = OnTurnBtnTouchEnd;
		// Touch out also stops the turn, so dragging a finger off the button does not leave the
		// model spinning.
		mBtnRight.OnTouchOut = OnTurnBtnTouchEnd;
		mBtnRestore = mRoot.GetUI("Btn_huanyuan") as UETextButton;
		mBtnRestore.OnTouchClick = OnHYBtnClick;
		mBtnBuy = mRoot.GetUI("Btn_goumai") as UETextButton;
		mBtnBuy.OnTouchClick = OnGMXXBtnClick;
		mBtnLeft = mRoot.GetUI("Btn_left") as UETextButton;
		mBtnLeft.OnTouchBegin = OnTurnLeftBtnTouchBegin;
		mBtnLeft.OnTouchEnd = OnTurnBtnTouchEnd;
		mBtnLeft.OnTouchOut = OnTurnBtnTouchEnd;
		mFashionCvsMap = new HashMap<byte, UECanvas>();
		mFashionImgBorderMap = new HashMap<byte, UEImageBox>();
		UECanvas weaponCvs = mRoot.GetUI("Cvs_icon_wuqi") as UECanvas;
		weaponCvs.Layout.Style = UILayoutStyle.Style.BOTTOM_RIGHT;
		// UserTag carries the slot number so the shared OnEquipFashionClick handler can look up
		// the slot; the same number keys both maps.
		weaponCvs.UserTag = 1;
		mFashionCvsMap.Add(1, weaponCvs);
		weaponCvs.OnTouchClick = OnEquipFashionClick;
		mFashionImgBorderMap.Add(1, mRoot.GetUI("Img_icon_wuqi") as UEImageBox);
		UECanvas headCvs = mRoot.GetUI("Cvs_icon_toufa") as UECanvas;
		headCvs.Layout.Style = UILayoutStyle.Style.BOTTOM_RIGHT;
		headCvs.UserTag = 2;
		mFashionCvsMap.Add(2, headCvs);
		headCvs.OnTouchClick = OnEquipFashionClick;
		mFashionImgBorderMap.Add(2, mRoot.GetUI("Img_icon_head") as UEImageBox);
		UECanvas bodyCvs = mRoot.GetUI("Cvs_icon_yifu") as UECanvas;
		bodyCvs.Layout.Style = UILayoutStyle.Style.BOTTOM_RIGHT;
		bodyCvs.UserTag = 3;
		mFashionCvsMap.Add(3, bodyCvs);
		bodyCvs.OnTouchClick = OnEquipFashionClick;
		mFashionImgBorderMap.Add(3, mRoot.GetUI("Img_icon_body") as UEImageBox);
		UECanvas wingCvs = mRoot.GetUI("Cvs_icon_chibang") as UECanvas;
		wingCvs.Layout.Style = UILayoutStyle.Style.BOTTOM_RIGHT;
		wingCvs.UserTag = 4;
		mFashionCvsMap.Add(4, wingCvs);
		wingCvs.OnTouchClick = OnEquipFashionClick;
		mFashionImgBorderMap.Add(4, mRoot.GetUI("Img_icon_wing") as UEImageBox);
		mImgArrowUp = mRoot.GetUI("img_up_remai") as UEImageBox;
		mImgArrowUp.Visible = false;
		mImgArrowDown = mRoot.GetUI("img_down_remai") as UEImageBox;
		mImgArrowDown.Visible = false;
		MallGesturesLayer mallGesturesLayer = new MallGesturesLayer();
		mallGesturesLayer.Bounds = new Rectangle2D(mRoot.GetUI("Cvs_shiyijian").Bounds);
		// The swipe layer covers the try-on area minus the buy button's height, leaving a strip at
		// the bottom uncovered.
		mallGesturesLayer.Bounds.height -= mBtnBuy.Bounds.height;
		mallGesturesLayer.MallOnFingerSwipe = GesturesLayerCallBack;
		mRoot.GetUI("Cvs_shiyijian").AddChild(mallGesturesLayer);
		// Template for list entries; CreateFashionItem clones it once per pool node.
		mCvsItemNode = mParent.GetCvsItemNode();
		CreateFashionItem(mCvsItemNode);
	}

	public void Init()
	{
		UpdateFashionCvsMap();
	}

	private void CreateFashionItem(UECanvas cvs)
	{
		mFashionItemList = new List<MallItemNode>();
		MallItemNode mallItemNode = null;
		for (int i = 0; i < HOT_NUM; i++)
		{
			mallItemNode = new MallItemNode();
			mallItemNode.OnTouchClick = OnMallItemClick;
			mallItemNode.SetCanvas(cvs.Clone() as UECanvas);
			mFashionItemList.Add(mallItemNode);
		}
	}

	/// <summary>
	/// Fills itemSnap and labelId into each item in place and shares the list with the mall system.
	/// The first call creates the scroll pan with one column and one row per item, sized by the
	/// template; later calls only reset the row count.
	/// </summary>
	public void UpdateFashionScrollPan(List<MallItemData> itemList, byte labelId)
	{
		mFashionItemListData = itemList;
		GameSystem.GetInstance().GetMallSystem().fashionItemList = itemList;
		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].itemSnap = ItemManager.getInstance.getItem(itemList[i].itemCode);
			itemList[i].labelId = labelId;
		}
		if (mScrollFashionPan == null)
		{
			mScrollFashionPan = mRoot.GetUI("Spn_huadong1") as UEScrollPan;
			mScrollFashionPan.OnChildEnterBounds = OnFashionItemEnterChild;
			mScrollFashionPan.OnChildExitBounds = OnFashionExitChild;
			mScrollFashionPan.OnStop = OnScrollPanStopScroll;
			mScrollFashionPan.Initialize(mCvsItemNode.Bounds.width, mCvsItemNode.Bounds.height, mFashionItemListData.Count, 1);
		}
		else
		{
			mScrollFashionPan.SetRows(mFashionItemListData.Count, true);
		}
		// Refreshes the scroll arrows at once, as resetting rows does not itself report a stop.
		OnScrollPanStopScroll(mScrollFashionPan);
	}

	public void UpdateItemData()
	{
		if (mScrollFashionPan != null)
		{
			// Walks the children of the pan's first child, casting each to MallItemNode, so only
			// nodes currently in the pan are refreshed.
			DisplayNode childAt = mScrollFashionPan.GetChildAt(0);
			MallItemNode mallItemNode = null;
			for (int i = 0; i < childAt.NumChildren; i++)
			{
				mallItemNode = (childAt.GetChildAt(i) as MallItemNode);
				mallItemNode.updateInfo();
			}
		}
	}

	/// <summary>
	/// UP shows only the down arrow, BOTTOM only the up arrow, CENTER both, and END neither.
	/// </summary>
	private void OnScrollPanStopScroll(DisplayNode sender)
	{
		UIScrollBase.ScrollPosition scrollPosition = (sender as UEScrollPan).GetScrollPosition();
		if (scrollPosition == UIScrollBase.ScrollPosition.UP)
		{
			mImgArrowUp.Visible = false;
			mImgArrowDown.Visible = true;
		}
		else if (scrollPosition == UIScrollBase.ScrollPosition.BOTTOM)
		{
			mImgArrowUp.Visible = true;
			mImgArrowDown.Visible = false;
		}
		else if (scrollPosition == UIScrollBase.ScrollPosition.CENTER)
		{
			mImgArrowUp.Visible = true;
			mImgArrowDown.Visible = true;
		}
		else if (scrollPosition == UIScrollBase.ScrollPosition.END)
		{
			mImgArrowUp.Visible = false;
			mImgArrowDown.Visible = false;
		}
	}

	/// <summary>
	/// Horizontal swipes turn the model about its vertical axis by the negated swipe length;
	/// vertical swipes are ignored.
	/// </summary>
	private void GesturesLayerCallBack(GesturesLayer.GesturesLayerSwipeDirection direction, float length)
	{
		switch (direction)
		{
		case GesturesLayer.GesturesLayerSwipeDirection.Left:
			Character3DController.RotateModel(0f, 0f - length, 0f);
			break;
		case GesturesLayer.GesturesLayerSwipeDirection.Right:
			Character3DController.RotateModel(0f, 0f - length, 0f);
			break;
		case GesturesLayer.GesturesLayerSwipeDirection.None:
		case GesturesLayer.GesturesLayerSwipeDirection.Up:
		case GesturesLayer.GesturesLayerSwipeDirection.Down:
			break;
		}
	}

	/// <summary>
	/// Rebuilds the slot icons from the real worn dresses: every canvas is hidden and every border
	/// shown, then each dress whose place is 1 to 4 shows its icon. For example, a worn dress with
	/// place 3 shows on the body canvas; a place outside the map, such as 5, is skipped.
	/// </summary>
	private void UpdateFashionCvsMap()
	{
		List<ItemBase> dressData = RoleDataManager.getInstance().GetDressData();
		foreach (KeyValuePair<byte, UECanvas> item in mFashionCvsMap)
		{
			item.Value.Visible = false;
		}
		foreach (KeyValuePair<byte, UEImageBox> border in mFashionImgBorderMap)
		{
			border.Value.Visible = true;
		}
		for (int i = 0; i < dressData.Count; i++)
		{
			EquipDress equipDress = dressData[i] as EquipDress;
			if (mFashionCvsMap.ContainsKey((byte)equipDress.getTips().place))
			{
				mFashionCvsMap[(byte)equipDress.getTips().place].Visible = true;
				mFashionImgBorderMap[(byte)equipDress.getTips().place].Visible = false;
				mFashionCvsMap[(byte)equipDress.getTips().place].SetImage(GetImage("Icon/", equipDress.getItemIcon()));
			}
		}
	}

	private Image GetImage(string path, string name)
	{
		AbstractLoader abstractLoader = UIEditor.Instance.AddImage(name);
		// For name "x1" and path "Icon/", this loads "<root>/Icon/x1.png".
		return abstractLoader.GetImage(UIEditor.Instance.GetRoot() + "/" + path + name + ".png");
	}

	/// <summary>
	/// Binds row gy to the first pooled node and hands it to the pan; gx is not used because the
	/// pan has one column.
	/// </summary>
	private DisplayNode OnFashionItemEnterChild(int gx, int gy)
	{
		if (mFashionItemList.Count > 0 && gy < mFashionItemListData.Count)
		{
			MallItemNode mallItemNode = mFashionItemList[0];
			mFashionItemList.RemoveAt(0);
			mallItemNode.SetInfo(mFashionItemListData[gy]);
			return mallItemNode;
		}
		return null;
	}

	private void OnFashionExitChild(int gx, int gy, DisplayNode obj)
	{
		// Returning nodes to the pool's end keeps every node either in the pan or in the pool.
		mFashionItemList.Add((MallItemNode)obj);
	}

	/// <summary>
	/// Returns the first worn dress in the working list with that place, or null; needs
	/// mCharacterFashionList from InitCurAssemblerInfo.
	/// </summary>
	private EquipDress GetEquipDressByLoc(int loc)
	{
		for (int i = 0; i < mCharacterFashionList.Count; i++)
		{
			EquipDress equipDress = mCharacterFashionList[i] as EquipDress;
			if (equipDress.getTips().place == loc)
			{
				return equipDress;
			}
		}
		return null;
	}

	private void RemoveEquipDressByLoc(int loc)
	{
		// Changes only the working copy, not the role's dress data, so a restore brings the dress
		// back.
		for (int i = 0; i < mCharacterFashionList.Count; i++)
		{
			EquipDress equipDress = mCharacterFashionList[i] as EquipDress;
			if (equipDress.getTips().place == loc)
			{
				mCharacterFashionList.Remove(equipDress);
			}
		}
	}

	/// <summary>
	/// Keeps the worn dress in the working list, so that un-equipping the preview restores it.
	/// </summary>
	private void AddFashionEquip(byte loc, EquipDress dress)
	{
		// Only slots 1 to 4 have a canvas; other locations leave the icons unchanged.
		if (mFashionCvsMap.ContainsKey(loc))
		{
			mFashionCvsMap[loc].Visible = true;
			mFashionImgBorderMap[loc].Visible = false;
			mFashionCvsMap[loc].SetImage(GetImage("Icon/", dress.getItemIcon()));
		}
	}

	/// <summary>
	/// Undoes one slot. With a preview there, the slot falls back to the worn dress if any (icon
	/// and model part), else to the profession default, and the preview is dropped. With only a
	/// worn dress there, it is removed from the working list and the part reset to default.
	/// </summary>
	private void RemoveFashionEquip(byte loc)
	{
		EquipDress equipDress = null;
		if (mAssemblerMap != null && mAssemblerMap.ContainsKey(loc))
		{
			equipDress = GetEquipDressByLoc(loc);
			if (equipDress == null)
			{
				mFashionCvsMap[loc].Visible = false;
				// An empty effect name makes Update pick the profession's default part.
				SetPart(loc, string.Empty, GameData.Instance.m_Data_CharacterInfo.prof);
			}
			else
			{
				mFashionCvsMap[loc].SetImage(GetImage("Icon/", equipDress.getItemIcon()));
				SetPart((byte)equipDress.getTips().place, equipDress.getTips().effect3D, GameData.Instance.m_Data_CharacterInfo.prof);
			}
			mAssemblerMap.RemoveByKey(loc);
		}
		else if (GetEquipDressByLoc(loc) != null)
		{
			mFashionCvsMap[loc].Visible = false;
			RemoveEquipDressByLoc(loc);
			SetPart(loc, string.Empty, GameData.Instance.m_Data_CharacterInfo.prof);
		}
		// The border reappears only when the slot canvas has no child nodes.
		if (mFashionCvsMap[loc].NumChildren == 0)
		{
			mFashionImgBorderMap[loc].Visible = true;
		}
	}

	private void OnMallItemClick(DisplayNode sender)
	{
		MallItemNode mallItemNode = sender as MallItemNode;
		// Hands the chosen node to the parent, which keeps it and shows its info box.
		mParent.SetMallItem(mallItemNode);
		mParent.ShowItemInfoBox(mallItemNode.GetInfo());
	}

	private void OnEquipFashionClick(DisplayNode sender)
	{
		// A previewed item takes priority over the worn dress; if the slot holds neither, the data
		// is null and no box opens.
		byte key = (byte)(sender as UECanvas).UserTag;
		if (mAssemblerMap != null && mAssemblerMap.ContainsKey(key))
		{
			mCurrentItemData = (mAssemblerMap[key].itemSnap as EquipDress);
			ShowItemInfoBox(mCurrentItemData);
		}
		else
		{
			mCurrentItemData = GetEquipDressByLoc(key);
			ShowItemInfoBox(mCurrentItemData);
		}
	}

	/// <summary>
	/// Opens the item's info box in unload mode, whose button calls OnBtnUnEquipClick; a fashion
	/// tips panel also hides its renew button.
	/// </summary>
	public void ShowItemInfoBox(EquipDress data)
	{
		if (data != null)
		{
			MFItemInfoBase mFItemInfoBase = MFItemOP.ShowItemInfoBox(data, mRoot);
			if (mFItemInfoBase is MFUIFashionTipsPanel)
			{
				MFUIFashionTipsPanel mFUIFashionTipsPanel = mFItemInfoBase as MFUIFashionTipsPanel;
				mFUIFashionTipsPanel.SetRenewBtnShow(false);
			}
			mFItemInfoBase.SetType(MFItemInfoBase.PanelType.eUnLoad, OnBtnUnEquipClick);
		}
	}

	private void OnBtnUnEquipClick(DisplayNode sender)
	{
		if (mCurrentItemData != null)
		{
			RemoveFashionEquip((byte)mCurrentItemData.getTips().place);
		}
	}

	private void OnTurnRightBtnTouchBegin(DisplayNode sender)
	{
		direction = 2;
	}

	private void OnTurnBtnTouchEnd(DisplayNode sender)
	{
		direction = 0;
	}

	private void OnTurnLeftBtnTouchBegin(DisplayNode sender)
	{
		direction = 1;
	}

	/// <summary>
	/// Rotation is a fixed 3 per frame in either direction, not scaled by frame time.
	/// </summary>
	protected override void Update(float delatTime)
	{
		if (!hasModelInit)
		{
			hasModelInit = true;
			OpenCharacter3D();
		}
		switch (direction)
		{
		case 1:
			Character3DController.RotateModel(0f, 3f, 0f);
			break;
		case 2:
			Character3DController.RotateModel(0f, -3f, 0f);
			break;
		case 0:
			break;
		}
	}

	/// <summary>
	/// The first open draws from the live player info and then clones it; later opens draw from
	/// mCurInfo, so previews survive.
	/// </summary>
	public void OpenCharacter3D()
	{
		if (hasModelInit)
		{
			if (mCurInfo == null)
			{
				Character3DController.Update3D(true, GameData.Instance.m_Data_CharacterInfo.prof, Character3DController.OpenType.CHARATOR_PACK, GameData.Instance.m_Data_PlayerInfo, mCvsMX);
				InitCurAssemblerInfo();
			}
			else
			{
				Character3DController.Update3D(true, GameData.Instance.m_Data_CharacterInfo.prof, Character3DController.OpenType.CHARATOR_PACK, mCurInfo, mCvsMX);
			}
		}
	}

	public void CloseCharacter3D()
	{
		Character3DController.Update3D(false, GameData.Instance.m_Data_CharacterInfo.prof, Character3DController.OpenType.CHARATOR_PACK, null, mCvsMX);
	}

	private void SetPart(byte loc, string effectName, byte prof)
	{
		// Edits mCurInfo first, then redraws the whole model from it.
		Update(loc, effectName, prof);
		ChangCharacter3d();
	}

	private void ChangCharacter3d()
	{
		Character3DController.Update3D(true, GameData.Instance.m_Data_CharacterInfo.prof, Character3DController.OpenType.CHARATOR_PACK, mCurInfo, mCvsMX);
	}

	/// <summary>
	/// Writes one part into mCurInfo. Slot 1 goes to the left weapon when the profession resource
	/// name is "ss" and to the right weapon otherwise; head and body fall back to resource name
	/// plus "_head_0000" or "_body_0000" when the effect is empty. Wings have no default, so an
	/// empty name clears them; 5 and 6 change nothing but m_IsDone.
	/// </summary>
	private void Update(byte loc, string effectName, byte prof)
	{
		string resNameByProf = NetConstant.GetResNameByProf(prof);
		mCurInfo.m_IsDone = false;
		switch (loc)
		{
		case 1:
			if (resNameByProf == "ss")
			{
				mCurInfo.m_WeaponL = ((!(effectName == string.Empty)) ? effectName : NetConstant.GetDefaultLeftWeaponNameByProf(prof));
			}
			else
			{
				mCurInfo.m_WeaponR = ((!(effectName == string.Empty)) ? effectName : NetConstant.GetDefaultRightWeaponNameByProf(prof));
			}
			break;
		case 2:
			mCurInfo.m_HeadElement = ((!(effectName == string.Empty)) ? effectName : (resNameByProf + "_head_0000"));
			break;
		case 3:
			mCurInfo.m_BodyElement = ((!(effectName == string.Empty)) ? effectName : (resNameByProf + "_body_0000"));
			break;
		case 4:
			mCurInfo.m_WingElement = effectName;
			break;
		case 5:
		case 6:
			break;
		}
	}

	private void InitCurAssemblerInfo()
	{
		// Cloning keeps preview edits off the real player info, and copying the dress list lets
		// unequip remove entries without touching role data.
		mCurInfo = GameData.Instance.m_Data_PlayerInfo.Clone();
		mCharacterFashionList = new List<ItemBase>(RoleDataManager.getInstance().GetDressData());
	}

	/// <summary>
	/// Items whose snapshot is not an EquipDress are ignored. The model part reloads only when the
	/// slot has no preview or its preview has a different item code; trying the same item again
	/// skips the reload but still refreshes the icon and map entry.
	/// </summary>
	public void TryItemFashion(MallItemNode mCurrentMallItem)
	{
		if (mAssemblerMap == null)
		{
			mAssemblerMap = new HashMap<byte, MallItemData>();
		}
		if (mCurrentMallItem != null)
		{
			EquipDress equipDress = mCurrentMallItem.GetInfo().itemSnap as EquipDress;
			if (equipDress != null)
			{
				if (!mAssemblerMap.ContainsKey((byte)equipDress.getTips().place))
				{
					SetPart((byte)equipDress.getTips().place, equipDress.getTips().effect3D, GameData.Instance.m_Data_CharacterInfo.prof);
				}
				else
				{
					MallItemData mallItemData = mAssemblerMap.Get((byte)equipDress.getTips().place);
					if (mallItemData.itemCode != equipDress.getItemId())
					{
						SetPart((byte)equipDress.getTips().place, equipDress.getTips().effect3D, GameData.Instance.m_Data_CharacterInfo.prof);
					}
				}
				AddFashionEquip((byte)equipDress.getTips().place, equipDress);
				mAssemblerMap.Put((byte)equipDress.getTips().place, mCurrentMallItem.GetInfo());
			}
		}
	}

	/// <summary>
	/// Order matters: a fresh clone first, so OpenCharacter3D draws from it, then previews are
	/// cleared and icons redrawn from the real dresses.
	/// </summary>
	private void OnHYBtnClick(DisplayNode sender)
	{
		InitCurAssemblerInfo();
		OpenCharacter3D();
		Character3DController.SyncFeatureCamera();
		if (mAssemblerMap != null)
		{
			mAssemblerMap.Clear();
		}
		UpdateFashionCvsMap();
	}

	/// <summary>
	/// Uses only priceList[0] of each preview. For two previews costing 100 and 50 of price code C,
	/// needItemList becomes {C: 150} and num 150. itemId ends as the price code of the last preview
	/// visited. Nothing is sent when num is 0 or no previews exist.
	/// </summary>
	private void OnGMXXBtnClick(DisplayNode sender)
	{
		int itemId = 0;
		if (mAssemblerMap != null)
		{
			int num = 0;
			List<int> itemIdList = new List<int>();
			List<byte> labelIdList = new List<byte>();
			needItemList = new Dictionary<int, int>();
			foreach (KeyValuePair<byte, MallItemData> item in mAssemblerMap)
			{
				itemId = item.Value.priceList[0].itemCode;
				num += item.Value.priceList[0].priceNum;
				AddItemNum(item.Value.priceList[0].itemCode, item.Value.priceList[0].priceNum);
				labelIdList.Add(item.Value.labelId);
				itemIdList.Add(item.Value.itemid);
			}
			if (num > 0 && itemIdList.Count > 0)
			{
				mParent.needItemList = needItemList;
				mParent.CreatePurchaseOrder(labelIdList, itemIdList);
				mParent.ShowConfirmBox(itemId, num, 0);
			}
		}
	}

	/// <summary>
	/// Sets the remaining limit on the first item with that id, then refreshes the nodes in the pan
	/// even when no item matched.
	/// </summary>
	public void updateItemNum(int itemId, int count)
	{
		if (mFashionItemListData != null)
		{
			int i = 0;
			for (int itemCount = mFashionItemListData.Count; i < itemCount; i++)
			{
				if (mFashionItemListData[i].itemid == itemId)
				{
					mFashionItemListData[i].limitRemainNum = count;
					break;
				}
			}
		}
		UpdateItemData();
	}

	private void AddItemNum(int itemId, int num)
	{
		// needItemList must already exist; the buy click creates it before calling here.
		if (needItemList.ContainsKey(itemId))
		{
			needItemList[itemId] += num;
		}
		else
		{
			needItemList.Add(itemId, num);
		}
	}

	public override void Dispose()
	{
		// The model is closed before its canvas reference is dropped.
		CloseCharacter3D();
		mRoot = null;
		mCvsMX = null;
		mImgArrowUp = null;
		mImgArrowDown = null;
		mCurrentItemData = null;
		mParent = null;
		mCurInfo = null;
		mCurrentItemData = null;
		if (mBtnLeft != null)
		{
			mBtnLeft.OnTouchClick = null;
			mBtnLeft = null;
		}
		if (mBtnRight != null)
		{
			mBtnRight.OnTouchClick = null;
			mBtnRight = null;
		}
		if (mScrollFashionPan != null)
		{
			// Disposing the pan also handles the nodes it currently holds; the loop below disposes
			// only the nodes waiting in the pool.
			mScrollFashionPan.RemoveFromParent();
			mScrollFashionPan.Dispose();
			mScrollFashionPan = null;
		}
		if (mCvsItemNode != null)
		{
			// This is the template canvas taken from the parent in FindCompment.
			mCvsItemNode.RemoveFromParent();
			mCvsItemNode.Dispose();
			mCvsItemNode = null;
		}
		if (mBtnRestore != null)
		{
			mBtnRestore.OnTouchClick = null;
			mBtnRestore = null;
		}
		if (mBtnBuy != null)
		{
			mBtnBuy.OnTouchClick = null;
			mBtnBuy = null;
		}
		if (mFashionItemList != null)
		{
			int i = 0;
			for (int count = mFashionItemList.Count; i < count; i++)
			{
				mFashionItemList[i].OnTouchClick = null;
				mFashionItemList[i].RemoveFromParent();
				mFashionItemList[i].Dispose();
				mFashionItemList[i] = null;
			}
			mFashionItemList.Clear();
			mFashionItemList = null;
		}
		if (mFashionItemListData != null)
		{
			mFashionItemListData = null;
		}
		if (mAssemblerMap != null)
		{
			mAssemblerMap.Clear();
			mAssemblerMap = null;
		}
		if (mFashionCvsMap != null)
		{
			foreach (KeyValuePair<byte, UECanvas> item in mFashionCvsMap)
			{
				item.Value.OnTouchClick = null;
				item.Value.RemoveAllChildren();
			}
			mFashionCvsMap.Clear();
			mFashionCvsMap = null;
		}
		if (mFashionImgBorderMap != null)
		{
			mFashionImgBorderMap.Clear();
			mFashionImgBorderMap = null;
		}
		if (needItemList != null)
		{
			needItemList.Clear();
			needItemList = null;
		}
		base.Dispose();
	}

	public void RequestData(byte flag = 0)
	{
		// The flag is not used; the request always carries 1 and 0.
		GameSystem.GetInstance().GetMallSystem().SendGetMallDataRequest(1, 0);
	}
}
