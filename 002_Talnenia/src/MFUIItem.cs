/*
 * Turns item data into a clickable slot. The constructors fill a GoodItemBase or take an
 * ItemBaseNetData, and the init methods set the bounds and build the icon and quality-frame
 * layouts that Draw renders. Overlays are created lazily by the Show and Set methods. Data handed
 * to HandleCallBack is only stored; the next Draw applies it through HandleGetItemDone. Once
 * SetParnetRoot has run, a touch opens the matching tooltip through MFItemOP and then calls any
 * registered click handler.
 */
using System;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Layout;
using CommonUI.Editor.UI;
using Talnenia.Net;

/// <summary>
/// Item slot node, 68 by 68 by default, that draws an icon and a quality frame, with a stack count,
/// an "up" indicator, a mask and an identify marker added as children only when first needed.
/// </summary>
/// <summary>
/// Called once when an item icon has been created, with the icon.
/// </summary>
public delegate void MFItemNewCallBack(MFItemNew item);

public class MFItemNew : DisplayNode
{
	protected float mWidth = 68f;
	protected float mHeight = 68f;

	private UITextField mTextField;

	private const string INDICATOR_PATH = "/static/";
	private const string INDICATOR_NAME = "IMG_UP";

	private UEImageBox mIndicator;

	private const string MASK_PATH = "/static/juese/";
	private const string MASK_NAME = "mengban";

	private const string INENTIFY_NAME = "img_daijianding";

	private UEImageBox mMask;
	private UILayout mImgLayout;

	private UIImageBox mIdentify;

	public const string ITEMQUILTY_1 = "img_ck_000";
	public const string ITEMQUILTY_2 = "img_ck_001";
	public const string ITEMQUILTY_3 = "img_ck_002";
	public const string ITEMQUILTY_4 = "img_ck_003";
	public const string ITEMQUILTY_5 = "img_ck_004";
	public const string ITEMQUILTY_6 = "img_ck_005";
	public const string ITEMQUILTY_7 = "img_ck_006";

	private const string IMGHEAD = "/Icon/";
	private const string IMGBOTTOM = ".png";

	private UILayout mQuiltyLayout;

	protected GoodItemBase mItemBaseInfo;

	protected ItemBaseNetData mItemBase;

	private bool mIsShowNum = true;

	private bool mDoCallBack;

	/// <summary>
	/// Stack count used for the label; HandleCallBack copies it into incoming data.
	/// </summary>
	private short num;

	private MFItemNewCallBack mMFItemNewCallBack;

	private TouchClickEventHandler mClickCallBack;

	private DisplayNode mParentRoot;

	private MFItemInfoBase mMFItemInfoBase;

	public MFItemNew() : base (string.Empty)
	{

	}

	/// <summary>
	/// Convert.ToInt16 throws when count is outside the short range.
	/// </summary>
	public MFItemNew(string img, int count, byte quilty) : base(string.Empty)
	{
		mItemBaseInfo = new GoodItemBase();
		mItemBaseInfo.iconFile = img;
		mItemBaseInfo.qLvl = quilty;
		mItemBaseInfo.packNum = Convert.ToInt16(count);
		InitItemNew(mItemBaseInfo);
	}

	public MFItemNew(string img, int count, byte quilty, byte ptype) : base(string.Empty)
	{
		mItemBaseInfo = new GoodItemBase();
		mItemBaseInfo.iconFile = img;
		mItemBaseInfo.qLvl = quilty;
		mItemBaseInfo.packNum = Convert.ToInt16(count);
		mItemBaseInfo.ptype = ptype;
		InitItemNew(mItemBaseInfo);
	}

	public MFItemNew(GoodItemBase itemBase) : base(string.Empty)
	{
		num = itemBase.packNum;
		InitItemNew(itemBase);
	}

	/// <summary>
	/// Takes no GoodItemBase, so InitItem draws only the quality frame and count, and Clone returns
	/// null. itemNum is cast to short with no range check.
	/// </summary>
	public MFItemNew(ItemBaseNetData item) : base(string.Empty)
	{
		num = (short)item.itemNum;
		InitItem(item);
	}

