// Stand-in for CommonUI's editor widgets (CommonUI.Editor.UI): the node kinds a view file makes (UERoot, UECanvas, UELabel, UETextButton ...).
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;

namespace CommonUI.Editor.UI
{
    /// <summary>What every node of a view file offers.</summary>
    public partial interface UECompment
    {
        DisplayNode GetUI(string name);

        UILayout Layout { get; set; }
    }

    public partial class UECanvas : UICanvas, UECompment
    {
        public UECanvas()
        {
        }
    }

    /// <summary>The root of a view file (what UIEditor.CreateFromFile returns).</summary>
    public partial class UERoot : UECanvas
    {
        /// <summary>The view path it was made from.</summary>
        public string FilePath { get; set; }
    }

    /// <summary>A node that holds another view file as its children.</summary>
    public partial class UEFileNode : UIFileNode, UECompment
    {
        public string FileName { get; set; }
    }

    public partial class UELabel : CommonUI.UI.UILabel, UECompment
    {
    }

    public partial class UEImageBox : UIImageBox, UECompment
    {
    }

    public partial class UETextButton : UITextButton, UECompment
    {
    }

    public partial class UEToggleButton : UIToggleButton, UECompment
    {
    }

    public partial class UETextInput : UITextInput, UECompment
    {
    }

    public partial class UETextBox : UITextBox, UECompment
    {
    }

    public partial class UETextBoxHtml : UITextBoxHtml, UECompment
    {
    }

    public partial class UEGauge : UIGauge, UECompment
    {
    }

    public partial class UEScrollPan : UIScrollPan, UECompment
    {
    }

    /// <summary>Scroll direction of a UEScrollPanList; the aliases are other spellings the callers use.</summary>
    public enum ScrollPanType
    {
        VERTICAL = 0,
        ScrollPanType_VERTICAL = 0,
        Horizontal = 1,
        HORIZONAL_PAN = 1,
        ScrollH = 1,
        NormalXMove = 1,
        ScrollPanTypeLandscape = 1,
    }

    /// <summary>
    /// A list in a scroll pan: each row (or column) is a clone of a template canvas, filled by the
    /// code's callback (canvas, index) when it comes into view; clones are reused.
    /// </summary>
    public partial class UEScrollPanList
    {
        public delegate void CanvasCallBack(UECanvas canvas, int index);

        private readonly UEScrollPan mPan;
        private readonly UECanvas mTemplate;
        private readonly ScrollPanType mType;
        private readonly CanvasCallBack mCallBack;
        private readonly List<UECanvas> mPool = new List<UECanvas>();
        private readonly Dictionary<int, UECanvas> mShown = new Dictionary<int, UECanvas>();
        private int mCount;

        public UEScrollPanList(UEScrollPan pan, UECanvas template, ScrollPanType type, int count, CanvasCallBack callBack, int cacheCount)
        {
            mPan = pan;
            mTemplate = template;
            mType = type;
            mCallBack = callBack;
            mCount = count;
            if (mPan == null)
            {
                return;
            }
            bool h = mType == ScrollPanType.Horizontal;
            mPan.EnableScrollH = h;
            mPan.EnableScrollV = !h;
            mPan.OnChildEnterBounds = OnEnter;
            mPan.OnChildExitBounds = OnExit;
            Build();
        }

        private void Build()
        {
            float w = mTemplate == null ? 0 : mTemplate.Width;
            float hgt = mTemplate == null ? 0 : mTemplate.Height;
            if (mType == ScrollPanType.Horizontal)
            {
                mPan.Initialize(w, hgt, 1, mCount);
            }
            else
            {
                mPan.Initialize(w, hgt, mCount, 1);
            }
        }

        private DisplayNode OnEnter(int gx, int gy)
        {
            int index = mType == ScrollPanType.Horizontal ? gx : gy;
            if (index < 0 || index >= mCount || mTemplate == null)
            {
                return null;
            }
            UECanvas cvs;
            if (mPool.Count > 0)
            {
                cvs = mPool[mPool.Count - 1];
                mPool.RemoveAt(mPool.Count - 1);
            }
            else
            {
                cvs = (UECanvas)mTemplate.Clone();
            }
            cvs.Visible = true;
            cvs.UserTag = index;
            mShown[index] = cvs;
            if (mCallBack != null)
            {
                mCallBack(cvs, index);
            }
            return cvs;
        }

        private void OnExit(int gx, int gy, DisplayNode node)
        {
            int index = mType == ScrollPanType.Horizontal ? gx : gy;
            mShown.Remove(index);
            UECanvas cvs = node as UECanvas;
            if (cvs != null && !cvs.IsDispose)
            {
                mPool.Add(cvs);
            }
        }

        /// <summary>The canvases in view, by index.</summary>
        public List<UECanvas> GetCanvasList()
        {
            List<int> keys = new List<int>(mShown.Keys);
            keys.Sort();
            List<UECanvas> list = new List<UECanvas>();
            foreach (int k in keys)
            {
                list.Add(mShown[k]);
            }
            return list;
        }

        public UECanvas GetCanvasByIndex(int index)
        {
            UECanvas c;
            return mShown.TryGetValue(index, out c) ? c : null;
        }

        public void Reset(int count)
        {
            mCount = count;
            if (mPan != null && !mPan.IsDispose)
            {
                Build();
            }
        }

        public void Clear()
        {
            if (mPan != null && !mPan.IsDispose)
            {
                mPan.ClearGrid(true);
                mPan.OnChildEnterBounds = null;
                mPan.OnChildExitBounds = null;
            }
            foreach (UECanvas c in mPool)
            {
                c.Dispose();
            }
            mPool.Clear();
            mShown.Clear();
        }
    }

    /// <summary>
    /// A canvas that takes the place of another one (same name, place, size, children, index in the
    /// parent), and can change its brightness.
    /// </summary>
    public partial class UECanvasExt : UECanvas
    {
        public UECanvasExt(UECanvas canvas)
        {
            Bright = 1f;
            if (canvas == null)
            {
                return;
            }
            Name = canvas.Name;
            UserTag = canvas.UserTag;
            UserData = canvas.UserData;
            X = canvas.X;
            Y = canvas.Y;
            setSize(canvas.Width, canvas.Height);
            ScaleX = canvas.ScaleX;
            ScaleY = canvas.ScaleY;
            Alpha = canvas.Alpha;
            Visible = canvas.Visible;
            Enable = canvas.Enable;
            Layout = canvas.Layout;
            SetImage(canvas.Image);
            foreach (DisplayNode child in canvas.GetChildren())
            {
                AddChild(child);
            }
            DisplayNode parent = canvas.Parent;
            if (parent != null)
            {
                int index = parent.GetChildIndex(canvas);
                canvas.RemoveFromParent(false);
                parent.AddChildAt(this, index);
            }
        }

        /// <summary>Brightness 0..1 (kept).</summary>
        public float Bright { get; private set; }

        public void SetBright(float bright)
        {
            Bright = bright;
        }
    }
}
