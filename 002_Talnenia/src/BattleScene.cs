/*
 * Builds and runs a battle scene as a chain of load callbacks. Start creates BattleRes and the
 * FSBattle component, then Init starts background music and loads the fight camera. The camera's
 * callback runs the preloads, whose completion opens the battle UI, sets up input and the
 * joystick, and loads the zone; the zone's callback finally initialises BattleMgr. Update forwards
 * each frame to BattleMgr and BattleRes, and OnDestroy tears everything down and clears BattleAPI.
 */
using System;
using UnityEngine;
using HerosCommon;
using JsonFx.Json;

public class BattleScene : IDevice
{
	#region Component
	//资源加载
    private BattleRes _BattleRes; 
	
	//操作类
	private FSBattle _FSBattle;
	

	//虚拟摇杆
	private JoystickMgr _Joystick;	
	#endregion
	
	#region View
	//UI界面相关

    private IBattleHandler _BattleUI;
	#endregion
	#region Control
    //初始化
    private BattleInit _BattleInit;
    //参战对象管理
    private BattleMgr mBattleMgr;
    #endregion
    #region Frame

    #endregion
    private U3DLogFactory mU3DLogFactory;
	
	/// <summary>
	/// BattleRes.Start must come before Init, since every later load needs its pool and
	/// finish-event subscriptions.
	/// </summary>
	public void Start()
	{
		_BattleRes = new BattleRes();
		_BattleRes.Start();
        AppUserBehavior.GameBehavior("new BattleRes()");
        AppUserBehavior.GameBehavior("_BattleRes.Start()");
		_FSBattle = new GameObject().AddComponent<FSBattle>();
		Init();
	}
	
	/// <summary>
	/// The battle manager is updated before resources each frame; both are null-checked because
	/// OnDestroy sets them to null.
	/// </summary>
	public void Update()
	{
        if (mBattleMgr != null )
        {
            mBattleMgr.Update();
        }
		if (_BattleRes != null)
		{
			_BattleRes.Update();
		}
	}
	
	/// <summary>
	/// Clears the battle manager first, then destroys the FSBattle component and clears BattleRes,
	/// which unsubscribes its load events; BattleAPI.Clear runs last, after every reference is
	/// dropped.
	/// </summary>
	public void OnDestroy()
	{
        if (mBattleMgr != null)
        {
            mBattleMgr.Clear();
            mBattleMgr = null;
        }

		
			
		if (_FSBattle != null)
		{
            UnityEngine.Object.Destroy(_FSBattle);
			_FSBattle = null;
		}
		
		if (_BattleRes != null)
		{
			
			_BattleRes.Clear();
			_BattleRes = null;
		}
		
		_Joystick = null;

        _BattleInit = null;
        _BattleUI = null;
        mU3DLogFactory = null;
        BattleAPI.Clear();
	}

	private void Init()
	{
        mU3DLogFactory = new U3DLogFactory();
        AppUserBehavior.GameBehavior("new U3DLogFactory()");
        // Turns off logging in the VirtualUnit plugin before the battle manager is created.
        HerosCommon.Plugins.VirtualUnit.log_enable = false;
		mBattleMgr = new BattleMgr();
        AppUserBehavior.GameBehavior("new BattleMgr()");
		InitData();	
	}

	private void InitData()
	{
        // Takes the init data from BattleSystem; it must be set before InitCamera starts the load
        // chain.
        _BattleInit = GameSystem.GetGameSystem<BattleSystem>().battleInit;
        InitBGM();
        AppUserBehavior.GameBehavior("InitBGM()");
        InitCamera();
        AppUserBehavior.GameBehavior("InitCamera()");
	}
    /// <summary>
    /// Editor mode preloads at most the single Res_out file; other modes preload every non-empty
    /// entry that passes FilterRes and count them in resCount. With nothing to preload, the UI
    /// opens directly.
    /// </summary>
    private void InitBefore()
    {
        if (BattleAPI.Type == BattleType.Editor)
        {
            if (string.IsNullOrEmpty(_BattleInit.Res_out))
            {
                InitUI();
            }
            else
            {
                _BattleRes.LoadBefore(_BattleInit.Res_out, new BattleRes.LoadDone(LoadBeforeOK));
            }
        }
        else
        {
            //加载动态
            for (int i = 0; i < _BattleInit.Res.Count; i++)
            {
                if (!string.IsNullOrEmpty(_BattleInit.Res[i]) && _BattleInit.FilterRes(_BattleInit.Res[i]))
                {
                    resCount++;
                    _BattleRes.LoadBefore(_BattleInit.Res[i], new BattleRes.LoadDone(LoadBeforeOK));
                }
            }
            if (resCount == 0)
            {
                InitUI();
                AppUserBehavior.GameBehavior("InitUI()");
            }
        }
    }

