/*
 * A full-screen modal panel for confirming a purchase: it loads its layout from an XML file,
 * centres it, and looks up its controls by name. SetInfo fills in the icon, name and HTML
 * description. It also asks ItemManager for the item with the given id, showing that item's mini
 * icon next to an "X"+count label. A callback stored by SetButtonClick runs when the buy button is
 * pressed; the panel then clears it and hides. The close button only clears it and hides. Show and
 * Hide animate the root's scale between 0.1 and 1.
 */
using System;
using UnityEngine;
using CommonUI.Loader;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Layout;
using CommonUI.Editor;
using CommonUI.Node;
using CommonUI.UI;
using static MFUISystem;

public class BuyBuffPanel : MaskLayerUI
{
    private const string FILEPATH = "/ui_edit/xml/huodong/TIPS_wujinbuff.gui.xml";
    private const string PATHHEAD = "buff/";
    /// <summary>
    /// Confirm callback; OnBtnCloseClick nulls it on every close or submit, so SetButtonClick must
    /// be called again before each reuse.
    /// </summary>
    private PurchaseConfirmPanelClickEventHandle mBtnClick;
    
    public delegate void PurchaseConfirmPanelClickEventHandle(BuyBuffPanel sender);
    private UERoot mRoot;
    private UETextButton mBtnClose;
    private UETextButton mBtnSubmit;
    private UECanvas mCvsItem;
    private UELabel mLbItemName;

    private UEImageBox mImgJB;
    private UEImageBox mImgZS;
    private UELabel mLbPrice;
    private UETextBoxHtml mDescHtml;


    private GameBuff mInfo;
    public BuyBuffPanel()
    {
        // Bounds must be set before LoadFile, which reads Bounds.width and Bounds.height to put
        // the root at the screen centre.
        Bounds = new Rectangle2D(0, 0, (float)UIStage.SCREEN_WIDTH, (float)UIStage.SCREEN_HEIGHT);
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile(FILEPATH);
        // The root is shrunk to 1x1 and placed at the centre, so its children are laid out around
        // that point; FindCompment then shifts the main canvas by half its size to centre it.
        mRoot.setSize(1, 1);
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;

        AddChild(mRoot);

        Init();
    }

    private void FindCompment()
    {
        UECanvas mCvs_BuffTips = mRoot.GetUI("Cvs_bufftips") as UECanvas;
        // Negative half width and height put the canvas's middle on the root's origin; for
        // example, a 400x300 canvas goes to (-200,-150).
        mCvs_BuffTips.X = -mCvs_BuffTips.Width * 0.5f;
        mCvs_BuffTips.Y = -mCvs_BuffTips.Height * 0.5f;

        mBtnClose = mRoot.GetUI("close") as UETextButton;
        mBtnClose.OnTouchClick = OnBtnCloseClick;

        mBtnSubmit = mRoot.GetUI("Btn_buy") as UETextButton;
        mBtnSubmit.OnTouchClick = OnBtnSubmitClick;

        mCvsItem = mRoot.GetUI("daoju") as UECanvas;
        mLbItemName = mRoot.GetUI("Txt_name") as UELabel;

        mImgJB = mRoot.GetUI("Img_icon") as UEImageBox;
        mLbPrice = mRoot.GetUI("Txt_price") as UELabel;

        mDescHtml = mRoot.GetUI("Txt_desc") as UETextBoxHtml;
    }


    public void Init()
    {
        FindCompment();
    }

    public void UnInit()
    {
    }


    public override void Dispose()
    {
        mRoot = null;
        mBtnClose = null;
        mBtnSubmit = null;

        mCvsItem = null;
        mLbItemName = null;

        mImgJB = null;
        mImgZS = null;
        mLbPrice = null;

        mBtnClick = null;
        mInfo = null;
        mDescHtml = null;

        base.Dispose();
    }