	public void SetIsShowNum(bool isShowNum)
	{
		mIsShowNum = isShowNum;
		if (mTextField != null) {
			mTextField.Visible = mIsShowNum;
		}
	}

	/// <summary>
	/// A touch opens the tooltip only after this runs, since this call installs the touch handler.
	/// </summary>
	public void SetParnetRoot(DisplayNode parentRoot)
	{
		OnTouchClick = HandleItemNewClick;
		mParentRoot = parentRoot;
	}

	public MFItemInfoBase GetMFItemInfoBase()
	{
		return mMFItemInfoBase;
	}

	public void SetClickCallBack(TouchClickEventHandler clickCallBack)
	{
		mClickCallBack = clickCallBack;
	}

	/// <summary>
	/// Stores prop with its pack count overwritten by this slot's count, and sets the flag that the
	/// next Draw acts on. A null prop keeps the current data.
	/// </summary>
	protected void HandleCallBack(int item, GoodItemBase prop)
	{
		if (prop != null) {
			prop.packNum = num;
			mItemBaseInfo = prop;
		}
		mDoCallBack = true;
	}

	/// <summary>
	/// Rebuilds the icon and frame from prop, then calls the creation callback and clears it, so it
	/// fires at most once.
	/// </summary>
	public virtual void HandleGetItemDone(int item, GoodItemBase prop)
	{
		if (prop != null) {
			InitItemNew(prop);
		}
		if (mMFItemNewCallBack != null) {
			mMFItemNewCallBack(this);
			mMFItemNewCallBack = null;
		}
		mDoCallBack = false;
	}

	public virtual GoodItemBase GetItemBaseInfo()
	{
		return mItemBaseInfo;
	}

	public override void Dispose ()
	{
		mTextField = null;
		mItemBaseInfo = null;
		mIndicator = null;
		mMask = null;
		mIdentify = null;
		if (mImgLayout != null) {
			mImgLayout.Dispose();
			mImgLayout = null;
		}
		if (mQuiltyLayout != null) {
			mQuiltyLayout.Dispose();
			mQuiltyLayout = null;
		}
		base.Dispose ();
	}

	/// <summary>
	/// Renders the icon first and the quality frame over it, both at the slot size.
	/// </summary>
	public override void Draw (Graphics g)
	{
		if (mImgLayout != null) {
			mImgLayout.Render(g, mWidth, mHeight);
		}
		if (mQuiltyLayout != null) {
			mQuiltyLayout.Render(g, mWidth, mHeight);
		}
		if (mDoCallBack) {
			HandleGetItemDone(mItemBaseInfo.code,mItemBaseInfo);
		}

	}

	/// <summary>
	/// Copies only the GoodItemBase and position, and the copy is not given a click handler here.
	/// Without a GoodItemBase, this node's own click handlers are cleared and null is returned.
	/// </summary>
	public override DisplayNode Clone ()
	{
		if (mItemBaseInfo != null) {
			return new MFItemNew (mItemBaseInfo)
			{
				X = X,
				Y = Y,
			};
		}
		OnTouchClick = null;
		mClickCallBack = null;
		
		
		return null;
	}

	/// <summary>
	/// Shows the up indicator when prop's combatEffect is below this item's, such as 120 against
	/// 150, and hides it otherwise. Does nothing unless both items are GEquipItem.
	/// </summary>
	public void SetCompareItem(GoodItemBase prop)
	{
		if (prop is GEquipItem && mItemBaseInfo is GEquipItem) {
			GEquipItem iprop = prop as GEquipItem;
			if (iprop.combatEffect < (mItemBaseInfo as GEquipItem).combatEffect) {
				ShowIndicator(true);
			} else {
				ShowIndicator(false);
			}
		}
	}

