/*
 * Builds an exchange store window from a layout file, clones its template cell into a 4-by-2 grid
 * of StoreItemNode cells, and then asks StoreSystem for the store contents. Data arrives through
 * delegates this panel assigns on StoreSystem and on the character system. Each store response
 * fills the cells, sets the refresh price and restarts a per-second countdown. Each successful
 * purchase updates one cell's remaining count and the currency total. Cells call back through
 * StoreSystem to open a compare or info panel; the panel deselects the previously tracked cell
 * when another is picked and clears the selection when that panel closes. Dispose detaches the
 * listeners before releasing the controls.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Sound;
using Talnenia.Net;
using CommonLang;

public class MFUIStorePanel : MaskScreenUI
{
    /// <summary>
    /// Seconds of real time between countdown ticks in Update.
    /// </summary>
    private float mUpdateInterval = 1.0f;

    /// <summary>
    /// 整个控件的根节点
    /// </summary>
    private UERoot mRoot;
    /// <summary>
    /// 单个商品模版
    /// </summary>
    private UECanvas mGoodsSingletion;
    /// <summary>
    /// 商品面板容器
    /// </summary>
    private UECanvas mCvsContainer;
    /// <summary>
    /// 当前荣誉值数
    /// </summary>
    private UELabel mCurrentHonor;
    /// <summary>
    /// 刷新点数
    /// </summary>
    private UELabel mNeedHonor;
    /// <summary>
    /// 刷出时间
    /// </summary>
    private UELabel mLabTimeTick;
    /// <summary>
    /// 货币图标
    /// </summary>
    private UEImageBox mCurrencyImg;

    UETextButton mBtnClose;
    UETextButton mBtnRandom;

    /// <summary>
    /// Real time of the last countdown tick. It starts at 0, so once the countdown begins, the
    /// first tick fires on the next Update if more than a second has passed since startup.
    /// </summary>
    float mlastTime;
    /// <summary>
    /// True while the refresh countdown runs. A successful store response sets it; it is cleared
    /// when the countdown reaches zero and on Dispose.
    /// </summary>
    bool mBegining = false;
    /// <summary>
    /// Store tab id taken from the first successful store response and sent with every purchase
    /// through GetCurrentLab. A value of 0 means it is not yet known.
    /// </summary>
    byte mCurrentLabelID;
    /// <summary>
    /// Item used as the refresh currency. It stays null until a successful store response sets it,
    /// and while it is null the currency label and the refresh button do nothing.
    /// </summary>
    private ItemBase mCurrencyItem;
    /// <summary>
    /// Seconds left until the automatic refresh, decremented once per tick by TimeTick.
    /// </summary>
    private int second;

    /// <summary>
    /// Cells in row-major order (index = row * columns + column), filled by SetItemData in the same
    /// order as the server's item list.
    /// </summary>
    List<StoreItemNode> StoreItemList;
    private StoreItemNode mCurrentStoreNode;

    /// <summary>
    /// Created on the first compare request and reused afterwards.
    /// </summary>
    private MFUIEquipComparePanel mComparePanel;

    public MFUIStorePanel()
        : base()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/shangdian/UI_duihuanshangdian.gui.xml");
        this.AddChild(mRoot);
        // The panel covers the whole screen and the root sits at its centre. FindCompment then
        // shifts the main canvas by half its size so that it is centred on that point.
        this.Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        // FindCompment must run before Init, because Init clones the template cell and writes to
        // the labels that FindCompment looks up.
        FindCompment();
        Init();
    }

    protected override void FindCompment()
    {
        UECanvas mCvsPanel = mRoot.GetUI("Cvs_duihuan") as UECanvas;
        mCvsPanel.X = -mCvsPanel.Width * 0.5f;
        mCvsPanel.Y = -mCvsPanel.Height * 0.5f;
        mGoodsSingletion = mRoot.GetUI("Cvs_danyuan") as UECanvas;
        mCvsContainer = mRoot.GetUI("Cvs_shangpin") as UECanvas;
        mCurrentHonor = mRoot.GetUI("Txt_duihuanshinum") as UELabel;
        mNeedHonor = mRoot.GetUI("Txt_resnum") as UELabel;
        mCurrencyImg = mRoot.GetUI("Img_needres") as UEImageBox;
        mLabTimeTick = mRoot.GetUI("Txt_time") as UELabel;
        mBtnClose = mRoot.GetUI("btn_close") as UETextButton;
        mBtnClose.OnTouchClick = OnClose_Click;
        mBtnRandom = mRoot.GetUI("Btn_shuaxin") as UETextButton;
        mBtnRandom.OnTouchClick = OnClick_Random;
    }

    public override void Show()
    {
        isShow = true;
        this.Enable = true;
        // Grows from 10% to full size over 0.4 s with a back-out easing.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_OUT;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.LINEAR;
        // Closing is deferred to HideCallBack so the 0.3 s shrink stays visible before CloseSelf
        // runs.
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }


    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ShopPanel;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    protected override void BeginTutoial()
    {
    }

    public override void Init()
    {
        // The grid is built before the listeners and the request so that every cell exists when
        // the first response reaches SetItemData. Only the first 8 items of a response can be
        // shown.
        PrepareListControl(4, 2);
        Show();
        AddDataListener();
        StoreSystem system = GameSystem.GetGameSystem<StoreSystem>();
        system.SendGetStoreDataRequest();
    }

    /// <summary>
    /// Clones the template cell row by row. For example, with the template at (X, Y) and size W by
    /// H, row 1 column 1 lands at (X + W, Y + H) and becomes list index 3 when col is 2. The
    /// template is detached afterwards so only the clones show.
    /// </summary>
    private void PrepareListControl(int row, int col)
    {
        StoreItemList = new List<StoreItemNode>();
        Vector2 startV2 = new Vector2(mGoodsSingletion.X, mGoodsSingletion.Y);
        for (int i = 0; i < row; i++)
        {
            Vector2 start = new Vector2(0, 0);
            start.y = mGoodsSingletion.Y + i * mGoodsSingletion.Height;
            for (int j = 0; j < col; j++)
            {
                start.x = mGoodsSingletion.X + j * mGoodsSingletion.Width;
                int index = i * col + j;
                DisplayNode node = mGoodsSingletion.Clone();
                StoreItemNode itemNode = new StoreItemNode(node, i, j);
                itemNode.SetParent(this);
                StoreItemList.Add(itemNode);
                mCvsContainer.AddChild(node);
                itemNode.SetLocation(start.x, start.y);
            }
        }
        mGoodsSingletion.RemoveFromParent(false);
    }

    private void AddDataListener()
    {
        // The store-data handler is assigned, which replaces any earlier handler, while the
        // purchase handler is added with +=. That is why RemoveDataListener removes the purchase
        // handler with -=; otherwise it would stay attached.
        GameSystem.GetInstance().GetShopSystem().OnMsgGetStoreDataResponse = OnReceiveGetStoreDataResponse;
        GameSystem.GetInstance().GetShopSystem().OnMsgBuyItemResponse += OnReceiveBuyItemResponse;
        StoreSystem system = GameSystem.GetInstance().GetShopSystem();
        system.OnHandleCallComparePanel = CallComparePanel;
        system.OnHandleItemInfoBoxPanel = CallItemInfoBox;
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg += UpdateCurrencyInfo;
    }

    private void RemoveDataListener()
    {
        StoreSystem system = GameSystem.GetInstance().GetShopSystem();
        system.OnMsgGetStoreDataResponse = null;
        system.OnMsgBuyItemResponse-=OnReceiveBuyItemResponse;
        system.OnHandleCallComparePanel = null;
        system.OnHandleItemInfoBoxPanel = null;
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg -= UpdateCurrencyInfo;
    }

    protected override void Update(float delatTime)
    {
        if(mBegining)
        {
            // Uses real time since startup, so the countdown ignores Time.timeScale and the delta
            // passed in.
            float now = Time.realtimeSinceStartup;
            if (now > mlastTime + mUpdateInterval )
            {
                TimeTick();
                mlastTime = now;
            }
        }
        base.Update(delatTime);
    }

    /// <summary>
    /// Example: with second at 2, the first tick shows one second left. The second tick shows zero
    /// and, since second is then 0, stops the countdown and requests an automatic refresh with flag
    /// 0. If a response sets second to 0, the first tick requests the refresh at once.
    /// </summary>
    void TimeTick()
    {
        if (second>0)
        {
            second--;
            mLabTimeTick.Text = CommonLang.CUtils.FormatTime((long)second,"hh:mm:ss");
        }
        if (second == 0)
        {
            mBegining = false;
            GameSystem.GetInstance().GetShopSystem().SendHonorShopRefreshReq(0);
        }
    }

    private void UpdateCurrencyInfo()
    {
        if (mCurrencyItem == null)
        {
            return;
        }
        mCurrentHonor.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount(mCurrencyItem.getItemId()));
    }

    private void OnReceiveGetStoreDataResponse(MallDataResponse response)
    {
        // Hides the loading indicator shown by SendHonorShopRefreshReq, whether or not the
        // response succeeded.
        MFUIAlertManager.ShowLoadings(false, false, 10, null);
        if (response.Success)
        {
            second = response.nextRefreshTime;
            mBegining = true;

            SetItemData(response.itemList);
            mNeedHonor.Text = response.nextRefreshPrice.ToString();
            // Only the first successful response sets the tab id and the currency; later refreshes
            // keep them.
            if (mCurrentLabelID == 0)
            {
                mCurrentLabelID = response.currentLabelId;
                SetCurrencyItem(response.itemId);
            }
        }
        // Reads mCurrencyItem, so it does nothing if the first response was not a success and the
        // currency was never set.
        UpdateCurrencyInfo();
        // Calls the base tutorial step directly, since this class's own override is empty.
        base.BeginTutoial();
    }

    private void SetCurrencyItem(int itemId)
    {
        mCurrencyItem = ItemManager.getInstance.getItem(itemId);
        // The currency icon is built from the item's mini icon name in the mini icon folder and
        // shown at the image's full size.
        Image img = MFUICommon.CreateImage(mCurrencyItem.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
        Rectangle2D rect = new Rectangle2D(0, 0, img.Width, img.Height);
        mCurrencyImg.SetImage(img, rect);
    }

    private void OnReceiveBuyItemResponse(MallItemBuyResponse response)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10, null);
        // StoreSystem already forwards only successful purchases; this check still guards the
        // update.
        if (response.Success)
        {
            // Finds the cell by the purchased item id and writes only the new remaining count back
            // into its data before redrawing it.
            StoreItemNode node = GetTargetItemNode(response.itemId);
            if (node != null)
            {
                MallItemData data = node.GetItem();
                data.limitRemainNum = response.limitRemainCount;
                node.SetData(data);
            }
            SoundManager.GetInstance().PlaySound("s_buy");
            UpdateCurrencyInfo();
        }
    }

    private void CallComparePanel(StoreItemNode sender, bool isShow, StoreItemNode storeNode)
    {
        // Selection is updated before showing or hiding, so a previously chosen cell is deselected
        // in both cases.
        SetCurrentStoreNode(storeNode);
        if (isShow)
        {
            if (mComparePanel == null)
            {
                mComparePanel = new MFUIEquipComparePanel();
            }
            // Compares the equipment worn in the same place (the cell's GetCompareItem) with the
            // cell's GetSnap item. The panel is added under mRoot, and OnHandleClose clears the
            // selection when it closes.
            mComparePanel.SetCompareData(sender.GetCompareItem() as EquipItem, true, sender.GetSnap() as EquipItem, false);
            mComparePanel.SetType(MFItemInfoBase.PanelType.eNone, null, null);
            mComparePanel.SetCloseCallBack(OnHandleClose);
            mRoot.AddChild(mComparePanel);
        }
        else
        {
            if (mComparePanel != null)
            {
                // Hiding only detaches the panel; it is kept for reuse.
                mComparePanel.RemoveFromParent(false);
            }
        }
    }

    private void CallItemInfoBox(MFItem data, StoreItemNode storeNode)
    {
        if (storeNode != null)
        {
            SetCurrentStoreNode(storeNode);
        }
        // The info box is parented under mRoot and, like the compare panel, clears the selection
        // through OnHandleClose.
        MFItemInfoBase infoBox = MFItemOP.ShowItemInfoBox(data.GetItemInfo(), mRoot, null, false);
        infoBox.SetType(MFItemInfoBase.PanelType.eNone, null);
        infoBox.SetCloseCallBack(OnHandleClose);
    }

    private void SetCurrentStoreNode(StoreItemNode node)
    {
        // Deselects the old cell only when a different one is chosen, so picking the same cell
        // again keeps its highlight.
        if (mCurrentStoreNode != null && mCurrentStoreNode != node)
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

    private StoreItemNode GetTargetItemNode(int sellID)
    {
        // Returns the first cell whose item id matches, or null when none matches; empty cells are
        // skipped.
        for (int i = 0; i < StoreItemList.Count; i++)
        {
            MallItemData data = StoreItemList[i].GetItem();
            if (data != null && data.itemid == sellID)
            { return StoreItemList[i]; }
        }
        return null;
    }

    private void SetItemData(List<MallItemData> itemList)
    {
        // Example: with 5 items, cells 0 to 4 get data and cells 5 to 7 are hidden through
        // SetData(null). Each item's snapshot is looked up from its item code before the cell
        // reads it.
        for (int i = 0; i < StoreItemList.Count; i++)
        {
            if (i < itemList.Count)
            {
                itemList[i].itemSnap = ItemManager.getInstance.getItem(itemList[i].itemCode);
                StoreItemList[i].SetData(itemList[i]);
            }
            else
            {
                StoreItemList[i].SetData(null);
            }
        }
    }

    private void OnClick_Random(DisplayNode sender)
    {
        // No refresh is possible until a store response has set the currency.
        if (mCurrencyItem == null)
        {
            return;
        }
        Dictionary<int,int> stuffInfos =new Dictionary<int,int>();
        // The refresh cost is read back from the label text set in OnReceiveGetStoreDataResponse.
        // The manual refresh request with flag 1 is passed to checkStuffIsEnough as its callback.
        stuffInfos.Add(mCurrencyItem.getItemId(),int.Parse(mNeedHonor.Text));
        RoleDataManager.getInstance().checkStuffIsEnough(stuffInfos,
          delegate
          {
              GameSystem.GetInstance().GetShopSystem().SendHonorShopRefreshReq(1);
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
        // Listeners are removed first so that no store or character message reaches the fields
        // about to be cleared.
        RemoveDataListener();
        mRoot = null;
        mCvsContainer = null;
        mCurrentHonor = null;
        mNeedHonor = null;
        mLabTimeTick = null;
        mCurrencyItem = null;
        mCurrentStoreNode = null;
        mBegining = false;
        if (mGoodsSingletion != null)
        {
            mGoodsSingletion.RemoveFromParent(false);
            mGoodsSingletion.Dispose();
            mGoodsSingletion = null;
        }

        if (mComparePanel != null)
        {
            mComparePanel.RemoveFromParent(false);
            mComparePanel.Dispose();
            mComparePanel = null;
        }

        if (mCurrencyImg != null)
        {
            mCurrencyImg.RemoveFromParent(false);
            mCurrencyImg.Dispose();
            mCurrencyImg = null;
        }

        // Each cell's Dispose detaches and disposes its own canvas, which is a clone held in
        // mCvsContainer.
        if (StoreItemList != null)
        {
            for (int i = 0; i < StoreItemList.Count; i++)
            {
                StoreItemList[i].Dispose();
                StoreItemList[i] = null;
            }
            StoreItemList = null;
        }

        if (mCvsContainer != null)
        {
            mCvsContainer.RemoveAllChildren(true);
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
