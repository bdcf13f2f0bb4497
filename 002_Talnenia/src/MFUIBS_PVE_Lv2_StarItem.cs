/*
 * Builds a preview popup from the tips_preview layout that shows a star number and up to three
 * reward rows. The constructor loads the layout and clones the row template three times, stacking
 * the copies vertically. ShowItem resizes the popup for the number of rows, hides every row, then
 * fills rows in list order. GetShow returns the popup canvas for the caller to attach and remove.
 */
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
public class MFUIBS_PVE_Lv2_StarItem : MFUIFormBase
{
    const string ROOT = "/ui_edit/xml/guanqia/tips_preview.gui.xml";
    const string CANVAS = "Cvs_preview";
    const string CANVAS_ITEM = "Cvs_reward";
    const string NUM = "Txt_starnum";
    UERoot mRoot;
    UECanvas mCanvas, mCanvas_Item;
    /// <summary>
    /// Height of the popup as loaded, which is the size used for a single row.
    /// </summary>
    float CanvasHeight;

    private static int ITEMCOUNT = 3;
    public class ItemShow
    {
        public const string CANVAS_ITEM = "Cvs_item";
        public const string LABEL_NAME = "Txt_name";
        public const string LABEL_NUM = "Txt_num";
        UECanvas mCanvas, mCanvas_Item;
        UELabel mLabel_Name, mLabel_Num;
        /// <summary>
        /// Clones the row template into root and shifts it down by its own height times index; for
        /// example, a height of 40 at index 2 moves it by 80.
        /// </summary>
        public ItemShow(UECanvas root, UECanvas can, int index)
        {
            mCanvas = can.Clone() as UECanvas;
            root.AddChild(mCanvas);
            Index = index;
            mCanvas.Y += mCanvas.Height * Index;
            mCanvas_Item = mCanvas.GetUI(CANVAS_ITEM) as UECanvas;
            mLabel_Name = mCanvas.GetUI(LABEL_NAME) as UELabel;
            mLabel_Num = mCanvas.GetUI(LABEL_NUM) as UELabel;
        }
        public int Index
        {
            get;
            private set;
        }
        public void Dispose()
        {
            mCanvas_Item.RemoveAllChildren(true);
            mCanvas.RemoveFromParent();
            mCanvas.Dispose();
            mCanvas = null;
        }
        /// <summary>
        /// Each call adds a new MFItem at 0.6 scale, so Hide must clear the row before it is shown
        /// again, which ShowItem does.
        /// </summary>
        public void Show(int itemid, int count)
        {
            mCanvas.Visible = true;
            ItemBase item = ItemManager.getInstance.getItem(itemid);
            if (item != null)
            {
                MFItem mfitem = new MFItem(item);
                mfitem.ScaleX = 0.6f;
                mfitem.ScaleY = 0.6f;
                mCanvas_Item.AddChild(mfitem);
                mLabel_Name.Text = item.getItemNameLang();
                mLabel_Num.Text = "×" + count;
            }
        }
        /// <summary>
        /// Removes the row's icon children, so the next Show starts from an empty row.
        /// </summary>
        public void Hide()
        {
            mCanvas.Visible = false;
            mCanvas_Item.RemoveAllChildren(true);
        }
    }
    List<ItemShow> mItems = new List<ItemShow>();
    public MFUIBS_PVE_Lv2_StarItem()
    {
        LoadFile();
    }
    UELabel mNum;
    /// <summary>
    /// Disposes the rows, each label and canvas, then the root, guarding against fields that are
    /// already null.
    /// </summary>
    public override void Dispose()
    {
        if (mItems != null)
        {
            foreach (var item in mItems)
            {
                item.Dispose();
            }
        }
        mItems = null;
        if (mCanvas != null)
        {
            mCanvas.Dispose();
            mCanvas = null;
        }
        if (mCanvas_Item != null)
        {
            mCanvas_Item.Dispose();
            mCanvas_Item = null;
        }
        if (mNum != null)
        {
            mNum.Dispose();
            mNum = null;
        }
        if (mRoot != null)
        {
            mRoot.Dispose();
            mRoot = null;
        }
        base.Dispose();
    }
    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile(ROOT) as UERoot;
        mCanvas = mRoot.GetUI(CANVAS) as UECanvas;
        CanvasHeight = mCanvas.Height;
        FindCompment();
    }
    protected override void FindCompment()
    {
        mNum = mRoot.GetUI(NUM) as UELabel;
        mCanvas_Item = mRoot.GetUI(CANVAS_ITEM) as UECanvas;
        // Three row clones are created up front and reused for every reward shown.
        for (int i = 0; i < ITEMCOUNT; i++)
        {
            mItems.Add(new ItemShow(mCanvas, mCanvas_Item, i));
        }
        // The template row is hidden, and only its clones are displayed.
        mCanvas_Item.Visible = false;
    }
    public void ShowItem(BSD_PVE_Chapter.StarReward data)
    {
        mNum.Text = data.StarNum + "";
        int num = data.Items.Count;
        // Rows are capped at three; any extra items are not shown.
        if (num > ITEMCOUNT)
        {
            num = ITEMCOUNT;
        }
        // For example, CanvasHeight 100, row height 40 and 3 items give 180; an empty list gives
        // 60.
        mCanvas.Bounds.height = CanvasHeight + mCanvas_Item.Height * (num - 1);
        foreach (var item in mItems)
        {
            item.Hide();
        }
        int index = 0;
        foreach (var item in data.Items)
        {
            if (index < ITEMCOUNT)
            {
                mItems[index].Show(item.ItemId, item.ItemCount);
                index++;
            }
        }
    }
    public UECanvas GetShow()
    {
        return mCanvas;
    }
}
