// Stand-in for CommonUI's scroll pans (CommonUI.UI): a content node that holds cells; grid pans create the cells in view through the code's callbacks.
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display.Text;
using CommonUI.Gemo;
using CommonUI.Node;

namespace CommonUI.UI
{
    /// <summary>A pan whose children live in a content node (its first child), moved by scrolling.</summary>
    public partial class UIScrollBase : UICompment
    {
        /// <summary>Where the content is scrolled to; the aliases are other spellings the callers use.</summary>
        public enum ScrollPosition
        {
            None = 0, NONE = 0, kNone = 0, SCROLL_NONE = 0, NotReach = 0,
            Begin = 1, Top = 1, TOP = 1, UP = 1, Head = 1, HEAD = 1, Front = 1, kTop = 1, kMin = 1, SCROLL_TOP = 1,
            SP_BEGIN = 1, SP_TOP = 1, V_UP = 1, LEFT = 1, LEFT_OR_DOWN = 1,
            Middle = 2, Mid = 2, CENTER = 2, BETWEEN = 2, Inside = 2, kMiddle = 2, SCROLL_MIDDLE = 2, SP_MIDDLE = 2,
            V_MIDDLE = 2, WITHIN_EDGE = 2, SP_NO_TOP_BOTTOM = 2,
            End = 3, END = 3, Bottom = 3, BOTTOM = 3, DOWN = 3, Tail = 3, Back = 3, FOOTER = 3, kBottom = 3, kMax = 3,
            SCROLL_BOTTOM = 3, SP_END = 3, SP_BOTTOM = 3, SP_TOP_END_DOWN = 3, V_DOWN = 3, RIGHT = 3, RIGHT_OR_UP = 3,
            All = 4, ALL = 4, kAll = 4, Both = 4, Full = 4, ALL_FIT = 4, Enough = 4, SP_JUST_ONE_PAGE = 4,
            OutOfRange = 5,
        }

        protected DisplayNode mContainer;

        public TouchClickEventHandler OnStart;
        public TouchClickEventHandler OnStop;

        public UIScrollBase()
        {
            mContainer = new DisplayNode("container");
            base.AddChildAt(mContainer, 0);
            EnableScrollV = true;
        }

        public bool EnableScrollH { get; set; }
        public bool EnableScrollV { get; set; }
        public bool EnableElasticity { get; set; }
        public bool EnablePage { get; set; }
        public float ScrollMaxTime { get; set; }
        public float PageBeginScrollValue { get; set; }
        public float BorderSize { get; set; }

        /// <summary>Size of the scrolled content.</summary>
        public float ContentWidth { get; set; }
        public float ContentHeight { get; set; }

        /// <summary>How far the content is scrolled (positive = moved left/up).</summary>
        public float ScrollX { get; protected set; }
        public float ScrollY { get; protected set; }

        /// <summary>Children go into the content node.</summary>
        public override void AddChild(DisplayNode child)
        {
            mContainer.AddChild(child);
            GrowContent(child);
        }

        public override void AddChildAt(DisplayNode child, int index)
        {
            mContainer.AddChildAt(child, index);
            GrowContent(child);
        }

        /// <summary>Empties the content node (the content node itself stays).</summary>
        public override void RemoveAllChildren(bool dispose = false)
        {
            mContainer.RemoveAllChildren(dispose);
            OnContentCleared();
        }

        /// <summary>Lets a pan forget what it kept about the content's children.</summary>
        protected virtual void OnContentCleared()
        {
        }

        private void GrowContent(DisplayNode child)
        {
            if (child == null)
            {
                return;
            }
            ContentWidth = Math.Max(ContentWidth, child.X + child.Width);
            ContentHeight = Math.Max(ContentHeight, child.Y + child.Height);
        }

        /// <summary>Scrolls so that the content point p is at the top-left (clamped to the content).</summary>
        public virtual void ShowTo(Point2D p, bool animate = true)
        {
            ScrollTo(p == null ? 0 : p.x, p == null ? 0 : p.y);
        }

