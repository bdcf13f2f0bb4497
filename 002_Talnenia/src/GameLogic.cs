using System.Collections;
using Talnenia.Net;
using UnityEngine;
using CommonUI.Display;
using CommonUI.Node;
using CommonLang;
using CommonAI;



public class GameLogic : MFMonoBehaviour
{
    //指向单一实例类静态对象的指针   
    public static GameLogic Instance = null;
    public GameLogicEntity mLoginEventEntity;

    public bool bDebug = false;
    public bool bLog = false;
    private bool bMPQ = false;
    private RegistScene mRegistScene = null;
    private bool bLoginRegist = false;
    public bool bGame = false;
    private SceneManager mSceneManager = null;
    public bool bFps = true;
    public bool bLoadFromBin = true;
    public bool bChatGM = true;

    public string Version = string.Empty;
    public U3DLogFactory mU3DLogFactory = new U3DLogFactory();

    public static ServerListResponse m_ServerListResponse = new ServerListResponse();
    public static GameServerLoginResponse m_GameServerLoginResponse = new GameServerLoginResponse();
    public static ServerList m_ServerList = null;
    public static VersionUpdateModel m_VersionUpdateModel = null;

    public GameObject mIOSPlatform;
    public GameObject mAndroidPlugin;
    public GameObject mPcPlatform;
    IPlatform mIPlatform;
    public GameObject mPlatform;

    public TextAsset mResData;
    public static bool bIsLogout = false;

    protected override void MFAwake()
    {
        Instance = this;
        InitSceneManager();
        InitPlatFormManager();
        DontDestroyOnLoad(gameObject);
        mLoginEventEntity = new GameLogicEntity(gameObject.GetInstanceID(), gameObject);
        EntityManager.Instance().RegisterEntity(mLoginEventEntity);

        StartCoroutine(ReloadVersionInfo());
    }

    protected override void MFStart()
    {


    }

    protected override void MFOnEnable()
    {
    }
    protected override void MFOnDisable()
    {
    }
    protected override void MFOnDestroy()
    {
        UninitSceneManager();
        UninitPlatFormManager();
        if (mRegistScene != null)
        {
            mRegistScene.Dispose();
            mRegistScene = null;
        }
    }

    void Update()
    {
        if (mLoginEventEntity != null)
        {
            mLoginEventEntity.Update();
        }
    }

    IEnumerator ReloadVersionInfo()
    {
        Debuger.EnableLog = true;
        yield return 1;
        Debuger.Log("==================== VersionInfo Begin ====================");
        string versiontxt = string.Empty;
        string filePath = Application.streamingAssetsPath + "/" + "versionConfig.txt";
        Debuger.Log("filePath " + filePath);
        bool success = false;

#if (UNITY_STANDALONE || UNITY_EDITOR || UNITY_IOS || UNITY_ANDROID) && (!UNITY_WEBPLAYER)
        {
            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                yield return www;
                Debuger.Log("www" + www.error);
                if (string.IsNullOrEmpty(www.error))
                {
                    success = true;
                    versiontxt = www.text;
                }
                www.Dispose();
                www = null;
            }
            else if (System.IO.File.Exists(filePath))
            {
                versiontxt = System.IO.File.ReadAllText(filePath);
                success = true;
            }
        }
#endif

        if (success)
        {
            BuildProject.BPData.GetInstance().GetBPData(versiontxt);
            this.Version += BuildProject.BPData.GetInstance().BP_PublishCoder + "\n";
            this.Version += BuildProject.BPData.GetInstance().BP_Time + "\n";
            this.Version += BuildProject.BPData.GetInstance().BP_PubilshVersion + "\n";
            this.Version += BuildProject.BPData.GetInstance().BP_Debug + "\n";
            Debuger.Log("[VersionInfo:]" + this.Version);
            bDebug = BuildProject.BPData.GetInstance().BP_Debug;
            bLog = BuildProject.BPData.GetInstance().BP_Log;
            bFps = BuildProject.BPData.GetInstance().BP_Fps;
            bLoadFromBin = BuildProject.BPData.GetInstance().BP_Bin;

            mU3DLogFactory.SetEnable(bLog);
            DisplayNode.UseReferenceCheck = BuildProject.BPData.GetInstance().BP_Debug;
            CommonUI.Display.Image.ReferenceCheck = BuildProject.BPData.GetInstance().BP_Debug;
            Debuger.EnableLog = bLog;
        }
        else
        {
            Debuger.LogError("[Get] " + versiontxt + " [Error] " + versiontxt);
            BuildProject.BPData.GetInstance().BP_Debug = false;
            this.bLog = false;

        }
        Debuger.Log("==================== VersionInfo End ====================");

        AppUserBehavior.GameBehavior("ReloadVersionInfo" + PlatformMgr.PluginGetUsedMemory().ToString());

