/*
 * Builds a popup, not full screen, that previews the reward pool for one divine type from the GUI
 * layout at cRoothPathName. The constructor loads the layout and attaches it, then Init finds the
 * widgets and calls ShowPool. ShowPool reads the G or D map from DivineSystem, sorts its level
 * keys and passes each group to ShowDrawOffList. ShowDrawOffList clones a title and item templates
 * into the scroll canvas in rows of six. The shared cursors drawX and drawY and the running
 * totalHeight carry layout state between these calls, so groups must be drawn in order. Once all
 * groups are drawn, the scroll content is sized to totalHeight.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;


public class MFUIDivineRewardPool:  MFUIFormBase
{
     const string cRoothPathName= "/ui_edit/xml/zhanbu/TIPS_yulan.gui.xml";
    
     /// <summary>
     /// Root node built from the layout file; every widget lookup and the item info box go through
     /// it.
     /// </summary>
     UERoot mRoot;

    DivineSystem mDivineSystem;

    /// <summary>
    /// Set at the end of FindCompment, so Init looks up widgets only on its first call.
    /// </summary>
    bool mHasFindCompment = false;

    /// <summary>
    /// ShowPool reads GetGMap when this is kDivineG and GetDMap for any other value.
    /// </summary>
    kDivineType mDivineType;
    /// <summary>
    /// Number of items per row in ShowDrawOffList.
    /// </summary>
    int rolwCount = 6;

    UEScrollPan mScroll;
    UECanvas mCanvas_Scroll;
    UECanvas mCanvas_Title;
    UECanvas mCanvas_Item;
    
    /// <summary>
    /// Position of the next clone inside the scroll canvas; starts at the hidden item template's
    /// position and is moved by ShowDrawOffList.
    /// </summary>
    float drawX;
    float drawY;
    float itemWidth;
    float itemHeight;
    float titleHeight;
    /// <summary>
    /// Sum of every row and title height, each with 10 of spacing; ShowPool makes it the scroll
    /// canvas height.
    /// </summary>
    float totalHeight;

    /// <summary>
    /// All loading and drawing happens inside the constructor, so the form is filled when it
    /// returns.
    /// </summary>
    public MFUIDivineRewardPool(kDivineType type)
    {
        mDivineType = type;
        LoadFile();
    }
    private void LoadFile()
    {
        // DivineSystem must be fetched before Init, because ShowPool reads its maps and its reward
        // description.
        mDivineSystem = GameSystem.GetGameSystem<DivineSystem>();
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;
        AddChild(mRoot);
        Init();
    }
    public override bool IsDynamicUI()
    {
        return true;
    }
    public override bool IsFullScreen()
    {
        return false;
    }

    /// <summary>
    /// Widgets are looked up once, then the pool is drawn.
    /// </summary>
    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }
        ShowPool();
    }

    public void HandlerDoDivine(DivineResponse response)
    {
    }

    public override uint GetID()
    {
        return 40120200;
    }

    /// <summary>
    /// Needs mRoot from LoadFile; the metrics read here seed the layout cursors used by
    /// ShowDrawOffList.
    /// </summary>
    protected override void FindCompment()
    {
        mRoot.GetUI("Btn_close").OnTouchClick = OnClick_Close;

        mScroll = mRoot.GetUI("Scp_1") as UEScrollPan;

        mCanvas_Scroll = mRoot.GetUI("Cvs_reward") as UECanvas;

        mCanvas_Title = mRoot.GetUI("Cvs_title") as UECanvas;

        mCanvas_Item = mRoot.GetUI("Cvs_item") as UECanvas;
        // The template stays hidden; only its clones, made visible in ShowItem, appear.
        mCanvas_Item.Visible=false;


        // The template's position and size, and the title's height, become the start point and row
        // metrics for every clone.
        drawX = mCanvas_Item.X;
        drawY = mCanvas_Item.Y;
        itemWidth = mCanvas_Item.Width;
        itemHeight = mCanvas_Item.Height;
        titleHeight = mCanvas_Title.Height;


        mHasFindCompment = true;
    }

    void ShowItem(UECanvas canvs,DrawoffCsv drawoff)
    {
       
    }




    /// <summary>
    /// Draws one reward at the current drawX and drawY. It clones the item template, swaps in a new
    /// MFItem and names it in the item's color.
    /// </summary>
    void ShowItem( DrawoffCsv drawoff)
    {
        ItemBase itemBase = ItemManager.getInstance.getItem(drawoff.GetDrawoffKey());

        // An unknown key is logged and nothing is added for this entry.
        if (itemBase == null)
        {
            DEBUG.LogError("file : MFUIDivineRewardPool  func : itemBase is null");
            return;
        }

        // A missing icon is only logged; the item is still drawn.
        if (itemBase.getItemIcon() == null)
        {
            DEBUG.LogError("file : MFUIDivineRewardPool  func : ShowItem  itemBase have no itemIcon ");
        }
        UECanvas canvas = mCanvas_Item.Clone() as UECanvas;

        UECanvas cvs_item = canvas.GetUI("Cvs_item1") as UECanvas;
        // Children are cleared before the new MFItem is added, so each clone holds exactly one
        // item.
        cvs_item.RemoveAllChildren(true);
        MFItem item = new MFItem(itemBase);
        // Touching the item opens its info box through OnItemClick.
        item.OnTouchBegin = OnItemClick;
        cvs_item.AddChild(item);

        UELabel label = canvas.GetUI("Txt_name1") as UELabel;
        label.Text = itemBase.getItemNameLang();
        label.SetTextColor(TextConstant.GetColorByItemLv((byte)itemBase.getItemColor())); 

        canvas.Visible = true;

        canvas.Y = mCanvas_Item.Y;
        canvas.X = drawX;

        canvas.Y = drawY;

        mCanvas_Scroll.AddChild(canvas);
    }

    /// <summary>
    /// The sender is the MFItem added in ShowItem; its info box is opened on mRoot.
    /// </summary>
    void OnItemClick(DisplayNode sender)
    {
        MFItem item = sender as MFItem;

        MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRoot, null, false);
    }

    /// <summary>
    /// Orders entries by GetDrawoffSort, lowest first.
    /// </summary>
    public int SortRule(DrawoffCsv drawoff1, DrawoffCsv drawoff2)
    {
        if (drawoff1.GetDrawoffSort() >= drawoff2.GetDrawoffSort())
            return 1;      
        return -1;
    }
    /// <summary>
    /// Draws one level group. Every group except the one at index 0 gets a title clone above it;
    /// then each entry with a non-zero sort value fills rows of six.
    /// </summary>
    void ShowDrawOffList(List<DrawoffCsv> drawoffs,int index)
    {
        drawoffs.Sort(SortRule);
        if (index > 0)
        {
            UECanvas mCanvas_Title_Clone = mCanvas_Title.Clone() as UECanvas;
            mCanvas_Title_Clone.Visible = true;

            if (drawoffs.Count > 0)
            {
                DrawoffCsv drawoff = drawoffs[0];
                // The description is a format string: argument 0 is drawoffNeedLv and argument 1
                // is drawoffNeedVipLv, taken from the first entry after sorting.
                string title = mDivineSystem.drawoffRewardDesc;
                title = string.Format(title, drawoff.drawoffNeedLv, drawoff.drawoffNeedVipLv);

                UELabel Txt_shuoming = mCanvas_Title_Clone.GetUI("Txt_shuoming") as UELabel;
                Txt_shuoming.Text = title;
            }
            mCanvas_Title_Clone.Y = mCanvas_Title.X;

            // Moves below the last item row of the previous group, plus 10 of spacing, then places
            // the title there.
            drawY = drawY + itemHeight + 10;

            
            mCanvas_Title_Clone.Y = drawY;

            
            mCanvas_Scroll.AddChild(mCanvas_Title_Clone);

            // The next item row starts right under the title; totalHeight adds the title plus 10.
            drawY = drawY + titleHeight;
            totalHeight = totalHeight + titleHeight + 10;
        }

        drawX = mCanvas_Item.X;
        int shown = 0;
        for (int i = 0; i < drawoffs.Count; ++i)
        {
            DrawoffCsv drawoff = drawoffs[i];
            // Entries with sort value 0 are skipped and do not count toward the row breaks.
            if (drawoff.GetDrawoffSort() == 0)
                continue;
            // A new row starts every six shown items, for example at 0, 6, 12; each new row adds
            // itemHeight + 10 to the total height.
            if (shown % rolwCount == 0)
            {
                drawX = mCanvas_Item.X;
                // Example: shown 0 gives row 0, and the first row stays on drawY. Shown 6 gives
                // row 1, which moves drawY down by itemHeight + 10.
                int row = shown / rolwCount;
                if (row>0)
                {
                    drawY = drawY + itemHeight+10;
                    
                }


                // Every row, the first included, adds itemHeight + 10; 8 shown items make 2 rows,
                // so the total grows by 2 × (itemHeight + 10).
                totalHeight = totalHeight + itemHeight + 10;
                
            }
            ShowItem(drawoff);
            ++shown;

            // Items sit side by side with no gap; drawX resets at each row start.
            drawX = drawX + itemWidth  ;

        }
    }

    /// <summary>
    /// Ascending order, so lower level groups are drawn first.
    /// </summary>
    public int SortByLv(int lv1, int lv2)
    {
        if (lv1 >= lv2)
            return 1;
        return -1;
    }
    /**
     * 显示奖池
     * */
    void ShowPool()
    {

        // Counts drawn groups, so only the first group drawn has no title.
        int index = 0;
        if (mDivineType == kDivineType.kDivineG)
        {
            ADictionary<int, List<DrawoffCsv>> drawOffList = mDivineSystem.GetGMap();
            // Keys are copied into a list so they can be sorted before drawing.
            List<int> keys = new List<int>();
            foreach (KeyValuePair<int, List<DrawoffCsv>> kvp in drawOffList)
            {
                keys.Add(kvp.Key);
            }
            keys.Sort(SortByLv);
            for (int lvIndex = 0; lvIndex < keys.Count; ++lvIndex)
            {
                if (drawOffList.ContainsKey(keys[lvIndex]))
                {
                    List<DrawoffCsv> drawoffs = drawOffList[keys[lvIndex]];
                    ShowDrawOffList(drawoffs, index);
                    ++index;
                }
            }
        }
        else
        {
            ADictionary<int, List<DrawoffCsv>> drawOffList = mDivineSystem.GetDMap();
            List<int> keys = new List<int>();
            foreach (KeyValuePair<int, List<DrawoffCsv>> kvp in drawOffList)
            {
                keys.Add(kvp.Key);
            }
            keys.Sort(SortByLv);
            for (int lvIndex = 0; lvIndex < keys.Count; ++lvIndex)
            {
                if (drawOffList.ContainsKey(keys[lvIndex]))
                {
                    List<DrawoffCsv> drawoffs = drawOffList[keys[lvIndex]];
                    ShowDrawOffList(drawoffs, index);
                    ++index;
                }
            }
        }

        // The content height becomes the accumulated total so the pane can scroll over every row
        // and title.
        mCanvas_Scroll.setSize(mCanvas_Scroll.Width, totalHeight);

        // Runs after the resize so the pane is set up with the final content height.
        mScroll.Initialize(mCanvas_Scroll.Width, mCanvas_Scroll.Height, 1, 1);
    }


    void OnClick_Close(DisplayNode sender)
    {
        // Closing detaches the form from its parent.
        RemoveFromParent(true);
    }

    public override void Dispose()
    {
        // Removes the clones added to the scroll canvas before base disposal.
        UnInit();
        base.Dispose();
    }

    public override void UnInit()
    {
        // Clears every title and item clone that ShowPool added, keeping the templates, which are
        // not children of this canvas.
        mCanvas_Scroll.RemoveAllChildren(true);
    }

}