        protected virtual void ScrollTo(float x, float y, bool animate = false)
        {
            if (OnStart != null)
            {
                OnStart(this);
            }
            if (animate)
            {
                // An animated scroll ends (position set, OnStop) on a later frame of the stage.
                DelayAction end = new DelayAction();
                end.ActionFinishCallBack = u => EndScroll(x, y);
                AddAction(end);
                return;
            }
            EndScroll(x, y);
        }

        private void EndScroll(float x, float y)
        {
            float maxX = Math.Max(0, ContentWidth - Width);
            float maxY = Math.Max(0, ContentHeight - Height);
            ScrollX = Math.Max(0, Math.Min(maxX, x));
            ScrollY = Math.Max(0, Math.Min(maxY, y));
            mContainer.X = -ScrollX;
            mContainer.Y = -ScrollY;
            Refresh();
            if (OnStop != null)
            {
                OnStop(this);
            }
        }

        /// <summary>Lets a grid pan bring its cells in/out of view.</summary>
        protected virtual void Refresh()
        {
        }

        public void StopScroll()
        {
        }

        public virtual ScrollPosition GetScrollPosition()
        {
            bool v = EnableScrollV || !EnableScrollH;
            float pos = v ? ScrollY : ScrollX;
            float max = v ? Math.Max(0, ContentHeight - Height) : Math.Max(0, ContentWidth - Width);
            if (max <= 0)
            {
                return ScrollPosition.All;
            }
            if (pos <= 0)
            {
                return ScrollPosition.Begin;
            }
            if (pos >= max)
            {
                return ScrollPosition.End;
            }
            return ScrollPosition.Middle;
        }

        protected override void OnCloned(DisplayNode source)
        {
            base.OnCloned(source);
            mContainer = GetChildAt(0);
        }
    }

    /// <summary>A pan of a grid of equal cells; the cells in view are asked from OnChildEnterBounds and handed back to OnChildExitBounds.</summary>
    public partial class UIScrollPan : UIScrollBase
    {
        public delegate DisplayNode ScrollPanAddChildHandler(int gx, int gy);

        public delegate void ScrollPanRemoveChildHandler(int gx, int gy, DisplayNode node);

        /// <summary>At most this many cells are in the content at once.</summary>
        public const int MaxCells = 400;

        public ScrollPanAddChildHandler OnChildEnterBounds;
        public ScrollPanRemoveChildHandler OnChildExitBounds;

        protected float mCellWidth;
        protected float mCellHeight;
        protected int mRows;
        protected int mColumns;
        protected Dictionary<long, DisplayNode> mCells = new Dictionary<long, DisplayNode>();

        protected override void OnContentCleared()
        {
            mCells.Clear();
        }

        public void Initialize()
        {
            Initialize(mCellWidth, mCellHeight, mRows, mColumns);
        }

        public void Initialize(float cellWidth, float cellHeight)
        {
            Initialize(cellWidth, cellHeight, 1, 1);
        }

        /// <summary>A grid of rows x columns cells of the given size; the cells in view are made at once.</summary>
        public void Initialize(float cellWidth, float cellHeight, int rows, int columns = 1)
        {
            ClearGrid(true);
            mCellWidth = cellWidth;
            mCellHeight = cellHeight;
            mRows = Math.Max(0, rows);
            mColumns = Math.Max(0, columns);
            ScrollX = 0;
            ScrollY = 0;
            mContainer.X = 0;
            mContainer.Y = 0;
            UpdateContentSize();
            Refresh();
        }

        public void SetRows(int rows, bool refresh = true)
        {
            mRows = Math.Max(0, rows);
            UpdateContentSize();
            if (refresh)
            {
                ClearGrid(true);
                Refresh();
            }
        }

        public void SetColumns(int columns, bool refresh = true)
        {
            mColumns = Math.Max(0, columns);
            UpdateContentSize();
            if (refresh)
            {
                ClearGrid(true);
                Refresh();
            }
        }

