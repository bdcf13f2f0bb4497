/*
 * Equipment draw panel. It builds its layout from a UI file, requests the draw info from
 * EquipExtractionSystem, and fills the labels, the free or paid button state and the cost icons
 * from the replies. A click on either draw button sends a draw request. The reply plays an effect
 * and then opens an item info box, and the panel's flags block closing and further draws until
 * that box closes. A countdown in Update ticks the seconds left until a free draw and switches to
 * the free state at zero.
 */
using System;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI_Unity3D.Impl;
using UnityEngine;
using CommonLang;
using Talnenia.Net;

public class MFUIEquipExtractionPanel : MaskScreenUI
{
    private UERoot mRoot = null;

    private float mUpdateInterval = 1.0f;

    private bool mBeginCount = false;

    private float mlastTime = 0;

    private int mSurplusTime = 0;

    /// <summary>
    /// Set while the draw effect plays and until the item info box closes; while set, clicks on the
    /// draw buttons send no request.
    /// </summary>
    private bool isExtraction = false;

    /// <summary>
    /// Set when a draw reply arrives and cleared when the item info box closes; while set, the
    /// close button does nothing.
    /// </summary>
    private bool isClose = false;

    private GoodItemBase mItem;

    private EquipExtractionSystem mSystem;

    public MFUIEquipExtractionPanel()
    {
        LoadFile();
    }

    //加载UI
    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/chouzhuangbei/UI_chouzhuangbei.gui.xml") as UERoot;

