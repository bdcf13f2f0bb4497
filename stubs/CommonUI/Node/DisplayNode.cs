// Stand-in for CommonUI's DisplayNode (CommonUI.Node): the display tree node (children, position, size, touch, actions); nothing is drawn.
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Events;
using CommonUI.Gemo;

namespace CommonUI.Node
{
    public partial class DisplayNode : IActionCompment, IDisposable
    {
        /// <summary>Touch handler: the node that took the touch.</summary>
        public delegate void TouchClickEventHandler(DisplayNode sender);
        public delegate void TouchBeginEventHandler(DisplayNode sender);
        public delegate void TouchEndEventHandler(DisplayNode sender);
        public delegate void TouchMoveEventHandler(DisplayNode sender);
        public delegate void TouchOutEventHandler(DisplayNode sender);
        public delegate void LongTouchEventHandler(DisplayNode sender);

        private static int sLiveCount;
        private static bool sUseReferenceCheck;

        protected List<DisplayNode> mChildren = new List<DisplayNode>();
        protected DisplayNode mParent;
        protected List<ActionBase> mActions = new List<ActionBase>();
        protected float mX;
        protected float mY;
        protected float mWidth;
        protected float mHeight;
        protected bool mDisposed;

        public DisplayNode()
            : this(string.Empty)
        {
        }

        public DisplayNode(string name)
        {
            Name = name;
            Visible = true;
            Enable = true;
            EnableChildren = true;
            ScaleX = 1f;
            ScaleY = 1f;
            Alpha = 1f;
            LongTouchTime = 1f;
            sLiveCount++;
        }

        // ---- identity ----
        public string Name { get; set; }
        public int UserTag { get; set; }
        public object UserData { get; set; }
        public FontStyle FontStyle { get; set; }

        /// <summary>The view's own name of the node (same as Name).</summary>
        public string EditName
        {
            get { return Name; }
            set { Name = value; }
        }

        public static bool UseReferenceCheck
        {
            get { return sUseReferenceCheck; }
            set { sUseReferenceCheck = value; }
        }

        /// <summary>How many nodes were made and not yet disposed.</summary>
        public static int GetDisplayNodeReferenceCount()
        {
            return sLiveCount;
        }

        // ---- geometry ----
        public virtual float X { get { return mX; } set { mX = value; } }
        public virtual float Y { get { return mY; } set { mY = value; } }
        public virtual float Width { get { return mWidth; } set { mWidth = value; } }
        public virtual float Height { get { return mHeight; } set { mHeight = value; } }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Alpha { get; set; }

        /// <summary>Position and size in the parent's space.</summary>
        public virtual Rectangle2D Bounds
        {
            get { return new Rectangle2D(X, Y, Width, Height); }
            set
            {
                if (value == null)
                {
                    return;
                }
                X = value.x;
                Y = value.y;
                setSize(value.width, value.height);
            }
        }

        /// <summary>Clip rectangle of the content (kept, not used for drawing).</summary>
        public virtual Rectangle2D ScrollRect { get; set; }

        public virtual void SetLocation(float x, float y)
        {
            X = x;
            Y = y;
        }

        public virtual void setSize(float w, float h)
        {
            Width = w;
            Height = h;
        }

        public virtual Point2D GetGlobalPoint()
        {
            return LocalToGlobal(new Point2D(0, 0));
        }

        public Point2D LocalToGlobal(Point2D p)
        {
            float x = p == null ? 0 : p.x;
            float y = p == null ? 0 : p.y;
            DisplayNode n = this;
            while (n != null)
            {
                x = n.X + x * n.ScaleX;
                y = n.Y + y * n.ScaleY;
                n = n.mParent;
            }
            return new Point2D(x, y);
        }

        public Rectangle2D LocalToGlobal(Rectangle2D r)
        {
            Point2D p = LocalToGlobal(new Point2D(r.x, r.y));
            Point2D q = LocalToGlobal(new Point2D(r.x + r.width, r.y + r.height));
            return new Rectangle2D(p.x, p.y, q.x - p.x, q.y - p.y);
        }

