/*
 * Popup for composing one item from a material: it shows the first required material with have and
 * need counts, and the output item with its name and, for equipment, a star row. It scales in as
 * soon as it is built. The caller then supplies data and a callback through SetComposeInfo. The
 * compose button runs that callback with (0, 0) and closes. Closing scales out, then HideCallBack
 * detaches the panel and disposes it.
 */
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using Game;
using static MFUISystem;
using static RichTextHtml;
using CommonUI.Editor;

public class MFUIChipComposePanel : MaskLayerUI
{
	private UERoot mRoot;
	private UECanvas mChipItemCvs;
	private UELabel mChipHaveNumLb;
	private UELabel mChipNeedNumLb;
	private UECanvas mComposeItemCvs;
	private UETextButton mComposeBtn;
	private InventorySystem.HandleComposeClick mOnClick;

	public MFUIChipComposePanel()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_suipianhecheng.gui.xml");
		AddChild(mRoot);
		mRoot.TouchPassHere = true;
		// The root sits at the centre of the layer, and Init offsets the inner canvas by half its
		// size, so the popup is centred and the scale animation grows from its middle.
		mRoot.X = Bounds.width * 0.5f;
		mRoot.Y = Bounds.height * 0.5f;
		Init();
	}

	private void Init()
	{
		UECanvas uECanvas = mRoot.GetUI("cvs_suipianhecheng") as UECanvas;
		uECanvas.X = -uECanvas.Width * 0.5f;
		uECanvas.Y = -uECanvas.Height * 0.5f;
		mRoot.GetUI("btn_close").OnTouchClick = OnClickClose;
		mComposeBtn = mRoot.GetUI("hecheng") as UETextButton;
		mComposeBtn.OnTouchClick = OnClickCompose;
		mChipItemCvs = mRoot.GetUI("Cvs_item1") as UECanvas;
		mComposeItemCvs = mRoot.GetUI("Cvs_item2") as UECanvas;
		mChipHaveNumLb = mRoot.GetUI("cailiao2") as UELabel;
		mChipNeedNumLb = mRoot.GetUI("cailiao1") as UELabel;
		// Show runs from Init, so the popup opens on construction before any compose data is set.
		Show();
	}

	public override void Dispose()
	{
		mChipItemCvs = null;
		mChipHaveNumLb = null;
		mChipNeedNumLb = null;
		mComposeItemCvs = null;
		mComposeBtn = null;
		mOnClick = null;
		base.Dispose();
	}

	public override void Show()
	{
		isShow = true;
		Enable = true;
		// Starts at 10% size and bounces up to full size over 0.4 seconds.
		mRoot.ScaleX = (mRoot.ScaleY = 0.1f);
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 1f;
		scaleAction.ScaleY = 1f;
		scaleAction.Duration = 0.4f;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Bounce;
		mRoot.AddAction(scaleAction);
	}

	public override void Hide()
	{
		isShow = false;
		ScaleY = (ScaleX = 1f);
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 0.1f;
		scaleAction.ScaleY = 0.1f;
		scaleAction.Duration = 0.3f;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Back;
		// After the shrink finishes, HideCallBack removes the panel and disposes it, so the
		// instance cannot be shown again.
		scaleAction.ActionFinishCallBack = HideCallBack;
		mRoot.AddAction(scaleAction);
	}

	protected override void HideCallBack(IActionCompment sender)
	{
		RemoveFromParent(false);
		Dispose();
	}

	public void SetComposeInfo(ItemBase.ItemComposeInfo info, InventorySystem.HandleComposeClick OnClick)
	{
		// Only the first required material is shown. In each entry, number2 is the amount held and
		// number1 the amount needed.
		ItemBase.ItemSimpleInfo itemSimpleInfo = info.needStuffList[0];
		SetChipItem(itemSimpleInfo.itemBase, itemSimpleInfo.number2, itemSimpleInfo.number1);
		// Every output item passes through SetComposeItem, which replaces the previous one, so the
		// last key shown wins.
		foreach (ItemBase key in info.outItemMap.Keys)
		{
			SetComposeItem(key);
		}
		// Holding less than needed disables the compose button. For example, 3 held against 5
		// needed disables it.
		if (itemSimpleInfo.number2 < itemSimpleInfo.number1)
		{
			mComposeBtn.Disable = true;
			mComposeBtn.Enable = false;
		}
		mOnClick = OnClick;
	}

	private void SetChipItem(ItemBase item, int have, int need)
	{
		MFItem mFItem = new MFItem(item);
		mFItem.OnTouchClick = OnClickItem;
		mChipItemCvs.RemoveAllChildren(true);
		mChipItemCvs.AddChild(mFItem);
		mChipHaveNumLb.Text = have.ToString();
		mChipNeedNumLb.Text = need.ToString();
		// Green by default, switched to red when the held count is short.
		mChipNeedNumLb.SetTextColor(TextConstant.COLOR_GREEN);
		if (have < need)
		{
			mChipNeedNumLb.SetTextColor(TextConstant.COLOR_RED);
		}
	}

	private void SetComposeItem(ItemBase item)
	{
		UELabel uELabel = mRoot.GetUI("zhuangbeimingzi") as UELabel;
		uELabel.SetTextColor(TextConstant.GetColorByItemLv((byte)item.getItemColor()));
		uELabel.Text = item.getItemNameLang();
		MFItem mFItem = new MFItem(item);
		mFItem.OnTouchClick = OnClickItem;
		mComposeItemCvs.RemoveAllChildren(true);
		mComposeItemCvs.AddChild(mFItem);
		EquipItem equipItem = item as EquipItem;
		UECanvas cvsClone = mRoot.GetUI("Cvs_xingji") as UECanvas;
		UECanvas uECanvas = cvsClone.GetUI("Cvs_xing1") as UECanvas;
		// Only an EquipItem output has a star row; a non-equipment output leaves this null and
		// sets no stars.
		if (equipItem != null)
		{
			SetStar(cvsClone, uECanvas, equipItem.getTips().equipStar, equipItem.getTips().equipStarMax);
		}
	}

	private void SetStar(UECanvas cvsFrame, UECanvas starCvs, int star, int maxStar)
	{
		int starSpacing = 15;
		// Centres maxStar slots 15 apart. For example, a width of 150 with 5 stars gives 75 - 37.5
		// = 37.5, truncated to 37, so the stars sit at 37, 52, 67, 82 and 97.
		int startX = (int)(cvsFrame.Width * 0.5f - maxStar * 0.5 * starSpacing);
		cvsFrame.RemoveAllChildren(false);
		for (int i = 0; i < maxStar; i++)
		{
			UECanvas uECanvas = starCvs.Clone() as UECanvas;
			uECanvas.Visible = true;
			uECanvas.X = startX + starSpacing * i;
			// Every slot is drawn; only the first star slots turn their filled image on.
			if (star > i)
			{
				uECanvas.GetUI("Img_xing1").Visible = true;
			}
			cvsFrame.AddChild(uECanvas);
		}
	}

	private void OnClickItem(DisplayNode sender)
	{
		MFItem mFItem = sender as MFItem;
		MFItemOP.ShowItemInfoBox(mFItem.GetItemInfo());
	}

	private void OnClickClose(DisplayNode sender)
	{
		Hide();
	}

	private void OnClickCompose(DisplayNode sender)
	{
		// The callback may be absent if SetComposeInfo was never called; the popup still closes.
		if (mOnClick != null)
		{
			mOnClick(0, 0);
		}
		Hide();
	}
}
