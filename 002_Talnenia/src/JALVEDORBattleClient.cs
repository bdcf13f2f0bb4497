/*
 * Connects a battle simulation client to a BattleAchieve controller that drives the on-screen
 * battle, and turns player input into commands for the player's actor. Each UpDate ticks the
 * client with the frame time in milliseconds, then delivers any events that were buffered before
 * the layer finished initializing, then updates the controller. Objects that enter before the
 * player's own ZoneActor are held back and handed to the controller right after it, so the
 * controller sees the player first. UnityEditorPvp builds a direct network client from token data
 * and subscribes these handlers. UnityGuardBattle runs a wave mode: it requests each wave, loads
 * monsters into region spawn triggers, counts monster deaths, waits out a chest countdown and then
 * requests the next wave.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Base for the battle modes: it leaves client null and expects a subclass to create it and hook
/// the layer events to the protected handlers, as UnityEditorPvp does in its constructor.
/// </summary>
public abstract class UnityBattleClient
{
    protected CommonAIClient.Client.AbstractBattle client;
    /// <summary>
    /// Created in the constructor and nulled by Clear, which is why most members check it for null
    /// before use.
    /// </summary>
    protected BattleAchieve contral;
    protected BattleInit init;
    /// <summary>
    /// Scene data captured in OnLayerInit; null until the layer is initialized, and several input
    /// methods do nothing while it is null.
    /// </summary>
    protected CommonAI.Zone.ZoneEditor.SceneData sdata;
    /// <summary>
    /// Zone height used to turn a Unity z coordinate into a zone y coordinate (zone y = sceneHeight
    /// - z).
    /// </summary>
    protected int sceneHeight;
    protected BattleAchieve.ScriptCommand mSc;
    protected bool isPause;
    /// <summary>
    /// Read from the Over_Time environment variable and converted to milliseconds, e.g. 300 becomes
    /// 300000; stays 0 when the variable is absent.
    /// </summary>
    protected int TotalTime = 0;
    /// <summary>
    /// Set by OnLayerInit; until then incoming events are queued in EventList instead of being
    /// dispatched.
    /// </summary>
    public bool isInit = false;
    /// <summary>
    /// Stays false until the first ZoneActor enters; it decides whether entering objects are
    /// buffered and gates axis input.
    /// </summary>
    protected bool isPlayerAdd = false;

    /// <summary>
    /// Events that arrived before isInit, replayed in arrival order by the next UpDate.
    /// </summary>
    private List<CommonAI.Zone.Event> EventList = new List<CommonAI.Zone.Event>();
    /// <summary>
    /// Objects that entered before the player's actor, keyed by ObjectID so a leave before the
    /// flush can drop them.
    /// </summary>
    private CommonLang.HashMap<int, CommonAI.ZoneClient.ZoneObject> tempObjectes = new CommonLang.HashMap<int, CommonAI.ZoneClient.ZoneObject>();

    /// <summary>
    /// Points init.rebirth at Rebirth, so the init object calls back into whichever override a
    /// subclass provides.
    /// </summary>
    public UnityBattleClient(BattleInit _init, BattleRes _res, IBattleHandler _ui)
	{
        init = _init;
        contral = new BattleAchieve(_res, _ui, init);
        Debuger.LogWarning("     ---------      contral ");
        isPlayerAdd = false;
        Debuger.LogWarning("     ---------      isPlayerAdd ");
        init.rebirth = Rebirth;
        Debuger.LogWarning("     ---------      UnityBattleClient ");
        mSc = new BattleAchieve.ScriptCommand();
	}
    /// <summary>
    /// The order matters: the client tick produces new layer events and server time first, buffered
    /// events are then replayed, and only after that is the controller updated against the current
    /// layer.
    /// </summary>
    public virtual void UpDate()
    {
        if (isPause)
		{
			return;
		}
        if (client != null)
        {
            // Seconds become whole milliseconds, e.g. a 0.0167 s frame becomes 16 ms; the fraction
            // is dropped each frame.
            client.Update((int)(Time.deltaTime * 1000f));
            UpDateTime();
        }
        if (isInit && contral != null)
        {
            // After this flush the list stays empty, because once isInit is true
            // Layer_MessageReceived dispatches directly.
            for (int i = 0; i < EventList.Count; i++)
            {
                contral.onEventHandler(EventList[i]);
            }
            EventList.Clear();
        }
        if (contral != null)
        {
            contral.Update();
            contral.UpDateLayer(client.Layer);
        }
    }
    /// <summary>
    /// Passes the layer's server time in milliseconds to the controller; UpDate calls it only after
    /// checking that client is set.
    /// </summary>
    public virtual void UpDateTime()
    {
        if (contral != null) {
            contral.LastTime(client.Layer.ServerTimeMS);
        }
    }

    public virtual void Start()
    {
    }
    public virtual void Close(bool isWin)
    {

    }

    public void BattleResult()
    {
        if (contral != null)
        {
            contral.BattleResult();
        }
    }

    public virtual void Pause(bool pause)
    {
        isPause = pause;
    }

    public virtual void Leave()
    {

    }

    public virtual void Stop()
    {
    }

	/// <summary>
	/// The lists are set to null, not just emptied, so an instance that has been cleared is not
	/// meant to be ticked or receive layer events again.
	/// </summary>
	public virtual void Clear() {
        EventList.Clear();
        EventList = null;
        AppUserBehavior.GameBehavior("EventList.Clear");

        tempObjectes.Clear();
        tempObjectes = null;
        AppUserBehavior.GameBehavior("tempObjectes.Clear");

        mSc = null;
        sdata = null;
        init = null;
        
        if (contral != null) {
            contral.Clear();
            contral = null;
        }
        AppUserBehavior.GameBehavior("contral.Clear()");

        // The client is disposed last, after the controller has released its state.
        if (client != null) {
            client.Dispose();
            client = null;
        }
        AppUserBehavior.GameBehavior("client.Dispose()");
    }

    public virtual void Talk(string s)
    {

    }

    /// <summary>
    /// -1 is the base value, meaning no ping is available.
    /// </summary>
    public virtual int GetPing()
    {
        return -1;
    }

    /// <summary>
    /// Hook run on every incoming Event before it is dispatched or queued.
    /// </summary>
    public virtual void DoValidate(CommonAI.ZoneClient.ZoneLayer layer, CommonLang.Protocol.IMessage msg)
    {
    }


    /// <summary>
    /// Passes only the win flag to Close; the message text is dropped.
    /// </summary>
    protected void OnLayerOver(CommonAI.ZoneClient.ZoneLayer layer, bool win, string msg)
    {
        Close(win);
    }

    /// <summary>
    /// Setting isInit makes the next UpDate replay every event queued so far.
    /// </summary>
    protected virtual void OnLayerInit(CommonAI.ZoneClient.ZoneLayer layer)
    {
        sdata = layer.Data;
        isInit = true;
        sceneHeight = sdata.ZoneData.TotalHeight;
        Debuger.LogWarning("     ---------      OnLayerInit ");
    }
    /// <summary>
    /// Gathers the battle time limit and the auto-battle level and tip from the scene, then passes
    /// both to the controller; it runs only when the first ZoneActor enters.
    /// </summary>
    void InitValue(CommonAI.ZoneClient.ZoneLayer layer)
    {
        if (layer.ListEnvironmentVars() != null)
        {
            foreach (string s in layer.ListEnvironmentVars())
            {
                // If the name were listed more than once, the last match would win.
                if (s.Equals("Over_Time"))
                {
                    TotalTime = (int)layer.GetEnvironmentVar(s);
                    TotalTime *= 1000;
                }
            }
        }
        string str = string.Empty;
        // -1 stands for an auto level that is missing or not a number, e.g. "abc" gives -1 and "5"
        // gives 5.
        int autolv = -1;

        if (sdata != null && sdata.Attributes != null && UnitAttri.UnitCellAttri(sdata.Attributes, AttrDefine.autolv, out str))
        {
            if (!int.TryParse(str, out autolv))
            {
                autolv = -1;
            }
        }

        string tip = string.Empty;
        if (sdata != null && sdata.Attributes != null)
        {
            UnitAttri.UnitCellAttri(sdata.Attributes, AttrDefine.autotip, out tip);
        }
        contral.InitAuto(autolv, tip);
    }
    /// <summary>
    /// Example: monster 7 enters, then actor 3 enters; 7 is stored, then 3 is added, then 7 is
    /// added from the buffer, and every object after that is added directly.
    /// </summary>
    protected virtual void OnObjectEnter(CommonAI.ZoneClient.ZoneLayer layer, CommonAI.ZoneClient.ZoneObject obj)
    {
        if (!isPlayerAdd)
        {
            if (obj is CommonAI.ZoneClient.ZoneActor) {
                // Runs before isPlayerAdd is set, so InitValue and controller.InitAuto happen once
                // per battle.
                InitValue(layer);
                Debuger.LogWarning("     ---------      OnObjectEnter ");
                isPlayerAdd = true;
                AddObject(obj);
                foreach (CommonAI.ZoneClient.ZoneObject o in tempObjectes.Values)
                {
                    AddObject(o);
                }
                tempObjectes.Clear();
            }
            else {
                tempObjectes.Add(obj.ObjectID, obj);
            }
        }
        else {
            AddObject(obj);
        }
    }

    /// <summary>
    /// Before the player's actor arrives, a leaving object is only dropped from the buffer, so the
    /// controller never sees that object.
    /// </summary>
    protected virtual void OnObjectLeave(CommonAI.ZoneClient.ZoneLayer layer, CommonAI.ZoneClient.ZoneObject obj)
    {
        if (!isPlayerAdd)
        {
            tempObjectes.RemoveByKey(obj.ObjectID);
        }
        else
        {
            RemoveObject(obj);
        }
    }

    private void AddObject(CommonAI.ZoneClient.ZoneObject obj) {
        contral.AddObject(obj);
    }

    private void RemoveObject(CommonAI.ZoneClient.ZoneObject obj) {
        contral.RemoveObject(obj);
    }

	/// <summary>
	/// Messages that are not Events are ignored here; subclasses can still inspect them after
	/// calling this base.
	/// </summary>
	protected virtual void Layer_MessageReceived(CommonAI.ZoneClient.ZoneLayer layer, CommonLang.Protocol.IMessage msg) {
		if (msg is CommonAI.Zone.Event) {
			this.DoValidate(layer, msg);
            if (isInit && contral != null) {
                contral.onEventHandler(msg as CommonAI.Zone.Event);
            } else {
                EventList.Add(msg as CommonAI.Zone.Event);
            }
        }
    }

    protected void Layer_DecorationChanged(CommonAI.ZoneClient.ZoneLayer layer, CommonAI.ZoneClient.ZoneEditorDecoration ed)
    {
        if (contral != null)
        {
            contral.DoDecorationChange(ed);
        }
    }

    public void ShowTip(String tip)
    {
        if (contral != null)
        {
            contral.ShowTip(tip);
        }
    }

    /// <summary>
    /// Called through init.rebirth; the base does nothing with the success and network flags.
    /// </summary>
    public virtual void Rebirth(bool succ, bool net)
    {

    }
    //设置战斗auto
    public void SetBattleAuto(bool auto)
    {
        if (client.Actor != null)
        {
            client.Actor.SendUnitGuard(auto);
            if (!auto)
            {
                client.Actor.SendUnitStopMove();
            }
            if (contral != null)
            {
                contral.ShowRocker(!auto);
            }
        }
    }

    public void ShowBattleAuto(bool auto) {
        if (contral != null) {
            contral.ShowAuto(auto);
        }
    }

    /// <summary>
    /// Unlike Pause, this also tells the controller, so its actions stop as well.
    /// </summary>
    public void SetBattlePause(bool pause) {
        this.isPause = pause;
        if (contral != null) {
            contral.PauseAction(pause);
        }
    }

    public virtual void doMove(Vector3 pos) {

    }

    /// <summary>
    /// Nonzero axes are first adjusted in place by the controller, while a zero pair is sent
    /// unchanged.
    /// </summary>
    public virtual void doAxis(float dx, float dy) {
        if ((client != null) &&(sdata != null) && (this.isPlayerAdd) && (contral != null)) {
            if (dx != 0 || dy != 0) {
                contral.GetYaoGanPos(ref dx, ref dy);
            }
            if (client.Actor != null) {
                client.Actor.SendUnitAxis(dx, dy);
            }
        }
    }

    public void stopMove() {
        if (client != null) {
            if (client.Actor != null) {
                client.Actor.SendUnitStopMove();
            }
        }
    }

    public void doFace(float d) {
        if ((client != null) && (sdata != null)) {
            if (client.Actor != null) {
                client.Actor.SendUnitFaceTo(d);
            }
        }
    }

	public void doSelect(int objectId) {
		if ((client != null) && (sdata != null)) {
			if (client.Actor != null) {
				client.Actor.SendUnitPickObject(objectId);
			}
		}
	}

    /// <summary>
    /// The controller maps the clicked object's name to an object id, with -1 meaning no match; a
    /// match is sent to the server as a pick.
    /// </summary>
    public virtual bool IsSelected(string go)
    {
        if (contral != null)
        {
            int id = contral.IsSelected(go);
            if (id > -1)
            {
                doSelect(id);
                return true;
            }
        }
        return false;
    }

    public bool IsPlane(string go)
    {
        if (contral != null)
        {
            return contral.IsPlane(go);
        }
        // With no controller every name counts as ground.
        return true;
    }

    public Vector3 VDegreeMove(Vector3 vs, Vector3 vt)
    {
        if (contral != null)
        {
            return contral.VDegreeMove(vs, vt);
        }
        // Returns a zero vector when there is no controller.
        return Vector3.zero;
    }

    public void doSkill(int id) {
        if (client.Actor != null) {
            client.Actor.SendUnitLaunchSkill(id);
        }
    }

    public void doItem(int index) {
        if (client.Actor != null) {
            // Uses one unit of the item in the given slot.
            client.Actor.SendUnitUseItem(index, 1);
        }
    }

    public void AddSkill(int skillId, int index, bool show = true) {
        if (contral != null) {
            contral.AddSkill(skillId, index, show);
        }
    }

    /// <summary>
    /// A skill id of 0 marks an empty slot, so nothing is sent.
    /// </summary>
    public void doSkillIndex(int index) {
        if (contral != null) {
            int skillId = contral.GetSkillId(index);
            if (skillId != 0) {
                client.Actor.SendUnitLaunchSkill(skillId);
            }
        }
    }

    /// <summary>
    /// Targets a skill at a world point, with y flipped: sceneHeight 100 and pos.z 30 give zone y
    /// 70, while x stays as it is.
    /// </summary>
    public void doSkill(int id, Vector3 pos) {
        if (client != null) {
            if (client.Actor != null) {
				client.Actor.SendUnitLaunchSkill(id, pos.x,sceneHeight - pos.z);
            }
        }
    }

    public void doClick() {
        if (contral != null) {
            contral.doClick();
        }
    }

    public void OnDebugToggle(bool body, bool guard, bool attack)
    {
        if (contral != null)
        {
            contral.OnDebugToggle(body, guard, attack);
        }
    }

	public void ShowNav(bool show) {
		if (contral != null)
		{
			contral.ShowNav(show);
		}
	}

    /// <summary>
    /// With buy set, the actor picks up the nearest pickable item, if there is one; otherwise the
    /// controller's SaleCar runs instead.
    /// </summary>
    public void PickItem(bool buy) {
        if (client != null) {
            if (client.Actor != null) {
                if (client.Layer != null) {
                    if (buy) {
                        CommonAI.ZoneClient.ZoneItem item = client.Layer.GetNearPickableItem(client.Actor);
                        if (item != null) {
                            client.Actor.SendUnitPickObject(item.ObjectID);
                        }
                    }
                    else if (contral != null) {
                        contral.SaleCar();
                    }
                }
            }
        }
    }

    public void ThrowItem() {
        if (client != null) {
            if (client.Actor != null) {
                if (client.Layer != null) {
                    if (contral != null) {
                        // The controller's ItemBuff holds the buff to cancel, and 0 means there is
                        // none.
                        if (contral.ItemBuff != 0) {
                            client.Actor.SendCancelBuff(contral.ItemBuff);
                        }
                    }
                }
            }
        }
    }

    public void SetCameraLv(byte lv) {
        if (contral != null) {
            contral.SetCameraLv(lv);
        }
    }

    /// <summary>
    /// Encodes a map marker as a chat line, e.g. type 2, x 10.5, y 70 gives "2;10.5;70@type=999",
    /// and sends it through Talk.
    /// </summary>
    public void OnMapTarget(int type, float x, float y) {
        StringBuilder builder = new StringBuilder();
        builder.Append(type);
        builder.Append(";").Append(x);
        builder.Append(";").Append(y);
        builder.Append("@type=999");
        this.Talk(builder.ToString());
    }

    public void OnMapTarget(int type, Vector3 pos) {
        // Flips z using the zone height in the same way as doSkill with a position; it needs sdata
        // to be set.
        OnMapTarget(type, pos.x, sdata.ZoneData.TotalHeight - pos.z);
    }

    public void RequestZhanJi()
    {
        if (contral != null)
        {
            contral.RequestZhanJi();
        }
    }

    /// <summary>
    /// Only while the player's actor has not arrived, each manager in BattleAPI.battlelist is told
    /// that the battle started.
    /// </summary>
    public void DoHideLoading()
    {
        if (!isPlayerAdd)
        {
            foreach (IBattleMgrHandler mgr in BattleAPI.battlelist)
            {
                mgr.BattleStart();
            }
        }
    }
    public virtual void PlayerOKRequest()
    {
    }
}

/// <summary>
/// Editor battle that reports the win or loss straight to the controller when the layer ends.
/// </summary>
public class UnityEditorClient : UnityLocalBattle
{
    public UnityEditorClient(BattleInit _init, BattleRes _res, IBattleHandler _ui) : base(_init, _res, _ui) {
    }
    public override void Close(bool win)
    {
        contral.BattleResult(win);
    }
}

/// <summary>
/// Editor PvP client that builds a room response and a connect request from init.token and connects
/// directly, but only if a unit template exists for init.userId.
/// </summary>
public class UnityEditorPvp : UnityNetBattle
{
    public UnityEditorPvp(BattleInit _init, BattleRes _res, IBattleHandler _ui) : base(_init, _res, _ui, 0)
    {
        CommonAI.Zone.UnitInfo info = BattleTemplate.Templates.Templates.getUnit(init.userId);
        if (info != null) {
            RoomService.Net.BsClient.PlayerWillConnectResponseB2R rsp = new RoomService.Net.BsClient.PlayerWillConnectResponseB2R();
            rsp.PlayerUUID = init.token.uuid;
            rsp.Room = new RoomService.Net.BsClient.RoomInfo();
            rsp.Room.NetDriverString = init.token.NetDriver;
            rsp.Room.ClientConnectString = init.token.IP + ":" + init.token.port;
            rsp.Room.RoomID = init.token.ID;
            RoomService.Net.BsClient.PlayerWillConnectRequestR2B req = new RoomService.Net.BsClient.PlayerWillConnectRequestR2B();
            req.PlayerUUID = init.token.uuid;
            req.RoomID = init.token.ID;
            req.Token = init.token.tokenString;
            // The token is given the largest possible validity in seconds.
            req.TokenValidTimeSec = int.MaxValue;
            CommonAI.ZoneServer.CreateUnitInfoR2B data = new CommonAI.ZoneServer.CreateUnitInfoR2B();
            data.UnitTemplateID = init.userId;
            // The byte cast keeps only the low 8 bits of the port, e.g. 258 gives 2.
            data.Force = (byte)init.token.port;
            data.UnitPropData = (info.Properties as HerosCommon.Plugins.HerosUnitProperties).ServerData;
            // Sends data through the message factory's binary encoding and back, so req.Data is
            // whatever decoding that encoding yields.
            req.Data = (CommonAI.ZoneServer.CreateUnitInfoR2B)CommonLang.IO.IOUtil.BinToObjectAny(BattleTemplate.MessageFactory, CommonLang.IO.IOUtil.ObjectToBin(BattleTemplate.MessageFactory, data));

            // All client and layer handlers are attached before Start, so events raised once the
            // battle starts reach them.
            client = new CommonAIClient.Client.BattleClientDirect(BattleTemplate.Templates, BattleTemplate.MessageFactory, rsp, req, init.token.tokenString);
            (client as CommonAIClient.Client.BattleClient).Connected += client_Connected;
            (client as CommonAIClient.Client.BattleClient).Disconnectd += client_Disconnectd;
            (client as CommonAIClient.Client.BattleClient).HandleMessage += client_HandleMessage;
            (client as CommonAIClient.Client.BattleClient).HandleError += client_HandleError;
            client.Layer.LayerInit += OnLayerInit;
            client.Layer.GameOver += OnLayerOver;
            client.Layer.ObjectEnter += OnObjectEnter;
            client.Layer.ObjectLeave += OnObjectLeave;
            client.Layer.MessageReceived += Layer_MessageReceived;
            Start();
        }
    }
}


#region 单机引导For剧情
/// <summary>
/// Local wave mode in which the player defends a unit named by VipString. Battle_Guard supplies
/// wave data through DoNext, and the battle is lost when the VIP dies.
/// </summary>
public class UnityGuardBattle : UnityLocalBattle
{
    /// <summary>
    /// Name of the protected unit looked up in the zone.
    /// </summary>
    static string VipString = "VIP";
    /// <summary>
    /// Name given to the chest GameObject and matched in IsSelected.
    /// </summary>
    static string ChestString = "Chest";
    /// <summary>
    /// Seconds between waves, counted down with Time.deltaTime.
    /// </summary>
    static float WaitTime = 10;
    /// <summary>
    /// Default rebirth time, 10000 ms, used when no GuaedRebirth table is set.
    /// </summary>
    static int firstDeadMs = 10000;

    /// <summary>
    /// Replaced by the scene's first rebirth cost in OnLayerInit when one is set.
    /// </summary>
    int deadCost = 20;//每次复活需要的钻石数
    int deadTimeMs = firstDeadMs;//死亡了多长时间 
    /// <summary>
    /// Countdown in seconds; while it is positive, UpDate only counts it down, and when it reaches
    /// zero the battle is reported lost.
    /// </summary>
    float mDeadTime;
    float chestTime = WaitTime;

    CommonAI.Zone.Instance.InstanceUnit Vip = null;
    bool isWating = false;
    /// <summary>
    /// True while the current wave's monsters are being counted, from AddMonster until every
    /// monster is gone.
    /// </summary>
    bool isStartSpawn = false;
    int AliveZoneRegion;

    BundleChest chest = null;
    GuardInfo lastInfo;
    GuardInfo nextInfo;
    /// <summary>
    /// Spawn triggers loaded with at least one monster for the current wave.
    /// </summary>
    List<CommonAI.Zone.Instance.SpawnUnitTrigger> triggers;
    int curIndex = 0;
    int monsterCount = 0;
    int deadCount = 0;

    IBattleHandler GuardUI;
    BattleRes res;

    /// <summary>
    /// Maps the number of deaths to a rebirth time in seconds.
    /// </summary>
    BattleConfig.GetValue GuaedRebirth = null;//复活

    CommonAIClient.Client.BattleLocalPlay battle_local;

    /// <summary>
    /// Seeded from init.DeadCount, then incremented in Actor_OnDead.
    /// </summary>
    int mActorDeadCount = 0;//主角死了多少次

    /// <summary>
    /// Registers DoNext so wave data from requestAddMonster arrives here, and creates the chest
    /// object whose own DoNext ends the wait between waves.
    /// </summary>
    public UnityGuardBattle(BattleInit _init, BattleRes _res, IBattleHandler _ui) : base(_init, _res, _ui)
    {
        (_init as Battle_Guard).DoNext = DoNext;
        GameObject go = new GameObject(ChestString);
        chest = go.AddComponent<BundleChest>();
        chest.Init(_res);
        chest.DoNext = endWate;

        triggers = new List<CommonAI.Zone.Instance.SpawnUnitTrigger>();

        GuardUI = _ui;
        res = _res;

        mActorDeadCount = _init.DeadCount;

        if (_init.Configs != null)
        {
            GuaedRebirth = _init.Configs.GuaedRebirth;
        }
    }

    /// <summary>
    /// MustUpdate runs even while paused, and the death countdown, when active, blocks the rest of
    /// the update.
    /// </summary>
    public override void UpDate()
    {
        if (contral != null)
        {
            contral.MustUpdate();
        }
        if (isPause)
        {
            return;
        }
        if (mDeadTime > 0)
        {
            mDeadTime -= Time.deltaTime;
            if (mDeadTime <= 0)
            {
                //死亡结算 的面板 由于前端不允许复活 不会 接收到复活事件 所以这个 死亡时间 要 自己 计算
                NGUIApi.CloseUIPanel(805371904u);
                init.Result(false, 0, 0, 0);
                isPause = true;
            }
            return;
        }

        base.UpDate();

        if (Vip != null)
        {
            // The VIP's HP shown as a fraction, e.g. 300 of 1200 gives 0.25.
            GuardUI.ShowGuardVip(Vip.CurrentHP * 1f / Vip.MaxHP);
        }

        if (isWating)
        {
            if (chestTime < 0)
            {
                endWate();
            }
            else
            {
                int old = (int)chestTime;
                chestTime -= Time.deltaTime;
                int n = (int)chestTime;
                // Updates the display only when the whole number of seconds drops, e.g. 3.02 to
                // 2.99 shows 2, and it never shows 0; the number shown is that of the next wave.
                if (n > 0 && old > n)
                {
                    GuardUI.ShowGuardNext(curIndex + 1, n);
                }
            }
        }
        else if (nextInfo != null)
        {
            // A wave that DoNext delivered during the countdown is held until the wait ends, then
            // spawned on the next frame.
            AddMonster(nextInfo.region);
        }
    }

    /// <summary>
    /// Sends the VIP's and actor's HP percentages together with the actor's death count.
    /// </summary>
    void RequestNext(int vip, int actor) {
        (init as Battle_Guard).requestAddMonster(vip, actor, mActorDeadCount);
    }


    /// <summary>
    /// Sets the default unit level one below curGuard, e.g. curGuard 3 gives level 2.
    /// </summary>
    public void DoNext(GuardInfo info)
    {
        nextInfo = info;
        //设置当前玩家等级
        Zone.Data.DefaultUnitLevel = info.curGuard - 1;
       
    }
    //怪物数量的初始化
    public void AddMonster(List<GuardRegionNoNet> regions)
    {
        // InitShow reads nextInfo, so it must run before nextInfo is set to null.
        InitShow(nextInfo);
        lastInfo = nextInfo;
        nextInfo = null;
        isStartSpawn = true;
        triggers.Clear();
        foreach (GuardRegionNoNet info in regions)
        {
            if ((object)Zone != null && Zone.GetEditFlag(info.regionName) != null)
            {
                CommonAI.Zone.Instance.ZoneRegion v = Zone.GetEditFlag(info.regionName) as CommonAI.Zone.Instance.ZoneRegion;
                System.Collections.IEnumerable ie = v.GetSpawnTriggers();
                foreach (CommonAI.Zone.Instance.SpawnUnitTrigger t in ie)
                {
                    t.clearUnits();
                    t.setUnitForce(2);
                    t.setSpawnCount(1);
                    int count = 0;
                    // When a region has no monster count, its triggers are cleared but not kept
                    // for the wave.
                    if (info.monsterCount > 0)
                    {
                        bool isSuccess = false;
                        foreach (GuardMonsterNoNet monsterid in info.monsters)
                        {
                            CommonAI.Zone.UnitInfo unit = BattleTemplate.Templates.Templates.getUnit(monsterid.monsterId);

                            if (unit != null)
                            {
                                // The trigger gets a clone rather than the object returned by
                                // getUnit.
                                unit = unit.Clone() as CommonAI.Zone.UnitInfo;
                                for (int i = 0; i < monsterid.monsterCount; i++)
                                {
                                    t.addUnitInfo(unit, monsterid.monsterLv, 100);
                                    count++;
                                    isSuccess = true;
                                }
                            }
                            else
                            {
                                // A missing template is reported and skipped, but the region's
                                // other monsters are still added.
                                MFUIAlertManager.Instance.ShowFloatingTips("not exist monster " + monsterid.monsterId);
                            }
                        }
                        if (isSuccess)
                        {
                            t.setLimitedSpawnCount(count);
                            t.setLimitedAliveCount(count);
                            t.reset();
                            triggers.Add(t);
                            AliveZoneRegion++;
                        }
                    }
                }
                v = null;
            }
        }
    }

    /// <summary>
    /// Counts the wave total over every region, e.g. counts 3 and 2 in one region plus 4 in another
    /// give 9.
    /// </summary>
    void InitShow(GuardInfo info)
    {
        curIndex = info.curIndex;
        monsterCount = 0;
        deadCount = 0;
        foreach (GuardRegionNoNet monsterinfo in info.region)
        {
            foreach (GuardMonsterNoNet monsterid in monsterinfo.monsters)
            {
                monsterCount += monsterid.monsterCount;
            }
        }
        sendShow();
    }
    void sendShow()
    {
        GuardUI.OnWaveNum(curIndex);
        GuardUI.OnEnemyNum(monsterCount - deadCount);
    }
    bool IsEnd()
    {
        // Also true for a wave with no monsters, since 0 - 0 is not above zero.
        return monsterCount - deadCount <= 0;
    }
    void startWate()
    {
        isWating = true;
        chestTime = WaitTime;
    }
    /// <summary>
    /// Reached either when the countdown expires or through the chest's DoNext.
    /// </summary>
    void endWate()
    {
        isWating = false;
        chestTime = WaitTime;
        if (chest != null)
        {
            chest.EndChest();
        }
    }

    void WaitNext()
    {
        if ((Vip != null) && (Actor != null))
        {
            // Integer percentages, e.g. 450 of 600 HP gives 75.
            RequestNext((int)(Vip.CurrentHP * 100 / Vip.MaxHP), (int)(Actor.CurrentHP * 100 / Actor.MaxHP));
        }
        else
        {
            Debuger.LogError(" --------- endWate " + Vip + "    " + Actor);
        }
    }

    /// <summary>
    /// After the base setup, this finds the VIP, gives it the buffs marked type "1" with lifetimes
    /// made unlimited, and shifts its HP by init.hp.VIP - 100 percent, e.g. 80 gives -20.
    /// </summary>
    protected override void OnLayerInit(CommonAI.ZoneClient.ZoneLayer layer)
    {
		base.OnLayerInit(layer);
        if (sdata != null)
        {
            HerosCommon.Plugins.HerosSceneProperties sceneprop = sdata.Properties as HerosCommon.Plugins.HerosSceneProperties;
            List<HerosCommon.Plugins.HerosSceneProperties.RebirthCost> RebirthCost = sceneprop.Dungeon_EveryRebirthCost;
            if (RebirthCost != null && RebirthCost.Count > 0)
            {
                deadCost = RebirthCost[0].Diamond;
            }
        }
        // Later code, including the VIP lookup and Rebirth, reaches the zone through this field.
        battle_local = client as CommonAIClient.Client.BattleLocalPlay;

        Vip = battle_local.Zone.getUnitByName(VipString);
        if (Vip != null)
        {
            foreach (int buffid in init.buff.buffId)
            {

                CommonAI.Zone.BuffTemplate buff = BattleTemplate.Templates.Templates.getBuff(buffid);
                if (buff != null)
                {
                    string type = "0";
                    // A missing or empty buff_type counts as "0". Type "1" buffs go to
                    // the VIP and type "0" buffs to the player, and both last the whole battle.
                    if (!UnitAttri.UnitCellAttri(buff.Attributes,AttrDefine.buff_type, out type) || string.IsNullOrEmpty(type)) 
                    {
                        type = "0";
                    }
                    if (type.Equals("1")) 
                    {
                        // The lifetime is set on the template object that getBuff returned.
                        buff.LifeTimeMS = int.MaxValue;
                        Vip.addBuff(buff, Vip, false);
                    }
                }
            }
            //防高级BUFF镜像
            Vip.AddHP_Pct(init.hp.VIP - 100, Vip);
        }
    }
    /// <summary>
    /// Takes any player unit added to the zone as the actor.
    /// </summary>
    void Zone_OnUnitAdded(CommonAI.Zone.Instance.InstanceZone zone, CommonAI.Zone.Instance.InstanceUnit obj)
    {
        if (obj is CommonAI.Zone.Instance.InstancePlayer)
        {
            Actor = obj as CommonAI.Zone.Instance.InstancePlayer;
        }
    }
    /// <summary>
    /// When the player's actor enters, it gets the type "0" buffs and its HP adjustment, and the
    /// first wave is requested using the configured HP values instead of measured ones. The rebirth
    /// time is set after the base handling.
    /// </summary>
    protected override void OnObjectEnter(CommonAI.ZoneClient.ZoneLayer layer, CommonAI.ZoneClient.ZoneObject obj)
    {
        if (obj is CommonAI.ZoneClient.ZoneActor)
        {
            Actor = Zone.getUnit(obj.ObjectID);

            if (Actor != null)
            {
                foreach (int buffid in init.buff.buffId)
                {
                    CommonAI.Zone.BuffTemplate buff = BattleTemplate.Templates.Templates.getBuff(buffid);
                    if (buff != null)
                    {
                        string type = "0";
                        if (!UnitAttri.UnitCellAttri(buff.Attributes, AttrDefine.buff_type, out type) || string.IsNullOrEmpty(type))
                        {
                            type = "0";
                        }
                        if (type.Equals("0"))
                        {
                            buff.LifeTimeMS = int.MaxValue;
                            Actor.addBuff(buff, Actor, false);
                        }
                    }
                }
                //防高级BUFF镜像
                Actor.AddHP_Pct(init.hp.Actor - 100, Actor);
            }
            RequestNext(init.hp.VIP, init.hp.Actor);
        }
        base.OnObjectEnter(layer, obj);

        if (Actor != null)
        {
            Actor.Info.RebirthTimeMS = deadTimeMs;
            if (GuaedRebirth != null)
            {
                // The table overrides the default, e.g. a value of 5 gives 5000 ms.
                Actor.Info.RebirthTimeMS = (int)(GuaedRebirth.GetIndex(mActorDeadCount)) * 1000;
            }
        }
    }
    protected override void OnObjectLeave(CommonAI.ZoneClient.ZoneLayer layer, CommonAI.ZoneClient.ZoneObject obj)
    {
        if (isStartSpawn)
        {
            // Only units of type MONSTER count toward the wave, but the end check below runs on
            // every leave.
            if (obj != null && obj is CommonAI.ZoneClient.ZoneUnit && (obj as CommonAI.ZoneClient.ZoneUnit).Info.UType == CommonAI.Zone.UnitInfo.UnitType.MONSTER)
            {
                deadCount++;
                sendShow();
            }
            if (IsEnd())
            {
                if (res != null)
                {
                    res.LoadSound("/sound/ui/winner.mp3", false);
                }
                // Counting stops before the next wave is requested, so later leaves do not count
                // toward it.
                isStartSpawn = false;
                startWate();
                if (contral != null)
                {
                    contral.PlayEffect("/Region/ef_baoxiang_idlt.assetBundles", chest.GetPos());
                }
                WaitNext();
            }
        }
        base.OnObjectLeave(layer, obj);
    }

    /// <summary>
    /// Loss is also reported when the VIP dies, on top of the base event handling.
    /// </summary>
    protected override void Layer_MessageReceived(CommonAI.ZoneClient.ZoneLayer layer, CommonLang.Protocol.IMessage msg)
    {
        base.Layer_MessageReceived(layer, msg);
        if (msg is CommonAI.Zone.UnitDeadEvent)
        {
            CommonAI.Zone.UnitDeadEvent evt = msg as CommonAI.Zone.UnitDeadEvent;
            if (Vip != null && evt.object_id == Vip.ID)
            {
                //弹出死亡面板
                NGUIApi.CloseUIPanel(805371904u);
                init.Result(false, 0, 0, 0);
                isPause = true;
            }
        }
    }
    /// <summary>
    /// Only the chest is handled; every other name returns false without the base selection.
    /// </summary>
    public override bool IsSelected(string go)
    {
        if (go.Equals(ChestString))
        {
            if (contral != null)
            {
                contral.PlayEffect("/Region/ef_baoxiang_open.assetBundles", chest.GetPos());
            }
            chest.SelectChest();
            return true;
        }
        return false;
    }
    //代表死亡时间过去已经复活的一个事件 底层收到这个钩子  钩子使用方式 在需要被调用的地方写入内容 base.XX() +而内容
    public override void Rebirth(bool succ, bool net)
    {
        // Rebirth happens only when the flags report success over the network; it also cancels the
        // death countdown.
        if (succ && net)
        {
            if (res != null)
            {
                res.LoadSound("/sound/ui/winner.mp3", false);
            }
            mDeadTime = 0;
            //原地复活
            battle_local.Zone.queueTask(delegate(CommonAI.Zone.Instance.InstanceZone zone)
            {
                Actor.rebirth();//收到复活的通知 调用执行复活
            });
        }
    }

    /// <summary>
    /// Releases the guard's own state before the base clears the shared lists and the client.
    /// </summary>
    public override void Clear()
    {
        battle_local = null;
        triggers.Clear();
        triggers = null;
        Vip = null;
        if (chest != null)
        {
            chest.Clear();
            chest = null;
        }
        res = null;
        GuardUI = null;
        base.Clear();
    }

    /// <summary>
    /// The controller gets the death count as it was before this death, and the rebirth time is
    /// then looked up for the new count, e.g. the first death looks up index 1.
    /// </summary>
    protected override void Actor_OnDead(CommonAI.Zone.Instance.InstanceUnit unit, CommonAI.Zone.Instance.InstanceUnit attacker)
    {
        if (contral != null) {
            contral.ActorGuardDead(mActorDeadCount);
        }
        mActorDeadCount++;
        if (GuaedRebirth != null)
        {
            Actor.Info.RebirthTimeMS = (int)(GuaedRebirth.GetIndex(mActorDeadCount)) * 1000;
        }
    }
}

#endregion
