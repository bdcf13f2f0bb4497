/************
 * 场景管理的帮助类
 * 
 * ************/
using UnityEngine;
using System.Collections;
using Talnenia;
using AssetBundleEditor;
using CommonUI.UI;

/// <summary>
/// MonoBehaviour that runs the scene switching coroutines for the SceneManager in _SceneManager,
/// timing each step through its StampTime.
/// </summary>
public class SceneManagerhelp : MFMonoBehaviour
{
    //获得场景管理类成员
    public SceneManager _SceneManager;

    // 6 方式Wait一个Frame，改进Loading性能
    private int FastWait;

    protected override void MFStart()
    {
        base.MFStart();

    }

    private void Update()
    {
    }


    /// <summary>
    /// Stops the loading coroutines before dropping _SceneManager; in this order, no running step
    /// can call StampTime on the nulled reference.
    /// </summary>
    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();

        StopAllCoroutines();
        _SceneManager = null;
    }

    //------------------------------------------------------------------------
    //资源释放处理
    void OnApplicationPause(bool pauseStatus)
    {
        Debuger.Log("AppUserBehavior.OnApplicationPause " + pauseStatus);
        // Only a pause (true) frees unused assets; resuming does nothing.
        if (pauseStatus == true)
        {
            StartCoroutine(this.UnloadUnused());
        }
    }

    //------------------------------------------------------------------------
    //在登陆界面点击登陆的时候用通知加载场景
    public void LoadRegionLevel(string name, string aditivename, string targetPath)
    {
        AppUserBehavior.GameBehavior("SceneManagerhelp.LoadRegionLevel " + name + " " + PlatformMgr.PluginGetUsedMemory());
        StartCoroutine(RegionLoading(name,aditivename,targetPath));
    }

    /// <summary>
    /// Order: reset lightmaps and per-scene sound, managers and bundles, switch to the Empty scene,
    /// clear the cache, free unused assets, release the previous bundle, download the region
    /// bundle, load its scene, then set up scene data and call PrepareEnter.
    /// </summary>
    private IEnumerator RegionLoading(string name, string aditivename, string targetPath)
    {

        //加载大世界资源
        AppUserBehavior.GameBehavior("SceneManagerhelp.RegionLoading ");

        // Each StampTime call gets the previous stamp and a label, and its return value is stored
        // as the start of the next timed step.
        timeStamp = Time.realtimeSinceStartup;
        SceneEnviron.ResetLightMap();
        timeStamp = _SceneManager.StampTime(timeStamp, "SceneEnviron.ResetLightMap");
        //释放音源
        TALMERASoundManager.CleanByScene();
        timeStamp = _SceneManager.StampTime(timeStamp, "MFUISoundManager.Clean");

        //释放场景资源
        SoundUtility.Reload();
        timeStamp = _SceneManager.StampTime(timeStamp, "SoundUtility.Reload");

        SceneManager.CleanByScene();
        timeStamp = _SceneManager.StampTime(timeStamp, "MFUISoundManager.Clean");

        //       释放脚本
        Assembler.GetInstance().CleanByScene();
        timeStamp = _SceneManager.StampTime(timeStamp, "Assembler.GetInstance().Clean");

        AssetBundleUti.CleanByScene();
        timeStamp = _SceneManager.StampTime(timeStamp, "AssetBundleUti.CleanByScene");

        // FastWait is never assigned, so it stays 0; yielding it from a Unity coroutine waits one
        // frame.
        yield return FastWait;




        // Switching to the Empty scene before UnloadUnused leaves the outgoing scene's assets
        // unreferenced so they can be freed.
        Application.LoadLevel("Empty");
        timeStamp = _SceneManager.StampTime(timeStamp, "Application.LoadLevel(/\"Empty/\") ");


        // 清缓存
        Caching.CleanCache();
        timeStamp = _SceneManager.StampTime(timeStamp, "Caching.CleanCache ");

        yield return StartCoroutine(this.UnloadUnused());
        timeStamp = _SceneManager.StampTime(timeStamp, "UnloadUnused");

        // For example, targetPath "bundles/" and name "City" give "bundles/City.unity3d".
        string strTargetPath01 = string.Format("{0}{1}.unity3d", targetPath, name);

        // Unload(true) also destroys objects loaded from the previous bundle, which is acceptable
        // here because the old scene has already been replaced by Empty.
        if (www != null)
        {
            if (www.assetBundle != null)
            {
                www.assetBundle.Unload(true);
            }

            www.Dispose();
            www = null;
        }

        yield return FastWait;

        // LoadFromCacheOrDownload needs the caching system to be ready, so this polls once a frame
        // until it is.
        while (Caching.ready == false)
            yield return null;

		// Version 0 is passed on every call.
		www = WWW.LoadFromCacheOrDownload(strTargetPath01, 0);
        // A null WWW only logs; the coroutine then carries on to the scene setup and PrepareEnter
        // below.
        if (www == null)
        {
            Debuger.LogError("LoadFromCacheOrDownload Error: " + strTargetPath01);
        }
        else
        {
            timeStamp = _SceneManager.StampTime(timeStamp, "LoadFromCacheOrDownload " + strTargetPath01);

            yield return www;
            // A download error disposes the WWW and ends the coroutine, so SceneLoad and
            // PrepareEnter are never reached for this request.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debuger.LogError(www.error);
                www.Dispose();
                www = null;
                yield break;
            }
            else
            {
                while (true)
                {
                    if (www.isDone)
                    {
                        break;
                    }
                    _SceneManager.ShowRealProgress(www.progress, 2); // 显示真实进度
                    yield return FastWait;
                }

                // The bundle is kept loaded until after Application.LoadLevel(name), since the
                // scene is loaded from it.
                www.assetBundle.LoadAll();




                timeStamp = _SceneManager.StampTime(timeStamp, "LoadAll");

                Application.LoadLevel(name);
                timeStamp = _SceneManager.StampTime(timeStamp, "Application.LoadLevel " + name);

                yield return FastWait;

                timeStamp = _SceneManager.StampTime(timeStamp, "MFResources.LoadGameObject ");
                yield return FastWait;

                if (www != null)
                {
                    if (www.assetBundle != null)
                    {
                        // Unload(false) frees the bundle data but keeps objects already loaded, so
                        // the new scene's content survives, unlike the Unload(true) used on the
                        // previous bundle.
                        www.assetBundle.Unload(false);
                    }

                    www.Dispose();
                    www = null;
                }
                timeStamp = _SceneManager.StampTime(timeStamp, "www.assetBundle.Unload(false)");
                yield return FastWait;
            }
        }

        timeStamp = _SceneManager.StampTime(timeStamp, "UnloadUnused");
        RegionMapMgr.EnableSoundEffect(OptionsSystem.Option.Sound,OptionsSystem.Option.IsFirstLogin);

        // If the scene data is already registered, SceneLoad selects it at once; otherwise
        // _SceneLoad fetches the .assetBundles file, registers it and then selects it.
        if (!SceneLoad(name))
        {
           yield return StartCoroutine(_SceneLoad(name));
        }


        timeStamp = _SceneManager.StampTime(timeStamp, "SceneLoad");

        _SceneManager.PrepareEnter();
    }

    //------------------------------------------------------------------------
    //在进入流程的时候用通知加载场景
    public void LoadLevel(string name, string aditivename)
    {
        AppUserBehavior.GameBehavior("SceneManagerhelp.LoadLevel " + name + " "+PlatformMgr.PluginGetUsedMemory());
        StartCoroutine(Loading(name, aditivename));
    }

    /// <summary>
    /// Same cleanup as RegionLoading, but the previous bundle is released before the Empty switch,
    /// and name is loaded with Application.LoadLevel without fetching any bundle, so Unity must
    /// already be able to load it.
    /// </summary>
    private IEnumerator Loading(string name, string aditivename)
    {

        AppUserBehavior.GameBehavior("SceneManagerhelp.Loading ");

        timeStamp = Time.realtimeSinceStartup;

        yield return FastWait;

        timeStamp = _SceneManager.StampTime(timeStamp, "SceneManagerhelp.Loading");
        SceneEnviron.ResetLightMap();
        timeStamp = _SceneManager.StampTime(timeStamp, "SceneEnviron.ResetLightMap");
        //释放音源
        TALMERASoundManager.CleanByScene();
        timeStamp = _SceneManager.StampTime(timeStamp, "MFUISoundManager.Clean");

        //释放场景资源
        SoundUtility.Reload();
        timeStamp = _SceneManager.StampTime(timeStamp, "SoundUtility.Reload()");

        SceneManager.CleanByScene();
        timeStamp = _SceneManager.StampTime(timeStamp, "MFUISoundManager.Clean");

        //       释放脚本
        Assembler.GetInstance().CleanByScene();
        timeStamp = _SceneManager.StampTime(timeStamp, "Assembler.GetInstance().Clean(");

        AssetBundleUti.CleanByScene();
        timeStamp = _SceneManager.StampTime(timeStamp, "AssetBundleUti.CleanByScene()");

        yield return FastWait;

         // Releasing the stored bundle here also clears the WWW kept by a previous RegionLoading.
         if (www != null)
         {
             if (www.assetBundle != null)
             {
                 www.assetBundle.Unload(true);
             }
       
             www.Dispose();

             www = null;
         }
         timeStamp = _SceneManager.StampTime(timeStamp, "www.assetBundle.Unload(true)");



        Application.LoadLevel("Empty");
        timeStamp = _SceneManager.StampTime(timeStamp, "Application.LoadLevel(/\"Empty/\") ");


        // 清缓存
        Caching.CleanCache();
        timeStamp = _SceneManager.StampTime(timeStamp, "Caching.CleanCache ");



        yield return StartCoroutine(this.UnloadUnused());
        timeStamp = _SceneManager.StampTime(timeStamp, "UnloadUnused");






        Application.LoadLevel(name);
        timeStamp = _SceneManager.StampTime(timeStamp, "Application.LoadLevel " + name);

        timeStamp = _SceneManager.StampTime(timeStamp, "SceneManagerhelp.UnloadUnused ");
        RegionMapMgr.EnableSoundEffect(OptionsSystem.Option.Sound,OptionsSystem.Option.IsFirstLogin);
        timeStamp = _SceneManager.StampTime(timeStamp, "RegionMapMgr.EnableSoundEffect");
        // With a null or empty aditivename, no scene data is selected and AddLight is skipped, but
        // PrepareEnter still runs.
        if (!string.IsNullOrEmpty(aditivename))
        {
            if (!SceneLoad(aditivename))
            {
                yield return StartCoroutine(_SceneLoad(aditivename));
            }
            timeStamp = _SceneManager.StampTime(timeStamp, "SceneLoad " + aditivename);
        }
        timeStamp = _SceneManager.StampTime(timeStamp, "StartCoroutine(SceneLoad(aditivename))");

        _SceneManager.PrepareEnter();
    }

    //------------------------------------------------------------------------
    //释放资源
    public IEnumerator UnloadUnused()
    {
        // timeStamp is one field shared by every coroutine in this class, so starting this
        // alongside another coroutine resets that coroutine's timing base.
        timeStamp = Time.realtimeSinceStartup;
        AsyncOperation load = Resources.UnloadUnusedAssets();
        // Polls the AsyncOperation once a frame and ends only when it reports done.
        while (true)
        {
            if (load.isDone)
            {
                break;
            }
            yield return null;
        }
        timeStamp = _SceneManager.StampTime(timeStamp, "Resources.UnloadUnusedAssets ");
    }
    //------------------------------------------------------------------------
    //加载场景使用，脚本组件都要使用这个函数
    void OnLevelWasLoaded(int level)
    {
        Debuger.Log("SceneManagerhelp.OnLevelWasLoaded.Debuger.Log " + Application.loadedLevelName + " level " + level);
    }

    //------------------------------------------------------------------------
    //点击传送和进入战斗，传送门时处理的那些，这个是准备离开当前场景
    public IEnumerator PrepareLeave()
    {
        // Hides the SDK floating button and every UI layer except GongGao, shows the loading view,
        // then lets the SceneManager prepare to leave.
        timeStamp = Time.realtimeSinceStartup;
        SDKManager.getInstance().SdkHideFloatButton();
        timeStamp = _SceneManager.StampTime(timeStamp, "SDKManager.getInstance().SdkHideFloatButton");
        if (MFUISystem.UIStage != null)
        {
            foreach (UILayer l in System.Enum.GetValues(typeof(UILayer)))
            {
                if (UILayer.GongGao != l)
                {
                    CommonUI.Node.DisplayNode disNode = MFUISystem.UIStage.GetLayer(l);
                    // GetLayer can return null for a layer value, and such layers are skipped.
                    if (disNode != null)
                    {
                        disNode.Visible = false;
                    }
                }
            }
        }
        timeStamp = _SceneManager.StampTime(timeStamp, "MFUISystem.UIStage != null");

        NGUIApi.ShowLoading();

        timeStamp = _SceneManager.StampTime(timeStamp, "NGUIApi.ShowLoading()");

        _SceneManager.PrepareLeave();
        timeStamp = _SceneManager.StampTime(timeStamp, "_SceneManager.PrepareLeave");

        // Yields one frame, so a caller that yields this coroutine resumes on the next frame.
        yield return null;
    }

    //------------------------------------------
    //点击传送和战斗，传送门时处理的那些，这个是进入某个场景
    public IEnumerator MaskEnter(ESCENE scene)
    {
        timeStamp = Time.realtimeSinceStartup;
        { // 显示进度条
            timeStamp = _SceneManager.StampTime(timeStamp, "Before NGUIApi.SetProgressPercentage(1, false)");
            // Only Region and Stage wait, polling once a frame until SetProgressPercentage(1,
            // false) returns true.
            if (scene == ESCENE.Region || scene == ESCENE.Stage)
            {
                while (true)
                {
                    if (NGUIApi.SetProgressPercentage(1, false) == true)
                    {
                        break;
                    }
                    yield return null;
                }
            }
            timeStamp = _SceneManager.StampTime(timeStamp, "After NGUIApi.SetProgressPercentage(1, false)");
        }
        // Stays 0 for other scenes, so the WaitForSeconds below adds no delay.
        float MaskTime = 0;
        if (scene == ESCENE.Region || scene == ESCENE.Stage)
        {
            MaskTime = NGUIApi.ShowLoadingMask();
        }
        timeStamp = _SceneManager.StampTime(timeStamp, "NGUIApi.ShowLoadingMask()");

        NGUIApi.HideLoading();
        timeStamp = _SceneManager.StampTime(timeStamp, "NGUIApi.HideLoading()");

        yield return new WaitForSeconds(MaskTime);

        AfterMaskEnter(scene);

        yield return new WaitForEndOfFrame();

        // Started without being yielded, so MaskEnter finishes while unloading may still run.
        StartCoroutine(UnloadUnused());
    }

    /// <summary>
    /// Shows every UI layer again, GongGao included, and shows the SDK button for Region and Stage,
    /// undoing what PrepareLeave hid.
    /// </summary>
    private void AfterMaskEnter(ESCENE scene)
    {
        if (MFUISystem.UIStage != null)
        {
            foreach (UILayer l in System.Enum.GetValues(typeof(UILayer)))
            {
                CommonUI.Node.DisplayNode disNode = MFUISystem.UIStage.GetLayer(l);
                if (disNode != null)
                {
                    disNode.Visible = true;
                }
            }
        }
        timeStamp = _SceneManager.StampTime(timeStamp, "MFUISystem.UIStage != null");
        if (scene == ESCENE.Region || scene == ESCENE.Stage)
        {
            SDKManager.getInstance().SdkShowFloatButton();
        }
        timeStamp = _SceneManager.StampTime(timeStamp, "SDKManager.getInstance().SdkShowFloatButton()");

        AppUserBehavior.GameBehavior("SceneManager.PrepareEnter ===============================\n");
    }

    // 退出游戏
    public IEnumerator LogoutGame()
    {
        //释放音源
        TALMERASoundManager.CleanByScene();
        // Same cleanup as the loading coroutines but without switching scenes; timeStamp is not
        // reset first, so the Caching.CleanCache interval counts from whatever stamp was set last.
        SceneManager.CleanByScene();
        //释放场景资源
        SoundUtility.Reload();

        //       释放脚本
        Assembler.GetInstance().CleanByScene();

        AssetBundleUti.CleanByScene();

        if (www != null)
        {
			if (www.assetBundle != null)
			{
	            www.assetBundle.Unload(true);
			}
            www.Dispose();
            www = null;
        }
        // 清缓存
        Caching.CleanCache();
        timeStamp = _SceneManager.StampTime(timeStamp, "Caching.CleanCache ");

        // Waits for the unused-asset pass to finish before this coroutine ends.
        yield return StartCoroutine(this.UnloadUnused());
    }

    //------------------------------------------------------------------------
    //检查是否已经加入scene, 如果加入了就返回true, 如果没加入, 就返回false
    bool SceneLoad(string sceneresname)
    {
        if (!(null != _SceneManager.GetData(sceneresname))) //判断加载场景是否为已经加入scenemanager的场景
        {
            return false;
        }
        _SceneManager.SetScene(sceneresname);//指定场景
        _SceneManager.AddLight();     //执行关联光照
        return true;
    }

	//------------------------------------------------------------------------
	public IEnumerator _SceneLoad(string sceneresname)
	{
		Debuger.Log("SceneManagerhelp.SceneLoad  " + sceneresname);
		// For example, sceneresname "Town" gives StreamingAssets + "/res/scene/Town.assetBundles".
		string sceneFilePath = ProjectSystem.StreamingAssets + "/res/scene/" + sceneresname + ".assetBundles";

		// 开始获取scene
		Begin(sceneFilePath, ABDataType.eResScene);

		// _Start sets _StructDone only as its last step, whether the load worked or not.
		while (true)
		{
			if (_StructDone == true)
			{
				break;
			}
			yield return null;
		}

		// data stays null if GetABScene returned false or the callback reported failure, and it is
		// still passed to AddScene.
		_SceneManager.AddScene(sceneresname,data);

		// Unsubscribes once data has been read; Begin and End must be paired.
		End();

		_SceneManager.SetScene(sceneresname);//指定场景
		_SceneManager.AddLight();     //执行关联光照
	}
	

    #region 原来的Struct Scene
