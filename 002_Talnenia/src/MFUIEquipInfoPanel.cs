/*
 * Shows the details of one equipment item in a popup panel. The constructor loads the layout from
 * a GUI XML file, and FindCompment looks up its controls, wires the buttons and builds the second
 * extra-property section and the rune-hole grid. SetInfo fills the header labels and the property
 * sections. It then stacks the visible sections, sizes the main canvas and places the buttons, and
 * finally sizes the scroll pane; each of these steps reads heights set by the one before. SetType
 * chooses which action buttons are visible and stores the callbacks in BtnClick1 and BtnClick2,
 * which every close path clears. Show and Hide run scale animations on the root.
 */
using System.Collections.Generic;

/// <summary>
/// Item-info panel for equipment items; it works only with GEquipItem data, and with
/// CharactorEquipPanelInfo for the strength and rune-hole extras.
/// </summary>
public class MFUIEquipInfoPanel : MFItemInfoBase
{
    private CommonUI.Editor.UI.UERoot mRoot;
    private CommonUI.Editor.UI.UECanvas mMainCanvas;
    private CommonUI.Editor.UI.UEScrollPan mScrollPan;
    private CommonUI.Editor.UI.UECanvas mCvsZB;
    private CommonUI.Editor.UI.UETextButton mBtnClose;
    private CommonUI.Editor.UI.UETextButton mShow;
    private CommonUI.Editor.UI.UETextButton mUnload;
    private CommonUI.Editor.UI.UETextButton mSell;
    private CommonUI.Editor.UI.UETextButton mLoad;
    private CommonUI.Editor.UI.UETextButton mBaptize;
    private CommonUI.Editor.UI.UECanvas mEquipIcon;
    private CommonUI.Editor.UI.UELabel mEquipName;
    private CommonUI.Editor.UI.UELabel mEquipProf;
    private CommonUI.Editor.UI.UELabel mEquipLoc;
    private CommonUI.Editor.UI.UELabel mEquipLv;
    private CommonUI.Editor.UI.UELabel mEquipCombet;
    private CommonUI.Editor.UI.UELabel mEquipPrice;
    private CommonUI.Editor.UI.UELabel mLbBindStatus;
    private CommonUI.Editor.UI.UECanvas mBasePreportyCanvas;
    /// <summary>
    /// The first extra section comes from the layout; the second is a clone of it made in
    /// FindCompment, so no control of that name exists in the layout file.
    /// </summary>
    private CommonUI.Editor.UI.UECanvas mExtra1PreportyCanvas;
    private CommonUI.Editor.UI.UECanvas mExtra2PreportyCanvas;
    private CommonUI.Editor.UI.UECanvas mXQCanvas;
    private CommonUI.Editor.UI.UECanvas mXQRoot;

    /// <summary>
    /// Name of the inner canvas inside an extra section that holds the property labels; mImgName is
    /// a child image whose height is added to the section height in SetExtra2Preporty.
    /// </summary>
    private string mCvsName = "ew_cvs";
    private string mImgName = "jb_jiantou";
    /// <summary>
    /// Height reserved below the content for the buttons. Buttons sit mButtonOffsetY above the main
    /// canvas bottom, so a 500-high main canvas puts them at Y 430.
    /// </summary>
    private int mButtonAreaHeight = 100;
    private int mButtonOffsetY = -70;
    /// <summary>
    /// Cap on the visible scroll height; content taller than this scrolls inside the pane.
    /// </summary>
    private int mMaxScrollRectHeight = 404;

    public MFUIEquipInfoPanel()
    {
        this.TouchStopHere = true;
        // Loading in the constructor means every control field is set before any other member can
        // run.
        LoadFile();
    }

    public override void Dispose()
    {
        // Drops every control reference before base disposal, so no method that touches a control
        // may run after Dispose.
        mRoot = null;
        mBtnClose = null;
        mCvsZB = null;
        mMainCanvas = null;
        mScrollPan = null;
        mEquipIcon = null;
        mEquipName = null;
        mEquipProf = null;
        mEquipLoc = null;
        mEquipLv = null;
        mEquipCombet = null;
        mEquipPrice = null;
        mBasePreportyCanvas = null;
        mExtra1PreportyCanvas = null;
        mExtra2PreportyCanvas = null;
        mXQCanvas = null;
        mXQRoot = null;
        mShow = null;
        mUnload = null;
        mSell = null;
        mLoad = null;
        mBaptize = null;
        mLbBindStatus = null;
        base.Dispose();
    }