        public Point2D GlobalToLocal(Point2D p)
        {
            List<DisplayNode> chain = new List<DisplayNode>();
            for (DisplayNode n = this; n != null; n = n.mParent)
            {
                chain.Add(n);
            }
            float x = p.x;
            float y = p.y;
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                DisplayNode n = chain[i];
                x = (x - n.X) / (n.ScaleX == 0 ? 1 : n.ScaleX);
                y = (y - n.Y) / (n.ScaleY == 0 ? 1 : n.ScaleY);
            }
            return new Point2D(x, y);
        }

        /// <summary>True when the node and every parent are visible and it has a size or children.</summary>
        public bool HasVisibleArea()
        {
            for (DisplayNode n = this; n != null; n = n.mParent)
            {
                if (!n.Visible || n.mDisposed)
                {
                    return false;
                }
            }
            return true;
        }

        // ---- state ----
        public virtual bool Visible { get; set; }

        /// <summary>Whether the node takes touches.</summary>
        public virtual bool Enable { get; set; }

        /// <summary>Whether the node's children take touches.</summary>
        public virtual bool EnableChildren { get; set; }

        /// <summary>Greyed out: a look only; Enable decides whether the node takes touches.</summary>
        public virtual bool Disable { get; set; }

        /// <summary>The node takes no touch itself, its children still do.</summary>
        public bool TouchPassHere { get; set; }

        /// <summary>A touch on the node goes no further to nodes behind it.</summary>
        public bool TouchStopHere { get; set; }

        public bool PopUp { get; set; }
        public float LongTouchTime { get; set; }
        public float TouchScale { get; set; }

        public bool IsDispose
        {
            get { return mDisposed; }
        }

        // ---- touch handlers ----
        public TouchClickEventHandler OnTouchClick;
        public TouchBeginEventHandler OnTouchBegin;
        public TouchEndEventHandler OnTouchEnd;
        public TouchMoveEventHandler OnTouchMove;
        public TouchOutEventHandler OnTouchOut;
        public LongTouchEventHandler OnLongTouch;

        public virtual void TouchBegin(MFTouch touch)
        {
            if (OnTouchBegin != null)
            {
                OnTouchBegin(this);
            }
        }

        public virtual void TouchMove(MFTouch touch)
        {
            if (OnTouchMove != null)
            {
                OnTouchMove(this);
            }
        }

        public virtual void TouchEnd(MFTouch touch)
        {
            if (OnTouchEnd != null)
            {
                OnTouchEnd(this);
            }
        }

        public virtual void TouchOut(MFTouch touch)
        {
            if (OnTouchOut != null)
            {
                OnTouchOut(this);
            }
        }

        public virtual void TouchClick(MFTouch touch)
        {
            if (OnTouchClick != null)
            {
                OnTouchClick(this);
            }
        }

        public virtual void LongTouch(MFTouch touch)
        {
            if (OnLongTouch != null)
            {
                OnLongTouch(this);
            }
        }

        /// <summary>
        /// Finds the node that takes a touch at the given global point: children first (last child
        /// first), then the node itself through HitTest; null when none. Invisible or disabled nodes
        /// take nothing.
        /// </summary>
        protected virtual DisplayNode PushEvent(TouchEvent touchData, bool forTouch = true)
        {
            if (mDisposed || !Visible || !Enable)
            {
                return null;
            }
            if (EnableChildren)
            {
                for (int i = mChildren.Count - 1; i >= 0; i--)
                {
                    DisplayNode hit = mChildren[i].PushEvent(touchData, forTouch);
                    if (hit != null)
                    {
                        return hit;
                    }
                }
            }
            return HitTest(new Point2D(touchData.GlobalX, touchData.GlobalY));
        }

        /// <summary>
        /// The node itself takes the touch when the point is inside it, it does not pass touches
        /// (TouchPassHere) and it reacts to touches (a handler, or TouchStopHere).
        /// </summary>
        protected virtual DisplayNode HitTest(Point2D globalPoint)
        {
            if (TouchPassHere || !(TouchStopHere || HasTouchHandler()))
            {
                return null;
            }
            Point2D p = GlobalToLocal(globalPoint);
            if (p.x >= 0 && p.y >= 0 && p.x < Width && p.y < Height)
            {
                return this;
            }
            return null;
        }

