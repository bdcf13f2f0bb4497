/*
 * Popup that shows a looked-up character's name, ability, title, faction, equipment and fashion
 * icons, plus a 3D model that can be turned by swiping. The constructor loads the layout, and Init
 * then finds widgets, wires handlers and fills everything from
 * LookUpCharactorSystem.mCharacterInfo through SetCharactorInfo. SetCharactorInfo stores the prof
 * in mWork before ShowEquipModel picks models from it. Two toggles switch between the equipment
 * and fashion canvases through ShowPanel. Hide shrinks the root and closes the panel when the
 * action ends, and UnInit reuses mWork to turn the 3D view off.
 */
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;

public class MFUILookUpCharactorPanel : MaskScreenUI
{
	private enum EQUIP_TYPE
	{
		CHARACTOR,
		FASFION
	}

	/// <summary>
	/// Root of the loaded layout. Every widget is fetched from it by name, and Show and Hide
	/// animate its scale.
	/// </summary>
	private UERoot mRoot;

	private UETextButton mCancelFriend;

	private UETextButton mCancelBlacklist;

	private UETextButton mAddFriend;

	private UETextButton mAddBlacklist;

	private UEToggleButton mCharactor;

	private UEToggleButton mFashion;

	private UECanvas mCharactorCanvas;

	private UECanvas mFashionCanvas;

	private UECanvas mCharacter3DCanvas;

	private long mRoleId;

	/// <summary>
	/// Prof byte of the shown character. The values 1 and 3 select base models in ShowEquipModel,
	/// and UnInit passes it back to Character3DController.
	/// </summary>
	private byte mWork;

	private FriendsSystem mFriendSystem;

	private LookUpCharactorSystem mLookUpCharactorSystem;

	public MFUILookUpCharactorPanel()
	{
		base.TouchStopHere = true;
		// Loading runs inside the constructor, so Init, and with it Show, happen as soon as the
		// panel is created.
		LoadFile();
	}

