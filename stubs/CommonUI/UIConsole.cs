// Stand-in for CommonUI's renderer and touch input: a text dump of the visible UI tree and calls that tap / type into a node found by name.
//
// Calls for the start (host/):
//   CommonUI.UIDriver.Update(float dt)         once per frame: runs every stage's frame (actions advance, finish callbacks fire).
//   CommonUI.UIConsole.Dump()                  text of the visible tree of every stage (one node a line, indented).
//   CommonUI.UIConsole.Tap(string name)        a click (begin, end, click) on the front-most visible node of that name
//                                              (or on the parent that keeps touches from its children); NAME@N is the N-th.
//   CommonUI.UIConsole.Text(string name, string value)   types into an input (then its finish callback runs) or sets a label's text.
using System;
using System.Collections.Generic;
using System.Text;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.UI;

namespace CommonUI
{
    /// <summary>The frame entry point of the UI: call Update(dt) once per frame.</summary>
    public static partial class UIDriver
    {
        private static long sFrame;

        /// <summary>Frames run so far.</summary>
        public static long Frame
        {
            get { return sFrame; }
        }

        /// <summary>
        /// One frame of the UI: sets Driver.Instance.DeltaTimeSEC, lets the bound canvas update (the game's
        /// canvas runs its stage), then runs the frame of every stage not yet run this frame.
        /// </summary>
        public static void Update(float dt)
        {
            sFrame++;
            Driver.Instance.DeltaTimeSEC = dt;
            Canvas canvas = Driver.Instance.BoundCanvas;
            if (canvas != null)
            {
                canvas.onUpdate();
            }
            foreach (DisplayStage stage in DisplayStage.Stages)
            {
                if (stage.LastFrame != sFrame && !stage.IsDispose)
                {
                    stage.OnUpdate(dt);
                }
            }
        }
    }

