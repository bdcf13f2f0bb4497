/*
 * Builds a fashion-item tooltip from a GUI layout file and centres it on the screen. It fills the
 * tooltip from an EquipDress item: icon, name, profession, power, base properties and a
 * remaining-time line. It also shows up to two action buttons and a renew button, whose callbacks
 * are kept in the base-class fields BtnClick1, BtnClick2 and BtnClick3. The constructor loads the
 * layout and looks up the widgets. SetInfo fills the content, sizes the background and may attach
 * a suit panel, and SetType then labels the buttons, stores the callbacks and resizes for button
 * space. A button click runs its callback and then closes the panel, which plays the scale-down
 * animation, drops the two action callbacks and detaches the suit panel.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using TALMERA;
using UnityEngine;
using CommonUI.Editor;

public class MFUIFashionTipsPanel : MFItemInfoBase
{
    private UERoot mRoot;

    private UECanvas mFashionIcon;
    private UELabel mFashionName;
    private UELabel mFashionLoc;
    private UELabel mFashionTime;
    private UELabel mFashionLv;
    private UELabel mFashionProf;
    private UEImageBox mFashionTimeImg;
    private UETextButton mClose;
    private UETextButton mBtnLeft;
    private UETextButton mBtnRight;
    private UETextButton mBtnBuy;
    private UEImageBox mFrameBgImg;
    private UEImageBox mBgImg;
    private UECanvas mPropertyCvs;
    private UECanvas mAnchor;
    private List<UELabel> mFashionProperty = new List<UELabel>();

    /// <summary>
    /// These hold the buttons' layout positions, recorded in InitUI before anything moves them.
    /// Each SetType restores them, so a button centred by an earlier call does not stay centred.
    /// </summary>
    private Point2D mBtn_LeftPos;
    private Point2D mBtn_RightPos;

    /// <summary>
    /// The suit panel is created on first need and reused by later SetInfo calls. Each use re-adds
    /// it under mRoot, and closing the tooltip detaches it again.
    /// </summary>
    private EquipSuitInfoPanel mSuitPanel;

    
    public MFUIFashionTipsPanel()
        : base()
    {
        TouchStopHere = true;
        LoadFile();

    }
    private void LoadFile()
    {
        // The panel itself spans the whole screen, and the loaded root is placed at its centre
        // point.
        Bounds = new Rectangle2D(0.0f,0.0f,MFUISystem.UIStage.SCREEN_WIDTH,MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tipsnew/ShiZhuang.gui.xml");
        mRoot.X = Bounds.width*0.5f;
        mRoot.Y = Bounds.height*0.5f;
        mRoot.TouchPassHere = true;
        AddChild(mRoot);
        InitUI();
        
    }
    private void InitUI()
    {
        mBtnLeft        = mRoot.GetUI("Btn1") as UETextButton;
        mBtnRight       = mRoot.GetUI("Btn2") as UETextButton;
        mBtnBuy         = mRoot.GetUI("xufei") as UETextButton;
        mClose          = mRoot.GetUI("Close") as UETextButton;
        mAnchor = mRoot.GetUI("ShiZhuang") as UECanvas;
        // The anchor is shifted up and left by half its size so the layout is centred on the
        // root's position; for example, an anchor 400 wide gets X = -200.
        mAnchor.X = -mAnchor.Width * 0.5f;
        mAnchor.Y = -mAnchor.Height * 0.5f;
        mAnchor.TouchPassHere = true;
        
        mFrameBgImg     = mRoot.GetUI("BGK") as UEImageBox;
        mFrameBgImg.Enable = true;
        mFrameBgImg.EnableChildren = true;
        mBgImg          = mRoot.GetUI("BG") as UEImageBox;
        mPropertyCvs    = mRoot.GetUI("JBXS") as UECanvas;
        // Both buttons stay hidden until SetType labels them, and their positions are captured
        // while they are still where the layout put them.
        mBtnLeft.Visible = false;
        mBtnRight.Visible = false;
        mBtn_LeftPos = new Point2D(mBtnLeft.X,mBtnLeft.Y);
        mBtn_RightPos = new Point2D(mBtnRight.X,mBtnRight.Y);

        mBtnLeft.OnTouchClick       = new DisplayNode.TouchClickEventHandler(OnBtn1Click);
        mBtnRight.OnTouchClick      = new DisplayNode.TouchClickEventHandler(OnBtn2Click);
        mClose.OnTouchClick         = new DisplayNode.TouchClickEventHandler(OnBtnCloseClick);
        mBtnBuy.OnTouchClick        = new DisplayNode.TouchClickEventHandler(OnBtnBuyClick);
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_FashionTipsPanel;
    }
    public override void SetInfo(GoodItemBase itemInfo)
    {
        base.SetInfo(itemInfo);
    }

    public override void SetInfo(ItemBase itemInfo)
    {
        // Both buttons are hidden again here and the background is resized without button space,
        // so SetType must be called after SetInfo or its buttons and spacing are undone.
        base.SetInfo(itemInfo);
        mBtnLeft.Visible = false;
        mBtnRight.Visible = false;
        
        SetFashionProperty(itemInfo); 
        SetFashionInfo(itemInfo);
        // The item is used as an EquipDress without a null check, so callers must pass an
        // EquipDress.
        EquipDress dress = itemInfo as EquipDress;
        List<EquipItem.EquipGroupUI> nameList = dress.getTips().dressGroupNameList;
        List<EquipItem.EquipGroupUI> attrList = dress.getTips().dressGroupAttrList;
        // The suit panel is shown only when the tips carry at least one group name entry.
        if (nameList != null && nameList.Count > 0)
        {
            ShowSuitPanel(nameList, attrList, dress.getTips().dressGroupName);
        }

    }


    private void ShowSuitPanel(List<EquipItem.EquipGroupUI> groupStrList,List<EquipItem.EquipGroupUI> attrStrList,string name)
    {
        if (mSuitPanel == null) 
        {
            mSuitPanel = new EquipSuitInfoPanel();
        }
        mSuitPanel.SetSuitInfo(name, groupStrList, attrStrList);
        // The suit panel's left edge is placed at anchor X plus anchor width, beside the tooltip's
        // right edge; with X = -200 and width 400 it sits at 200.
        mSuitPanel.X = mAnchor.Bounds.width + mAnchor.X;
        mSuitPanel.Y = mAnchor.Y;
        mRoot.AddChild(mSuitPanel);
    }



    public override GoodItemBase GetInfo()
    {
        return base.GetInfo();
    }

    public override ItemBase GetItemInfo()
    {
        return base.GetItemInfo();
    }

    /// <summary>
    /// With a single callback, both the left and right button handlers get the same delegate. For
    /// eLoad, eUnLoad and eShow only the left button is shown, centred; any other type shows no
    /// button.
    /// </summary>
    public override void SetType(PanelType type, MFItemInfoBase.MFItemInfoBaseClickEventHandle callBack = null)
    {        
        mBtnLeft.SetLocation(mBtn_LeftPos.x,mBtn_LeftPos.y);
        mBtnRight.SetLocation(mBtn_RightPos.x,mBtn_RightPos.y);
        switch (type)
        {    

		case PanelType.eLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZB));
			    mBtnLeft.Visible = true;
			    setCenter(mBtnLeft);   //只展示一个按钮时，按钮居中
                break;

            case PanelType.eUnLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XX));
			    mBtnLeft.Visible = true;
			    setCenter(mBtnLeft);   //只展示一个按钮时，按钮居中
                break;
                

            case PanelType.eShow:
                    mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZS));
                    mBtnLeft.Visible = true;
                    setCenter(mBtnLeft);
                break;
            default:
                break;
        }

        BtnClick1 = callBack;
        BtnClick2 = callBack;
        // For eNone the background keeps the tighter sizing that SetInfo applied.
        if (type != PanelType.eNone)
        {  
            SetBGSize(true);
        }
    }

    /// <summary>
    /// BtnClick3 is run by the renew button (mBtnBuy), and closing the panel does not clear it.
    /// </summary>
    public void SetRenewCallBack(MFItemInfoBaseClickEventHandle callBack)
    {
        BtnClick3 = callBack;
    }
    /// <summary>
    /// Here the left button calls callBack1 and the right button calls callback2. Of the one-button
    /// types, only eLoad is centred; eUnLoad shows the left button at its layout position.
    /// </summary>
    public override void SetType(PanelType type, MFItemInfoBase.MFItemInfoBaseClickEventHandle callBack1, MFItemInfoBase.MFItemInfoBaseClickEventHandle callback2)
    {
        mBtnLeft.SetLocation(mBtn_LeftPos.x, mBtn_LeftPos.y);
        mBtnRight.SetLocation(mBtn_RightPos.x, mBtn_RightPos.y);
        switch (type)
        {      
            case PanelType.eLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZB));
			    mBtnLeft.Visible = true;
			    setCenter(mBtnLeft);   //只展示一个按钮时，按钮居中
                break;

            case PanelType.eUnLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XX));
                mBtnLeft.Visible = true;
                break;
                
            case PanelType.eRenewAndUnLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XF));
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XX));
                mBtnLeft.Visible = true;
                mBtnRight.Visible = true;
                break;
            case PanelType.eRenewAndSell:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_CS));
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XF));
                mBtnLeft.Visible = true;
                mBtnRight.Visible = true;
                break;
            case PanelType.eLoadAndSell:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_CS));
			    mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZB));
			    mBtnLeft.Visible = true;
			    mBtnRight.Visible = true;
			    break;

            case PanelType.eBuyAndTryOn:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_GM));
			    mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_SC));            
                mBtnLeft.Visible = true;
			    mBtnRight.Visible = true;
			    break;
            case PanelType.eDecompositionAndLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_FJ));
                mBtnLeft.Visible = true;
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZB));
                mBtnRight.Visible = true;
                break;
            default:
                break;
        }

        BtnClick1 = callBack1;
        BtnClick2 = callback2;
        if (type != PanelType.eNone)
        {
            SetBGSize(true);
        }


    }

    private void setCenter(UETextButton btn)
    {
        // The button is centred across the anchor's width, with the shift halving the truncated
        // difference; for example, anchor 400 and button 120 give x = 140. Y is unchanged.
        int x = (int)(mAnchor.Width - btn.Width) >> 1;
		int y = (int)btn.Y;
		btn.SetLocation(x,y);
    }
    /// <summary>
    /// Closing starts the hide animation, then clears the two action callbacks and detaches the
    /// suit panel.
    /// </summary>
    private void OnBtnCloseClick(DisplayNode sender)
    {
        Hide();
        ClearInternalDelegate();
    }
    /// <summary>
    /// The renew callback runs before the panel closes, so it still sees the current item info.
    /// </summary>
    private void OnBtnBuyClick(DisplayNode sender)
    {
        if (BtnClick3 != null)
        {
            BtnClick3(this);
        }
        OnBtnCloseClick(sender);
    }
    protected override void OnCloseAreaTouch()
    {
        OnBtnCloseClick(null);
        base.OnCloseAreaTouch();
    }

    /// <summary>
    /// The left-button callback runs first and the panel then closes, whatever the callback did.
    /// </summary>
    private void OnBtn1Click(DisplayNode sender)
    {
        if (BtnClick1 != null)
        {
            BtnClick1(this);
        }
        OnBtnCloseClick(sender);
    }
    private void OnBtn2Click(DisplayNode sender)
    {
        if (BtnClick2 != null)
        {
            BtnClick2(this);
        }
        OnBtnCloseClick(sender);
    }

    /// <summary>
    /// The suit panel is only detached here, not destroyed, so ShowSuitPanel can reuse the same
    /// instance.
    /// </summary>
    private void ClearInternalDelegate()
    {
        BtnClick1 = null;
        BtnClick2 = null;
        if (mSuitPanel != null)
        {
            mSuitPanel.RemoveFromParent(false);
        }
    }

    /// <summary>
    /// UnInit runs before base.Dispose so the widget references and the suit panel are released
    /// first.
    /// </summary>
    public override void Dispose()
	{
		UnInit();

		base.Dispose();
	}

    private void HandleGetFashionItemDone(int item, GoodItemBase prop)
    {
        SetFashionProperty(prop);
    }

    /// <summary>
    /// After this runs, the button references are null and the panel is removed from its parent, so
    /// SetInfo and SetType can no longer be used on this instance.
    /// </summary>
    public override void UnInit()
    {
        mFashionIcon = null;
        mFashionName = null;
        mFashionLoc = null;
        mFashionTime = null;
        mFashionLv = null;
        mFashionProf = null;
        mFashionTimeImg = null;
        mClose = null;
        mBtnLeft = null;
        mBtnRight = null;
        mBtnBuy = null;
        mFrameBgImg = null;
        mBgImg = null;
        mPropertyCvs = null;

        if (mSuitPanel != null)
        {
            mSuitPanel.RemoveFromParent(false);
            mSuitPanel = null;
        }
        
         
        mFashionProperty.Clear();
        base.RemoveFromParent(true);
    }

    /// <summary>
    /// The renew button is shown first and hidden only when the period is 0. A period of -1 shows
    /// the ShiXiao image and the dictionary text for -1. Otherwise, when getItemSource is true, the
    /// period is taken as hours; for example, 24 becomes 86400 seconds, shown as "1" plus the day
    /// text. In all remaining cases the time left until getItemLastTime is shown.
    /// </summary>
    private void SetFashionInfo(ItemBase itemBase)
    {
        UEImageBox shixiao = mRoot.GetUI("ShiXiao") as UEImageBox;
        UELabel faText = mRoot.GetUI("Lab_SH6") as UELabel;
        if (itemBase != null)
        {
            shixiao.Visible = false;
            SetRenewBtnShow();
            if (itemBase.getItemPeriod() == -1)
            {
                shixiao.Visible = true;
                faText.Text = ItemManager.getInstance.gameDictMap.getValue("dressTimeDesc", "gameDictMap1").getValue(-1, "gameDictMap2");
            
            }
            else if (itemBase.getItemPeriod() == 0)
            {
                faText.Text = ItemManager.getInstance.gameDictMap.getValue("dressTimeDesc", "gameDictMap1").getValue(0, "gameDictMap2");
                mBtnBuy.Visible = false;
            }
            else if (itemBase.getItemSource() == true)
            {
                faText.Text = FormattedTime(itemBase.getItemPeriod() * 3600);

            }
            else
            {
                int restTime = 0;

                restTime = GetRestTime(itemBase.getItemLastTime());
                faText.Text = FormattedTime(restTime);
            }

        }
    }

    public void SetRenewBtnShow(bool isShow = true)
    {
        mBtnBuy.Visible = isShow;
    }
    public int GetRestTime(DateTime time)
    {
        // The difference from now is rounded to whole milliseconds, away from zero, then scaled to
        // seconds and truncated; for example, 90500.4 ms gives 90500 and then 90 seconds.
        long ticks = (long)Math.Round((time - DateTime.Now).TotalMilliseconds, MidpointRounding.AwayFromZero);
        int restTime = (int)(ticks * 0.001f);
        // A time already in the past is clamped to 0, which FormattedTime shows as zero seconds.
        if (restTime < 0)
        {
            restTime = 0;
        }
        return restTime;
    }
    private void SetFashionProperty(GoodItemBase prop)
    {
        if (prop != null)
        {
            GFashionItem p = (GFashionItem)prop;
            MFItemNew icon = new MFItemNew(prop);
            icon.SetIsShowNum(false);
            mFashionIcon.RemoveAllChildren(true);
            mFashionIcon.AddChild(icon);
            mFashionName.Text = p.name;
            mFashionLoc.Text = TextConstant.ItemPTypeToString(p.ptype);


            // The level turns red when it is above the character's level. The profession turns red
            // when it differs from the character's.
            if (p.level > GameData.Instance.m_Data_CharacterInfo.lvl)
            {
                mFashionLv.SetTextColor(TextConstant.COLOR_RED);
            }
            else
            {
                mFashionLv.SetTextColor(TextConstant.COLOR_WHITE);
            }


            if (p.prof == GameData.Instance.m_Data_CharacterInfo.prof)
            {
                mFashionProf.SetTextColor(TextConstant.COLOR_WHITE);
            }
            else
            {
                mFashionProf.SetTextColor(TextConstant.COLOR_RED);
            }

            mFashionLv.Text = "" + p.level;
            mFashionProf.Text = TextConstant.ConvertRoleName(p.prof);
            // Labels beyond the item's property count are blanked, so values from an earlier item
            // do not linger.
            for (int i = 0; i < mFashionProperty.Count; i++)
            {
                if (i < p.propList.Count)
                {
                    mFashionProperty[i].Text = string.Format(TextConstant.PropTypeToString(p.propList[i].propKey), p.propList[i].propValue);
                }
                else
                {
                    mFashionProperty[i].Text = string.Empty;
                }

            }
        }
    }
    private void SetFashionProperty(ItemBase item)
    {
        // Like the other overload, this requires an EquipDress, because its tips are read without
        // a null check.
        EquipDress dress = item as EquipDress;
        MFItem icon = new MFItem(item);
        icon.SetIsShowNum(false);
        UECanvas mIcon = mRoot.GetUI("Cvs_SH1") as UECanvas;
        mIcon.RemoveAllChildren(true);
        mIcon.AddChild(icon);
        UELabel nameText = mRoot.GetUI("ZBMC_Lab1") as UELabel;
        nameText.Text = item.getItemNameLang();
        nameText.SetTextColor(TextConstant.GetColorByItemLv((byte)item.getItemColor()));
        CharacterInitInfoNotify _mineInfo = RoleDataManager.getInstance().characterInfo;
        UELabel profText = mRoot.GetUI("Lab_SH4") as UELabel;
        // A tip profession of 0 is never shown in red, even when it does not match the player's
        // profession.
        if (dress.getTips().prof != _mineInfo.prof && dress.getTips().prof != 0)
        {
            profText.SetTextColor(TextConstant.COLOR_RED);
        }
        else
        {
            profText.SetTextColor(TextConstant.COLOR_TUHUANG);
        }
        profText.Text = dress.getTips().profLang;
        ((UELabel)mRoot.GetUI("Lab_SX1")).Text = dress.getTips().power.ToString();
        List<EquipDress.EquipDressBaseProperty> list = dress.getTips().basePList;
        // The layout must provide labels Lab_JBXS1 up to the number of base properties. Each pass
        // grows the property canvas down to the bottom of the current label, and then grows the
        // background image to the bottom of that canvas.
        for (int i = 0; i < list.Count; i++)
        {
            UELabel label = mRoot.GetUI("Lab_JBXS" + (i + 1)) as UELabel;
            
            label.Text = list[i].name + "+" + list[i].baseP;
            label.Visible = true;
            mPropertyCvs.setSize(mPropertyCvs.Width, label.Y + label.Height);
            mBgImg.setSize(mBgImg.Width, mPropertyCvs.Y + mPropertyCvs.Height);
        }
        // The frame is sized here without button space; SetType later adds that space when a
        // button type is set.
        SetBGSize(false);
        
    }

    /// <summary>
    /// The frame height is the bottom of the background image plus 70 with buttons or 20 without.
    /// Buttons sit 60 above the frame's bottom. For example, bg Y 10 and height 300 give a frame of
    /// 380 with buttons at 320, and the root takes the frame's size.
    /// </summary>
    private void SetBGSize(bool isShowBtn)
    {
        float spaceY = 0;
        if (isShowBtn)
        {
            spaceY = 70;
        }
        else 
        {
            spaceY = 20;
        }
               
        mFrameBgImg.setSize(mFrameBgImg.Width, mBgImg.Y + mBgImg.Height + spaceY);

        mBtnLeft.Y = mFrameBgImg.Height - 60;
        mBtnRight.Y = mFrameBgImg.Height - 60;
        mRoot.setSize(mFrameBgImg.Width, mFrameBgImg.Height);
    }



    /// <summary>
    /// Each copy of the first property label is placed at the template's Y multiplied by (i + 1),
    /// so its spacing depends on that template offset.
    /// </summary>
    private void ClonePropertyLabel(int count)
    {
        UECanvas cvs = mRoot.GetUI("JBXS") as UECanvas;  
        UELabel tempLabel = mRoot.GetUI("Lab_JBXS1") as UELabel;
        for (int i = 0; i < count; i++)
        {
            UELabel label = tempLabel.Clone() as UELabel;
            label.Name = "pro" + i;
            label.SetLocation(label.X, label.Y * (i + 1));
            cvs.AddChild(label);
        }
    }

    /// <summary>
    /// Only the largest non-zero unit is shown, followed by the dictionary entry for that unit's
    /// key. For example, 90061 seconds gives "1" and key 1, 3700 seconds gives "1" and key 2, and 0
    /// gives "0" and key 4.
    /// </summary>
    private string FormattedTime(int seconds)
    {
        TimeSpan t = new TimeSpan(0, 0, seconds);
        if (t.Days > 0)
        {
            return t.Days + ItemManager.getInstance.gameDictMap.getValue("dressTimeDesc", "gameDictMap1").getValue(1, "gameDictMap2");
        }
        else if (t.Hours > 0)
        {
            return t.Hours + ItemManager.getInstance.gameDictMap.getValue("dressTimeDesc", "gameDictMap1").getValue(2, "gameDictMap2");
        }
        else if (t.Minutes > 0)
        {
            return t.Minutes + ItemManager.getInstance.gameDictMap.getValue("dressTimeDesc", "gameDictMap1").getValue(3, "gameDictMap2");
        }
        else
        {
            return t.Seconds + ItemManager.getInstance.gameDictMap.getValue("dressTimeDesc", "gameDictMap1").getValue(4, "gameDictMap2");
        }
    }

    /// <summary>
    /// The root starts at scale 0.1 and grows to 1 over showDuration, and ShowCallBack runs when
    /// the action finishes.
    /// </summary>
    public override void Show()
    {
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;

        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = showDuration;
        action.ActionFinishCallBack = new ActionBase.ActionFinishHandler(ShowCallBack);
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.FADE_OUT;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// This mirrors Show: Enable is turned off at once, and the root shrinks from scale 1 to 0.1
    /// over hideDuration before HideCallBack runs.
    /// </summary>
    public override void Hide()
    {
        if (this == null || mRoot == null)
        {
            return;
        }

        Enable = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;

        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = hideDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.JAUNT_IN;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }
}
