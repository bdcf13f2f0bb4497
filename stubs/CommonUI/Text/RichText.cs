// Stand-in for CommonUI's rich text (CommonUI.Display.Text): attributed strings, text attributes and the text layer that holds them (not drawn).
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using CommonUI.Display;

namespace CommonUI.Display.Text
{
    /// <summary>Alignment of rich text; the aliases are other spellings the callers use.</summary>
    public enum RichTextAnchor
    {
        Default = 0,
        LEFT = 0,
        TopLeft = 0,
        UpperLeft = 0,
        TOP = 0,
        alignCenterWithNextLine = 1,
        CENTER = 1,
        Center = 1,
        MIDDLE = 2,
        Middle = 2,
        MIDDLE_CENTER = 2,
        CENTER_VERTICAL = 3,
        MiddleLeft = 3,
    }

    /// <summary>How a run of text looks (colour 0xRRGGBBAA, size, font, border, link, inline image).</summary>
    public partial class TextAttribute
    {
        public uint fontColor = 0xFFFFFFFF;
        public float fontSize;
        public string fontName;
        public FontStyle fontStyle;
        public RichTextAnchor anchor;
        public int borderCount;
        public uint borderColor;
        public string link;
        public string resImage;
        public string resSprite;

        public TextAttribute()
        {
        }

        public TextAttribute(TextAttribute other)
        {
            if (other != null)
            {
                fontColor = other.fontColor;
                fontSize = other.fontSize;
                fontName = other.fontName;
                fontStyle = other.fontStyle;
                anchor = other.anchor;
                borderCount = other.borderCount;
                borderColor = other.borderColor;
                link = other.link;
                resImage = other.resImage;
                resSprite = other.resSprite;
            }
        }

        public TextAttribute(uint fontColor, float fontSize, string fontName, FontStyle fontStyle, RichTextAnchor anchor,
            int borderCount, uint borderColor, string link, string resImage, string resSprite, object extra1, object extra2)
        {
            this.fontColor = fontColor;
            this.fontSize = fontSize;
            this.fontName = fontName;
            this.fontStyle = fontStyle;
            this.anchor = anchor;
            this.borderCount = borderCount;
            this.borderColor = borderColor;
            this.link = link;
            this.resImage = resImage;
            this.resSprite = resSprite;
        }
    }

    /// <summary>A string whose every character carries a TextAttribute.</summary>
    public partial class AttributedString
    {
        private readonly StringBuilder mText = new StringBuilder();
        private readonly List<TextAttribute> mAttrs = new List<TextAttribute>();

        public AttributedString()
        {
        }

        public AttributedString(string text, TextAttribute attribute = null)
        {
            Append(text, attribute);
        }

        public int Length
        {
            get { return mText.Length; }
        }

        public void Append(string text)
        {
            Append(text, null);
        }

        public void Append(string text, TextAttribute attribute)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            mText.Append(text);
            for (int i = 0; i < text.Length; i++)
            {
                mAttrs.Add(attribute);
            }
        }

        public void Append(AttributedString other)
        {
            if (other == null)
            {
                return;
            }
            mText.Append(other.mText.ToString());
            mAttrs.AddRange(other.mAttrs);
        }

        public void ClearString()
        {
            mText.Clear();
            mAttrs.Clear();
        }

        public void DeleteString(int start, int count)
        {
            if (start < 0 || start >= mText.Length || count <= 0)
            {
                return;
            }
            count = Math.Min(count, mText.Length - start);
            mText.Remove(start, count);
            mAttrs.RemoveRange(start, count);
        }

        public char GetChar(int index)
        {
            return mText[index];
        }

        public TextAttribute GetAttribute(int index)
        {
            if (index < 0 || index >= mAttrs.Count)
            {
                return null;
            }
            return mAttrs[index];
        }

        public AttributedString Clone()
        {
            AttributedString c = new AttributedString();
            c.Append(this);
            return c;
        }

