/*
 * Builds and runs a centered item-tooltip popup, loaded from a layout file and filled from either
 * a goods entry or an inventory item. The constructor loads the layout and binds its widgets once.
 * A SetInfo overload fills the icon, name, type, price and description. A SetType overload then
 * labels and places the one or two action buttons and stores their callbacks. Because the ItemBase
 * overload hides both buttons, SetType must run after it. The description and button setters each
 * resize the frame through SetBGSize(bool). Show and Hide scale the root between 0.1 and 1, and
 * pressing either action button runs its stored callback, clears both callbacks and hides.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Talnenia;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;

public class MFUIItemInfoPanelNew : MFItemInfoBase
{
    private const string CLASSTAG = "MFUIItemInfoPanelNew | ";
    protected UERoot mRoot;
    // properties
    private UECanvas mCvsProp;

    private UETextButton mBtnClose;

    private UELabel mLabelPropName;
    private UELabel mLabelPropType;
    private UELabel mLabelPropLv;
    private UELabel mLabelPropLvLabel;
    private UELabel mLabelPropPrice;
    private UELabel mLabelNotForSale;
    private UEImageBox mImgPropPrice;
    private UETextBoxHtml mHtmlItemDesc;
    private UETextBoxHtml mHtmlSignDays;

    /// <summary>
    /// Set once FindCompment has run, so that Init, which is called again from LoadFile and
    /// possibly by the UI system, does not look up the widgets and rebind their handlers a second
    /// time.
    /// </summary>
    private bool mHasFindCompment;

    private UECanvas mFrameCvs;
    private UEImageBox mBgImg;
    private UECanvas mPropertyCvs;
    private UETextButton mBtnLeft;
    private UETextButton mBtnRight;

    /// <summary>
    /// X positions of the two buttons as laid out in the file, plus a centered X for a lone button;
    /// all three are captured in FindCompment and are used by SetType to restore or center the
    /// buttons.
    /// </summary>
    private float mPositionLeft;
    private float mPositionRight;
    private float mPositionMiddle;

    public MFUIItemInfoPanelNew()
    {
        LoadFile();
    }
    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ItemInfo_New;
    }
    protected virtual void LoadFile()
    {
        // The panel covers the whole screen, and the root is placed at its center. FindCompment
        // then offsets the frame by minus half its size, so the frame's center sits on the root
        // origin and the scale animations in Show and Hide grow and shrink about the middle.
        this.Bounds = new Rectangle2D(0, 0, (float)MFUISystem.UIStage.SCREEN_WIDTH, (float)MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_daojutongyong.gui.xml");
        mRoot.X = (float)(this.Bounds.width * 0.5f);
        mRoot.Y = (float)(this.Bounds.height * 0.5f);
        mRoot.TouchPassHere = true;
        this.AddChild(mRoot);
        Init();
    }
    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }
    }

    public override void UnInit()
    {
    }
    public override bool IsDynamicUI()
    {
        return false;
    }
    public override bool IsFullScreen()
    {
        return false;
    }
    protected override void FindCompment()
    {
        UECanvas mDaojushuxingCvs = mRoot.GetUI("daojushuxing") as UECanvas;
        // Moving the frame by minus half its width and height puts its center on the root origin;
        // for example, a 400 by 300 frame is placed at (-200, -150).
        mDaojushuxingCvs.X = -mDaojushuxingCvs.Width * 0.5f;
        mDaojushuxingCvs.Y = -mDaojushuxingCvs.Height * 0.5f;
        mBtnClose = mRoot.GetUI("guanbi") as UETextButton;
        mBtnLeft = mRoot.GetUI("btnLeft") as UETextButton;
        mBtnRight = mRoot.GetUI("btnRight") as UETextButton;
        // The left button calls BtnClick1 and the right button calls BtnClick2. SetType fills
        // these callbacks, and OnBtnClick and OnBtn2Click clear them.
        mBtnLeft.OnTouchClick = OnBtnClick;
        mBtnRight.OnTouchClick = OnBtn2Click;

        mFrameCvs = mRoot.GetUI("daojushuxing") as UECanvas;
        mBgImg = mRoot.GetUI("ImgBG") as UEImageBox;
        mPropertyCvs = mRoot.GetUI("Cvs_xiangqianshuxing") as UECanvas;

        mBtnClose.OnTouchClick = OnBtnCloseClick;
        mCvsProp = mRoot.GetUI("daojutupian") as UECanvas;
        // The icon canvas is disabled here but its children are still swapped on each SetInfo
        // call.
        mCvsProp.Enable = false;
        mImgPropPrice = mRoot.GetUI("shuoming") as UEImageBox;

        mLabelPropType = mRoot.GetUI("leibiexinxi") as UELabel;
        mLabelPropPrice = mRoot.GetUI("chushoujiage") as UELabel;
        mLabelNotForSale = mRoot.GetUI("bukechushou") as UELabel;
        mLabelPropLvLabel = mRoot.GetUI("dengjixuqiu") as UELabel;
        mLabelPropLv = mRoot.GetUI("dengjixuqiushuzhi") as UELabel;
        mLabelPropName = mRoot.GetUI("daojumingcheng") as UELabel;
        mHtmlItemDesc = mRoot.GetUI("text_shuoming") as UETextBoxHtml;
        mHtmlSignDays = mRoot.GetUI("Txt_tipsnr") as UETextBoxHtml;
        mHtmlSignDays.Visible = false;
        mHasFindCompment = true;

        mPositionLeft = mBtnLeft.X;
        mPositionRight = mBtnRight.X;
        // Centers the left button inside the frame using that button's width; for example, a
        // 400-wide frame and a 120-wide button give (400 - 120) * 0.5 = 140.
        mPositionMiddle = (mDaojushuxingCvs.Width - (mBtnLeft as UITextButton).Width) * 0.5f;
    }
    public override void Dispose()
    {
        // Callbacks are cleared and references nulled; once mRoot is null, Hide returns early and
        // does nothing.
        UnInit();
        ClearInternalDelegate();
        mRoot = null;
        mCvsProp = null;
        mBtnClose = null;
        mFrameCvs = null;
        mBgImg = null;
        mPropertyCvs = null;
        mLabelPropName = null;
        mLabelPropType = null;
        mLabelPropLv = null;
        mLabelPropLvLabel = null;
        mLabelPropPrice = null;
        mLabelNotForSale = null;
        mImgPropPrice = null;
        mHtmlItemDesc = null;
        mBtnLeft = null;
        mBtnRight = null;
        base.Dispose();
    }


    /// <summary>
    /// Fills the panel from a goods entry. Unlike the ItemBase overload, it leaves the button
    /// visibility unchanged and does not resize the frame; that resizing only happens later, when
    /// SetType is called with a type other than eNull.
    /// </summary>
    public override void SetInfo(GoodItemBase itemInfo)
    {
        base.SetInfo(itemInfo);
        //item
        MFItemNew item = CreateItem(itemInfo);
        item.SetIsShowNum(false);
        CvsAddPropItem(item);
        // price
        ParsePrice(itemInfo);
        // name
        ParseName(itemInfo);
        // propType
        ParsePropType(itemInfo);
        // lv
        ParsePropLv(itemInfo);
        // itemDesc
        ParsePropDesc(itemInfo);
    }

    public override void SetInfo(ItemBase itemInfo)
    {
        // Both buttons start hidden for every item, so a SetType call made before this method
        // would have its buttons undone; SetType has to come afterwards.
        mBtnLeft.Visible = false;
        mBtnRight.Visible = false;
        SetItemIcon(itemInfo);
        SetItemName(itemInfo.getItemNameLang(), (byte)itemInfo.getItemColor());
        SetItemType((byte)itemInfo.getItemType(), itemInfo.getItemTypeLang());
        SetItemPrice(itemInfo.getItemPrice());

        // Type 5 is cast straight to EquipGem, and the panel then shows the gem's property labels
        // instead of the HTML description text.
        if (itemInfo.getItemType() == 5)
        {            //宝石镶嵌
            EquipGem equip = itemInfo as EquipGem;
            SetGemDesc(equip.getTips().gemPArray);
        }
        else
        {
            SetItemDesc(itemInfo.getTips().descLang);
        }
        base.SetInfo(itemInfo);
    }

    private void SetItemIcon(ItemBase itemData)
    {
        // The canvas is emptied first, so it holds only this item's icon even when the panel is
        // reused for another item.
        MFItem item = new MFItem(itemData);
        item.SetIsShowNum(false);
        mCvsProp.RemoveAllChildren(true); ;
        mCvsProp.AddChild(item);
    }

    private void SetItemName(string name, byte qLv)
    {
        mLabelPropName.SetTextColor(TextConstant.GetColorByItemLv(qLv));
        mLabelPropName.Text = name;
    }

    private void SetItemType(byte type, string typeName)
    {
        UECanvas typeIcon = mRoot.GetUI("Cvs_type") as UECanvas;
        // Every type marker in Cvs_type is hidden, and then only the label named "lab_type" plus
        // the numeric type is shown; for example, type 5 shows "lab_type5". If no label has that
        // name, every marker stays hidden and only the text label shows the type name.
        List<DisplayNode> typeArry = typeIcon.GetChildren() as List<DisplayNode>;
        for (int i = 0; i < typeIcon.NumChildren; i++)
        {
            typeArry[i].Visible = false;
        }
        mLabelPropType.Text = typeName;
        UELabel propType = mRoot.GetUI("lab_type" + type) as UELabel;
        if (propType != null)
        {
            propType.Visible = true;
        }
        
    }

    /// <summary>
    /// A price above zero shows the coin image and the amount. Zero or a negative price shows the
    /// not-for-sale label instead.
    /// </summary>
    private void SetItemPrice(int num)
    {
        if (num > 0)
        {
            mImgPropPrice.Visible = true;
            mLabelPropPrice.Visible = true;
            mLabelPropPrice.Text = num.ToString();
            mLabelNotForSale.Visible = false;
        }
        else
        {
            mImgPropPrice.Visible = false;
            mLabelPropPrice.Visible = false;
            mLabelNotForSale.Visible = true;
        }
    }

    private void SetItemDesc(string desc)
    {
        // The shared rich-text helper is pointed at this box before the text is set, so the two
        // calls must stay in this order.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(mHtmlItemDesc);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(desc, string.Empty, string.Empty, string.Empty, false);
        mHtmlItemDesc.Visible = true;
        mPropertyCvs.Visible = false;
        // The hidden property canvas is given the height of the rendered text, and the background
        // then reaches down to the canvas bottom. Later frame sizing in SetBGSize(bool) depends on
        // that background bottom.
        mPropertyCvs.setSize(mPropertyCvs.Width, (mHtmlItemDesc as UITextBoxHtml).RichTextLayer.ContentHeight);
        mBgImg.setSize(mBgImg.Width, mPropertyCvs.Y + mPropertyCvs.Height);
        // tmpHeight is the background bottom minus the text box bottom. For example, a background
        // at Y 10 with height 100 ends at 110, and text at Y 30 with height 120 ends at 150, so
        // tmpHeight is -40. When the text starts below the background top and tmpHeight is
        // negative, the text box height is set to 40.
        float tmpHeight = mBgImg.Y + mBgImg.Height - (mHtmlItemDesc.Y + mHtmlItemDesc.Height);
        if (mHtmlItemDesc.Y > mBgImg.Y && tmpHeight < 0)
        {
            mHtmlItemDesc.setSize(mHtmlItemDesc.Width, -tmpHeight);
        }
        SetBGSize(false);

    }

    private void SetGemDesc(List<EquipGem.GemProperty> gemProList)
    {
        mHtmlItemDesc.Visible = false;
        mPropertyCvs.Visible = true;
        // All property labels are hidden first, so labels left over from a gem with more
        // properties do not stay on screen.
        List<DisplayNode> gemArry = mPropertyCvs.GetChildren() as List<DisplayNode>;
        for (int j = 0; j < mPropertyCvs.NumChildren; j++)
        {
            gemArry[j].Visible = false;
        }

        // The property at index i goes into the label "lab_shuxing(i+1)", and each label found
        // stretches the canvas and background down to its bottom edge. Properties with no matching
        // label are skipped. An empty list leaves the canvas at its previous height.
        for (int i = 0; i < gemProList.Count; i++)
        {
            UELabel labType = mPropertyCvs.GetUI("lab_shuxing" + (i + 1)) as UELabel;
            if (labType != null)
            {
                labType.Visible = true;
                // Each line is written as the name, a plus sign and the value; for example, a
                // property named Attack with value 12 is shown as "Attack+12".
                labType.Text = gemProList[i].name + "+" + gemProList[i].value;
                mPropertyCvs.setSize(mPropertyCvs.Width, labType.Y + labType.Height);
                mBgImg.setSize(mBgImg.Width, mPropertyCvs.Y + mPropertyCvs.Height);
            }
        }
        SetBGSize(false);
    }

    private void SetBGSize(float height)
    {
        UEImageBox tmpBg = mRoot.GetUI("ImgBG") as UEImageBox;
        UECanvas tmpFarme = mRoot.GetUI("daojushuxing") as UECanvas;
        tmpBg.setSize(tmpBg.Width, height);
        tmpFarme.setSize(tmpFarme.Width, height + 70);
        mBtnLeft.Y = tmpBg.Height + 10;
        mBtnRight.Y = tmpBg.Height + 10;
    }

    private void ShowSignDay()
    {
        // Reads a format string from the game dictionary and fills its {0} placeholder with the
        // count returned by getSignDay().
        string signStr = ItemManager.getInstance.gameDictMap.getValue("signInTips", "gameDictMap1").getValue(1, "gameDictMap2");
        signStr = string.Format(signStr, getSignDay());
        mHtmlSignDays.Visible = true;
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(mHtmlSignDays);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(signStr, string.Empty, string.Empty, string.Empty, false);
    }

    /// <summary>
    /// Sets the frame height to the background bottom plus a bottom margin. The margin is 70 when
    /// buttons are shown, and in that case the sign-day text is hidden. Otherwise it is 70 when a
    /// sign-day count is positive, with that text shown, and 20 when there is nothing below the
    /// background. For example, a background at Y 20 with height 200 and a margin of 70 gives a
    /// 290-high frame, buttons at Y 230 and sign-day text at Y 240. The root is resized to match
    /// the frame.
    /// </summary>
    private void SetBGSize(bool isShowBtn)
    {
        float tmpHie = 0;
        if (isShowBtn)
        {
            tmpHie = 70;
            mHtmlSignDays.Visible = false;
        }
        else
        {
            if (getSignDay() > 0)
            {
                tmpHie = 70;
                ShowSignDay();
            }
            else
            {
                mHtmlSignDays.Visible = false;
                tmpHie = 20;
            }
        }
        mFrameCvs.setSize(mFrameCvs.Width, mBgImg.Y + mBgImg.Height + tmpHie);
        mBtnLeft.Y = mFrameCvs.Height - 60;
        mBtnRight.Y = mFrameCvs.Height - 60;
        // The sign-day Y is set whenever the count is positive, even on the button path where the
        // text has just been hidden.
        if(getSignDay() > 0)
            mHtmlSignDays.Y = mFrameCvs.Height - 50;
        mRoot.setSize(mFrameCvs.Width, mFrameCvs.Height);
    }

    /// <summary>
    /// Both buttons are first put back to their layout X, because single-button cases move the left
    /// button to the center. Every single-button case labels only the left button and centers it,
    /// while eWayFinding labels and shows both buttons. The default case, which eNull also reaches,
    /// leaves visibility and labels as they were. Only a type other than eNull resizes the frame
    /// for buttons.
    /// </summary>
    public override void SetType(PanelType type, MFItemInfoBaseClickEventHandle callBack = null)
    {
        mBtnLeft.X = mPositionLeft;
        mBtnRight.X = mPositionRight;
        switch (type)
        {
            case PanelType.eUse:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_SY));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eBuy:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_GM));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eSell:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_CS));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eShow:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZS));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eCompound:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_HC));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eWayFinding:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XL1));
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XL2));
                mBtnLeft.Visible = true;
                mBtnRight.Visible = true;
                break;
            case PanelType.eAuction:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_PM));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eCancelAuction:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_QXPM));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eForge:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_DZ));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            default:
                break;
        }
        // The right-button callback is left as it was, so a right button still visible from
        // earlier keeps any BtnClick2 set by the three-argument overload.
        BtnClick1 = callBack;
        if (type != PanelType.eNull)
        {
            SetBGSize(true);
        }
    }

    /// <summary>
    /// Two-button variant. It stores both callbacks, with the left button calling callBack1 and the
    /// right button calling callBack2. Single-button cases still center the left button and leave
    /// the right one as it was, so the right button only shows if it is already visible.
    /// </summary>
    public override void SetType(PanelType type, MFItemInfoBaseClickEventHandle callBack1, MFItemInfoBaseClickEventHandle callBack2)
    {
        mBtnLeft.X = mPositionLeft;
        mBtnRight.X = mPositionRight;
        switch (type)
        {
            case PanelType.eBuy:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_GM));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eUse:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_SY));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eSell:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_CS));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eShow:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZS));
                mBtnLeft.Visible = true;
                PositionToMiddle(mBtnLeft);
                break;
            case PanelType.eWayFinding:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XL1));
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XL2));
                mBtnLeft.Visible = true;
                mBtnRight.Visible = true;
                break;
            case PanelType.eCompoundAndInlay:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XQ));
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_HC));
                mBtnLeft.Visible = true;
                mBtnRight.Visible = true;
                break;
            // Here the left button gets the DISCHARGE text and the right button gets the upgrade
            // text, so callBack1 is bound to the DISCHARGE action.
            case PanelType.eUpgradeAndDischarge:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.DISCHARGE));
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_SJ));
                mBtnRight.Visible = true;
                mBtnLeft.Visible = true;
                break;
            case PanelType.eCompoundAndSell:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_CS));
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_HC));
                mBtnLeft.Visible = true;
                mBtnRight.Visible = true;
                break;
            case PanelType.eCell:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_CS));
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_SY));
                mBtnLeft.Visible = true;
                mBtnRight.Visible = true;
                break;
            case PanelType.eBidding:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_YKJ));
                mBtnLeft.Visible = true;
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_JB));
                mBtnRight.Visible = true;
                break;
            case PanelType.eForgeAndSell:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_CS));
                mBtnLeft.Visible = true;
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_DZ));
                mBtnRight.Visible = true;
                break;
            default:
                break;
        }
        BtnClick1 = callBack1;
        BtnClick2 = callBack2;
        if (type != PanelType.eNull)
        {
            SetBGSize(true);
        }

    }

    private MFItemNew CreateItem(GoodItemBase itemBase)
    {
        MFItemNew propItem = new MFItemNew(itemBase);
        return propItem;
    }

    private void CvsAddPropItem(MFItemNew item)
    {
        mCvsProp.RemoveAllChildren(true);
        mCvsProp.AddChild(item);
    }

    private void ParsePrice(GoodItemBase itemBase)
    {
        // The price is shown only when the item reports it can be sold. It is turned to text by
        // joining it with an empty string.
        bool canSell = itemBase.CanSell();
        if (canSell)
        {
            mImgPropPrice.Visible = true;
            mLabelPropPrice.Visible = true;
            mLabelPropPrice.Text = itemBase.price + string.Empty;
            mLabelNotForSale.Visible = false;
        }
        else
        {
            mImgPropPrice.Visible = false;
            mLabelPropPrice.Visible = false;
            mLabelNotForSale.Visible = true;
        }
    }

    private void ParseName(GoodItemBase itemBase)
    {
        mLabelPropName.SetTextColor(TextConstant.GetColorByItemLv(itemBase.qLvl));
        mLabelPropName.Text = itemBase.name;
    }

    private void ParsePropType(GoodItemBase itemBase)
    {
        mLabelPropType.Text = TextConstant.ItemPTypeToString(itemBase.ptype);
    }

    /// <summary>
    /// Level requirement rows appear only for GChestItem. The number turns red when the character's
    /// level is below the chest's level, for example 25 against 30, and white when the level is
    /// equal or higher.
    /// </summary>
    private void ParsePropLv(GoodItemBase itemBase)
    {
        if (itemBase is GChestItem)
        {
            mLabelPropLv.Visible = true;
            mLabelPropLvLabel.Visible = true;
            GChestItem chestItem = itemBase as GChestItem;
            Talnenia.Net.CharacterInitInfoNotify Data_CharacterInfo = GameData.Instance.m_Data_CharacterInfo;
            if (Data_CharacterInfo.lvl >= chestItem.level)
            {
                mLabelPropLv.SetTextColor(TextConstant.COLOR_WHITE);
            }
            else
            {
                mLabelPropLv.SetTextColor(TextConstant.COLOR_RED);
            }
            mLabelPropLv.Text = chestItem.level + string.Empty;
        }
        else
        {
            mLabelPropLv.Visible = false;
            mLabelPropLvLabel.Visible = false;
        }
    }

    private void ParsePropDesc(GoodItemBase itemBase)
    {
    }

    /// <summary>
    /// Both callbacks are dropped so that a stale handler cannot run the next time the panel is
    /// used for another item.
    /// </summary>
    private void ClearInternalDelegate()
    {
        BtnClick1 = null;
        BtnClick2 = null;
    }


    private void OnBtnCloseClick(CommonUI.Node.DisplayNode sender)
    {
        Hide();
        ClearInternalDelegate();
    }

    /// <summary>
    /// Touching outside the panel acts like the close button: it hides the panel and clears the
    /// callbacks before the base handling runs.
    /// </summary>
    protected override void OnCloseAreaTouch()
    {
        OnBtnCloseClick(null);
        base.OnCloseAreaTouch();
    }

    /// <summary>
    /// The callback runs before the callbacks are cleared and the panel is hidden. Any callback it
    /// sets again through SetType is therefore wiped by the ClearInternalDelegate call that
    /// follows.
    /// </summary>
    private void OnBtnClick(DisplayNode sender)
    {
        if (BtnClick1 != null)
        {
            BtnClick1(this);
        }
        ClearInternalDelegate();
        Hide();
    }

    private void OnBtn2Click(DisplayNode sender)
    {
        if (BtnClick2 != null)
        {
            BtnClick2(this);
        }
        ClearInternalDelegate();
        Hide();
    }

    /// <summary>
    /// GetWayFinding1 and GetCompound both return the left button; GetWayFinding2 returns the right
    /// one.
    /// </summary>
    public UETextButton GetWayFinding1()
    {
        return mBtnLeft;
    }

    public UETextButton GetWayFinding2()
    {
        return mBtnRight;
    }
    public UETextButton GetCompound()
    {
        return mBtnLeft;
    }

    /// <summary>
    /// Puts a node back at the left button's layout X captured in FindCompment.
    /// </summary>
    private void PositionToLeft(DisplayNode node)
    {
        node.X = mPositionLeft;
    }

    private void PosistionToRight(DisplayNode node)
    {
        node.X = mPositionRight;
    }

    private void PositionToMiddle(DisplayNode node)
    {
        node.X = mPositionMiddle;

    }
    /// <summary>
    /// The panel is enabled first, then the root is shrunk to 0.1 and scaled up to 1 over
    /// showDuration with expo easing. ShowCallBack runs when that animation ends.
    /// </summary>
    public override void Show()
    {
        base.Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = showDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN_OUT_EXPO;
        action.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(action);
    }
    protected override void ShowCallBack(IActionCompment sender)
    {
        base.ShowCallBack(sender);
    }
    /// <summary>
    /// The early return covers the case after Dispose, when mRoot has been set to null. Otherwise
    /// the panel is disabled at once, and the root is shrunk from 1 to 0.1 over hideDuration with
    /// back easing, after which HideCallBack runs.
    /// </summary>
    public override void Hide()
    {
        if (this == null || mRoot == null)
        {
            return;
        }
        base.Enable = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = hideDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN_OUT_BACK;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }
}