#region Begin

    /// <summary>
    /// Holds the bundle from the last region load so the next load or logout can unload and dispose
    /// it.
    /// </summary>
    private WWW www;

    private float timeStamp;
    /// <summary>
    /// Set to false by Begin and _Start, and to true only at the end of _Start; _SceneLoad waits on
    /// it.
    /// </summary>
    public bool _StructDone;
    public ABDataScene data;
    /// <summary>
    /// mIsDone and mSuccess are written only by AssetBundleUtiCallBack and reset by Begin.
    /// </summary>
    public bool mIsDone;
    public bool mSuccess;
    /// <summary>
    /// Subscribes before starting _Start so a finish event raised during the request is not missed;
    /// a second Begin without End adds a second subscription, and the callback then runs twice for
    /// each event.
    /// </summary>
    public void Begin(string sceneBundlePath, ABDataType type)
    {
        AssetBundleUti.OnSceneFinishLoading += new AssetBundleUti.AssetBundleSceneUtiHandler(AssetBundleUtiCallBack);
        _StructDone = false;
        mIsDone = false;
        data = null;
        mSuccess = false;
        StartCoroutine(_Start(sceneBundlePath, type));
    }
    public void End()
    {
        // Removing with a new delegate instance works because C# delegates compare equal when
        // target and method match.
        AssetBundleUti.OnSceneFinishLoading -= new AssetBundleUti.AssetBundleSceneUtiHandler(AssetBundleUtiCallBack);
    }
    /// <summary>
    /// If GetABScene returns false, the wait is skipped and data stays null, but _StructDone is
    /// still set, so _SceneLoad does not wait forever on it.
    /// </summary>
    private IEnumerator _Start(string sceneBundlePath, ABDataType type)
    {
        _StructDone = false;

        timeStamp = Time.realtimeSinceStartup;
        if (AssetBundleUti.GetABScene(sceneBundlePath, "null", typeof(GameObject), type))
        {
            // Yielding 1 waits one frame before the done flag is first checked.
            yield return 1;
            // Continues only after AssetBundleUtiCallBack has set mIsDone.
            while (true)
            {
                if (mIsDone)
                {
                    break;
                }
                yield return null;
            }
            timeStamp = _SceneManager.StampTime(timeStamp, "AssetBundleUti.GetABScene " + sceneBundlePath);
            if (mSuccess)
            {
                data = AssetBundleUti.GetObjectScene(sceneBundlePath);
                timeStamp = _SceneManager.StampTime(timeStamp, " AssetBundleUti.GetObjectScene" + data);
            }
            else
            {
                Debuger.Log("ABStructScene._Start Error");
            }
        }

        // One more frame passes before _StructDone tells _SceneLoad the data is ready.
        yield return null;
        _StructDone = true;
    }


    /// <summary>
    /// Does not compare url or resname with the requested path, so any OnSceneFinishLoading event
    /// raised while subscribed sets both flags.
    /// </summary>
    private void AssetBundleUtiCallBack(string url, string resname, bool success, string errorcode = "")
    {
        Debuger.Log("ABStructScene.AssetBundleUtiCallBack: " + url + " " + resname + " " + success + " " + errorcode);

        mSuccess = success;
        mIsDone = true;
    }
#endregion
#endregion
}