        TextConstant.DefaultIni(mResData.text);
        mRegistScene = new RegistScene();
    }

    public void EnterMPQ(MpqEntity.AssetsState state)
    {
        Debuger.Log("GameLogic.EnterMPQ ");
        if (bMPQ == true)
        {
            Debuger.LogError("GameLogic.EnterMPQ Repeat Enter MpqEvent");
            return;
        }
        mLoginEventEntity.mMpqEntity.mAssetsState = state;
        mLoginEventEntity.GetFSM().ChangeState(MpqEvent.g_Instance());
        bMPQ = true;
    }

    public void QuitMPQ()
    {
        Debuger.Log("GameLogic.QuitMPQ ");
        bMPQ = false;
    }

    public void EnterRegist(bool isInit, bool isBackToLogin = false)
    {
        Debuger.Log("GameLogic.EnterRegist ");
        if (bLoginRegist == true)
        {
            Debuger.LogError("GameLogic.EnterRegist Repeat Enter LoginRegistEvent");
            return;
        }
        mRegistScene.ChangeResgist();
        LoginRegistEvent.g_Instance().SetInit(isInit);
        LoginRegistEvent.g_Instance().SetBackToLogin(isBackToLogin);
        mLoginEventEntity.GetFSM().ChangeState(LoginRegistEvent.g_Instance());
        bLoginRegist = true;
    }

    public void QuitRegist()
    {
        Debuger.Log("GameLogic.QuitRegist ");
        bLoginRegist = false;
    }

    public void LogoutGame()
    {
        GameLogic.bIsLogout = true;
        StartCoroutine(_LogoutGame());
    }

    public void UpdateRes()
    {
        GameLogic.bIsLogout = false;
        StartCoroutine(_LogoutGame(true));
    }

    IEnumerator _LogoutGame(bool dispose = false)
    {
        MFUIMgr.Dispose();
        if (dispose)
        {
            MFUISystem.Dispose();
        }

        yield return new WaitForEndOfFrame();
        NGUIApi.ShowLoading();
        SDKManager.getInstance().SdkHideFloatButton();

        //清除原来所有数据
        m_ServerList = null;
        QuitGame();
        GameLogic.Instance.QuitRegist();

        yield return new WaitForEndOfFrame();
        //清除所有场景和系统
        yield return StartCoroutine(GameLogic.Instance.mSceneManager.GetSceneManagerhelp().LogoutGame());

        yield return new WaitForEndOfFrame();
        //清除player所有信息跟断开连接
        GameSystem.DisconnectEventHandler();

        yield return new WaitForEndOfFrame();
        if (dispose)
        {
            MFUISystem.Create();
        }

        yield return new WaitForEndOfFrame();
        //登陆界面
        GameLogic.LoadScene(ESCENE.RegistScene, ESCENE.RegistScene.ToString(), string.Empty);
    }

    public void EnterGame()
    {
        Debuger.Log("GameLogic.EnterGame ");
        if (bGame == true)
        {
            Debuger.LogError("GameLogic.EnterGame Repeat Enter GameEvent");
            return;
        }
        GameSystem.InitSystem();
        mLoginEventEntity.GetFSM().ChangeState(RegionEvent.g_Instance());
        bGame = true;
    }

    public void QuitGame()
    {
        Debuger.Log("GameLogic.QuitGame ");
        //deact all event entity
        mLoginEventEntity.GetFSM().ChangeState(LoginNoEvent.g_Instance());
        GameSystem.UnitSystem();
        bGame = false;
    }

    void InitSceneManager()
    {
        if (mSceneManager == null)
        {
            mSceneManager = new SceneManager();
        }
    }
    void UninitSceneManager()
    {
        if (mSceneManager != null)
        {
            mSceneManager = null;
        }
    }

    protected IEnumerator internalLoadScene(ESCENE scenetype, string scenename, string aditivename, bool enforce = false)
    {
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();   // 给给当前界面一个关闭的机会
        if (SceneManager.IsCanLoad())
        {
            if (enforce == true)
            {
                yield return Instance.mSceneManager.LoadScene(scenetype, scenename, aditivename);
            }
            else if (Instance.mSceneManager.CurrentScene == scenetype && Instance.mSceneManager.CurrentSceneName == scenename)
            {
                yield return true;
            }
            else if (Instance.mSceneManager.CurrentScene != scenetype || Instance.mSceneManager.CurrentSceneName != scenename)
            {
                yield return Instance.mSceneManager.LoadScene(scenetype, scenename, aditivename);
            }

            yield return true;
        }
        yield return false;
    }

    public static void LoadScene(ESCENE scenetype, string scenename, string aditivename, bool enforce = false)
    {
        Instance.StartCoroutine(Instance.internalLoadScene(scenetype, scenename, aditivename, enforce));
    }

    public static bool LoadStreamScene(ESCENE scenetype, string scenename, string aditivename, string targetPath)
    {
        if (SceneManager.IsCanLoad())
        {
            if (Instance.mSceneManager.CurrentScene == scenetype && Instance.mSceneManager.CurrentSceneName == scenename)
            {
                return true;
            }
            else if (Instance.mSceneManager.CurrentScene != scenetype || Instance.mSceneManager.CurrentSceneName != scenename)
            {
                return Instance.mSceneManager.LoadStreamScene(scenetype, scenename, aditivename, targetPath);
            }
        }
        return false;
    }

    public static void PlaySceneGBgm(string path, string bgmname)
    {
        Instance.mSceneManager.GetSceneManagerBgm().PlayBgm(path, bgmname);
    }

    public static void PreBattleLoading(float show)
    {
        Instance.mSceneManager.GameSystemLoadPercent(show);
    }

    public static ESCENE CurrentScene
    {
        get { return Instance.mSceneManager.CurrentScene; }
    }

    public static ESCENE EnteringScene
    {
        get { return Instance.mSceneManager.EnteringScene; }
    }

    public static ESCENE LeavingScene
    {
        get { return Instance.mSceneManager.LeavingScene; }
    }

    void InitPlatFormManager()
    {
        mPlatform = (GameObject)Instantiate(mAndroidPlugin);
        mIPlatform = mPlatform.GetComponent<AndroidPlugin>();
        PlatformMgr.mIPlatform = mIPlatform;
    }

    void UninitPlatFormManager()
    {
        if (mPlatform != null)
        {
            Destroy(mPlatform);
        }
        mPlatform = null;
        mIPlatform = null;
        mIOSPlatform = null;
        mAndroidPlugin = null;
        mPcPlatform = null;
    }
}
