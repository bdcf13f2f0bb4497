/*
 * Shows a full-screen notice panel that renders the HTML text in
 * GameLogic.m_VersionUpdateModel.mContent inside a vertically scrolling pane. The constructor
 * loads and centers the layout, then calls Init, which finds the controls once, binds the close
 * button and fills the content. The close button quits the whole application instead of closing
 * the panel.
 */
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIBBSPanel : MFUIFormBase
{
    // 必须编辑器中的ID一样
    private string BTNCLOSENAME = "BtnClose";
    private string SPNHUADONGNAME = "huadong";
    private string TBHNEIRONGNAME = "gonggaoneirong";

    private UETextButton mBtnClose;
    private UEScrollPan mSpnHuaDong;
    private UETextBoxHtml mTbhContent;

    private bool mHasFindCompment = false;
    private UERoot mRoot;

    public MFUIBBSPanel()
    {
        this.LoadFile();
    }

    public override uint GetID()
    {
        return 1342701569u;
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_weihu.gui.xml") as UERoot;
        this.AddChild(mRoot);

        // Centers the root by halving the free space with a right shift; for example, screen width
        // 1280 and root width 800 give (1280 - 800) >> 1 = 240.
        this.mRoot.X = (int)(MFUISystem.UIStage.SCREEN_WIDTH - this.mRoot.Width) >> 1;
        this.mRoot.Y = (int)(MFUISystem.UIStage.SCREEN_HEIGHT - this.mRoot.Height) >> 1;

        this.Init();
    }

    protected override void FindCompment()
    {
        mBtnClose = this.mRoot.GetUI(BTNCLOSENAME) as UETextButton;
        mSpnHuaDong = this.mRoot.GetUI(SPNHUADONGNAME) as UEScrollPan;
        mTbhContent = this.mRoot.GetUI(TBHNEIRONGNAME) as UETextBoxHtml;

        mHasFindCompment = true;
    }

    public override void Init()
    {
        if (!mHasFindCompment)
        {
            this.FindCompment();
        }
        // 绑定事件
        this.mBtnClose.OnTouchClick = OnClick_Close;

        this.SetContent(GameLogic.m_VersionUpdateModel.mContent);
    }

    private void SetContent(string richText)
    {
        // 准备内容
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(this.mTbhContent);
        // The shared rich-text instance is given this panel's text box first, because
        // SetHtmlRichText takes no box argument and draws into the one set before it.
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(richText, string.Empty, string.Empty, string.Empty, false);

        // 初始化滚动区域
        this.mSpnHuaDong.Initialize(this.mTbhContent.Width, this.mTbhContent.RichTextLayer.ContentHeight, 1, 1);
        this.mSpnHuaDong.EnableScrollV = true;
        this.mSpnHuaDong.EnableScrollH = false;
    }

    public override void UnInit()
    {
        // 解绑事件
        this.mBtnClose.OnTouchClick = null;

        this.mBtnClose = null;
        this.mSpnHuaDong = null;
        this.mTbhContent = null;
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    protected override void CloseSelf()
    {
        MFUIMgr.CloseUIPanel(GetID());
    }

    private void OnClick_Close(DisplayNode sender)
    {
        // Closing ends the application through Application.Quit, not CloseSelf.
        UnityEngine.Application.Quit();
    }
}