        public override string ToString()
        {
            return mText.ToString();
        }
    }

    /// <summary>A run of text and its attribute.</summary>
    public partial class RichTextLabelData
    {
        public string text;
        public TextAttribute attribute = new TextAttribute();
    }

    /// <summary>Holds a rich text of a given width; its content size is estimated from the characters (not drawn).</summary>
    public partial class RichTextLayer
    {
        public static string DefaultImageRoot = string.Empty;

        protected AttributedString mString = new AttributedString();
        protected float mWidth;
        protected RichTextAnchor mAnchor;
        protected bool mMultiline = true;

        public RichTextLayer()
            : this(100f, RichTextAnchor.alignCenterWithNextLine)
        {
        }

        public RichTextLayer(float width, RichTextAnchor anchor = RichTextAnchor.alignCenterWithNextLine)
        {
            mWidth = width;
            mAnchor = anchor;
        }

        public string Text
        {
            get { return mString.ToString(); }
        }

        public AttributedString GetText()
        {
            return mString;
        }

        public void SetString(string text)
        {
            mString = new AttributedString(text ?? string.Empty);
        }

        public void SetString(AttributedString text)
        {
            mString = text == null ? new AttributedString() : text.Clone();
        }

        public void SetWidth(float width)
        {
            mWidth = width;
        }

        public void SetAnchor(RichTextAnchor anchor)
        {
            mAnchor = anchor;
        }

        public void SetEnableMultiline(bool enable)
        {
            mMultiline = enable;
        }

        public void SetBorder(int count, uint color)
        {
        }

        /// <summary>Lays the characters out again after the text changed in place (MFUIRichElement); nothing is cached here.</summary>
        private void ResetChars()
        {
        }

        private float CharSize()
        {
            TextAttribute a = mString.GetAttribute(0);
            return a != null && a.fontSize > 0 ? a.fontSize : 20f;
        }

        /// <summary>Lines the text takes at this width (each character about 0.6 of the font size).</summary>
        public int LineCount
        {
            get
            {
                string s = mString.ToString();
                if (s.Length == 0)
                {
                    return 0;
                }
                float perLine = Math.Max(1f, mWidth / (CharSize() * 0.6f));
                int lines = 0;
                foreach (string part in s.Split('\n'))
                {
                    lines += mMultiline ? Math.Max(1, (int)Math.Ceiling(part.Length / perLine)) : 1;
                }
                return lines;
            }
        }

        public float ContentWidth
        {
            get
            {
                float w = mString.Length * CharSize() * 0.6f;
                return mMultiline ? Math.Min(w, mWidth) : w;
            }
        }

        public float ContentHeight
        {
            get { return LineCount * CharSize() * 1.2f; }
        }

        /// <summary>
        /// What is at a point of the text (layer space): the run of characters with the same attribute
        /// under it, found from an estimated character grid (about 0.6 x 1.2 of the font size a character).
        /// </summary>
        public bool Click(float x, float y, out RichTextClickInfo info)
        {
            info = new RichTextClickInfo();
            string s = mString.ToString();
            if (s.Length == 0 || x < 0 || y < 0)
            {
                return false;
            }
            float cw = CharSize() * 0.6f;
            float ch = CharSize() * 1.2f;
            int perLine = Math.Max(1, (int)(mWidth / cw));
            int line = (int)(y / ch);
            int col = (int)(x / cw);
            int index = mMultiline ? line * perLine + col : col;
            if (index >= s.Length || col >= perLine)
            {
                return false;
            }
            TextAttribute a = mString.GetAttribute(index);
            int start = index;
            while (start > 0 && mString.GetAttribute(start - 1) == a)
            {
                start--;
            }
            int end = index;
            while (end + 1 < s.Length && mString.GetAttribute(end + 1) == a)
            {
                end++;
            }
            info.mRegion = new RichTextRegion(s.Substring(start, end - start + 1), a, start);
            info.mIndex = index;
            return true;
        }

        public RichTextLayer Clone()
        {
            RichTextLayer c = (RichTextLayer)MemberwiseClone();
            c.mString = mString.Clone();
            return c;
        }
    }

    /// <summary>A run of text with one attribute (what a click on rich text finds).</summary>
    public partial class RichTextRegion
    {
        public RichTextRegion(string text, TextAttribute attribute, int start)
        {
            Text = text;
            Attribute = attribute;
            Start = start;
        }

        public string Text { get; private set; }
        public TextAttribute Attribute { get; private set; }
        public int Start { get; private set; }
    }

    /// <summary>Result of RichTextLayer.Click: the region hit (null when none) and the character index.</summary>
    public partial class RichTextClickInfo
    {
        public RichTextRegion mRegion;
        public int mIndex = -1;
    }

    /// <summary>Stand-in for the game's rich text layer kind that the editor makes.</summary>
    public partial class HerosRichTextLayer : RichTextLayer
    {
        public HerosRichTextLayer(float width, RichTextAnchor anchor)
            : base(width, anchor)
        {
        }
    }

    /// <summary>Turns the markup of rich text (an XML fragment) into an attributed string: text kept, a color attribute kept.</summary>
    public partial class DecodeAttributedString
    {
        private static readonly DecodeAttributedString sInstance = new DecodeAttributedString();

        public static DecodeAttributedString Instance
        {
            get { return sInstance; }
        }

        public AttributedString DecodeString(string markup)
        {
            if (string.IsNullOrEmpty(markup))
            {
                return new AttributedString();
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<root>" + markup + "</root>");
                return Decode(doc);
            }
            catch (XmlException)
            {
                return new AttributedString(markup);
            }
        }

        public AttributedString Decode(XmlNode node)
        {
            AttributedString result = new AttributedString();
            Walk(node, null, result);
            return result;
        }

        private static void Walk(XmlNode node, TextAttribute attr, AttributedString result)
        {
            if (node == null)
            {
                return;
            }
            if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA || node.NodeType == XmlNodeType.Whitespace)
            {
                result.Append(node.Value, attr);
                return;
            }
            TextAttribute own = attr;
            if (node.Attributes != null)
            {
                XmlAttribute color = node.Attributes["color"];
                XmlAttribute size = node.Attributes["size"];
                if (color != null || size != null)
                {
                    own = new TextAttribute(attr);
                    uint c;
                    string cv = color == null ? null : color.Value.TrimStart('#');
                    if (cv != null && uint.TryParse(cv, System.Globalization.NumberStyles.HexNumber, null, out c))
                    {
                        own.fontColor = cv.Length <= 6 ? (c << 8) | 0xFF : c;
                    }
                    float s;
                    if (size != null && float.TryParse(size.Value, out s))
                    {
                        own.fontSize = s;
                    }
                }
            }
            if (node.Name == "br")
            {
                result.Append("\n", attr);
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                Walk(child, own, result);
            }
        }
    }
}
