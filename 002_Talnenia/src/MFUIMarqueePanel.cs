/*
 * Runs two horizontally scrolling announcement bars, one for GM messages and one for system
 * messages, built from one UI layout. The GM bar comes from the file, and the system bar is a
 * clone placed 5 units below it. A caller registers a callback that hands out the next message
 * through an out parameter. On first registration the panel attaches itself to the GongGao layer
 * and pulls a message at once. Each message is laid out as HTML and slides from the right edge to
 * off the left edge. When the slide finishes, the MoveAction calls callback again, so each bar
 * keeps pulling messages until its callback returns an empty string, which hides that bar.
 */
using System;
using CommonUI;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.UI;

public class MFUIMarqueePanel : MFUIFormBase
{   
    /// <summary>
    /// The supplier writes the next message to str. A null or empty message hides the bar and ends
    /// the scrolling loop.
    /// </summary>
    public delegate void marqueeCallback(out string str);

    private marqueeCallback sysRollOverCallback;
    private marqueeCallback gmRollOverCallback;
    private UERoot mRoot;

    private UECanvas sysCanvas;
    private UECanvas gmCanvas;
    private UECanvas gmBar;
    private UECanvas systemBar;

    private UnityEngine.Rect oldRec;

    public MFUIMarqueePanel()
    {
        // Touches pass through the panel so the marquee does not block input to the UI beneath it.
        TouchStopHere = false;
        TouchPassHere = true;
        loadFile();
        // Instance always points at the most recently constructed panel until Dispose clears it.
        Instance = this;
    }

    public static MFUIMarqueePanel Instance
    {
        get;
        private set;
    }

    // 动态UI边界外不截取
    public override bool IsDynamicUI()
    {
        return true;
    }

    // 是否全屏
    public override bool IsFullScreen()
    {
        return false;
    }

    /// <summary>
    /// The panel is attached to the layer only on first use. Registering pulls a message right
    /// away; if a scroll is already running, the new callback is first used when that scroll
    /// finishes.
    /// </summary>
    public void SetSysCallback(marqueeCallback sysCallback)
    {
        if (Parent == null)
        {
            MFUISystem.UIStage.LayerAddChild(this, UILayer.GongGao);
        }

        sysRollOverCallback = sysCallback;
        callback(sysCanvas);
    }

    public void SetGMCallback(marqueeCallback gmCallback)
    {
        if (Parent == null)
        {
            MFUISystem.UIStage.LayerAddChild(this, UILayer.GongGao);
        }

        gmRollOverCallback = gmCallback;
        callback(gmCanvas);
    }

    public void ResetSystemBar() 
    {
        if (systemBar != null) 
        {
            // Both reset methods clear the text box at child index 0 of the bar's systembox, move
            // it back to X 0 and hide the bar.
            UITextBoxHtml textBox = systemBar.GetUI("systembox").GetChildAt(0) as UITextBoxHtml;
            if (textBox != null) 
            {
                textBox.X = 0;
                textBox.SetHtmlText("<font size = '23'></font>");
            }
            systemBar.Visible = false;
        }
    }

    public void ResetGMBar()
    {
        if (systemBar != null)
        {
            UITextBoxHtml textBox = gmBar.GetUI("systembox").GetChildAt(0) as UITextBoxHtml;
            if (textBox != null)
            {
                textBox.X = 0;
                textBox.SetHtmlText("<font size = '23'></font>");
            }
            gmBar.Visible = false;
        }
    }
   
    private void loadFile()
    {
		mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/liaotian/xitonggonggao.gui.xml") as UERoot;
        mRoot.TouchStopHere = false;
        mRoot.TouchPassHere = true;
        AddChild(mRoot);
        findCompment();
    }