    /// <summary>
    /// resCount is the number of preloads requested and loadCount the number finished; together
    /// they drive the loading progress.
    /// </summary>
    private int resCount = 0;
    private int loadCount = 0;
    /// <summary>
    /// Each finished preload reports progress as loadCount / resCount (3 of 4 gives 0.75), and the
    /// last one opens the UI; in editor mode the single preload opens it directly.
    /// </summary>
    private void LoadBeforeOK(UnityEngine.Object o,BundleParameters p)
    {
        if (BattleAPI.Type == BattleType.Editor)
        {
            InitUI();
        }
        else
        {
            loadCount++;
            GameLogic.PreBattleLoading((float)loadCount / (float)resCount);
            if (loadCount >= resCount)
            {
                InitUI();
                AppUserBehavior.GameBehavior("InitUI()");
            }
        }
    }

	private void InitCamera()
	{
        _BattleRes.LoadGameObject("/Region/Main_Camera(FIGHT).assetBundles", new BattleRes.LoadDone(LoadCameraOK));
	}

    /// <summary>
    /// Makes the camera's animations run even when off screen and disables its AudioListener. The
    /// chain continues to the preloads only when the camera loaded, so a failed load ends battle
    /// setup here.
    /// </summary>
    private void LoadCameraOK(UnityEngine.Object o, BundleParameters p)
    {
        if (o != null)
        {
            Animation[] anims = (o as GameObject).GetComponentsInChildren<Animation>(true);
            foreach (Animation anim in anims)
            {
                anim.cullingType = AnimationCullingType.AlwaysAnimate;
            }
            AudioListener l = (o as GameObject).GetComponentInChildren<AudioListener>();
            if (l != null)
            {
                l.enabled = false;
            }
            InitBefore();
        }
    }

	private void InitUI()
	{
        // UI setup and everything after it run only when registering this panel succeeds.
        if (NGUIApi.RegistUIPanel(805371904u))
        {
            NGUIApi.OpenUIPanel(805371904u);
            MFUIMgr.CloseAllUI();
            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_StagePanel);
            MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StagePanel).Visible = false;
            // The HUD is built around BattleMgr before input is initialised.
            _BattleUI = new MFUIBattleHUD(mBattleMgr);
            _BattleUI.UIInit();
            InitInput();
        }
	}

	private void InitInput()
	{
        _FSBattle.Init(mBattleMgr);
        InitJoystick();
        InitMap();
	}
	
	private void InitJoystick()
	{
		_Joystick = new JoystickMgr();
        _Joystick.Init(this);
	}

	
	public void OnDevicesFound(string[] controllers)
	{
        // Connects only the first reported controller to the battle manager.
        _Joystick.Connect(controllers[0], mBattleMgr);
	}

	public void OnDevicesMissing()
	{
	}

	public void OnConnect(string controllernames)
    {
        Debuger.LogWarning(controllernames + " 已连接");
    }

	public void OnDisconnect()
	{
        Debuger.Log("摇杆已断开连接");
	}

    private void InitMap()
    {
        // LoadZone calls LoadMapOK before returning, so InitMgr has already run when the sync
        // range is applied; a positive ClientSyncRange replaces the global EFFECTDISTANCE.
        _BattleRes.LoadZone(_BattleInit.LoadSceneData.FileName, new BattleRes.LoadDone(LoadMapOK));
        if (_BattleInit.LoadSceneData.ClientSyncRange > 0)
        {
            BattleConst.EFFECTDISTANCE = _BattleInit.LoadSceneData.ClientSyncRange;
        }
    }

    private void LoadMapOK(UnityEngine.Object o, BundleParameters p)
    {
        //初始逻辑类
        InitMgr();
    }

    private void InitBGM()
    {
        if (!string.IsNullOrEmpty(_BattleInit.LoadSceneData.BGM))
        {
            _BattleRes.LoadBGM(_BattleInit.LoadSceneData.BGM);
        }
    }
    /// <summary>
    /// 初始化小地图渲染
    /// </summary>
    private void InitMiniMap()
    {
        // Only PVP battles get a minimap, read from a scene object named "MiniMap" that has a
        // MiniMap component.
        if (BattleAPI.Type == BattleType.PVP)
        {
            GameObject mm = GameObject.Find("MiniMap");
            if (mm != null)
            {
                MiniMap mmap = mm.GetComponent<MiniMap>();
                if (mmap != null)
                {
                    _BattleUI.InitMiniMap(mmap.MapName, mmap.W, mmap.H, mmap.M, mmap.N);
                }
            }
        }
    }


    private void InitMgr()
    {
        // Hands resources, UI and init data to BattleMgr, registers it as BattleAPI's input and
        // control, then drops the local UI reference.
        mBattleMgr.Init(_BattleRes, _BattleUI, _BattleInit);
        BattleAPI.input = mBattleMgr;
        BattleAPI.control = mBattleMgr;
        _BattleUI = null;
    }
}
