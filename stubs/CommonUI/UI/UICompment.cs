// Stand-in for CommonUI's UICompment (CommonUI.UI): a display node with a layout (background image) and a sound; the base of the widgets.
using System;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;

namespace CommonUI.UI
{
    public partial class UICompment : CommonUI.Action.ActionNode
    {
        /// <summary>Background layout (kept, not drawn).</summary>
        public UILayout mUILayout;

        /// <summary>Image set on the widget (kept, not drawn).</summary>
        protected Image mImage;

        /// <summary>Sound played on touch, and the touch kind that plays it.</summary>
        protected string mSound;
        protected DisplayStage.TouchType mSoundType = DisplayStage.TouchType.TOUCH_CLICK;

        public UICompment()
            : base(string.Empty)
        {
        }

        public UICompment(UILayout layout)
            : base(string.Empty)
        {
            mUILayout = layout;
        }

        /// <summary>The node itself.</summary>
        public DisplayNode DisplayNode
        {
            get { return this; }
        }

        public UILayout Layout
        {
            get
            {
                // Every component has a layout to set (RotateNode sets its image's style at once).
                if (mUILayout == null)
                {
                    mUILayout = new UILayout();
                }
                return mUILayout;
            }
            set { mUILayout = value; }
        }

        /// <summary>Path of the image the view gives the widget (kept, not drawn).</summary>
        public string ImagePath { get; set; }

        public Image Image
        {
            get { return mImage; }
        }

        public virtual void SetImage(Image image)
        {
            mImage = image;
        }

        public virtual void SetImage(Image image, Rectangle2D clip)
        {
            mImage = image;
        }

        public void SetSound(string name)
        {
            mSound = name;
        }

        public void SetSound(string name, DisplayStage.TouchType type)
        {
            mSound = name;
            mSoundType = type;
        }

        private void PlaySound(DisplayStage.TouchType type)
        {
            if (!string.IsNullOrEmpty(mSound) && mSoundType == type)
            {
                CommonUI.Sound.SoundManager.GetInstance().PlaySound(mSound);
            }
        }

        public override void TouchBegin(CommonUI.Events.MFTouch touch)
        {
            PlaySound(DisplayStage.TouchType.TOUCH_BEGIN);
            base.TouchBegin(touch);
        }

        public override void TouchEnd(CommonUI.Events.MFTouch touch)
        {
            PlaySound(DisplayStage.TouchType.TOUCH_END);
            base.TouchEnd(touch);
        }

        public override void TouchClick(CommonUI.Events.MFTouch touch)
        {
            PlaySound(DisplayStage.TouchType.TOUCH_CLICK);
            base.TouchClick(touch);
        }
    }
}
