/*
 * Shows the same full-screen start layout and tap handling as MFUIStartGamePanel. Its animation
 * callback only closes the panel and changes no game stage. It reports the same panel id as that
 * class, so CloseSelf closes whichever panel is registered under that id. The loading animation is
 * found and initialised in Init, and a tap hides the "zimu" object if present before playing the
 * enter-login animation.
 */
using UnityEngine;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public class MFUIStartGamePanel2 : MFUIFormBase
{
    private LoadingAnim mLoadingAnim;  //开场动画
    private UETextButton BtnClose; //块击区域

    private UERoot mRoot;
    /// <summary>
    /// Guards Init so the button lookup runs once.
    /// </summary>
    private bool mHasFindCompment = false;
    #region UI组件命名（减少GC）

    private string BTNCLOSE = "quanpingdianjiquyu";


    #endregion
    public MFUIStartGamePanel2()
    {
        LoadFile();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_StartGamePanel; 
    }
    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu0.gui.xml") as UERoot;
        AddChild(mRoot);

        Init();
    }

    protected override void FindCompment()
    {
       this.BtnClose = mRoot.GetUI(BTNCLOSE) as UETextButton;

        mHasFindCompment = true;
    }

    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }
        BtnClose.OnTouchClick = OnClick_Close;

  
        // Requires an active RL_LoadingAnim object in the scene; a failed Find makes GetComponent
        // throw.
        mLoadingAnim = GameObject.Find("RL_LoadingAnim").GetComponent<LoadingAnim>();
        mLoadingAnim.InitAnim();
    }

    public override void UnInit()
    {
        BtnClose.OnTouchClick = null;
        BtnClose = null;
        mLoadingAnim = null;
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

    //动态UI
    public override bool IsDynamicUI()
    {
        return true;
    }
    ///是否全屏
    public override bool IsFullScreen()
    {
        return true;
    }

    protected override void CloseSelf()
    {
        MFUIMgr.CloseUIPanel(GetID());
    }

   

    /// <summary>
    /// 进入游戏按键
    /// </summary>
    private void OnClick_Close(DisplayNode sender)
    {            
        GameObject mTCObj = GameObject.Find("zimu");
        if (mTCObj != null)
        {
            mTCObj.SetActive(false);
        }
        mTCObj = null;
        // Closing is deferred until the animation's callback fires.
        mLoadingAnim.PlayEnterLoginAnim(new AnimCallBack(HandlePlayEnterLoginAnim));
    }
    private void HandlePlayEnterLoginAnim()
    {
        // Unlike the other start panel, this only closes itself.
        CloseSelf();
    }
}
