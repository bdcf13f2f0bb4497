/*
 * Drives entering, running and leaving the region map, and keeps NPC and scene tables built from
 * CSV data. Init fills both tables; a successful EnterMapResponse looks up the scene row and
 * streams the scene, after which HandlePrepareEnterScene loads region prefabs and creates a
 * RegionMapMgr, HandleOnEnterScene tells it the region is loaded, and Update feeds it queued
 * player sync and frame time. Leaving releases the prefabs, calls LeaveMap and finally drops the
 * manager. Gateway NPCs go through a PreChangeMap request and a confirmation prompt before a new
 * EnterMapRequest is sent.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using Talnenia.Net;

public partial class RegionMapSystem : GameSystemBase
{
    /// <summary>
    /// Scene row of the map named by the last successful EnterMapResponse; HandlePrepareLeaveScene
    /// reads its background music when Region is being entered.
    /// </summary>
    public SceneCsvCell mSceneCsvCell = null;

    /// <summary>
    /// Starts as an empty response and is replaced by each successful EnterMapResponse;
    /// HandlePrepareEnterScene takes the map id from it.
    /// </summary>
    public EnterMapResponse mEnterMapResponse = new EnterMapResponse();

    private RegionMapMgr mRegionMgr = null;

    /// <summary>
    /// Region prefabs loaded in HandlePrepareEnterScene and disposed in HandlePrepareLeaveScene.
    /// </summary>
    private ResData[] mResDatas = null;

    /// <summary>
    /// Both tables are keyed by the row's own id and filled once in Init; a repeated id makes Add
    /// throw.
    /// </summary>
    private Dictionary<int, NpcCsvCell> dicNpcCsvCell = new Dictionary<int, NpcCsvCell>();
    private Dictionary<int, SceneCsvCell> dicSceneCsvCell = new Dictionary<int, SceneCsvCell>();

    private bool bEntering = false;
    private long ChangeNpcID = 0;
    /// <summary>
    /// Incremented per PreChangeMapRequest and decremented per ChangeMapResponse; it is only
    /// logged.
    /// </summary>
    private int bEnterTime = 0;
    public List<Protocol> mListSync = new List<Protocol>();

    /// <summary>
    /// Init this instance.
    /// </summary>
    public override void Init()
    {
        // Base initialization runs first, then the NPC table, then the scene table; neither table
        // reads the other.
        base.Init();
        LoadNpcDataFormCSV();
        LoadSceneDataFormCSV();
    }
    /// <summary>
    /// Dispose this instance.
    /// </summary>
    protected override void Dispose()
    {
        mEnterMapResponse = null;
        if (mRegionMgr != null)
        {
            mRegionMgr.LeaveMap(this, null);
            mRegionMgr = null;
        }
        base.Dispose();
    }

    public override uint GetSysID()
    {
        return (uint)SystemID.RegionMapSystem;
    }

    /// <summary>
    /// content[0] is the value and content[1] the key, so the chat text "true,cpj" sets
    /// GameDebug.HUD_CPJ to true. Needs at least two entries, bool.Parse accepts only true or false
    /// in any letter case, and the city keys dereference the manager and its RegionMapMono. Unknown
    /// keys are ignored, and true is always returned.
    /// </summary>
    public override bool Command(string[] content)
    {
        if (content[1] == "cpj")
            GameDebug.HUD_CPJ = bool.Parse(content[0]);
        else if (content[1] == "city")
            GameDebug.CITY = bool.Parse(content[0]);
        else if (content[1] == "name")
            GameDebug.HUD_NAME = bool.Parse(content[0]);
        else if (content[1] == "citya")
            mRegionMgr.mRegionMapMono.EnableAnimation(bool.Parse(content[0]));
        else if (content[1] == "citym")
            mRegionMgr.mRegionMapMono.EnableMeshRenderers(bool.Parse(content[0]));
        else if (content[1] == "citys")
            mRegionMgr.mRegionMapMono.EnableSkinnedMeshRenderers(bool.Parse(content[0]));
        else if (content[1] == "cityt")
            mRegionMgr.mRegionMapMono.EnableTrailRenderers(bool.Parse(content[0]));
        else if (content[1] == "cityp")
            mRegionMgr.mRegionMapMono.EnableParticleSystems(bool.Parse(content[0]));
        else if (content[1] == "cityf")
            mRegionMgr.mRegionMapMono.EnableFog(bool.Parse(content[0]));
        else if (content[1] == "citysh")
            mRegionMgr.mRegionMapMono.EnableShader(content[0]);
        else if (content[1] == "mfui")
        {
            // The camera object is looked up by hierarchy path on each call, so it must exist
            // under that path.
            GameObject g = GameObject.Find("__MFUI/Camera");
            g.camera.enabled = bool.Parse(content[0]);
        }
        else if (content[1] == "abp")
            AssetBundleUti.ShowParticleSys= bool.Parse(content[0]);

        return true;
    }



    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Dispatches on message id; ids not listed here are ignored.
        switch (protocol.MessageId())
        {
            case (ushort)RegionPlayerActID.EnterMapResponse:
                HandleEnterMapResponse(protocol);
                break;
            case (ushort)RegionPlayerActID.MapPlayerSyncResponse:
                {
                    MapPlayerSyncResponse response = (MapPlayerSyncResponse)protocol;
                    HandleMapPlayerSyncResponse(response);
                }
                break;
            case (ushort)RegionPlayerActID.MapPlayerSyncInfoResponse:
                {
                    MapPlayerSyncInfoResponse response = (MapPlayerSyncInfoResponse)protocol;
                    HandleMapPlayerSyncInfoResponse(response);
                }
                break;
            case (ushort)RegionPlayerActID.ChangeMapResponse:
                {
                    PreChangeMapResponse response = (PreChangeMapResponse)protocol;
                    HandleChangeMapResponse(response);
                }
                break;
            case (ushort)MsgID.GlobalMsgResponse:
                {
                    GlobalChatResponse response = (GlobalChatResponse)protocol;
                    ReceiveChatMsg(response);
                }
                break;
        }
    }

    private void HandleEnterMapResponse(Protocol protocol)
    {
        // The loading indicator is hidden whatever the outcome.
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        EnterMapResponse response = (EnterMapResponse)protocol;

        // Only a result equal to Int_ResultMsg counts as success; any other result shows the
        // server's message and loads nothing.
        if (response.Opt() == (int)DataOperation.Int_ResultMsg)
        {
            mEnterMapResponse = response;
            // Scene bundles are read from res/scene/ under the streaming assets path, with
            // RegionCommon passed alongside the scene's own resource name.
            string path = ProjectSystem.StreamingAssets + "/res/scene/";

            mSceneCsvCell = GetBySceneID(response.mapID);

            if(mSceneCsvCell != null)
            {
                // A failed load and an unknown map id both show an alert whose Close button logs
                // the player out through MFAlertEventHandler.
                if (
                    GameLogic.LoadStreamScene(ESCENE.Region, mSceneCsvCell.sceneRes, "RegionCommon", path) == false)
                {
                    MFUIAlertManager.Instance.ShowAlert("Change ", "GameLogic.LoadStreamScene " + mSceneCsvCell.sceneName + " Failed! ", "Close", new MFAlertEventHandler(MFAlertEventHandler), true);
                    Debuger.LogError("RegionMapSystem.HandleEnterMapResponse " + mSceneCsvCell.sceneName);
                }
            }
            else
            {
                MFUIAlertManager.Instance.ShowAlert("Change ", "Change To " + response.mapID + " Failed! ", "Close", new MFAlertEventHandler(MFAlertEventHandler), true);
                Debuger.LogError("RegionMapSystem.HandleEnterMapResponse " + response.mapID);
            }
        }
        else
        {
            HerosPrompt.Prompt(response.message, null, null, false);
        }
    }

    public void MFAlertEventHandler(MFUIAlertViewNew sender)
    {
        GameLogic.Instance.LogoutGame();
    }

    private void HandleMapPlayerSyncResponse(Protocol protocol)
    {
        // Sync responses that arrive before a manager and its sync-player exist are dropped.
        if (mRegionMgr == null || mRegionMgr.mRRegionSyncPlayer == null)
            return;

        MapPlayerSyncResponse response = (MapPlayerSyncResponse)protocol;
        if (response.Opt() == (int)DataOperation.Int_ResultMsg)
        {
            mRegionMgr.mRRegionSyncPlayer.UpdatePlayerListPos(response);
        }
    }

    private void HandleMapPlayerSyncInfoResponse(Protocol protocol)
    {
        if (mRegionMgr == null || mRegionMgr.mRRegionSyncPlayer == null)
            return;

        MapPlayerSyncInfoResponse response = (MapPlayerSyncInfoResponse)protocol;
        if (response.Opt() == (int)DataOperation.Int_ResultMsg)
        {
            mRegionMgr.mRRegionSyncPlayer.UpdatePlayerListInfo(response);
        }
    }

    /// <summary>
    /// Handles the on enter scene.
    /// </summary>
    /// <param name="sender">Sender.</param>
    public override void HandleOnEnterScene(SceneManager sender)
    {
        // The ranking tip panel closes on every scene entry; the rest runs only for Region and
        // relies on HandlePrepareEnterScene having created mRegionMgr.
        MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_RankingTisp);
        if (sender.CurrentScene != ESCENE.Region)
            return;
        AppUserBehavior.GameBehavior("RegionMapSystem.HandleOnEnterScene ");
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        mRegionMgr.OnRegionLoaded();
    }

    /// <summary>
    /// Handles the on leave scene.
    /// </summary>
    /// <param name="sender">Sender.</param>
    public override void HandleOnLeaveScene(SceneManager sender)
    {
        base.HandleOnLeaveScene(sender);
        // Mirrors the entry handler: the ranking tip reopens on every scene exit, and only leaving
        // Region drops the manager, which also stops Update from driving it.
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_RankingTisp);
        if (sender.LeavingScene != ESCENE.Region)
            return;
        AppUserBehavior.GameBehavior("RegionMapSystem.HandleOnLeaveScene ");
        mRegionMgr = null;
    }




    /// <summary>
    /// Handles the prepare enter scene.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="done">Done.</param>
    public override void HandlePrepareEnterScene(SceneManager sender, PrepareDone done)
    {
        // Other scenes are acknowledged at once through done; for Region, done is handed to the
        // manager's EnterMap instead.
        if (sender.EnteringScene != ESCENE.Region)
        {
            done(this, 1);
            return;
        }

        // Five region prefabs are held for the whole stay and released in HandlePrepareLeaveScene.
        mResDatas = new ResData[5];
        mResDatas[0] = MFResources.LoadGameObject(@"Region/MainCityScene");
        mResDatas[1] = MFResources.LoadGameObject(@"Region/MainCityScene_Character3D");
        mResDatas[2] = MFResources.LoadGameObject(@"Region/MainCityScene_FingerGestures");
        mResDatas[3] = MFResources.LoadGameObject(@"Region/MainCityScene_Plane");
        mResDatas[4] = MFResources.LoadGameObject(@"Region/RegionResMgr");

        AppUserBehavior.GameBehavior("RegionMapSystem.HandlePrepareEnterScene ");
        RegionUISystem ss = GameSystem.GetGameSystem<RegionUISystem>();
        // The UI system receives the NPC rows whose scene matches the map id of the last
        // EnterMapResponse.
        NpcCsvCell[] list = GetNpcCsvByMapid(mEnterMapResponse.mapID).ToArray();
        ss.EnterScene(list);


        mRegionMgr = new RegionMapMgr(this);
        mRegionMgr.EnterMap(mEnterMapResponse, sender.CurrentScene, this, done);
    }

    /// <summary>
    /// Handles the prepare leave scene.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="done">Done.</param>
    public override void HandlePrepareLeaveScene(SceneManager sender, PrepareDone done)
    {
        Debuger.Log("RegionMapMgr HandlePrepareLeaveScene ------------------> " + sender.CurrentScene);
        // Background music starts here when Region is being entered, using the scene row set by
        // HandleEnterMapResponse.
        if (sender.EnteringScene == ESCENE.Region)
        {
            GameLogic.PlaySceneGBgm("/sound/region/", mSceneCsvCell.sceneBgm);
        }


        if (sender.LeavingScene != ESCENE.Region)
        {
            done(this, 1);
            return;
        }

        AppUserBehavior.GameBehavior("RegionMapSystem.HandlePrepareLeaveScene ");
        // Each held prefab is disposed and its slot cleared before the manager leaves the map with
        // done.
        if (mResDatas != null)
        {
            for (int i = 0; i < mResDatas.Length; i++)
            {
                mResDatas[i].Dispose();
                mResDatas[i] = null;
            }
            mResDatas = null;
        }
        if (mRegionMgr != null)
        {
            mRegionMgr.LeaveMap(this, done);
        }
    }

    /// <summary>
    /// Raises the update event.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (mRegionMgr != null)
        {
            // Queued player sync is applied before the manager advances by the frame's deltaTime.
            UpdateSync();
            mRegionMgr.Update(Time.deltaTime);
        }
    }
    protected override void HandleOnDisconnect()
    {
        base.HandleOnDisconnect();
    }

    public override void OnOption()
    {
        if (mRegionMgr != null)
            mRegionMgr.OnOption();
    }

    public void UpdateAvatar(AssemblerInfo info)
    {
        if (mRegionMgr != null)
            mRegionMgr.mRRegionPlayer.UpdateAvatar(info);
    }

    ///request
    ///1进图请求
    public void MapGatewayEnterRequest(int gatewayid)
    {
        NetModule.SendProtocol(new EnterMapRequest { npcid = gatewayid });
    }

    //exit from gateway
    public void ChangeMapEnterRequest(int gatewayid)
    {
        NetModule.SendProtocol(new ChangeMapRequest { npcid = gatewayid });
    }

    /// <summary>
    /// Timeout callback for the loading indicator shown by PreChangeMapRequest, also used when the
    /// prompt is cancelled; it only hides the indicator.
    /// </summary>
    void LoadingTimesUp()
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        Debuger.Log("RegionMapSystem.LoadingTimesUp ");
    }

    public bool OnEnterGateway(RNpcCell cell)
    {
        // Records the gateway id, then asks the server about a change for that NPC's row; true is
        // returned whether or not the row exists, so OnCellIdled treats every SceneNpc as handled.
        ChangeNpcID = cell.GetID();
        //sceneID
        NpcCsvCell npccsv = GetNpcByNpcId(cell.GetID());
        if (npccsv == null)
            return true;
        //readyEnter
        PreChangeMapRequest(npccsv.npcId);

        return true;
    }
    //send request
    void PreChangeMapRequest(int npcid)
    {
        bEnterTime++;
        Debuger.Log("RegionMapSystem.PreChangeMapRequest " + bEnterTime + " npcid: " + npcid);
        // Shows a loading indicator with a 10f time limit, hidden by HandleChangeMapResponse or by
        // LoadingTimesUp.
        MFUIAlertManager.ShowLoadings(true, true, 10f, new MFUILoadingTimesUp(LoadingTimesUp));
        NetModule.SendProtocol(new PreChangeMapRequest { npcid = npcid });
    }
    //response OpenUIAlert
    void HandleChangeMapResponse(PreChangeMapResponse response)
    {
        bEnterTime--;
        Debuger.Log("RegionMapSystem.HandleChangeMapResponse " + bEnterTime);
        ///请求返回关闭
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);

        // Confirming the prompt sends EnterMapRequest for the npc id carried in the response;
        // cancelling only hides the loading indicator.
        PromptType promptType = HerosPrompt.Prompt(response.message, clickOk =>
        {
            MapGatewayEnterRequest(response.npcid);
        }, clickCancel =>
        {
            LoadingTimesUp();
        }, true);

        Debuger.Log(promptType);
        if (promptType == PromptType.Tips)   //提示框
        {

        }
    }

    //MsgID.GlobalMsgResponse
    public void ReceiveChatMsg(GlobalChatResponse response)
    {
        if (response.Opt() != (int)DataOperation.Int_ResultMsg)
            return;

        // Chat commands: a successful message from role debugadmin, received while the local
        // character is named debugclient, is split on commas and run through Command, so
        // "false,citya" turns city animation off.
        if (response.rolename == "debugadmin"
            && GameData.Instance.m_Data_CharacterInfo.name == "debugclient")
        {
            Debuger.Log(response.chatContent);
            string[] str = response.chatContent.Split(',');
            Command(str);
        }
    }
    #region npcScene
    /// <summary>
    /// Npcs the data form CSV.
    /// </summary>
    /// <returns><c>true</c>, if data form CSV was npced, <c>false</c> otherwise.</returns>
    public bool LoadNpcDataFormCSV()
    {
        // Returns false only when the CSV map is null or empty. An exception, such as Add meeting
        // a repeated npc id, is logged and stops the loop with the rows read so far kept, and true
        // is still returned.
        try
        {
            if (ItemManager.getInstance.npcCsvMap == null)
            {
                Debuger.LogError("Csv npcCsvMap is Null");
                return false;
            }
            if (ItemManager.getInstance.npcCsvMap.Count == 0)
            {
                Debuger.LogError("Csv npcCsvMap is Empty");
                return false;
            }
            foreach (KeyValuePair<int, NpcCsv> item in ItemManager.getInstance.npcCsvMap)
            {
                NpcCsvCell nc = new NpcCsvCell();
                nc.npcId = item.Value.npcId;        //NpcId
                nc.npcIcon = item.Value.npcIcon;        //NpcIcon
                
                // The type is converted first because the function kind below is derived from the
                // converted type; an unknown type such as 7 gives Null for both and logs two
                // errors.
                nc.npcType = ToNpcCsvCellType(item.Value.npcId, item.Value.npcType);       //NpcType
                nc.npcName = ItemManager.getInstance.getLanguageText(item.Value.npcName); //NpcName.CsvText
                nc.npcModule = item.Value.npcModule;       //NpcModule
                // Flag columns count as true only when they hold exactly 1.
                nc.npcDialogShow = item.Value.npcDialogShow == 1 ? true : false; //NpcDialogShow
                nc.npcDialog = ItemManager.getInstance.getLanguageText(item.Value.npcDialog); //NpcDialog
                nc.npcTitle = item.Value.npcTitle;       //NpcTitle
                nc.npcFunType = ToNpcCsvCellFun(item.Value.npcId, nc.npcType); //NpcFunType
                nc.npcFun = item.Value.npcFun;       //NpcFun
                nc.npcSound = item.Value.npcSound;       //NpcSound
                nc.npcSceneIn = item.Value.npcSceneIn;       //NpcSceneIn
                ToNpcCsvCoods(item.Value.npcId, item.Value.npcCoods, out nc.npcCoodsPos, out nc.npcCoodsRot);
                nc.npcListShow = item.Value.npcListShow == 1 ? true : false; //NpcListShow
                nc.npcListDesc = ItemManager.getInstance.getLanguageText(item.Value.npcListDesc);    //NpcListDesc
                dicNpcCsvCell.Add(nc.npcId, nc);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
        return true;
    }

    /// <summary>
    /// Reads a position "x,y,z", optionally followed by ";" and a rotation "x,y,z" in degrees.
    /// Missing or unreadable parts give zero vectors (logged with the id).
    /// </summary>
    void ToNpcCsvCoods(int id, string coods, out Vector3 pos, out Vector3 rot)
    {
        pos = Vector3.zero;
        rot = Vector3.zero;
        if (string.IsNullOrEmpty(coods))
        {
            return;
        }
        // Text after a second ';' is ignored. "1,2;0,90,0" fails the position because it has two
        // parts, leaving it zero with an error, while the rotation still parses to (0, 90, 0).
        string[] parts = coods.Split(';');
        if (!ToVector3(parts[0], out pos))
        {
            Debuger.LogError("id: " + id + " RegionMapSystem.ToNpcCsvCoods position " + coods);
        }
        if (parts.Length > 1 && !ToVector3(parts[1], out rot))
        {
            Debuger.LogError("id: " + id + " RegionMapSystem.ToNpcCsvCoods rotation " + coods);
        }
    }

    /// <summary>
    /// Needs exactly three comma-separated parts, and the invariant culture makes "1.5" parse the
    /// same under every device locale. On any failure v stays zero, so "1,x,3" gives no partial
    /// vector.
    /// </summary>
    static bool ToVector3(string text, out Vector3 v)
    {
        v = Vector3.zero;
        string[] xyz = text.Split(',');
        float x, y, z;
        if (xyz.Length != 3
            || !float.TryParse(xyz[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)
            || !float.TryParse(xyz[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y)
            || !float.TryParse(xyz[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out z))
        {
            return false;
        }
        v = new Vector3(x, y, z);
        return true;
    }

    NpcCsvCellType ToNpcCsvCellType(int npcid, int type)
    {
        // Values 1 to 4 map to the four NPC kinds; any other value is logged and becomes Null.
        switch (type)
        {
            case 1:
                return NpcCsvCellType.AvatarNpc;
            case 2:
                return NpcCsvCellType.ObjectNpc;
            case 3:
                return NpcCsvCellType.GatewayNpc;
            case 4:
                return NpcCsvCellType.SceneNpc;
            default:
                Debuger.LogError("npcid: " + npcid + "RegionMapMgr.ToNpcCsvCellType " + type);
                return NpcCsvCellType.Null;
        }
    }

    NpcCsvCellFun ToNpcCsvCellFun(int npcid, NpcCsvCellType type)
    {
        // Avatar and object NPCs share openFunId; gateways use chapterId and scene NPCs use
        // sceneId.
        switch (type)
        {
            case NpcCsvCellType.AvatarNpc:
            case NpcCsvCellType.ObjectNpc:
                return NpcCsvCellFun.openFunId;
            case NpcCsvCellType.GatewayNpc:
                return NpcCsvCellFun.chapterId;
            case NpcCsvCellType.SceneNpc:
                return NpcCsvCellFun.sceneId;
            default:
                Debuger.LogError("RegionMapMgr.ToNpcCsvCellFun npcid: " + npcid + " type: " + type);
                return NpcCsvCellFun.Null;
        }
    }

    public List<NpcCsvCell> GetNpcCsvByMapid(int sceneid)
    {
        // Always returns a new list, empty when no row's npcSceneIn matches; order follows
        // dictionary enumeration.
        List<NpcCsvCell> list = new List<NpcCsvCell>();
        foreach (var item in dicNpcCsvCell.Values)
        {
            if (item.npcSceneIn == sceneid)
                list.Add(item);
        }
        return list;
    }

    public NpcCsvCell GetNpcByNpcId(long npcid)
    {
        // Scans every row and returns the first whose npcId matches, or null.
        foreach (var item in dicNpcCsvCell.Values)
        {
            if (item.npcId == npcid)
                return item;
        }
        return null;
    }

    /// <summary>
    /// sceneData
    /// </summary>
    /// <returns></returns>
    public bool LoadSceneDataFormCSV()
    {
        // Same contract as LoadNpcDataFormCSV, except that an exception is logged as a warning.
        try
        {
            if (ItemManager.getInstance.sceneCsvMap == null)
            {
                Debuger.LogError("Csv sceneCsvMap is Null");
                return false;
            }
            if (ItemManager.getInstance.sceneCsvMap.Count == 0)
            {
                Debuger.LogError("Csv sceneCsvMap is Empty");
                return false;
            }
            foreach (KeyValuePair<int, SceneCsv> item in ItemManager.getInstance.sceneCsvMap)
            {
                SceneCsvCell c = new SceneCsvCell();
                c.sceneId = item.Value.sceneId;
                c.sceneRes = item.Value.sceneRes;
                c.sceneSeIn = item.Value.sceneSeIn;
                c.sceneType = (SceneCsvCellType)item.Value.sceneType;
                c.sceneName = ItemManager.getInstance.getLanguageText(item.Value.sceneName);
                c.sceneDesc = ItemManager.getInstance.getLanguageText(item.Value.sceneDesc);
                c.sceneLvMin = item.Value.sceneLvMin;
                c.sceneLvMax = item.Value.sceneLvMax;
                c.sceneWidth = item.Value.sceneWidth;
                c.sceneHeight = item.Value.sceneHeight;
                // Birth coordinates use the same "pos;rot" format as NPCs, with errors logged
                // against the scene id.
                ToNpcCsvCoods(item.Value.sceneId, item.Value.sceneBirthCoods, out c.npcCoodsPos, out c.npcCoodsRot);
                c.sceneBirthOpen = item.Value.sceneBirthOpen == 1 ? true : false;
                c.sceneOpenPrompt = item.Value.sceneOpenPrompt;
                c.sceneTelePrompt = item.Value.sceneTelePrompt;
                c.sceneBgm = item.Value.sceneBgm;

                dicSceneCsvCell.Add(c.sceneId, c);
            }
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }

        return true;
    }

    public SceneCsvCell GetBySceneID(int id)
    {
        // Null for an unknown id; HandleEnterMapResponse treats that as a failed map change.
        SceneCsvCell data = null;
        if (dicSceneCsvCell.TryGetValue(id, out data))
            return data;
        return null;
    }
    #endregion
    #region idel
    /// <summary>
    /// Raises the cell idled event.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="target">Target.</param>
    /// <returns><c>true</c>, if cell idled was raised, <c>false</c> otherwise.</returns>
    public bool OnCellIdled(IRegionData data, IRegionData target)
    {
        // Only a target that is an RNpcCell whose row is of type SceneNpc is handled, and the row
        // is looked up through the registered RegionMapSystem.
        RegionMapSystem mSystem = GameSystem.GetGameSystem<RegionMapSystem>();
        if (target is RNpcCell)
        {
            NpcCsvCell npc = mSystem.GetNpcByNpcId(target.GetID());
            NpcCsvCellType type = npc.npcType;
            switch (type)
            {
                case NpcCsvCellType.SceneNpc:
                    if (mSystem.OnEnterGateway((RNpcCell)target))
                        return true;
                    break;
            }
        }

        return false;
    }
    #endregion

    public void StopNavigate(IRegionData begin)
    {
        mRegionMgr.NavigateStop(begin);
    }

    #region -- u3d --
    void UpdateSync()
    {
        // Takes the sync contents queued in GameData, casts each to MapPlayerSyncResponse and
        // applies it as player positions, then clears the list.
        mListSync = GameData.Instance.PopSyncContents();
        if (mListSync.Count == 0)
            return;

        foreach (Protocol res in mListSync)
        {
            mRegionMgr.mRRegionSyncPlayer.UpdatePlayerListPos((MapPlayerSyncResponse)res);
        }
        mListSync.Clear();
    }
    #endregion
}
