// Stand-in for smaller CommonUI pieces: UILayer, ActionNode, UIFileNode, Messenger, combo boxes, UILayoutManager, XMLTool.
using System;
using System.Collections.Generic;
using System.Xml;
using CommonUI.Events;
using CommonUI.Node;

namespace CommonUI.UI
{
    /// <summary>The stage's layers, back to front.</summary>
    public enum UILayer
    {
        HUD = 0,
        FUN = 1,
        UI = 2,
        Tip = 3,
        Alert = 4,
        GongGao = 6,
        Loading = 7,
    }

    /// <summary>A node that holds another view file.</summary>
    public partial class UIFileNode : UICanvas
    {
    }

    /// <summary>Named broadcasts: listeners of a message name are called when it is broadcast.</summary>
    public static partial class Messenger
    {
        private static readonly Dictionary<string, List<Callback>> sTable = new Dictionary<string, List<Callback>>();

        public static void AddListener(string name, Callback handler)
        {
            List<Callback> list;
            if (!sTable.TryGetValue(name, out list))
            {
                list = new List<Callback>();
                sTable[name] = list;
            }
            list.Add(handler);
        }

        public static void RemoveListener(string name, Callback handler)
        {
            List<Callback> list;
            if (sTable.TryGetValue(name, out list))
            {
                list.Remove(handler);
            }
        }

        public static void Broadcast(string name)
        {
            List<Callback> list;
            if (sTable.TryGetValue(name, out list))
            {
                foreach (Callback c in list.ToArray())
                {
                    c();
                }
            }
        }
    }

    public delegate void Callback();

    public delegate void Callback<T>(T arg);

    public static partial class Messenger<T>
    {
        private static readonly Dictionary<string, List<Callback<T>>> sTable = new Dictionary<string, List<Callback<T>>>();

        public static void AddListener(string name, Callback<T> handler)
        {
            List<Callback<T>> list;
            if (!sTable.TryGetValue(name, out list))
            {
                list = new List<Callback<T>>();
                sTable[name] = list;
            }
            list.Add(handler);
        }

        public static void RemoveListener(string name, Callback<T> handler)
        {
            List<Callback<T>> list;
            if (sTable.TryGetValue(name, out list))
            {
                list.Remove(handler);
            }
        }

        public static void Broadcast(string name, T arg)
        {
            List<Callback<T>> list;
            if (sTable.TryGetValue(name, out list))
            {
                foreach (Callback<T> c in list.ToArray())
                {
                    c(arg);
                }
            }
        }
    }

    public partial class ComboBoxStyle
    {
        public float ItemWidth;
        public float ItemHeight;
        public string Placeholder;
    }

    /// <summary>A drop-down list: one button per item (named combobox_item0, 1 ...); a click picks it and calls OnChangeCallback(index).</summary>
    public partial class ComboBox : UICompment
    {
        public delegate void ChangeCallback(int index);

        public ChangeCallback OnChangeCallback;

        protected readonly List<string> mItems = new List<string>();
        protected readonly ComboBoxStyle mStyle;
        protected int mSelected = -1;

        public ComboBox(List<string> items, ComboBoxStyle style)
        {
            mStyle = style ?? new ComboBoxStyle();
            setSize(mStyle.ItemWidth, mStyle.ItemHeight);
            if (items != null)
            {
                mItems.AddRange(items);
            }
            for (int i = 0; i < mItems.Count; i++)
            {
                UITextButton b = new UITextButton();
                b.Name = "combobox_item" + i;
                b.Text = mItems[i];
                b.UserTag = i;
                b.SetLocation(0, mStyle.ItemHeight * (i + 1));
                b.setSize(mStyle.ItemWidth, mStyle.ItemHeight);
                b.OnTouchClick = OnItemClick;
                AddChild(b);
            }
        }

        private void OnItemClick(DisplayNode sender)
        {
            Select(sender.UserTag);
        }

        public virtual void Select(int index)
        {
            mSelected = index;
            if (OnChangeCallback != null)
            {
                OnChangeCallback(index);
            }
        }

        public virtual string GetCurrentValue()
        {
            return mSelected >= 0 && mSelected < mItems.Count ? mItems[mSelected] : string.Empty;
        }

        public override string DumpText()
        {
            string v = GetCurrentValue();
            return v.Length > 0 ? v : (mStyle.Placeholder ?? string.Empty);
        }
    }

    /// <summary>A combo box with an input (combobox_input): finishing the input picks "the typed value" (index = item count).</summary>
    public partial class ComboxBoxInput : ComboBox
    {
        private readonly UITextInput mInput;

        public ComboxBoxInput(List<string> items, ComboBoxStyle style)
            : base(items, style)
        {
            mInput = new UITextInput();
            mInput.Name = "combobox_input";
            mInput.setSize(mStyle.ItemWidth, mStyle.ItemHeight);
            mInput.OnInputFinishCallBack = OnTyped;
            AddChild(mInput);
        }

        private void OnTyped(string text)
        {
            Select(mItems.Count);
        }

        public override string GetCurrentValue()
        {
            if (mSelected >= 0 && mSelected < mItems.Count)
            {
                return mItems[mSelected];
            }
            return mInput.Text;
        }
    }
}

namespace CommonUI.Action
{
    /// <summary>A display node that runs actions (the base of the widgets).</summary>
    public partial class ActionNode : DisplayNode
    {
        public ActionNode()
            : base(string.Empty)
        {
        }

        public ActionNode(string name)
            : base(name)
        {
        }
    }
}

namespace CommonUI.Display
{
    /// <summary>Would arrange widgets by their layout; nothing to arrange without drawing.</summary>
    public partial class UILayoutManager
    {
    }
}

namespace CommonUI.Tool
{
    /// <summary>Reads an XML document from text.</summary>
    public partial class XMLTool
    {
        private static readonly XMLTool sInstance = new XMLTool();

        public static XMLTool Instance
        {
            get { return sInstance; }
        }

        /// <summary>An XML document from UTF-8 bytes (a byte order mark is skipped).</summary>
        public XmlDocument GetXml(byte[] data)
        {
            string text = data == null ? string.Empty : new System.Text.UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
            return GetXml(text);
        }

        public XmlDocument GetXml(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            return doc;
        }
    }
}