    private void LoadFile()
    {
        mRoot = (CommonUI.Editor.UI.UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_zbxx.gui.xml");
        // Bounds cover the whole screen and the root sits at their centre, for example X 480 on a
        // 960-wide screen. SetCanvasPosition later moves the main canvas back by half its size so
        // it centres on that point.
        Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        FindCompment();
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        AddChild(mRoot);
    }

    protected override void FindCompment()
    {
        //关闭
        mBtnClose = mRoot.GetUI("close") as CommonUI.Editor.UI.UETextButton;
        mBtnClose.OnTouchClick = OnBtnCloseClick;

        mCvsZB = mRoot.GetUI("Cvs_zhuangbei") as CommonUI.Editor.UI.UECanvas;
        mMainCanvas = mRoot.GetUI("mainCanvas") as CommonUI.Editor.UI.UECanvas;
        mScrollPan = mRoot.GetUI("scrollpan") as CommonUI.Editor.UI.UEScrollPan;
        // SetScrollPanSize sets the real viewport and content sizes and calls Initialize each time
        // new info is set.
        mScrollPan.EnableElasticity = false;
        mScrollPan.Enable = false;

        mEquipIcon = mRoot.GetUI("xx_Icon") as CommonUI.Editor.UI.UECanvas;
        mEquipName = mRoot.GetUI("xx_name") as CommonUI.Editor.UI.UELabel;
        mEquipProf = mRoot.GetUI("xx_zhiyexuqiu") as CommonUI.Editor.UI.UELabel;
        mEquipLoc = mRoot.GetUI("xx_weizhi") as CommonUI.Editor.UI.UELabel;
        mEquipLv = mRoot.GetUI("xx_dengjixuqiu") as CommonUI.Editor.UI.UELabel;
        mEquipPrice = mRoot.GetUI("xx_chushousz") as CommonUI.Editor.UI.UELabel;
        mEquipCombet = mRoot.GetUI("xx_zhandoulisz") as CommonUI.Editor.UI.UELabel;
        mLbBindStatus = mRoot.GetUI("xx_bd") as CommonUI.Editor.UI.UELabel;

        mBasePreportyCanvas = mRoot.GetUI("Cvs_jiben") as CommonUI.Editor.UI.UECanvas;
        mExtra1PreportyCanvas = mRoot.GetUI("Cvs_ewai") as CommonUI.Editor.UI.UECanvas;
        // The mImgName child is hidden before cloning, so the clone is taken from a section that
        // already has it hidden. The clone starts hidden and is added to mCvsZB next to the layout
        // sections, where SetCanvasPosition stacks it.
        mExtra1PreportyCanvas.GetUI(mImgName).Visible = false;
        mExtra2PreportyCanvas = mExtra1PreportyCanvas.Clone() as CommonUI.Editor.UI.UECanvas;
        mExtra2PreportyCanvas.Visible = false;
        mCvsZB.AddChild(mExtra2PreportyCanvas);

        mXQRoot = mCvsZB.GetUI("Cvs_xq") as CommonUI.Editor.UI.UECanvas;
        // Hidden until SetInfo receives a CharactorEquipPanelInfo. InitXQCanvas adds the extra
        // hole groups once, here, so that SetXQInfo can index the children by hole index.
        mXQRoot.Visible = false;
        mXQCanvas = mCvsZB.GetUI("Cvs_xiangqian") as CommonUI.Editor.UI.UECanvas;
        InitXQCanvas(mXQCanvas);

        //按钮
        mShow = mRoot.GetUI("Btn_show") as CommonUI.Editor.UI.UETextButton;
        mUnload = mRoot.GetUI("Btn_xiexia") as CommonUI.Editor.UI.UETextButton;
        mSell = mRoot.GetUI("Btn_chushou") as CommonUI.Editor.UI.UETextButton;
        mLoad = mRoot.GetUI("Btn_zhuangbei") as CommonUI.Editor.UI.UETextButton;
        mBaptize = mRoot.GetUI("Btn_xilian") as CommonUI.Editor.UI.UETextButton;
        // Four buttons go through OnBtn1Click and BtnClick1; only mSell uses OnBtn2Click. With
        // eShowAndLoad, load therefore fires the first callback and sell the second.
        mShow.OnTouchClick = OnBtn1Click;
        mUnload.OnTouchClick = OnBtn1Click;
        mSell.OnTouchClick = OnBtn2Click;
        mLoad.OnTouchClick = OnBtn1Click;
        mBaptize.OnTouchClick = OnBtn1Click;

        mRoot.TouchPassHere = true;
        mMainCanvas.TouchPassHere = true;
    }

    public override void Init()
    {
        base.Init();
    }

    public override void UnInit()
    {
        base.UnInit();
    }

    public override uint GetID()
    {
        // Fixed identifier that this panel reports for its type.
        return 40180201u;
    }

    public override void Show()
    {
        // Input is disabled while the root grows from 0.1 to full scale over showDuration.
        // ShowCallBack runs when the action finishes.
        Enable = false;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        CommonUI.Action.ScaleAction scaleaction = new CommonUI.Action.ScaleAction() { ScaleX = 1f, ScaleY = 1f, Duration = showDuration, TransitionsType = 6 };
        scaleaction.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(scaleaction);
    }

    public override void Hide()
    {
        // Mirror of Show: it shrinks from 1 to 0.1 over hideDuration and then calls HideCallBack.
        Enable = false;
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        CommonUI.Action.ScaleAction scaleaction = new CommonUI.Action.ScaleAction() { ScaleX = 0.1f, ScaleY = 0.1f, Duration = hideDuration, TransitionsType = 5 };
        scaleaction.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scaleaction);
    }

