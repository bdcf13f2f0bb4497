using UnityEngine;

/// <summary>
/// Static entry points into the UI. Every call does nothing, or returns false, 0 or null, until a
/// UIMgr has registered itself in mMgr.
/// </summary>
public class NGUIApi
{ 
    /// <summary>
    /// Set in UIMgr.MFAwake and cleared in its MFOnDestroy.
    /// </summary>
    public static UIMgr mMgr;

    /// <summary>
    /// 加载的时候
    /// </summary>
    public static void ShowLoading()
    {
        if (mMgr == null)
        {
            return;
        }
        mMgr.ShowLoading();
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    /// <returns></returns>
    public static bool HideLoading()
    {
        if (mMgr == null)
        {
            return false;
        }
        mMgr.HideLoading();
        return true;
    }
    /// <summary>
    /// 遮罩
    /// </summary>
    /// <returns></returns>
    public static float ShowLoadingMask()
    {
        // Returns the reveal duration in seconds, so a caller can wait that long. It is 0 when
        // there is no manager.
        if (mMgr == null)
        {
            return 0f;
        }
        return mMgr.ShowLoadingMask();
    }
    /// <summary>
    /// 设置百分比
    /// </summary>
    /// <param name="percent"></param>
    /// <param name="immi"></param>
    /// <returns></returns>
    public static bool SetProgressPercentage(float percent, bool immi = false)
    {
        if (mMgr == null)
        {
            return false;
        }
        return mMgr.SetProgressPercentage(percent, immi);
    }
    /// <summary>
    /// 设置提示文本信息
    /// </summary>
    /// <param name="text"></param>
    public static void SetProgressTip(string text)
    {
        if (mMgr == null)
        {
            return;
        }
        mMgr.SetProgressTip(text);
    }
    /// <summary>
    /// 显示警告弹出窗体
    /// </summary>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    /// <param name="btnOkName"></param>
    /// <param name="funcOk"></param>
    /// <param name="btnCancelName"></param>
    /// <param name="funcCancel"></param>
    public static void ShowAlert(string title, string msg, string btnOkName, AlertEventHandler funcOk, string btnCancelName, AlertEventHandler funcCancel = null)
    {
        if (mMgr == null)
        {
            return;
        }
        // The six-argument form always shows the cancel button.
        mMgr.ShowAlert(title, msg, btnOkName, funcOk, btnCancelName, funcCancel, true); 
    }
    /// <summary>
    /// 显示警告弹出窗体
    /// </summary>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    /// <param name="btnOkName"></param>
    /// <param name="funcOk"></param>
    public static void ShowAlert(string title, string msg, string btnOkName, AlertEventHandler funcOk = null)
    {
        if (mMgr == null)
        {
            return;
        }
        // The short form shows only the OK button.
        mMgr.ShowAlert(title, msg, btnOkName, funcOk, null, null, false);
    }
    /// <summary>
    /// 打开面板UI
    /// </summary>
    /// <param name="uiid"></param>
    public static void OpenUIPanel(uint uiid)
    {
        if (mMgr == null)
        {
            return;
        }
        mMgr.OpenUIPanel(uiid);
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    /// <param name="uiid"></param>
    public static void CloseUIPanel(uint uiid)
    {
        if (mMgr == null)
        {
            return;
        }
        mMgr.CloseUIPanel(uiid);
    }
    /// <summary>
    /// 注册面板
    /// </summary>
    /// <param name="uiid"></param>
    /// <returns></returns>
    public static bool RegistUIPanel(uint uiid)
    {
        if (mMgr == null)
        {
            return false;
        }
        return mMgr.RegistUIPanel(uiid);
    }
    /// <summary>
    /// 获取ui的父类
    /// </summary>
    /// <param name="uiid"></param>
    /// <returns></returns>
    public static BaseUI GetUIPanel(uint uiid)
    {
        if (mMgr == null)
        {
            return null;
        }
        return mMgr.GetUIPanel(uiid);
    }
}