        private void UpdateContentSize()
        {
            ContentWidth = mCellWidth * mColumns;
            ContentHeight = mCellHeight * mRows;
        }

        /// <summary>Removes every cell, handing each to OnChildExitBounds when sendExit.</summary>
        public void ClearGrid(bool sendExit = true)
        {
            List<KeyValuePair<long, DisplayNode>> cells = new List<KeyValuePair<long, DisplayNode>>(mCells);
            mCells.Clear();
            foreach (KeyValuePair<long, DisplayNode> kv in cells)
            {
                kv.Value.RemoveFromParent(false);
                if (sendExit && OnChildExitBounds != null)
                {
                    OnChildExitBounds((int)(kv.Key >> 32), (int)(kv.Key & 0xFFFFFFFF), kv.Value);
                }
            }
        }

        /// <summary>Scrolls so that the cell (gx, gy) is at the top-left.</summary>
        public void ShowAt(int gx, int gy, bool animate = false)
        {
            ScrollTo(gx * mCellWidth, gy * mCellHeight, animate);
        }

        public int GetCurrentPage()
        {
            if (EnableScrollH && !EnableScrollV)
            {
                return Width > 0 ? (int)Math.Round(ScrollX / Width) : 0;
            }
            return Height > 0 ? (int)Math.Round(ScrollY / Height) : 0;
        }

        /// <summary>Grid index (x = column, y = row) of a cell in the pan; (-1, -1) when it is none.</summary>
        public Point2D GetChildIndexInView(DisplayNode node)
        {
            foreach (KeyValuePair<long, DisplayNode> kv in mCells)
            {
                if (kv.Value == node)
                {
                    return new Point2D((int)(kv.Key >> 32), (int)(kv.Key & 0xFFFFFFFF));
                }
            }
            return new Point2D(-1, -1);
        }

        private static long Key(int gx, int gy)
        {
            return ((long)gx << 32) | (uint)gy;
        }

        /// <summary>
        /// Brings the cells that intersect the view in (asking OnChildEnterBounds) and the others out
        /// (OnChildExitBounds). A pan without a size shows every cell (up to MaxCells).
        /// </summary>
        protected override void Refresh()
        {
            if (mCellWidth <= 0 && mCellHeight <= 0 && mRows * mColumns > 1)
            {
                // no cell size: all cells would sit on top of each other; still made once each
            }
            int c0 = 0;
            int c1 = mColumns - 1;
            int r0 = 0;
            int r1 = mRows - 1;
            if (Width > 0 && mCellWidth > 0)
            {
                c0 = Math.Max(0, (int)Math.Floor(ScrollX / mCellWidth));
                c1 = Math.Min(mColumns - 1, (int)Math.Ceiling((ScrollX + Width) / mCellWidth) - 1);
            }
            if (Height > 0 && mCellHeight > 0)
            {
                r0 = Math.Max(0, (int)Math.Floor(ScrollY / mCellHeight));
                r1 = Math.Min(mRows - 1, (int)Math.Ceiling((ScrollY + Height) / mCellHeight) - 1);
            }
            List<long> gone = new List<long>();
            foreach (KeyValuePair<long, DisplayNode> kv in mCells)
            {
                int gx = (int)(kv.Key >> 32);
                int gy = (int)(kv.Key & 0xFFFFFFFF);
                if (gx < c0 || gx > c1 || gy < r0 || gy > r1)
                {
                    gone.Add(kv.Key);
                }
            }
            foreach (long k in gone)
            {
                DisplayNode n = mCells[k];
                mCells.Remove(k);
                n.RemoveFromParent(false);
                if (OnChildExitBounds != null)
                {
                    OnChildExitBounds((int)(k >> 32), (int)(k & 0xFFFFFFFF), n);
                }
            }
            if (OnChildEnterBounds == null)
            {
                return;
            }
            for (int gy = r0; gy <= r1; gy++)
            {
                for (int gx = c0; gx <= c1; gx++)
                {
                    if (mCells.Count >= MaxCells)
                    {
                        return;
                    }
                    long k = Key(gx, gy);
                    if (mCells.ContainsKey(k))
                    {
                        continue;
                    }
                    DisplayNode cell = OnChildEnterBounds(gx, gy);
                    if (cell == null || IsDispose)
                    {
                        continue;
                    }
                    // A cell laid out in view is shown, a clone of a hidden template too.
                    cell.Visible = true;
                    cell.X = gx * mCellWidth;
                    cell.Y = gy * mCellHeight;
                    mCells[k] = cell;
                    mContainer.AddChild(cell);
                }
            }
        }

