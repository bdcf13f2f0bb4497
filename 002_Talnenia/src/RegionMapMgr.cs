/*
 * Drives one region map of the 3D main city from entry to exit. EnterMap creates the resource
 * container and the plugins (camera, sound, event, feature camera, input), opens the main city
 * form, builds the cell managers and loads scene data; LoadData then spawns the player, camera
 * binding, NPCs and gateways, and LeaveMap undoes these steps. While enabled, Update applies input
 * and visibility state from the form and ticks the player, NPC, gateway, sync-player and
 * navigation managers. Clicks arrive through OnFSClick, OnFSPlayer and OnFSNoPlayer and become
 * handler calls or walks through RRegionNavigate. Arrival and cancel events go back to handlers in
 * a fixed order: the handler tied to the event, then the map system, then the registered
 * IRegionCellHandler list.
 */
using System.Collections.Generic;
using UnityEngine;
using Talnenia.Net;


public class RegionMapMgr
{
    private RegionMapSystem mSystem;

    public RFeatureCamera mRFeatureCamera;
    public RRegionCamera mRRegionCamera;
    public RRegionEvent mRRegionEvent;
    public RRegionInput mRRegionInput;
    public RRegionNpc mRRegionNpc;
    public RRegionGateway mRRegionGateway;
    public RRegionSound mRRegionSound;
    public RRegionEffect mRRegionEffect;
    public RRegionNavigate mRRegionNavigate;
    public RRegionWeather mRRegionWeather;
    public RRegionSyncPlayer mRRegionSyncPlayer;
    public RRegionPlayer mRRegionPlayer;
    public RRegionMap mRRegionMap;
    public PlayerFactoryPool mPlayerFactoryPool;

    bool bEnable = false;

    public Talnenia.Net.EnterMapResponse RegionData;    //服务器数据
    ESCENE mCurrentScene;
    public RegionResContainer RegionRes;            //data
    GameObject mRes;

    PrepareDone mEnterPrepareDone = null;
    RegionMapSystem mRegionMapSystem = null;
    MFUIMainCityForm mMFUIMainCityForm = null;
    /// <summary>
    /// Counts EnterDone calls; the enter callback fires on the second one.
    /// </summary>
    int PrepareDoneTime = 0;
    public RegionMapMono mRegionMapMono;

    SceneCsvCell cell = null;

    public List<IRegionHandler> regionlist = new List<IRegionHandler>();
    public List<IRegionCellHandler> regioncelllist = new List<IRegionCellHandler>();
    /// <summary>
    /// Last applied input, scene-visibility and other-player states. They start true, and the
    /// OnUpdate methods push a change to the form or camera only when the computed value differs.
    /// </summary>
    bool m_CurEnableFS = true;
    bool m_CurEnableRegion = true;
    bool m_CurEnableOtherPlayer = true;

    public RegionMapMgr(RegionMapSystem system)
    {
        // Publishes this instance through the static RegionAPI.mMapMgr, then copies the handler
        // lists registered there. AddRange takes a snapshot, so handlers added to RegionAPI later
        // do not reach this manager.
        RegionAPI.mMapMgr = this;
        regionlist.Clear();
        regionlist.AddRange(RegionAPI.regionlist);
        regioncelllist.Clear();
        regioncelllist.AddRange(RegionAPI.regioncelllist);
        mSystem = system;
    }

    public void Dispose()
    {
        bEnable = false;
    }
        
    public void Update(float deltatime)
    {
        // Stays false from the start of EnterMap until LoadData runs with the main city form, and is
        // cleared again by Dispose and LeaveMap, so no manager is ticked while it is half built,
        // formless or torn down.
        if (!bEnable)
            return;

        // Form-driven state is applied before the managers tick, so input and visibility changes
        // take effect in the same frame.
        OnUpdateEnableFS();
        OnUpdateRegionVisible();
        OnUpdateOtherPlayerVisible();
        
        mRRegionPlayer.SyncSelf();
        mRRegionPlayer.Update();
        mRRegionNpc.Update();
        mRRegionGateway.Update();
        mRRegionSyncPlayer.Update();
        mRRegionNavigate.Update();
    }

