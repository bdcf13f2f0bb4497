/*
 * Shows the terms text panel with a close button. Closing removes the panel by its id and reopens
 * the registration panel through the login event entity. UnInit detaches the button handler and
 * disposes the text box.
 */
using CommonUI.UI;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public class MFUIUserManualPanel : MFUIFormBase
{
    private UETextBox TbJuTiNeiRong;
    private UETextButton BtnClose;

    private UERoot mRoot;
    /// <summary>
    /// Guards Init so the control lookups run once.
    /// </summary>
    private bool mHasFindCompment = false;
    #region UI组件命名（减少GC）
    private string TBJUTINEIRONG = "jutineirong";
    private string BTNCLOSE = "guanbi";

    #endregion
    public MFUIUserManualPanel()
    {
        LoadFile();
    }

    
    public override uint GetID()
    {
        return MFUIConstant.UI_ID_UserManualPanel;
    }
    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/fuwutiaokuan.gui.xml") as UERoot;
        AddChild(mRoot);

        Init();
    }
    protected override void FindCompment()
    {
        this.TbJuTiNeiRong = mRoot.GetUI(TBJUTINEIRONG) as UETextBox;
        this.BtnClose = mRoot.GetUI(BTNCLOSE) as UETextButton;

        mHasFindCompment = true;
    }

    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }

        BtnClose.OnTouchClick = OnClick_UserManual_Close;
    }

    public override void UnInit()
    {
        BtnClose.OnTouchClick = null;
        // The text box is disposed here, so it cannot be used after UnInit.
        TbJuTiNeiRong.Dispose();
        TbJuTiNeiRong = null;
    }
    public override bool IsDynamicUI()
    {
        return true;
    }
    public override bool IsFullScreen()
    {
        return false;
    }
    protected override void CloseSelf()
    {
        MFUIMgr.CloseUIPanel(GetID());
    }

    /// <summary>
    /// 关闭并重新打开注册界面
    /// </summary>
    /// <param name="sender"></param>
    private void OnClick_UserManual_Close(CommonUI.Node.DisplayNode sender)
    {
        // The panel is closed before the registration panel is opened again.
        CloseSelf();
        GameLogic.Instance.mLoginEventEntity.mLoginRegistEntity.OpenRegistPanel();
    }
}