    public void SetInfo(string icon, string name, string desc, int id, int num)
    {
        // Colour 0 makes MFItem skip its quality frame, so only the icon from the given folder is
        // drawn.
        MFItem mMFItem = new MFItem(icon, 0, "/Icon/buff/");
        // Clearing first stops repeated SetInfo calls from stacking icons in the slot.
        mCvsItem.RemoveAllChildren();
        mCvsItem.AddChild(mMFItem);
        mLbItemName.Text = name;

        // The shared RichTextHtml instance writes into whichever text box was set last, so it must
        // be pointed at this panel's box before SetHtmlRichText.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(mDescHtml);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(desc, String.Empty, String.Empty, String.Empty, false);

        SetCurrencyNum(id, num);
        // Show restarts the scale-in animation from 0.1 each time, and SetButtonClick calls it as
        // well.
        Show();
    }

    //根据物品ID来显示图标
    private void SetCurrencyNum(int id, int num)
    {
        // The item returned for id is used without a check, so id must resolve to a known item.
        ItemBase item = ItemManager.getInstance.getItem(id);
        Image itemImg = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
        if (mImgJB != null)
        {
            mImgJB.SetImage(itemImg);
        }
        // For num = 30 the label reads "X30".
        mLbPrice.Text = "X"+num;
    }

    public void SetInfo(GameBuff baseInfo)
    {
    }

    //获取信息
    public GameBuff GetInfo() { return mInfo; }

    public void SetButtonClick(PurchaseConfirmPanelClickEventHandle callBack) 
    { 
        mBtnClick = callBack;
        Show();
    }



    private void OnBtnSubmitClick(DisplayNode sender)
    {
        if (mBtnClick != null)
        {
            // The callback runs before the close step, because OnBtnCloseClick nulls mBtnClick.
            mBtnClick(this);
        }

        OnBtnCloseClick(null);
    }


    private void OnBtnCloseClick(DisplayNode sender)
    {
        mBtnClick = null;
        Hide();
    }


    /// <summary>
    /// Builds a GoodItemBase from the buff's fields, with the icon name prefixed by "buff/", shows
    /// it as an MFItemNew, and tints the name label by the buff's quality level.
    /// </summary>
    private void CreateMFItemAddCanvas(GameBuff gb)
    {
        mCvsItem.RemoveAllChildren();

        GoodItemBase itemBase = new GoodItemBase();
        itemBase.costType = gb.costType;
        itemBase.iconFile = PATHHEAD + gb.buffIcon;
        itemBase.name = gb.buffName;
        itemBase.qLvl = gb.buffQul;
        itemBase.price = gb.price;
        itemBase.code = gb.buffID;
        itemBase.price = gb.price;

        MFItemNew mf = new MFItemNew(itemBase);
        mCvsItem.AddChild(mf);

        mLbItemName.SetTextColor(TextConstant.GetColorByItemLv(itemBase.qLvl));
        mLbItemName.Text = gb.buffName;
    }

    /// <summary>
    /// Cost type 1 shows mImgJB and 2 shows mImgZS; any other type leaves both hidden while the
    /// price is still written as plain text.
    /// </summary>
    private void SetPrice(GameBuff baseInfo)
    {
        mImgJB.Visible = false;
        mImgZS.Visible = false;
        byte type = baseInfo.costType;
        switch (type)
        {
            case 1:
                mImgJB.Visible = true;
                break;
            case 2:
                mImgZS.Visible = true;
                break;
            default:
                break;
        }
        mLbPrice.Text = baseInfo.price + String.Empty;
    }
    /// <summary>
    /// Enables the panel and bounces the root from 0.1 to full scale over showDuration.
    /// </summary>
    public override void Show()
    {
        isShow = true;

        Enable = true;

        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1;
        action.ScaleY = 1;
        action.Duration = showDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT_BOUNCE;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// Shrinks the root back to 0.1 with a bounce; HideCallBack runs only once this animation
    /// finishes.
    /// </summary>
    public override void Hide()
    {
        isShow = false;

        mRoot.ScaleX = mRoot.ScaleY = 1;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = hideDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN_BOUNCE;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }
}
