/*
 * Shows a system announcement in a scrollable rich-text box loaded from its layout. FindCompment
 * finds the scroll pane first and then the HTML text box inside it. SetContent binds the shared
 * RichTextHtml instance to that box, renders the text, and sizes the scroll area from the rendered
 * height. Dispose only drops references before the base dispose.
 */
using CommonUI.Editor.UI;
using CommonUI.Editor;

/// <summary>
/// 系统公告
/// </summary>
public class MFUISystemAnnouncement : MFUIFormBase
{
    private bool mHasFindCompment = false;
    private UERoot mRoot;


    private UEScrollPan scrollPan;
    private UETextBoxHtml richTextBox;

    public MFUISystemAnnouncement()
    {
        LoadFile();
    }
    public override bool IsDynamicUI()
    {
        return true;
    }
    public override bool IsFullScreen()
    {
        return false;
    }

    private void LoadFile()
    {
        // Uses a direct cast, so a root of another type throws here rather than yielding null.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_gonggao.gui.xml");
        AddChild(mRoot);

        Init();
    }
    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }

        TouchPassHere = true;
        mRoot.TouchPassHere = true;
    }
    public void SetContent(string richText)
    {
        // The shared renderer is pointed at this box before rendering, because SetHtmlRichText
        // writes into whichever box was set last.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(richTextBox);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(richText, string.Empty, string.Empty, string.Empty, false);
        // Reads ContentHeight after rendering, so the scroll area matches the new text. Only
        // vertical scrolling is enabled.
        scrollPan.Initialize(richTextBox.Width, richTextBox.RichTextLayer.ContentHeight, 1, 1);
        scrollPan.EnableScrollV = true;
        scrollPan.EnableScrollH = false;
    }

    protected override void FindCompment()
    {
        scrollPan = mRoot.GetUI("gonggaohuadong") as UEScrollPan;
        // Looked up inside the scroll pane, not the root, so the pane must be found first.
        richTextBox = scrollPan.GetUI("gonggaoneirong") as UETextBoxHtml;
        mHasFindCompment = true;
    }

    public override void Dispose()
    {
        mRoot = null;
        scrollPan = null;
        richTextBox = null;
        base.Dispose();
    }
}