	private void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_zhanshi.gui.xml");
		// The panel takes the layout's size, and the root sits at the centre of those bounds.
		base.Bounds = new Rectangle2D(0f, 0f, mRoot.Width, mRoot.Height);
		mRoot.X = base.Bounds.width * 0.5f;
		mRoot.Y = base.Bounds.height * 0.5f;
		mRoot.TouchPassHere = true;
		AddChild(mRoot);
		Init();
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_LookUpCharacterPanel;
	}

	public override void Show()
	{
		// Scales the root back to full size over showDuration. Init calls this last, so a new
		// panel animates in.
		isShow = true;
		base.Enable = true;
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 1f;
		scaleAction.ScaleY = 1f;
		scaleAction.Duration = showDuration;
		scaleAction.TransitionsType = 6;
		mRoot.AddAction(scaleAction);
	}

	public override void Hide()
	{
		isShow = false;
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 0.1f;
		scaleAction.ScaleY = 0.1f;
		scaleAction.Duration = hideDuration;
		scaleAction.TransitionsType = 5;
		// CloseSelf runs through HideCallBack only after the shrink finishes, so the close button
		// does not remove the panel at once.
		scaleAction.ActionFinishCallBack = HideCallBack;
		mRoot.AddAction(scaleAction);
	}

	protected override void HideCallBack(IActionCompment sender)
	{
		CloseSelf();
	}

	public override void Init()
	{
		UECanvas panelCanvas = mRoot.GetUI("Cvs_zhanshi") as UECanvas;
		// Offsets the inner canvas by half its size so it is centred on the root's position, for
		// example a 600 by 400 canvas gets X -300 and Y -200.
		panelCanvas.X = (0f - panelCanvas.Width) * 0.5f;
		panelCanvas.Y = (0f - panelCanvas.Height) * 0.5f;
		mCharactor = (mRoot.GetUI("togBtnEquip") as UEToggleButton);
		mFashion = (mRoot.GetUI("togBtnFashion") as UEToggleButton);
		mCharactorCanvas = (mRoot.GetUI("rolexingxiang") as UECanvas);
		mCharactorCanvas.TouchPassHere = true;
		mFashionCanvas = (mRoot.GetUI("shizhuang") as UECanvas);
		// The loop runs i from 1 to 4 and blanks the fashion labels name_1 to name_4.
		for (int i = 1; i < 5; i++)
		{
			((UELabel)mFashionCanvas.GetUI("name_" + i)).Text = string.Empty;
		}
		// The toggles react on touch begin, not click. See OnClickCharactor for how selection
		// leads to ShowPanel.
		mCharactor.OnTouchBegin = OnClickCharactor;
		mFashion.OnTouchBegin = OnClickFashion;
		mLookUpCharactorSystem = GameSystem.GetGameSystem<LookUpCharactorSystem>();
		mCancelFriend = (mRoot.GetUI("Btnquxiao") as UETextButton);
		mCancelFriend.OnTouchClick = OnClickCancelFriend;
		mCancelBlacklist = (mRoot.GetUI("Btn_cancelblack") as UETextButton);
		mCancelBlacklist.OnTouchClick = OnClickCancelBlacklist;
		mAddFriend = (mRoot.GetUI("Btn_addfriend") as UETextButton);
		mAddFriend.OnTouchClick = OnClickAddFriend;
		mAddBlacklist = (mRoot.GetUI("BtnAddBlack") as UETextButton);
		mAddBlacklist.OnTouchClick = OnClickAddBlacklist;
		mCharacter3DCanvas = (mRoot.GetUI("SZ_Cvs_renwu") as UECanvas);
		mCharacter3DCanvas.Layout.Style = (UILayoutStyle.Style)9;
		mRoot.GetUI("close").OnTouchClick = OnClickClose;
		mFriendSystem = GameSystem.GetGameSystem<FriendsSystem>();
		// A gesture layer covering the 3D canvas at its origin passes swipes to
		// GesturesLayerCallBack, which turns the model.
		MallGesturesLayer mallGesturesLayer = new MallGesturesLayer();
		mallGesturesLayer.Bounds = new Rectangle2D(mCharacter3DCanvas.Bounds);
		mallGesturesLayer.MallOnFingerSwipe = GesturesLayerCallBack;
		mallGesturesLayer.X = 0f;
		mallGesturesLayer.Y = 0f;
		mCharacter3DCanvas.AddChild(mallGesturesLayer);
		// Init reads the info LookUpCharactorSystem already holds, so it must be filled before
		// this panel is built. A null info fails on its first field access.
		SetCharactorInfo(mLookUpCharactorSystem.mCharacterInfo);
		// The panel always opens on the equipment tab.
		ShowPanel(EQUIP_TYPE.CHARACTOR);
		Show();
	}

	public override void UnInit()
	{
		mRoleId = 0L;
		mCancelFriend = null;
		mCancelBlacklist = null;
		mAddFriend = null;
		mAddBlacklist = null;
		mCharactor = null;
		mFashion = null;
		mCharactorCanvas = null;
		mFashionCanvas = null;
		// Mirrors the Update3D(true, ...) call in ShowEquipModel with the same mWork and canvas.
		// mCharacter3DCanvas is deliberately not nulled above so it can be passed here.
		Character3DController.Update3D(false, mWork, Character3DController.OpenType.CHARATOR_VIEW, null, mCharacter3DCanvas);
		RegionAPI.SyncFeatureCamera();
	}

	private void GesturesLayerCallBack(GesturesLayer.GesturesLayerSwipeDirection direction, float length)
	{
		// Swipes in any direction other than left or right are ignored.
		switch (direction)
		{
		case GesturesLayer.GesturesLayerSwipeDirection.Left:
			Character3DController.RotateModel(0f, 0f - length, 0f);
			break;
		case GesturesLayer.GesturesLayerSwipeDirection.Right:
			Character3DController.RotateModel(0f, 0f - length, 0f);
			break;
		}
	}

	public override void Dispose()
	{
		// UnInit runs before base disposal, so the 3D call still sees the stored prof and canvas.
		UnInit();
		base.Dispose();
	}

	public override bool IsFullScreen()
	{
		return false;
	}

	private void OnClickClose(DisplayNode sender)
	{
		Hide();
	}

	private void OnClickCharactor(DisplayNode sender)
	{
		// If the toggle is not selected, a touch only sets IsSelect. ShowPanel runs only when the
		// toggle was already selected.
		if (!mCharactor.IsSelect)
		{
			mCharactor.IsSelect = true;
		}
		else
		{
			ShowPanel(EQUIP_TYPE.CHARACTOR);
		}
	}

	private void OnClickFashion(DisplayNode sender)
	{
		if (!mFashion.IsSelect)
		{
			mFashion.IsSelect = true;
		}
		else
		{
			ShowPanel(EQUIP_TYPE.FASFION);
		}
	}

	private void OnClickCancelFriend(DisplayNode sender)
	{
	}

	private void OnClickAddFriend(DisplayNode sender)
	{
	}

	private void OnClickCancelBlacklist(DisplayNode sender)
	{
	}

	private void OnClickAddBlacklist(DisplayNode sender)
	{
	}

	/// <summary>
	/// Keeps the tabs mutually exclusive: exactly one toggle is selected and exactly one of the two
	/// canvases is visible.
	/// </summary>
	private void ShowPanel(EQUIP_TYPE type)
	{
		if (type == EQUIP_TYPE.CHARACTOR)
		{
			mCharactor.IsSelect = true;
			mFashion.IsSelect = false;
			mCharactorCanvas.Visible = true;
			mFashionCanvas.Visible = false;
		}
		else
		{
			mCharactor.IsSelect = false;
			mFashion.IsSelect = true;
			mCharactorCanvas.Visible = false;
			mFashionCanvas.Visible = true;
		}
	}

	private void SetCharactorInfo(CharacterInfoResponse info)
	{
		// mWork must be assigned here, before ShowEquipModel at the end of this method reads it.
		mRoleId = info.roleID;
		mWork = info.prof;
		((CommonUI.UI.UILabel)((UELabel)mRoot.GetUI("ID"))).Text = info.roleName;
		((CommonUI.UI.UILabel)((UELabel)mRoot.GetUI("zhandoulishuzhi"))).Text = info.ability.ToString();
		UELabel noTitleLabel = mRoot.GetUI("chenghao") as UELabel;
		UELabel titleLabel = mRoot.GetUI("chenghao1") as UELabel;
		// A titleId above 0 shows the title label in the color of the title's level. A titleId of
		// 0 or below shows the no-title label instead.
		if (info.titleId > 0)
		{
			noTitleLabel.Visible = false;
			Title title = new Title(info.titleId);
			((CommonUI.UI.UILabel)titleLabel).SetTextColor(TextConstant.GetColorByItemLv((byte)title.color));
			((CommonUI.UI.UILabel)titleLabel).Text = title.name;
			titleLabel.Visible = true;
		}
		else
		{
			noTitleLabel.Visible = true;
			titleLabel.Visible = false;
		}
		UELabel noFactionLabel = mRoot.GetUI("gonghui") as UELabel;
		UELabel factionLabel = mRoot.GetUI("gonghui1") as UELabel;
		// Both faction labels are hidden first, then exactly one is shown. An empty name picks the
		// no-faction label, while a null name is not equal to string.Empty, so it takes the named
		// branch with null text.
		noFactionLabel.Visible = false;
		factionLabel.Visible = false;
		if (info.factionName != string.Empty)
		{
			factionLabel.Visible = true;
			((CommonUI.UI.UILabel)factionLabel).Text = info.factionName;
		}
		else
		{
			noFactionLabel.Visible = true;
		}
		// The icon panels are filled before the model, and all three steps use the same lists.
		SetEquipInfo(info.equip);
		SetFashionInfo(info.fashion);
		ShowEquipModel(info.equip, info.fashion);
	}

	private void SetEquipInfo(List<ItemBaseNetData> equipList)
	{
		// Each slot canvas is emptied first so repeated calls do not stack icons. All six name
		// labels are hidden and nothing here shows them again.
		UECanvas equipCanvas = mRoot.GetUI("rolexingxiang") as UECanvas;
		UECanvas weaponCanvas = equipCanvas.GetUI("wuqi") as UECanvas;
		weaponCanvas.RemoveAllChildren();
		UECanvas armorCanvas = equipCanvas.GetUI("xiongjia") as UECanvas;
		armorCanvas.RemoveAllChildren();
		UECanvas shoesCanvas = equipCanvas.GetUI("xiezi") as UECanvas;
		shoesCanvas.RemoveAllChildren();
		UECanvas necklaceCanvas = equipCanvas.GetUI("xianglian") as UECanvas;
		necklaceCanvas.RemoveAllChildren();
		UECanvas glovesCanvas = equipCanvas.GetUI("shoutao") as UECanvas;
		glovesCanvas.RemoveAllChildren();
		UECanvas ringCanvas = equipCanvas.GetUI("jiezhi") as UECanvas;
		ringCanvas.RemoveAllChildren();
		for (int i = 1; i <= 6; i++)
		{
			equipCanvas.GetUI("name_" + i).Visible = false;
		}
		// Items are routed by getEquipPlace: 1 to wuqi, 2 to xiongjia, 3 to shoutao, 4 to xiezi, 5
		// to xianglian and 6 to jiezhi. Any other place gets no icon. Each entry must resolve to
		// an EquipItem, because getEquipPlace is called on the cast result.
		for (int j = 0; j < equipList.Count; j++)
		{
			ItemBase item = ItemManager.getInstance.getItem(equipList[j]);
			EquipItem equipItem = item as EquipItem;
			MFItem itemIcon = new MFItem(item);
			itemIcon.OnTouchClick = OnClickEquipItem;
			switch (equipItem.getEquipPlace())
			{
			case 1:
				weaponCanvas.AddChild(itemIcon);
				break;
			case 2:
				armorCanvas.AddChild(itemIcon);
				break;
			case 3:
				glovesCanvas.AddChild(itemIcon);
				break;
			case 4:
				shoesCanvas.AddChild(itemIcon);
				break;
			case 5:
				necklaceCanvas.AddChild(itemIcon);
				break;
			case 6:
				ringCanvas.AddChild(itemIcon);
				break;
			}
		}
	}

	private void OnClickEquipItem(DisplayNode sender)
	{
		MFItem itemIcon = sender as MFItem;
		if (itemIcon != null)
		{
			MFItemOP.ShowItemInfoBox(itemIcon.GetItemInfo(), mRoot.Parent, null, false);
		}
	}

	private void SetFashionInfo(List<ItemBaseNetData> dressList)
	{
		UECanvas fashionCanvas = mRoot.GetUI("shizhuang") as UECanvas;
		fashionCanvas.TouchPassHere = true;
		UECanvas weaponCanvas = fashionCanvas.GetUI("wuqi") as UECanvas;
		weaponCanvas.RemoveAllChildren();
		UECanvas armorCanvas = fashionCanvas.GetUI("xiongjia") as UECanvas;
		armorCanvas.RemoveAllChildren();
		UECanvas necklaceCanvas = fashionCanvas.GetUI("xianglian") as UECanvas;
		necklaceCanvas.RemoveAllChildren();
		UECanvas glovesCanvas = fashionCanvas.GetUI("shoutao") as UECanvas;
		glovesCanvas.RemoveAllChildren();
		// Fashion has four slots and four name labels, against six for equipment.
		for (int i = 1; i <= 4; i++)
		{
			fashionCanvas.GetUI("name_" + i).Visible = false;
		}
		// Fashion places map differently from equipment: 2 goes to xianglian and 3 to xiongjia.
		// ShowEquipModel uses this same numbering, with 2 as head and 3 as body.
		for (int j = 0; j < dressList.Count; j++)
		{
			ItemBase item = ItemManager.getInstance.getItem(dressList[j]);
			MFItem itemIcon = new MFItem(item);
			itemIcon.OnTouchClick = OnClickFashionItem;
			EquipDress equipDress = item as EquipDress;
			switch (equipDress.getTips().place)
			{
			case 1:
				weaponCanvas.AddChild(itemIcon);
				break;
			case 2:
				necklaceCanvas.AddChild(itemIcon);
				break;
			case 3:
				armorCanvas.AddChild(itemIcon);
				break;
			case 4:
				glovesCanvas.AddChild(itemIcon);
				break;
			}
		}
	}

	private void OnClickFashionItem(DisplayNode sender)
	{
		MFItem itemIcon = sender as MFItem;
		if (itemIcon != null)
		{
			// The info box result must be an MFUIFashionTipsPanel, since it is used without a
			// check. Its renew button is hidden in this view.
			MFUIFashionTipsPanel tipsPanel = MFItemOP.ShowItemInfoBox(itemIcon.GetItemInfo(), mRoot.Parent, null, false) as MFUIFashionTipsPanel;
			tipsPanel.SetRenewBtnShow(false);
		}
	}

	private void ShowEquipModel(List<ItemBaseNetData> equip, List<ItemBaseNetData> fashion)
	{
		// All model names start empty. A prof other than 1 or 3 leaves sex and the base models
		// empty, and no weapon slot is ever filled for it.
		string bodyModel = string.Empty;
		string weaponModel = string.Empty;
		string headModel = string.Empty;
		string weaponModelProf3 = string.Empty;
		string weaponModelProf1 = string.Empty;
		string extraModel = string.Empty;
		string sex = string.Empty;
		// For example, mWork 3 gives sex "ss", ss_head_0000, ss_body_0000 and weaponModelProf3
		// weapon2001, while weaponModelProf1 stays empty.
		if (mWork == 1)
		{
			sex = "zs";
			headModel = sex + "_head_0000";
			bodyModel = sex + "_body_0000";
			weaponModelProf1 = "weapon0001";
		}
		else if (mWork == 3)
		{
			sex = "ss";
			headModel = sex + "_head_0000";
			bodyModel = sex + "_body_0000";
			weaponModelProf3 = "weapon2001";
		}
		// Equipment supplies the first layer: place 1 sets the weapon model and place 2 the body
		// model from effect3D. A later entry with the same place overwrites an earlier one, and
		// entries that are not EquipItem are skipped.
		for (int i = 0; i < equip.Count; i++)
		{
			ItemBase item = ItemManager.getInstance.getItem(equip[i]);
			EquipItem equipItem = item as EquipItem;
			if (equipItem != null)
			{
				if (equipItem.getEquipPlace() == 1)
				{
					weaponModel = equipItem.getTips().effect3D;
				}
				else if (equipItem.getEquipPlace() == 2)
				{
					bodyModel = equipItem.getTips().effect3D;
				}
			}
		}
		// Fashion is applied after equipment so it overrides it: place 1 sets weapon, 2 head, 3
		// body and 4 the extra model. Dress items whose getItemPeriod is -1 are skipped.
		for (int j = 0; j < fashion.Count; j++)
		{
			ItemBase dressItem = ItemManager.getInstance.getItem(fashion[j]);
			EquipDress equipDress = dressItem as EquipDress;
			if (equipDress != null && dressItem.getItemPeriod() != -1)
			{
				switch (equipDress.getTips().place)
				{
				case 1:
					weaponModel = equipDress.getTips().effect3D;
					break;
				case 3:
					bodyModel = equipDress.getTips().effect3D;
					break;
				case 2:
					headModel = equipDress.getTips().effect3D;
					break;
				case 4:
					extraModel = equipDress.getTips().effect3D;
					break;
				}
			}
		}
		// The chosen weapon replaces only the current prof's slot. An empty weaponModel keeps the
		// default, so prof 1 with no weapon item keeps weapon0001.
		if (!string.IsNullOrEmpty(weaponModel))
		{
			if (mWork == 1)
			{
				weaponModelProf1 = weaponModel;
			}
			else if (mWork == 3)
			{
				weaponModelProf3 = weaponModel;
			}
		}
		AssemblerInfo info = new AssemblerInfo(0u, sex, headModel, bodyModel, string.Empty, weaponModelProf1, weaponModelProf3, "wing", extraModel);
		// Puts the assembled model in mCharacter3DCanvas, then resyncs the feature camera as
		// UnInit also does.
		Character3DController.Update3D(true, mWork, Character3DController.OpenType.CHARATOR_VIEW, info, mCharacter3DCanvas);
		RegionAPI.SyncFeatureCamera();
	}
}
