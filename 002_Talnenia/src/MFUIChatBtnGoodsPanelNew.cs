/*
 * Shows the role's dress items, equipped items and pack items in a five-column scroll grid, and
 * closes when a touch lands outside a given rectangle. Init finds the controls once and then, on
 * every call, rebuilds mGoodsList and sizes the grid. Show and Hide only switch visibility and do
 * not reload data. Cells are built lazily by onEnterChild from the list entry at their grid
 * position, reusing canvases returned by onExitChild. Tapping an item opens an info box, and
 * clicking that box hands the item's list entry to the chat system.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;
using CommonUI.Editor;


public class MFUIChatBtnGoodsPanelNew : MFUIFormBase
{
    
    const int COLUMN = 5;
    bool mHasFindCompment;
    
    //root
    UERoot mRoot;

    UEScrollPan mScrollPanel;
    /// <summary>
    /// Holds EquipDress, EquipItem and PackData objects in that order. Entries are stored as found,
    /// not unwrapped, so a cell's UserData can be passed on as is.
    /// </summary>
    List<object> mGoodsList = new List<object>();

    UECanvas mGoodsTemplate;
    /// <summary>
    /// Canvases that left the visible area, reused first-in first-out before the template is
    /// cloned.
    /// </summary>
    List<UECanvas> mGoodsTemplateList = new List<UECanvas>();

    UECanvas mCavBack;
    UEImageBox mBtnUp;
    UEImageBox mBtnEquip;
    UEImageBox mBtnDown;

    Rectangle2D ignoreRect;
    
    public MFUIChatBtnGoodsPanelNew(Rectangle2D ignoreClickGlobalRect)
    {
        // With no rectangle given, a 1x1 area at the origin is used, so nearly every touch closes
        // the panel.
        ignoreRect = ignoreClickGlobalRect ?? new Rectangle2D(0, 0, 1, 1);

        LoadFile();
        Init();

        TouchStopHere = true;
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/liaotian/liaotian_cangku.gui.xml") as UERoot;
        AddChild(mRoot);
        mRoot.TouchPassHere = true;
    }

    protected override void FindCompment()
    {
        mScrollPanel = mRoot.GetUI("scr_wuping") as UEScrollPan;
        mScrollPanel.Parent.Enable = true;
        mScrollPanel.EnablePage = false;

        mGoodsTemplate = mRoot.GetUI("cav_wupin") as UECanvas;
        mCavBack = mRoot.GetUI("cav_beijing") as UECanvas;
        UELabel tittle = mCavBack.GetUI("tittle") as UELabel;
        tittle.SetFontSize(28);

        mBtnUp = mRoot.GetUI("img_up") as UEImageBox;
        mBtnDown = mRoot.GetUI("img_down") as UEImageBox;
        mBtnUp.Visible = false;
        mBtnDown.Visible = false;
        mGoodsTemplate.Visible = false;
        mHasFindCompment = true;
        // Callbacks are wired once here; initGoods only resizes the grid.
        mScrollPanel.OnChildEnterBounds = onEnterChild;
        mScrollPanel.OnChildExitBounds = onExitChild;
        mScrollPanel.OnStop = onScrollStop;
    }

    public override void Show()
    {
	    this.Visible = true;
    }

    public override void Hide() 
    {
	    this.Visible = false;
    }

    void initGoods()
    {
        // Cleared first so that a repeated Init does not add the same items twice.
        mGoodsList.Clear();
        List<ItemBase> item = RoleDataManager.getInstance().GetDressData();
        foreach( ItemBase obj in item)
        {
            EquipDress dress = obj as EquipDress;
            // Entries that are not EquipDress are skipped.
            if (dress == null)
            {
                continue;
            }
            mGoodsList.Add(dress);
        }

        Dictionary<int, ItemBase> equipmentInfo = RoleDataManager.getInstance().GetEquipData();
        foreach (ItemBase i in equipmentInfo.Values)
        {
            EquipItem equipItem = i as EquipItem;
            if (equipItem == null)
            {
                continue;
            }
            mGoodsList.Add(equipItem);
        }
        List<PackData> packList = RoleDataManager.getInstance().GetPackList();

        foreach (PackData packdata in packList)
        {
            mGoodsList.Add(packdata);
        }

        // Rounds up to whole rows: 12 items give (12 + 4) / 5 = 3 rows, the last holding two
        // items.
        int rows = (mGoodsList.Count + COLUMN - 1) / COLUMN;
        float itemWidth = mScrollPanel.Width / COLUMN;
        // The extra 3 adds spacing between rows.
        float itemHeight = mGoodsTemplate.Height + 3;
        mScrollPanel.Initialize(itemWidth, itemHeight, rows, COLUMN);
        onScrollStop(mScrollPanel);
    }

    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }
        initGoods();
    }

    #region Event
    
    DisplayNode onEnterChild(int gx, int gy)
    {
        // Row-major index: column 2 of row 3 gives 2 + 3 * 5 = 17.
        int index = gx + gy * COLUMN;
        if ((mGoodsList != null) && (index < mGoodsList.Count))
        {
            ItemBase info = null;
            // Equipped and dress entries show the img_yzb mark; pack entries do not.
            bool equip = false;
            if (mGoodsList[index] is EquipItem)
            {
                info = mGoodsList[index] as ItemBase;
                equip = true;
            }
            else if (mGoodsList[index] is EquipDress)
            {
                info = mGoodsList[index] as ItemBase;
                equip = true;
            }
            else if (mGoodsList[index] is PackData)
            {
                PackData data = mGoodsList[index] as PackData;
                info = data.mItem;
            }
           
            UECanvas element = null;

            if (mGoodsTemplateList.Count > 0)
            {
                element = mGoodsTemplateList[0];
                mGoodsTemplateList.RemoveAt(0);
            }
            else
            {
                element = mGoodsTemplate.Clone() as UECanvas;
            }
             

            // The mark image is detached before all other children are removed, so it survives on
            // a recycled canvas and can be added back.
            UEImageBox img = element.GetUI("img_yzb") as UEImageBox;
            img.RemoveFromParent(false);
            element.RemoveAllChildren(true);

           
            MFItem mfItem = new MFItem(info);
            mfItem.OnTouchClick = onItemClick;

            // Stores the list entry rather than the ItemBase, so HandleItemInfoBaseClick sends the
            // EquipItem, EquipDress or PackData itself.
            element.UserData = mGoodsList[index];
            element.AddChild(mfItem);
            // The mark is added after the MFItem so it sits above it, and TouchPassHere lets taps
            // through to the item.
            element.AddChild(img);
            img.TouchPassHere = true;
            img.Visible = equip;

            return element;
        }
        return null;
    }

    void onExitChild(int gx, int gy, DisplayNode obj)
    {
        mGoodsTemplateList.Add(obj as UECanvas);
    }

    void onItemClick(DisplayNode sender)
    {
        if (sender is MFItem)
        {
            MFItem item = sender as MFItem;
            MFItemInfoBase obj = MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRoot, null, false);
         
            // Copies the entry from the cell canvas so the info box can pass it on when clicked.
            obj.UserData = (sender.Parent as UECanvas).UserData;
            obj.SetType(MFItemInfoBase.PanelType.eShow, HandleItemInfoBaseClick);
            // For item type 3, the box is treated as a fashion tips panel and its renew button is
            // hidden.
            if (item.GetItemInfo().getItemType() == 3)
            {
                MFUIFashionTipsPanel fashionPanel = obj as MFUIFashionTipsPanel;

                fashionPanel.SetRenewBtnShow(false);
            }

        }
    }

    void HandleItemInfoBaseClick(DisplayNode sender)
    {
        MFItemInfoBase item = sender as MFItemInfoBase;
        if (item != null)
        {

            ChatSystem chatSystem = GameSystem.GetGameSystem<ChatSystem>();
            // The entry stored by onItemClick is handed to the chat system.
            chatSystem.HandleShowEquipItem(item.UserData);
        }
    }

    void OnClick_Close(DisplayNode sender)
    {
        this.Visible = false;
    }


    void onScrollStop(DisplayNode sender)
    {
        // Mid shows only the down arrow, Top only the up arrow, NotReach both and OutOfRange
        // neither.
        UIScrollBase.ScrollPosition position = (sender as UIScrollPan).GetScrollPosition();
        if (position == UIScrollBase.ScrollPosition.Mid)//middle
        {
            mBtnUp.Visible = false;
            mBtnDown.Visible = true;
        }
        else if (position == UIScrollBase.ScrollPosition.Top)//top
        {
            mBtnUp.Visible = true;
            mBtnDown.Visible = false;
        }
        else if (position == UIScrollBase.ScrollPosition.NotReach)
        {
            mBtnUp.Visible = true;
            mBtnDown.Visible = true;
        }
        else if (position == UIScrollBase.ScrollPosition.OutOfRange)
        {
            mBtnUp.Visible = false;
            mBtnDown.Visible = false;
        }
    }
    #endregion
    protected override DisplayNode HitTest(Point2D globalPoint)
    { 
        // Every touch outside ignoreRect hides the panel; returning null keeps nodes inside the
        // panel from being hit through this override.
        if( !ignoreRect.contains( globalPoint.x, globalPoint.y ) )
        {
            OnClick_Close(null);
        }

        return null;

    }
    public override void Dispose()
    {
        // This panel subscribes to no game-system events, so clearing the lists and root is all
        // the teardown before the base class runs.
        mRoot = null;
        mHasFindCompment = false;
        mGoodsList.Clear();
        mGoodsList = null;
        mGoodsTemplateList.Clear();
        mGoodsTemplateList = null;
        base.Dispose();
    }
}
