/*
 * Loads the denglu_B_R layout and turns a touch on its Btn_start button into a character-creation
 * request. The constructor runs LoadFile, which attaches the root and calls Init. Init finds the
 * canvases and button once, shifts the B_R canvas by both stage offsets and hooks OnClick_Start.
 * OnClick_Start takes the name from the MFUISelectRoleTC given to the constructor and stores it in
 * RoleSystem's m_MFUISelectCacheData. It then calls CreateCharacter with the profession the cache
 * already holds. ShowAnimBR and UnInitPosition manage a lazily created MFUILoginSwitchAnim on the
 * B_R_rongqi canvas.
 */
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;
using UnityEngine;
using String = System.String;

public class MFUISelectRoleBR : MFUIFormBase
{
    #region UI控件

    private UECanvas CanSelectRoleB_R;
    private UECanvas CanSelectRoleB_RRongQi;
    private UETextButton BtnStart;

    private string CANSELECTROLEB_R = "B_R";
    private string CANSELECTROLEB_RRongQi = "B_R_rongqi";
    private string BTNSTART = "Btn_start";

    #endregion

    #region 动画

    private UERoot mRoot;
    private bool mHasFindCompment = false;

    #endregion

    #region 构造函数

    private byte m_SelectProf = 0;
    private MFUISelectRoleTC mMFUISelectRoleTC = null;

    /// <summary>
    /// Created by the first ShowAnimBR and reused afterwards. UnInitPosition releases and nulls it,
    /// so the next ShowAnimBR builds a fresh one.
    /// </summary>
    private MFUILoginSwitchAnim mMFUISelectRoleBR = null;

    private string m_Name = String.Empty;

    public MFUISelectRoleBR(MFUISelectRoleTC mfuiSelectRoleTC)
    {
        mMFUISelectRoleTC = mfuiSelectRoleTC;

        LoadFile();
    }

    #endregion

    #region 加载编辑器界面

    public override uint GetID()
    {
        return 1342308353u;
    }

    // 加载文件
    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_B_R.gui.xml") as UERoot;

        this.AddChild(mRoot);

        Init();
    }

    #endregion

    #region 获取对应控件

    protected override void FindCompment()
    {
        CanSelectRoleB_R = mRoot.GetUI(CANSELECTROLEB_R) as UECanvas;
        CanSelectRoleB_RRongQi = mRoot.GetUI(CANSELECTROLEB_RRongQi) as UECanvas;
        BtnStart = mRoot.GetUI(BTNSTART) as UETextButton;

        mHasFindCompment = true;
    }

    #endregion

    #region 注册事件

    // 初始化
    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }

        {
            TouchPassHere = true;
            mRoot.TouchPassHere = true;
        }

        {
            CanSelectRoleB_R.TouchPassHere = true;
            // Unlike the BL form, both offsets are added here. The change builds on the current
            // position, so each Init call shifts the canvas again.
            CanSelectRoleB_R.X = CanSelectRoleB_R.X + MFUISystem.UIStage.StageOffsetX;
            CanSelectRoleB_R.Y = CanSelectRoleB_R.Y + MFUISystem.UIStage.StageOffsetY;
        }

        // Fires on OnTouchClick, whereas the BL toggles react on OnTouchBegin.
        BtnStart.OnTouchClick = OnClick_Start;        
    }

    public override void UnInit()
    {
        // Unhooks the handler before dropping the button. Unlike the BL form, mRoot is cleared
        // here as well.
        BtnStart.OnTouchClick = null;

        BtnStart = null;
        CanSelectRoleB_R = null;

        mMFUISelectRoleTC = null;
        mRoot = null;
    }

    #endregion

    #region 重载函数

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    #endregion

    #region IUIFormBase重载的函数

    // 释放
    public override void Dispose()
    {
        UnInit();
        Destory();
        base.Dispose();
    }

    // 释放
    private void Destory()
    {
    }

    #endregion

    #region 控件响应事件

    //开始游戏 
    private void OnClick_Start(DisplayNode sender)
    {
        string name = mMFUISelectRoleTC.GetRoleName();
        {
            // A null or empty name stops here with an alert, so CreateCharacter is not reached. A
            // name made only of spaces passes this check.
            if (String.IsNullOrEmpty(name))
            {
                MFUIAlertManager.Instance.ShowAlert(String.Empty,
                    TextConstant.GetValue(
                        TextConstantName
                            .SELECTROLE_ROLENAME_NOTNULL),
                    TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null, false);

                return;
            }
        }

        RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>();
        // The name is cached before CreateCharacter runs. The profession is read from the same
        // cache, for example the value set by MFUISelectRoleBL.ToggleRole.
        roleSystem.m_MFUISelectCacheData.SetRoleName(name);
        roleSystem.CreateCharacter(name, roleSystem.m_MFUISelectCacheData.GetSelectProf());
    }

    #endregion

    #region 动画

    public void ShowAnimBR()
    {
        if (mMFUISelectRoleBR == null)
        {
            mMFUISelectRoleBR = new MFUILoginSwitchAnim();
        }
        
        mMFUISelectRoleBR.InitPosition(new Vector2(960, 460),
            new Vector2(780, 460),
            CanSelectRoleB_RRongQi, 0.45f, 6);
    }

    public void UnInitPosition()
    {
        // When no animator exists, such as before any ShowAnimBR or on a second call, this does
        // nothing.
        if (mMFUISelectRoleBR != null)
        {
            mMFUISelectRoleBR.UnInitPosition();
            mMFUISelectRoleBR = null;
        }
    }

    #endregion
}
