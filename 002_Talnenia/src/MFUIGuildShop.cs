/*
 * Runs the guild shop window: it loads its layout, shows the product list two per row in a
 * scrolling list, and counts down until a paid refresh is allowed. The constructor detaches the
 * product template, builds a pool of ROW_NUM row groups from clones of it and registers callbacks
 * on the guild system; showInfo then requests the shop. The shop response stores the list and
 * starts the countdown. The scroll pane fills rows by taking groups from the pool and returning
 * them as rows leave view. A buy response updates the stored product and redraws its node.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

using Talnenia.Net;
using CommonUI;
using CommonLang;


using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Editor;

internal class MFUIGuildShop : MFUIFormBase
{
    UERoot mRoot;

    //商品单例
    UECanvas mItemSingletion;
    //滚动列表
    UEScrollPan mScrollPan;
    //商品列表
    List<GuildItemGroup> mGuildItemList;
    //当前显示的商品列表
    List<GuildItemData> mGuildItemListData;
    //功勋
    UELabel mExploit;
    //贡献度
    UELabel mContribution;
    //刷新价格
    UELabel mCost;
    //刷新价格图片
    UEImageBox mCostIcon;
    //刷新按钮
    UETextButton mBtnRandom;
    //倒计时容器
    UECanvas mCvsCooldown;
    //倒计时
    UELabel mCooldown;

    float mUpdateInterval = 1;

    /// <summary>
    /// Pool size, which caps how many rows the scroll pane can show at once, because
    /// OnItemEnterChild returns null once the pool is empty.
    /// </summary>
    int ROW_NUM = 7;

    /// <summary>
    /// Seconds left before a refresh is allowed; mBegining is true while this counts down.
    /// </summary>
    int second;
    float mlastTime;
    bool mBegining;
    //选中的节点
    GuildItemNode mCurrentStoreNode;
    MFUIEquipComparePanel mComparePanel;

    public MFUIGuildShop()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_shangdian.gui.xml");
        AddChild(mRoot);

        TouchStopHere = false;
        TouchPassHere = true;

        // FindCompment has to run before Init, because CreateItemList clones the template it
        // finds.
        FindCompment();

        Init();
    }

    protected override void FindCompment()
    {
        mItemSingletion = mRoot.GetUI("Cvs_goodssub") as UECanvas;
        mExploit = mRoot.GetUI("lab_GGX") as UELabel;
        mContribution = mRoot.GetUI("lab_MGX") as UELabel;
        mCost = mRoot.GetUI("Txt_cost") as UELabel;
        mCostIcon = mRoot.GetUI("img_GGX1") as UEImageBox;
        mCooldown = mRoot.GetUI("Txt_countdown") as UELabel;
        mBtnRandom = mRoot.GetUI("Btn_shuaxin") as UETextButton;
        mBtnRandom.OnTouchClick = OnBuy_Click;
        mBtnRandom.Visible = false;
        mCvsCooldown = mRoot.GetUI("Cvs_countdown") as UECanvas;
        mCvsCooldown.Visible = false;
        // The config value is comma-separated and its second entry is shown as the refresh cost; a
        // value with fewer than two entries throws here.
        string[] str = ItemManager.getInstance . gameConfigMap.getValue("guildShopRefreshCost", "gameConfigMap").gameConfigValue.Split(',');
        mCost.Text = str[1].ToString();

        // The template is taken out of the tree so only its clones appear; it stays available for
        // cloning and is disposed in Dispose.
        mItemSingletion.RemoveFromParent(false);
    }

    public override void Init()
    {
        AddDataListener();
        CreateItemList();
    }

    void AddDataListener()
    {
        // These four handlers are assigned, which replaces whatever was set before, and
        // RemoveDataListener sets them to null; the overview handler uses += and -= instead.
        GameSystem.GetInstance().GetGuildSystem().OnRecvGuildShopHandler = OnReceiveShopResponse;
        GameSystem.GetInstance().GetGuildSystem().OnRecvGuildShopBuyHandler = OnReceiveShopBuyItemResponse;
        GameSystem.GetInstance().GetGuildSystem().OnHandleCallComparePanel = CallComparePanel;
        GameSystem.GetInstance().GetGuildSystem().OnHandleItemInfoBoxPanel = CallItemInfoBox;
        GameSystem.GetInstance().GetGuildSystem().OnRecvGuildOverViewHandler += HandleGuildOverView;

    }

    void RemoveDataListener()
    {
        GameSystem.GetInstance().GetGuildSystem().OnRecvGuildShopHandler = null;
        GameSystem.GetInstance().GetGuildSystem().OnRecvGuildShopBuyHandler = null;
        GameSystem.GetInstance().GetGuildSystem().OnHandleCallComparePanel = null;
        GameSystem.GetInstance().GetGuildSystem().OnHandleItemInfoBoxPanel = null;
        GameSystem.GetInstance().GetGuildSystem().OnRecvGuildOverViewHandler -= HandleGuildOverView;
    }

    /// <summary>
    /// 收到商店商品列表
    /// </summary>
    /// <param name="response"></param>
    void OnReceiveShopResponse(GuildShopResponse response)
    {
        RefreshScrollPan(response.guildItemList);
        RefreshTimeup(response.remainSeconds);
        mExploit.Text = response.merits + "";
        SetLabel();
    }

    /// <summary>
    /// 收到商店购买物品回复
    /// </summary>
    /// <param name="response"></param>
    void OnReceiveShopBuyItemResponse(GuildShopBuyResponse response)
    {
        // The new limit values are written into the stored GuildItemData, which is the same object
        // the nodes hold, so UpdateItemList can redraw the matching nodes from it. A product that
        // is not in the current list is ignored.
        GuildItemData data = GetItemData(response.productId);
        if (data != null)
        {
            data.limitType = response.limitType;
            data.limitRemainNum = response.limitRemainNum;
            UpdateItemList(response.productId);
        }
        SetLabel();
    }

    void HandleGuildOverView(GuildOverViewResponse response)
    {
        SetLabel();
    }

    void OnBuy_Click(DisplayNode sender)
    {
        Message msg = new Message();
        msg.id = 60300198;
        msg.strParam = new string[] { mCost.Text };
        HerosPrompt.Prompt(msg, OnBtnConfirm);
    }


    void OnBtnConfirm(DisplayNode sender)
    {
        GameSystem.GetInstance().GetGuildSystem().ReqGuildShopRefresh();
    }


    /// <summary>
    /// 刷新倒计时时间
    /// </summary>
    /// <param name="second"></param>
    void RefreshTimeup(int second)
    {
        // A nonzero value starts the countdown; zero shows the refresh button and its cost at
        // once.
        if (second != 0)
        {
            mBegining = true;
            this.second = second;
        }
        SetTimeup(second == 0);
    }

    /// <summary>
    /// 设置是否倒计是时
    /// </summary>
    /// <param name="isTimeup"></param>
    void SetTimeup(bool isTimeup)
    {
        mBtnRandom.Visible = isTimeup;
        mCvsCooldown.Visible = !isTimeup;
        mCost.Visible = isTimeup;
        mCostIcon.Visible = isTimeup;
    }

    /// <summary>
    /// 创建商品列表
    /// </summary>
    void CreateItemList()
    {
        mGuildItemList = new List<GuildItemGroup>();
        for (int i = 0; i < ROW_NUM; ++i)
        {
            GuildItemNode nodeLeft = new GuildItemNode(mItemSingletion.Clone());
            GuildItemNode nodeRight = new GuildItemNode(mItemSingletion.Clone());
            GuildItemGroup group = new GuildItemGroup(nodeLeft, nodeRight);
            mGuildItemList.Add(group);
        }
    }

    void SetLabel()
    {
        GuildSystem guildSys = GameSystem.GetInstance().GetGuildSystem();
        mContribution.Text = guildSys.GuildInfo.Donate.ToString();
    }

    protected override void Update(float delatTime)
    {
        if (mBegining)
        {
            // Real time is used instead of delatTime, and TimeTick runs once per mUpdateInterval.
            // Because mlastTime only changes on a tick, the first Update after a countdown starts
            // ticks at once if the last tick is more than a second old.
            float timeNow = Time.realtimeSinceStartup;
            if (timeNow > mlastTime + mUpdateInterval)
            {
                TimeTick();
                mlastTime = timeNow;
            }
        }
        base.Update(delatTime);
    }

    void TimeTick()
    {
        // Example: starting from 3, three ticks set the label to 2, 1 and 0 seconds, and the third
        // tick also stops the countdown and shows the refresh button.
        if (second > 0)
        {
            second--;
            mCooldown.Text = CUtils.FormatTime(second, "hh:mm:ss");
        }
        if (second == 0)
        {
            mBegining = false;
            SetTimeup(true);
        }
    }

    /// <summary>
    /// 刷新滚动列表
    /// </summary>
    private void RefreshScrollPan(List<GuildItemData> itemList)
    {
        // Two products per row, rounded up: 5 products give 3 rows.
        int rowCount = (int)Math.Ceiling(itemList.Count / 2.0f);
        mGuildItemListData = itemList;
        for (int i = 0; i < itemList.Count; i++)
        {
            // Each product's item snap is resolved from its itemId before any row is drawn, since
            // the nodes read the name, color and count from it.
            itemList[i].itemSnap = ItemManager.getInstance.getItem(itemList[i].itemId);
        }
        if (mScrollPan == null)
        {
            mScrollPan = mRoot.GetUI("listframe") as UEScrollPan;
            mScrollPan.OnChildEnterBounds = OnItemEnterChild;
            mScrollPan.OnChildExitBounds = OnExitChild;
            // On the first call the pool is still full, so group 0 supplies the row size used to
            // set up the pane; later calls only change the row count.
            GuildItemGroup group = mGuildItemList[0];
            mScrollPan.EnableElasticity = false;
            mScrollPan.Initialize(group.Bounds.width, group.Bounds.height, rowCount, 1);
        }
        else
        {
            mScrollPan.SetRows(rowCount, true);
        }
        if (rowCount > 4)
        {
            this.mScrollPan.EnableElasticity = true;
        }

    }

    DisplayNode OnItemEnterChild(int gx, int gy)
    {
        // gy is the row index and each row holds two products. Row 2 shows products 4 and 5, and
        // with only 5 products it shows product 4 and hides the right node.
        int index = 2 * gy ;
        // Returns null when no pooled group is left or when the row lies past the data.
        if (mGuildItemList.Count > 0 && mGuildItemListData.Count > index)
        {
            GuildItemGroup group = mGuildItemList[0];
            mGuildItemList.RemoveAt(0);
            if (mGuildItemListData.Count > index + 1)
            {
                group.SetInfo(mGuildItemListData[index], mGuildItemListData[index + 1]);
            }
            else
            {
                group.SetInfo(mGuildItemListData[index], null);
            }
            return group;
        }
        return null;
    }

    void OnExitChild(int gx, int gy, DisplayNode obj)
    {
        // A group leaving view goes back to the end of the pool, where the next row that enters
        // can reuse it.
        mGuildItemList.Add((GuildItemGroup)obj);
    }

    public void showInfo()
    {
        GameSystem.GetInstance().GetGuildSystem().ReqGuildShop();
    }

    /// <summary>
    /// 玩家选中或者取消选中一件装备回调
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="isShow"></param>
    /// <param name="storeNode"></param>
    void CallComparePanel(GuildItemNode sender, bool isShow, GuildItemNode storeNode)
    {
        // The newly tapped node has already marked itself selected; only a different previous node
        // is deselected here.
        SetCurrentStoreNode(storeNode);

        if (isShow)
        {
            // The compare panel is created once and reused. It is added to mRoot on each show and
            // only removed from its parent on hide.
            if (mComparePanel == null)
            {
                mComparePanel = new MFUIEquipComparePanel();
            }
            mComparePanel.SetCompareData(sender.GetCompareItem() as EquipItem, true, sender.GetSnap() as EquipItem, false);
            mComparePanel.SetType(MFItemInfoBase.PanelType.eNone, null, null);
            mComparePanel.SetCloseCallBack(OnHandleClose);
            mRoot.AddChild(mComparePanel);
        }
        else
        {
            if (mComparePanel != null)
            {
                mComparePanel.RemoveFromParent(false);
            }
        }
    }

    void CallItemInfoBox(MFItem data, GuildItemNode storeNode)
    {
        if (storeNode != null)
        {
            SetCurrentStoreNode(storeNode);
        }
        MFItemInfoBase item = MFItemOP.ShowItemInfoBox(data.GetItemInfo(), mRoot);
        item.SetType(MFItemInfoBase.PanelType.eNone, null);
        item.SetCloseCallBack(OnHandleClose);
    }

    void SetCurrentStoreNode(GuildItemNode node)
    {
        if (mCurrentStoreNode != null && mCurrentStoreNode != node)
        {
            mCurrentStoreNode.SetSelect(false);
        }
        mCurrentStoreNode = node;
    }

    /// <summary>
    /// Closing a panel clears the highlight of the node that opened it.
    /// </summary>
    void OnHandleClose(DisplayNode sender)
    {
        if (mCurrentStoreNode != null)
        {
            mCurrentStoreNode.SetSelect(false);
            mCurrentStoreNode = null;
        }
    }

    /// <summary>
    /// 更新单件商品节点
    /// </summary>
    /// <param name="productId"></param>
    void UpdateItemList(int productId)
    {
        if (mScrollPan != null)
        {
            // The code treats the pane's first child as the container whose children are the
            // visible GuildItemGroup rows. Each group redraws only the nodes showing productId,
            // and pooled groups get fresh data when they next enter view.
            DisplayNode item = mScrollPan.GetChildAt(0);
            for (int i = 0; i < item.NumChildren; i++)
            {
                GuildItemGroup group = item.GetChildAt(i) as GuildItemGroup;
                group.UpdateItem(productId);
            }
        }
    }

    /// <summary>
    /// 根据id获得当前的商品数据
    /// </summary>
    /// <param name="productId"></param>
    /// <returns></returns>
    GuildItemData GetItemData(int productId)
    {
        // Returns the first product with the id, or null before the first shop response.
        if (mGuildItemListData != null)
        {
            for (int i = 0; i < mGuildItemListData.Count; i++)
            {
                if (mGuildItemListData[i].productId == productId)
                {
                    return mGuildItemListData[i];
                }
            }
        }
        return null;
    }

    public override void Dispose()
    {
        // Callbacks are removed first so guild system events cannot reach controls that are being
        // released.
        RemoveDataListener();
        if (mItemSingletion != null)
        {
            mItemSingletion.RemoveFromParent(false);
            mItemSingletion.Dispose();
        }
        if (mGuildItemList != null)
        {
            for (int i = 0; i < mGuildItemList.Count; i++)
            {
                mGuildItemList[i].RemoveFromParent(false);
                mGuildItemList[i].Dispose();
                mGuildItemList[i] = null;
            }
            mGuildItemList = null;
        }
        if (mGuildItemListData != null)
        {
            for (int i = 0; i < mGuildItemListData.Count; i++)
            {
                mGuildItemListData[i].itemSnap = null;
                mGuildItemListData[i] = null;
            }
            mGuildItemListData = null;
        }
        if (mScrollPan != null)
        {
            mScrollPan.RemoveFromParent(false);
            mScrollPan.Dispose();
        }
        if (mBtnRandom != null)
        {
            mBtnRandom.OnTouchClick = null;
            mBtnRandom = null;
        }
        if (mComparePanel != null)
        {
            mComparePanel.RemoveFromParent(false);
            mComparePanel.Dispose();
        }
        mExploit = null;
        mContribution = null;
        mCost = null;
        mCvsCooldown = null;
        mCooldown = null;
        mCurrentStoreNode = null;
        base.Dispose();
    }
}
