/*
 * Shows an activation-code dialog built from an editor XML layout and sends the entered code to
 * RoleSystem for verification. The constructor loads the layout and calls Init, which finds the
 * controls once, wires the three buttons and subscribes to the role system's account-verify event.
 * Any message from that event goes through PaintTips into the error label, and touching the input
 * swaps back to the hint label. UnInit, run from Dispose, detaches those handlers, so each Init
 * should be matched by one UnInit. The get-code button only appears when the login response
 * carries a URL.
 */
using System.Text.RegularExpressions;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using UnityEngine;

public class MFUIActivationCodePanel : MaskScreenUI
{
    // 必须编辑器中的ID一样
    private string LBLSHURUTISHI = "shurutishi";
    private string LBLDUIHUANMACUOWUTISHI = "duihuanmacuowutishi";
    private string INPUTSHURUKUANG = "shurukuang";
    private string BTNQUXIAO = "quxiao";
    private string BTNQUEDING = "queding";
    private string BTNGETCODE = "huoqujihuoma";

    private UELabel mLblInputTips;                              // 输入兑换码提示
    private UELabel mLblActivationCodeTips;                     // 兑换码错误提示

    private UETextInput mInputActivationcode;                   // 激活码输入框

    private UETextButton mBtnCancel;                            // “取消”按钮
    private UETextButton mBtnConfirm;                           // “确定”按钮
    private UETextButton mBtnGetCode;                           // “先领取兑换码”按钮

    private UERoot mRoot;
    /// <summary>
    /// Set by FindCompment so that a repeated Init reuses the controls already found instead of
    /// searching the layout again.
    /// </summary>
    private bool mHasFindCompment;

    private string strValid = @"^[A-Za-z0-9]$ ";

    public MFUIActivationCodePanel()
    {
        // The layout must exist before Init runs, because FindCompment reads every control from
        // mRoot.
        this.LoadFile();
    }

    public override uint GetID()
    {
        return 1342636033u;
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglujihuoma.gui.xml") as UERoot;
        this.AddChild(mRoot);

        this.Init();
    }

    protected override void FindCompment()
    {
        mLblInputTips = this.mRoot.GetUI(LBLSHURUTISHI) as UELabel;
        mLblActivationCodeTips = this.mRoot.GetUI(LBLDUIHUANMACUOWUTISHI) as UELabel;

        mInputActivationcode = this.mRoot.GetUI(INPUTSHURUKUANG) as UETextInput;

        mBtnCancel = this.mRoot.GetUI(BTNQUXIAO) as UETextButton;
        mBtnConfirm = this.mRoot.GetUI(BTNQUEDING) as UETextButton;
        mBtnGetCode = this.mRoot.GetUI(BTNGETCODE) as UETextButton;

        mHasFindCompment = true;
    }

    public override void Init()
    {
        if (!mHasFindCompment)
            FindCompment();

        this.mBtnCancel.OnTouchClick = OnClick_Cancel;
        this.mBtnConfirm.OnTouchClick = OnClick_Confirm;
        this.mBtnGetCode.OnTouchClick = OnClick_GetCode;

        // 注册账号激活码验证回调事件
        RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>() as RoleSystem;
        // The handler is added with +=, so calling Init twice without UnInit in between would make
        // each verify message be painted twice.
        roleSystem.OnAccountVerifyEvent += HandleOnAccountVerify;

        // 输入兑换码
        mInputActivationcode.OnTouchBegin += HandleInputTips;
        mInputActivationcode.MaxLength = 10;

        //如果服务器发来activecodegeturl字符串是有值 并且不为空，
        if (string.IsNullOrEmpty(GameLogic.m_GameServerLoginResponse.url))//激活码领取链接。
        {
            // A null or empty URL hides the button, because OnClick_GetCode passes the URL
            // straight to Application.OpenURL.
            mBtnGetCode.Visible = false;
        }
        else
        {
            mBtnGetCode.Visible = true;
        }
    }


