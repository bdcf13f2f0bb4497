/*
 * A 68x68 item cell whose Draw paints an icon and an optional quality frame from 9-patch layouts.
 * Child image boxes and a count label are added on top. One constructor takes an icon name, colour
 * and folder. The other takes an ItemBase and also shows its count. The indicator, mask and
 * identify overlays are created on the first call that asks to show them; later calls only toggle
 * Visible. Clone works only for cells built from an ItemBase.
 */
using System;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Layout;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Editor;

public class MFItem : DisplayNode 
{
    private UITextField mTextField;
    private ItemBase mItemBase;

    private UEImageBox mIndicator;

    private float mWidth = 68;
    private float mHeight = 68;

    private UILayout mImgLayout;
    private UILayout mQuiltyLayout;

    public const String ITEMQUILTY_1 = "img_ck_000";
    public const String ITEMQUILTY_2 = "img_ck_001";
    public const String ITEMQUILTY_3 = "img_ck_002";
    public const String ITEMQUILTY_4 = "img_ck_003";
    public const String ITEMQUILTY_5 = "img_ck_004";
    public const String ITEMQUILTY_6 = "img_ck_005";
    public const String ITEMQUILTY_7 = "img_ck_006";

    private UEImageBox mMask;
	private UIImageBox mIdentify;
    /// <summary>
    /// Inset in pixels for the indicator and mask from the cell's bottom-right corner.
    /// </summary>
    float offset = 5;
    private const String INDICATOR_PATH = "/static/";
    private const String INDICATOR_NAME = "IMG_UP";
    private const String MASK_PATH = "/static/juese/";
    private const String MASK_NAME = "mengban";
    private const String INENTIFY_NAME = "img_daijianding";

    private const String IMGHEAD = "/Icon/";
    private const String IMGBOTTOM = ".png";

    /// <summary>
    /// The colour is cast to a byte for CreateQuilty, where 0 or any value above 7 draws no frame.
    /// </summary>
    public MFItem(String icon, int color ,String file = "/Icon/")
        : base(String.Empty)
    {
        Bounds = new Rectangle2D(0, 0, mWidth, mHeight);
        Enable = true;
        EnableChildren = false;
        CreateImg(icon, file);
        CreateQuilty((byte)color);
    }

    /// <summary>
    /// Applies only to a label that already exists; SetIsShowNum changes its visibility and creates
    /// nothing.
    /// </summary>
    private bool mIsShowNum = true;

    public int mId { get; set; }
    public int mSignDay { get; set; }
    public int mSource { get; set; }
    public int mPlace { get; set; }

    /// <summary>
    /// 是否显示数量
    /// </summary>
    public void SetIsShowNum(bool isShowNum)
    {
        mIsShowNum = isShowNum;
        if (mTextField != null)
        {
            mTextField.Visible = mIsShowNum;
        }
    }

    public MFItem(ItemBase itemBase)
        : base(String.Empty)
    {
        Bounds = new Rectangle2D(0, 0, mWidth, mHeight);
        Enable = true;
        EnableChildren = false;
        mItemBase = itemBase;
        // The item's icon is read from the default "/Icon/" folder.
        CreateImg(itemBase.getItemIcon());
        CreateQuilty((byte)itemBase.getItemColor());
        CreateTextField(itemBase.getItemNum());
    }

    public virtual ItemBase GetItemInfo()
    {
        return mItemBase;
    }

    public override void Dispose()
    {
        mTextField = null;
        mItemBase = null;
        mIndicator = null;
        if (mImgLayout != null)
        {
            mImgLayout.Dispose();
            mImgLayout = null;
        }
        if (mQuiltyLayout != null)
        {
            mQuiltyLayout.Dispose();
            mQuiltyLayout = null;
        }

        base.Dispose();
    }

    private void CreateImg(String name, String file = "/Icon/")
    {
        if (string.IsNullOrEmpty(name))
        {
            // A null or empty icon name falls back to "Icon_default".
            name = "Icon_default";
        }

        Image img = MFUICommon.CreateImage(name, file, IMGBOTTOM);

        if (img == null)
        {
            // A missing icon throws instead of drawing an empty cell, so construction fails on a
            // bad icon name.
            throw new Exception("item quilty img load failed " + name);
        }

        if (mImgLayout == null)
        {
            mImgLayout = new UILayout(UILayoutStyle.Style.STYLE_IMAGE_9PATCH);
        }
        Rectangle2D rect = new Rectangle2D(0, 0, (int)img.Width, (int)img.Height);
        mImgLayout.SetImage(img, UILayoutStyle.Style.STYLE_IMAGE_9PATCH, 0, rect);
    }

