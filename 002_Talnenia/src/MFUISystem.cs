/*
 * MonoBehaviour entry point that owns the UI stage, its canvas and the Unity driver, exposed
 * through static members backed by the instance saved in MFAwake. Init, run from MFStart, builds
 * each of these once, binds the canvas to the driver and initializes the sound manager. Teardown
 * runs on destroy and on quit. Each frame forwards Update, LateUpdate and OnPostRender to the
 * driver.
 */
using System.IO;
using UnityEngine;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI_Unity3D.Impl;
using CommonUI_Unity3D.Platform;
using CommonUI.Node;
using CommonLang.IO;

public class MFUISystem : MFMonoBehaviour
{
    /// <summary>
    /// Appended to Application.dataPath and used as the test data path only if that directory
    /// exists.
    /// </summary>
    public const string testPath = "/../../GameEditors/UIEdit/res";

    private UnityDriver dirver;
    public Camera backcamera;
    private MFUIStage mMFUIStage;
    private MFUICanvas mMFUICanvas;
    /// <summary>
    /// Set in MFAwake. Create, Dispose, UIStage and SetHUDFilter all go through it, so an instance
    /// must have awoken first.
    /// </summary>
    private static MFUISystem mMFUISystem;
    private bool bEnableCamera = false;

	public MFUISystem() 
	{
	}

    protected override void MFAwake()
    {
        base.MFAwake();
        mMFUISystem = this;
    }

    protected override void MFStart()
    {
        base.MFStart();

        //这个部分等到流程起来可最后调
        Init();
    }

    private void Init()
    {
        if (mMFUIStage == null)
        {
            // The stage is created first because the canvas is built around it.
            mMFUIStage = new MFUIStage();
            mMFUIStage.CalStageBackSize(backcamera);
        }
        if (mMFUICanvas == null)
        {
            mMFUICanvas = new MFUICanvas(mMFUIStage);
        }

        if (dirver == null)
        {
            UnityDriver.SetDirver();
            dirver = UnityDriver.UnityInstance;
            dirver.RedirectImage = ProjectSystem.RedirectImage;

            string path = Resource.FormatPath(Application.dataPath + testPath);
            Debuger.Log("TestPath :" + path);
            if (Directory.Exists(path))
            {
                UnityDriver.SetTestDataPath(path);
            }

            dirver.BindCanvas(mMFUICanvas);
        }

        TALMERASoundManager.Init();
    }

    private void Destory()
    {
        TALMERASoundManager.CleanByScene();
       
		if (dirver != null)
		{
			dirver = null;
		}
		if (mMFUICanvas != null)
		{
			mMFUICanvas = null;
		}
		// The null checks let this run from both MFOnDestroy and OnApplicationQuit without
		// disposing the stage twice.
		if (mMFUIStage != null)
		{
			mMFUIStage.Dispose();
			mMFUIStage = null;
		}
    }

    public static void Create()
    {
        mMFUISystem.Init();
	}
	
	public static void Dispose()
    {
        mMFUISystem.Destory();
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
        Dispose();
    }

    void OnApplicationQuit()
    {
        Dispose();
    }

    public void Update() 
	{
        if (dirver != null)
        {
            dirver.Update();
        }
        // bEnableCamera remembers the last value applied, so the back camera is toggled only when
        // the stage flag changes.
        if (this.mMFUIStage != null && this.bEnableCamera != this.mMFUIStage.EnableCamera)
        {
            this.bEnableCamera = this.mMFUIStage.EnableCamera;
            this.backcamera.enabled = this.bEnableCamera;
        }
    }
	
	public void LateUpdate() 
	{
        if (dirver != null)
        {
            dirver.LateUpdate();
        }
	}
	
	public void OnPostRender() 
	{
		if (dirver != null) 
		{
			dirver.OnPostRender();
		}
	}
	
	public static MFUIStage UIStage 
	{
		get 
		{
			return mMFUISystem.mMFUIStage;
		}
	}
	
	public static void SetHUDFilter(RegionUIForm nd) 
	{
		if (mMFUISystem.mMFUIStage != null) 
		{
			mMFUISystem.mMFUIStage.SetHUDFilter(nd);
		}
	}
}