        protected override void OnCloned(DisplayNode source)
        {
            base.OnCloned(source);
            mCells = new Dictionary<long, DisplayNode>();
            OnChildEnterBounds = null;
            OnChildExitBounds = null;
            mContainer.RemoveAllChildren(true);
        }
    }

    public enum UIDynamicScrollPan_Direction
    {
        VERTICAL = 0,
        HORIZONTAL = 1,
        DISPLAY_DECLINE = 2,
    }

    /// <summary>A pan of records added one after another (chat-like), kept up to CacheRecordNum.</summary>
    public partial class UIDynamicScrollPan : UIScrollBase
    {
        public int CacheRecordNum { get; set; }
        public float Gap { get; set; }
        public bool IsAutoScroll { get; set; }
        public UIDynamicScrollPan_Direction Direction { get; private set; }

        public UIDynamicScrollPan()
        {
            CacheRecordNum = 50;
        }

        public void SetDirection(UIDynamicScrollPan_Direction d)
        {
            Direction = d;
        }

        /// <summary>Appends a record below (or right of) the last one; the oldest go when over CacheRecordNum.</summary>
        public override void AddChild(DisplayNode child)
        {
            if (child == null)
            {
                return;
            }
            bool h = Direction == UIDynamicScrollPan_Direction.HORIZONTAL;
            float pos = 0;
            DisplayNode last = mContainer.GetChildAt(mContainer.NumChildren - 1);
            if (last != null)
            {
                pos = h ? last.X + last.Width + Gap : last.Y + last.Height + Gap;
            }
            if (h)
            {
                child.X = pos;
            }
            else
            {
                child.Y = pos;
            }
            // A record the pan is handed is shown, a clone of a hidden template too.
            child.Visible = true;
            mContainer.AddChild(child);
            while (CacheRecordNum > 0 && mContainer.NumChildren > CacheRecordNum)
            {
                DisplayNode first = mContainer.GetChildAt(0);
                float shift = (h ? first.Width : first.Height) + Gap;
                first.RemoveFromParent(true);
                for (int i = 0; i < mContainer.NumChildren; i++)
                {
                    DisplayNode n = mContainer.GetChildAt(i);
                    if (h)
                    {
                        n.X -= shift;
                    }
                    else
                    {
                        n.Y -= shift;
                    }
                }
            }
            DisplayNode tail = mContainer.GetChildAt(mContainer.NumChildren - 1);
            ContentWidth = h ? tail.X + tail.Width : Math.Max(ContentWidth, child.Width);
            ContentHeight = h ? Math.Max(ContentHeight, child.Height) : tail.Y + tail.Height;
            if (IsAutoScroll)
            {
                ScrollTo(h ? ContentWidth : 0, h ? 0 : ContentHeight);
            }
        }

        public void ClearRecord()
        {
            mContainer.RemoveAllChildren(true);
            ContentWidth = 0;
            ContentHeight = 0;
            ScrollTo(0, 0);
        }
    }

    /// <summary>A pan that scrolls one rich text.</summary>
    public partial class UIRichTextScrollPan : UIScrollBase
    {
        protected RichTextLayer mLayer;

        public void SetRichTextLayer(RichTextLayer layer)
        {
            mLayer = layer;
            if (layer != null)
            {
                ContentWidth = layer.ContentWidth;
                ContentHeight = layer.ContentHeight;
            }
        }

        public override string DumpText()
        {
            return mLayer == null ? string.Empty : mLayer.Text;
        }
    }
}