        Bounds = new Rectangle2D(0.0f, 0.0f, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        // Centres the root on the screen-sized bounds; Init then offsets the canvas by half its
        // size so the canvas is centred on the root.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;

        AddChild(mRoot);
        Init();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void UnInit()
    {
        // Removes the panel's handlers from the shared system so replies that arrive after
        // disposal no longer reach this panel.
        if (mSystem.OnEquipExtractionCoin != null)
        {
            mSystem.OnEquipExtractionCoin = null;
        }
        if (mSystem.OnEquipExtractionInfo != null)
        {
            mSystem.OnEquipExtractionInfo = null;
        }
    }

    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    public override uint GetID()
    {
        return 1090584575u;
    }

    public override void Init()
    {
        UECanvas canvas = mRoot.GetUI("Cvs_chouzhuangbei") as UECanvas;
        canvas.X = -canvas.Width * 0.5f;
        canvas.Y = -canvas.Height * 0.5f;

        mSystem = GameSystem.GetGameSystem<EquipExtractionSystem>();
        mSystem.OnEquipExtractionInfo = SetEquipExtractionInfo;
        mSystem.OnEquipExtractionCoin = SetEquipExtractionCoin;
        mSystem.EquipExtractionInfoRequest();

        mRoot.GetUI("close").OnTouchClick = OnClickClose;
        // Both draw buttons share one handler, and the request it sends carries no free or paid
        // flag.
        mRoot.GetUI("Btn_mianfei").OnTouchClick = OnClickCoin;
        mRoot.GetUI("Btn_shoufei").OnTouchClick = OnClickCoin;

        Show();
    }

    protected override void Update(float delatTime)
    {
        if (mBeginCount)
        {
            float now = Time.realtimeSinceStartup;
            // Ticks each time more than a second of real time has passed since the last tick,
            // unaffected by time scale. mlastTime is not reset when counting starts, so the first
            // tick can come on the very next frame. Example: with 3 seconds left it shows 2, then
            // 1, and at 0 it stops and shows the free state.
            if (now > mlastTime + mUpdateInterval)
            {
                mSurplusTime--;
                SetFreeTimeText(mSurplusTime);
                
                mlastTime = now;
            }
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void OnClickClose(DisplayNode sender)
    {
        if (!isClose)
        {
            Hide();
        }    
    }

    /// <summary>
    /// 请求抽取装备
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickCoin(DisplayNode sender)
    {
        if (!isExtraction)
        {
            mSystem.EquipExtractionCoinRequest();
        }
    }

    private void SetEquipExtractionInfo(EquipExtractionInfoResponse res)
    {
        //获得的代币数
        SetTitleText(res.goldNum);

        //装备的等级段
        SetLvText(res.minLv, res.maxLv);

        //免费时间, =0则免费
        SetFreeTimeInfo(res.freeTime);

        //价格
        SetMoneyNumText(res.moneyNum);

        //代币数及类型
        SetCoinNumText(res.coinText, res.coinType);       
    }

    private void SetEquipExtractionCoin(EquipExtractionCoinResponse res)
    {
        // Blocks closing until OnInfoBoxClose. This reply carries no gold or level data, so those
        // labels keep their earlier values.
        isClose = true;

        //物品动效
        SetItemData(res.itemData);

        //免费时间, =0则免费
        SetFreeTimeInfo(res.freeTime);

        //价格
        SetMoneyNumText(res.moneyNum);

        //代币数及类型
        SetCoinNumText(res.coinText, res.coinType);  
    }

    private void SetTitleText(int num)
    {
        UELabel txt_num = mRoot.GetUI("Txt_shuoming1") as UELabel;
        txt_num.Text = num.ToString();
    }

    private void SetLvText(int minLv, int maxLv)
    {
        UELabel txt_lv = mRoot.GetUI("Txt_dengjiduan") as UELabel;
        // Example: 10 and 20 show "10~20"; 15 and 15 show "15".
        if (minLv != maxLv)
        {
            txt_lv.Text = minLv + "~" + maxLv;
        }
        else
        {
            txt_lv.Text = minLv.ToString();
        }
    }

    private void SetFreeTimeInfo(int time)
    {
        // A positive time hides the free button, shows the paid controls and the countdown, and
        // starts counting down from that time; otherwise the free button is shown.
        if (time > 0)
        {
            mRoot.GetUI("Btn_mianfei").Visible = false;
            mRoot.GetUI("Cvs_shoufei").Visible = true;
            mRoot.GetUI("Cvs_weimianfei").Visible = true;
            mRoot.GetUI("Txt_yimianfei").Visible = false;

            mSurplusTime = time;
            mBeginCount = true;
        }
        else
        {
            mRoot.GetUI("Btn_mianfei").Visible = true;
            mRoot.GetUI("Cvs_shoufei").Visible = false;
            mRoot.GetUI("Cvs_weimianfei").Visible = false;
            mRoot.GetUI("Txt_yimianfei").Visible = true;
        }
    }

    private void SetFreeTimeText(int time)
    {
        if (time > 0)
        {
            UELabel txt_time = mRoot.GetUI("Txt_daojishi") as UELabel;
            txt_time.Text = CUtils.FormatTime(time, "hh:mm:ss");
        }
        else
        {
            // At zero or below, the countdown stops and the panel switches to the free state.
            mBeginCount = false;
            SetFreeTimeInfo(0);
        }       
    }

    private void SetMoneyNumText(int num)
    {
        UELabel txt_money = mRoot.GetUI("Txt_jiage") as UELabel;
        txt_money.Text = num.ToString();
    }

    private void SetCoinNumText(string[] coinStr, byte[] coinType)
    {
        mRoot.GetUI("Cvs_xinxi1").Visible = false;
        mRoot.GetUI("Cvs_xinxi2").Visible = false;

        // One entry fills only the second info canvas, two entries fill both in order, and any
        // other count leaves both hidden. coinType is read at the same indices, so it needs at
        // least as many entries.
        if (coinStr.Length == 1)
        {
            UECanvas cvs = mRoot.GetUI("Cvs_xinxi2") as UECanvas;
            cvs.Visible = true;
            UELabel txt_num2 = cvs.GetUI("Txt_bichu") as UELabel;
            txt_num2.Text = coinStr[0];
            SetCoinType(cvs, coinType[0]);
        }
        else if (coinStr.Length == 2)
        {
            UECanvas cvs = mRoot.GetUI("Cvs_xinxi1") as UECanvas;
            cvs.Visible = true;
            UELabel txt_num1 = cvs.GetUI("Txt_bichu") as UELabel;
            txt_num1.Text = coinStr[0];
            SetCoinType(cvs, coinType[0]);

            UECanvas cvs2 = mRoot.GetUI("Cvs_xinxi2") as UECanvas;
            cvs2.Visible = true;
            UELabel txt_num2 = cvs2.GetUI("Txt_bichu") as UELabel;
            txt_num2.Text = coinStr[1];
            SetCoinType(cvs2, coinType[1]);
        }     
    }

    private void SetCoinType(UECanvas cvs, byte type)
    {
        UEImageBox abilityImg = cvs.GetUI("Img_zizhuang") as UEImageBox;
        UEImageBox propertyImg = cvs.GetUI("Img_chengzhuang") as UEImageBox;
        // Both icons are hidden first, so a type that matches neither constant shows no icon.
        abilityImg.Visible = false;
        propertyImg.Visible = false;
        if (type == (byte)MFEquipCoinType.ABILITY_EQUIP)
        {
            abilityImg.Visible = true;
        }
        else if (type == (byte)MFEquipCoinType.PROPERTY_EQUIP)
        {
            propertyImg.Visible = true;
        }
    }

    private void SetItemData(GoodItemBase item)
    {
        mItem = item;

        UEImageBox eff = mRoot.GetUI("Effect_chouzhuangbei") as UEImageBox;
        // Without the effect node, the item tips open at once and isExtraction stays false.
        if (eff != null)
        {
            isExtraction = true;
            eff.Visible = true;
            // PlayCallback runs when this animation finishes; it hides the effect and opens the
            // tips.
            eff.PlayAnimate(0, 1, PlayCallback);
        }
        else 
        {
            ShowItemTips();
        }
        
    }

    private void PlayCallback(CommonUI.Action.IActionCompment callback)
    {
        mRoot.GetUI("Effect_chouzhuangbei").Visible = false;
        ShowItemTips();       
    }

    private void ShowItemTips()
    {
        MFItemInfoBase tips = MFItemOP.ShowItemInfoBox(mItem, mRoot.Parent);

        // The flags are cleared only from the info box's close callback, so they stay set if no
        // box is returned.
        if (tips != null)
        {
            tips.SetCloseCallBack(OnInfoBoxClose);
        }
    }

    private void OnInfoBoxClose(DisplayNode sender)
    {
        isExtraction = false;
        isClose = false;
    }

    private void OnClickAgain(DisplayNode sender)
    {
        mSystem.EquipExtractionCoinRequest();
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;

        // Opens by growing the root from 0.1 to full scale over 0.4 s at a linear rate.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.LINEAR;
        action.ActionFinishCallBack = this.ShowCallBack;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        isShow = false;

        // Resets the panel's own scale, then shrinks the root to 0.1 over 0.3 s; HideCallBack
        // closes the panel when that finishes.
        ScaleX = ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN_OUT;
        action.ActionFinishCallBack = this.HideCallBack;
        mRoot.AddAction(action);
    }

    protected override void ShowCallBack(IActionCompment sender)
    {
       
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }
}
