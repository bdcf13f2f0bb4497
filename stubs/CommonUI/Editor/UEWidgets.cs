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

        public UECanvas(string name)
            : base(name)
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

    public partial class UELabel : UILabel, UECompment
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

        public int Count
        {
            get { return mCount; }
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

        /// <summary>Same list, refilled (all shown canvases asked again).</summary>
        public void Reset()
        {
            Reset(mCount);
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

    /// <summary>Wraps a canvas to move it and change its brightness.</summary>
    public partial class UECanvasExt : IActionCompment
    {
        private readonly UECanvas mCanvas;

        public UECanvasExt(UECanvas canvas)
        {
            mCanvas = canvas ?? new UECanvas();
        }

        public UECanvas Canvas
        {
            get { return mCanvas; }
        }

        public float X { get { return mCanvas.X; } set { mCanvas.X = value; } }
        public float Y { get { return mCanvas.Y; } set { mCanvas.Y = value; } }
        public float Width { get { return mCanvas.Width; } set { mCanvas.Width = value; } }
        public float Height { get { return mCanvas.Height; } set { mCanvas.Height = value; } }
        public float ScaleX { get { return mCanvas.ScaleX; } set { mCanvas.ScaleX = value; } }
        public float ScaleY { get { return mCanvas.ScaleY; } set { mCanvas.ScaleY = value; } }
        public float Alpha { get { return mCanvas.Alpha; } set { mCanvas.Alpha = value; } }
        public bool Visible { get { return mCanvas.Visible; } set { mCanvas.Visible = value; } }
        public object UserData { get { return mCanvas.UserData; } set { mCanvas.UserData = value; } }

        /// <summary>Brightness 0..1 (kept).</summary>
        public float Bright { get; private set; }

        public void SetBright(float bright)
        {
            Bright = bright;
        }

        public void SetImage(Image image)
        {
            mCanvas.SetImage(image);
        }

        public void SetImage(Image image, Rectangle2D clip)
        {
            mCanvas.SetImage(image, clip);
        }

        public void AddAction(ActionBase action)
        {
            mCanvas.AddAction(action);
        }

        public bool HasAction(string actionType)
        {
            return mCanvas.HasAction(actionType);
        }

        public void RemoveAllAction(bool sendCallBack = false)
        {
            mCanvas.RemoveAllAction(sendCallBack);
        }

        public override string ToString()
        {
            return mCanvas.ToString();
        }
    }
}
