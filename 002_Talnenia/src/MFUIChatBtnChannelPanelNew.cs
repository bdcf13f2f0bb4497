/*
 * Popup of five channel buttons for the chat panel: a click sets ChatSystem.CurrentSelectChannel
 * from the button's editor name, calls refreshPrivateName if it is set, and hides the popup. A
 * touch outside the rectangle given to the constructor also hides it.
 */
using CommonUI.Cell;
using CommonUI.Cell.Game;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Editor;
using CommonUI.Editor.UI;

public class MFUIChatBtnChannelPanelNew : MFUIFormBase
{
    public delegate void RefreshPrivateName();
    /// <summary>
    /// Invoked after every channel click, whichever button was pressed.
    /// </summary>
    public RefreshPrivateName refreshPrivateName;

    private UERoot mRoot;
    private UETextButton mBtnChanelComprehensive;
    private UETextButton mBtnChanelWorld;
    private UETextButton mBtnChanelGuild;
    private UETextButton mBtnChanelTeam;
    private UETextButton mBtnChanelPrivate;
    private ChatSystem chatsystem;
    private Rectangle2D ignoreRect;

    public MFUIChatBtnChannelPanelNew(Rectangle2D ignoreClickGlobalRect)
    {
        // A null rectangle becomes a 1×1 area at the origin, so almost any touch then closes the
        // popup.
        ignoreRect = ignoreClickGlobalRect ?? new Rectangle2D(0, 0, 1, 1);
        LoadFile();
        this.TouchStopHere = true;
    }
    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/liaotian/liaotian_pindao2.gui.xml") as UERoot;
        this.AddChild(mRoot);
        // Init runs FindCompment, which reads controls from mRoot, so the file must be loaded
        // first.
        this.Init();

        mRoot.TouchPassHere = true;
    }
    public override void Show()
    {
        this.Visible = true;
    }
    public override void Hide()
    {
        this.Visible = false;
    }
    public override void Init()
    {
        FindCompment();
    }
    public override bool IsDynamicUI()
    {
        return true;
    }
    public override bool IsFullScreen()
    {
        return false;
    }
    protected override void FindCompment()
    {
        mBtnChanelComprehensive = mRoot.GetUI("button_zonghe") as UETextButton;
        mBtnChanelWorld = mRoot.GetUI("button_shijie") as UETextButton;
        mBtnChanelGuild = mRoot.GetUI("button_gonghui") as UETextButton;
        mBtnChanelTeam = mRoot.GetUI("button_duiwu") as UETextButton;
        mBtnChanelPrivate = mRoot.GetUI("button_siliao") as UETextButton;
        // All five buttons share one handler, which tells them apart by EditName.
        mBtnChanelComprehensive.OnTouchClick = onClick_Channel;
        mBtnChanelWorld.OnTouchClick = onClick_Channel;
        mBtnChanelGuild.OnTouchClick = onClick_Channel;
        mBtnChanelTeam.OnTouchClick = onClick_Channel;
        mBtnChanelPrivate.OnTouchClick = onClick_Channel;
        chatsystem = GameSystem.GetGameSystem<ChatSystem>();
    }
    private void OnClick_Close(CommonUI.Node.DisplayNode sender)
    {
        this.Visible = false;
    }
    private void onClick_Channel(CommonUI.Node.DisplayNode sender)
    {
        UETextButton textbtn = sender as UETextButton;
        // A name not listed here leaves the channel unchanged but still refreshes and closes.
        switch (textbtn.EditName)
        {
            case "button_zonghe":
                chatsystem.CurrentSelectChannel = (byte)kChatChannel.kSystem;
                break;
            case "button_shijie":
                chatsystem.CurrentSelectChannel = (byte)kChatChannel.kWorld;
                break;
            case "button_gonghui":
                chatsystem.CurrentSelectChannel = (byte)kChatChannel.kGuild;
                break;
            case "button_duiwu":
                chatsystem.CurrentSelectChannel = (byte)kChatChannel.kTeam;
                break;
            case "button_siliao":
                chatsystem.CurrentSelectChannel = (byte)kChatChannel.kPrivate;
                break;
        }
        if (refreshPrivateName != null)
        {
            refreshPrivateName();
        }
        OnClick_Close(sender);
    }
    protected override CommonUI.Node.DisplayNode HitTest(CommonUI.Gemo.Point2D globalPoint)
    {
        // Closes the popup on touches outside ignoreRect and returns null in every case.
        if (!this.ignoreRect.contains(globalPoint.x, globalPoint.y))
            OnClick_Close(null);

        return null;
    }

    public override void Dispose()
    {
        UnInit();
        mRoot = null;
        base.Dispose();
    }
}
