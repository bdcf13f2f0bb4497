/*
 * Runs a full-screen divination result screen: it asks the divine system for a draw, waits for the
 * server's reply, then animates each drawn item into a grid slot one at a time before showing the
 * total reward and the buttons to draw again. On construction the screen builds its layout from a
 * GUI file, subscribes to the system's reply event, prepares ten reusable item canvases and a
 * pop-up effect container, and sends the first request. Each reply fills drawoffIds, and mIndex
 * walks through them. Action-finish callbacks pass control from one item to the next, and an item
 * with an effect first plays a zoom-in pop-up that closes after 0.4 seconds or on a click. UnInit
 * must run on disposal to drop the event subscription and the cloned canvases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talnenia;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
using CommonUI.Editor;

public class MFUIDivineResult : MaskScreenUI
{
    /// <summary>
    /// Path of the GUI layout file that LoadFile builds mRoot from.
    /// </summary>
    private const string cRoothPathName = "/ui_edit/xml/zhanbu/UI_jiangli.gui.xml";
    private UERoot mRoot;
    private DivineSystem mDivineSystem;

    /// <summary>
    /// Only stores the settings and calls LoadFile. LoadFile calls Init, so building the screen
    /// also sends the first draw request. isG1Free skips the coin check for a single coin draw.
    /// </summary>
    public MFUIDivineResult(kDivineType kType, bool isG1Free = false)
    {
        mIsG1Free = isG1Free;
        mDivineType = kType;
        isUpdate = false;
        LoadFile();
    }

    private bool mHasFindCompment;
    private kDivineType mDivineType;

    //闪光背景
    private UEImageBox mStartImage;
    private UECanvas mItemcanvas;
    private UEImageBox mStoneImg;
    private UELabel mStoneText;

    /// <summary>
    /// Template for the pop-up effect. It stays hidden, and only its clone mRealEffectShow is ever
    /// shown and animated.
    /// </summary>
    private UECanvas mEffectShow; //主城弹出特效表演用容器
    /// <summary>
    /// Full-screen catcher that is made visible during a pop-up so that a tap closes the effect
    /// early.
    /// </summary>
    private UECanvas mFullScren4Click; //用于接收点击的画布
    private UECanvas mRealEffectShow; //真实容器
    private UECanvas mEffectCanvas; //真实容器

    private UEImageBox mEffectImg;
    private UEImageBox mMountImg;

    /// <summary>
    /// Set when the pop-up has finished scaling in. While it is true, Update counts from startTime
    /// and closes the pop-up after 0.4 seconds.
    /// </summary>
    private bool isUpdate;
    private float startTime;
    private bool mIsG1Free;

    /// <summary>
    /// Horizontal start point from which each drawn item begins its move into its slot.
    /// </summary>
    private float mStartImageX;
    private float mStartImageY;

    private UETextButton div1;
    private UETextButton div10;
    private UETextButton closeButton;
    private UEImageBox mImage1;
    private UEImageBox mImage10;
    private UELabel mNumText1;
    private UELabel mNumText10;

    /// <summary>
    /// Builds mRoot and, when the screen is larger than the root canvas in stage units, adds a
    /// covering background canvas before running Init.
    /// </summary>
    private void LoadFile()
    {
        Visible = false;

        mRoot = UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;
        AddChild(mRoot);

        var canvasRoot = mRoot.GetUI("Cvs_jiangli") as UECanvas;

        // Ratio of the screen size, in stage units, to the root canvas size. A value above 1 means
        // the canvas does not fill that axis.
        var StageScreenScaleX = UnityEngine.Screen.width/MFUISystem.UIStage.StageScale/canvasRoot.Width;
        var StageScreenScaleY = UnityEngine.Screen.height/MFUISystem.UIStage.StageScale/canvasRoot.Height;
        var setScale = 0f;
        // Example: with a 1920x1080 screen, stage scale 1 and a 960x640 canvas, the ratios are 2
        // and 1.6875, so setScale is 2, the new canvas is 1920x1280 and Y is shifted up by an
        // extra (1280-1080)/2 = 100 so it stays centered.
        if (StageScreenScaleX > 1 || StageScreenScaleY > 1)
        {
            var canvas = new UECanvas();
            canvas.Layout.SetInfo(canvasRoot.Layout);
            // Inserted at index 0 of the same parent so it sits behind the original canvas. It
            // copies that canvas's layout, and the original canvas's layout is then cleared.
            canvasRoot.Parent.AddChildAt(canvas, 0);
            setScale = StageScreenScaleX > StageScreenScaleY ? StageScreenScaleX : StageScreenScaleY;
            canvas.setSize(canvasRoot.Width*setScale, canvasRoot.Height*setScale);
            canvas.X = -MFUISystem.UIStage.StageOffsetX -(canvas.Width - UnityEngine.Screen.width /MFUISystem.UIStage.StageScale)/2;
            canvas.Y = -MFUISystem.UIStage.StageOffsetY - (canvas.Height - UnityEngine.Screen.height/MFUISystem.UIStage.StageScale)/2;
            canvas.Layout.Style = UILayoutStyle.Style.AnchorMiddleCenter;
            canvasRoot.Layout = null;
        }
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_DivineResult;
    }

    /// <summary>
    /// Wires the reply event before any request goes out, so the server's answer always reaches
    /// HandlerDoDivine.
    /// </summary>
    public override void Init()
    {
        mDivineSystem = GameSystem.GetGameSystem<DivineSystem>();
        mDivineSystem.OnDoDivine += HandlerDoDivine;
        //初始化，发送协议

        FindCompment();
        InitItemCanvasAndEffectShow();
        Show();
        
        // A single coin draw is checked against the coin cost unless it is the free one, and a ten
        // coin draw is always checked. Diamond draws and the free single draw are requested
        // directly.
        if ((mDivineType == kDivineType.kDivineCoin && !mIsG1Free) || mDivineType == kDivineType.kDivineCoinTen)
        {
            var res = new Dictionary<int, int>();
            if (mDivineType == kDivineType.kDivineCoin)
            {
                // Cost maps hold the item id at index 0 and the amount at index 1. If the player
                // lacks the cost, the screen removes itself instead of requesting.
                res.Add(mDivineSystem.drawoffCoinCostMap[0], mDivineSystem.drawoffCoinCostMap[1]);
            }
            else
            {
                res.Add(mDivineSystem.drawoffCoinCostTenMap[0], mDivineSystem.drawoffCoinCostTenMap[1]);
            }
            RoleDataManager.getInstance().checkStuffIsEnough(res, () => mDivineSystem.RequestDivine(mDivineType),
                () => RemoveFromParent(false));
        }
        else
        {
            mDivineSystem.RequestDivine(mDivineType);
        }
    }

    /// <summary>
    /// Looks up the named widgets, attaches the click handlers and hides the buttons until a draw
    /// has finished.
    /// </summary>
    protected override void FindCompment()
    {
        div1 = mRoot.GetUI("Btn_buy1") as UETextButton;
        div1.OnTouchClick = OnClick_AgainOne;
        div1.Visible = false;

        div10 = mRoot.GetUI("Btn_buy10") as UETextButton;
        div10.OnTouchClick = OnClick_AgainTen;
        div10.Visible = false;

        closeButton = mRoot.GetUI("Btn_close") as UETextButton;
        closeButton.OnTouchClick = OnClick_Close;
        closeButton.Visible = false;

        mEffectShow = mRoot.GetUI("Cvs_huanshou") as UECanvas;
        mEffectShow.Visible = false;
        mFullScren4Click = mRoot.GetUI("Cvs_dianji") as UECanvas;
        mFullScren4Click.OnTouchClick = OnClick_EffectShow;


        mStartImage = mRoot.GetUI("Img_zhanbu") as UEImageBox;
        mItemcanvas = mRoot.GetUI("Cvs_item") as UECanvas;
        // mStartImageX is offset by a quarter of the item canvas width from the start image.
        // mStartImageY is computed here too, but placement code uses mStartImage.Y directly.
        mStartImageX = mStartImage.X + mItemcanvas.Width*0.25f;
        mStartImageY = mStartImage.Y + mItemcanvas.Width*0.25f;

        mStoneImg = mRoot.GetUI("Img_txtbg") as UEImageBox;
        mStoneText = mRoot.GetUI("Txt_putongjiangli") as UELabel;

        ShowGorD();
    }

    //设置底部刷新消耗值
    void ShowGorD()
    {
        mImage1 = mRoot.GetUI("Img_icon1") as UEImageBox;
        mImage10 = mRoot.GetUI("Img_icon2") as UEImageBox;
        mNumText1 = mRoot.GetUI("Txt_num1") as UELabel;
        mNumText10 = mRoot.GetUI("Txt_num2") as UELabel;

        if (mDivineType == kDivineType.kDivineCoin || mDivineType == kDivineType.kDivineCoinTen)
        {
            var item = ItemManager.getInstance.getItem(mDivineSystem.drawoffCoinCostMap[0]);
            var image1 = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
            var inRect = new Rectangle2D(0.0f, 0.0f,
                image1.Width, image1.Height);
            mImage1.SetImage(image1, inRect);
            mNumText1.Text = mDivineSystem.drawoffCoinCostMap[1].ToString();
            item = ItemManager.getInstance.getItem(mDivineSystem.drawoffCoinCostTenMap[0]);
            var image10 = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
            var imRect = new Rectangle2D(0.0f, 0.0f,
                image10.Width, image10.Height);
            mImage10.SetImage(image10, imRect);
            mNumText10.Text = mDivineSystem.drawoffCoinCostTenMap[1].ToString();
            div1.UserData = kDivineType.kDivineCoin;
            div10.UserData = kDivineType.kDivineCoinTen;
        }
        else
        {
            var item = ItemManager.getInstance.getItem(mDivineSystem.drawoffDiamondCostMap[0]);
            var image = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
            var inRect = new Rectangle2D(0.0f, 0.0f,
                image.Width, image.Height);
            mImage1.SetImage(image, inRect);
            mNumText1.Text = mDivineSystem.drawoffDiamondCostMap[1].ToString();
            item = ItemManager.getInstance.getItem(mDivineSystem.drawoffDiamondCostTenMap[0]);
            var image10 = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
            var inRect10 = new Rectangle2D(0.0f, 0.0f,
                image10.Width, image10.Height);
            mImage10.SetImage(image10, inRect10);
            mNumText10.Text = mDivineSystem.drawoffDiamondCostTenMap[1].ToString();
            div1.UserData = kDivineType.kDivineDiamond;
            div10.UserData = kDivineType.kDivineDiamondTen;
        }

        // Cost icons and numbers stay hidden until ShowMagicStoneResult reveals them with the
        // buttons.
        mImage1.Visible = false;
        mImage10.Visible = false;
        mNumText1.Visible = false;
        mNumText10.Visible = false;
    }

    /// <summary>
    /// Clones the item template ten times, which caps how many results can be shown. It also clones
    /// the effect template into the container that is actually animated.
    /// </summary>
    private void InitItemCanvasAndEffectShow()
    {
        mItemcanvas.Visible = false;
        for (int i = 0; i < 10; i++)
        {
            var itemCanvas = mItemcanvas.Clone() as UECanvas;
            itemCanvas.Visible = false;
            itemCanvas.X = mStartImageX;
            itemCanvas.Y = mStartImage.Y;
            mRoot.AddChild(itemCanvas);
            itemCanvasList.Add(itemCanvas);
        }

        mRealEffectShow = mEffectShow.Clone() as UECanvas;
        mRealEffectShow.Visible = false;
        mFullScren4Click.Visible = false;
        mRoot.AddChild(mRealEffectShow);
        mEffectImg = mRealEffectShow.GetUI("Eff_huanshou") as UEImageBox;
        mEffectImg.Visible = true;
        mMountImg = mRealEffectShow.GetUI("Img_huanshou") as UEImageBox;
        mMountImg.Visible = true;
        mEffectCanvas = mRealEffectShow.GetUI("Cvs_huanshoueffect") as UECanvas;

        // Gives the container full-screen bounds so that resetEffectShowPos can center it from its
        // bounds.
        mRealEffectShow.Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH,
            MFUISystem.UIStage.SCREEN_HEIGHT);
        resetEffectShowPos();
    }

    /// <summary>
    /// Puts the pop-up container at the screen center and shifts the inner effect canvas back by
    /// half its size, so its center sits on the container's origin. This runs again before each
    /// pop-up because the move-out animation moves the container toward a slot.
    /// </summary>
    private void resetEffectShowPos()
    {
        mRealEffectShow.X = mRealEffectShow.Bounds.width*0.5f;
        mRealEffectShow.Y = mRealEffectShow.Bounds.height*0.5f;

        mEffectCanvas.X = -mEffectCanvas.Width*0.5f;
        mEffectCanvas.Y = -mEffectCanvas.Height*0.5f;
    }

    //重置再来一次效果
    private void RestDivineAndItem()
    {
        div1.Visible = false;
        div10.Visible = false;
        closeButton.Visible = false;
        mStoneImg.Visible = false;
        mStoneText.Visible = false;
        mStartImage.Visible = true;
        mImage1.Visible = false;
        mImage10.Visible = false;
        mNumText1.Visible = false;
        mNumText10.Visible = false;

        ResetItemCanvas();
    }

    private void ResetItemCanvas()
    {
        for (int i = 0; i < itemCanvasList.Count; i++)
        {
            var item = itemCanvasList[i];
            item.GetUI("Eff_item").Visible = false;
            item.Visible = false;
        }
        // Resetting mIndex here means the next reply's items fill slots from the first canvas
        // again.
        mIndex = 0;
    }

    /// <summary>
    /// Detaches every clone that InitItemCanvasAndEffectShow added to mRoot. Only UnInit calls it.
    /// </summary>
    private void RemoveItemCanvas()
    {
        for (int i = 0; i < itemCanvasList.Count; i++)
        {
            var item = itemCanvasList[i];
            item.RemoveFromParent(false);
        }
        mRealEffectShow.RemoveFromParent(false);
    }

    List<UECanvas> itemCanvasList = new List<UECanvas>();

    /// <summary>
    /// Draw ids from the latest reply, in server order, including ids missing from drawoffMap.
    /// </summary>
    List<int> drawoffIds = new List<int>();
    private int mStoneId;
    private int mIndex;
    private int magicStoneCount;
    private bool isAction = false;
    /// <summary>
    /// Sums the reward count (element 3 of each entry's drawoff item) across the reply and takes
    /// the stone id from the first entry only. Unknown ids are logged and add nothing, but they are
    /// still kept in drawoffIds, so they keep their slot index.
    /// </summary>
    private void countStoneCount(DivineResponse response)
    {
        magicStoneCount = 0;
        drawoffIds.Clear();
        var count = response.drawoffIds.Count();
        for (int i = 0; i < count; i++)
        {
            var drawoffId = response.drawoffIds[i];
            var drawOffData = DictionaryTools.getValue(ItemManager.getInstance.drawoffMap, drawoffId, null);
            if (drawOffData == null)
            {
                DEBUG.LogError("err draw offfId");
            }
            else
            {
                if (i == 0)
                    mStoneId = drawOffData.GetStoneKey();
                var drawoffNum = drawOffData.GetDrawoffItem();
                magicStoneCount += drawoffNum[3];
            }
            drawoffIds.Add(drawoffId);
        }
    }

    //服务器返回结果时调用
    public void HandlerDoDivine(DivineResponse response)
    {
        if (response.Opt() == 0)
        {
            // isAction blocks item info pop-ups until every item has been shown.
            isAction = true;
            Visible = true;
            mIndex = 0;
            countStoneCount(response);
            // Tries to start with the first item's pop-up effect. When the first item has no
            // effect, or the list is empty, the items begin moving at once. With an empty list,
            // DoDivineMove goes straight to the result.
            var showRes = StartShowEffect();
            if (showRes == false)
            {
                mStartImage.Visible = true;
                DoDivineMove();
            }
        }
        else
        {
            Visible = false;
            RemoveFromParent(false);
        }
    }

    /// <summary>
    /// Final step of the sequence: shows the reward message with the stone id and total count,
    /// reveals the repeat and close buttons, and re-enables item info clicks.
    /// </summary>
    private void ShowMagicStoneResult()
    {
        mStartImage.Visible = false;
        var msg = new Message(60300174, new[] {mStoneId.ToString(), magicStoneCount.ToString()});
        HerosPrompt.Prompt(msg, null, null, false);
        div1.Visible = true;
        div10.Visible = true;
        closeButton.Visible = true;
        mImage1.Visible = true;
        mImage10.Visible = true;
        mNumText1.Visible = true;
        mNumText10.Visible = true;
        isAction = false;
    }

    /// <summary>
    /// Puts one drawn item into a slot canvas, sets it at the start position, shows it and colors
    /// its name by item color. It returns false and leaves the canvas unchanged when the id is not
    /// in drawoffMap. Callers ignore the result and still animate that canvas.
    /// </summary>
    private bool FillItemData(UECanvas canvas, int drawoffId)
    {
        var drawoffData = DictionaryTools.getValue(ItemManager.getInstance.drawoffMap, drawoffId, null);
        if (drawoffData == null)
        {
            return false;
        }
        ItemBase itemBase = ItemManager.getInstance.getItem(drawoffData.GetDrawoffKey());
        itemBase.setItemNum(drawoffData.GetDrawoffNum());
        var itemCanvas = canvas.GetUI("Cvs_item1") as UECanvas;
        // Removes the previous item's widget so the reused canvas holds only the current one.
        itemCanvas.RemoveAllChildren(true);
        var tamplate = new MFItem(itemBase);
        tamplate.OnTouchBegin = OnItemClick;
        itemCanvas.AddChild(tamplate);
        canvas.X = mStartImageX;
        canvas.Y = mStartImage.Y;
        canvas.Visible = true;

        var label = canvas.GetUI("Txt_name1") as UELabel;
        label.Text = itemBase.getItemNameLang();
        int color = itemBase.getItemColor();
        label.SetTextColor(TextConstant.GetColorByItemLv((byte) color));

        SoundManager.GetInstance().PlaySound("shortcutOneBgs");
        return true;
    }

    /// <summary>
    /// Shared lock taken by the click, move and move-out paths.
    /// </summary>
    private object m_MsgLock = new object();

    /// <summary>
    /// Opens the pop-up for an item with an effect image. The container grows from 0.1 to full size
    /// in 0.25 seconds, and when it finishes, FadeInEffectFinishCB starts the 0.4 second wait. It
    /// returns false when there is no effect name, so the caller falls back to moving the item
    /// normally.
    /// </summary>
    private bool DoScaleInEffectShow(DrawoffCsv drawoff)
    {
        string effectName = drawoff.drawoffEffect;
        if (effectName == null)
        {
            return false;
        }
        resetEffectShowPos();
        mRealEffectShow.Visible = true;
        mFullScren4Click.Visible = true;
        mRealEffectShow.ScaleX = mRealEffectShow.ScaleY = 0.1f;
        var scaleAction = new ScaleAction();
        scaleAction.ScaleX = 1.0f;
        scaleAction.ScaleY = 1.0f;
        scaleAction.Duration = 0.25f;
        scaleAction.TransitionsType = 6;
        scaleAction.ActionFinishCallBack = FadeInEffectFinishCB;
        mRealEffectShow.AddAction(scaleAction);

        var image = MFUICommon.CreateImage(effectName, "/dynamic/huanshou/", ".png");
        mMountImg.SetImage(image, null);
        // Single draws play one sound and ten draws play another.
        if (mDivineType == kDivineType.kDivineCoin || mDivineType == kDivineType.kDivineDiamond)
        {
            SoundManager.GetInstance().PlaySound("shortcutBgs");
        }
        else
        {
            SoundManager.GetInstance().PlaySound("shortcutTenBgs");
        }
        return true;
    }

    /// <summary>
    /// Checks only the item at mIndex. It returns true only when that item's pop-up was started.
    /// </summary>
    private bool StartShowEffect()
    {
        if (mIndex >= drawoffIds.Count)
        {
            return false;
        }
        var drawoff = DictionaryTools.getValue(ItemManager.getInstance.drawoffMap, drawoffIds[mIndex], null);
        if (drawoff != null && drawoff.drawoffEffect != null)
        {
            if (DoScaleInEffectShow(drawoff))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs when the pop-up has shrunk into its slot. The Visible check lets only the first
    /// finishing callback advance the sequence if the move-out was started twice, by the timer and
    /// by a click.
    /// </summary>
    private void MoveOutEffectFinishCB(IActionCompment sender)
    {
        var item = sender as UECanvas;
        if (item.Visible)
        {
            item.Visible = false;
            DoShowDivineItem();
        }
    }

    /// <summary>
    /// Continues after a pop-up. The item is placed straight into its slot with a small scale
    /// settle instead of a move, because the pop-up already travelled there.
    /// </summary>
    private void DoShowDivineItem()
    {
        // Both the drawn count and the ten prepared canvases bound mIndex. Once either limit is
        // reached, the final result is shown.
        if (mIndex < drawoffIds.Count && mIndex < 10)
        {
            mStartImage.PlayAnimate(0, 1);
            var itemCanvas = itemCanvasList[mIndex];
            FillItemData(itemCanvas, drawoffIds[mIndex]);
            ShowItemWithMoveAction(itemCanvas, false);
        }
        else
        {
            mStartImage.StopAnimate(false);
            ShowMagicStoneResult();
        }
    }

    /// <summary>
    /// Continues for an item without a pop-up: it fills the next canvas and moves it from the start
    /// position to its slot.
    /// </summary>
    private void DoDivineMove()
    {
        if (mIndex < drawoffIds.Count && mIndex < 10)
        {
            mStartImage.PlayAnimate(0, 1);
            var itemCanvas = itemCanvasList[mIndex];
            FillItemData(itemCanvas, drawoffIds[mIndex]);
            ShowItemWithMoveAction(itemCanvas);
        }
        else
        {
            mStartImage.StopAnimate(false);
            ShowMagicStoneResult();
        }
    }

    /// <summary>
    /// Shared end of every item's animation. It lights the item's highlight for effect items or
    /// type 3 items, moves mIndex forward, then either opens the next item's pop-up or moves the
    /// next item. At the end of the list, DoDivineMove shows the final result.
    /// </summary>
    private void MoveDivineItemFinishCB(IActionCompment sender)
    {
        var item = sender as UECanvas;
        if (mIndex >= drawoffIds.Count)
        {
            return;
        }
        var drawoff = DictionaryTools.getValue(ItemManager.getInstance.drawoffMap, drawoffIds[mIndex], null);
        if (drawoff != null && (drawoff.drawoffEffect != null || drawoff.drawoffType == 3))
        {
            item.GetUI("Eff_item").Visible = true;
        }
        mIndex++;
        // lastDrawOff is the entry at the new mIndex, which is the next item to show.
        if (mIndex > 0 && mIndex < drawoffIds.Count)
        {
            var lastDrawOff = DictionaryTools.getValue(ItemManager.getInstance.drawoffMap, drawoffIds[mIndex], null);
            if (lastDrawOff != null && (lastDrawOff.drawoffEffect != null || lastDrawOff.drawoffType == 3))
            {
                if (DoScaleInEffectShow(lastDrawOff))
                {
                    return;
                }
            }
        }
        DoDivineMove();
    }

    /// <summary>
    /// Snaps the canvas to its slot at 1.1 scale and settles it to 1.0 over showDuration, then
    /// hands off to MoveDivineItemFinishCB like a moved item.
    /// </summary>
    private void DoShowDivineItem(UECanvas canTamplate)
    {
        if (mDivineType == kDivineType.kDivineCoin || mDivineType == kDivineType.kDivineDiamond)
        {
            int color_x = 260;
            int color_y = 80;

            float X = mItemcanvas.X + color_x;
            float Y = mItemcanvas.Y + color_y;
            canTamplate.X = X;
            canTamplate.Y = Y;
            canTamplate.ScaleX = 1.1f;
            canTamplate.ScaleY = 1.1f;
            var scaleAction = new ScaleAction();
            scaleAction.ScaleX = 1.0f;
            scaleAction.ScaleY = 1.0f;
            scaleAction.Duration = showDuration;
            scaleAction.TransitionsType = 6;
            scaleAction.ActionFinishCallBack = MoveDivineItemFinishCB;
            canTamplate.AddAction(scaleAction);
        }
        else
        {
            // Ten draws use a 5 by 2 grid of 130 by 160 cells. For example, mIndex 7 lands at
            // +260, +160 from the item template.
            var x = (mIndex % 5)*130;
            var y = (mIndex/5)*160;
            float X = mItemcanvas.X + x;
            float Y = mItemcanvas.Y + y;
            canTamplate.X = X;
            canTamplate.Y = Y;
            canTamplate.ScaleX = 1.1f;
            canTamplate.ScaleY = 1.1f;
            var scaleAction = new ScaleAction();
            scaleAction.ScaleX = 1.0f;
            scaleAction.ScaleY = 1.0f;
            scaleAction.Duration = showDuration;
            scaleAction.TransitionsType = 6;
            scaleAction.ActionFinishCallBack = MoveDivineItemFinishCB;

            canTamplate.AddAction(scaleAction);
        }
    }

    private void ShowItemWithMoveAction(UECanvas canTamplate, bool isMove = true)
    {
        lock (m_MsgLock)
        {
            if (isMove)
            {
                // Single draws always go to the same slot, 260 right and 80 down from the item
                // template.
                if (mDivineType == kDivineType.kDivineCoin || mDivineType == kDivineType.kDivineDiamond)
                {
                    int color_x = 260;
                    int color_y = 80;

                    float X = mItemcanvas.X + color_x;
                    float Y = mItemcanvas.Y + color_y;
                    var move = new MoveAction();
                    move.TargetX = X;
                    move.TargetY = Y;
                    move.Duration = 0.3f;
                    move.TransitionsType = 2;
                    move.ActionFinishCallBack = MoveDivineItemFinishCB;
                    canTamplate.AddAction(move);
                }
                else
                {
                    var iX = (mIndex%5)*130;
                    var iY = (mIndex/5)*160;
                    float X = mItemcanvas.X + iX;
                    float Y = mItemcanvas.Y + iY;
                    var move = new MoveAction();
                    move.TargetX = X;
                    move.TargetY = Y;
                    move.Duration = 0.3f;
                    move.ActionFinishCallBack = MoveDivineItemFinishCB;
                    move.TransitionsType = 2;
                    canTamplate.AddAction(move);
                }
            }
            else
            {
                DoShowDivineItem(canTamplate);
            }
        }
    }

    /// <summary>
    /// Called when the pop-up has finished scaling in. It starts the timer that Update checks.
    /// </summary>
    private void FadeInEffectFinishCB(IActionCompment sender)
    {
        isUpdate = true;
        // Real time is used, so the 0.4 second wait does not depend on frame delta or time scale.
        startTime = UnityEngine.Time.realtimeSinceStartup;
    }

    protected override void Update(float delatTime)
    {
        if (isUpdate)
        {
            var endTime = UnityEngine.Time.realtimeSinceStartup;
            if (endTime - startTime >= 0.4f)
            {
                isUpdate = false;
                MoveOutEffectShowAction();
            }
        }
    }

    /// <summary>
    /// An early tap closes the pop-up at once. Clearing isUpdate stops Update from starting the
    /// same move-out again.
    /// </summary>
    void OnClick_EffectShow(DisplayNode sender)
    {
        lock (m_MsgLock)
        {
            mFullScren4Click.Visible = false;
            isUpdate = false;
            MoveOutEffectShowAction();
        }
    }

    /// <summary>
    /// Shrinks the pop-up from 0.9 to 0.15 while moving it to the current item's slot over 0.2
    /// seconds. The scale action's finish callback then places the real item.
    /// </summary>
    private void MoveOutEffectShowAction()
    {
        lock (m_MsgLock)
        {
            if (mDivineType == kDivineType.kDivineCoin || mDivineType == kDivineType.kDivineDiamond)
            {
                int color_x = 260;
                int color_y = 80;

                float X = mItemcanvas.X + color_x;
                float Y = mItemcanvas.Y + color_y;
                mRealEffectShow.ScaleX = mRealEffectShow.ScaleY = 0.9f;
                var move = new MoveAction();
                move.TargetX = X;
                move.TargetY = Y;
                move.Duration = 0.2f;
                move.TransitionsType = 2;
                mRealEffectShow.AddAction(move);

                var scaleAction = new ScaleAction();
                scaleAction.ScaleX = 0.15f;
                scaleAction.ScaleY = 0.15f;
                scaleAction.Duration = 0.2f;
                scaleAction.TransitionsType = 5;
                scaleAction.ActionFinishCallBack = MoveOutEffectFinishCB;
                mRealEffectShow.AddAction(scaleAction);
            }
            else
            {
                var x = (mIndex%5)*130;
                var y = (mIndex/5)*160;
                float X = mItemcanvas.X + x;
                // For ten draws, the target is offset by half a template width for indices 0 to 2
                // and 5 to 7, and by half a template height for the first row. For example, mIndex
                // 6 targets +130 plus half a width across and +160 down.
                if (mIndex == 0 || mIndex == 1 || mIndex == 2 || mIndex == 5 || mIndex == 6 || mIndex == 7)
                {
                    X += mItemcanvas.Width*0.5f;
                }
                float Y = mItemcanvas.Y + y;
                if (mIndex < 5)
                {
                    Y += mItemcanvas.Height*0.5f;
                }
                mRealEffectShow.ScaleX = mRealEffectShow.ScaleY = 0.9f;
                var move = new MoveAction();
                move.TargetX = X;
                move.TargetY = Y;
                if (mIndex <= 4)
                {
                    move.Duration = 0.15f;
                }
                else
                {
                    move.Duration = 0.2f;
                }
                move.TransitionsType = 2;
                mRealEffectShow.AddAction(move);

                var scaleAction = new ScaleAction();
                scaleAction.ScaleX = 0.15f;
                scaleAction.ScaleY = 0.15f;
                scaleAction.Duration = 0.2f;

                scaleAction.ActionFinishCallBack = MoveOutEffectFinishCB;
                scaleAction.TransitionsType = 5;

                mRealEffectShow.AddAction(scaleAction);
            }

            isUpdate = false;
        }
    }

    /// <summary>
    /// Repeats a single draw of the type stored in the button's UserData by ShowGorD. It also
    /// switches mDivineType, which later animations read.
    /// </summary>
    void OnClick_AgainOne(DisplayNode sender)
    {
        var div = sender as UETextButton;
        var type = (kDivineType) ((int) div.UserData);
        mDivineType = type;
        // A coin draw resets and requests only if the cost check passes, and nothing happens
        // otherwise. A diamond draw resets and requests without a check here.
        if (type == kDivineType.kDivineCoin)
        {
            var res = new Dictionary<int, int>();
            res.Add(mDivineSystem.drawoffCoinCostMap[0], mDivineSystem.drawoffCoinCostMap[1]);
            RoleDataManager.getInstance().checkStuffIsEnough(res, () =>
            {
                RestDivineAndItem();
                mDivineSystem.RequestDivine(kDivineType.kDivineCoin);
            });
        }
        else
        {
            RestDivineAndItem();
            mDivineSystem.RequestDivine(kDivineType.kDivineDiamond);
        }
    }

    /// <summary>
    /// Same flow as OnClick_AgainOne, but for ten draws and the ten-draw costs.
    /// </summary>
    void OnClick_AgainTen(DisplayNode sender)
    {
        var div = sender as UETextButton;
        var type = (kDivineType) ((int) div.UserData);
        mDivineType = type;
        if (type == kDivineType.kDivineCoinTen)
        {
            var res = new Dictionary<int, int>();
            res.Add(mDivineSystem.drawoffCoinCostTenMap[0], mDivineSystem.drawoffCoinCostTenMap[1]);
            RoleDataManager.getInstance().checkStuffIsEnough(res, () =>
            {
                RestDivineAndItem();
                mDivineSystem.RequestDivine(kDivineType.kDivineCoinTen);
            });
        }
        else
        {
            RestDivineAndItem();
            mDivineSystem.RequestDivine(kDivineType.kDivineDiamondTen);
        }
    }

    /// <summary>
    /// Shows an item's info box only after the whole sequence has finished, since isAction is true
    /// while items are still animating.
    /// </summary>
    void OnItemClick(DisplayNode sender)
    {
        if (isAction)
        {
            return;
        }
        var item = sender as MFItem;
        MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRoot, null, false);
    }

    /// <summary>
    /// Closes the screen and resumes a running guide, if one is active.
    /// </summary>
    void OnClick_Close(DisplayNode sender)
    {
        RemoveFromParent(false);
        if (GuidePlayer.getInstance()._is_running)
        {
            GuidePlayer.getInstance().Continue();
        }
    }

    //窗口显示回调
    public override void Show()
    {
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        var scaleAction = new ScaleAction();
        scaleAction.ScaleX = 1.0f;
        scaleAction.ScaleY = 1.0f;
        scaleAction.Duration = showDuration;
        scaleAction.TransitionsType = 6;

        scaleAction.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(scaleAction);
    }

    //窗口隐藏回调
    public override void Hide()
    {
        Enable = false;

        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        var scaleAction = new ScaleAction();
        scaleAction.ScaleX = 0.1f;
        scaleAction.ScaleY = 0.1f;
        scaleAction.Duration = 0.3f;
        scaleAction.TransitionsType = 5;

        scaleAction.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scaleAction);
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    /// <summary>
    /// UnInit runs first so the event subscription and the clones are released before the base
    /// class disposes the screen.
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    public override void UnInit()
    {
        // Without this, the divine system's event would keep calling HandlerDoDivine on a disposed
        // screen.
        mDivineSystem.OnDoDivine -= HandlerDoDivine;
        RemoveItemCanvas();
    }
}