    private void OnBtnCloseClick(CommonUI.Node.DisplayNode sender)
    {
        // Clearing the delegates after Hide means callbacks set by one SetType cannot fire on a
        // later showing that never set them.
        Hide();
        ClearInternalDelegate();
    }

    protected override void OnCloseAreaTouch()
    {
        // A null sender is fine because OnBtnCloseClick never reads it.
        OnBtnCloseClick(null);
        base.OnCloseAreaTouch();
    }

    private void OnBtn1Click(CommonUI.Node.DisplayNode sender)
    {
        // The callback gets the panel and runs before Hide and before the delegates are cleared,
        // so it can still read the panel's state.
        if (BtnClick1 != null)
        {
            BtnClick1(this);
        }
        OnBtnCloseClick(sender);
    }

    private void OnBtn2Click(CommonUI.Node.DisplayNode sender)
    {
        if (BtnClick2 != null)
        {
            BtnClick2(this);
        }
        OnBtnCloseClick(sender);
    }

    private void ClearInternalDelegate()
    {
        BtnClick1 = null;
        BtnClick2 = null;
    }

    public override void SetInfo(GoodItemBase itemInfo)
    {
        // The cast throws if the item is not a GEquipItem. SetBaseInfo must come before SetXQInfo,
        // because SetXQInfo overwrites the combat label with the panel-info value.
        GEquipItem equip = (GEquipItem)itemInfo;
        SetBaseInfo(equip);
        if (itemInfo is CharactorEquipPanelInfo)
        {
            CharactorEquipPanelInfo panelInfo = itemInfo as CharactorEquipPanelInfo;
            SetXQInfo(panelInfo);
            mXQRoot.Visible = true;
            // For character equipment the base rows include strength bonuses merged by
            // GetStrengthList; other items show their plain propList.
            setBasePreporty(GetStrengthList(panelInfo.propList, panelInfo.strengthPropList));
        }
        else
        {
            setBasePreporty(equip.propList);
            mXQRoot.Visible = false;
        }
        SetExtra1Preporty(equip, mExtra1PreportyCanvas);
        SetExtra2Preporty(equip, mExtra2PreportyCanvas);
        // Every section's visibility and height must already be set here, because the layout and
        // scroll steps read them.
        SetCanvasPosition();
        ResetAllButtonPosition();
        SetScrollPanSize();
        base.SetInfo(itemInfo);
    }

    public override void SetType(MFItemInfoBase.PanelType type, MFItemInfoBase.MFItemInfoBaseClickEventHandle callBack = null)
    {
        // Every button is hidden first, so at most one type's buttons show. This overload has no
        // eShowAndLoad case, so that type shows no button here, and it leaves BtnClick2 as it was.
        mShow.Visible = false;
        mUnload.Visible = false;
        mSell.Visible = false;
        mLoad.Visible = false;
        mBaptize.Visible = false;
        switch (type)
        {
            case MFItemInfoBase.PanelType.eShow:
                mShow.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eUnLoad:
                mUnload.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eSophn:
                mBaptize.Visible = true;
                break;
            default:
                break;
        }
        BtnClick1 = callBack;
    }