    private void findCompment()
    {
         gmBar = mRoot.GetUI("Scroll_system") as UECanvas;
	     gmBar.TouchPassHere = true;
         gmBar.TouchStopHere = false;
         // The bar's scroll rectangle is set to its own width and height.
         gmBar.ScrollRect = new Rectangle2D(gmBar.Width, gmBar.Height);
         gmBar.Visible = false;
        

         UEImageBox uEImageBox = gmBar.GetUI("bgBox") as UEImageBox;


        string rootPath = UIEditor.Instance.GetRoot();    
        string file = rootPath + "/static/img_itemlistframe_03.png";
        ImageLoader loader = new ImageLoader("img_itemlistframe_03");
        Image img = loader.GetImage(file);

         uEImageBox.Layout.SetImage(img, CommonUI.Layout.UILayoutStyle.Style.SCALING_ENABLED_STRETCH);

         
         // The GM bar's position and size are taken before cloning, so the system bar can be
         // placed at y + height + 5.
         oldRec = new UnityEngine.Rect(gmBar.X, gmBar.Y, gmBar.Width, gmBar.Height);
         gmCanvas = gmBar.GetUI("systembox") as UECanvas;
         gmCanvas.TouchPassHere = true;
         gmCanvas.TouchStopHere = false;
         UITextBoxHtml textBox = new UITextBoxHtml();
         textBox.TouchPassHere = true;
         textBox.TouchStopHere = false;
         // The HTML text box goes in at index 0 because refreshContent and the reset methods read
         // child 0.
         gmCanvas.AddChildAt(textBox, 0);




         // The clone is made after the GM bar is set up. It is added next to the GM bar and gets
         // its own background image and its own text box at index 0.
         systemBar = gmBar.Clone() as UECanvas;
         systemBar.TouchPassHere = true;
         systemBar.TouchStopHere = false;
         systemBar.ScrollRect = new Rectangle2D(systemBar.Width, systemBar.Height);
         gmBar.Parent.AddChild(systemBar);
         systemBar.SetLocation(oldRec.x, oldRec.y + oldRec.height + 5); 
         systemBar.Visible = false;

         uEImageBox = systemBar.GetUI("bgBox") as UEImageBox;
         loader = new ImageLoader("img_itemlistframe_03");
         img = loader.GetImage(file);
         uEImageBox.Layout.SetImage(img, CommonUI.Layout.UILayoutStyle.Style.SCALING_ENABLED_STRETCH);


         sysCanvas = systemBar.GetUI("systembox") as UECanvas;
         sysCanvas.TouchPassHere = true;
         sysCanvas.TouchStopHere = false;
         textBox = new UITextBoxHtml();
         textBox.TouchPassHere = true;
         textBox.TouchStopHere = false;
         sysCanvas.AddChildAt(textBox, 0);

    }


    /// <summary>
    /// Used both as the first trigger from Set*Callback and as the finish callback of each
    /// MoveAction. The sender is compared by reference to choose which supplier to ask, and a
    /// canvas that is still moving is skipped so two scrolls never overlap.
    /// </summary>
    private void callback(CommonUI.Action.IActionCompment sender)
    {
        if (!sender.HasAction(new CommonUI.Action.MoveAction()))
        {
            if (sysRollOverCallback != null && (object)sender == (object)sysCanvas)
            {
                string str;
                sysRollOverCallback(out str);
                refreshContent(str, sysCanvas);
            }
            else if (gmRollOverCallback != null && (object)sender == (object)gmCanvas)
            {
                string str;
                gmRollOverCallback(out str);
                refreshContent(str, gmCanvas);
            }
        }
    }

    private void refreshContent(string content, UECanvas canvas)
    {
        if (canvas != null)
        {
            if (!string.IsNullOrEmpty(content))
            {
                if (!canvas.HasAction("MoveAction"))
                {
                    UITextBoxHtml textBox = canvas.GetChildAt(0) as UITextBoxHtml;
                    // A width of 1000 and single-line mode keep the message on one row before
                    // ContentWidth is measured for the canvas size.
                    textBox.RichTextLayer.SetWidth(1000);
                    textBox.RichTextLayer.SetEnableMultiline(false);
                    RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(textBox);
                    RichTextHtml.RichTextHtmlInstents.SetHtmlRichText("<font color='e9600bc0' size='23'>" + content + "</font>", String.Empty, String.Empty, String.Empty, true);

                    UICompment root = canvas.Parent as UICompment;
                    root.Visible = true;
                    // The canvas starts at the bar's right edge and moves to minus its own width.
                    // For a bar 600 wide and text 900 wide it travels linearly from X 600 to X
                    // −900, that is 1500 units, over a Duration of 15.
                    canvas.X = root.Width;
                    canvas.setSize(textBox.RichTextLayer.ContentWidth, root.Height);
                    // Centres the text vertically in the bar.
                    textBox.Y = (canvas.Height - textBox.RichTextLayer.ContentHeight) * 0.5f;


                    CommonUI.Action.MoveAction move = new CommonUI.Action.MoveAction();
                    move.TargetY = canvas.Y;
                    move.TargetX = -canvas.Width;
                    move.Duration = 15f;
                    move.TransitionsType = (int)CommonUI.Action.TransitionsType.Linear;
                    // Chains the next message: when the move ends, callback runs again for this
                    // canvas.
                    move.ActionFinishCallBack = callback;
                    canvas.AddAction(move);
                }
            }
            else
            {
                // No new move is added here, so this bar stays idle until its Set*Callback is
                // called again.
                canvas.Parent.Visible = false;
            }
        }
    }

    public override void Dispose()
    {
        Instance = null;
        mRoot = null;
        sysCanvas = null;
        gmCanvas = null;
        systemBar = null;

        sysRollOverCallback = null;
        gmRollOverCallback = null;
        base.Dispose();
    }
}