    public override void UnInit()
    {
        // 回调事件 
        RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>() as RoleSystem;
        // Removing the handler stops RoleSystem from calling PaintTips on this panel after it has
        // been disposed.
        roleSystem.OnAccountVerifyEvent -= HandleOnAccountVerify;

        // 输入框提示
        mInputActivationcode.OnTouchBegin -= HandleInputTips;

        //按钮事件
        this.mBtnCancel.OnTouchClick = null;
        this.mBtnConfirm.OnTouchClick = null;
        this.mBtnGetCode.OnTouchClick = null;

        //提示
        this.mLblInputTips = null;
        this.mLblActivationCodeTips = null;

        this.mInputActivationcode = null;

        //按钮
        this.mBtnCancel = null;
        this.mBtnConfirm = null;
    }

    private void HandleOnAccountVerify(string msg)
    {
        this.PaintTips(msg);
    }

    public override void Dispose()
    {
        // UnInit runs first so that handlers are detached and fields cleared before the base class
        // disposes the panel.
        this.UnInit();
        this.Destory();
        base.Dispose();
    }

    private void Destory()
    {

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

    //  点击返回。
    private void OnClick_Cancel(DisplayNode sender)
    {
        this.CloseSelf();
        // Cancel replaces this dialog with the panel whose ID is passed here, rather than only
        // closing it.
        MFUIMgr.OpenUIPanel(1342177281u);
    }

    //  点击确定。
    private void OnClick_Confirm(DisplayNode sender)
    {
        string activationCode = mInputActivationcode.Text;

        // Null or empty input never reaches RequestAccountVerify; the localized ACTIVATIONCODE
        // prompt appears in the error label instead.
        if (string.IsNullOrEmpty(activationCode))
        {
            this.PaintTips(TextConstant.GetValue(TextConstantName.ACTIVATIONCODE));
            return;
        }

        // 发送激活码验证请求
        RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>() as RoleSystem;
        string accountName = GameData.Instance.m_Data_LoginInfo.m_account;

        Debuger.Log("[CG][OnClick_Confirm][OnClick_Confirm]GameData.Instance.m_Data_LoginInfo.m_account:" + accountName);

        // The login-info account is only logged; the name actually sent is replaced by the server
        // list's userName.
        accountName = GameLogic.m_ServerList.userName;

        Debuger.Log("[CG][OnClick_Confirm][OnClick_Confirm]GameData.Instance.m_Data_LoginInfo.m_account:" + accountName);

        // int.Parse throws a FormatException if CHANNEL_ID is not an integer string, so no request
        // is sent in that case.
        roleSystem.RequestAccountVerify(accountName, activationCode, int.Parse(PassportConstant.CHANNEL_ID));
    }

    //  点击领取激活码。
    private void OnClick_GetCode(DisplayNode sender)
    {
        // 快速获取激活码，暂时只有360需要，通过服务器发过来的路径，网页打开一个登录360界面
        string url = GameLogic.m_GameServerLoginResponse.url;
        // Opens the login-response URL in the platform's default handler, usually the system
        // browser.
        Application.OpenURL(url);
    }
    

    // 显示验证返回消息
    private void PaintTips(string msg)
    {
        // PaintTips and PaintTitle mirror each other, so only one of the two labels is visible at
        // any time.
        mLblInputTips.Visible = false;
        mLblActivationCodeTips.Visible = true;
        mLblActivationCodeTips.Text = msg;
    }

    // 绘制标题
    private void PaintTitle()
    {
        mLblActivationCodeTips.Visible = false;
        mLblInputTips.Visible = true;
    }

    // 验证字符合法性
    private bool IsValid(string activeCode)
    {
        Regex r = new Regex(strValid);  // 定义一个Regex对象实例   
        return r.IsMatch(activeCode);   // 测试activeCode是否合法   
    }

    // 输入框TIPS
    private void HandleInputTips(DisplayNode sender)
    {
        // Touching the input hides any earlier verify message and shows the input hint again.
        this.PaintTitle();
    }
}
