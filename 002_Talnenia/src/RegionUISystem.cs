/*
 * Keeps the HUD function buttons (open-function cells loaded from CSV into a HUDMenu), updates
 * which ones are on, new or hinted from server notifications, and raises OnUpdateMapButton or
 * OnUpdateMapButtonHint so the UI redraws. It also drives walking to an NPC before a function
 * opens: AutoRoad or OnClickOpenFun remember the target cell in mOpenFunTarget and set mAutoRoad,
 * and because the system registers itself as a region cell handler, OnCellIdled consumes that flag
 * on arrival and opens the system, gateway or scene. Init must run before any lookup, since it
 * creates the menu that every query method reads.
 */
using System.Collections.Generic;
using Talnenia.Net;
using UnityEngine;

public class RegionUISystem : GameSystemBase, IRegionCellHandler
{
    public RegionUISystem()
    {
    }

    public bool HasHUDFunction;

    /// <summary>
    /// True only while a navigation started by this system is pending; it is cleared on arrival, on
    /// cancel and by StopLookForNpc, so OnCellIdled ignores arrivals from other navigation.
    /// </summary>
    private bool mAutoRoad;
    public bool iconUpdateing;

    /// <summary>
    /// Menu data is loaded before the cell handler is registered, so region callbacks never run
    /// against an empty menu.
    /// </summary>
    public override void Init()
    {
        base.Init();
        this.InitHUDData();
        RegionAPI.AddCellHandler(this);
    }