    public override void SetType(MFItemInfoBase.PanelType type, MFItemInfoBase.MFItemInfoBaseClickEventHandle callBack1, MFItemInfoBase.MFItemInfoBaseClickEventHandle callBack2)
    {
        // Same as the single-callback overload, but eShowAndLoad shows sell and load, and both
        // callbacks are replaced.
        mShow.Visible = false;
        mUnload.Visible = false;
        mSell.Visible = false;
        mLoad.Visible = false;
        mBaptize.Visible = false;
        switch (type)
        {
            case MFItemInfoBase.PanelType.eShow:
                mShow.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eUnLoad:
                mUnload.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eShowAndLoad:
                mSell.Visible = true;
                mLoad.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eSophn:
                mBaptize.Visible = true;
                break;
            default:
                break;
        }
        BtnClick1 = callBack1;
        BtnClick2 = callBack2;
    }

    private void SetCanvasPosition()
    {
        // The first extra section starts 13 units above the bottom of the base section. Each
        // visible section below it is placed under the previous one; mCvsZB ends at the last one's
        // bottom, and the main canvas adds mButtonAreaHeight. Example: base Y 0, height 120 gives
        // extra1 Y 107; with extra1 80 high and XQ 150 high, XQ Y is 187, mCvsZB is 337 and main
        // is 437.
        mExtra1PreportyCanvas.Y = mBasePreportyCanvas.Y + mBasePreportyCanvas.Height - 13f;
        if (mExtra2PreportyCanvas.Visible)
        {
            // This branch places the second section under the first from its Y and Height, without
            // checking the first section's Visible flag.
            mExtra2PreportyCanvas.Y = mExtra1PreportyCanvas.Y + mExtra1PreportyCanvas.Height;
            if (mXQRoot.Visible)
            {
                mXQRoot.Y = mExtra2PreportyCanvas.Y + mExtra2PreportyCanvas.Height;
                mCvsZB.setSize(mCvsZB.Width, mXQRoot.Y + mXQRoot.Height);
                mMainCanvas.setSize(mMainCanvas.Width, mCvsZB.Height + mButtonAreaHeight);
            }
            else
            {
                mCvsZB.setSize(mCvsZB.Width, mExtra2PreportyCanvas.Y + mExtra2PreportyCanvas.Height);
                mMainCanvas.setSize(mMainCanvas.Width, mCvsZB.Height + mButtonAreaHeight);
            }
        }
        else if (mExtra1PreportyCanvas.Visible)
        {
            if (mXQRoot.Visible)
            {
                mXQRoot.Y = mExtra1PreportyCanvas.Y + mExtra1PreportyCanvas.Height;
                mCvsZB.setSize(mCvsZB.Width, mXQRoot.Y + mXQRoot.Height);
                mMainCanvas.setSize(mMainCanvas.Width, mCvsZB.Height + mButtonAreaHeight);
            }
            else
            {
                mCvsZB.setSize(mCvsZB.Width, mExtra1PreportyCanvas.Y + mExtra1PreportyCanvas.Height);
                mMainCanvas.setSize(mMainCanvas.Width, mCvsZB.Height + mButtonAreaHeight);
            }
        }
        else if (mXQRoot.Visible)
        {
            mXQRoot.Y = mBasePreportyCanvas.Y + mBasePreportyCanvas.Height;
            mCvsZB.setSize(mCvsZB.Width, mXQRoot.Y + mXQRoot.Height);
            mMainCanvas.setSize(mMainCanvas.Width, mCvsZB.Height + mButtonAreaHeight);
        }
        else
        {
            mCvsZB.setSize(mCvsZB.Width, mBasePreportyCanvas.Y + mBasePreportyCanvas.Height);
            mMainCanvas.setSize(mMainCanvas.Width, mCvsZB.Height + mButtonAreaHeight);
        }
        // Centres the main canvas on the root origin. A 437-high canvas gets Y -218.5.
        mMainCanvas.X = -mMainCanvas.Width * 0.5f;
        mMainCanvas.Y = -mMainCanvas.Height * 0.5f;
    }

    private void ResetAllButtonPosition()
    {
        // Every button shares one Y, because SetType shows only one button set. A 437-high main
        // canvas gives Y 367.
        mShow.Y = mMainCanvas.Height + mButtonOffsetY;
        mUnload.Y = mShow.Y;
        mSell.Y = mShow.Y;
        mLoad.Y = mShow.Y;
        mBaptize.Y = mShow.Y;
    }