        /// <summary>Whether any touch handler is set (widgets that react by themselves say true).</summary>
        protected virtual bool HasTouchHandler()
        {
            return OnTouchClick != null || OnTouchBegin != null || OnTouchEnd != null || OnTouchMove != null
                || OnTouchOut != null || OnLongTouch != null;
        }

        /// <summary>Calls PushEvent from outside the subclass chain (the stage's hit test).</summary>
        internal DisplayNode FindTouchTarget(TouchEvent touchData)
        {
            return PushEvent(touchData, true);
        }

        // ---- tree ----
        public DisplayNode Parent
        {
            get { return mParent; }
        }

        public int NumChildren
        {
            get { return mChildren.Count; }
        }

        public virtual void AddChild(DisplayNode child)
        {
            AddChildAt(child, mChildren.Count);
        }

        public virtual void AddChildAt(DisplayNode child, int index)
        {
            if (child == null || child == this)
            {
                return;
            }
            if (child.mParent != null)
            {
                child.mParent.mChildren.Remove(child);
            }
            if (index < 0)
            {
                index = 0;
            }
            if (index > mChildren.Count)
            {
                index = mChildren.Count;
            }
            mChildren.Insert(index, child);
            child.mParent = this;
        }

        public virtual void RemoveChild(DisplayNode child, bool dispose = false)
        {
            if (child == null || child.mParent != this)
            {
                return;
            }
            mChildren.Remove(child);
            child.mParent = null;
            if (dispose)
            {
                child.Dispose();
            }
        }

        public virtual void RemoveChildren(int beginIndex = 0, int endIndex = -1, bool dispose = true)
        {
            if (endIndex < 0 || endIndex > mChildren.Count)
            {
                endIndex = mChildren.Count;
            }
            for (int i = endIndex - 1; i >= beginIndex; i--)
            {
                RemoveChild(mChildren[i], dispose);
            }
        }

        public virtual void RemoveAllChildren(bool dispose = false)
        {
            RemoveChildren(0, -1, dispose);
        }

        public virtual void RemoveFromParent(bool dispose = false)
        {
            if (mParent != null)
            {
                mParent.RemoveChild(this, dispose);
            }
        }

        public DisplayNode GetChildAt(int index)
        {
            if (index < 0 || index >= mChildren.Count)
            {
                return null;
            }
            return mChildren[index];
        }

        public int GetChildIndex(DisplayNode child)
        {
            return mChildren.IndexOf(child);
        }

        public List<DisplayNode> GetChildren()
        {
            return new List<DisplayNode>(mChildren);
        }

        public void SwapChildren(DisplayNode a, DisplayNode b)
        {
            int ia = mChildren.IndexOf(a);
            int ib = mChildren.IndexOf(b);
            if (ia < 0 || ib < 0)
            {
                return;
            }
            mChildren[ia] = b;
            mChildren[ib] = a;
        }

