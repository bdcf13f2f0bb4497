/*
 * Loads the denglu_B_L layout and keeps two of its toggle buttons in step with the profession byte
 * cached in RoleSystem's m_MFUISelectCacheData. The constructor calls LoadFile, which attaches the
 * root and runs Init. Init looks the controls up once, shifts the B_L canvas by the stage offsets,
 * wires the toggles and marks the current choice through InitRole. A touch on a toggle goes to
 * ToggleRole, which writes the new profession to the shared cache, raises bIsUpdateData and asks
 * the MFUISelectRoleTC given to the constructor to SwitchRoleInfo. ShowAnimBL and UnInitPosition
 * drive a MFUILoginSwitchAnim on the B_L_rongqi canvas.
 */
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;
using UnityEngine;
using String = System.String;

public class MFUISelectRoleBL : MFUIFormBase
{
    #region UI控件

    private UECanvas CanSelectRoleB_L;
    private UECanvas CanSelectRoleB_LRongQi;
    private UEToggleButton TogJianShi;
    private UEToggleButton TogYouxia;
    private UEToggleButton TogQuanneng;

    private string CANSELECTROLEB_L = "B_L";
    private string CANSELECTROLEB_LRONGQI = "B_L_rongqi";
    private string TOGJIANSHI = "Btn_jianshi";
    private string TOGYOUXIA = "Btn_youxia";
    private string TOGQUANNENG = "Btn_quanneng";

    #endregion

    #region 动画

    private UERoot mRoot;
    /// <summary>
    /// Set by FindCompment, so a repeated Init reuses the controls already found instead of looking
    /// them up again.
    /// </summary>
    private bool mHasFindCompment = false;

    /// <summary>
    /// ShowAnimBL replaces this on every call and UnInitPosition sets it to null. After the first
    /// UnInitPosition, each later UnInitPosition therefore needs a ShowAnimBL before it.
    /// </summary>
    private MFUILoginSwitchAnim mMFUILoginSwitchAnimBL = new MFUILoginSwitchAnim();

    #endregion

    #region 构造函数

    /// <summary>
    /// Receives the SwitchRoleInfo calls from ToggleRole. UnInit clears it.
    /// </summary>
    private MFUISelectRoleTC mMFUISelectRoleTC = null;

    public MFUISelectRoleBL(MFUISelectRoleTC mFUISelectRoleTC)
    {
        mMFUISelectRoleTC = mFUISelectRoleTC;

        LoadFile();
    }

    #endregion

    #region 加载编辑器界面

    // 加载文件
    private void LoadFile()
    {
        
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_B_L.gui.xml") as UERoot;

        this.AddChild(mRoot);

        // Init reads every control through mRoot, so the root must be created and attached before
        // this call.
        Init();
    }

    #endregion

    #region 获取对应控件

    protected override void FindCompment()
    {

        CanSelectRoleB_L = mRoot.GetUI(CANSELECTROLEB_L) as UECanvas;
        CanSelectRoleB_LRongQi = mRoot.GetUI(CANSELECTROLEB_LRONGQI) as UECanvas;

        TogJianShi = mRoot.GetUI(TOGJIANSHI) as UEToggleButton;
        TogYouxia = mRoot.GetUI(TOGYOUXIA) as UEToggleButton;
        TogQuanneng = mRoot.GetUI(TOGQUANNENG) as UEToggleButton;
        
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
            CanSelectRoleB_L.TouchPassHere = true;
            // The X offset is subtracted here, while the BR form adds it, so the two canvases
            // shift in opposite X directions. The shift builds on the current position, so each
            // Init call applies it again.
            CanSelectRoleB_L.X = CanSelectRoleB_L.X - MFUISystem.UIStage.StageOffsetX;
            CanSelectRoleB_L.Y = CanSelectRoleB_L.Y + MFUISystem.UIStage.StageOffsetY;
        }
        