    private void SetScrollPanSize()
    {
        // The viewport is the content height up to 404. Content of 337 gives a 337 viewport with
        // nothing to scroll; content of 600 gives 404, with 600 as the scroll content.
        mScrollPan.setSize(mScrollPan.Width, System.Math.Min(mCvsZB.Height, (float)mMaxScrollRectHeight));
        mScrollPan.BorderSize = mScrollPan.BorderSize;
        mScrollPan.ContentHeight = mCvsZB.Height;
        mScrollPan.Initialize();
    }

    private void SetBaseInfo(GoodItemBase prop)
    {
        // A null item casts to null and the method then does nothing; any other item that is not a
        // GEquipItem throws.
        GEquipItem equip = (GEquipItem)prop;
        if (equip != null)
        {
            MFItemNew item = new MFItemNew(prop);
            item.SetIsShowNum(false);
            // Clearing the icon box first stops repeated SetInfo calls from stacking icons.
            mEquipIcon.RemoveAllChildren(true);
            mEquipIcon.AddChild(item);

            mEquipName.SetTextColor(TextConstant.GetColorByItemLv(prop.qLvl));
            mEquipName.Text = equip.name;

            Talnenia.Net.CharacterInitInfoNotify charInfo = GameData.Instance.m_Data_CharacterInfo;
            string profFormat = TextConstant.GetValue(TextConstantName.ZBXX_ZY);
            // Text is red when the item's profession differs from the current character's and
            // white otherwise. Likewise the level shows red only when it is above the character's
            // level, so an equal level stays white.
            if (equip.prof != charInfo.prof)
            {
                mEquipProf.SetTextColor(TextConstant.COLOR_RED);
            }
            else
            {
                mEquipProf.SetTextColor(TextConstant.COLOR_WHITE);
            }
            mEquipProf.Text = string.Format(profFormat, TextConstant.ConvertRoleName(equip.prof));

            if (equip.level > charInfo.lvl)
            {
                mEquipLv.SetTextColor(TextConstant.COLOR_RED);
            }
            else
            {
                mEquipLv.SetTextColor(TextConstant.COLOR_WHITE);
            }
            string levelFormat = TextConstant.GetValue(TextConstantName.ZBXX_DJ);
            mEquipLv.Text = string.Format(levelFormat, equip.level);

            string locFormat = TextConstant.GetValue(TextConstantName.ZBXX_BW);
            mEquipLoc.Text = string.Format(locFormat, TextConstant.EquipCTypeToString(equip.ctype));

            mEquipPrice.Text = equip.price + string.Empty;
            mEquipCombet.Text = string.Empty + equip.combatEffect;

            string bindText = string.Empty;
            // Bind status 0, 1 and 2 each map to their own text; any other value leaves the label
            // empty.
            switch (equip.bindStatus)
            {
                case 1:
                    bindText = TextConstant.GetValue(TextConstantName.ZBXX_BDZT_YBD);
                    break;
                case 0:
                    bindText = TextConstant.GetValue(TextConstantName.ZBXX_BDZT_WBD);
                    break;
                case 2:
                    bindText = TextConstant.GetValue(TextConstantName.ZBXX_BDZT_HDBD);
                    break;
                default:
                    break;
            }
            mLbBindStatus.Text = bindText;
        }
    }