        /// <summary>True when the node is anywhere below this one.</summary>
        public bool ContainsChild(DisplayNode node)
        {
            for (DisplayNode n = node == null ? null : node.mParent; n != null; n = n.mParent)
            {
                if (n == this)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Depth-first search of the subtree (this node included) for a node of that name.</summary>
        public virtual DisplayNode GetUI(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name == Name)
            {
                return this;
            }
            return FindChild(name);
        }

        protected DisplayNode FindChild(string name)
        {
            for (int i = 0; i < mChildren.Count; i++)
            {
                DisplayNode found = mChildren[i].GetUI(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The nodes from the root down to this node (this one last).</summary>
        public void SceneGraphTreePath(ref List<DisplayNode> path)
        {
            if (path == null)
            {
                path = new List<DisplayNode>();
            }
            path.Clear();
            for (DisplayNode n = this; n != null; n = n.mParent)
            {
                path.Insert(0, n);
            }
        }

        // ---- actions ----
        public virtual void AddAction(ActionBase action)
        {
            if (action == null)
            {
                return;
            }
            mActions.Add(action);
            action.Start(this);
        }

        public void AddAction(IAction action)
        {
            AddAction(action as ActionBase);
        }

        public bool HasAction(ActionBase action)
        {
            return mActions.Contains(action) || (action != null && HasAction(action.GetActionType()));
        }

        public bool HasAction(string actionType)
        {
            for (int i = 0; i < mActions.Count; i++)
            {
                if (mActions[i].GetActionType() == actionType)
                {
                    return true;
                }
            }
            return false;
        }

        public void RemoveAllAction(bool sendCallBack = false)
        {
            List<ActionBase> list = new List<ActionBase>(mActions);
            mActions.Clear();
            foreach (ActionBase a in list)
            {
                a.onStop(this, sendCallBack);
            }
        }

        /// <summary>The node's own work in a frame of the stage (types override it).</summary>
        protected virtual void Update(float deltaTime)
        {
        }

        /// <summary>A frame of the stage: the node's Update, its actions, then its children's frames.</summary>
        internal void RunFrame(float deltaTime)
        {
            Update(deltaTime);
            if (mActions.Count > 0)
            {
                List<ActionBase> list = new List<ActionBase>(mActions);
                foreach (ActionBase a in list)
                {
                    if (mDisposed)
                    {
                        return;
                    }
                    if (!mActions.Contains(a))
                    {
                        continue;
                    }
                    a.onUpdate(this, deltaTime);
                    if (a.IsEnd)
                    {
                        mActions.Remove(a);
                        a.onStop(this, true);
                    }
                }
            }
            if (mChildren.Count > 0)
            {
                DisplayNode[] children = mChildren.ToArray();
                foreach (DisplayNode c in children)
                {
                    if (!c.mDisposed && c.mParent == this)
                    {
                        c.RunFrame(deltaTime);
                    }
                }
            }
        }

        // ---- drawing (none) ----
        public virtual void Visit(Graphics g)
        {
            if (!Visible)
            {
                return;
            }
            Draw(g);
            DisplayNode[] children = mChildren.ToArray();
            foreach (DisplayNode c in children)
            {
                c.Visit(g);
            }
        }

        public virtual void Draw(Graphics g)
        {
        }

        // ---- copy, dispose ----
        /// <summary>Deep copy: the node with copies of all its children, no parent, no actions, no handlers.</summary>
        public virtual DisplayNode Clone()
        {
            DisplayNode c = (DisplayNode)MemberwiseClone();
            c.mParent = null;
            c.mChildren = new List<DisplayNode>();
            c.mActions = new List<ActionBase>();
            c.OnTouchClick = null;
            c.OnTouchBegin = null;
            c.OnTouchEnd = null;
            c.OnTouchMove = null;
            c.OnTouchOut = null;
            c.OnLongTouch = null;
            c.Bounds = Bounds;
            sLiveCount++;
            foreach (DisplayNode child in mChildren)
            {
                DisplayNode cc = child.Clone();
                c.mChildren.Add(cc);
                cc.mParent = c;
            }
            c.OnCloned(this);
            return c;
        }

        /// <summary>Lets a type fix up its own fields after Clone copied the node.</summary>
        protected virtual void OnCloned(DisplayNode source)
        {
        }

        public virtual void Dispose()
        {
            if (mDisposed)
            {
                return;
            }
            mDisposed = true;
            sLiveCount--;
            RemoveAllAction(false);
            DisplayNode[] children = mChildren.ToArray();
            mChildren.Clear();
            foreach (DisplayNode c in children)
            {
                c.mParent = null;
                c.Dispose();
            }
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
                mParent = null;
            }
            OnTouchClick = null;
            OnTouchBegin = null;
            OnTouchEnd = null;
            OnTouchMove = null;
            OnTouchOut = null;
            OnLongTouch = null;
        }

        // ---- the console's view ----
        /// <summary>Text shown by the dump ("" when the node has none).</summary>
        public virtual string DumpText()
        {
            return string.Empty;
        }

        public override string ToString()
        {
            return GetType().Name + "(" + Name + ")";
        }
    }
}
