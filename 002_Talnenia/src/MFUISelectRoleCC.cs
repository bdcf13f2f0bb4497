/*
 * Loads the denglu_C_C layout, which holds a name input and a Btn_suiji button, and keeps the
 * input filled with m_randName from GameData's login info. Init finds the controls once, hooks the
 * button and the input's finish callback, copies the current name into the input and subscribes
 * SetName to RoleSystem's OnRandomNameEvent. UnInit undoes both hooks and the subscription.
 * OnClick_Random calls RoleSystem.GetRandomName, and every OnRandomNameEvent copies m_randName
 * into the input again. GetName returns the input text, which is cut to six characters when
 * editing finishes.
 */
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;
using UnityEngine;
using Debuger = Debuger;

public class MFUISelectRoleCC : MFUIFormBase
{
    #region UI控件

    private UECanvas CanSelectRoleC_C;
    private UETextInput InputName;
    private UETextButton BtnRandom;

    private string CANSELECTROLEC_C = "C_C";
    private string INPUTNAME = "input_name";
    private string BTNSUIJI = "Btn_suiji";

    private UECanvas CanSelectRoleC_CRongQi;

    private string CANSELECTROLEC_C_RONGQI = "C_C_rongqi";

    #endregion

    #region 动画

    private UERoot mRoot;
    private bool mHasFindCompment = false;

    #endregion

    #region 构造函数

    private MFUISelectRoleTC mMFUISelectRoleTC = null;

    private MFUILoginSwitchAnim mMFUISelectRoleCC = null;

    public MFUISelectRoleCC()
    {
        LoadFile();
    }

    #endregion

    #region 加载编辑器界面

    // 加载文件
    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_C_C.gui.xml") as UERoot;

        this.AddChild(mRoot);

        Init();
    }

    #endregion

    #region 获取对应控件

    protected override void FindCompment()
    {
        CanSelectRoleC_C = mRoot.GetUI(CANSELECTROLEC_C) as UECanvas;
        CanSelectRoleC_CRongQi = mRoot.GetUI(CANSELECTROLEC_C_RONGQI) as UECanvas;
        InputName = mRoot.GetUI(INPUTNAME) as UETextInput;
        BtnRandom = mRoot.GetUI(BTNSUIJI) as UETextButton;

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
            CanSelectRoleC_C.TouchPassHere = true;
        }

        {
            BtnRandom.OnTouchClick = OnClick_Random;
            InputName.OnInputFinishCallBack = HandleInputFinish;
        }

        // Fills the input right away, so it shows a name before any event arrives.
        SetName();
        // RoleSystem is looked up on each use, and the subscription is skipped when it is null.
        // UnInit repeats the same check before it unsubscribes.
        if (GameSystem.GetGameSystem<RoleSystem>() != null)
        {
            GameSystem.GetGameSystem<RoleSystem>().OnRandomNameEvent += SetName;
        }
    }

    public override void UnInit()
    {
        BtnRandom.OnTouchClick = null;
        InputName.OnInputFinishCallBack = null;

        InputName = null;
        BtnRandom = null;
        CanSelectRoleC_C = null;

        if (GameSystem.GetGameSystem<RoleSystem>() != null)
        {
            // Removing the handler stops RoleSystem from calling SetName after InputName has been
            // set to null above.
            GameSystem.GetGameSystem<RoleSystem>().OnRandomNameEvent -= SetName;          
        }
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

    // 按钮随机
    private void OnClick_Random(DisplayNode sender)
    {
        GameSystem.GetGameSystem<RoleSystem>().GetRandomName();
    }

    /// <summary>
    /// Ignores str and reads InputName.Text instead. Example: "abcdefgh" becomes "abcdef". Null or
    /// empty text, or text of six characters or fewer, is left as it is.
    /// </summary>
    private void HandleInputFinish(string str)
    {
        string text = InputName.Text;
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        if (text.Length > 6)
        {
            InputName.Text = text.Substring(0, 6);
        }
    }

    /// <summary>
    /// Called by Init and on every OnRandomNameEvent. It overwrites whatever the player has typed.
    /// </summary>
    private void SetName()
    {
        InputName.Text = GameData.Instance.m_Data_LoginInfo.m_randName;
    }

    public string GetName()
    {
        return InputName.Text;
    }

    #endregion

    #region 动画

    public void ShowAnimCC()
    {
        if (mMFUISelectRoleCC == null)
        {
            // Created by the first ShowAnimCC and reused afterwards. UnInitPosition keeps the
            // instance and does not check it for null, so ShowAnimCC must have run first.
            mMFUISelectRoleCC = new MFUILoginSwitchAnim();
        }

        mMFUISelectRoleCC.InitPosition(new Vector2(-36, 435),
            new Vector2(297, 435),
            CanSelectRoleC_CRongQi, 0.45f, 6);
    }

    public void UnInitPosition()
    {
        mMFUISelectRoleCC.UnInitPosition();
    }

    #endregion
}