    private void setBasePreporty(List<Talnenia.Net.Prop> ml)
    {
        List<Talnenia.Net.Prop> list = ml;
        // A null or empty list hides the whole base section. Otherwise CheckBasePreportyNode first
        // makes sure there is a text box for each property.
        if (list != null && list.Count > 0)
        {
            mBasePreportyCanvas.Visible = true;
            int propCount = list.Count;
            CheckBasePreportyNode(list);
            // Height starts at 1 and adds each shown row. Row i sits at i times its height, so
            // three 30-high rows land at 0, 30 and 60 and the canvas becomes 91 high. Spare text
            // boxes from earlier, longer lists stay but are hidden.
            float totalHeight = 1f;
            int childCount = mBasePreportyCanvas.NumChildren;
            List<CommonUI.Node.DisplayNode> children = mBasePreportyCanvas.GetChildren() as List<CommonUI.Node.DisplayNode>;
            for (int i = 0; i < childCount; i++)
            {
                if (i < propCount)
                {
                    CommonUI.Editor.UI.UETextBoxHtml textBox = children[i] as CommonUI.Editor.UI.UETextBoxHtml;
                    textBox.Y = i * textBox.Height;
                    textBox.Visible = true;
                    string propFormat = TextConstant.PropTypeToString(list[i].propKey);
                    // With no ratio and no additional value, the value goes into the property-type
                    // format and then into the ZBXX_JCSX template. The result is parsed as XML and
                    // decoded into rich text.
                    if (list[i].ratio == 0 && list[i].additionalValue == 0)
                    {
                        propFormat = TextConstant.PropTypeToString(list[i].propKey);
                        CommonUI.Display.Text.AttributedString attrStr = new CommonUI.Display.Text.AttributedString();
                        string propText = string.Format(propFormat, list[i].propValue);
                        string template = TextConstant.GetValue(TextConstantName.ZBXX_JCSX);
                        string xml = string.Format(template, propText);
                        System.Xml.XmlDocument doc = CommonLang.Xml.XmlUtil.FromString(xml);
                        attrStr.Append(CommonUI.Editor.UIEditor.Instance.DecodeAttributedString(doc));
                        textBox.RichTextLayer.SetString(attrStr);
                    }
                    else
                    {
                        propFormat = TextConstant.PropTypeToString(list[i].propKey);
                        CommonUI.Display.Text.AttributedString attrStr = new CommonUI.Display.Text.AttributedString();
                        // The property name is the type format filled with an empty string; the
                        // ZBXX_JCSXMB template gets that name, the final value and the add text.
                        string propName = string.Format(propFormat, string.Empty);
                        string template = TextConstant.GetValue(TextConstantName.ZBXX_JCSXMB);
                        // The ratio is a percentage and the cast cuts off the fraction. For a
                        // value of 200, ratio 50 and additional 10, the result is
                        // (int)(200*1.5)+10 = 310 with add text "50%+10". With ratio 0 it is 210,
                        // with add text "10".
                        float ratio = list[i].ratio / 100f;
                        int finalValue = (int)(list[i].propValue * (1f + ratio)) + list[i].additionalValue;
                        string addText = null;
                        int ratioValue = list[i].ratio;
                        if (ratioValue == 0)
                        {
                            addText = list[i].additionalValue + string.Empty;
                        }
                        else
                        {
                            addText = ratioValue + "%+" + list[i].additionalValue;
                        }
                        string xml = string.Format(template, propName, finalValue, addText);
                        System.Xml.XmlDocument doc = CommonLang.Xml.XmlUtil.FromString(xml);
                        attrStr.Append(CommonUI.Editor.UIEditor.Instance.DecodeAttributedString(doc));
                        textBox.RichTextLayer.SetString(attrStr);
                    }
                    totalHeight += textBox.Height;
                }
                else
                {
                    children[i].Visible = false;
                }
            }
            mBasePreportyCanvas.setSize(mBasePreportyCanvas.Width, totalHeight);
        }
        else
        {
            mBasePreportyCanvas.Visible = false;
        }
    }

    /// <summary>
    /// Rows are only ever added, never removed. Each missing row clones the "jb_shuxing1" box with
    /// the same anchor set on the template and the clone. Callers must pass a non-null list.
    /// </summary>
    private void CheckBasePreportyNode(List<Talnenia.Net.Prop> list)
    {
        int propCount = list.Count;
        int childCount = mBasePreportyCanvas.NumChildren;
        if (childCount < propCount)
        {
            int missing = propCount - childCount;
            for (int i = 0; i < missing; i++)
            {
                CommonUI.Editor.UI.UETextBoxHtml template = mBasePreportyCanvas.GetUI("jb_shuxing1") as CommonUI.Editor.UI.UETextBoxHtml;
                template.RichTextLayer.SetAnchor((CommonUI.Display.Text.RichTextAnchor)1);
                CommonUI.Editor.UI.UETextBoxHtml clone = template.Clone() as CommonUI.Editor.UI.UETextBoxHtml;
                clone.RichTextLayer.SetAnchor((CommonUI.Display.Text.RichTextAnchor)1);
                mBasePreportyCanvas.AddChild(clone);
            }
        }
    }

    private void SetExtra1Preporty(GEquipItem prop, CommonUI.Editor.UI.UECanvas maincanvas)
    {
    }

