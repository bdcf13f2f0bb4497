// Stand-in for CommonUI's UIEditor (CommonUI.Editor): builds a display tree from a view file (*.gui.xml, format in stubs/CommonUI/VIEWFORMAT.md) and hands out loaders.
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using CommonUI.Display.Text;
using CommonUI.Editor.UI;
using CommonUI.Loader;
using CommonUI.Node;
using CommonUI.UI;

namespace CommonUI.Editor
{
    /// <summary>Makes rich text layers; the editor is the factory the game uses.</summary>
    public partial class UIFactory
    {
        protected static UIFactory sFactory;

        public static UIFactory Instance
        {
            get { return sFactory ?? UIEditor.Instance; }
        }

        public virtual RichTextLayer CreateRichTextLayer(float width = 100.0f, RichTextAnchor anchor = RichTextAnchor.alignCenterWithNextLine)
        {
            return new RichTextLayer(width, anchor);
        }
    }

    public partial class UIEditor : UIFactory
    {
        private static UIEditor sInstance;
        private static string sStreamingAssetsRoot;

        protected string mResRoot;

        public UIEditor(string resRoot)
        {
            mResRoot = resRoot ?? string.Empty;
            sInstance = this;
            sFactory = this;
        }

        /// <summary>The last editor made (the game makes a HeroUIEditor at start); a plain one before that.</summary>
        public static new UIEditor Instance
        {
            get
            {
                if (sInstance == null)
                {
                    new UIEditor(string.Empty);
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Folder the view paths are relative to: by default the engine's Application.streamingAssetsPath
        /// (002_Talnenia/Assets/StreamingAssets under the first folder above the program that holds
        /// Talnenia.sln), else that folder found from the program's or the current folder. Can be set.
        /// </summary>
        public static string StreamingAssetsRoot
        {
            get
            {
                if (sStreamingAssetsRoot == null)
                {
                    sStreamingAssetsRoot = FindStreamingAssets();
                }
                return sStreamingAssetsRoot;
            }
            set { sStreamingAssetsRoot = value; }
        }

        private static string FindStreamingAssets()
        {
            string unity = UnityEngine.Application.streamingAssetsPath;
            if (!string.IsNullOrEmpty(unity) && Directory.Exists(unity))
            {
                return unity;
            }
            string found = FindFrom(AppContext.BaseDirectory) ?? FindFrom(Environment.CurrentDirectory);
            return found ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        }

        private static string FindFrom(string dir)
        {
            while (!string.IsNullOrEmpty(dir))
            {
                if (File.Exists(Path.Combine(dir, "Talnenia.sln")))
                {
                    return Path.Combine(dir, "002_Talnenia", "Assets", "StreamingAssets");
                }
                DirectoryInfo parent = Directory.GetParent(dir);
                dir = parent == null ? null : parent.FullName;
            }
            return null;
        }

        /// <summary>Resource root given at construction (image paths are under it).</summary>
        public string GetRoot()
        {
            return mResRoot;
        }

        public virtual AbstractLoader AddAtlas(string name)
        {
            return new AtlasLoader(name);
        }

        public virtual AbstractLoader AddImage(string name)
        {
            return new ImageLoader(name);
        }

        public AttributedString DecodeAttributedString(XmlNode doc)
        {
            return DecodeAttributedString_Instance().Decode(doc);
        }

        private static CommonUI.Display.Text.DecodeAttributedString DecodeAttributedString_Instance()
        {
            return CommonUI.Display.Text.DecodeAttributedString.Instance;
        }

        /// <summary>
        /// Builds the tree of a view file: StreamingAssetsRoot + path. A missing or broken file gives an
        /// empty UERoot named after the file (and a line on the console).
        /// </summary>
        public UERoot CreateFromFile(string path)
        {
            string full = Path.Combine(StreamingAssetsRoot, (path ?? string.Empty).TrimStart('/', '\\'));
            UERoot root = null;
            if (File.Exists(full))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(full);
                    root = Build(doc.DocumentElement, Path.GetDirectoryName(full)) as UERoot;
                    if (root == null)
                    {
                        Console.WriteLine("[CommonUI] view root is not UERoot: " + path);
                    }
                }
                catch (XmlException e)
                {
                    Console.WriteLine("[CommonUI] bad view " + path + ": " + e.Message);
                }
            }
            else
            {
                Console.WriteLine("[CommonUI] view not found: " + full);
            }
            if (root == null)
            {
                root = new UERoot();
                root.Name = Path.GetFileName(path ?? string.Empty).Replace(".gui.xml", string.Empty);
            }
            root.FilePath = path;
            return root;
        }

        /// <summary>Makes the node of one element (its type is the element name) and its children.</summary>
        protected virtual DisplayNode Build(XmlElement e, string folder)
        {
            DisplayNode node = CreateNode(e.Name);
            node.Name = Attr(e, "name", string.Empty);
            node.X = Num(e, "x", 0);
            node.Y = Num(e, "y", 0);
            node.setSize(Num(e, "width", 0), Num(e, "height", 0));
            node.Visible = Bool(e, "visible", true);
            node.Enable = Bool(e, "enable", true);
            node.UserTag = (int)Num(e, "tag", 0);
            string text = e.GetAttribute("text");
            uint color = 0xFFFFFFFF;
            string cs = e.GetAttribute("color");
            if (!string.IsNullOrEmpty(cs))
            {
                uint.TryParse(cs.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out color);
            }
            UICompment comp = node as UICompment;
            if (comp != null)
            {
                comp.ImagePath = e.GetAttribute("image");
            }
            if (node is CommonUI.UI.UILabel)
            {
                ((CommonUI.UI.UILabel)node).Text = text;
                ((CommonUI.UI.UILabel)node).SetTextColor(color);
            }
            else if (node is UITextButton)
            {
                ((UITextButton)node).Text = text;
                ((UITextButton)node).SetFontColor(color);
                if (node is UIToggleButton)
                {
                    ((UIToggleButton)node).IsSelect = Bool(e, "select", false);
                }
            }
            else if (node is UITextInput)
            {
                ((UITextInput)node).Text = text;
                ((UITextInput)node).MaxLength = (int)Num(e, "maxlength", 0);
                ((UITextInput)node).FontColor = color;
            }
            else if (node is UITextBox)
            {
                ((UITextBox)node).Text = text;
                ((UITextBox)node).FontColor = color;
            }
            else if (node is UITextBoxHtml)
            {
                ((UITextBoxHtml)node).Text = text;
                ((UITextBoxHtml)node).DefaultTextColor = color;
                ((UITextBoxHtml)node).RichTextLayer.SetWidth(node.Width);
            }
            else if (node is UIGauge)
            {
                ((UIGauge)node).Percent = Num(e, "value", 0);
                ((UIGauge)node).Text = text;
            }
            if (node is UEFileNode)
            {
                string file = e.GetAttribute("file");
                ((UEFileNode)node).FileName = file;
                if (!string.IsNullOrEmpty(file))
                {
                    UERoot sub = CreateFromFile(file);
                    foreach (DisplayNode c in sub.GetChildren())
                    {
                        node.AddChild(c);
                    }
                    sub.Dispose();
                }
            }
            foreach (XmlNode child in e.ChildNodes)
            {
                XmlElement ce = child as XmlElement;
                if (ce != null)
                {
                    node.AddChild(Build(ce, folder));
                }
            }
            return node;
        }

        /// <summary>A node of the named type; an unknown name gives a UECanvas.</summary>
        protected virtual DisplayNode CreateNode(string type)
        {
            switch (type)
            {
                case "UERoot": return new UERoot();
                case "UECanvas": return new UECanvas();
                case "UELabel": return new UELabel();
                case "UEImageBox": return new UEImageBox();
                case "UETextButton": return new UETextButton();
                case "UEToggleButton": return new UEToggleButton();
                case "UETextInput": return new UETextInput();
                case "UETextBox": return new UETextBox();
                case "UETextBoxHtml": return new UETextBoxHtml();
                case "UEGauge": return new UEGauge();
                case "UEScrollPan": return new UEScrollPan();
                case "UEFileNode": return new UEFileNode();
                default:
                    Console.WriteLine("[CommonUI] unknown node type in view: " + type);
                    return new UECanvas();
            }
        }

        private static string Attr(XmlElement e, string name, string def)
        {
            return e.HasAttribute(name) ? e.GetAttribute(name) : def;
        }

        private static float Num(XmlElement e, string name, float def)
        {
            float v;
            return e.HasAttribute(name) && float.TryParse(e.GetAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
        }

        private static bool Bool(XmlElement e, string name, bool def)
        {
            if (!e.HasAttribute(name))
            {
                return def;
            }
            string v = e.GetAttribute(name).Trim().ToLowerInvariant();
            return v == "true" || v == "1" || v == "yes";
        }
    }
}
