/*
 * Drives the login-time asset pipeline as a series of phases. The phases are a server version
 * check, a local step run by GameLocal, an MPQ download and unzip through a GameUpdater component,
 * CSV loading and battle template loading on MFThread workers, a resource step, and a timed
 * tap-to-continue effect. Each phase has Begin, Update, IsOver and End style methods that an
 * outside state machine calls in turn, recording the phase in mAssetsState. Every phase writes its
 * progress and text into the shared mEarthLoadInfo, which UpdateEarth paints onto the EarthLoad
 * panel each frame. Failures show alerts whose callbacks either retry a phase or restart the
 * download.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class MpqEntity : GameUpdaterListen, ISDKListener
{
    /// <summary>
    /// Current pipeline phase; it is set by the state machine driving this entity, and among this
    /// class's methods only Quit writes it, resetting it to Null.
    /// </summary>
    public AssetsState mAssetsState;
    /// <summary>
    /// Tip text that CsvUpdate copies into the progress display on every call while CSV data loads.
    /// </summary>
    private string mCsvUpdater = string.Empty;
    /// <summary>
    /// Error detail from the CSV or template worker, appended to the alert text shown by CsvUpdate
    /// or TemplateUpdate.
    /// </summary>
    private string sError = string.Empty;

    /// <summary>
    /// Progress snapshot shared by all phases: current is the bar fill in 0..1, currenttip the text
    /// beside the bar, and tip the phase message.
    /// </summary>
    struct EarthLoadInfo
    {
        public float current;
        public string currenttip;
        public  string tip;

        public EarthLoadInfo(float c = 1, string t = "")
        {
            this.current = 0;
            this.tip = string.Empty;
            this.currenttip = string.Empty;
        }
    }

    /// <summary>
    /// Each phase has a running value and a Done value; the running value is set when the phase
    /// starts and the Done value when its IsOver check passes.
    /// </summary>
    public enum AssetsState
    {
        Null,
        Version,
        VersionDone,
        Local,
        LocalDone,
        Mpq,
        MpqDone,
        MpqReConnect,
        MpqReConnectDone,
        Csv,
        CsvDone,
        Template,
        TemplateDone,
        LoadRes,
        LoadResDone,
        TouchContinue,
        TouchContinueDone,
    }

    UserSystemMgr mUserSystemMgr;
    CamController mCamController;
    LoginEarthLoad mLoginEarthLoad;
    LoadingAnim mLoadingAnim;
    GameUpdater mGameUpdater;

    LoginPlaySoundMgr mLoginPlaySoundMgr;

    /// <summary>
    /// Held by value, so it starts with current 0 and null strings until a phase assigns them.
    /// </summary>
    EarthLoadInfo mEarthLoadInfo;

    /// <summary>
    /// Registers this entity as the SDK listener so that OnSdkVersionUpdate receives the version
    /// reply.
    /// </summary>
    public MpqEntity()
    {
        mUserSystemMgr = new UserSystemMgr();
        mUserSystemMgr.SetListener(this);
    }

    public void Dispose()
    {
        mUserSystemMgr = null;
    }

    public void Enter()
    {
        // Runs on every entry of the state; the null check in InitEarth limits the UI setup to one
        // run until UnitEarth clears it.
        InitEarth();
    }

    public void Update()
    {
        UpdateEarth();
    }

    /// <summary>
    /// Drops the UI references and the updater and resets the phase to Null, so a later Enter
    /// starts again with the version check.
    /// </summary>
    public void Quit()
    {
        Debuger.Log("LoginMpqEvent.Quit ");
        UnitEarth();

        mAssetsState = AssetsState.Null;
    }
    ///////////////////////////////////////////////////////////////////////////////////////
    public void InitEarth()
    {
        Debuger.Log("LoginMpqEvent.InitEarth ");

        // Already set up by an earlier entry; re-entering the state between phases must not replay
        // the sound or add a second EffectController.
        if (mLoginEarthLoad != null)
            return;

        mLoginPlaySoundMgr = LoginAPI.GetLoginPlaySoundMgr();
        mLoginPlaySoundMgr.PlayLoginSound();

        // Scene objects are looked up by name, so the login scene must contain RL_CamController,
        // RL_LoadingAnim and zimu_1 before this runs.
        mLoginEarthLoad = NGUIApi.GetUIPanel((uint)UIPanelID.EarthLoadPanelUI) as LoginEarthLoad;
        mCamController = GameObject.Find("RL_CamController").GetComponent<CamController>();
        mCamController.OpenCamLoad();


        mLoadingAnim = GameObject.Find("RL_LoadingAnim").GetComponent<LoadingAnim>();
        mLoadingAnim.InitAnim();
        mLoadingAnim.LoadingAnimInit();

        // The effect component is added at runtime and kept for LoadTouchContinue, which plays it.
        mEffectController = GameObject.Find("zimu_1").AddComponent<EffectController>();
    }

    public void UpdateEarth()
    {

        if (mLoginEarthLoad == null)
            return;

        // A zero fill resets the panel and a fill of 1 or more marks it full before the values are
        // painted; RequestVersion, for example, sets 1.0 so the bar shows full while the request
        // is pending.
        if (mEarthLoadInfo.current == 0)
            mLoginEarthLoad.Reset();

        if (mEarthLoadInfo.current >= 1)
            mLoginEarthLoad.Full();

        mLoginEarthLoad.PaintUag(mEarthLoadInfo.current,
                                        1.0f,
                                        mEarthLoadInfo.currenttip);

        mLoginEarthLoad.PaintTip(mEarthLoadInfo.tip);
    }

    public void UnitEarth()
    {
        Debuger.Log("LoginMpqEvent.UnitEarth ");

        // Destroys any running updater first, so it stops calling back into this entity once the
        // UI references are dropped.
        DestoryGameUpdater();

        mLoginEarthLoad = null;
        mLoadingAnim = null;
        mCamController = null;
        mLoginPlaySoundMgr = null;

        mEffectController = null;
    }

    /////////////////////////////////////////////////////////////
    GameLocal helper;
    public void LocalStart()
    {
        Debuger.Log("LoginMpqEvent.LocalStart ");
        AppUserBehavior.GameBehavior("LocalStart " + PlatformMgr.PluginGetUsedMemory().ToString());
        // GameLocal receives this entity and reports progress back through the three-argument
        // LocalUpdate.
        helper = new GameLocal(this);
        helper.Begin();

    }

    public void LocalUpdate()
    {
        if (helper != null)
        {
            helper.Update();
        }
    }
    public bool LocalIsOver()
    {
        // With no helper running the phase counts as finished, so LocalIsOver is true before
        // LocalStart and after LocalEnd.
        if (helper == null)
            return true;
        return helper.IsOver();
    }
    /// <summary>
    /// Callback for GameLocal that copies its progress straight into the shared display values
    /// UpdateEarth paints.
    /// </summary>
    public void LocalUpdate(string tip, float percent, string currenttip)
    {
        mEarthLoadInfo.current = percent;
        mEarthLoadInfo.tip = tip;
        mEarthLoadInfo.currenttip = currenttip;
    }

    public void LocalEnd()
    {
        Debuger.Log("LoginMpqEvent.LocalEnd ");
        if (helper != null)
        {
            helper.End();
            helper = null;
        }
        AppUserBehavior.GameBehavior("LocalEnd " + PlatformMgr.PluginGetUsedMemory().ToString());
    }
    /////////////////////////////////////////////////////////////
    private bool mVersionOver = false;
    /// <summary>
    /// mVersionOver becomes true only through a reply with mIsUpdate 0 or by declining an optional
    /// update.
    /// </summary>
    public void VersionBegin()
    {
        AppUserBehavior.GameBehavior("VersionBegin " + PlatformMgr.PluginGetUsedMemory().ToString());
        mVersionOver = false;
        RequestVersion();
    }
    public bool VersionIsOver()
    {
        return mVersionOver;
    }


    public void VersionEnd()
    {
        // Cleared so that a later version check starts as unfinished.
        mVersionOver = false;
        AppUserBehavior.GameBehavior("VersionEnd " + PlatformMgr.PluginGetUsedMemory().ToString());
    }

    /// <summary>
    /// 请求版本更新的信息
    /// </summary>
    private void RequestVersion()
    {
        mEarthLoadInfo.current = 1.0f;
        mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.VERSION_REQUEST);

        // The reply arrives in OnSdkVersionUpdate through the listener registered in the
        // constructor.
        mUserSystemMgr.ServerListSDK.VersionUpdateRequest();
    }

    public void OnSdkVersionUpdate(bool sucess, string error)
    {
        // The waiting panel is closed whether the request succeeded or failed.
        NGUIApi.CloseUIPanel((uint)MFResID.waiting);

        if (sucess)
        {
            // A value of 0 finishes the version phase. A value of 1 offers only a confirm button,
            // so the player must update. A value of 2 adds a cancel button that finishes the phase
            // through UpdateCancel. Any other value leaves mVersionOver false.
            switch (GameLogic.m_VersionUpdateModel.mIsUpdate)
            {
                case 0:
                    mVersionOver = true;
                    break;
                case 1:
                    NGUIApi.ShowAlert(TextConstant.GetValue(TextConstantName.VERSION_CLIENT_UPDATE),
                                                 TextConstant.GetValue(TextConstantName.VERSION_CLIENT_UPDATE_TIP),
                                                 TextConstant.GetValue(TextConstantName.BTN_COMFIRM),
                                                 UpdateOk);

                    break;
                case 2:
                    NGUIApi.ShowAlert(TextConstant.GetValue(TextConstantName.VERSION_CLIENT_UPDATE),
                                                 TextConstant.GetValue(TextConstantName.VERSION_CLIENT_UPDATE_TIP),
                                                 TextConstant.GetValue(TextConstantName.BTN_COMFIRM),
                                                 UpdateOk,
                                                 TextConstant.GetValue(TextConstantName.BTN_NOCARE),
                                                 UpdateCancel);
                    break;
            }
        }
        else
        {
            // The reconnect button calls HandleVersionAlertEventHandler, which sends the version
            // request again.
            Debuger.LogError(error);

            NGUIApi.ShowAlert(TextConstant.GetValue(TextConstantName.MPQDOWN),
                                         TextConstant.GetValue(TextConstantName.VERSION_RESPONSE_ERROR),
                                         TextConstant.GetValue(TextConstantName.BTN_RECONNECT),
                                         HandleVersionAlertEventHandler);
        }
    }
    /// <summary>
    /// 进入更新
    /// </summary>
    /// <param name="sender"></param>
    private void UpdateOk(UIAlertViewNew sender)
    {
        // Keeps the version phase unfinished so the pipeline does not move on while the client
        // update at mUpdateurl runs.
        mVersionOver = false;

        SDKManager.getInstance().GameLogicUpdate(GameLogic.m_VersionUpdateModel.mUpdateurl, 0);
    }
    /// <summary>
    /// 取消更新
    /// </summary>
    /// <param name="sender"></param>
    private void UpdateCancel(UIAlertViewNew sender)
    {
        // Declining an optional update finishes the version phase, so the pipeline continues with
        // the current client.
        mVersionOver = true;
    }
    /////////////////////////////////////////////////////////////
    private bool mMpqOver = false;
    public void MPQBegin()
    {
        Debuger.Log("LoginMpqEvent.MPQBegin ");
        AppUserBehavior.GameBehavior("MPQBegin " + PlatformMgr.PluginGetUsedMemory().ToString());

        mMpqOver = false;
        // Clearing the error flag lets a fresh updater run report completion after an earlier
        // failure.
        m_bGameUpdaterError = false;
        mEarthLoadInfo.current = 0;

        string update_version_file_url = GameLogic.m_VersionUpdateModel.mUpdateVersionUrl;

        // The URL from the version reply is what the GameUpdater checks and downloads against.
        CreateGameUpdater(update_version_file_url);
    }

    public void MPQUpdate()
    {

    }

    public bool MPQIsOver()
    {
        return mMpqOver;
    }

    public void MPQDone()
    {
        Debuger.Log("LoginMpqEvent.MPQDone ");
        mMpqOver = false;
        // Leaves the bar full and the flag cleared for the following phase.
        mEarthLoadInfo.current = 1;
        AppUserBehavior.GameBehavior("MPQDone " + PlatformMgr.PluginGetUsedMemory().ToString());
    }
    /////////////////////////////////////////////////////////////

    MFThread mMFCsvThread;
    /// <summary>
    /// Written by LoadCsvHandler and read each frame by CsvIsOver; it is set only by a run that
    /// throws no exception.
    /// </summary>
    private bool mCsvOver = false;
    /// <summary>
    /// Set when CSV loading throws; CsvUpdate turns it into an alert.
    /// </summary>
    private bool mCsvTemplateError = false;
    /// <summary>
    /// Start time from realtimeSinceStartup; CsvEnd logs the elapsed seconds.
    /// </summary>
    float csvDone = 0f;

    public void CsvBegin()
    {
        Debuger.Log("LoginMpqEvent.CsvBegin Begin ");
        AppUserBehavior.GameBehavior("CsvBegin " + PlatformMgr.PluginGetUsedMemory().ToString());

        csvDone = Time.realtimeSinceStartup;
        mCsvOver = false;
        mEarthLoadInfo.current = 0;
        mCsvUpdater = TextConstant.GetValue(TextConstantName.CSV_LOADING);

        csvDone = Time.realtimeSinceStartup;

        mCsvOver = false;

        // A worker left from an earlier run is kept, so LoadCsvHandler is not started a second
        // time.
        if (mMFCsvThread == null)
        {
            mMFCsvThread = new MFThread(LoadCsvHandler, 0);
            mMFCsvThread.StartThread();
        }
    }

    void LoadCsvHandler()
    {
        Debuger.Log("LoginMpqEvent.LoadCsvHandler Begin ");

        mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.CSV_LOADING);

        try
        {
            // ItemManager loads the CSV data here, and its GetPercent value drives the bar through
            // CsvUpdate while this runs.
            ItemManager.getInstance.init();
            ItemManager.getInstance.getError();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
            // Builds a summary with the method, file name, line and column of each stack frame,
            // each ending in \n\r, and stores it with the message in sError for the alert.
            var st = new System.Diagnostics.StackTrace(e, true);

            string msgException = "\n\r";
            for (int i = 0; i < st.GetFrames().Length; i++)
            {
                msgException += "Method: " + st.GetFrame(i).GetMethod().ToString();
                msgException += "Fil: " + Path.GetFileName(st.GetFrame(i).GetFileName());
                msgException += "Lin: " + st.GetFrame(i).GetFileLineNumber();
                msgException += "Col: " + st.GetFrame(i).GetFileColumnNumber();
                msgException += "\n\r";
            }

            mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.CSV_TIPS);
            mCsvTemplateError = true;
            // mCsvOver stays false on failure, so the CSV phase does not complete and the state
            // machine stays in Csv.
            mCsvOver = false;
            sError = msgException + e.Message;
            return;
        }

        mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.CSV_DONE);
        mCsvOver = true;

        Debuger.Log("LoginMpqEvent.LoadCsvHandler End ");
    }
    public bool CsvIsOver()
    {
        return mCsvOver;
    }
    public void CsvUpdate()
    {


        mEarthLoadInfo.tip = mCsvUpdater;
        // CSV loading fills only the first half of the bar; for example, GetPercent 0.6 gives
        // current 0.3 and the tip 30.00%. TemplateUpdate then continues from this value.
        mEarthLoadInfo.current = ItemManager.getInstance.GetPercent() * 0.5f;
        mEarthLoadInfo.currenttip = string.Format("{0}%", (ItemManager.getInstance.GetPercent() * 0.5f * 100f).ToString("#0.00"));

        if (this.mCsvTemplateError == true)
        {
            GameLocalHelper.JugeException(null,
                                                TextConstant.GetValue(TextConstantName.BTN_COMFIRM),
                                                TextConstant.GetValue(TextConstantName.TEMPLATES_TIPS) + sError,
                                                 HandleLoadCsvError);
            // Cleared once the alert opens, so each raised flag produces one alert.
            this.mCsvTemplateError = false;
        }
    }

    /// <summary>
    /// Confirming the alert sets the flag again, so the next CsvUpdate shows the alert once more
    /// while mCsvOver remains false.
    /// </summary>
    private void HandleLoadCsvError(UIAlertViewNew sender)
    {
        mCsvTemplateError = true;
    }


    public void CsvEnd()
    {
        Debuger.Log("MpqEntity.CsvEnd  ");

        mEarthLoadInfo.currenttip = string.Empty;

        // Stops and releases the worker so the next CsvBegin creates a new one.
        if (mMFCsvThread != null)
        {
            mMFCsvThread.StopThread();
            mMFCsvThread.DestroyTimeOutHelper();
            mMFCsvThread = null;
        }

        mCsvOver = false;

        Debuger.Log("MpqEntity.CsvEnd  Time: " + (Time.realtimeSinceStartup - csvDone) + "");
        AppUserBehavior.GameBehavior("CsvEnd " + PlatformMgr.PluginGetUsedMemory().ToString());


    }
    /////////////////////////////////////////////////////////////
    MFThread mMFThread;
    /// <summary>
    /// Set by LoadTemplateHandler on success and by TemplateUpdate on error; TemplateIsOver also
    /// requires a full bar.
    /// </summary>
    bool mTemplateOver = false;
    float temDone = 0f;


    public void TemplateBegin()
    {
        AppUserBehavior.GameBehavior("TemplateBegin " + PlatformMgr.PluginGetUsedMemory().ToString());
        mTemplateOver = false;
        Debuger.Log("LoginMpqEvent.TemplateBegin ");

        // Marked OK before loading; HandleLoadTemplateError clears it when the player dismisses a
        // load error.
        BattleAPI.IsTemplateOK = true;


        if (mMFThread == null)
        {
            mMFThread = new MFThread(LoadTemplateHandler, 0);
            mMFThread.StartThread();
        }

        // Uses Time.time rather than realtimeSinceStartup, so the duration logged in TemplateEnd
        // is in scaled game time.
        temDone = Time.time;

    }

    void LoadTemplateHandler()
    {
        Debuger.Log("LoginMpqEvent.LoadTemplateHandler Begin ");

        mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.TEMPLATES_LOADING);

        try
        {
            // Templates are read from binary data under BundlePath.PathXML.
            CommonAI.Zone.ZoneEditor.EditorTemplates.DEFAULT_LOAD_FROM_BIN = true;
            BattleTemplate.LoadTemplates(BundlePath.PathXML);
        }
        catch (Exception e)
        {
            Debuger.Log("MpqEntity.LoadTemplateHandler /n[InnerException:]" + e.InnerException +
                                                            "/n[Exception:]" + e.Message +
                                                                "/n[Source:]" + e.Source +
                                                           "/n[StackTrace:]" + e.StackTrace);

            sError = string.Empty;
            // The alert shows the message only up to the first .xml; for example, "bad node in
            // items.xml at 4" becomes "bad node in items". A message without .xml is shown whole.
            int last = e.Message.IndexOf(".xml");

            if (last > -1)
            {

                sError = e.Message.Substring(0, last);

            }
            else
            {
                sError = e.Message;
            }



            UnityEngine.Debug.LogException(e);
            // Read by TemplateUpdate, which shows the alert.
            mLoadTemplateError = true;
            mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.TEMPLATES_TIPS);
            return;
        }


        mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.TEMPLATES_DONE);
        mTemplateOver = true;

        Debuger.Log("LoginMpqEvent.LoadTemplateHandler End ");

    }

    public void TemplateUpdate()
    {
        // The bar is driven by time, not by load progress: it rises by 0.1 per second from
        // wherever the CSV phase left it, so starting from 0.5 it needs about 5 seconds to reach
        // 1.
        mEarthLoadInfo.current += (Time.deltaTime * 0.1f);
        mEarthLoadInfo.current = Mathf.Clamp01(mEarthLoadInfo.current);
        mEarthLoadInfo.currenttip = string.Format("{0}%", (mEarthLoadInfo.current * 100f).ToString("#0.00"));

        if (this.mLoadTemplateError == true)
        {
            // An error still marks the phase over, so the pipeline continues once the bar is full;
            // the alert's handler clears BattleAPI.IsTemplateOK.
            this.mTemplateOver = true;
            GameLocalHelper.JugeException(null,
                                                TextConstant.GetValue(TextConstantName.BTN_NOCARE),
                                                TextConstant.GetValue(TextConstantName.TEMPLATES_TIPS) + sError,
                                                HandleLoadTemplateError);
            this.mLoadTemplateError = false;
        }
    }

    public bool TemplateIsOver()
    {
        // Both conditions are needed: a fast load still waits for the bar to fill, and a full bar
        // still waits for the worker.
        return ((this.mEarthLoadInfo.current >= 1.0f) && (this.mTemplateOver));
    }

    public void TemplateEnd()
    {
        Debuger.Log("LoginMpqEvent.TemplateEnd ");

        mEarthLoadInfo.current = 1.0f;


        if (mMFThread != null)
        {
            mMFThread.StopThread();
            mMFThread.DestroyTimeOutHelper();
            mMFThread = null;
        }

        mTemplateOver = false;

        Debuger.Log("MpqEntity.TemplateEnd Time: " + (Time.time - this.temDone) + "");
        AppUserBehavior.GameBehavior("TemplateEnd " + PlatformMgr.PluginGetUsedMemory().ToString());
    }

    private bool mLoadTemplateError = false;
    private void HandleLoadTemplateError(UIAlertViewNew sender)
    {
        BattleAPI.IsTemplateOK = false;
    }
    /////////////////////////////////////////////////////////////
    EffectController mEffectController;
    /// <summary>
    /// Enables the countdown in UpdateTouchContinue; TouchContinueEnd clears it.
    /// </summary>
    private bool bZimu_1Enable;
    /// <summary>
    /// Seconds the effect runs before the touch-continue phase reports finished; LoadTouchContinue
    /// resets it to 3.
    /// </summary>
    private float mZimu_1During = 3f;

    private bool bTouchContinesOver = false;

    public void LoadTouchContinue()
    {
        NGUIApi.CloseUIPanel((uint)UIPanelID.EarthLoadPanelUI);

        bTouchContinesOver = false;
        mZimu_1During = 3f;
        bZimu_1Enable = true;

        // mEffectController comes from InitEarth, so Enter must have run since the last UnitEarth.
        mEffectController.Play();
    }
    public bool TouchContinueIsOver()
    {
        return bTouchContinesOver;
    }
    public void TouchContinueEnd()
    {
        bZimu_1Enable = false;

        //添加打开CG，在CG创建之前EarthLoad的场景应该是关闭的
        MFUIMgr.OpenUIPanel((uint)UIPanelID.CGPanelUI);
    }
    public void UpdateTouchContinue()
    {
        // The countdown stops once it has gone below zero, leaving bTouchContinesOver set; at 60
        // frames per second the 3 seconds take about 180 frames.
        if (mZimu_1During < 0f)
            return;

        if (bZimu_1Enable == false)
            return;


        if (bZimu_1Enable)
            mZimu_1During -= Time.deltaTime;

        if (mZimu_1During < 0f)
        {
            bTouchContinesOver = true;
        }
    }
    /////////////////////////////////////////////////////////////
    private bool m_bGameUpdaterError = false;

    public void OnGameUpdaterDone()
    {
        if (m_bGameUpdaterError)
            return;

        Debuger.Log("LoginMpqEvent.OnGameUpdaterDone ");

        mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.MPQUPDATERDONE);
        mEarthLoadInfo.currenttip = string.Empty;

        // The updater is destroyed before the flag is raised, so no further callbacks arrive for
        // this run.
        DestoryGameUpdater();

        mMpqOver = true;
    }

    public void OnGameUpdaterValidating()
    {
        // Validation has no measured progress, so the bar is shown full.
        mEarthLoadInfo.current = 1.0f;
        mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.MPQVALDATING);
    }

    public void OnGameUpdaterProgress(long currentdownload, long totaldownload, long downSpeed,
                                        long currentUnzip, long totalUnzip, long unzipSpeed)
    {
        // Progress is ignored while the panel is missing or hidden.
        if (mLoginEarthLoad == null)
            return;

        if (mLoginEarthLoad.gameObject.activeSelf == false)
        {
            return;
        }

        // Download progress is reported until it reaches 1, then unzip progress; for example, 5
        // MiB of 20 MiB at 2,097,152 bytes per second gives current 0.25 and the MB text with
        // speed 2.00 and sizes 5 and 20.
        float up_ret = (float)currentdownload / (float)(totaldownload);
        float unzip_ret = (float)currentUnzip / (float)(totalUnzip);

        if (up_ret < 1.0f)
        {
            mEarthLoadInfo.current = up_ret;

            // The speed unit follows its size: at least 1 MiB per second uses MB, at least 1 KiB
            // uses KB, and anything lower uses bytes; in every branch the sizes are whole MiB by
            // integer division.
            if (downSpeed >= (1024 * 1024))
            {
                mEarthLoadInfo.currenttip = string.Format(TextConstant.GetValue(TextConstantName.MPQDOWNTIPSPROGRESS_M),
                                                                                                    float.Parse((downSpeed / 1024.0f / 1024.0f).ToString("#0.00")),
                                                                                                    (currentdownload) / 1024 / 1024,
                                                                                                    (totaldownload) / 1024 / 1024);
            }
            else if (downSpeed >= 1024)
            {
                mEarthLoadInfo.currenttip = string.Format(TextConstant.GetValue(TextConstantName.MPQDOWNTIPSPROGRESS_K),
                                                                                                    float.Parse((downSpeed / 1024.0f).ToString("#0.00")),
                                                                                                    (currentdownload) / 1024 / 1024,
                                                                                                    (totaldownload) / 1024 / 1024);
            }
            else
            {
                mEarthLoadInfo.currenttip = string.Format(TextConstant.GetValue(TextConstantName.MPQDOWNTIPSPROGRESS_B),
                                                                                                    float.Parse((downSpeed.ToString("#0.00"))),
                                                                                                    (currentdownload) / 1024 / 1024,
                                                                                                    (totaldownload) / 1024 / 1024);
            }

            mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.MPQDOWNTIPS);

        }
        else if (unzip_ret < 1.0f)
        {

            // For example, 30 of 120 units unzipped gives current 0.25 and the tip value 25.00.
            float ff_currentUnzip = ((float)currentUnzip * 1.0f) / (totalUnzip * 1.0f) * 100.0f;
            float ff_currentUnzip_tip = float.Parse(ff_currentUnzip.ToString("#0.00"));

            mEarthLoadInfo.current = unzip_ret;
            mEarthLoadInfo.currenttip = string.Format(TextConstant.GetValue(TextConstantName.MPQDOWNUNZIPTIPSPROGRESS),
                                                                            ff_currentUnzip_tip);
            mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.MPQDOWNUNZIPTIPS);
        }

    }

    /// <summary>
    /// Each error callback raises the flag and shows an alert whose reconnect button runs
    /// HandleGameUpdaterError; with a null exception the callback name is shown in place of a
    /// message.
    /// </summary>
    public void OnGameCreateDirectoryInfoError(Exception e)
    {
        UnityEngine.Debug.LogException(e);
        m_bGameUpdaterError = true;
        GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), e == null ? "OnGameCreateDirectoryInfoError" : e.Message, HandleGameUpdaterError);
    }

    public void OnGameInitError(Exception e)
    {
        UnityEngine.Debug.LogException(e);
        m_bGameUpdaterError = true;
        GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), e == null ? "OnGameInitError" : e.Message, HandleGameUpdaterError);
    }

    public void OnGameUpdaterError(Exception e)
    {
        m_bGameUpdaterError = true;
        GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), e == null ? "OnGameUpdaterError" : e.Message, HandleGameUpdaterError);
    }

    public void OnGameUpdaterNoEnough(Exception e)
    {
        UnityEngine.Debug.LogException(e);
        m_bGameUpdaterError = true;
        // Shows the fixed not-enough text rather than the exception message.
        GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), TextConstant.GetValue(TextConstantName.MPQDOWNERROR_ENOUGH), HandleGameUpdaterError);
    }

    void HandleGameUpdaterError(UIAlertViewNew sender)
    {
        // Removes the VersionAssets file before restarting, so the next updater run does not find
        // it.
        if (File.Exists(ProjectSystem.VersionAssets))
            File.Delete(ProjectSystem.VersionAssets);



        DestoryGameUpdater();

        GameLogic.Instance.QuitMPQ();
        // EnterMPQ is given LocalDone, the value from which MpqEvent.Enter starts MPQBegin, so
        // only the download phase is redone.
        GameLogic.Instance.EnterMPQ(AssetsState.LocalDone);
    }


    /////////////////////////////////////////////////////////////
    public void LoadRes()
    {
        mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.SG_DONE);
        LoginStartLogic mStartLogic = LoginCommon.GetAnim<LoginStartLogic>("GoLoginStartLogic");
        mStartLogic.ShowCGGameObject();

        CamController mCamController = LoginCommon.GetAnim<CamController>("RL_CamController");
        mCamController.FindCamCG();

        // Everything above runs synchronously, so the LoadRes phase completes on the next ABIsOver
        // check.
        mAbOver = true;
    }

    bool mAbOver = false;
    public bool ABIsOver()
    {
        return mAbOver;
    }

    /////////////////////////////////////////////////////////////
    void CreateGameUpdater(string version_text)
    {
        Debuger.Log("[CG][LoginMpqEvent][CreateGameUpdater]");
        AppUserBehavior.GameBehavior("CreateGameUpdater " + PlatformMgr.PluginGetUsedMemory().ToString());
        this.mEarthLoadInfo.tip = TextConstant.GetValue(TextConstantName.MPQINIT);

        GameObject updater = new GameObject("__GameUpdater");
        if (updater != null)
        {
            mGameUpdater = updater.AddComponent<GameUpdater>();
            mGameUpdater.enabled = true;
            this.downloadSize = -1;
            // CheckNeedUpdate returns the byte count to download; onValidDone waits while it is
            // negative and treats 0 as nothing to confirm.
            this.downloadSize = mGameUpdater.CheckNeedUpdate(version_text,PassportConstant.VERSION_ID);
            // The coroutine runs on the updater's own GameObject, so destroying that object in
            // DestoryGameUpdater also stops it.
            mGameUpdater.StartCoroutine(onValidDone(version_text));
        }
    }

    long downloadSize = -1;
    IEnumerator onValidDone(string version_text)
    {
        while (downloadSize < 0)
        {
            yield return new WaitForEndOfFrame();
        }
        if (downloadSize > 0)
        {
            string content = TextConstant.GetValue(TextConstantName.MPQ_UPDATE_TIP);
            // A size of 1024 bytes or more is shown in MB with two decimals; for example,
            // 3,145,728 bytes becomes 3.00MB.
            if (downloadSize >= 1024)
            {
                content = string.Format(content, (downloadSize / 1024.0f / 1024.0f).ToString("#0.00MB"));
            }
            else
            {
                content = string.Format(content, (downloadSize / 1024).ToString("#0KB"));
            }

            // Any connection other than a local area network, including mobile data or no
            // connection, adds the Wi-Fi notice.
            if(UnityEngine.Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                content += "\n\n" + TextConstant.GetValue(TextConstantName.MPQ_UPDATE_WIFI_TIP);
            }

            NGUIApi.ShowAlert(TextConstant.GetValue(TextConstantName.MPQ_UPDATE_TITLE),
                content,
                TextConstant.GetValue(TextConstantName.BTN_COMFIRM), (par) =>
                {
                    // The listener is attached only when the update starts, so progress and error
                    // callbacks reach this entity from then on; cancelling quits the application.
                    this.mGameUpdater.SetListen(this);
                    mGameUpdater.Start_Updater(version_text, PassportConstant.VERSION_ID);
                }, TextConstant.GetValue(TextConstantName.BTN_CANCEL), (par) =>
                {
                    Application.Quit();
                });
        }
        else
        {
            this.mGameUpdater.SetListen(this);
            mGameUpdater.Start_Updater(version_text, PassportConstant.VERSION_ID);
        }
        // Reset so that a later CreateGameUpdater waits for its own CheckNeedUpdate result.
        downloadSize = -1;
    }


    void DestoryGameUpdater()
    {
        if (mGameUpdater != null)
        {
            // The listener is cleared before destruction so no callback reaches this entity from a
            // dying updater.
            mGameUpdater.SetListen(null);
            UnityEngine.Object.Destroy(mGameUpdater.gameObject);
            mGameUpdater = null;
        }
        AppUserBehavior.GameBehavior("DestoryGameUpdater " + PlatformMgr.PluginGetUsedMemory().ToString());
    }

    void HandleVersionAlertEventHandler(UIAlertViewNew sender)
    {
        Debuger.Log("[CG][MpqEntity][HandleVersionAlertEventHandler]start");
        // Retries the whole version step, including resetting mVersionOver.
        VersionBegin();
        Debuger.Log("[CG][MpqEntity][HandleVersionAlertEventHandler]end");
    }



    /// <summary>
    /// Only the version reply is used by this entity; the other SDK callbacks do nothing.
    /// </summary>
    public void OnSdkRegister(bool sucess, string username, string password, string error, DoneFinishHandler done = null)
    {

    }

    public void OnSdkLogin(bool sucess, string username, string password, string error, DoneFinishHandler done = null)
    {


    }

    public void OnSdkServerList(bool sucess, string error)
    {


    }
}