    /// <summary>
    /// Adds cloned labels until there is one per property; the template alternates on the loop
    /// index alone, so the first clone always comes from "ew_shuxing1".
    /// </summary>
    private void CheckExtraPreportyNode(List<Talnenia.Net.Prop> list, CommonUI.Editor.UI.UECanvas cvs)
    {
        int propCount = list.Count;
        int childCount = cvs.NumChildren;
        if (childCount < propCount)
        {
            int missing = propCount - childCount;
            for (int i = 0; i < missing; i++)
            {
                string name = i % 2 == 0 ? "ew_shuxing1" : "ew_shuxing2";
                CommonUI.Editor.UI.UELabel template = cvs.GetUI(name) as CommonUI.Editor.UI.UELabel;
                CommonUI.Editor.UI.UELabel clone = template.Clone() as CommonUI.Editor.UI.UELabel;
                cvs.AddChild(clone);
            }
        }
    }

    private void CheckExtra2PreportyNode(List<Talnenia.Net.ExtraProp> list, CommonUI.Editor.UI.UECanvas cvs)
    {
        int propCount = list.Count;
        int childCount = cvs.NumChildren;
        if (childCount < propCount)
        {
            int missing = propCount - childCount;
            for (int i = 0; i < missing; i++)
            {
                // Parity follows the clone's final child position. With 2 children and 5
                // properties, positions 2, 3 and 4 use "ew_shuxing1", "ew_shuxing2" and
                // "ew_shuxing1", which matches the even and odd pairing in SetExtra2Preporty.
                string name = (childCount + i) % 2 == 0 ? "ew_shuxing1" : "ew_shuxing2";
                CommonUI.Editor.UI.UELabel template = cvs.GetUI(name) as CommonUI.Editor.UI.UELabel;
                CommonUI.Editor.UI.UELabel clone = template.Clone() as CommonUI.Editor.UI.UELabel;
                cvs.AddChild(clone);
            }
        }
    }

    private void SetExtra2Preporty(GEquipItem prop, CommonUI.Editor.UI.UECanvas maincanvas)
    {
        // The labels live in the inner canvas named by mCvsName, while visibility and total size
        // are set on the section canvas itself.
        CommonUI.Editor.UI.UECanvas cvs = maincanvas.GetUI(mCvsName) as CommonUI.Editor.UI.UECanvas;
        List<Talnenia.Net.ExtraProp> list = prop.extraPropList;
        if (list != null && list.Count > 0)
        {
            maincanvas.Visible = true;
            int propCount = list.Count;
            CheckExtra2PreportyNode(list, cvs);
            float totalHeight = 1f;
            int childCount = cvs.NumChildren;
            List<CommonUI.Node.DisplayNode> children = cvs.GetChildren() as List<CommonUI.Node.DisplayNode>;
            int row = 0;
            for (int i = 0; i < childCount; i++)
            {
                if (i < propCount)
                {
                    CommonUI.Editor.UI.UELabel label = children[i] as CommonUI.Editor.UI.UELabel;
                    // Two labels share a row: each even index starts a new row and adds one row
                    // height. Five 24-high labels get Y 0, 0, 24, 24 and 48, giving an inner
                    // height of 1+72 = 73; the section then adds the mImgName image's height.
                    if (i % 2 == 0)
                    {
                        row++;
                        totalHeight += label.Height;
                    }
                    label.Y = (row - 1) * label.Height;
                    label.Visible = true;
                    // Label colour comes from each extra property's colour type, and its text from
                    // the property-type format filled with the value.
                    label.SetTextColor(TextConstant.GetColorByXLType(list[i].propColorType));
                    string propFormat = TextConstant.PropTypeToString(list[i].propKey);
                    label.Text = string.Format(propFormat, list[i].propValue);
                }
                else
                {
                    children[i].Visible = false;
                }
            }
            cvs.setSize(cvs.Width, totalHeight);
            maincanvas.setSize(maincanvas.Width, totalHeight + maincanvas.GetUI(mImgName).Bounds.height);
        }
        else
        {
            maincanvas.Visible = false;
        }
    }

    /// <summary>
    /// Runs once from FindCompment and adds three clones of "xqgroup". X is shifted by one width
    /// only for even i, and Y moves one group height down only when i is above 0.
    /// </summary>
    private void InitXQCanvas(CommonUI.Editor.UI.UECanvas canvas)
    {
        CommonUI.Editor.UI.UECanvas group = canvas.GetUI("xqgroup") as CommonUI.Editor.UI.UECanvas;
        for (int i = 0; i < 3; i++)
        {
            CommonUI.Editor.UI.UECanvas clone = group.Clone() as CommonUI.Editor.UI.UECanvas;
            canvas.AddChild(clone);
            if (i % 2 == 0)
            {
                clone.X = group.X + clone.Width;
            }
            if (i > 0)
            {
                clone.Y = group.Y + group.Height;
            }
        }
    }

