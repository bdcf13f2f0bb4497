/*
 * Shows the outcome of a sweep: one row per run, laid out top to bottom in a scroll canvas and
 * revealed one by one. Show clones a hidden row template for each result and sizes the scroll
 * content to the rows' total height. Each row clones an item template for every non-coin drop and
 * adds up the coin amounts as money. Reveal is chained through events: an item's finished scale
 * animation shows the next item, a row's last item calls ShowNextList, which scrolls to and shows
 * the next row. After the last row, scrolling and the back button are enabled again.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonAI;
using System;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Sound;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
/// <summary>
/// 扫荡结果界面
/// </summary>
public class MFUIBS_PVE_Lv3_Result
{
    private const int ONEROW = 7;
    private const string SCCROLL = "Scp_1";
    private const string CANVAS_SCROLL = "Cvs_rewards";
    private const string CANVAS_ITEM = "Cvs_sweepreward";

    private const string BTN_BACK = "Btn_pizhun";

    /// <summary>
    /// 第几次
    /// </summary>
    private int mShowIndex;
    /// <summary>
    /// 整体数据
    /// </summary>
    private BSD_PVE mData;
    /// <summary>
    /// Its LevelExp is written into every result's Exp before display.
    /// </summary>
    private BSD_PVE_Level mLevel;
    private UECanvas mCanvas;
    private UEScrollPan mScroll;
    private UECanvas mCanvas_Scroll;
    private UECanvas mCanvas_Item;
    private UETextButton mBack;

    /// <summary>
    /// 单词扫荡结果
    /// </summary>
    private List<ResultList> mResults;

    public MFUIBS_PVE_Lv3_Result(UECanvas root)
    {
        mCanvas = root;
        LoadFile();
        mResults = new List<ResultList>();
    }

    public delegate void DoBack();
    public event DoBack ResultBack;

    /// <summary>
    /// Empties the rows and the scroll canvas, so Show can build a fresh list afterwards.
    /// </summary>
    public void Clear()
    {
        foreach (ResultList list in mResults)
        {
            list.Clear();
        }
        mResults.Clear();
        mCanvas_Scroll.RemoveAllChildren(true);
    }

    public void Dispose()
    {
        ResultBack = null;
        foreach (ResultList list in mResults)
        {
            list.Dispose();
        }
        mResults.Clear();
        mCanvas_Scroll.RemoveAllChildren(true);
    }

    private void LoadFile()
    {
        mScroll = mCanvas.GetUI(SCCROLL) as UEScrollPan;
        mCanvas_Scroll = mCanvas.GetUI(CANVAS_SCROLL) as UECanvas;
        mCanvas_Item = mCanvas.GetUI(CANVAS_ITEM) as UECanvas;
        // The template stays hidden; its clones are made visible in ResultList's constructor.
        mCanvas_Item.Visible = false;

        mBack = mCanvas.GetUI(BTN_BACK) as UETextButton;
        mBack.OnTouchClick = OnBack_Click;

    }

    /// <summary>
    /// Rows are numbered from 1, and y runs from row to row: two rows 100 high sit at 0 and 105,
    /// and the content height ends at 210.
    /// </summary>
    public void Show(BSD_PVE_Level level, BSS_PVE_Response_Sweep data)
    {
        mLevel = level;
        int i = 1;
        float y = 0;
        foreach (BSS_PVE_Response_Sweep.SweepResult result in data.Results)
        {
            ResultList list = new ResultList(i++, mCanvas_Item.Clone() as UECanvas);
            // The response's Exp is replaced by the level's configured experience.
            result.Exp = mLevel.LevelExp;
            // The row reports to ShowNextList once its last item has appeared.
            list.ShowNextList += ShowNextList;
            list.InitData(result);
            y = list.SetY(y);
            mCanvas_Scroll.AddChild(list.GetCanvas());
            mResults.Add(list);
        }
        mCanvas_Scroll.setSize(mCanvas_Scroll.Width, y);
        // The scroll pane is set up only after the content height is known.
        mScroll.Initialize(mCanvas_Scroll.Width, mCanvas_Scroll.Height, 1, 1);
        Show();
    }

    public void Show()
    {
        SoundManager.GetInstance().PlaySound("s_sweep");
        // Scrolling and back stay disabled until the reveal chain ends; mShowIndex starts at -1,
        // so the first call shows row 0, and with no results both are enabled at once.
        mScroll.Enable = false;
        mBack.Enable = false;
        mShowIndex = -1;
        mCanvas.Visible = true;

        ShowNextList(mShowIndex);
    }


    public void Hide()
    {
        mCanvas.Visible = false;
    }

    /// <summary>
    /// 返回关卡
    /// </summary>
    /// <param name="sender"></param>
    private void OnBack_Click(DisplayNode sender)
    {
        if (ResultBack != null)
        {
            ResultBack();
        }
    }

    /// <summary>
    /// Progress comes from mShowIndex, not from the argument; each call moves to the next row.
    /// </summary>
    public void ShowNextList(int index)
    {
        if (mResults != null && ++mShowIndex < mResults.Count)
        {
            // GetY is the row's bottom edge; a bottom at 500 in a pane 300 high scrolls to 200,
            // bringing that edge into view.
            float y = mResults[mShowIndex].GetY();
            if (y > mScroll.Height)
            {
                y -= mScroll.Height;
                mScroll.ShowTo(new Point2D(0, y), false);
            }
            mResults[mShowIndex].Show();
        }
        else
        {
            mScroll.Enable = true;
            mBack.Enable = true;
        }
    }

    /// <summary>
    /// 每一行的列表
    /// </summary>
    public class ResultList
    {
        private const string IMG = "Img_ditu";
        private const string TIMES = "Txt_times";
        private const string EXP = "Txt_exp";
        private const string MONEY = "Txt_money";
        private const string ITEM = "Cvs_item1";

        /// <summary>
        /// 第几行
        /// </summary>
        private int mIndex;
        /// <summary>
        /// 物品Index
        /// </summary>
        private int mItemIndex;
        /// <summary>
        /// The row's top offset inside the scroll canvas, set by SetY.
        /// </summary>
        private float mCanvasY;
        private BSS_PVE_Response_Sweep.SweepResult mData;
        private UECanvas mCanvas;
        private UEImageBox mImg;
        private UECanvas mItem;
        private List<ResultItem> mItems;
        private UELabel mTimes;
        private UELabel mExp;
        private UELabel mMoney;

        public delegate void ShowBack(int index);
        public event ShowBack ShowNextList;

        /// <summary>
        /// The row number i is 1-based and fills the times label.
        /// </summary>
        public ResultList(int i, UECanvas root)
        {
            mIndex = i;
            mCanvas = root;
            mCanvas.Visible = true;
            LoadFile();
            mItems = new List<ResultItem>();
        }

        private void LoadFile()
        {
            mImg = mCanvas.GetUI(IMG) as UEImageBox;
            mTimes = mCanvas.GetUI(TIMES) as UELabel;
            mExp = mCanvas.GetUI(EXP) as UELabel;
            mMoney = mCanvas.GetUI(MONEY) as UELabel;
            mItem = mCanvas.GetUI(ITEM) as UECanvas;
            mItem.Visible = false;
        }

        public void InitData(BSS_PVE_Response_Sweep.SweepResult data)
        {
            mData = data;

            // The label's template text is the format pattern, and the row number fills its
            // placeholder.
            mTimes.Text = string.Format(mTimes.Text, mIndex);
            mExp.Text = data.Exp + string.Empty;
            // Starts at -1 so the first item gets index 0; afterwards it holds the last item's
            // index, or -1 when nothing but coins dropped.
            mItemIndex = -1;
            int money = 0;
            foreach (BSS_PVE_Response_Sweep.SweepItem sweepItem in data.Items)
            {
                // 特殊处理
                if (sweepItem.ItemId == (int)ItemBase.CurrencyCode.COIN)
                {
                    money += sweepItem.ItemNum;
                    continue;
                }

                ResultItem item = new ResultItem(mItem.Clone() as UECanvas);
                item.InitData(++mItemIndex, sweepItem);
                item.ShowNextItem += ShowNextItem;
                mCanvas.AddChild(item.GetCanvas());
                mItems.Add(item);
            }

            mMoney.Text = money + string.Empty;

            // compute item-image in the canvas
            if (mItemIndex / ONEROW > 0)
            {
                mImg.Bounds.height += (mItem.Height + 5) * (mItemIndex / ONEROW);
                mCanvas.Bounds.height += (mItem.Height + 5) * (mItemIndex / ONEROW);
            }

            // Rows start hidden until ShowNextList reaches them.
            Hide();
        }


        public void Clear()
        {
            foreach (ResultItem item in mItems)
            {
                item.Clear();
            }
            mItems.Clear();
            // The item list is dropped after clearing, and Dispose also calls Clear.
            mItems = null;

            mCanvas.RemoveAllChildren(true);
        }

        public void Dispose()
        {
            ShowNextList = null;
            Clear();
        }

        /// <summary>
        /// 设置显示偏移
        /// </summary>
        /// <param name="y"></param>
        /// <returns>返回下一行的Y轴偏移</returns>
        public float SetY(float y)
        {
            // Returns the top of the next row, this row's height plus a 5-unit gap below.
            mCanvasY = y;
            mCanvas.Y = mCanvasY;
            y = y + mCanvas.Height + 5;
            return y;
        }

        public float GetY()
        {
            return mCanvasY + mCanvas.Height;
        }

        public UECanvas GetCanvas()
        {
            return mCanvas;
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            // Starts the item chain at index -1, so item 0 shows first.
            mCanvas.Visible = true;
            ShowNextItem(-1);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            mCanvas.Visible = false;
        }

        /// <summary>
        /// index is the item that just finished; a row with no items passes straight on to the next
        /// row.
        /// </summary>
        public void ShowNextItem(int index)
        {
            if (++index < mItems.Count)
            {
                mItems[index].Show();
            }
            else if (ShowNextList != null)
            {
                ShowNextList(mIndex);
            }
        }
    }

    /// <summary>
    /// 物品列表
    /// </summary>
    public class ResultItem
    {
        /// <summary>
        /// The item's position in the row's grid, used for layout and reported back when its
        /// animation ends.
        /// </summary>
        private int mIndex;
        private UECanvas mCanvas;
        private const string CANVASITEM = "Cvs_ItemParent";
        private UECanvas mCanvas_Item;

        public delegate void ShowBack(int index);
        public event ShowBack ShowNextItem;

        public ResultItem(UECanvas root)
        {
            mCanvas = root;
            mCanvas.Visible = true;
            mCanvas_Item = mCanvas.GetUI(CANVASITEM) as UECanvas;
        }

        /// <summary>
        /// When ItemManager returns null, no icon is added and the canvas is neither moved nor
        /// hidden.
        /// </summary>
        public void InitData(int index, BSS_PVE_Response_Sweep.SweepItem data)
        {
            mIndex = index;
            ItemBase item = ItemManager.getInstance.getItem(data.ItemId);

            if (item != null)
            {
                item.setItemNum(data.ItemNum);
                MFItem mfItem = new MFItem(item); 
                mfItem.SetIsShowNum(true);
                // Scales the icon to fill the parent; a 60-wide parent and an 80-wide icon give
                // 0.75.
                float scaleX = mCanvas_Item.Width / mfItem.Bounds.width;
                float scaleY = mCanvas_Item.Height / mfItem.Bounds.height;
                mfItem.ScaleX = scaleX;
                mfItem.ScaleY = scaleY;

                //对item进行排序布局
                int x = mIndex % ONEROW;
                int y = mIndex / ONEROW;
                mCanvas.X += (mCanvas.Width + 5) * x;
                mCanvas.Y += (mCanvas.Height + 5) * y;
                mCanvas_Item.AddChild(mfItem);
                // The cell stays hidden until Show starts its animation.
                mCanvas.Visible = false;
            }
        }

        public void Clear()
        {
            ShowNextItem = null;
            mCanvas_Item.RemoveAllChildren(true);
        }

        public void Show()
        {
            mCanvas.Visible = true;
            // The icon starts at three times size and shrinks to normal in 0.2 seconds; the finish
            // callback moves the chain on.
            mCanvas_Item.ScaleX = 3;
            mCanvas_Item.ScaleY = 3;
            ScaleAction spa = new ScaleAction();
            spa.ScaleX = 1.0f;
            spa.ScaleY = 1.0f;
            spa.Duration = 0.2f;
            spa.TransitionsType = 0;
            spa.ActionFinishCallBack = ShowCallBack;
            mCanvas_Item.AddAction(spa);
        }

        public UECanvas GetCanvas()
        {
            return mCanvas;
        }

        public void Hide()
        {
            // Hiding removes the icon rather than hiding the canvas.
            mCanvas_Item.RemoveAllChildren(false);
        }

        protected void ShowCallBack(IActionCompment sender)
        {
            // Reports this item's index so the row shows the next one.
            if (ShowNextItem != null)
            {
                ShowNextItem(mIndex);
            }
        }
    }
}