    private void CreateQuilty(byte quilty)
    {
        if (quilty == 0)
        {
            return;
        }

        String path = null;
        // Quality 1 to 7 selects img_ck_000 to img_ck_006; for example, 3 loads
        // "/Icon/img_ck_002.png".
        switch (quilty)
        {
            case 1:
                path = ITEMQUILTY_1;
                break;
            case 2:
                path = ITEMQUILTY_2;
                break;
            case 3:
                path = ITEMQUILTY_3;
                break;
            case 4:
                path = ITEMQUILTY_4;
                break;
            case 5:
                path = ITEMQUILTY_5;
                break;
			case 6:
				path = ITEMQUILTY_6;
				break;
			case 7:
				path = ITEMQUILTY_7;
				break;
            default:
                break;
        }

        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        Image img = MFUICommon.CreateImage(path, IMGHEAD, IMGBOTTOM);
        if (mQuiltyLayout == null)
        {
            mQuiltyLayout = new UILayout(UILayoutStyle.Style.STYLE_IMAGE_9PATCH);
        }
        Rectangle2D rect = new Rectangle2D(0, 0, (int)img.Width, (int)img.Height);
        mQuiltyLayout.SetImage(img, UILayoutStyle.Style.STYLE_IMAGE_9PATCH, 0, rect);
    }

    private void CreateTextField(int num)
    {
        // Counts of 1 or less show no label; a count of 5 shows "5" at (60,63), anchored
        // bottom-right.
        if (num <= 1)
        {
            return;
        }

        if (mTextField == null)
        {
            mTextField = new UITextField(num + String.Empty, 20, FontStyle.Normal);
            mTextField.X = mWidth - 8;
            mTextField.Y = mHeight - 5;
            mTextField.SetAnchor(Anchor.Bottom | Anchor.Right);
            AddChild(mTextField);
        }
    }

    private void CreateIndicator()
    {
        Image img = MFUICommon.CreateImage(INDICATOR_NAME, INDICATOR_PATH, IMGBOTTOM);
        if (mIndicator == null)
        {
            mIndicator = new UEImageBox();
            mIndicator.SetImage(img, new Rectangle2D(0, 0, img.Width, img.Height));
            // Placed at the bottom-right, inset by offset; a 20x20 image lands at (43,43).
            mIndicator.SetLocation(mWidth - img.Width - offset, mHeight - img.Height - offset);
            AddChild(mIndicator);
        }
    }

    private void CreateMask()
    {
        Image img = MFUICommon.CreateImage(MASK_NAME, MASK_PATH, IMGBOTTOM);
        // The mask box is made only when its image loads; otherwise mMask stays null.
        if (mMask == null && img != null)
        {
            mMask = new UEImageBox();
            mMask.SetImage(img, new Rectangle2D(0, 0, img.Width, img.Height));
            mMask.SetLocation(mWidth - img.Width - offset, mHeight - img.Height - offset);
            AddChild(mMask);
        }
    }

    public void ShowMask(bool isShow)
    {
        // Hiding a mask that was never created returns early, so no image is loaded just to hide
        // it.
        if (mMask == null && isShow == false) { return; }
        if (mMask == null)
        {
            CreateMask();
        }
        mMask.Visible = isShow;
    }

    public void ShowIndicator()
    {
        CreateIndicator();
    }

    public void ShowIndicator(Boolean isShow)
    {
        if (mIndicator == null)
        {
            CreateIndicator();
        }
        // Unlike ShowIndicator(), this overload also sets visibility and calls AddChild on each
        // call.
        mIndicator.Visible = isShow;
        AddChild(mIndicator);
    }
    public void ShowIdentify(bool isShow)
    {
        // As with the mask, hiding a flag that was never created does nothing.
        if (mIdentify == null && isShow == false) { return; }
        if (mIdentify == null)
        {
            CreateIdentifyFlag();
        }
        mIdentify.Visible = isShow;
    }
    
    private void CreateIdentifyFlag()
    {
        Image img = MFUICommon.CreateImage(INENTIFY_NAME, MASK_PATH, IMGBOTTOM);
        if (mIdentify == null && img != null)
        {
            mIdentify = new UEImageBox();
            mIdentify.SetImage(img, new Rectangle2D(0, 0, img.Width, img.Height));
            // The flag is centred in the cell; a 40x40 image goes to (14,14).
            mIdentify.SetLocation((mWidth - img.Width) * 0.5f, (mHeight - img.Height) * 0.5f);
            AddChild(mIdentify);
        }
    }

    public override void Draw(Graphics g)
    {
        if (mImgLayout != null)
        {
            mImgLayout.Render(g, mWidth, mHeight);
        }

        if (mQuiltyLayout != null)
        {
            // The quality frame is drawn after the icon so it overlays it.
            mQuiltyLayout.Render(g, mWidth, mHeight);
        }
    }

    public override DisplayNode Clone()
    {
        if (mItemBase != null)
        {
            return new MFItem(mItemBase) { X = this.X, Y = this.Y };
        }
        // With no ItemBase the cell cannot be rebuilt, so this node's click handler is cleared and
        // null is returned.
        OnTouchClick = null;
        return null;
    }
}