    public void OnRegionLoaded()
    {
        // 加载切屏动画
        if (RegionData.sceneEffect == 1)
        {
            SceneCsvCell cell = mRegionMapSystem.GetBySceneID(RegionData.mapID);
            if (cell != null)
            { 
                mMFUIMainCityForm.ShowEffect(cell.sceneSeIn);
            }
        }
       
        for (int i = 0; i < regionlist.Count; ++i)
        {
            IRegionHandler handler = regionlist[i];
            handler.OnRegionLoaded(RegionData.mapID);
        }

        return;
    }

    public void OnRegionUnloaded()
    {
        for (int i = 0; i < regionlist.Count; ++i)
        {
            IRegionHandler handler = regionlist[i];
            handler.OnRegionUnloaded();
        }
    }

    //加载资源
    public void EnterMap(Talnenia.Net.EnterMapResponse data, ESCENE currentScene, RegionMapSystem system, PrepareDone done)
    {
        // Resetting the counter makes a repeated EnterMap wait for two fresh EnterDone calls.
        bEnable = false;
        PrepareDoneTime = 0;
        mRegionMapSystem = system;
        mEnterPrepareDone = done;

        this.mCurrentScene = currentScene;
        this.RegionData = data;

        // The container must exist before LoadPlugins, because the sound and input plugins are
        // given RegionRes.
        mRes = new GameObject("RegionMapMgr");
        RegionRes = mRes.AddComponent<RegionResContainer>();

        LoadPlugins();

        // The main city form must be open before LoadCellMgr, because the cell managers receive it
        // in their constructors. If opening fails they receive null, and LoadData leaves ticking
        // off, since the per-frame state checks dereference the form.
        if (MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_MainCityPanel))
        {
            mMFUIMainCityForm = (MFUIMainCityForm)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_MainCityPanel);
        }
        else
        {
            Debuger.LogError("RegionMapMgr.EnterMap OpenUIPanel MFUIConstant.UI_ID_MainCityPanel Failed");
        }

        LoadCellMgr();

        // RegionMap needs mRRegionMap from LoadCellMgr, and LoadData needs the player and NPC
        // managers, so these calls keep this order.
        RegionMap();

        LoadData();

        if ( SDKManager.getInstance().hasLoginSDKActivity())
        {
            SDKManager.getInstance().ShowToolBar();
        }
    }

    public void LeaveMap(RegionMapSystem system, PrepareDone done)
    {
        // Ticking stops first, so no Update runs on managers while they are being released.
        bEnable = false;

        UnloadPlugins();

        // Handlers get OnRegionUnloaded after the plugins are gone but before the cell managers
        // are destroyed.
        OnRegionUnloaded();

        // UnloadData uses mRRegionSyncPlayer, so it must come before UnloadCellMgr nulls it.
        UnloadData();

        UnloadCellMgr();

        UnRegionMap();

        if (mMFUIMainCityForm != null)
        {
            MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_MainCityPanel);
            mMFUIMainCityForm = null;
            MFUIMainCityHUD.Instance.SetForm(null);
        }

        if (RegionRes != null)
        {
            // Resource unloading receives the leave callback, so LeaveMap reports completion
            // through it.
            RegionRes.Unload(system, done);
            RegionRes = null;
        }
    }

    protected internal void EnterDone()
    {
        // With no pending callback, for example a third call after it fired, nothing happens.
        if (mEnterPrepareDone == null || mRegionMapSystem == null)
            return;

        PrepareDoneTime ++;
        // Fires once, on the second call, reporting progress 1.0, and then clears the callback.
        if (PrepareDoneTime == 2)
        {
            mEnterPrepareDone(mRegionMapSystem, 1.0f);
            mEnterPrepareDone = null;
        }
    }

    void RegionMap()
    {
        SceneCsvCell cell = mRegionMapSystem.GetBySceneID(RegionData.mapID);
        mRRegionMap.Load(cell);
    }

    void UnRegionMap()
    {
        // Only the RegionMapMono component is destroyed here; the scene data held by mRRegionMap
        // is released in UnloadCellMgr.
        if (mRegionMapMono != null)
        {
            GameObject.Destroy(mRegionMapMono);
            mRegionMapMono = null;
        }
        if (cell != null)
            cell = null;
    }

    public static void EnableSoundEffect(bool flag, bool isFirstLogin)
    {
        // 保留设置

        EffectSoundController.SysConfigSound = flag;
        // The flag is stored on EffectSoundController statics. Then every instance found now is
        // muted when flag is false and unmuted when it is true.
        EffectSoundController.IsFirstLogin = isFirstLogin;
        EffectSoundController[] scriptlist = (EffectSoundController[])GameObject.FindObjectsOfType(typeof(EffectSoundController));
        foreach( EffectSoundController script in scriptlist )
        {
            script.audio.mute = !flag;
        }
        SoundUtility.EnableSelfManageSoundEffect(flag);
    }

    private void LoadPlugins()
    {
        // Each plugin is created only when missing, so calling EnterMap again without LeaveMap
        // keeps the existing ones.
        if (mRRegionCamera == null)
        {
            mRRegionCamera = new RRegionCamera(this);            
        }

        if (mRRegionSound == null)
        {
            mRRegionSound = new RRegionSound(RegionRes);
        }

        if (mRRegionEvent == null)
        {
            mRRegionEvent = new RRegionEvent();
            mRRegionEvent.EventInit();
        }

        if (mRFeatureCamera == null)
        {
            mRFeatureCamera = new RFeatureCamera();
            mRFeatureCamera.FeatureCameraInit();
        }

        if (mRRegionInput == null)
        {
            mRRegionInput = new RRegionInput(this, RegionRes);
        }
    }

    private void UnloadPlugins()
    {
        // Release order: input first, then sound, feature camera, region camera and events.
        if (mRRegionInput != null)
        {
            mRRegionInput.Unit();
            mRRegionInput = null;
        }

        if (mRRegionSound != null)
        {
            mRRegionSound.SoundUnload();
            mRRegionSound = null;

        }

        if (mRFeatureCamera != null)
        {
            mRFeatureCamera.FeatureCameraUninit();
            mRFeatureCamera = null;
        }

        if (mRRegionCamera != null)
        {
            mRRegionCamera.UninitRegionCamera();
            mRRegionCamera.Dispose();
            mRRegionCamera = null;
        }

        if (mRRegionEvent != null)
        {
            mRRegionEvent.EventUninit();
            mRRegionEvent = null;
        }
    }

    private void LoadCellMgr()
    {
        //创建小人register
        if (mPlayerFactoryPool == null)
        {
            mPlayerFactoryPool = new PlayerFactoryPool();
        }

        if (mRRegionPlayer == null)
        {
            // These managers capture mMFUIMainCityForm at construction. EnterMap sets it just
            // before this method, and it is null when the panel failed to open.
            mRRegionPlayer = new RRegionPlayer(this, mMFUIMainCityForm);
        }

        if (mRRegionSyncPlayer == null)
        {
            mRRegionSyncPlayer = new RRegionSyncPlayer(this, mMFUIMainCityForm);
        }

        // NPC
        if (mRRegionNpc == null)
        {
            mRRegionNpc = new RRegionNpc(this, mMFUIMainCityForm);
        }

        // Gateway
        if (mRRegionGateway == null)
        {
            mRRegionGateway = new RRegionGateway(this, mMFUIMainCityForm);
        }

        // Items
        if (mRRegionEffect == null)
        {
            mRRegionEffect = new RRegionEffect(this);
        }

        // Weather
        if (mRRegionWeather == null)
        {
            mRRegionWeather = new RRegionWeather();
        }

        // Navigate
        if (mRRegionNavigate == null)
        {
            mRRegionNavigate = new RRegionNavigate(this);
        }

        // Map
        if (mRRegionMap == null)
        {
            mRRegionMap = new RRegionMap(mRegionMapSystem,this);
        }
    }

    private void UnloadCellMgr()
    {
        //销毁小人
        if (mRRegionPlayer != null)
        {
            mRRegionPlayer.Destroy();
            mRRegionPlayer = null;
        }

        if (mRRegionNpc != null)
        {
            mRRegionNpc.Destory();
            mRRegionNpc = null;
        }

        if (mRRegionGateway != null)
        {
            mRRegionGateway.Destory();
            mRRegionGateway = null;
        }

        if (mRRegionSyncPlayer != null)
        {
            mRRegionSyncPlayer.Destory();
            mRRegionSyncPlayer = null;
        }

        if (mRRegionNavigate != null)
        {
            mRRegionNavigate = null;
        }

        if (mRRegionEffect != null)
        {
            mRRegionEffect.Destory();
            mRRegionEffect = null;
        }

        if (mRRegionWeather != null)
        {
            mRRegionWeather = null;
        }

        if (mRRegionMap != null)
        {
            mRRegionMap.Destory();
            mRRegionMap = null;
        }

        if (mPlayerFactoryPool != null)
        {
            mPlayerFactoryPool.Dispose();
            mPlayerFactoryPool = null;
        }
    }
    
    public void LoadData()
    {
        // Set before creating the player so the managers are live by the time the first Update
        // arrives; without the main city form they stay off.
        bEnable = mMFUIMainCityForm != null;

        // The player cell must exist before the camera, sound attachment and sync-player manager
        // are pointed at it.
        mRRegionPlayer.Create(RegionData);
        mRRegionCamera.InitRegionCamera(mRRegionPlayer.GetPlayer());
        SoundUtility.AttachTo(mRRegionPlayer.GetPlayer().GetRoot());
        mRRegionSyncPlayer.SetPlayer(mRRegionPlayer.GetPlayer());

        // NPC rows are fetched for the system's current scene row, not for RegionData.mapID.
        List<NpcCsvCell> npclist = mRegionMapSystem.GetNpcCsvByMapid(mRegionMapSystem.mSceneCsvCell.sceneId);
        for (int i=0; i<npclist.Count; ++i)
        {
            NpcCsvCell cell = npclist[i];
            // AvatarNpc rows become NPC cells; ObjectNpc, GatewayNpc and SceneNpc rows become
            // gateways; any other type is skipped.
            switch (cell.npcType)
            {
                case NpcCsvCellType.AvatarNpc:
                    mRRegionNpc.AddNPC(cell);
                    break;
                case NpcCsvCellType.ObjectNpc:
                case NpcCsvCellType.GatewayNpc:
                case NpcCsvCellType.SceneNpc:
                    mRRegionGateway.AddGateway(cell);
                    break;
            }
        }
        npclist.Clear();
        npclist = null;
    }

    public void UnloadData()
    {
        SoundUtility.AttachTo(null);
        mRRegionSyncPlayer.SetPlayer(null);
    }

    public void OnCellIdled(IRegionData begin, IRegionData target, IRegionCellHandler handler)
    {
        // The handler tied to the event goes first, then the map system, and either returning true
        // ends the dispatch. Otherwise every registered handler except that one is called and
        // their results are ignored. For example, if handler A and the system both return false,
        // each other registered handler is called once.
        if (handler != null && handler.OnCellIdled(begin, target))
        {
            return;
        }

        if (mRegionMapSystem.OnCellIdled(begin, target))
        {
            return;
        }

        for (int i = 0; i < regioncelllist.Count; ++i)
        {
            IRegionCellHandler tmp = regioncelllist[i];
            if (tmp == handler)
            {
                continue;
            }

            tmp.OnCellIdled(begin, target);
        }
    }

    public void OnCellIdled(IRegionData begin, Vector3 target)
    {
        // Position arrivals skip the specific handler and the system, go only to registered
        // handlers, and ignore null entries.
        for (int i = 0; i < regioncelllist.Count; ++i)
        {
            IRegionCellHandler tmp = regioncelllist[i];
            if (tmp == null)
                continue;
            tmp.OnCellIdled(begin, target);
        }
    }

    public void OnCellCreated(IRegionData npc)
    {
        for (int i = 0; i < regioncelllist.Count; ++i)
        {
            regioncelllist[i].OnCellCreate(npc);
        }
    }

    public void OnCellDestroy(IRegionData npc)
    {
        for(int i=0; i<regioncelllist.Count; ++i)
        {
            regioncelllist[i].OnCellDestroy(npc);
        }
    }

    public void OnCellEnter(IRegionData data)
    {
        for (int i = 0; i < regioncelllist.Count; ++i)
        {
            regioncelllist[i].OnCellEnter(data);
        }
    }

    public void OnCellQuit(IRegionData data)
    {
        for (int i = 0; i < regioncelllist.Count; ++i)
        {
            regioncelllist[i].OnCellQuit(data);
        }
    }

    public void OnNavigateCancel(IRegionData data)
    {
        // Cancelling notifies the walk's own handler or, when it has none, every registered
        // handler, then removes the walk and hides the tip. A mover with no walk is ignored.
        if (mRRegionNavigate.IsNavigate(data))
        {
            NavigateData nd = mRRegionNavigate.Get(data);
            if (nd != null)
            {
                if (nd.handler != null)
                {
                    nd.handler.OnNavigateCancel(data);
                }
                else
                {
                    for (int i = 0; i < regioncelllist.Count; ++i)
                    {
                        regioncelllist[i].OnNavigateCancel(data);
                    }
                }
                mRRegionNavigate.Remove(data);
                mRRegionNavigate.ShowTip = false;
            }
        }
    }


    bool OnSyncPlayerCellSelected(RSyncPlayerCell player)
    {
        Vector3 localPos = mRRegionPlayer.GetPlayer().GetRoot().transform.position;
        Vector3 remotePos = player.GetRoot().transform.position;

        // For other players the dialog walk is tried first. NavigateTo returns false only when the
        // player is already close and the arrival was dispatched; only then are handlers offered
        // the selection.
        if (NavigateTo(player.GetDlgCell()))
        {
            return true;
        }

        for (int i = 0; i < regioncelllist.Count; ++i)
        {
            IRegionCellHandler handler = regioncelllist[i];
            if (handler == null)
                continue;

            if (handler.OnCellSelected(player))
                return true;
        }

		Debuger.Log ("RegionMapMgr.OnSyncPlayerCellSelected " + player.GetName ());

        return false;
    }

    bool OnNpcSelected(RNpcCell npc)
    {
        // NPCs are offered to handlers before any walk, the opposite order to other players.
        for (int i = 0; i < regioncelllist.Count; ++i)
        {
            IRegionCellHandler handler = regioncelllist[i];
            if (handler == null)
                continue;

            if (handler.OnCellSelected(npc))
                return true;
        }

        if (NavigateTo(npc.GetDlgCell()))
        {
            return true;
        }

        return false;
    }

    bool OnGatewaySelected(RNpcCell gateway)
    {
        if (gateway is RNpcCell)
        {
            RNpcCell grent = gateway;
            NpcCsvCellType type = grent.GetNpcCsvCell().npcType;
            switch (type)
            {
                case NpcCsvCellType.SceneNpc:
                    // A scene teleport first asks the map system to enter the gateway.
                    if (mRegionMapSystem.OnEnterGateway(gateway))
                        return true;
                    break;
                default:
                    break;
            }
        }

        for (int i = 0; i < regioncelllist.Count; ++i)
        {
            IRegionCellHandler handler = regioncelllist[i];
            if (handler == null)
                continue;

            if (handler.OnCellSelected(gateway))
                return true;
        }

        //移动到NPC身边导航
        if (Vector3.Distance(gateway.GetRoot().transform.position, mRRegionPlayer.GetPlayer().GetRoot().transform.position) > 2f)
        {
            // Farther than 2 units (for example 3) starts a Dlg walk to the gateway's dialog cell;
            // within 2 units nothing more happens. Either way the selection is reported as
            // handled.
            mRRegionNavigate.NavigateTo(mRRegionPlayer.GetPlayer(), gateway.GetDlgCell(), NaviType.Dlg, null);
            return true;
        }

        return true;
    }

    public void UpdateStateImmediate()
    {
        if (!bEnable)
            return;

        OnUpdateEnableFS();
        OnUpdateRegionVisible();
        OnUpdateOtherPlayerVisible();
    }


    /// <summary>
    /// 统一的FS更新接口
    /// //1、如果有镜头操作，屏蔽FS输入
    /// //2、区域状态还没准备好，屏蔽FS输入
    /// //3、对话状态没结束，屏蔽FS输入
    /// </summary>
    void OnUpdateEnableFS()
    {
        bool flag = true;

        // Each condition can only clear the flag, so a camera dialog or either of the two form
        // flags turns input off.
        flag = flag && !mRRegionCamera.IsDlg();  //如果对话中，就输势能

        flag = flag && !mMFUIMainCityForm.IsDisableHud;

        flag = flag && !mMFUIMainCityForm.mOpenFuning;   //打开孵化系统，屏蔽input

        // Nothing is written while the result is unchanged, so the form's bInput is set only on
        // transitions and otherwise keeps any value set elsewhere.
        if (m_CurEnableFS == flag)
            return;

        //camera
        bool needsetinput = mMFUIMainCityForm.bInput;
        if (flag)
        {
            needsetinput = true;
        }
        else
        {
            needsetinput = false;
        }

        mMFUIMainCityForm.bInput = needsetinput;
        
        m_CurEnableFS = flag;

        return;
    }

    /// <summary>
    /// 统一的是否显示3d场景接口
    /// //1、总开关（是否显示流光溢彩，设置小界面中按下面的按钮）
    /// </summary>
    void OnUpdateRegionVisible()
    {
        bool flag = !mMFUIMainCityForm.IsHide3dscene;

        if (m_CurEnableRegion  == flag)
            return;

        // Scene visibility is applied by enabling or disabling the region camera, on change only.
        mRRegionCamera.GetRegionCamera().GetCamera().enabled=flag;
        m_CurEnableRegion = flag;
    }

    /// <summary>
    /// 统一的是否显示其他玩家接口
    /// </summary>
    void OnUpdateOtherPlayerVisible()
    {
        bool flag = !mMFUIMainCityForm.IsHideOtherplayer;

        if (m_CurEnableOtherPlayer == flag)
            return;

        // Other players are shown or hidden by toggling camera layer 12 on the region camera, on
        // change only.
        if (flag)
        {
            mRRegionCamera.CameraEnableLayer(12);
        }
        else
        {
            mRRegionCamera.CameraDisableLayer(12);
        }

        m_CurEnableOtherPlayer = flag;
    }

    public bool OnFSNoPlayer(GameObject obj)
    {
        if (obj == null)
            return false;

        // Clicks on scene objects are ignored while OnUpdateEnableFS has input disabled.
        if (!m_CurEnableFS)
            return false;

        // NPCs are checked before gateways. True means the object belonged to one of them,
        // whatever the selection handlers did.
        RNpcCell rnpc = mRRegionNpc.GetNpc(obj);
        if (rnpc != null)
        {
            OnNpcSelected(rnpc);
            return true;
        }

        RNpcCell rgt = mRRegionGateway.GetGateway(obj);
        if (rgt != null)
        {
            OnGatewaySelected(rgt);
            return true;
        }

        return false;
    }

    public bool OnFSPlayer(GameObject obj)
    {
        if (!m_CurEnableFS)
            return false;

        if (obj == null)
            return false;

        RSyncPlayerCell player = mRRegionSyncPlayer.GetRSyncPlayer(obj);
        if (player == null)
            return false;

        return OnSyncPlayerCellSelected(player);
    }

    public void OnFSClick(Vector3 pos)
    {
        if (!m_CurEnableFS)
            return;

        if (mRRegionPlayer == null)
            return;



        //判断是否导航中，是的话FS会中断导航
        OnNavigateCancel(mRRegionPlayer.GetPlayer());

        // Any pending walk was cancelled just above, so its arrival cannot fire after the player
        // heads elsewhere. Then the player moves and Blink is played at the clicked point.
        bool ret = mRRegionPlayer.GetPlayer().MoveTo(pos);

        mRRegionInput.Blink(pos);
    }

    bool NavigateTo(IRegionData data)
    {
        // Within 0.5 units the arrival is dispatched at once with no specific handler and false is
        // returned; otherwise a Dlg walk is started.
        if (!mRRegionNavigate.IsNeedNavigate(mRRegionPlayer.GetPlayer(), data, 0.5f))
        {
			Debuger.Log ("RegionMapMgr.NavigateTo.Debuger.Log " + data.GetName ());

            OnCellIdled(mRRegionPlayer.GetPlayer(), data, null);
            return false;
        }

        if (mRRegionNavigate.NavigateTo(mRRegionPlayer.GetPlayer(), data, NaviType.Dlg, null))
        {
            return true;
        }

        // If the walk could not start, any older walk for the player is stopped. True is still
        // returned, so callers treat the selection as handled.
        NavigateStop(mRRegionPlayer.GetPlayer());

        return true;
    }

    public void NavigateStop(IRegionData begin)
    {
        if (!mRRegionNavigate.IsNavigate(begin))
            return;

        NavigateData data = mRRegionNavigate.Get(begin);
        // The walk is removed before the cancel is dispatched, so handlers already see IsNavigate
        // return false.
        mRRegionNavigate.Remove(begin);
        if (data != null)
        {
            mRRegionNavigate.ShowTip = false;
            if (data.handler != null)
            {
                data.handler.OnNavigateCancel(begin);
            }
            else
            {
                for (int i = 0; i < regioncelllist.Count; ++i)
                {
                    regioncelllist[i].OnNavigateCancel(begin);
                }
            }
        }

        RPlayerCell player = mRRegionPlayer.GetPlayer();
        if (player == begin)
        {
            // For the local player, its current position and rotation are passed to PosTo.
            player.PosTo(player.GetRoot().transform.position, player.GetRoot().transform.eulerAngles);
        }
    }

    public void OnOption()
    {
        // Forwards to the scene data held by the region map.
        mRRegionMap.mRSceneData.Setting();
    }
}