	/// <summary>
	/// Same comparison, with the (code, item) parameters that HandleCallBack takes.
	/// </summary>
	private void GetCompareItemInfo(int item, GoodItemBase prop)
	{
		if (prop is GEquipItem && mItemBaseInfo is GEquipItem) {
			GEquipItem iprop = prop as GEquipItem;
			if (iprop.combatEffect < (mItemBaseInfo as GEquipItem).combatEffect) {
				ShowIndicator(true);
			} else {
				ShowIndicator(false);
			}
		}
	}

	/// <summary>
	/// An empty name leaves the slot without an icon, and a failed load throws. The image is drawn
	/// at its own size.
	/// </summary>
	private void CreateImg(string name)
	{
		if (string.IsNullOrEmpty(name)) return;
		Image mIconImg = MFUICommon.CreateImage(name, IMGHEAD, IMGBOTTOM);
		if (mIconImg == null) {
			throw new Exception("item quilty img load failed " + name);
		}
		if (mImgLayout == null) {
			mImgLayout = new UILayout(UILayoutStyle.Style.OVERLAP);
		}
		Rectangle2D mIconBounds = new Rectangle2D(0f, 0f, mIconImg.Width, mIconImg.Height);
		mImgLayout.SetImage(mIconImg, UILayoutStyle.Style.OVERLAP,
		                    0, mIconBounds);
	}

	/// <summary>
	/// Quality 1 to 7 picks ITEMQUILTY_1 to ITEMQUILTY_7, so 4 gives "img_ck_003". Quality 0, or
	/// anything above 7, draws no frame.
	/// </summary>
	private void CreateQuilty(byte quilty)
	{
		if (quilty == 0) return;
		string imgName = null;
		switch (quilty) {
		case 1:
			imgName = ITEMQUILTY_1;
			break;
		case 2:
			imgName = ITEMQUILTY_2;
			break;
		case 3:
			imgName = ITEMQUILTY_3;
			break;
		case 4:
			imgName = ITEMQUILTY_4;
			break;
		case 5:
			imgName = ITEMQUILTY_5;
			break;
		case 6:
			imgName = ITEMQUILTY_6;
			break;
		case 7:
			imgName = ITEMQUILTY_7;
			break;
		default:
			break;
		}
		if (string.IsNullOrEmpty(imgName)) return;
		Image mBgImg = MFUICommon.CreateImage(imgName, IMGHEAD, IMGBOTTOM);

		if (mQuiltyLayout == null) {
			mQuiltyLayout = new UILayout(UILayoutStyle.Style.OVERLAP);
		}
		Rectangle2D mIconBounds = new Rectangle2D(0f, 0f, mBgImg.Width, mBgImg.Height);
		mQuiltyLayout.SetImage(mBgImg, UILayoutStyle.Style.OVERLAP,
		              0, mIconBounds);
	}

	/// <summary>
	/// Counts of 1 or less get no label. The label is built only once, and later counts change its
	/// text only through SetItemNum. At the default size it is anchored bottom-right at (60, 63).
	/// </summary>
	private void CreateTextField(int num)
	{
		if (num <= 1) return;
		if (mTextField == null) {
			mTextField = new UITextField(num + string.Empty,
			                             20, FontStyle.ITALIC);
			mTextField.X = mWidth - 8f;
			mTextField.Y = mHeight - 5f;
			mTextField.SetAnchor(Anchor.ANCHOR_BOTTOM_RIGHT);
			AddChild(mTextField);
		}
	}

	protected float offset = 5f;
	/// <summary>
	/// Placed inside the bottom-right corner, inset by offset; a 20-wide image sits at x = 68 - 20
	/// - 5 = 43.
	/// </summary>
	private void CreateIndicator()
	{
		Image image = MFUICommon.CreateImage(INDICATOR_NAME, INDICATOR_PATH, IMGBOTTOM);
		if (mIndicator == null) {
			mIndicator = new UEImageBox();
			mIndicator.SetImage(image, new Rectangle2D(0f, 0f, image.Width, image.Height));
			mIndicator.SetLocation(mWidth - image.Width - offset, mHeight - image.Height - offset);
			AddChild(mIndicator);
		}
	}

