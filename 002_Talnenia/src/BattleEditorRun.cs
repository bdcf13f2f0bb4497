/*
 * Runs a standalone battle for the editor on Windows: Start fixes the frame rate and, on Windows
 * only, creates the BattleMgr and reads paths, map, user and network settings either from the
 * command line (built player) or from fixed editor folders. Setup then proceeds as a chain of
 * asynchronous loads, where each callback starts the next step: prerequisite resources, the fight
 * camera, the HUD, input and joystick, then the zone, after which BGM, minimap and BattleMgr.Init
 * finish it. Update ticks the BattleMgr once it exists, and OnGUI offers camera-level buttons plus
 * sound and debug toggles.
 */
using System;
using System.IO;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.ZoneEditor;
using CommonUI_Unity3D.Impl;
using UnityEngine;
using HerosCommon;

public class BattleEditorRun : MonoBehaviour, IDevice
{
    /// <summary>
    /// Not assigned in this class, so it must be set before Start runs the load chain; every
    /// asynchronous load below goes through it.
    /// </summary>
    public BattleRes _BattleRes;
    public FSBattle _FSBattle;

    private JoystickMgr _Joystick;
    private IBattleHandler _BattleUI;
    /// <summary>
    /// Chosen in InitData (PVP when IsNet, otherwise PVE) and read later for its Res list and
    /// LoadSceneData.
    /// </summary>
    private BattleInit _BattleInit;

    /// <summary>
    /// Created only on the Windows editor or player and stays null elsewhere, which is why Update
    /// and OnGUI check it.
    /// </summary>
    private BattleMgr mBattleMgr;

    /// <summary>
    /// On a built Windows player these come from command-line arguments; in the editor Self sets
    /// only the two folders, leaving MAPNAME, USERID and IsNet at their serialized values.
    /// </summary>
    public int USERID;
    public string MAPNAME;
    public string DATAFOLDER;
    public string RESFOLDER;
    public string COMMONRESFOLDER;
    public bool IsNet;

    #region Net

    /// <summary>
    /// Defaults kept whenever IsNet is on but the matching command-line argument is missing or
    /// empty.
    /// </summary>
    public string NetDriver = "CommonNetwork.Sockets.NetSession";
    public string IP = ProjectSystem.BATTLE_EDITOR_IP;
    public string UUID = "89899";
    public string ROOMID = "10001";
    public string FORCE = "0";

    #endregion

    /// <summary>
    /// resCount counts prerequisite loads started by InitBefore and loadCount counts finished ones
    /// in LoadBeforeOK; the camera load starts once they meet.
    /// </summary>
    private int resCount;
    private int loadCount;

    /// <summary>
    /// Last toggle states from OnGUI, compared every frame so that DebugToggle and ShowNav are
    /// called only on a change.
    /// </summary>
    private bool bBody;
    private bool bGuard;
    private bool bAttack;

    private bool bShowNav;

    // Use this for initialization
    private void Start()
    {
        Application.targetFrameRate = 30;
        Init();
    }

	// Update is called once per frame
	private void Update () {
        // Stays null on platforms other than Windows, so nothing is ticked there.
        if (mBattleMgr != null)
        {
            mBattleMgr.Update();
        }
	}

