/*
 * Scene listener that prepares and tears down the registration scene; constructing it registers
 * with SceneManager, and Dispose must be called to unregister. For RegistScene,
 * HandlePrepareEnterScene creates a persistent downloader and loads the "dengluxuanjue" bundle.
 * When that download finishes, it builds the login animation helpers and fetches the "login_1"
 * bundle data before reporting preparation done. HandleOnEnterScene then darkens the fade overlay
 * and starts the login logic, and leaving the scene runs End to destroy what Begin and
 * InitLoginAnimMgr created.
 */
using System;
using System.Collections;
using UnityEngine;

public class RegistScene: IScene
{
	GameObject abObject;
	string key = string.Empty;
	LoginABDownLoad abDownLoad;

	PrepareDone mDone;
	ABData mABMPQ;

	LoginStartLogic mLoginStartLogic;
	
	// 摄象机控制开场动画
	CamController mCam;
	// 登录动画管理器
	LoginAnimMgr mLam;

	// boss出现特效动画
	private BossEffectAnim bea;
	// loading动画
	private LoadingAnim mLa;

	//boss等场景特效
	EffectManagerRole emr;

	public RegistScene ()
	{
		Debuger.Log("RegistScene.RegistScene ");
		SceneManager.AddListener(this);;
	}

	private void Begin()
	{
		AppUserBehavior.GameBehavior("RegistScene.Begin " + PlatformMgr.PluginGetUsedMemory().ToString());

		abObject = new GameObject("abObject");
		// Kept across loads so the downloader and its callback survive the scene change that
		// follows preparation.
		GameObject.DontDestroyOnLoad(abObject);
		abDownLoad = abObject.AddComponent<LoginABDownLoad>();
	}

	private void End()
	{
		//卸载login动画
		UnitLoginAnimMgr();
		mDone = null;
		if(mABMPQ != null)
		{
			mABMPQ = null;
		}

		if(abDownLoad != null)
		{
			abDownLoad.Clear();
			GameObject.Destroy(abDownLoad);
			abDownLoad = null;
		}

		if(abObject != null)
		{
			GameObject.Destroy(abObject);
			abObject = null;
		}

		AppUserBehavior.GameBehavior("RegistScene.End " + PlatformMgr.PluginGetUsedMemory().ToString());
	}

	// 需要注销函数
	public void Dispose()
	{
		Debuger.Log("RegistScene.Dispose ");
		SceneManager.RemoveListen(this);;
	}

	public void HandleOnLeaveScene (SceneManager sender)
	{
		Debuger.Log("RegistScene.HandleOnLeaveScene ");
	}

	public void HandleOnEnterScene (SceneManager sender)
	{
		Debuger.Log("RegistScene.HandleOnEnterScene " + sender.EnteringScene);

		if (sender.EnteringScene == ESCENE.RegistScene)
		{
			// Finding the overlay decides where the login logic starts: step 2 when it exists,
			// step 0 when it does not.
			GameObject go = GameObject.Find("GoPlayMovieNGUI");
			if(go != null)
			{
				go.SendMessage("Dark");
			}

			GameObject obj = GameObject.Find("GoLoginStartLogic");
			LoginStartLogic loginStartLogic = obj.GetComponent<LoginStartLogic>();

			//直接进入选人界面
			if (go != null)
				loginStartLogic.StartCoroutine(loginStartLogic.StartLogic(2));
			else
				loginStartLogic.StartCoroutine(loginStartLogic.StartLogic(0));
			go = null;
			loginStartLogic = null;
			obj = null;
		}
	}

	public IEnumerator HandlePrepareEnterSceneSync()
	{
		yield return null;
	}

	public void HandlePrepareEnterScene (SceneManager sender, PrepareDone done)
	{
		Debuger.Log("RegistScene.HandlePrepareEnterScene " + sender.EnteringScene);

		if (sender.EnteringScene == ESCENE.RegistScene)
		{
			// The done callback is held until FinishDownLoadABMPQ runs, so preparation stays
			// pending across the asynchronous download. For any other scene, done is reported at
			// once with 1.0f.
			mDone = done;            
			Begin();
			CreateABObject();
		}
		else
		{
			done(this, 1.0f);
		}
	}

	public void HandlePrepareLeaveScene (SceneManager sender, PrepareDone done)
	{
		Debuger.Log("RegistScene.HandlePrepareLeaveScene " + sender.LeavingScene);

		// When leaving RegistScene for Region or Stage, End runs twice; its null checks leave the
		// second pass doing nothing but logging memory.
		if(sender.EnteringScene == ESCENE.Region || sender.EnteringScene == ESCENE.Stage)
		{
			End();
		}

		if (sender.LeavingScene == ESCENE.RegistScene)
		{
			End();
		}

		done(this, 1.0f);
	}

	public void CreateABObject()
	{
		// For example, this yields
		// "<streamingAssetsPath>/MPQLocal/Android/dengluxuanjue.assetBundles". key is kept so
		// FinishDownLoadABMPQ can build the "login_1" path in the same folder.
		key = Application.streamingAssetsPath + "/MPQLocal/Android";
		string pathUrl = string.Format("{0}/dengluxuanjue.assetBundles", key);
		Debuger.Log("[pathUrl ]" + pathUrl);
		abDownLoad.CreateDownLoad(pathUrl, "dengluxuanjue", 
			"LightmapFar-0", 
			new LoginABDownLoad.FinishABDownLoad(FinishDownLoadABMPQ), 
			AssetBundleEditor.ABDataType.ROLE);
	}