    /// <summary>
    /// Needs exactly two parameters but ignores their values; it turns every cell on, marks each
    /// for update and notifies listeners once.
    /// </summary>
    public override bool Command(string[] param)
    {
        if (param == null || param.Length != 2)
        {
            return false;
        }
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            pair.Value.IsTurnOn = true;
            pair.Value.IsUpdate = true;
        }
        if (this.OnUpdateMapButton != null)
        {
            this.OnUpdateMapButton();
        }
        return true;
    }

    public override uint GetSysID()
    {
        return 999u;
    }

    /// <summary>
    /// The event is cleared and the handler unregistered so no region or UI callback reaches a
    /// disposed system.
    /// </summary>
    protected override void Dispose()
    {
        this.OnUpdateMapButton = null;
        RegionAPI.RemoveCellHandler(this);
        base.Dispose();
    }

    /// <summary>
    /// Status 0 turns the hint on for every listed id and any other status turns it off; the hint
    /// event fires once after all ids are applied.
    /// </summary>
    private void HandleFunGuildHintNotify(FunGuildHintNotify response)
    {
        bool hint = response.status == 0;
        for (int i = 0; i < response.size; i++)
        {
            int openFunId = response.openFunIds[i];
            this.mHUDMenuCell.Hint(hint, openFunId);
        }
        if (this.OnUpdateMapButtonHint != null)
        {
            this.OnUpdateMapButtonHint();
        }
    }

    /// <summary>
    /// Additions are applied before removals, so an id in both lists ends up closed.
    /// </summary>
    private void HandleMapButtonRemoveNotify(MapButtonRemoveNotify response)
    {
        Debuger.Log("RegionUISystem.HandleMapButtonRemoveNotify ");
        for (int i = 0; i < response.funAddNume; i++)
        {
            int addId = response.funAddNumeIds[i];
            this.mHUDMenuCell.Open(true, addId, true);
        }
        for (int i = 0; i < response.funRemoveNume; i++)
        {
            int removeId = response.funRemoveNumeIds[i];
            this.mHUDMenuCell.Open(false, removeId, false);
        }
        if (this.OnUpdateMapButton != null)
        {
            this.OnUpdateMapButton();
        }
    }

    private void HandleMapButtonUpdateNotify(MapButtonUpdateNotify response)
    {
        Debuger.Log("RegionUISystem.HandleMapButtonUpdateNotify ");
        this.FillData(response);
        if (this.OnUpdateMapButton != null)
        {
            this.OnUpdateMapButton();
        }
    }

    /// <summary>
    /// Messages with any other id are ignored here.
    /// </summary>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 4615:
                this.HandleMapButtonUpdateNotify((MapButtonUpdateNotify)protocol);
                break;
            case 4617:
                this.HandleMapButtonRemoveNotify((MapButtonRemoveNotify)protocol);
                break;
            case 4407:
                this.HandleFunGuildHintNotify((FunGuildHintNotify)protocol);
                break;
        }
    }

    /// <summary>
    /// Any running way is stopped first. For open-function NPCs, npcFun is parsed as the target
    /// function id and remembered for opening on arrival; int.Parse throws if it is not numeric.
    /// Chapter and scene functions only resolve a target when the NPC type matches, otherwise the
    /// target stays null and AutoCell returns false.
    /// </summary>
    public bool AutoRoad(NpcCsvCell fun)
    {
        Debuger.Log("RegionUISystem.AutoRoad " + fun.ToString());
        GameSystem.GetInstance().GetWaySystem().StopWay();
        IRegionData target = null;
        switch (fun.npcFunType)
        {
            case NpcCsvCellFun.openFunId:
                if (!string.IsNullOrEmpty(fun.npcFun))
                {
                    int openFunId = int.Parse(fun.npcFun);
                    this.mOpenFunTarget = this.GetCell(openFunId);
                    if (this.mOpenFunTarget == null)
                    {
                        Debuger.LogError(fun.npcId + " " + fun.npcFun);
                    }
                }
                target = RegionAPI.NpcGet(fun.npcId);
                return this.AutoCell(target);
            case NpcCsvCellFun.chapterId:
                if (fun.npcType == NpcCsvCellType.GatewayNpc)
                {
                    target = RegionAPI.NpcGet(fun.npcId);
                }
                return this.AutoCell(target);
            case NpcCsvCellFun.sceneId:
                if (fun.npcType == NpcCsvCellType.SceneNpc)
                {
                    target = RegionAPI.NpcGet(fun.npcId);
                }
                return this.AutoCell(target);
            default:
                return false;
        }
    }

    /// <summary>
    /// The flag is set so that OnCellIdled treats the coming arrival as this system's; the system
    /// passes itself as the handler for navigation callbacks.
    /// </summary>
    private bool AutoCell(IRegionData dataTarget)
    {
        this.mAutoRoad = true;
        if (dataTarget == null)
        {
            Debuger.LogError("RegionUISystem.AutoCell dataTarget is null");
            return false;
        }
        return RegionAPI.NavigateDlg(RegionAPI.GetPlayer(), dataTarget, this);
    }

    public void DoHUDOpenFunction()
    {
        Debuger.Log("RegionUISystem.DoHUDOpenFunction ");
        if (this.OnUpdateMapButton != null)
        {
            this.OnUpdateMapButton();
        }
    }

    /// <summary>
    /// Each NPC of the entered scene refreshes the menu cells tied to it.
    /// </summary>
    public void EnterScene(NpcCsvCell[] npccells)
    {
        for (int i = 0; i < npccells.Length; i++)
        {
            this.mHUDMenuCell.FreshSceneID(npccells[i].npcId);
        }
    }

    private void FillData(MapButtonUpdateNotify response)
    {
        for (int i = 0; i < response.funNum; i++)
        {
            int topId = response.topIds[i];
            this.mHUDMenuCell.Open(true, topId, false);
        }
    }

    /// <summary>
    /// Returns only turned-on cells bound to the given NPC id; an empty array means none.
    /// </summary>
    public OpenFunCsvCell[] GetAll(int npcid)
    {
        List<OpenFunCsvCell> list = new List<OpenFunCsvCell>();
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            if (pair.Value.openFunNpcID == npcid && pair.Value.IsTurnOn)
            {
                list.Add(pair.Value);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Returns null when the menu has no cells at all, but an empty array when cells exist and none
    /// are on, so callers must handle both.
    /// </summary>
    public OpenFunCsvCell[] GetAllOpenFun()
    {
        if (this.mHUDMenuCell.GetCount() == 0)
        {
            return null;
        }
        List<OpenFunCsvCell> list = new List<OpenFunCsvCell>();
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            if (pair.Value.IsTurnOn)
            {
                list.Add(pair.Value);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Includes children whatever their turn-on state.
    /// </summary>
    public List<OpenFunCsvCell> GetChildMenuCell(int parentId)
    {
        List<OpenFunCsvCell> list = new List<OpenFunCsvCell>();
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            if (pair.Value.openFunParentId == parentId)
            {
                list.Add(pair.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// Linear scan returning the first cell with a matching constant, or null; the int overload
    /// uses a direct dictionary lookup instead.
    /// </summary>
    public OpenFunCsvCell GetCell(string openFunConstant)
    {
        foreach (OpenFunCsvCell cell in this.mHUDMenuCell.GetMenuCell().Values)
        {
            if (cell.openFunConstant == openFunConstant)
            {
                return cell;
            }
        }
        return null;
    }

    public OpenFunCsvCell GetCell(int openfunid)
    {
        OpenFunCsvCell cell = null;
        if (this.mHUDMenuCell.GetMenuCell().TryGetValue(openfunid, out cell))
        {
            return cell;
        }
        return null;
    }

    public OpenFunCsvCell GetCellByNpcID(int id)
    {
        foreach (OpenFunCsvCell cell in this.mHUDMenuCell.GetMenuCell().Values)
        {
            if (cell.openFunNpcID == id)
            {
                return cell;
            }
        }
        return null;
    }

    public OpenFunCsvCell GetCellByOpenFunTarget(int openfuntargetid)
    {
        foreach (OpenFunCsvCell cell in this.mHUDMenuCell.GetMenuCell().Values)
        {
            if (openfuntargetid == cell.openFunTarget)
            {
                return cell;
            }
        }
        return null;
    }

    /// <summary>
    /// Same null-versus-empty rule as GetAllOpenFun; with the debug HUD flag set, the returned
    /// cells also have their normal hint cleared as a side effect.
    /// </summary>
    public OpenFunCsvCell[] GetByOpenFunUIPos(OpenFunUIPos pos)
    {
        if (this.mHUDMenuCell.GetCount() == 0)
        {
            return null;
        }
        List<OpenFunCsvCell> list = new List<OpenFunCsvCell>();
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            if (pair.Value.openFunUiPos != pos || !pair.Value.IsTurnOn)
            {
                continue;
            }
            if (GameDebug.HUD_CPJ)
            {
                pair.Value.IsNormalHint = false;
            }
            list.Add(pair.Value);
        }
        return list.ToArray();
    }

    private void InitHUDData()
    {
        this.mHUDMenuCell = new HUDMenu();
        this.mHUDMenuCell.LoadDataFormCSV();
    }

    public bool IsNormalHit(string openFunConstant)
    {
        foreach (OpenFunCsvCell cell in this.mHUDMenuCell.GetMenuCell().Values)
        {
            if (cell.openFunConstant == openFunConstant)
            {
                return cell.IsNormalHint;
            }
        }
        return false;
    }

    /// <summary>
    /// An unknown id returns false, the same as a known cell whose hint is off.
    /// </summary>
    public bool IsNormalHit(int openfunid)
    {
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            if (pair.Key == openfunid)
            {
                return pair.Value.IsNormalHint;
            }
        }
        return false;
    }

    public bool IsTurnOn(string openFunConstant)
    {
        foreach (OpenFunCsvCell cell in this.mHUDMenuCell.GetMenuCell().Values)
        {
            if (cell.openFunConstant == openFunConstant)
            {
                return cell.IsTurnOn;
            }
        }
        return false;
    }

    public bool IsTurnOn(int openfunid)
    {
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            if (pair.Key == openfunid)
            {
                return pair.Value.IsTurnOn;
            }
        }
        return false;
    }

    /// <summary>
    /// True only when the id exists and the menu accepts the new mark, and only then are listeners
    /// notified.
    /// </summary>
    public bool New(int openfunid)
    {
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            if (pair.Key == openfunid && this.mHUDMenuCell.New(openfunid))
            {
                if (this.OnUpdateMapButton != null)
                {
                    this.OnUpdateMapButton();
                }
                return true;
            }
        }
        return false;
    }

    public void OnCellEnter(IRegionData data)
    {
    }

    public void OnCellIdled(IRegionData data, Vector3 target)
    {
    }

    /// <summary>
    /// Runs once per auto-navigation: the flag is cleared and the player turned toward the target.
    /// Scene NPCs try a gateway entry, gateway NPCs go to the battle gateway, and other NPCs open
    /// the remembered function and forget it. Any NPC target returns true; a non-NPC target returns
    /// false even though the flag is already cleared.
    /// </summary>
    public bool OnCellIdled(IRegionData data, IRegionData target)
    {
        if (this.mAutoRoad)
        {
            this.mAutoRoad = false;
            data.GetRoot().transform.LookAt(target.GetRoot().transform);
            RegionMapSystem mapSystem = GameSystem.GetGameSystem<RegionMapSystem>();
            if (target is RNpcCell)
            {
                RNpcCell npc = (RNpcCell)target;
                switch (npc.GetNpcCsvCell().npcType)
                {
                    case NpcCsvCellType.SceneNpc:
                        if (mapSystem.OnEnterGateway(npc))
                        {
                            return true;
                        }
                        break;
                    case NpcCsvCellType.GatewayNpc:
                        GameSystem.GetGameSystem<BattleSelectSystem>().GoGateWay(target.GetID());
                        break;
                    default:
                        if (this.mOpenFunTarget != null)
                        {
                            this.OpenSys(this.mOpenFunTarget);
                        }
                        this.mOpenFunTarget = null;
                        break;
                }
                return true;
            }
        }
        return false;
    }

    public void OnCellCreate(IRegionData data)
    {
    }

    public void OnCellDestroy(IRegionData data)
    {
    }

    public bool OnCellSelected(IRegionData data)
    {
        return false;
    }

    /// <summary>
    /// Marks the function as seen, then opens it directly when no NPC is tied to it (id 0). With an
    /// NPC, the cell is remembered and, when IsNavigate passes for the dialog distance, navigation
    /// starts and opening waits for OnCellIdled; otherwise it opens at once. A missing NPC returns
    /// false.
    /// </summary>
    public bool OnClickOpenFun(int openfunid)
    {
        this.New(openfunid);
        OpenFunCsvCell cell = this.GetCell(openfunid);
        if (cell.openFunNpcID != 0)
        {
            RNpcCell npc = RegionAPI.NpcGet(cell.openFunNpcID);
            if (npc != null)
            {
                this.mOpenFunTarget = cell;
                float distance = ((RDlgCell)npc.GetDlgCell()).mDistance;
                if (RegionAPI.IsNavigate(RegionAPI.GetPlayer(), npc, distance))
                {
                    this.mAutoRoad = RegionAPI.Navigate(RegionAPI.GetPlayer(), npc, this);
                    return this.mAutoRoad;
                }
                return this.OpenSys(cell);
            }
            return false;
        }
        return this.OpenSys(cell);
    }

    public void OnCellQuit(IRegionData data)
    {
    }

    /// <summary>
    /// Clears both pieces of pending state so a later arrival opens nothing.
    /// </summary>
    public void OnNavigateCancel(IRegionData data)
    {
        this.mAutoRoad = false;
        this.mOpenFunTarget = null;
    }

    /// <summary>
    /// A cell that is not on only shows its locked description. Otherwise the cell travels to the
    /// opened system as UI user data, and a failure shows an alert with the returned code.
    /// </summary>
    public bool OpenSys(OpenFunCsvCell mc)
    {
        if (mc == null)
        {
            return false;
        }
        if (!mc.IsTurnOn)
        {
            HerosPrompt.Prompt(new Message { id = mc.openFunDescOpen }, null, null, false);
            return false;
        }
        UIData uiData = MFUIMgr.GetUIData((uint)mc.openFunTarget);
        uiData.Userdata = mc;
        string code = string.Empty;
        if (!GameSystem.OpenGameSystem(uiData, ref code))
        {
            MFUIAlertManager.Instance.ShowAlert("RegionUISystem", "Open Failed " + mc.openFunTarget.ToString() + "code:" + code, "Close", null, false);
            return false;
        }
        return true;
    }

    public void UnlockMapButton()
    {
        Debuger.Log("RegionUISystem.UnlockMapButton ");
        if (this.OnUpdateMapButton != null)
        {
            this.OnUpdateMapButton();
        }
    }

    /// <summary>
    /// A child id opens its parent instead: id 12 with parent 10 opens 10 and returns 10. Returns
    /// -1 when the id is unknown or the menu refuses to open it.
    /// </summary>
    public int TurnOn(int openfunid)
    {
        foreach (KeyValuePair<int, OpenFunCsvCell> pair in this.mHUDMenuCell.GetMenuCell())
        {
            if (pair.Key == openfunid)
            {
                if (pair.Value.openFunParentId != 0)
                {
                    openfunid = pair.Value.openFunParentId;
                }
                if (this.mHUDMenuCell.Open(true, openfunid, true))
                {
                    if (this.OnUpdateMapButton != null)
                    {
                        this.OnUpdateMapButton();
                    }
                    return openfunid;
                }
            }
        }
        return -1;
    }

    public event MapButtonHandler OnUpdateMapButton;

    public event MapButtonHintHandler OnUpdateMapButtonHint;

    private HUDMenu mHUDMenuCell;
    /// <summary>
    /// Set by AutoRoad and OnClickOpenFun, consumed in OnCellIdled, cleared on cancel.
    /// </summary>
    private OpenFunCsvCell mOpenFunTarget;

    public void StopLookForNpc()
    {
        this.mAutoRoad = false;
    }

    /// <summary>
    /// Builds the NPC menu for the current scene on the HUD tip layer at the stage offset; a scene
    /// with no NPC list shows nothing.
    /// </summary>
    public void HudNpcMenuRequest()
    {
        RegionMapSystem mapSystem = GameSystem.GetGameSystem<RegionMapSystem>();
        List<NpcCsvCell> npcs = mapSystem.GetNpcCsvByMapid(mapSystem.mSceneCsvCell.sceneId);
        if (npcs == null)
        {
            return;
        }
        NpcMenu menu = new NpcMenu();
        MFUIMainCityHUD.Instance.GetTipLayer().AddChild(menu);
        menu.X = MFUISystem.UIStage.StageOffsetX;
        menu.Y = MFUISystem.UIStage.StageOffsetY;
        menu.Refresh(npcs.ToArray(), this.mHUDMenuCell);
    }


    public delegate void MapButtonHandler();

    public delegate void MapButtonHintHandler();
}
