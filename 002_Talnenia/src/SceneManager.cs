/*
 * Runs a scene switch as two callback-counted phases. LoadScene or LoadStreamScene records the
 * scene being left and the target, then starts the helper's PrepareLeave coroutine. PrepareLeave
 * hands every registered IScene a PrepareLeaveDone callback, and once all have answered, Leave
 * notifies them and asks the helper to load the level. PrepareEnter, PrepareEnterDone and Enter
 * repeat that pattern for entry, and Enter clears the static m_bChanging flag that blocks new
 * loads. Listener changes are queued and merged under a lock at each phase, and progress is spread
 * over SECTION_COUNT bar sections. SceneManagerBgm lives on the same persistent GameObject and
 * loops a bundled clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneManager
{
	    public const bool TEST_NULL = false;
	
	private ESCENE m_LeavingScene 	= ESCENE.NULL;	//=> 当前正在离开
    private ESCENE m_EnteringScene 	= ESCENE.NULL;	//=> 即将进入
    private ESCENE m_CurrentScene 	= ESCENE.NULL;	//=> 当前正在切换的场景
	
    private string m_SceneName = string.Empty;			//=> 场景前缀
    private string m_AditiveSceneName = string.Empty;	//=> 叠加场景前缀
    private string m_targetPath = string.Empty;
	
    /// <summary>
    /// Registered listeners, read at every phase. AddListener and RemoveListen never touch this
    /// list directly; they queue into the two lists below, which ResultListen merges while the
    /// caller holds the lock on this list.
    /// </summary>
    public static List<IScene> mScenes = new List<IScene>();//=> 需要处理当前场景的IScene集合
    private static List<IScene> mAddScenes = new List<IScene>();
    private static List<IScene> mRemoveScenes = new List<IScene>();
	
	/// <summary>
	/// Counts PrepareLeaveDone callbacks; reset in PrepareLeave and compared with mScenes.Count.
	/// </summary>
	private int mLeavingCount = 0;
    /// <summary>
    /// Static, so every SceneManager instance sees the same flag; set in PrepareLeave, cleared at
    /// the end of Enter, and checked by IsCanLoad, LoadScene and LoadStreamScene.
    /// </summary>
    private static bool m_bChanging = false;			//=> 处于场景切换中
    /// <summary>
    /// Counts PrepareEnterDone callbacks; reset in PrepareEnter and compared with mScenes.Count to
    /// detect that every listener finished.
    /// </summary>
    private static int mEnteringCount = 0;		//=> 场景加载

	/// <summary>
	/// Static, so once created the helper is reused even by another SceneManager instance;
	/// GetSceneManagerhelp creates it lazily.
	/// </summary>
	private static SceneManagerhelp m_SceneManagerhelp;
	private GameObject m_ScenenManagerObject = null;
    #region NGUI
    private static SceneManagerBgm m_SceneManagerBgm;
    private string mTiping = null;
    private List<string> mContents = new List<string>();
    #endregion
    private float timeStamp;
    /// <summary>
    /// Number of equal progress-bar sections; the load methods set 6 for Stage and 5 otherwise, so
    /// the initial 4 applies only before the first load.
    /// </summary>
    protected static int SECTION_COUNT = 4;
    public static void AddListener(IScene scene) { mAddScenes.Add(scene); }				//---> public interface
    public static void RemoveListen(IScene scene) {    mRemoveScenes.Add(scene); }	//---> public interface

    /// <summary>
    /// Applies queued additions first, walking backwards so the newest queued listener is appended
    /// first, then applies removals. A new listener queued for both in the same window is added and
    /// then removed, so it does not stay. Callers hold the lock on mScenes.
    /// </summary>
    private static void ResultListen()
    {
        for( int i = mAddScenes.Count - 1; i >= 0; --i ) { mScenes.Add( mAddScenes[i] ); }
        mAddScenes.Clear();
		
		for( int i = mRemoveScenes.Count - 1; i >= 0; --i ) { mScenes.Remove( mRemoveScenes[i] ); }
        mRemoveScenes.Clear();
    }
	/// <summary>
	///  属性接口
	/// </summary>
    private float sysRealPercent = 0;
    /// <summary>
    /// battleRealPercent is the share set by GameSystemLoadPercent and sysRealPercent the share
    /// from ShowRealProgress; the bar always shows their sum.
    /// </summary>
    private float battleRealPercent = 0;

    /// <summary> get accessor for LeavingScene </summary>
    public ESCENE LeavingScene { get { return m_LeavingScene; } }
    /// <summary> get accessor for EnteringScene </summary>
    public ESCENE EnteringScene { get { return m_EnteringScene; } }
    /// <summary>  get accessor for CurrentScene </summary>
    public ESCENE CurrentScene{ get{ return m_CurrentScene; } }

    public string CurrentSceneName
    {get { return m_SceneName; }}

    public static bool IsCanLoad()
    {
        if (m_bChanging) { return false; }
        return true;
    }

	/// <summary>
	/// <para>切换场景相关的初始化工作，清空数据</para>
	/// <para>加载场景</para>
	/// <para>预处理场景下需要处理的Entering，Leaving数据</para> 
	/// </summary>
    /// <param name="scenetype">进入场景类型</param>
	/// <param name="scenename">载入场景前缀，并通过前缀加载相应的场景内容（音效 贴图）</param>
	/// <param name="aditivename">静态资源名称</param>
	/// <returns></returns>
    public bool LoadScene(ESCENE scenetype, string scenename, string aditivename )
    {
        this.timeStamp = Time.realtimeSinceStartup;
        this.timeStamp = this.StampTime(this.timeStamp, "\n===================== SceneManager.LoadScene Begin =====================");
        // Rejects a second load while a switch is in progress, logging the current leaving and
        // entering pair.
        if (m_bChanging)
        {
            Debuger.LogError("LoadScene is Changing From " + m_LeavingScene.ToString() + " to " + m_EnteringScene.ToString());
            return false;
        }
        else
        {
            AppUserBehavior.GameBehavior("SceneManager.LoadScene   " + m_LeavingScene.ToString() + " to " + m_EnteringScene.ToString() + " " + PlatformMgr.PluginGetUsedMemory().ToString());
            Time.timeScale = 1.0f;
            // The previous target becomes the scene being left; a call rejected during a switch
            // leaves both untouched.
            m_LeavingScene = m_EnteringScene;
            m_EnteringScene = scenetype;
            m_SceneName = scenename;
            m_AditiveSceneName = aditivename;

            // Stage loads get one more progress section, 6 instead of 5, so each section covers a
            // sixth of the bar.
            if (scenetype == ESCENE.Stage)
            {SECTION_COUNT = 6;}
            else { SECTION_COUNT = 5;}

            // The switch continues asynchronously; returning true only means it was started.
            GetSceneManagerhelp().StartCoroutine(GetSceneManagerhelp().PrepareLeave());
            return true;
        }
    }
    public bool LoadStreamScene(ESCENE scenetype, string scenename, string aditivename, string targetPath)
    {
        this.timeStamp = Time.realtimeSinceStartup;
        this.timeStamp = this.StampTime(this.timeStamp, "\n===================== SceneManager.LoadStreamScene ===================== ");
        if (m_bChanging)
        {
            Debuger.LogError("LoadScene is Changing From " + m_LeavingScene.ToString() + " to " + m_EnteringScene.ToString());
            return false;
        }
        else
        {
            AppUserBehavior.GameBehavior("SceneManager.LoadStreamScene   " + m_LeavingScene.ToString() + " to " + m_EnteringScene.ToString() + " " + PlatformMgr.PluginGetUsedMemory().ToString());
            // Builds the bundle path as targetPath directly followed by scenename and the .unity3d
            // extension, with no separator added.
            string strTargetPath = string.Format("{0}{1}.unity3d", targetPath, scenename);

            // Drops everything up to and including the first occurrence of the platform prefix, so
            // File.Exists checks only the part after it.
            int index = strTargetPath.IndexOf(ProjectSystem.PrefixPlatform);
            if (index != -1)
            {
                strTargetPath = strTargetPath.Substring(index + ProjectSystem.PrefixPlatform.Length);
            }

            if (System.IO.File.Exists(strTargetPath) == false)
            {
                Debuger.LogError("LoadStreamScene Can Not Exist " + strTargetPath);
            }
            else
            {
                Debuger.Log("strTargetPath01: " + strTargetPath);

                Time.timeScale = 1.0f;
                Debuger.Log("scenename:" + scenename + "\t aditivename:" + aditivename + "\t targetPath:" + targetPath);

                m_LeavingScene = m_EnteringScene;
                // The target is always Region whatever scenetype is; scenetype only chooses the
                // section count, and Leave uses Region to call LoadRegionLevel with m_targetPath.
                m_EnteringScene = ESCENE.Region;
                m_SceneName = scenename;
                m_AditiveSceneName = aditivename;
                m_targetPath = targetPath;

                if (scenetype == ESCENE.Stage)
                { SECTION_COUNT = 6; }
                else { SECTION_COUNT = 5; }

                GetSceneManagerhelp().StartCoroutine(GetSceneManagerhelp().PrepareLeave());
                return true;
            }
        }
        // Reached only when the bundle file is missing. The targets are cleared even though this
        // call had not changed them, so the previous switch's targets are lost too.
        m_LeavingScene = ESCENE.NULL;
        m_EnteringScene = ESCENE.NULL;
        m_SceneName = String.Empty;
        m_AditiveSceneName = String.Empty;

        return false;
    }
    public void ShowAddLoading(float show) //=> UI
    {
        NGUIApi.SetProgressPercentage(show, false);
        NGUIApi.SetProgressTip(mTiping);
    }

    /// <summary>
    /// Fills the tip list once from the LoadingTipCsv table; later calls return at once, and a
    /// missing table leaves the list empty, so FreshLoadingTip shows nothing new.
    /// </summary>
    private void LoadingTips()
    {
        if (mContents.Count != 0) { return; }
        if (ItemManager.getInstance.LoadingTipCsvMap == null) { return; }

        mContents.Clear();
		foreach (LoadingTipCsv ltc in ItemManager.getInstance.LoadingTipCsvMap.Values)
        {
            mContents.Add(ltc.tipsTextLang);
        }
    }

    #region 进出： Prepare -> Enter -> Prepare -> Leave
    /// <summary>
    /// 1,添加逻辑处理消息
    /// 2,读取loading界面
    /// </summary>
    //**场景第一阶段 加载.ASset
    public void PrepareEnter()
    {
        Debuger.Log("SceneManager.PrepareEnter");
        AppUserBehavior.GameBehavior("SceneManager.PrepareEnter  " + m_SceneName + " " + PlatformMgr.PluginGetUsedMemory().ToString());
        this.LoadingTips(); //LoadingTips
        mEnteringCount = 0;
        // The emptiness test sees only merged listeners; if only queued additions exist, Enter
        // merges and notifies them without a prepare step.
        if (mScenes.Count != 0)
        {
            lock (mScenes)
            {
                ResultListen();
                this.timeStamp = Time.realtimeSinceStartup;
                foreach (IScene nextScene in mScenes)
                {
                    // Enter runs only when the callback count equals mScenes.Count, so a listener
                    // that never calls PrepareEnterDone stalls the switch.
                    nextScene.HandlePrepareEnterScene(this, this.PrepareEnterDone);
                }
            }
            this.timeStamp = this.StampTime(this.timeStamp, "scene.HandlePrepareEnterScene ");
        }
        else { this.Enter(); }
        this.timeStamp = this.StampTime(this.timeStamp, "SceneManager.PrepareEnter");
    }
    /// <summary>
    /// 当场景需要处理的消息完成回调句柄
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="percent"></param>
    //**场景第一阶段 加载.ASset 回调
    public void PrepareEnterDone(IScene scene, float percent)
    {
        mEnteringCount++;
        Debuger.Log("SceneManager.PrepareEnterDone " + mEnteringCount + " " + mScenes.Count);
        // Entry preparation fills section 4. With SECTION_COUNT 5 and 2 of 4 listeners done, the
        // bar shows 0.6 + 0.1 = 0.7 plus any battle share.
        this.ShowRealProgress((float)mEnteringCount / mScenes.Count, 4);

        if (mEnteringCount != mScenes.Count){ return; }
        this.Enter();
    }
    // 进入场景
    //**共享属性
    private void Enter()
    {
        // WaitFrame goes back to 1 here after PrepareLeave set it to 0.
        Debuger.Log("SceneManager.Enter: " + m_EnteringScene.ToString()); AssetBundleUti.WaitFrame = 1;
        m_CurrentScene = m_EnteringScene;

        this.timeStamp = Time.realtimeSinceStartup;
        lock (mScenes)
        {
            ResultListen();
            //**场景第二阶段
            foreach (IScene preScene in mScenes) 
            {
                preScene.HandleOnEnterScene(this); 
            }
        }

        GetSceneManagerhelp().StartCoroutine(GetSceneManagerhelp().MaskEnter(m_CurrentScene));
        // Cleared after MaskEnter is started, so a new load is allowed from here on even while
        // that coroutine still runs.
        m_bChanging = false;
    }


    /// <summary>
    /// 场景离开，1.清空场景相关的消息队列，2.恢复公共的处理消息
    /// 其他相关的清空工作，包括窗口界面的销毁，网络的断开连接，对WIndow界面的一些销毁方法
    /// </summary>
    // 场景跳转前的处理，声音层析，界面卸载，内存清理，
    //**场景第一阶段 清理
    public void PrepareLeave()
    {
        Debuger.Log("SceneManager.PrepareLeave: " + mScenes.Count);
        // Set first so IsCanLoad and new load calls are refused from this point until Enter.
        m_bChanging = true;

        m_CurrentScene = ESCENE.NULL;
        Time.timeScale = 1.0f;        
        AssetBundleUti.WaitFrame = 0;

        // Picks a random tip for the loading bar; on the first switch the list is still empty,
        // because LoadingTips fills it only in PrepareEnter.
        this.FreshLoadingTip();
        mLeavingCount = 0;

        MFUIMgr.Dispose(); this.timeStamp = this.StampTime(this.timeStamp, "MFUIMgr.Dispose()");
        GetSceneManagerBgm().StopBgm();this.timeStamp = this.StampTime(this.timeStamp, "GetSceneManagerBgm().StopBgm()");

        if (mScenes.Count != 0)
        {
            lock (mScenes)
            {//**场景第二阶段
                ResultListen();
                foreach (IScene scene in mScenes)
                {
                    // Each listener gets PrepareLeaveDone and must call it back; Leave runs only
                    // when every one has done so.
                    scene.HandlePrepareLeaveScene(this, this.PrepareLeaveDone);
                }
            }
            this.timeStamp = this.StampTime(this.timeStamp, "scene.HandlePrepareLeaveScene(this, PrepareLeaveDone)");
        }
        else { Leave(); }
    }

    /// <summary>
    /// 当场景需要处理的消息完成回调句柄
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="percent"></param>
    public void PrepareLeaveDone(IScene scene, float percent)
    {
        mLeavingCount++;
        Debuger.Log("SceneManager.PrepareLeaveDone " + mLeavingCount + " " + mScenes.Count);
        // Leave preparation fills section 1. With 3 listeners and SECTION_COUNT 5, the second
        // callback shows (2/3)/5, about 0.13.
        this.ShowRealProgress((float)mLeavingCount / mScenes.Count, 1);

        if (mLeavingCount != mScenes.Count) { return; }
        this.Leave();
    }
    private void Leave()
    {
        Debuger.Log("SceneManager.Leave: " + LeavingScene.ToString());
        this.timeStamp = Time.realtimeSinceStartup;
        //场景第二预备阶段
        lock (mScenes)
        {
            ResultListen();
            foreach (IScene scene in mScenes) { scene.HandleOnLeaveScene(this); }
        }
        this.timeStamp = this.StampTime(this.timeStamp, "scene.HandleOnLeaveScene(this)");

        //*场景第三阶段
        if (EnteringScene == ESCENE.Region)
        {
            GetSceneManagerhelp().LoadRegionLevel(m_SceneName, m_AditiveSceneName, m_targetPath);
        }
        else
        {
            GetSceneManagerhelp().LoadLevel(m_SceneName, m_AditiveSceneName);
        }
    }
    #endregion

    // 获取logic和view的顶级节点
    public SceneManagerhelp GetSceneManagerhelp()
    {
        // Created on first use; the GameObject is kept across level loads, so the helper and its
        // coroutines persist across switches.
        if(m_SceneManagerhelp != null)
        {
            return m_SceneManagerhelp;
        }

        if (m_ScenenManagerObject == null)
        {
            m_ScenenManagerObject = new GameObject("__SceneManager");
            GameObject.DontDestroyOnLoad(m_ScenenManagerObject);
        }

        m_SceneManagerhelp = m_ScenenManagerObject.AddComponent(typeof(SceneManagerhelp)) as SceneManagerhelp;
        // Gives the helper a reference back to this manager.
        m_SceneManagerhelp._SceneManager = this;

        return m_SceneManagerhelp;
    }

    /// <summary>
    /// 背景音乐接口
    /// </summary>
    /// <returns></returns>
    public SceneManagerBgm GetSceneManagerBgm()
    {
        // Shares the __SceneManager object with the helper, creating it if the helper has not.
        if (m_SceneManagerBgm != null) { return m_SceneManagerBgm; }
        if (m_ScenenManagerObject == null)
        {
            m_ScenenManagerObject = new GameObject("__SceneManager");
            GameObject.DontDestroyOnLoad(m_ScenenManagerObject);
        }

        m_SceneManagerBgm = m_ScenenManagerObject.AddComponent(typeof(SceneManagerBgm)) as SceneManagerBgm;
        return m_SceneManagerBgm;
    }
    public void FreshLoadingTip()
    {
        if (mContents.Count == 0) { return; }
        // Range with int arguments excludes the upper bound, so index is always a valid position
        // in mContents.
        int index = UnityEngine.Random.Range(0, mContents.Count);
        mTiping = mContents[index];
        NGUIApi.SetProgressTip(mTiping);
    }
    /// <summary>
    /// 当前进度进度比
    /// 系统总的进度比，当前比 + 战斗的进度
    /// 一次读取
    /// </summary>
    /// <param name="percent"></param>
    /// <param name="seciton"></param>
    /// <returns></returns>
    protected internal bool ShowRealProgress(float percent, int seciton)
    {
        // Maps a 0..1 progress within a section onto the whole bar: section n starts at
        // (n-1)/SECTION_COUNT and spans 1/SECTION_COUNT. With 5 sections, section 1 at 1.0 gives
        // 0.2.
        float a = percent / SECTION_COUNT;
        float b = ((float)(seciton - 1)) / SECTION_COUNT;
        sysRealPercent =  b +  a;
        return NGUIApi.SetProgressPercentage(sysRealPercent + battleRealPercent, false);
    }

    public void GameSystemLoadPercent(float percent)
    {
        // Scaled to one section, so a full battle load adds 1/SECTION_COUNT on top of the system
        // share.
        battleRealPercent = percent / SECTION_COUNT;
        NGUIApi.SetProgressPercentage(sysRealPercent + battleRealPercent, false);
    }

    public class ABSceneDataCell
    {
        public int times = 0;
        public string name = string.Empty;
        public ABDataScene data = null;
    }
    public class ABSceneDataCellCompare : System.Collections.Generic.IComparer<ABSceneDataCell>
    {
        /// <summary>
        /// Orders by ascending times; equal times return -1 rather than 0, and a null on either
        /// side compares as equal.
        /// </summary>
        public int Compare(ABSceneDataCell x, ABSceneDataCell y)
        {
            if (x == null || y == null) { return 0; }
            return ((x.times > y.times) ? 1 : -1);
        }
    }
    static ABDataScene dataScene = null;
    /// <summary>
    /// Only one scene data is kept, and a new call replaces the stored one. Static batching
    /// combines the scene root, and every transform under nav, itself included, moves to layer 13.
    /// </summary>
    public void AddScene(string name, ABDataScene data)
    {
        if (data == null) { return; }
        dataScene = data;
        Debuger.Log("SceneManager.AddScene " + name + " " + dataScene);
        StaticBatchingUtility.Combine(dataScene.scene);

        Transform[] transforms = dataScene.nav.GetComponentsInChildren<Transform>();
        foreach (Transform transform in transforms)
        {
            transform.gameObject.layer = 13;
        }
    }
    /// <summary>
    /// Ignores name and returns the single stored data, or null after CleanByScene.
    /// </summary>
    public ABDataScene GetData(string name)
    {
        return dataScene;
    }
    public void SetScene(string name)
    {
        // Does nothing if no data was added; otherwise activates both the scene and nav roots.
        if (dataScene == null) { return; }
        dataScene.scene.SetActive(true);

        dataScene.nav.SetActive(true);
    }

    // 场景中环境贴图的使用
    public void AddLight()
    {
        if(dataScene != null)
        {
            Texture2D lightmap = dataScene.lightmap;
			if (lightmap != null) {
				SceneEnviron.SetLightMap(lightmap);
			}
        }
    }
    /// <summary>
    /// Static, so it clears the data shared by all instances; it disposes the data through ABData
    /// and drops the reference, so GetData then returns null.
    /// </summary>
    public static void CleanByScene()
    {
        if(dataScene != null)
        {
            ((ABData)dataScene).Dispose();
            dataScene = null;
        }
    }

    /// <summary>
    /// Logs the seconds elapsed since begintime to five decimals and returns the current time, so
    /// chained StampTime calls log each step's own duration.
    /// </summary>
    protected internal float StampTime(float begintime, string content)
    {
        AppUserBehavior.GameBehavior("[time:]" + (Time.realtimeSinceStartup - begintime).ToString("f5") + "\t\t" + content);
        return Time.realtimeSinceStartup;
    }
}

/// <summary>
/// 背景音乐添加为场景脚本的游离组件
/// </summary>
public class SceneManagerBgm : MFMonoBehaviour
{
    private AssetBundleEditor.ABLoad ab = null;
    private AudioSource mAsGgm;

    protected override void MFStart()
    {
        base.MFStart();
    }
    /// <summary>
    /// Coroutines are stopped first so a pending CallBack cannot reach BgmDone after the source is
    /// destroyed; then the AudioSource and the loader are released.
    /// </summary>
    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
        this.StopAllCoroutines();
        this.UnloadBgm();
        if (ab != null) { ab.Dispose(); ab = null; }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayBgm(string path, string name)
    {
        // The path is StreamingAssets, path, name and the sound suffix concatenated with no
        // separators.
        string url = ProjectSystem.StreamingAssets + path + name + ProjectSystem.SoundPrefix;
        // Any previous loader is disposed before a new one starts; a CallBack still running for it
        // keeps its own reference.
        if (ab != null) { ab.Dispose(); ab = null; }

        ab = new AssetBundleEditor.ABLoadFile(0, true);
        StartCoroutine(this.CallBack(ab, url, name, typeof(AudioClip), AssetBundleEditor.ABDataType.LocalFile));
    }
    public void Mute(bool mute)
    {
        if (mAsGgm == null) { return; }
        mAsGgm.mute = mute;
    }
    public void StopBgm()
    {
        if (mAsGgm != null)
        {
            mAsGgm.Stop();
            mAsGgm.clip = null;
        }
        // Keeps the AudioSource for reuse; only UnloadBgm destroys it.
        if (ab != null) { ab.Dispose(); ab = null; }
    }
    private void BgmDone(AudioClip res)
    {
        if (mAsGgm == null)
        {
            mAsGgm = gameObject.AddComponent<AudioSource>();
            // Mute follows the music option only when the source is first created; later changes
            // go through Mute, which does nothing until the source exists.
            mAsGgm.mute = !OptionsSystem.Option.Music;
        }
        mAsGgm.clip = res;
        mAsGgm.loop = true;
        mAsGgm.Play();
    }
    private void UnloadBgm()
    {
        if (mAsGgm != null)
        {
            UnityEngine.GameObject.DestroyObject(mAsGgm);
            mAsGgm = null;
        }
    }
    public IEnumerator CallBack(AssetBundleEditor.ABLoad mAB, string url, string resname, System.Type type, AssetBundleEditor.ABDataType abtype)
    {
        // Waits for SoundUtility.Clear, then for the loader, then polls IsWWW once per frame
        // before reading the result.
        yield return StartCoroutine(SoundUtility.Clear());
        mAB.Create(url);
        yield return StartCoroutine(mAB.Waiting());
        while (true)
        {
            if (mAB.IsWWW() == true) { break; }
            yield return 0;
        }

        if (mAB.Error() == true)
        {
            Debuger.LogError(mAB.GetErrorMsg());
        }
        else if (typeof(AudioClip) == type)
        {
            AudioClip ac = (mAB.Load(resname)) as AudioClip;
            if (ac != null)
            {
                while (true)
                {
                    // Waits frame by frame until the clip is ready, so BgmDone receives a clip
                    // that can play.
                    if (ac.isReadyToPlay) { break; }
                    yield return 0;
                }
                ac.name = resname;
                mAB.Pair(resname, ac, type);

                BgmDone(ac);
                if (mAB.GetAb() != null) { mAB.GetAb().Unload(false); }
                mAB = null;
            }
            else
            {
                // Reached when the loaded object is missing or is not an AudioClip.
                Debuger.LogError("Load " + resname + " in " + url);
            }
        }
    }
}