        {
            // Both handlers fire on touch begin. The third toggle is disabled, gets no handler,
            // and is never marked selected by InitRole.
            TogJianShi.OnTouchBegin = OnClick_JianShi;            
            TogYouxia.OnTouchBegin = OnClick_YouXia;
            TogQuanneng.Enable = false;
        }

        // Runs last, once the toggles are found and wired, to mark the toggle for the cached
        // profession.
        InitRole();
    }

    /// <summary>
    /// Unhooks the two touch handlers before dropping the references. mRoot and the B_L_rongqi
    /// canvas are kept.
    /// </summary>
    public override void UnInit()
    {
        mMFUISelectRoleTC = null;
        
        TogJianShi.OnTouchBegin = null;
        TogYouxia.OnTouchBegin = null;
        
        TogJianShi = null;
        TogYouxia = null;
        TogQuanneng = null;
        
        CanSelectRoleB_L = null;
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
        // Order is UnInit, then the empty Destory, then the base Dispose.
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

    // 切换角色(剑士 骑士)
    private void OnClick_JianShi(DisplayNode sender)
    {
        // Passes the touched toggle so ToggleRole can keep it selected when the profession does
        // not change.
        ToggleRole(1, sender as UEToggleButton);
    }

    // 切换角色
    private void OnClick_YouXia(DisplayNode sender)
    {
        ToggleRole(3,sender as UEToggleButton);
    }

    

    #endregion

    #region 三条线程

    // 设置角色显示内容
    public void InitRole()
    {
        RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>();
        byte selectProf = roleSystem.m_MFUISelectCacheData.GetSelectProf();

        // Both toggles are cleared first, so at most one ends up selected. A value other than 1, 2
        // or 3 leaves both cleared.
        TogJianShi.IsSelect = false;
        TogYouxia.IsSelect = false;

        switch (selectProf)
        {
            case 1://剑士
                TogJianShi.IsSelect = true;
                break;

            case 2://骑士
                // Value 2 also selects TogJianShi, so 1 and 2 share that toggle.
                TogJianShi.IsSelect = true;
                break;

            case 3://游侠
                TogYouxia.IsSelect = true;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Example: with 3 cached, a touch on TogJianShi passes 1. Because 1 differs from 3, the cache
    /// becomes 1, bIsUpdateData is set and SwitchRoleInfo(1, true) runs. A touch on TogYouxia while
    /// 3 is cached only re-selects the sender.
    /// </summary>
    public void ToggleRole(byte selectProf,UEToggleButton sender)
    {
        RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>();
        byte lastSelectJob = roleSystem.m_MFUISelectCacheData.GetSelectProf();
        if (lastSelectJob == selectProf)
        {
            // Keeps the touched toggle selected and skips the cache write and the SwitchRoleInfo
            // call.
            sender.IsSelect = true;
            return;
        }    
        roleSystem.m_MFUISelectCacheData.SetSelectProf(selectProf);
        roleSystem.m_MFUISelectCacheData.bIsUpdateData = true;
        mMFUISelectRoleTC.SwitchRoleInfo(selectProf,true);
    }

    /// <summary>
    /// This overload only raises bIsUpdateData and leaves the cached profession unchanged.
    /// </summary>
    public void ToggleRole()
    {
        RoleSystem roleSystem = GameSystem.GetGameSystem<RoleSystem>();
        roleSystem.m_MFUISelectCacheData.bIsUpdateData = true;
    }

    #endregion

    #region 动画

    public void ShowAnimBL()
    {
        // A new animator is built on every call, replacing the previous one without calling its
        // UnInitPosition.
        mMFUILoginSwitchAnimBL = new MFUILoginSwitchAnim();
        mMFUILoginSwitchAnimBL.InitPosition(new Vector2(0,640),
            new Vector2(0,540),
            CanSelectRoleB_LRongQi, 0.4f, 6);
    }

    public void UnInitPosition()
    {
        mMFUILoginSwitchAnimBL.UnInitPosition();
        mMFUILoginSwitchAnimBL = null;
    }

    #endregion
}