	private void FinishDownLoadABMPQ(bool success)
	{
		Debuger.Log("RegistScene.FinishDownLoadABMPQ ");
		AppUserBehavior.GameBehavior("RegistScene.FinishDownLoadABMPQ " + PlatformMgr.PluginGetUsedMemory().ToString());

		if(success == true)
		{
			//初始化动画播放相关
			InitLoginAnimMgr();
			string pathUrl = string.Format("{0}/login_1.assetBundles", key);
			mABMPQ = abDownLoad.GetABData(pathUrl, "login_1");
		}
		// Runs whether or not the download succeeded. On failure, preparation still completes, but
		// the animation helpers and mABMPQ stay unset, so ChangeResgist then does nothing.
		PrepareEnterDone();
	}
	
	private void PrepareEnterDone()
	{
		if (mDone != null)
		{
			mDone(this, 1.0f);
			// Cleared after the call so a later callback cannot report completion a second time.
			mDone = null;
		}
	}

	public void ChangeResgist()
	{
		if(mABMPQ != null)
		{
			mABMPQ.gameobject.SetActive(true);
		}
	}

	private void InitLoginAnimMgr()
	{
		// Each helper lives on its own DontDestroyOnLoad object and is handed to LoginStartLogic
		// or LoginAnimMgr, which drive it. mLam is created before the boss and effect helpers
		// because they are assigned to it, and OpenCamLoad runs only after everything is wired.
		GameObject go = null;
		go = GameObject.Find("GoLoginStartLogic");
		mLoginStartLogic = go.GetComponent<LoginStartLogic>();

		// 创建摄象机语言类
		go = new GameObject("RL_CamController");
		GameObject.DontDestroyOnLoad(go);
		mCam = go.AddComponent<CamController>();
		mCam.FindComponent();

		// 控制登录流程
		go = new GameObject("RL_GoLogionAnimMgr");
		GameObject.DontDestroyOnLoad(go);
		mLoginStartLogic.GoLoginAnimMgr = go;

		mLam = go.AddComponent<LoginAnimMgr>();
		mLam.InitLoading();

		// 控制Boss出现预播动画
		go = new GameObject("RL_GoSelectRoleEffectMgr");
		GameObject.DontDestroyOnLoad(go);
		mLoginStartLogic.GoSelectRoleEffectMgr = go;
		bea = go.AddComponent<BossEffectAnim>();
		mLam.mBossEffectAnim = bea;

		// loading界面
		go = new GameObject("RL_LoadingAnim");
		GameObject.DontDestroyOnLoad(go);
		mLoginStartLogic.GoLoadingAnim = go;
		mLa = go.AddComponent<LoadingAnim>();

		// 动态关闭注册界面球面AI效果的墙
		go = new GameObject("RL_GoEffectMgr");
		GameObject.DontDestroyOnLoad(go);
		mLoginStartLogic.GoEffectMgr = go;
		emr = go.AddComponent<EffectManagerRole>();
		emr.Init();
		mLam.mEffectManagerRole = emr;

		mCam.OpenCamLoad();

		go = null;
	}
	/// <summary>
	/// Type Logo的时候卸载
	/// </summary>
	private void UnitLoginAnimMgr()
	{
		// References held by LoginStartLogic are cleared first, then each component is destroyed.
		// Unity defers Destroy to the end of the frame, so reading .gameObject right after
		// destroying the component still works.
		if (mLoginStartLogic != null)
		{
			mLoginStartLogic.GoAudioMgr = null;
			mLoginStartLogic.GoSelectRoleEffectMgr = null;
			mLoginStartLogic.GoLoadingAnim = null;
			mLoginStartLogic.GoEffectMgr = null;
			mLoginStartLogic.GoLoginAnimMgr = null;
		}

		if (mLam != null)
		{
			mLam.UninitLoading();
			mLam.mBossEffectAnim = null;
			mLam.mEffectManagerRole = null;
			GameObject.Destroy(mLam);
			GameObject.Destroy(mLam.gameObject);
			mLam = null;
		}

		if (mCam != null)
		{
			mCam.Clear();
			GameObject.Destroy(mCam);
			GameObject.Destroy(mCam.gameObject);
			mCam = null;
		}

		if (bea != null)
		{
			GameObject.Destroy(bea);
			GameObject.Destroy(bea.gameObject);
			bea = null;
		}
		if (mLa != null)
		{
			GameObject.Destroy(mLa);
			GameObject.Destroy(mLa.gameObject);
			mLa = null;
		}
		if (emr != null)
		{
			GameObject.Destroy(emr);
			GameObject.Destroy(emr.gameObject);
			emr = null;
		}
		// The scene's GoLoginStartLogic object goes last, after the other helpers that referenced
		// it.
		if (mLoginStartLogic != null)
		{
			GameObject.Destroy(mLoginStartLogic);
			GameObject.Destroy(mLoginStartLogic.gameObject);
			mLoginStartLogic = null;
		}
	}
	
	public IEnumerator HandlePrepareLeaveSceneSync()
	{
		yield return null;
	}
}
