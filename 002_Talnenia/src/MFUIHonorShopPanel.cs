/*
 * Runs the honor shop popup. Construction loads the layout, finds its widgets and calls Init,
 * which builds a 4 by 2 grid of item cells from a template, plays the open animation, registers
 * handlers and asks for store data. A successful store response fills the cells, the refresh price
 * and a countdown that Update lowers about once per real second. When the countdown reaches zero,
 * or when the refresh button passes the currency check, a refresh request is sent. Buy responses
 * update the matching cell's remaining limit, the compare and info popups track one selected cell,
 * and Dispose removes the handlers before releasing nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TALMERA;
using Talnenia.Net;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonUI.Sound;
using CommonUI.Gemo;

public class MFUIHonorShopPanel : MaskScreenUI
{
    private UERoot mRoot;
    //Canvas
    private CommonUI.Editor.UI.UECanvas mGoodsSingletion;
    private CommonUI.Editor.UI.UECanvas mCvsContainer;
    //Label
    private CommonUI.Editor.UI.UELabel mCurrentHonor;
    private CommonUI.Editor.UI.UELabel mNeedHonor;
    private CommonUI.Editor.UI.UEImageBox mCurrencyImg;
    //Botton
    private CommonUI.Editor.UI.UETextButton mBtnClose;
    private CommonUI.Editor.UI.UETextButton mBtnRandom;

    private CommonUI.Editor.UI.UELabel mLabTimeTick;

    private float mlastTime = 0;
    private float mUpdateInterval =1.0f;
    /// <summary>
    /// True while the refresh countdown runs; a successful store response sets it, and it is
    /// cleared when second reaches 0.
    /// </summary>
    private bool mBegining = false;
    /// <summary>
    /// 0 means no label has been recorded yet; the first successful store response with a nonzero
    /// label sets this and the currency icon once.
    /// </summary>
    private byte mCurrentLabelID = 0;
    /// <summary>
    /// Currency that pays for a refresh; it stays null until the first store response, and
    /// OnClick_Random does nothing while it is null.
    /// </summary>
    private ItemBase mCurrencyItem;
    /// <summary>
    /// Seconds left until the next refresh, taken from nextRefreshTime.
    /// </summary>
    private int second;

    private List<HonorShopItemNode> HonorShopItemList;
    private HonorShopItemNode mCurrentStoreNode;
    private MFUIEquipComparePanel mComparePanel;
    
    public MFUIHonorShopPanel()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/shangdian/UI_rongyushangdian.gui.xml");
        AddChild(mRoot);
        // The panel covers the whole screen and the root sits at its centre, so children are laid
        // out around (0,0).
        Bounds = new Rectangle2D(0f, 0f, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;

        FindCompment();
        Init();
    }
    protected override void FindCompment()
    {
        UECanvas cvsBack = ((UECanvas)mRoot.GetUI("Cvs_vipxitong"));
        // Shifting the back canvas by half its size centres it on the root. Example: on an 800 by
        // 480 stage the root is at (400,240), and a 600 by 400 back canvas is placed at
        // (-300,-200), spanning screen x 100 to 700 and y 40 to 440.
        cvsBack.X = -cvsBack.Width * 0.5f;
        cvsBack.Y = -cvsBack.Height * 0.5f;


        mGoodsSingletion = (UECanvas)mRoot.GetUI("Cvs_danyuan");
        mCvsContainer = (UECanvas)mRoot.GetUI("Cvs_shangpin");

        mCurrentHonor = (UELabel)mRoot.GetUI("Txt_rongyunum");
        mNeedHonor = (UELabel)mRoot.GetUI("Txt_resnum");
        mCurrencyImg = (UEImageBox)mRoot.GetUI("Img_needres");
        mLabTimeTick = (UELabel)mRoot.GetUI("Txt_time");

        mBtnClose = (UETextButton)mRoot.GetUI("btn_close");
        mBtnClose.OnTouchClick = OnClose_Click;
        mBtnRandom = (UETextButton)mRoot.GetUI("Btn_shuaxin");
        mBtnRandom.OnTouchClick = OnClick_Random;
    }
    public override void Show()
    {
        isShow = true;
        Enable = true;
        // The root starts at 0.1 scale and grows to full size over 0.4 s with back-out easing.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1.0f;
        scale.ScaleY = 1.0f;
        scale.Duration = 0.4f;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.TT_BACK_OUT;
        mRoot.AddAction(scale);
    }
    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = 0.3f;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.TT_BACK_IN;
        // The panel closes only after the 0.3 s shrink finishes, through HideCallBack.
        scale.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scale);
    }
    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_HonorShopPanel;
    }
    public override Boolean IsFullScreen()
    {
        return false;
    }
    public override void Init()
    {
        // 4 rows by 2 columns give 8 cells, which caps how many store items can show.
        PrepareListControl(4, 2);
        Show();
        // Handlers are registered before the request goes out, so its response has a receiver.
        AddDataListener();
        HonorShopSystem mStoreSystem = GameSystem.GetGameSystem<HonorShopSystem>();
        mStoreSystem.SendGetStoreDataRequest();
    }

    private void PrepareListControl(int row, int col)
    {
        HonorShopItemList = new List<HonorShopItemNode>();

        Vector2 topLeftCornerPos = new Vector2(mGoodsSingletion.X, mGoodsSingletion.Y);

        for (var rowNum = 0; rowNum < row; rowNum++)
        {
            // Cell (row, col) sits at the template's position plus col widths across and row
            // heights down. Example: with the template at (10,20) and size 100 by 50, row 2, col 1
            // lands at (110,120).
            Vector2 tempPos = new Vector2(topLeftCornerPos.x, topLeftCornerPos.y);
            tempPos.y = topLeftCornerPos.y + rowNum * mGoodsSingletion.Height;

            for (var colNum = 0; colNum < col; colNum++)
            {
                //calculate real pos
                tempPos.x = topLeftCornerPos.x + colNum * mGoodsSingletion.Width;

                //create 
                int index = rowNum * col + colNum;
                DisplayNode cell = mGoodsSingletion.Clone();

                HonorShopItemNode hc = new HonorShopItemNode(cell);
                hc.SetParent(this);
                HonorShopItemList.Add(hc);

                mCvsContainer.AddChild(cell);
                hc.SetLocation(tempPos.x, tempPos.y);
            }
        }
        // The template is detached once all clones exist, so only clones show; the field keeps it
        // until Dispose.
        mGoodsSingletion.RemoveFromParent();
    }

    private void AddDataListener()
    {
        // The store, compare and info handlers are plain assignments that replace any earlier
        // handler, while the buy and character handlers use +=. RemoveDataListener mirrors each
        // form.
        GameSystem.GetInstance().GetHonorShopSystem().OnMsgGetStoreDataResponse = OnReceiveGetStoreDataResponse;
        GameSystem.GetInstance().GetHonorShopSystem().OnMsgBuyItemResponse += OnReceiveBuyItemResponse;
        GameSystem.GetInstance().GetHonorShopSystem().OnHandleCallComparePanel = CallComparePanel;
        GameSystem.GetInstance().GetHonorShopSystem().OnHandleItemInfoBoxPanel = CallItemInfoBox;
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg += UpdateCurrencyInfo;
    }
    private void RemoveDataListener()
    {
        GameSystem.GetInstance().GetHonorShopSystem().OnMsgGetStoreDataResponse = null;
        GameSystem.GetInstance().GetHonorShopSystem().OnMsgBuyItemResponse -= OnReceiveBuyItemResponse;
        GameSystem.GetInstance().GetHonorShopSystem().OnHandleCallComparePanel = null;
        GameSystem.GetInstance().GetHonorShopSystem().OnHandleItemInfoBoxPanel = null;
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg -= UpdateCurrencyInfo;
    }
    protected override void Update(float delatTime)
    {
        if (mBegining)
        {
            // Real time since startup is used rather than delatTime, so the countdown follows wall
            // time regardless of Unity's time scale.
            float ft = Time.realtimeSinceStartup;
            // The strict > needs more than a full second. Example: with frames 0.5 s apart and
            // mlastTime at 1.0, the next tick comes at 2.5, not 2.0.
            if (ft > mlastTime + mUpdateInterval)
            {
                TimeTick();
                mlastTime = ft;
            }
        }
        base.Update(delatTime);
    }
    private void TimeTick()
    {
        // Each tick takes one second off and shows the rest; starting from 2, one tick shows 1 and
        // the next reaches 0 and sends the request.
        if (second > 0)
        {
            second--;
            mLabTimeTick.Text = CommonLang.CUtils.FormatTime(second, "hh:mm:ss");
        }
        // Reaching 0 stops the countdown and asks for a refresh with argument 0, where the refresh
        // button uses 1. A starting value of 0 sends the request on the first tick, and a negative
        // value matches neither branch.
        if (second == 0)
        {
            mBegining = false;
            GameSystem.GetInstance().GetHonorShopSystem().SendHonorShopRefreshReq(0);
        }
    }

    private void UpdateCurrencyInfo()
    {
        // Shows the role's current honor currency count; it runs on character info messages and
        // after each store response.
        mCurrentHonor.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.HONOR));
    }
    private void OnReceiveGetStoreDataResponse(MallDataResponse response)
    {
        // The loading indicator is hidden on both success and failure.
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        if (response.Success)
        {
            second = response.nextRefreshTime;
            mBegining = true;
            SetItemData(response.itemList);
            mNeedHonor.Text = response.nextRefreshPrice.ToString();
            // The label and the currency icon are taken only from the first successful response;
            // later responses update the items, price and timer but not these.
            if(mCurrentLabelID == 0)
            {
                mCurrentLabelID = response.currentLabelId;
                SetCurrencyItem(response.itemId);
            }
        }
        UpdateCurrencyInfo();
    }
    private void SetCurrencyItem(int itemId)
    {
        mCurrencyItem = ItemManager.getInstance.getItem(itemId);
        // The icon path is built from the item's mini icon name with the /Icon/itemMiniIcon/
        // folder and a .png suffix, and the rectangle covers the whole image.
        Image img = MFUICommon.CreateImage(mCurrencyItem.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
        Rectangle2D rect = new Rectangle2D(0, 0, img.Width, img.Height);
        mCurrencyImg.SetImage(img, rect);
    }
    private void OnReceiveBuyItemResponse(MallItemBuyResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        if(response.Success)
        {
            // Cells are matched by itemid, not by itemCode; if no cell matches, only the sound
            // plays.
            HonorShopItemNode node = GetTargetItemNode(response.itemId);
            if(node != null)
            {
                MallItemData data = node.GetItem();
                data.limitRemainNum = response.limitRemainCount;
                node.SetData(data);
            }
            SoundManager.GetInstance().PlaySound("s_buy");
        }
    }

    private void CallComparePanel(HonorShopItemNode sender, bool isShow, HonorShopItemNode storeNode)
    {
        SetCurrentStoreNode(storeNode);
        if (isShow)
        {
            // The compare panel is created once and reused; hiding it only detaches it, and
            // Dispose releases it.
            if(mComparePanel == null)
            {
                mComparePanel = new MFUIEquipComparePanel();
            }

            mComparePanel.SetCompareData(sender.GetCompareItem() as EquipItem, true, sender.GetSnap() as EquipItem, false);
            mComparePanel.SetType(MFItemInfoBase.PanelType.eNone, null, null);
            // Closing either popup runs OnHandleClose, which deselects the current cell.
            mComparePanel.SetCloseCallBack(OnHandleClose);
            mRoot.AddChild(mComparePanel);
        }
        else
        {
            if (mComparePanel != null)
            {
                mComparePanel.RemoveFromParent();
            }
        }
    }
    private void CallItemInfoBox(MFItem data, HonorShopItemNode storeNode)
    {
        // A null storeNode keeps the current selection.
        if (storeNode != null)
        {
            SetCurrentStoreNode(storeNode);
        }
        MFItemInfoBase item = MFItemOP.ShowItemInfoBox(data.GetItemInfo(), mRoot, null, false);
        item.SetType(MFItemInfoBase.PanelType.eNone, null);
        item.SetCloseCallBack(OnHandleClose);
    }

    private void SetCurrentStoreNode(HonorShopItemNode node)
    {
        // Only a different previous node is deselected, so choosing the same cell again leaves it
        // selected.
        if(mCurrentStoreNode != null && mCurrentStoreNode != node)
        {
            mCurrentStoreNode.SetSelect(false);
        }
        mCurrentStoreNode = node;
    }
    private void OnHandleClose(DisplayNode sender)
    {
        if (mCurrentStoreNode != null)
        {
            mCurrentStoreNode.SetSelect(false);
            mCurrentStoreNode = null;
        }
    }

    private HonorShopItemNode GetTargetItemNode(int sellID)
    {
        // Linear scan over the cells that returns the first match; empty cells hold no item and
        // are skipped.
        for (int i = 0; i < HonorShopItemList.Count; i++)
        {
            MallItemData item = HonorShopItemList[i].GetItem();
            if (item != null && item.itemid == sellID)
            {
                return HonorShopItemList[i];
            }
        }
        return null;
    }
    private void SetItemData(List<MallItemData> itemList)
    {
        // Cells beyond the list are cleared, and items beyond the cells are ignored. Example: with
        // 5 items, cells 0 to 4 are filled and cells 5 to 7 are set to null.
        for (int i = 0; i < HonorShopItemList.Count; i++)
        {
            if (i < itemList.Count)
            {
                itemList[i].itemSnap = ItemManager.getInstance.getItem(itemList[i].itemCode);
                HonorShopItemList[i].SetData(itemList[i]);
            }
            else
            {
                HonorShopItemList[i].SetData(null);
            }
        }
    }
    
    private void OnClick_Random(DisplayNode sender)
    {
        Dictionary<int, int> itemIDs = new Dictionary<int, int>();
        int price;
        // The price is read back from the label set in OnReceiveGetStoreDataResponse; before the
        // first response, or if the text is not a whole number, nothing is sent.
        if (mCurrencyItem == null || !int.TryParse(mNeedHonor.Text, out price))
        {
            return;
        }
        // The requirement maps the currency item id to the price, and the refresh with argument 1
        // is sent only from the checkStuffIsEnough callback.
        itemIDs.Add(mCurrencyItem.getItemId(), price);
        RoleDataManager.getInstance().checkStuffIsEnough(itemIDs, delegate() {
            GameSystem.GetInstance().GetHonorShopSystem().SendHonorShopRefreshReq(1);
        });
    }
    public byte GetCurrentLab()
    {
        return mCurrentLabelID;
    }
    private void OnClose_Click(DisplayNode sender)
    {
        Hide();
    }

    public override void Dispose()
    {
        // Handlers are removed first, so no later store, buy or character message reaches the
        // fields cleared below.
        RemoveDataListener();

        mRoot = null;
        mCvsContainer = null;
        mCurrentHonor = null;
        mNeedHonor = null;
        mLabTimeTick = null;
        mCurrencyItem = null;
        mCurrentStoreNode = null;

        mBegining = false;

        // The template was detached in PrepareListControl, so it is disposed here apart from the
        // cells.
        if (mGoodsSingletion != null)
        {
            mGoodsSingletion.RemoveFromParent();
            mGoodsSingletion.Dispose();
            mGoodsSingletion = null;
        }
        if (mComparePanel != null)
        {
            mComparePanel.RemoveFromParent();
            mComparePanel.Dispose();
            mComparePanel = null;
        }
        if (mCurrencyImg != null)
        {
            mCurrencyImg.RemoveFromParent();
            mCurrencyImg.Dispose();
            mCurrencyImg = null;
        }
        if (HonorShopItemList != null)
        {
            for (int i = 0; i < HonorShopItemList.Count; i++)
            {
                HonorShopItemList[i].Dispose();
                HonorShopItemList[i] = null;
            }
            HonorShopItemList = null;
        }

        if (mCvsContainer != null)
        {
            mCvsContainer.RemoveAllChildren();
            mCvsContainer = null;
        }
        if (mBtnClose != null)
        {
            mBtnClose.OnTouchClick = null;
            mBtnClose = null;
        }
        if (mBtnRandom != null)
        {
            mBtnRandom.OnTouchClick = null;
            mBtnRandom = null;
        }
        base.Dispose();
    }
}
