// Stand-in for CommonUI's DisplayStage (CommonUI.Node): a root of the display tree that takes touches and runs the frame update.
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Events;
using CommonUI.Gemo;

namespace CommonUI.Node
{
    public partial class DisplayStage : DisplayNode
    {
        /// <summary>Touch kinds; the aliases are other spellings the callers use.</summary>
        public enum TouchType
        {
            eTouch_Motion = 0,
            TOUCH_BEGIN = 1,
            TouchBegin = 1,
            Down = 1,
            MFTCH_DOWN = 1,
            TOUCH_END = 2,
            E_TOUCH_UP = 2,
            TOUCH_CLICK = 3,
            TOUCH = 3,
            TYPE = 3,
            Sequence = 3,
            TOUCH_OUT = 4,
        }

        private static readonly List<DisplayStage> sStages = new List<DisplayStage>();

        private DisplayNode mTouchNode;
        private Point2D mTouchPoint;
        private bool mInMove;
        private float mBeginX;
        private float mBeginY;

        /// <summary>The stages alive now (the roots the console shows and taps).</summary>
        public static List<DisplayStage> Stages
        {
            get { return new List<DisplayStage>(sStages); }
        }

        public DisplayStage()
            : base("stage")
        {
            sStages.Add(this);
        }

        /// <summary>A frame: advances every action in the tree by delta seconds.</summary>
        public virtual void OnUpdate(float delta)
        {
            LastFrame = CommonUI.UIDriver.Frame;
            RunFrame(delta);
        }

        /// <summary>The UIDriver frame in which this stage last ran.</summary>
        public long LastFrame { get; private set; }

        /// <summary>The stage's point: where the last touch began (its origin before any).</summary>
        public override Point2D GetGlobalPoint()
        {
            return mTouchPoint ?? base.GetGlobalPoint();
        }

        /// <summary>Sends the rest of the touch going on (move, end) to this node.</summary>
        public void SetTouchBeginTarget(DisplayNode node)
        {
            mTouchNode = node;
        }

        public bool IsInMove()
        {
            return mInMove;
        }

        /// <summary>Lets a stage veto a touch on a node: true swallows it.</summary>
        protected virtual bool OutputResponseNode(DisplayNode node, TouchType type, MFTouch data)
        {
            return false;
        }

        /// <summary>
        /// A touch at a global point: begin picks the front-most node under it; move and end go to that
        /// node; an end over the same node is also a click, elsewhere a touch-out.
        /// </summary>
        public virtual bool SendTouchEvent(TouchEvent touchData)
        {
            MFTouch touch = new MFTouch(touchData.GlobalX, touchData.GlobalY);
            touch.TouchIndex = touchData.TouchIndex;
            switch (touchData.TouchType)
            {
                case TouchEvent.TouchEnum.TOUCHBEGIN:
                    mTouchNode = FindTouchTarget(touchData);
                    mTouchPoint = new Point2D(touchData.GlobalX, touchData.GlobalY);
                    mInMove = false;
                    mBeginX = touchData.GlobalX;
                    mBeginY = touchData.GlobalY;
                    if (mTouchNode == null)
                    {
                        return false;
                    }
                    if (!OutputResponseNode(mTouchNode, TouchType.TOUCH_BEGIN, touch))
                    {
                        mTouchNode.TouchBegin(touch);
                    }
                    return true;
                case TouchEvent.TouchEnum.TOUCHMOVE:
                    if (mTouchNode == null)
                    {
                        return false;
                    }
                    if (Math.Abs(touchData.GlobalX - mBeginX) > 10 || Math.Abs(touchData.GlobalY - mBeginY) > 10)
                    {
                        mInMove = true;
                    }
                    if (!OutputResponseNode(mTouchNode, TouchType.eTouch_Motion, touch))
                    {
                        mTouchNode.TouchMove(touch);
                    }
                    return true;
                default:
                    {
                        DisplayNode node = mTouchNode;
                        mTouchNode = null;
                        mInMove = false;
                        if (node == null)
                        {
                            return false;
                        }
                        DisplayNode under = FindTouchTarget(touchData);
                        if (under == node)
                        {
                            if (!OutputResponseNode(node, TouchType.TOUCH_END, touch))
                            {
                                node.TouchEnd(touch);
                            }
                            if (!node.IsDispose && !OutputResponseNode(node, TouchType.TOUCH_CLICK, touch))
                            {
                                node.TouchClick(touch);
                            }
                        }
                        else if (!OutputResponseNode(node, TouchType.TOUCH_OUT, touch))
                        {
                            node.TouchOut(touch);
                        }
                        return true;
                    }
            }
        }

        /// <summary>
        /// A click on the given node, as if pressed and released over it (begin, end, click), each
        /// first offered to OutputResponseNode. The press and release first pass the tree's hit test,
        /// as a touch does, so nodes that watch touches there (PushEvent) see them. Returns false when
        /// the stage swallowed the click.
        /// </summary>
        public bool DeliverClick(DisplayNode node, System.Action hold = null, Point2D at = null)
        {
            Point2D p = node.LocalToGlobal(at ?? new Point2D(node.Width / 2, node.Height / 2));
            mTouchPoint = p;
            MFTouch touch = new MFTouch(p.x, p.y);
            TouchEvent press = new TouchEvent();
            press.GlobalX = p.x;
            press.GlobalY = p.y;
            FindTouchTarget(press);
            press.TouchType = TouchEvent.TouchEnum.TouchUp;
            FindTouchTarget(press);
            bool taken = false;
            if (!OutputResponseNode(node, TouchType.TOUCH_BEGIN, touch))
            {
                node.TouchBegin(touch);
                taken = true;
            }
            if (hold != null)
            {
                hold();
            }
            if (!node.IsDispose && !OutputResponseNode(node, TouchType.TOUCH_END, touch))
            {
                node.TouchEnd(touch);
                taken = true;
            }
            if (!node.IsDispose && !OutputResponseNode(node, TouchType.TOUCH_CLICK, touch))
            {
                node.TouchClick(touch);
                taken = true;
            }
            return taken;
        }

        public override void Dispose()
        {
            sStages.Remove(this);
            base.Dispose();
        }
    }
}
