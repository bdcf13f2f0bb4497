/*
 * Runs the login title screen: a full-screen tap area, a server-select button and a version label,
 * all loaded from an editor layout. The constructor loads the layout and calls Init, which finds
 * the controls once, lets touches pass through the canvas, shifts it down by the stage offset and
 * binds the two buttons. Init also writes the published version, resets the frame counters and
 * marks the login as a first login. LoginSetEnable and LoginSetDisable show or hide the same four
 * controls together. Dispose runs UnInit, which unbinds the clicks and clears every field.
 */
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;

public class MFUILoginPanel : MFUIFormBase
{
    private bool mHasFindCompment;

    // 必须编辑器中的ID一样
    private string CANDENGLUJIEMIAN1 = "denglujiemian1";
    private string BTNQUANPINGDIANJIQUYU = "quanpingdianjiquyu";
    private string IMGDIANJITIAO = "dianjitiao";
    private string LBLDIANJIPINGMUKAISHI = "dianjipingmukaishi";
    private string BTNQUFUXUANZE = "qufuxuanze";
    private string LBLBANBENHAO = "banbenhao";

    private UECanvas mCanDengluJieMian1;                        // 点全文
    private UETextButton mBtnQuanPingDianJiQuYu;                // 点击开始游戏
    private UEImageBox mImgDianJiTiao;                          // 前面的横条
    /// <summary>
    /// Fetched with an `as UEImageBox` cast, so the editor control must be an image box or this
    /// field stays null.
    /// </summary>
    private UEImageBox mLblDianJiPingMuKaiShi;                  // 点击屏幕开始的闪动字
    private UETextButton mBtnQuFuXuanze;                        // 他去选择区服
    private UELabel mLblBanBenHao;                              // 版本号

    // 主面板
    private UERoot mRoot;

    private bool mIsFramed;

    /// <summary>
    /// Init resets this to 2 and mIsFramed to false on every call.
    /// </summary>
    private int mWaitFrame = 2;

    public MFUILoginPanel()
    {
        this.LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu1.gui.xml");
        this.AddChild(mRoot);

        this.Init();
    }

    public override void Init()
    {
        if (!mHasFindCompment)
        {
            this.FindCompment();
        }

        // 授权触摸CANVAS下方的所有控件
        this.mCanDengluJieMian1.TouchPassHere = true;
        // The offset is added with +=, so each Init moves the canvas down again; with an offset of
        // 20, two Init calls move it 40.
        this.mCanDengluJieMian1.Y += MFUISystem.UIStage.StageOffsetY;

        // 绑定事件
        this.mBtnQuanPingDianJiQuYu.OnTouchClick = OnClick_StartGame;
        this.mBtnQuFuXuanze.OnTouchClick = OnClick_SelectServer;
        this.LoginLblVersion(BuildProject.BPData.GetInstance().BP_PubilshVersion);

        mWaitFrame = 2;
        mIsFramed = false;

        // Marks the shared login data as a first login every time this panel initializes.
        GameData.Instance.m_Data_LoginInfo.m_bIsFirstLogin = true;
    }

    public override void UnInit()
    {
        // 解除事件绑定
        this.mBtnQuanPingDianJiQuYu.OnTouchClick = null;
        this.mBtnQuFuXuanze.OnTouchClick = null;

        this.mCanDengluJieMian1 = null;
        this.mBtnQuanPingDianJiQuYu = null;
        this.mImgDianJiTiao = null;
        this.mLblDianJiPingMuKaiShi = null;
        this.mBtnQuFuXuanze = null;
        this.mLblBanBenHao = null;

        // mHasFindCompment stays true, so an Init after this would skip FindCompment and read
        // these null fields.
        this.mRoot = null;
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_Login_Panel;
    }

    protected override void CloseSelf()
    {
        MFUIMgr.CloseUIPanel(GetID());
    }

    protected override void FindCompment()
    {
        mCanDengluJieMian1 = this.mRoot.GetUI(CANDENGLUJIEMIAN1) as UECanvas;
        mBtnQuanPingDianJiQuYu = this.mRoot.GetUI(BTNQUANPINGDIANJIQUYU) as UETextButton;
        mImgDianJiTiao = this.mRoot.GetUI(IMGDIANJITIAO) as UEImageBox;
        mLblDianJiPingMuKaiShi = this.mRoot.GetUI(LBLDIANJIPINGMUKAISHI) as UEImageBox;
        mBtnQuFuXuanze = this.mRoot.GetUI(BTNQUFUXUANZE) as UETextButton;
        mLblBanBenHao = this.mRoot.GetUI(LBLBANBENHAO) as UELabel;

        mHasFindCompment = true;
    }

    public override void Dispose()
    {
        this.UnInit();
        this.Destory();
        base.Dispose();
    }

    private void Destory()
    {
    }

    private void HandleSelectClose()
    {
        this.LoginSetEnable();
    }

    //点击登陆。
    private void OnClick_Login()
    {
        this.LoginSetDisable();
    }

    //点击选择区服。
    private void OnClick_SelectServer(DisplayNode sender)
    {
        // Opens the server panel on top without closing this one.
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_UserServerPanel);
    }

    //点击开始游戏。
    private void OnClick_StartGame(DisplayNode sender)
    {
        // Tapping the full-screen area does nothing more than close this panel.
        this.CloseSelf();
    }

    //初始化进入公告页面
    private void LoginSetDisable()
    {
        // Hides the same four controls that LoginSetEnable shows, in the same order.
        this.mBtnQuFuXuanze.Visible = false;
        this.mBtnQuanPingDianJiQuYu.Visible = false;
        this.mImgDianJiTiao.Visible = false;
        this.mLblDianJiPingMuKaiShi.Visible = false;
    }

    private void LoginSetEnable()
    {
        this.mBtnQuFuXuanze.Visible = true;
        this.mBtnQuanPingDianJiQuYu.Visible = true;
        this.mImgDianJiTiao.Visible = true;
        this.mLblDianJiPingMuKaiShi.Visible = true;
    }

    private void LoginSetEnable(ServerList.ServerInfo si)
    {
        // A null server info leaves the controls as they are.
        if (si == null)
        {
            return;
        }
        this.LoginSetEnable();
    }

    private void LoginLblVersion(string version)
    {
        // Receives the published version from BPData in Init.
        this.mLblBanBenHao.Text = version;
    }
}
