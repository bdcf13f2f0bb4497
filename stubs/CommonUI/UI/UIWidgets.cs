// Stand-in for CommonUI's widgets (CommonUI.UI): canvas, label, image box, buttons, toggle, input, text boxes, gauge; they hold their text, colour and value.
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Display.Text;
using CommonUI.Events;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;

namespace CommonUI.UI
{
    public partial class UICanvas : UICompment
    {
        public UICanvas()
        {
        }
    }

    /// <summary>A text label (CommonUI's own, not NGUI's).</summary>
    public partial class UILabel : UICompment
    {
        protected string mText = string.Empty;
        protected uint mTextColor = 0xFFFFFFFF;

        public UILabel()
        {
        }

        public UILabel(string text)
        {
            mText = text ?? string.Empty;
        }

        public virtual string Text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public int FontSize { get; set; }

        public void SetTextColor(uint rgba)
        {
            mTextColor = rgba;
        }

        public void SetFontSize(int size)
        {
            FontSize = size;
        }

        /// <summary>Width the text would take: an estimate of the font size per character.</summary>
        public float GetContentWidth()
        {
            int size = FontSize > 0 ? FontSize : 20;
            return mText.Length * size * 0.6f;
        }

        public void SetTextAnchor(Anchor anchor)
        {
        }

        public override string DumpText()
        {
            return mText;
        }
    }

    public partial class UIImageBox : UICompment
    {
        protected bool mPlaying;

        public UIImageBox()
        {
        }

        public bool IsPlayAnimation()
        {
            return mPlaying;
        }

        public void SetDrawSize(float w, float h)
        {
            setSize(w, h);
        }

        public delegate void PlayAnimationCallBack(UIImageBox sender);

        /// <summary>Plays an image animation (not drawn): with a loop count above 0 it ends at once and the callback is called.</summary>
        public void PlayAnimate(int index = 0, int loop = 1, PlayAnimationCallBack onFinish = null)
        {
            mPlaying = loop <= 0;
            if (onFinish != null && loop > 0)
            {
                onFinish(this);
            }
        }

        /// <summary>Plays the named animation of the layout's sprite (not drawn); ends at once like PlayAnimate(index, ...).</summary>
        public void PlayAnimate(string name, int loop, PlayAnimationCallBack onFinish = null)
        {
            if (mUILayout != null)
            {
                mUILayout.PlayAnimate(name);
            }
            PlayAnimate(0, loop, onFinish);
        }

        public void StopAnimate(bool reset = false)
        {
            mPlaying = false;
        }
    }

    public partial class UITextButton : UICompment
    {
        protected string mText = string.Empty;
        protected uint mTextColor = 0xFFFFFFFF;

        public UITextButton()
        {
            TouchScale = 1f;
        }

        public virtual string Text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public int FontSize { get; set; }

        public void SetButtonText(string text)
        {
            Text = text;
        }

        public void SetFontColor(uint rgba)
        {
            mTextColor = rgba;
        }

        public void SetButtonTextSize(int size)
        {
            FontSize = size;
        }

        /// <summary>Layouts of the button's states (normal, pressed, disabled, selected); the first is the button's own.</summary>
        public void SetButtonLayout(UILayout normal, UILayout down = null, UILayout disabled = null, UILayout selected = null)
        {
            mUILayout = normal;
        }

        public void SetButtonBounds(Rectangle2D bounds)
        {
            if (bounds != null)
            {
                setSize(bounds.width, bounds.height);
            }
        }

        protected override bool HasTouchHandler()
        {
            return true;
        }

        public override string DumpText()
        {
            return mText;
        }
    }

    /// <summary>
    /// A button that switches between selected and not on each touch: it flips as the touch begins,
    /// so its OnTouchBegin and OnTouchClick handlers see the new state.
    /// </summary>
    public partial class UIToggleButton : UITextButton
    {
        public bool IsSelect { get; set; }

        public override void TouchBegin(MFTouch touch)
        {
            IsSelect = !IsSelect;
            base.TouchBegin(touch);
        }

        public override string DumpText()
        {
            return (IsSelect ? "[x] " : "[ ] ") + mText;
        }
    }

    /// <summary>A text input; the console's text command sets its text and calls OnInputFinishCallBack.</summary>
    public partial class UITextInput : UICompment
    {
        public enum KeyBoardType
        {
            InputTypeNumber = 1,
            Number = 1,
            number = 1,
            NUMBER = 1,
            NumberPad = 1,
            NUMBER_KEY_BOARD = 1,
            INTEGER = 1,
            Password = 2,
        }

        public delegate void InputFinishCallBack(string text);

