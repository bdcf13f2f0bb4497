/*
 * Builds the top-right strip of the role-selection screen from its own layout and wires the back
 * button. Pressing back closes the role-selection panel, raises RoleSystem's exit event, quits the
 * game and re-enters registration. ShowAnimTR creates its slide-in animation on first use and
 * reuses it after that. UnInitPosition depends on ShowAnimTR having run first.
 */
using CommonUI.Editor.UI;
using CommonUI.Editor;

/// <summary>
/// 选角右上角模块
/// </summary>
public class MFUISelectRoleTR : MFUIFormBase
{
    private MFUILoginSwitchAnim mMFUISelectRoleTR; //上出现动画
    private UECanvas CanSelectRoleTR; //右上 初始条
    private UECanvas CanSelectRoleTR_RongQi;//右上 初始条 模块
    private UETextButton BtnBack;//返回

    private UERoot mRoot;
    /// <summary>
    /// Guards Init so the named controls are looked up only once.
    /// </summary>
    private bool mHasFindCompment = false;
    private string CANSELECTROLETR = "T_R"; 
    private string CANSELECTROLETR_RONGQI = "T_Rrongqi";
    private string BTNBACK = "Btn_back";



    public MFUISelectRoleTR()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_T_R.gui.xml") as UERoot;
        AddChild(mRoot);

        Init();
    }

    protected override void FindCompment()
    {
        this.CanSelectRoleTR = mRoot.GetUI(CANSELECTROLETR) as UECanvas;
        this.CanSelectRoleTR_RongQi = mRoot.GetUI(CANSELECTROLETR_RONGQI) as UECanvas;
        this.BtnBack = mRoot.GetUI(BTNBACK) as UETextButton;

        mHasFindCompment = true;
    }

    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }
        TouchPassHere = true;
        mRoot.TouchPassHere = true;
        CanSelectRoleTR.TouchPassHere = true;
        CanSelectRoleTR_RongQi.TouchPassHere = true;

        // Moves the strip right by the horizontal stage offset and up by the vertical offset.
        // Repeated Init calls shift it again.
        CanSelectRoleTR.X += MFUISystem.UIStage.StageOffsetX;
        CanSelectRoleTR.Y -= MFUISystem.UIStage.StageOffsetY;

        BtnBack.OnTouchClick = OnClick_Close;

    }

    public override void UnInit()
    {
        // The click handler is removed before the button reference is dropped.
        BtnBack.OnTouchClick = null;
        CanSelectRoleTR = null;
        CanSelectRoleTR_RongQi = null;
        BtnBack = null;
    }

     //动态UI
    public override bool IsDynamicUI()
    {
        return true;
    }
    ///是否全屏
    public override bool IsFullScreen()
    {
        return false;
    }
    public override void Dispose()
    {
        UnInit();
        Destory();
        base.Dispose();
    }
    private void Destory()
    {
    }
    #region 更新数据
    /// <summary>
    /// Called by the owning role-selection panel when its cached data changes.
    /// </summary>
    public void UpdateData()
    {
    }
    #endregion
    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="sender"></param>
    public void OnClick_Close(CommonUI.Node.DisplayNode sender)
    {
        // The role-selection panel is closed first, then the select state is exited, and only then
        // is the game quit and registration entered with both flags true.
        MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_SelectRolePanel);
        RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>();
        roleSystem.ExitLoginSelectEvent();
        GameLogic.Instance.QuitGame();
        GameLogic.Instance.EnterRegist(true, true);
    }

    #region 开场上出现动画
    public void ShowAnimTR()
    {
        if (mMFUISelectRoleTR==null)
        {
            // The animation object is created once and reused on later calls.
            mMFUISelectRoleTR = new MFUILoginSwitchAnim();
        }
        // Slides T_Rrongqi from (0, -80) to (0, 0), passing 0.45 and 6 as the remaining
        // InitPosition arguments.
        mMFUISelectRoleTR.InitPosition(new UnityEngine.Vector2(0f, -80f), 
            new UnityEngine.Vector2(0, 0), CanSelectRoleTR_RongQi, (float)(0.45), 6);
    }
    public void UnInitPosition()
    {
        // Dereferences the animation without a null check, so ShowAnimTR must have run before this
        // is called.
        mMFUISelectRoleTR.UnInitPosition();
    }



    #endregion
}