    private void Init()
    {
        // On any other platform nothing is created or loaded, and the whole setup chain never
        // starts.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            CommonAI.Zone.TemplateManager.setFactory(new HerosCommon.Plugins.HerosZoneFactory());

            mBattleMgr = new BattleMgr();

            InitParameter();
        }
    }

    private void InitParameter()
    {
        #region 命令行

        // A built Windows player reads its settings from the command line; the Windows editor uses
        // folders relative to the project.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Command();
        }
        else
        {
            Self();
        }

        #endregion

        InitPath();
    }

    private void Self()
    {
        Debuger.Log("-------------------- Self --------------------");

        // DATAFOLDER keeps a trailing slash because InitPath appends "data" directly to it, giving
        // .../GameEditor/data.
        DATAFOLDER = Application.dataPath + "/../../GameEditors/GameEditor/";
        RESFOLDER = Application.dataPath + "/../../GameEditors/GameEditor";

        Debuger.Log("DataPath: " + DATAFOLDER + "\nRes: " + RESFOLDER + "\nID: " + MAPNAME);
    }

    private void Command()
    {
        Debuger.Log("-------------------- CommandLine --------------------");
        Debuger.Log(CmdEditor.CommandLineReader.GetCommandLine());

        #region DataPath

        DATAFOLDER = CmdEditor.CommandLineReader.GetCustomArgument("FolderPath");
        DATAFOLDER = DATAFOLDER.Replace("\\", "/");
        Debuger.Log(" DataPath: " + BundlePath.PathXML);

        #endregion

        #region ResPath

        RESFOLDER = CmdEditor.CommandLineReader.GetCustomArgument("ResPath");
        RESFOLDER = RESFOLDER.Replace("\\", "/");
        Debuger.Log(" ResPath: " + BundlePath.PathURL);

        #endregion

        #region MapID

        MAPNAME = CmdEditor.CommandLineReader.GetCustomArgument("MapID");
        Debuger.Log("MapID: " + MAPNAME);

        #endregion

        #region UserID

        // UserID must be a valid integer; otherwise int.Parse throws, and InitPath and all later
        // setup never run.
        USERID = int.Parse(CmdEditor.CommandLineReader.GetCustomArgument("UserID"));
        Debuger.Log("UserID: " + USERID);

        #endregion

        #region NET

        string s = CmdEditor.CommandLineReader.GetCustomArgument("IsNet");
        if (!String.IsNullOrEmpty(s))
        {
            // Only the value 1 turns networking on; a missing argument leaves the serialized IsNet
            // unchanged.
            IsNet = int.Parse(s) == 1;
            Debuger.Log("IsNet: " + IsNet);
        }
        if (IsNet)
        {
            // Each override applies only when its argument is non-empty, and it is trimmed first.
            string net = CmdEditor.CommandLineReader.GetCustomArgument("NetDriver");
            if (!String.IsNullOrEmpty(net))
            {
                NetDriver = net.Trim();
                Debuger.Log("NetDriver: " + NetDriver);
            }

            string ip = CmdEditor.CommandLineReader.GetCustomArgument("IP");
            if (!String.IsNullOrEmpty(ip))
            {
                IP = ip.Trim();
                Debuger.Log("IP: " + IP);
            }

            string uuid = CmdEditor.CommandLineReader.GetCustomArgument("UUID");
            if (!String.IsNullOrEmpty(uuid))
            {
                UUID = uuid.Trim();
                Debuger.Log("UUID: " + UUID);
            }

            string force = CmdEditor.CommandLineReader.GetCustomArgument("Force");
            if (!String.IsNullOrEmpty(force))
            {
                FORCE = force.Trim();
                Debuger.Log("FORCE: " + FORCE);
            }

            string roomId = CmdEditor.CommandLineReader.GetCustomArgument("RoomID");
            if (!String.IsNullOrEmpty(roomId))
            {
                ROOMID = roomId.Trim();
                Debuger.Log("ROOM ID: " + ROOMID);
            }

            string pip = CmdEditor.CommandLineReader.GetCustomArgument("Proxy");
            if (!String.IsNullOrEmpty(pip))
            {
            }
        }

        #endregion
    }

    private void InitPath()
    {
        BundlePath.PathRoot = DATAFOLDER;
        // Strips a trailing "data" so that either the GameEditor folder or its data subfolder may
        // be passed: "C:/ed/GameEditor/data" gives PathRoot "C:/ed/GameEditor/" and PathXML
        // "C:/ed/GameEditor/data".
        if (BundlePath.PathRoot.EndsWith("data"))
        {
            BundlePath.PathRoot = BundlePath.PathRoot.Substring(0, BundlePath.PathRoot.Length - 4);
        }
        BundlePath.PathXML = BundlePath.PathRoot + "data";
        BundlePath.PathLUA = BundlePath.PathRoot + "data/scenes_script";
        BundlePath.PathURL = "file://" + RESFOLDER;

        Debuger.LogWarning("UnityDriver Path= " + RESFOLDER + "/../UIEdit/res");

        // The UI test data is taken from UIEdit/res, next to RESFOLDER in its parent directory.
        UnityDriver.SetTestDataPath(RESFOLDER + "/../UIEdit/res");
        // Templates load from PathXML before InitData, whose LoadTemplate then reads
        // BattleTemplate.Templates.
        BattleTemplate.LoadTemplates(BundlePath.PathXML);

        InitData();
    }

    private void InitData()
    {
        if (IsNet)
        {
            // MAPNAME must parse as an integer scene ID in both branches, or int.Parse throws.
            _BattleInit = new BattleEditorPVP(int.Parse(MAPNAME));
            _BattleInit.userId = USERID;
            _BattleInit.token = new Talnenia.Net.EnterBattleToken();
            _BattleInit.token.IP = IP;
            _BattleInit.token.uuid = UUID;
            _BattleInit.token.NetDriver = NetDriver;
            _BattleInit.token.ID = int.Parse(ROOMID);
            // The token reuses UUID as its token string, ROOMID as its ID and the Force value as
            // its port; both of these last two must be integers.
            _BattleInit.token.tokenString = UUID;
            _BattleInit.token.port = int.Parse(FORCE);
        }
        else
        {
            _BattleInit = new BattleEditorPVE(int.Parse(MAPNAME));
            _BattleInit.userId = USERID;
        }
        // Must run before InitBefore, which reads the Res list that it fills.
        _BattleInit.LoadTemplate();
        InitBefore();
    }

    private void InitBefore()
    {
        // With no resources listed, or none that are non-empty and pass FilterRes, setup goes
        // straight to the camera; otherwise each accepted entry starts a load that reports to
        // LoadBeforeOK.
        if (_BattleInit.Res.Count == 0)
        {
            InitCamera();
        }
        else
        {
            for (int i = 0; i < _BattleInit.Res.Count; i++)
            {
                if (!String.IsNullOrEmpty(_BattleInit.Res[i]) && _BattleInit.FilterRes(_BattleInit.Res[i]))
                {
                    resCount++;
                    _BattleRes.LoadBefore(_BattleInit.Res[i], LoadBeforeOK);
                }
            }
            if (resCount == 0)
            {
                InitCamera();
            }
        }
    }

    private void LoadBeforeOK(UnityEngine.Object o, BundleParameters p)
    {
        Debuger.Log("BattleEditorRun.LoadBeforeOK loadCount:" + loadCount + " resCount: " + resCount);

        // Example: three accepted resources give a resCount of 3, and the third callback raises
        // loadCount to 3 and starts the camera load.
        loadCount++;
        if (loadCount >= resCount)
        {
            InitCamera();
        }
    }

    private void InitCamera()
    {
        // The fight camera bundle is loaded from a fixed path, and LoadCameraOK continues the
        // chain.
        _BattleRes.LoadGameObject("/Region/Main_Camera(FIGHT).assetBundles", LoadCameraOK);
    }

    private void LoadCameraOK(UnityEngine.Object o, BundleParameters p)
    {
        // A null result ends the chain here, so the UI, input, map and BattleMgr setup never run.
        if (o != null)
        {
            Animation[] lites = (o as GameObject).GetComponentsInChildren<Animation>(true);
            for (int a = 0; a < lites.Length; a++)
            {
                // AlwaysAnimate keeps these animations playing even when their renderers are
                // off-screen.
                lites[a].cullingType = AnimationCullingType.AlwaysAnimate;
            }

            AudioListener cameraListener = (o as GameObject).GetComponentInChildren<AudioListener>();
            if (cameraListener != null)
            {
                cameraListener.enabled = false;
            }

            InitUI();
        }
    }

    private void InitUI()
    {
        // The HUD is built and input set up only if the panel registers; otherwise setup stops
        // here.
        if (NGUIApi.RegistUIPanel(805371904u))
        {
            NGUIApi.OpenUIPanel(805371904u);

            MFUIMgr.CloseAllUI();
            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_StagePanel);

            // The HUD wraps the same BattleMgr that later receives it in BattleMgr.Init.
            _BattleUI = new MFUIBattleHUD(mBattleMgr);
            _BattleUI.UIInit();

            InitInput();
        }
    }

    private void InitInput()
    {
        // The input step hands the manager to FSBattle and starts joystick detection, then begins
        // the zone load.
        _FSBattle.Init(mBattleMgr);
        InitJoystick();
        InitMap();
    }

    private void InitJoystick()
    {
        _Joystick = new JoystickMgr();
        // Passes this object as the IDevice, so device events arrive at the handlers below.
        _Joystick.Init(this);
    }

    #region IDevice 成员

    public void OnDevicesFound(string[] controllers)
    {
        // Only the first controller reported is connected; an empty array would throw here.
        _Joystick.Connect(controllers[0], mBattleMgr);
    }

    public void OnDevicesMissing()
    {

    }

    public void OnConnect(string controllernames)
    {
        Debuger.Log(controllernames + " 已连接");
    }

    public void OnDisconnect()
    {
        Debuger.Log("摇杆已断开连接");
    }

    #endregion


    private void InitMap()
    {
        // LoadMapOK finishes setup once the zone from the scene data has loaded.
        _BattleRes.LoadZone(_BattleInit.LoadSceneData.FileName, LoadMapOK);
    }

    private void LoadMapOK(UnityEngine.Object o, BundleParameters p)
    {
        // The loaded object is not checked or used; music, minimap and then the manager are set up
        // in that order.
        InitBGM();
        InitMiniMap();
        InitMgr();
    }

    private void InitBGM()
    {
        if (!String.IsNullOrEmpty(_BattleInit.LoadSceneData.BGM))
        {
            _BattleRes.LoadBGM(_BattleInit.LoadSceneData.BGM);
        }
    }

    private void InitMiniMap()
    {
        // Both editor BattleInit classes set the type to Editor in their constructors, so this
        // runs only if the type has since been set to PVP.
        if (BattleAPI.Type == BattleType.PVP)
        {
            GameObject obj = GameObject.Find("MiniMap");
            if (obj != null)
            {
                MiniMap m = obj.GetComponent<MiniMap>();
                if (m != null)
                {
                    // Name and size values come from a MiniMap component on a scene object named
                    // exactly "MiniMap".
                    _BattleUI.InitMiniMap(m.MapName, m.W, m.H, m.M, m.N);
                }
            }
        }
    }

    private void InitMgr()
    {
        // The final step gives BattleMgr its resources, HUD and battle init, then publishes it as
        // BattleAPI's input and control.
        mBattleMgr.Init(_BattleRes, _BattleUI, _BattleInit);
        BattleAPI.input = mBattleMgr;
        BattleAPI.control = mBattleMgr;
    }

    private void OnGUI()
    {
        if (mBattleMgr != null && mBattleMgr.GetPing() >= 0)
        {
        }

        // The H, M and L buttons select camera levels 0, 1 and 2, and do nothing until BattleMgr
        // exists.
        if (GUI.Button(new Rect(500, 0, 30, 30), "H"))
        {
            if (mBattleMgr != null)
            {
                mBattleMgr.SetCameraLv(0);
            }
        }
        if (GUI.Button(new Rect(550, 0, 30, 30), "M"))
        {
            if (mBattleMgr != null)
            {
                mBattleMgr.SetCameraLv(1);
            }
        }
        if (GUI.Button(new Rect(600, 0, 30, 30), "L"))
        {
            if (mBattleMgr != null)
            {
                mBattleMgr.SetCameraLv(2);
            }
        }
        bool b1 = GUI.Toggle(new Rect(700, 0, 100, 15), BattleAPI.PLAYBGM, "music");
        // Work happens only when the toggle differs from the global flag, so redrawing each frame
        // has no effect; turning music off calls PauseSound(true).
        if (BattleAPI.PLAYBGM != b1)
        {
            BattleAPI.PLAYBGM = b1;
            if (_BattleRes != null)
            {
                _BattleRes.PauseSound(!BattleAPI.PLAYBGM);
            }
        }
        bool b2 = GUI.Toggle(new Rect(700, 15, 100, 15), BattleAPI.PLAYSOUND, "sound");
        if (BattleAPI.PLAYSOUND != b2)
        {
            BattleAPI.PLAYSOUND = b2;
        }

        bool bShowNavBack = GUI.Toggle(new Rect(0, 380, 100, 20), bShowNav, "ShowNav");
        if (bShowNav != bShowNavBack)
        {
            bShowNav = bShowNavBack;
            if (mBattleMgr != null)
            {
                mBattleMgr.ShowNav(bShowNav);
            }
        }

        // change gathers all three debug toggles, so DebugToggle is called at most once per frame,
        // with every current state.
        bool change = false;
        bool bBodyBack = GUI.Toggle(new Rect(0, 320, 100, 20), bBody, "BodySize");
        if (bBody != bBodyBack)
        {
            change = true;
            bBody = bBodyBack;
        }
        bool bGuardBack = GUI.Toggle(new Rect(0, 340, 100, 20), bGuard, "Guard");
        if (bGuard != bGuardBack)
        {
            change = true;
            bGuard = bGuardBack;
        }
        bool bAttackBack = GUI.Toggle(new Rect(0, 360, 100, 20), bAttack, "Attack");
        if (bAttack != bAttackBack)
        {
            change = true;
            bAttack = bAttackBack;
        }
        if (change && mBattleMgr != null)
        {
            mBattleMgr.DebugToggle(bBody, bGuard, bAttack);
        }
    }
}