	private void CreateMask()
	{
		Image image = MFUICommon.CreateImage(MASK_NAME, MASK_PATH, IMGBOTTOM);
		if (mMask == null && image != null) {
			mMask = new UEImageBox();
			mMask.SetImage(image, new Rectangle2D(0f, 0f, image.Width, image.Height));
			mMask.SetLocation(mWidth - image.Width - offset, mHeight - image.Height - offset);
			AddChild(mMask);
		}
	}

	/// <summary>
	/// Centred on the slot rather than set in the corner.
	/// </summary>
	private void CreateIdentifyFlag()
	{
		Image image = MFUICommon.CreateImage(INENTIFY_NAME, MASK_PATH, IMGBOTTOM);
		if (mIdentify == null && image != null) {
			mIdentify = new UEImageBox();
			mIdentify.SetImage(image, new Rectangle2D(0f, 0f, image.Width, image.Height));
			mIdentify.SetLocation((mWidth - image.Width) * 0.5f, (mHeight - image.Height) * 0.5f);
			AddChild(mIdentify);
		}
	}

	/// <summary>
	/// A count of 1 or less hides an existing label without creating one. Higher counts create or
	/// update the label and respect SetIsShowNum.
	/// </summary>
	public void SetItemNum(int num)
	{
		if (num <= 1) {
			if (mTextField != null) {
				mTextField.Visible = false;
			}
		} else {
			CreateTextField(num);
			mTextField.Text = num + string.Empty;
			mTextField.Visible = mIsShowNum;
		}
	}

	public void ShowIndicator(bool isShow)
	{
		if (mIndicator == null) {
			CreateIndicator();
		}
		mIndicator.Visible = isShow;
		AddChild(mIndicator);
	}

	public bool IsShowIndicator()
	{
		if (mIndicator == null) {
			return false;
		}
		return mIndicator.Visible;
	}

	/// <summary>
	/// Hiding a mask that was never created returns early, so no image is loaded; ShowIdentify does
	/// the same.
	/// </summary>
	public void ShowMask(bool isShow)
	{
		if (mMask == null && !isShow) {
			return;
		}
		if (mMask == null) {
			CreateMask();
		}
		mMask.Visible = isShow;
	}

	public void ShowIdentify(bool isShow)
	{
		if (mIdentify == null && !isShow) {
			return;
		}
		if (mIdentify == null) {
			CreateIdentifyFlag();
		}
		mIdentify.Visible = isShow;
	}

	/// <summary>
	/// num must already be set for the count label to appear.
	/// </summary>
	private void InitItemNew(GoodItemBase itemBase)
	{
		Bounds = new Rectangle2D (0f, 0f, mWidth, mHeight);
		Enable = true;
		EnableChildren = false;
		mItemBaseInfo = itemBase;
		CreateImg(itemBase.iconFile);
		CreateQuilty(itemBase.qLvl);
		CreateTextField(num);
	}

	private void InitItem(ItemBaseNetData item)
	{
		Bounds = new Rectangle2D (0f, 0f, mWidth, mHeight);
		Enable = true;
		EnableChildren = false;
		mItemBase = item;
		CreateQuilty((byte)(item.itemColor));
		CreateTextField(num);
	}

	public virtual ItemBaseNetData GetItemInfo()
	{
		return mItemBase;
	}

	/// <summary>
	/// The shown tooltip is kept for GetMFItemInfoBase.
	/// </summary>
	private void HandleItemNewClick(DisplayNode sender)
	{
		mMFItemInfoBase = MFItemOP.ShowItemInfoBox(GetItemBaseInfo(), mParentRoot);
		if (mClickCallBack != null) {
			mClickCallBack(sender);
		}
	}

}

/// <summary>
/// Adds selection fields and a pack index to the slot; this code never sets them.
/// </summary>
public class MFItemNewEx : MFItemNew
{

	public bool mIsSelect;
	public UEImageBox mImgSelect;
	public short mPackIndex;

	public MFItemNewEx(GoodItemBase itemBase) : base(itemBase)
	{

	}
}
