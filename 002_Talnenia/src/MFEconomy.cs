/*
 * A 68x68 display node that shows a resource icon chosen by a type code. When the amount is above
 * 1, it also shows a count label in the bottom-right corner. The constructor maps the type to an
 * image name and loads that image into a 9-patch layout. It then builds the label, abbreviating
 * amounts above 9999. Draw paints the layouts directly, while the label is added as a child.
 * Children are not enabled for touch. Clone rebuilds a new node from the stored type and amount.
 */
using System;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Layout;
using CommonUI.Gemo;
using CommonUI.Loader;
using CommonUI.Editor;

public class MFEconomy : DisplayNode
{
    private const string IMGHEAD = "/Icon/ziyuanicon/";
    private const string IMGBOTTOM = ".png";

    private UITextField mTextField;
    private UILayout mImgLayout;
    private UILayout mQuiltyLayout;

    private int mEconomyNum;
    private byte mEconomyType;

    private const string GOLDICON = "Icon_gem_atk1";

    private float mWidth = 68;
    private float mHeight = 68;


    public MFEconomy(byte type, int num)
        : base(String.Empty)
    {
        Bounds = new Rectangle2D(0, 0, mWidth, mHeight);
        Enable = true;
        EnableChildren = false;

        mEconomyNum = num;
        mEconomyType = type;

        String mImgName = String.Empty;
        // Types 1 and 7 both use the "gold" image; any other code leaves the name empty, so no
        // icon is made and only the label can appear.
        switch (type)
        {
            case 1:
                mImgName = "gold";
                break;
            case 2:
                mImgName = "diamond";
                break;
            case 3:
                mImgName = "honor";
                break;
            case 4:
                mImgName = "exp";
                break;
            case 5:
                mImgName = "skill";
                break;
            case 6:
                mImgName = "mounts";
                break;
            case 7:
                mImgName = "gold";
                break;
            default:
				mImgName = String.Empty;
                break;
        }

        if (mImgName != String.Empty) { CreateImg(mImgName); }
        CreateTextField(num);



    }

    public override void Dispose()
    {
        mTextField = null;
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

    private void CreateImg(String name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        // The full path is the editor root + IMGHEAD + name + ".png"; for "diamond" that is root +
        // "/Icon/ziyuanicon/diamond.png".
        AbstractLoader loader = UIEditor.Instance.AddImage(name);
        if (mImgLayout == null)
        {
            // The layout is created before the image is checked, so Draw still renders it even
            // when the image fails to load.
            mImgLayout = new UILayout(UILayoutStyle.Style.STYLE_IMAGE_9PATCH);
        }
        String path = UIEditor.Instance.GetRoot() + IMGHEAD + name + IMGBOTTOM;
        Image img = loader.GetImage(path);
        if (img == null)
        {
            // A missing image raises an alert carrying the image name instead of throwing, and
            // construction continues.
            MFUIAlertManager.Instance.ShowAlertAndTips(name, "CreateGoldImg", TextConstant.GetValue(TextConstantName.BTN_COMFIRM));
            return;
        }
        Rectangle2D rect = new Rectangle2D(0, 0, (int)img.Width, (int)img.Height);
        mImgLayout.SetImage(img, UILayoutStyle.Style.STYLE_IMAGE_9PATCH, 0, rect);
    }

    private void CreateTextField(int num)
    {
        String text = String.Empty;
        if (num > 9999)
        {
            // Amounts above 9999 are shown in units of ten thousand rounded to one decimal: 12345
            // becomes 1.2345, then "1.2", then 1.2 followed by the THOUSAND text, while 99999
            // rounds to "10.0", which prints as 10.
            float tenThousands = float.Parse((num / 10000f).ToString("#0.0"));
            text = tenThousands + TextConstant.GetValue(TextConstantName.THOUSAND);
        }
        else
        {
            text = num.ToString();
        }

        // Amounts of 1 or less get no label, even though the text above was already computed.
        if (num <= 1)
        {
            return;
        }

        if (mTextField == null)
        {
            mTextField = new UITextField(text + String.Empty, 20, FontStyle.Normal);
            // The label sits at (60,62) with a bottom-right anchor, 8 and 6 pixels inside the
            // cell's corner.
            mTextField.X = mWidth - 8;
            mTextField.Y = mHeight - 6;
            mTextField.SetAnchor(Anchor.Bottom | Anchor.Right);
            AddChild(mTextField);
        }
    }

    public override void Draw(Graphics g)
    {
        if (mImgLayout != null)
        {
            // The icon is drawn first so the quality layout, when present, sits on top of it.
            mImgLayout.Render(g, mWidth, mHeight);
        }

        if (mQuiltyLayout != null)
        {
            mQuiltyLayout.Render(g, mWidth, mHeight);
        }
    }

    public override DisplayNode Clone()
    {
        // Only positive amounts can be cloned; 0 or a negative amount returns null.
        if (mEconomyNum > 0)
        {
            return new MFEconomy(mEconomyType, mEconomyNum) { X = X, Y = Y };
        }
        return null;
    }
}
