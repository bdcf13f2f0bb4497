/*
 * Manages NGUI panels for the game and is the target NGUIApi forwards to. MFAwake publishes this
 * instance in NGUIApi.mMgr and registers it with SceneManager. The scene callbacks register panels
 * for the scene being entered, open its first panel, and remove panels when it is left. Registered
 * panels live in m_UIPanels keyed by uiid, each loaded from resources and parented under
 * m_RootAnchor. The loading screen and the loading mask are held in their own fields outside the
 * dictionary. Lookups write their result into the shared fields mTmpResData and mTmpBaseUI, so
 * those always hold the last panel looked up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI的管理器
/// </summary>
public class UIMgr : MFMonoBehaviour, IScene
{
    /// <summary>
    /// UI根物体
    /// </summary>
    public GameObject m_RootAnchor;
    /// <summary>
    /// Null whenever the loading screen is hidden; ShowLoading creates it only when it is null.
    /// </summary>
    private ResData resloading;
    private ResData resloadmask;
    /// <summary>
    /// Background name picked by the loading screen, passed to the mask so the mask shows the same
    /// picture.
    /// </summary>
    private string bgname = string.Empty;
    /// <summary>
    /// 字典集合
    /// </summary>
    private Dictionary<uint, ResData> m_UIPanels = new Dictionary<uint, ResData>();

    /// <summary>
    /// Scratch fields written by every TryGetValue lookup below; their values do not outlast the
    /// next lookup.
    /// </summary>
    private ResData mTmpResData;
    private BaseUI mTmpBaseUI;

    protected override void MFAwake()
    {
        base.MFAwake();
        // NGUIApi calls reach this manager only while this field is set; MFOnDestroy clears it.
        NGUIApi.mMgr = this;
        SceneManager.AddListener(this);
        DontDestroyOnLoad(gameObject);
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
        NGUIApi.mMgr = null;
        SceneManager.RemoveListen(this);

        // Releases the loading screen and mask, since they are not stored in m_UIPanels.
        HideLoading();
        HideLoadingMask();
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    /// <param name="uiid"></param>
    protected internal void OpenUIPanel(uint uiid)
    {
        DoOpenPanel(uiid);
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    /// <param name="uiid"></param>
    protected internal void CloseUIPanel(uint uiid)
    {
        DoClosePanel(uiid);
    }



    #region 进度条界面操作
    protected internal void ShowLoading()
    {
        // Calls made while the loading screen is shown do nothing.
        if (resloading == null)
        {
            resloading = NewPanel(UIConstant.UIRootGameLoading);
            resloading.gameobject.SetActive(true);
            UIGameLoading temp = (UIGameLoading)resloading.gameobject.GetComponent<BaseUI>();
            temp.FireActiveEvent();
            // Read after the activation event, so it holds whatever background name the panel set
            // while being activated.
            bgname = temp.mLoadingBgName;
            temp = null;
        }
    }

    protected internal void HideLoading()
    {
        if (resloading != null)
        {
            if (resloading.gameobject != null)
            {
                // The deactivation event fires while the object is still active, before it is
                // hidden and disposed.
                resloading.gameobject.GetComponent<BaseUI>().FireDeactiveEvent();
                resloading.gameobject.SetActive(false);
            }
            resloading.Dispose();
            resloading = null;
        }
    }

    protected internal void HideLoadingMask()
    {
        if (resloadmask != null)
        {
            if (resloadmask.gameobject != null)
            {
                resloadmask.gameobject.SetActive(false);
            }
            resloadmask.Dispose();
            resloadmask = null;
        }
    }

    protected internal float ShowLoadingMask()
    {
        // Any existing mask is disposed first, so each call restarts the transition with a fresh
        // panel, and the null check below then always passes.
        if (resloadmask != null)
        {
            if (resloadmask.gameobject != null)
            {
                resloadmask.gameobject.SetActive(false);
            }
            resloadmask.Dispose();
            resloadmask = null;
        }        
        if (resloadmask == null)
        {
            resloadmask = NewPanel(UIConstant.UIRootGameLoadingMask);
            resloadmask.gameobject.SetActive(true);
            UIGameLoadingMask temp = (UIGameLoadingMask)resloadmask.gameobject.GetComponent<BaseUI>();
            temp.BgName = bgname;
            float mDuringTime = 1f;
            try
            {
                // The config value is in milliseconds, e.g. "1500" gives 1.5 seconds; a missing
                // entry or unparsable text falls back to 1 second.
                mDuringTime = float.Parse(ItemManager.getInstance.gameConfigMap.getValue("androidLoadingTime", "gameConfigMap").gameConfigValue) / 1000.0f;
            }
            catch (Exception ex)
            {
                Debuger.LogWarning(ex);
                mDuringTime = 1f;
            }
            // Set before the activation event, which starts the mask's animation.
            temp.mDuringTime = mDuringTime;
            temp.FireActiveEvent();
            temp = null;
            // Returns the duration so the caller can wait for the transition to finish.
            return mDuringTime;
        }
        return 0f;
    }

    /// <summary>
    /// Returns false when no loading screen exists; otherwise returns UIGameLoading's result, which
    /// is true once the bar counts as full.
    /// </summary>
    public bool SetProgressPercentage(float percent, bool immi)
    {
        if (resloading == null)
        {
            return false;
        }
        if (resloading.gameobject == null)
        {
            return false;
        }
        return resloading.gameobject.GetComponent<UIGameLoading>().SetProgressPercentage(percent, immi);
    }

    public void SetProgressTip(string text)
    {
        if (resloading == null)
        {
            return;
        }
        if (resloading.gameobject == null)
        {
            return;
        }
        resloading.gameobject.GetComponent<UIGameLoading>().SetProgressTip(text);
    }

    #endregion

    #region 弹出窗体操作
    /// <summary>
    /// 显示警告弹出窗体
    /// </summary>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    /// <param name="btnOkName"></param>
    /// <param name="funcOk"></param>
    /// <param name="btnCancelName"></param>
    /// <param name="funcCancel"></param>
    /// <param name="cancelBtn"></param>
    /// <returns></returns>
    protected internal UIAlertViewNew InitAlertViewAll(string title, string msg, string btnOkName, AlertEventHandler funcOk, string btnCancelName, AlertEventHandler funcCancel, bool cancelBtn)
    {
        // The alert must already be registered; RegisterCommonPannel does this when entering Logo,
        // RegistScene or Stage. Otherwise DoOpenPanel logs a warning, the lookup returns null and
        // so does this method.
        DoOpenPanel(UIConstant.UIAlertViewNew);
        UIAlertViewNew temp = (UIAlertViewNew)GetUIPanel(UIConstant.UIAlertViewNew);
        if (temp)
        {
            temp.Init(title, msg, btnOkName, funcOk, btnCancelName, funcCancel, cancelBtn);
            return temp;
        }
        return null;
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
    /// <param name="cancelBtn"></param>
    /// <returns></returns>
    protected internal UIAlertViewNew ShowAlert(string title, string msg, string btnOkName, AlertEventHandler funcOk, string btnCancelName, AlertEventHandler funcCancel, bool cancelBtn)
    {
        return InitAlertViewAll(title, msg, btnOkName, funcOk, btnCancelName, funcCancel, cancelBtn);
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
    /// <returns></returns>
    protected internal UIAlertViewNew ShowAlert(string title, string msg, string btnOkName, AlertEventHandler funcOk, string btnCancelName, AlertEventHandler funcCancel)
    {
        // Two-button form: the cancel button is shown.
        return ShowAlert(title, msg, btnOkName, funcOk, btnCancelName, funcCancel, true);
    }
    /// <summary>
    /// 显示警告弹出窗体
    /// </summary>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    /// <param name="btnOkName"></param>
    /// <param name="funcOk"></param>
    /// <returns></returns>
    protected internal UIAlertViewNew ShowAlert(string title, string msg, string btnOkName, AlertEventHandler funcOk = null)
    {
        // Single-button form, with no cancel text, cancel handler or cancel button.
        return ShowAlert(title, msg, btnOkName, funcOk, null, null, false);
    }
    #endregion

    #region Logic

    public void HandlePrepareLeaveScene(SceneManager sender, PrepareDone done)
    {
        // The common alert is removed first, whatever scene is being left.
        RemoveCommonPannel();
        switch (sender.LeavingScene)
        {
            case ESCENE.NULL:
            case ESCENE.Region:
            case ESCENE.PreStart:
            case ESCENE.test_client:
                break;
            case ESCENE.Logo:
                RemoveUIPanel(UIConstant.UIRootLogo);
                break;
            case ESCENE.RegistScene:
                RemoveUIPanel(UIConstant.UIUserLogin);
                RemoveUIPanel(UIConstant.UIRegister);
                break;
            case ESCENE.Stage:
                RemoveUIPanel(UIConstant.UIRootStage);
                break;
            default:
                Debuger.LogError(sender.LeavingScene + " is not Implements");
                break;
        }


        // Reports completion synchronously, with progress 1.
        done(this, 1f);
    }

    public void HandleOnLeaveScene(SceneManager sender)
    {
        Debuger.Log("UIMgr.HandleOnLeaveScene " + sender);
        Debuger.Log("UIMgr.HandlePrepareLeaveScene " + m_UIPanels.Count);
        // Clears the registry; panels removed in HandlePrepareLeaveScene were already disposed
        // there.
        m_UIPanels.Clear();
        mTmpResData = null;
        mTmpBaseUI = null;
    }

    /// <summary>
    /// Registers the common alert plus the entering scene's own panels; Stage gets only the alert
    /// here.
    /// </summary>
    public void HandlePrepareEnterScene(SceneManager sender, PrepareDone done)
    {
        Debuger.Log("UIMgr.HandlePrepareEnterScene " + sender);


        switch (sender.EnteringScene)
        {
            case ESCENE.NULL:
            case ESCENE.Region:
            case ESCENE.PreStart:
            case ESCENE.test_client:
                break;
            case ESCENE.Logo:
                    {

                        RegisterCommonPannel();
                        RegistUIPanel(UIConstant.UIRootLogo);
                        break;
                    }
            case ESCENE.RegistScene:
                    {

                        RegisterCommonPannel();
                        RegistUIPanel(UIConstant.UIUserLogin);
                        RegistUIPanel(UIConstant.UIRegister);
                        break;
                    }
            case ESCENE.Stage:
                    {

                        RegisterCommonPannel();
                        break;
                    }
            default:
                Debuger.LogError(sender.LeavingScene + " is not Implements");
                break;
        }

        // Reports completion synchronously, with progress 1.
        done(this, 1f);
    }

    /// <summary>
    /// Opens the entering scene's first panel, which HandlePrepareEnterScene has already
    /// registered; Stage opens nothing here.
    /// </summary>
    public void HandleOnEnterScene(SceneManager sender)
    {
        Debuger.Log("UIMgr.HandleOnEnterScene    " + sender.EnteringScene);
        switch (sender.EnteringScene)
        {
            case ESCENE.NULL:
            case ESCENE.Region:
            case ESCENE.PreStart:
                break;
            case ESCENE.Logo:
                DoOpenPanel(UIConstant.UIRootLogo);
                break;
            case ESCENE.RegistScene:
                DoOpenPanel(UIConstant.UIUserLogin);
                break;
            case ESCENE.Stage:
                break;
        }
    }
    #endregion



    private void RegisterCommonPannel()
    {
        RegistUIPanel(UIConstant.UIAlertViewNew);
    }

    private void RemoveCommonPannel()
    {
        RemoveUIPanel(UIConstant.UIAlertViewNew);
    }

    # region UIPanel Manager
    /// <summary>
    /// 注册UIPanel
    /// </summary>
    /// <param name="uiid"></param>
    /// <returns></returns>
    protected internal bool RegistUIPanel(uint uiid)
    {
        Debuger.Log("Regist UI Panel: " + UIConstant.UIIdToString(uiid));

        // A uiid that is already registered returns false without loading a second copy.
        if (m_UIPanels.TryGetValue(uiid, out mTmpResData))
        {
            return false;
        }

        ResData go = NewPanel(uiid);

        // A null result is not stored, so the uiid stays unregistered.
        if (go == null)
        {
            return false;
        }

        m_UIPanels.Add(uiid, go);
        return true;
    }

    /// <summary>
    /// Loads the prefab at the uiid's path, parents it under m_RootAnchor with reset local position
    /// and scale and the anchor's rotation, and names it after the path. m_RootAnchor must be
    /// assigned.
    /// </summary>
    private ResData NewPanel(uint uiid)
    {
        ResData go = MFResources.LoadGameObject(UIConstant.GetNameByUIID(uiid));
        GameObject goTmp = go.gameobject;
        goTmp.transform.parent = m_RootAnchor.transform;
        goTmp.transform.localPosition = Vector3.zero;
        goTmp.transform.localRotation = m_RootAnchor.transform.localRotation;
        goTmp.transform.localScale = Vector3.one;
        goTmp.name = UIConstant.GetNameByUIID(uiid);
        goTmp = null;
        return go;
    }

    /// <summary>
    /// 反注册UIPanel
    /// </summary>
    /// <param name="uiid"></param>
    /// <returns></returns>
    private bool RemoveUIPanel(uint uiid)
    {
        if (m_UIPanels.TryGetValue(uiid, out mTmpResData))
        {
            // Active panels are closed first, so they receive their deactivation event before
            // being disposed.
            if (IsActive(uiid))
            {
                DoClosePanel(uiid);
            }
            mTmpResData.Dispose();
            mTmpResData = null;
            m_UIPanels.Remove(uiid);

            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取UIpanel
    /// </summary>
    /// <param name="uiid"></param>
    /// <returns></returns>
    protected internal BaseUI GetUIPanel(uint uiid)
    {
        if (m_UIPanels.TryGetValue(uiid, out mTmpResData))
        {
            mTmpBaseUI = mTmpResData.gameobject.GetComponent<BaseUI>();
            return mTmpBaseUI;
        }
        return null;
    }
    /// <summary>
    /// 是否可用
    /// </summary>
    /// <param name="uiid"></param>
    /// <returns></returns>
    private bool IsActive(uint uiid)
    {
        if (m_UIPanels.TryGetValue(uiid, out mTmpResData))
        {
            // Reports activeInHierarchy, so a panel under an inactive parent counts as closed.
            return mTmpResData.gameobject.activeInHierarchy;
        }
        return false;
    }
    /// <summary>
    /// 打开面板
    /// </summary>
    /// <param name="uiid"></param>
    private void DoOpenPanel(uint uiid)
    {
        if (m_UIPanels.TryGetValue(uiid, out mTmpResData))
        {
            // The object is activated before the activation event fires; DoClosePanel does the
            // reverse.
            mTmpResData.gameobject.SetActive(true);
            mTmpBaseUI = mTmpResData.gameobject.GetComponent<BaseUI>();
            mTmpBaseUI.FireActiveEvent();
            mTmpBaseUI = null;
        }
        else
        {
            // Unregistered ids are only logged.
            Debuger.LogWarning(UIConstant.UIIdToString(uiid) + " is not exist!");
        }
    }
    /// <summary>
    /// 关闭当前面板
    /// </summary>
    /// <param name="uiid"></param>
    private void DoClosePanel(uint uiid)
    {
        if (m_UIPanels.TryGetValue(uiid, out mTmpResData))
        {
            mTmpBaseUI = mTmpResData.gameobject.GetComponent<BaseUI>();
            // The event fires before the object is hidden, so handlers still see it active.
            mTmpBaseUI.FireDeactiveEvent();
            mTmpResData.gameobject.SetActive(false);
        }
        else
        {
            Debuger.LogWarning(UIConstant.UIIdToString(uiid) + " is not exist!");
        }
    }
    #endregion
}