        /// <summary>Checks one typed character: returns it (or a replacement), or '\0' to refuse it.</summary>
        public delegate char ValidatorHandler(string currentText, char nextChar);

        protected string mText = string.Empty;

        public InputFinishCallBack OnInputFinishCallBack;

        public ValidatorHandler OnValidator;

        public KeyBoardType InputType { get; set; }

        /// <summary>0 = no limit.</summary>
        public int MaxLength { get; set; }

        public bool MutlipleLine { get; set; }

        public bool IsShowText { get; private set; }

        public uint FontColor { get; set; }

        public virtual string Text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        protected override bool HasTouchHandler()
        {
            return true;
        }

        public void ShowText(bool show)
        {
            IsShowText = show;
        }

        public void SetTextAnchor(Anchor anchor)
        {
        }

        /// <summary>Typing finished: the text is cut to MaxLength, checked by OnValidator, kept, and OnInputFinishCallBack is called.</summary>
        public bool FinishInput(string text)
        {
            text = text ?? string.Empty;
            if (MaxLength > 0 && text.Length > MaxLength)
            {
                text = text.Substring(0, MaxLength);
            }
            if (OnValidator != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (char c in text)
                {
                    char r = OnValidator(sb.ToString(), c);
                    if (r != '\0')
                    {
                        sb.Append(r);
                    }
                }
                if (sb.Length != text.Length)
                {
                    Text = sb.ToString();
                    return false;
                }
            }
            Text = text;
            if (OnInputFinishCallBack != null)
            {
                OnInputFinishCallBack(text);
            }
            return true;
        }

        public override string DumpText()
        {
            return InputType == KeyBoardType.Password ? new string('*', mText.Length) : mText;
        }
    }

    public partial class UITextBox : UICompment
    {
        protected string mText = string.Empty;

        public virtual string Text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public uint FontColor { get; set; }

        public override string DumpText()
        {
            return mText;
        }
    }

    /// <summary>A text box showing an HTML-like rich text; holds the text (tags kept) in its RichTextLayer.</summary>
    public partial class UITextBoxHtml : UICompment
    {
        protected RichTextLayer mLayer = new RichTextLayer(100f, RichTextAnchor.alignCenterWithNextLine);

        public int DefualtTextSize { get; set; }

        public uint DefaultTextColor { get; set; }

        public RichTextLayer RichTextLayer
        {
            get { return mLayer; }
            set { mLayer = value; }
        }

        public virtual string Text
        {
            get { return mLayer.Text; }
            set { mLayer.SetString(value); }
        }

        public void SetHtmlText(string html)
        {
            mLayer.SetString(html);
        }

        protected override void OnCloned(DisplayNode source)
        {
            base.OnCloned(source);
            mLayer = mLayer.Clone();
        }

        public override string DumpText()
        {
            return mLayer.Text;
        }
    }

    /// <summary>A bar filled by Percent (0..1).</summary>
    public partial class UIGauge : UICompment
    {
        public enum GAUGE_TYPE
        {
            HORIZONTAL_RIGHT_TO_LEFT = 1,
        }

        public enum GAUGE_ORIENTATION
        {
            RIGHT_ORIENTATION = 0,
            GO_LEFT = 1,
        }

        protected float mPercent;
        protected string mText = string.Empty;

        public GAUGE_TYPE GaugeType { get; set; }

        public GAUGE_ORIENTATION Orientation { get; set; }

        public float Percent
        {
            get { return mPercent; }
            set { mPercent = value < 0 ? 0 : (value > 1 ? 1 : value); }
        }

        /// <summary>Second (preview) fill, 0..1.</summary>
        public float PWPercent { get; private set; }

        public virtual string Text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public void SetPWPercent(float p)
        {
            PWPercent = p;
        }

        public void SetPTLayer(UILayout layout)
        {
        }

        public void SetPWLayer(UILayout layout)
        {
        }

        public override string DumpText()
        {
            return ((int)Math.Round(mPercent * 100)) + "%" + (mText.Length > 0 ? " " + mText : string.Empty);
        }
    }

    public partial class UIRichTextField : UICompment
    {
        protected RichTextLayer mLayer = new RichTextLayer(100f, RichTextAnchor.alignCenterWithNextLine);

        public RichTextLayer RichTextLayer
        {
            get { return mLayer; }
            set { mLayer = value; }
        }

        public override string DumpText()
        {
            return mLayer.Text;
        }
    }

    public partial class UITextField : UILabel
    {
        public UITextField()
        {
        }

        public UITextField(string text, int fontSize, FontStyle style)
            : base(text)
        {
            FontSize = fontSize;
            FontStyle = style;
        }

        public void SetAnchor(Anchor anchor)
        {
        }
    }
}