    private void SetXQInfo(CharactorEquipPanelInfo tempInfo)
    {
        // The panel info's combat value replaces the one SetBaseInfo wrote.
        mEquipCombet.Text = string.Empty + tempInfo.combatEffect;
        List<Talnenia.Net.RuneHoleProp> holeList = tempInfo.runeHoleList;
        List<CommonUI.Node.DisplayNode> children = mXQCanvas.GetChildren() as List<CommonUI.Node.DisplayNode>;
        int childCount = children.Count;
        CommonUI.Editor.UI.UECanvas group = null;
        CommonUI.Editor.UI.UECanvas iconBox = null;
        // Every group is reset first: icons removed and group hidden. Groups without a hole entry
        // therefore stay hidden.
        for (int i = 0; i < childCount; i++)
        {
            group = children[i] as CommonUI.Editor.UI.UECanvas;
            iconBox = group.GetUI("xq_iconbox1") as CommonUI.Editor.UI.UECanvas;
            iconBox.RemoveAllChildren(true);
            group.Visible = false;
        }
        int holeCount = holeList.Count;
        for (int i = 0; i < holeCount; i++)
        {
            byte holeIndex = holeList[i].holeIndex;
            // Each holeIndex selects the child directly. It must be below the child count, or the
            // list index throws.
            group = children[holeIndex] as CommonUI.Editor.UI.UECanvas;
            SetXQGroupInfo(group, holeList[i]);
        }
    }

    /// <summary>
    /// Builds new Prop objects, so the source list is left as it is. The result has the same length
    /// and order as src, with ratio 0 unless a strength entry has the same key; if several match,
    /// the last wins. Example: src attack 100 and defence 50, with strength on attack of ratio 20
    /// and add 5, gives attack 100 with 20 and 5, and defence 50 with ratio 0.
    /// </summary>
    private List<Talnenia.Net.Prop> GetStrengthList(List<Talnenia.Net.Prop> src, List<Talnenia.Net.StrengthProp> spl)
    {
        List<Talnenia.Net.Prop> result = new List<Talnenia.Net.Prop>();
        int srcCount = src.Count;
        int strengthCount = spl.Count;
        for (int i = 0; i < srcCount; i++)
        {
            Talnenia.Net.Prop prop = new Talnenia.Net.Prop();
            prop.propKey = src[i].propKey;
            prop.propValue = src[i].propValue;
            prop.ratio = 0;
            result.Add(prop);
            for (int j = 0; j < strengthCount; j++)
            {
                if (prop.propKey == spl[j].propKey)
                {
                    prop.ratio = spl[j].ratio;
                    prop.additionalValue = spl[j].additionalValue;
                }
            }
        }
        return result;
    }

    private void SetXQGroupInfo(CommonUI.Editor.UI.UECanvas canvas, Talnenia.Net.RuneHoleProp prop)
    {
        canvas.Visible = true;
        CommonUI.Editor.UI.UECanvas iconBox = canvas.GetUI("xq_iconbox1") as CommonUI.Editor.UI.UECanvas;
        CommonUI.Editor.UI.UELabel propLabel = canvas.GetUI("xq_shuxing1") as CommonUI.Editor.UI.UELabel;
        // The icon is added only when the hole has an icon name; the box was already emptied by
        // SetXQInfo.
        if (!string.IsNullOrEmpty(prop.holeIcon))
        {
            CommonUI.Display.Image image = MFUICommon.CreateImage(prop.holeIcon, "/Icon/fuwenlei/", ".png");
            CommonUI.UI.UIImageBox imageBox = new CommonUI.UI.UIImageBox();
            if (imageBox != null)
            {
                // The image box is sized to the image's own width and height.
                imageBox.SetImage(image, new CommonUI.Gemo.Rectangle2D(image.Width, image.Height));
                iconBox.AddChild(imageBox);
            }
        }
        // Only the first property of a hole is shown; a hole with no properties shows the ZBXX_WXQ
        // text.
        if (prop.propList != null && prop.propList.Count > 0)
        {
            string propFormat = TextConstant.PropTypeToString(prop.propList[0].propKey);
            propLabel.Text = string.Format(propFormat, prop.propList[0].propValue);
        }
        else
        {
            propLabel.Text = TextConstant.GetValue(TextConstantName.ZBXX_WXQ);
        }
    }
}
