// Stand-in for CommonUI's display layer (CommonUI.Display): Image (a size and a name, no pixels), Graphics (a transform stack, nothing drawn), Canvas, Driver, FontStyle.
using System;
using System.Collections.Generic;
using CommonUI.UI;

namespace CommonUI.UI
{
    /// <summary>Where text sits in its box; flags may be combined (Bottom | Right).</summary>
    [Flags]
    public enum Anchor
    {
        MIDDLE_CENTER = 0,
        MID_CENTER = 0,
        MiddleCenter = 0,
        Centre = 0,
        Right = 2,
        Bottom = 8,
        ANCHOR_BOTTOM_RIGHT = Bottom | Right,
    }
}

namespace CommonUI.Display
{
    public enum FontStyle
    {
        None = 0,
        Normal = 0,
        ITALIC = 2,
        Underline_Small = 4,
    }

    /// <summary>An image: a name and a size; no pixels are kept.</summary>
    public partial class Image : IDisposable
    {
        protected float mWidth;
        protected float mHeight;
        protected bool mDisposed;

        public static bool ReferenceCheck { get; set; }

        public Image()
        {
            sLiveImages++;
        }

        public Image(string name, float width, float height)
        {
            sLiveImages++;
            Name = name;
            mWidth = width;
            mHeight = height;
        }

        public string Name { get; set; }

        public virtual float Width
        {
            get { return mWidth; }
        }

        public virtual float Height
        {
            get { return mHeight; }
        }

        public bool IsDisposed
        {
            get { return mDisposed; }
        }

        private static int sLiveImages;

        /// <summary>How many images are alive (made and not disposed).</summary>
        public static int GetImageReference()
        {
            return sLiveImages;
        }

        public virtual void Dispose()
        {
            if (!mDisposed)
            {
                sLiveImages--;
            }
            mDisposed = true;
        }

        public override string ToString()
        {
            return "Image(" + Name + " " + mWidth + "x" + mHeight + ")";
        }
    }

    /// <summary>What nodes draw on: here only a transform stack; nothing is drawn.</summary>
    public partial class Graphics
    {
        private readonly Stack<float[]> mStack = new Stack<float[]>();
        private float mX;
        private float mY;
        private float mScaleX = 1f;
        private float mScaleY = 1f;
        private float mAngle;

        public void pushTransform()
        {
            mStack.Push(new float[] { mX, mY, mScaleX, mScaleY, mAngle });
        }

        public void popTransform()
        {
            if (mStack.Count == 0)
            {
                return;
            }
            float[] t = mStack.Pop();
            mX = t[0];
            mY = t[1];
            mScaleX = t[2];
            mScaleY = t[3];
            mAngle = t[4];
        }

        public void translate(float x, float y)
        {
            mX += x * mScaleX;
            mY += y * mScaleY;
        }

        public void scale(float sx, float sy)
        {
            mScaleX *= sx;
            mScaleY *= sy;
        }

        public void rotate(float angle)
        {
            mAngle += angle;
        }
    }

    /// <summary>The surface the driver updates and paints each frame and feeds pointer input to.</summary>
    public partial class Canvas
    {
        public Canvas()
        {
        }

        public virtual void onUpdate()
        {
        }

        public virtual void onPaint(Graphics g)
        {
        }

        public virtual bool onPointerPressed(float x, float y)
        {
            return false;
        }

        public virtual bool onPointerReleased(float x, float y)
        {
            return false;
        }

        public virtual bool onPointerDragged(float x, float y)
        {
            return false;
        }

        public virtual void onPauseApp()
        {
        }

        public virtual void onResumeApp()
        {
        }
    }

    /// <summary>The platform driver: frame time, the bound canvas, the keyboard.</summary>
    public partial class Driver
    {
        protected static Driver sInstance;

        protected Canvas mCanvas;

        public static Driver Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new Driver();
                }
                return sInstance;
            }
        }

        /// <summary>Seconds of the current frame (set by CommonUI.UIDriver.Update).</summary>
        public float DeltaTimeSEC { get; set; }

        public Canvas BoundCanvas
        {
            get { return mCanvas; }
        }

        public void BindCanvas(Canvas canvas)
        {
            mCanvas = canvas;
        }

        /// <summary>The input that has the keyboard now (no keyboard here: the console's text command types).</summary>
        public UITextInput IMEInput { get; private set; }

        public void OpenIME(UITextInput input)
        {
            IMEInput = input;
        }

        public void CloseIME()
        {
            IMEInput = null;
        }
    }
}