    /// <summary>In place of drawing and touch: dump the visible tree, tap and type into nodes by name.</summary>
    public static partial class UIConsole
    {
        /// <summary>The visible tree of every live stage.</summary>
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DisplayStage stage in DisplayStage.Stages)
            {
                DumpNode(stage, 0, sb);
            }
            return sb.ToString();
        }

        private static void DumpNode(DisplayNode node, int depth, StringBuilder sb)
        {
            if (node == null || !node.Visible || node.IsDispose)
            {
                return;
            }
            sb.Append(' ', depth * 2);
            sb.Append(node.GetType().Name);
            if (!string.IsNullOrEmpty(node.Name))
            {
                sb.Append(' ').Append(node.Name);
            }
            string text = node.DumpText();
            if (!string.IsNullOrEmpty(text))
            {
                sb.Append(" '").Append(text.Replace("\n", "\\n")).Append('\'');
            }
            if (!node.Enable)
            {
                sb.Append(" [disabled]");
            }
            else if (node.Disable)
            {
                sb.Append(" [greyed]");
            }
            sb.Append('\n');
            for (int i = 0; i < node.NumChildren; i++)
            {
                DumpNode(node.GetChildAt(i), depth + 1, sb);
            }
        }

        /// <summary>
        /// The front-most visible node of that name in all stages (null when none); "NAME/TYPE" is the
        /// front-most nameless node of that type inside it (an item icon the code adds to a named slot);
        /// "NAME@N" is the N-th visible node of that name in the order Dump lists them (from 1).
        /// </summary>
        public static DisplayNode Find(string name)
        {
            return Find(new List<DisplayNode>(DisplayStage.Stages), name);
        }

        private static DisplayNode Find(List<DisplayNode> roots, string name)
        {
            int slash = name.IndexOf('/');
            string head = slash > 0 ? name.Substring(0, slash) : name;
            int at = head.LastIndexOf('@');
            int nth;
            if (at <= 0 || !int.TryParse(head.Substring(at + 1), out nth))
            {
                nth = 0;
                at = head.Length;
            }
            List<DisplayNode> found = new List<DisplayNode>();
            foreach (DisplayNode root in roots)
            {
                FindAll(root, head.Substring(0, at), found);
            }
            DisplayNode node = nth == 0 ? (found.Count > 0 ? found[found.Count - 1] : null) : (nth <= found.Count ? found[nth - 1] : null);
            return node == null || slash <= 0 ? node : Find(new List<DisplayNode> { node }, name.Substring(slash + 1));
        }

        /// <summary>The visible nodes of that name (or nameless ones of that type) below node, in Dump's order.</summary>
        private static void FindAll(DisplayNode node, string name, List<DisplayNode> found)
        {
            if (node == null || !node.Visible || node.IsDispose)
            {
                return;
            }
            if (node.Name == name || (string.IsNullOrEmpty(node.Name) && node.GetType().Name == name))
            {
                found.Add(node);
            }
            for (int i = 0; i < node.NumChildren; i++)
            {
                FindAll(node.GetChildAt(i), name, found);
            }
        }

        /// <summary>
        /// A click on the front-most visible node of that name, through its stage (which may swallow it);
        /// hold, when given, runs between the press and the release; at, when given, is the point of the
        /// node touched (its centre otherwise). Returns what happened, for the console.
        /// </summary>
        public static string Tap(string name, System.Action hold = null, CommonUI.Gemo.Point2D at = null)
        {
            DisplayNode node = Find(name);
            if (node == null)
            {
                return "no visible node '" + name + "'";
            }
            // A named slot without a touch handler of its own passes the touch to the front-most
            // node in it that has one (an item icon a panel put in the slot), as the finger would.
            if (!HasTouchHandler(node))
            {
                DisplayNode inner = FrontTouchable(node);
                node = inner ?? node;
            }
            // A parent that keeps touches from its children (EnableChildren false) takes the touch itself.
            for (DisplayNode n = node.Parent; n != null; n = n.Parent)
            {
                if (!n.EnableChildren)
                {
                    node = n;
                }
            }
            for (DisplayNode n = node; n != null; n = n.Parent)
            {
                if (!n.Enable)
                {
                    return "'" + name + "' does not take touches (Enable is false on " + n + ")";
                }
            }
            DisplayStage stage = null;
            for (DisplayNode n = node; n != null; n = n.Parent)
            {
                if (n is DisplayStage)
                {
                    stage = (DisplayStage)n;
                }
            }
            bool taken = stage != null ? stage.DeliverClick(node, hold, at) : DeliverDirect(node, hold);
            return taken ? "tapped " + node : "the stage kept the touch from " + node;
        }

        private static bool HasTouchHandler(DisplayNode node)
        {
            return node.OnTouchClick != null || node.OnTouchBegin != null || node.OnTouchEnd != null;
        }

        /// <summary>The front-most visible node below this one that has a touch handler, or null.</summary>
        private static DisplayNode FrontTouchable(DisplayNode node)
        {
            for (int i = node.NumChildren - 1; i >= 0; i--)
            {
                DisplayNode c = node.GetChildAt(i);
                if (c == null || !c.Visible || c.IsDispose)
                {
                    continue;
                }
                if (HasTouchHandler(c))
                {
                    return c;
                }
                DisplayNode inner = FrontTouchable(c);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        private static bool DeliverDirect(DisplayNode node, System.Action hold)
        {
            CommonUI.Events.MFTouch touch = new CommonUI.Events.MFTouch();
            node.TouchBegin(touch);
            if (hold != null)
            {
                hold();
            }
            node.TouchEnd(touch);
            node.TouchClick(touch);
            return true;
        }

        /// <summary>
        /// Types value into the visible input of that name (its OnValidator and OnInputFinishCallBack run),
        /// or sets the text of a label, button or text box of that name.
        /// </summary>
        public static string Text(string name, string value)
        {
            DisplayNode node = Find(name);
            if (node == null)
            {
                return "no visible node '" + name + "'";
            }
            if (node is UITextInput)
            {
                UITextInput input = (UITextInput)node;
                Driver.Instance.OpenIME(input);
                bool ok = input.FinishInput(value);
                Driver.Instance.CloseIME();
                return ok ? "typed into " + node : "the input refused '" + value + "'";
            }
            if (node is CommonUI.UI.UILabel)
            {
                ((CommonUI.UI.UILabel)node).Text = value;
            }
            else if (node is UITextButton)
            {
                ((UITextButton)node).Text = value;
            }
            else if (node is UITextBox)
            {
                ((UITextBox)node).Text = value;
            }
            else if (node is UITextBoxHtml)
            {
                ((UITextBoxHtml)node).Text = value;
            }
            else
            {
                return node + " holds no text";
            }
            return "set the text of " + node;
        }
    }
}
