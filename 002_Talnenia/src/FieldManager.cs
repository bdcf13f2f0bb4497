/*
 * Connects the battle logic to the battle display. It holds the resource manager, UI handler and
 * init data passed to its constructor, and most methods pass a battle event straight on to the UI
 * handler or the resource manager. Unit load, hit and death events are routed by battle type and
 * unit kind to the hero, team, boss or ordinary health bars. The hero set on load is needed before
 * any effect can play. The isResult flag is set by the reporting BattleResult overload and cleared
 * by ActorRebirth, and while set it blocks hit updates and effects. Clear drops the held
 * references, so it must be the last call.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using CommonAI;
using CommonAI.Zone;
using CommonUI;
using CommonUI.UI;

public class FieldManager
{
    public bool isDebug;
    public bool bBody;
    public bool bGuard;
    public bool bAttack; 

    // 场景当前区域的尺寸
    private float zonewidth;
    private float zoneheight;

    //是否显示结算面板
    private bool isResult;

    /// <summary>
    /// Set when the ActorUnit loads and cleared on its unload or on Clear; PlayEffect plays nothing
    /// while it is null.
    /// </summary>
    private ActorUnit HeroUnit;
    /// <summary>
    /// Receives the raycast result in the Transform overload of AdjustHeight.
    /// </summary>
    private RaycastHit hit;
    /// <summary>
    /// Scratch vector reused by the position conversions; Vector3 is a struct, so callers get a
    /// copy and later calls do not change values already returned.
    /// </summary>
    private Vector3 tempV3 = Vector3.zero;

    /// <summary>
    /// Stores the three collaborators and reads the zone size once from the scene's terrain data.
    /// It then builds the tip helper with this manager. InitMiniMap runs last because it reads
    /// FieldUI, which must already be set.
    /// </summary>
    public FieldManager(BattleRes _res, IBattleHandler _ui, BattleInit _init)
    {
        this.FieldRes = _res;
        this.FieldUI = _ui;
        this.FieldData = _init;
        this.zonewidth = FieldData.LoadSceneData.Terrain.ZoneData.TotalWidth;
        this.zoneheight = FieldData.LoadSceneData.Terrain.ZoneData.TotalHeight;
        this.TipShow = new BattleTipShow(_ui,this,_init);

        Debuger.LogWarning("     ---------      FieldManager ");
        InitMiniMap();

    }

    public BattleRes FieldRes { get; private set; }
    public IBattleHandler FieldUI { get; private set; }
    public BattleInit FieldData { get; private set; }
    public BattleTipShow TipShow { get; private set; }

    /// <summary>
    /// 加载之前的资源
    /// </summary>
    public void LoadBefore()
    {
        // Preloads each listed resource that is non-empty and accepted by FilterRes; entries
        // failing either check are skipped, and an empty list preloads nothing.
        for (int i = 0; i < this.FieldData.Res.Count; i++)
        {
            if (!string.IsNullOrEmpty(this.FieldData.Res[i]) && FieldData.FilterRes(FieldData.Res[i]))
            {
                this.FieldRes.LoadBefore(this.FieldData.Res[i], LoadBeforeOK);
            }
        }
    }
    void LoadBeforeOK(UnityEngine.Object o, BundleParameters p)
    {

    }

    // 初始化小地图数据
    void InitMiniMap()
    {
        // Only PVP battles get a mini map. The scene must already hold an object named MiniMap
        // with a MiniMap component at construction time, or nothing is sent to the UI.
        if(BattleAPI.Type == BattleType.PVP)
        {
            GameObject go = GameObject.Find("MiniMap");
            if (go != null)
            {
                MiniMap mm = go.GetComponent<MiniMap>();
                if (mm != null)
                {
                    FieldUI.InitMiniMap(mm.MapName, mm.W, mm.H, mm.M, mm.N);
                }
            }
        }
    }
    #region 外部调用代码

    /// <summary>
    /// 单位加载完成
    /// </summary>
    /// <param name="actor"></param>
    public void OnHandleUnitActorLoad(UnitCell actor)
    {
        // An ActorUnit is handled as the player's own hero: it is kept in HeroUnit and drives the
        // main health bar. Every other unit gets its own head bar, keyed by its ID.
        if (actor is ActorUnit)
        {
            Debuger.Log("OnHandleUnitActorLoad:Actor");
            HeroUnit = (ActorUnit)actor;
            this.FieldUI.OnActorLoad(HeroUnit.Root, actor.Info.Name,actor);
            this.FieldUI.OnHP(HeroUnit.CurBlood, HeroUnit.TotalBlood);
            if (BattleAPI.Type == BattleType.PVP)
            {
                this.FieldUI.OnAddMiniMapData(actor);
            }
        }
        else
        {
            this.FieldUI.OnUnitLoad(actor.HeadBuff, actor.ID, actor);
            this.FieldUI.OnUnitHP(actor.CurBlood, actor.TotalBlood, actor.ID);
            if (BattleAPI.Type == BattleType.PVP)
            {
                // In PVP, teammates are also added to the team panel, and every non-hero unit goes
                // onto the mini map.
                if (actor.unitType == UnitType.Unit_Teammate)
                {
                    this.FieldUI.OnAddTeam(actor);
                }
                this.FieldUI.OnAddMiniMapData(actor);
            }						
        }
    }

    public void AddSkill(IDictionary<int, ActorSkill> skills)
    {
    }

    /// <summary>
    /// 技能添加
    /// </summary>
    public void AddSkill(int index, string icon, bool show = true)
    {
        this.FieldUI.OnAddSkill(index, icon,show);
    }

    public void OnSkillCD(int index,float time,float pct)
    {

        this.FieldUI.OnSkillCD(index, time, pct);
    }

    public void OnClearSkill()
    {
        this.FieldUI.OnClearSkill();
    }

    /// <summary>
    /// 单位卸载完成
    /// </summary>
    /// <param name="actor"></param>
    public void OnHandleUnitActorUnload(UnitCell actor)
    {
        // Mirrors the load routing; unloading the hero clears HeroUnit, which stops effect
        // playback until a hero loads again.
        if (actor is ActorUnit)
        {
            HeroUnit = null;
            if (BattleAPI.Type == BattleType.PVP)
            {
                this.FieldUI.OnRemoveMiniMapData(actor.ID);
            }
        }
        else
        {
			this.FieldUI.OnUnitUnload(actor.ID);
            if (BattleAPI.Type == BattleType.PVP)
            {
                this.FieldUI.OnRemoveMiniMapData(actor.ID);
            }
        }
    }

    public void OnHandleUnitDead(UnitCell actor,int id = -1)
    {
        if (actor != null)
        {
            // Only non-hero deaths are reported. MonsterDead returns a count, and only a positive
            // count is sent on to the UI with the unit's info ID.
            if (!(actor is ActorUnit))
            {
                this.FieldUI.OnUnitDead(actor.Info.ID);
                int temp = FieldData.MonsterDead(actor.Info.ID);
                if (temp > 0)
                {
                    this.FieldUI.OnYuRenDead(actor.Info.ID, temp);
                }
            }
        }
    }

    public void SyncMP(UnitCell actor)
    {
        if (actor is ActorUnit)
        {
            ActorUnit a = actor as ActorUnit;
            // A zero TotalMP skips the update instead of dividing by zero; otherwise the ratio is
            // sent as the hero's MP fill.
            if (a.TotalMP != 0)
            {
                this.FieldUI.OnActorMP(a.CurMP / a.TotalMP);
            }
        }
    }

    public void OnHandleUnitHit(UnitCell actor)
    {
        // Once a result is recorded no health bar changes, until ActorRebirth clears the flag.
        if (isResult)
        {
            return;
        }
        if (BattleAPI.Type == BattleType.PVP)
        {
            // In these two PVP modes only UNIT-type units feed the two team bars. Force 0 goes to
            // the red bar and any other force goes to the blue one.
            if (BattleAPI.PType == PVPType.P_TT || BattleAPI.PType == PVPType.P_QC)
            {
                // 只看单位血量
                if (actor != null && actor.Info.UType == CommonAI.Zone.UnitInfo.UnitType.UNIT)
                {
                    if (actor.netData.UnitForce == 0)		// 0黄1蓝
                    {
                        FieldUI.OnRedHP(actor.CurBlood, actor.TotalBlood);
                    }
                    else 
                    {
                        FieldUI.OnBlueHP(actor.CurBlood, actor.TotalBlood);
                    }
                }
            }
        }
        // In this mode every unit except skill objects feeds the team bars, but only for forces 0
        // and 1. A unit of force 2 updates neither bar here and still falls through to the
        // per-unit update below.
        if (BattleAPI.Type == BattleType.PaiWei)			// 主战
        {
            if (actor != null && actor.Info.UType != CommonAI.Zone.UnitInfo.UnitType.SKILL_OBJECT)
            {
                if (actor.netData.UnitForce == 0)
                {
                    FieldUI.OnRedHP(actor.CurBlood, actor.TotalBlood);
                }
                else if (actor.netData.UnitForce == 1)
                {
                    FieldUI.OnBlueHP(actor.CurBlood, actor.TotalBlood);
                }
            }
        }
        // Separately from the team bars above, the hero refreshes the main bar, and any other unit
        // refreshes either the boss bar or its own head bar.
        if (actor is ActorUnit)
        {
            ActorUnit a = actor as ActorUnit;
            this.FieldUI.OnHP(a.CurBlood, a.TotalBlood);
        }
        else
        {
            // Stays true unless the unit was put on the boss bar, so a boss never also updates an
            // ordinary head bar.
            bool isnorm = true;
            if (BattleAPI.Type == BattleType.PVP)
            {
                // A level 3 building in PVP updates its side's team bar as well as its own head
                // bar below.
                if (actor is BuilderUnit && (actor as BuilderUnit).BuildingLv == 3)
                {
                    if (actor.netData.UnitForce == 0)
                    {
                        FieldUI.OnRedHP(actor.CurBlood, actor.TotalBlood);
                    }
                    else
                    {
                        FieldUI.OnBlueHP(actor.CurBlood, actor.TotalBlood);
                    }
                }
                if (BattleAPI.PType == PVPType.E3V0 || BattleAPI.PType == PVPType.P_GH)
                {
                    // Boss and end units use the boss bar only in the PVP modes E3V0 and P_GH and
                    // in every PVE battle; in other PVP modes they keep a normal head bar.
                    if (actor.unitType == UnitType.Unit_Boss || actor.unitType == UnitType.Unit_End)
                    {
                        this.FieldUI.OnBossHP(actor.CurBlood, actor.TotalBlood, actor.LastBlood, actor.Info.Name);
                        isnorm = false;
                    }
                }
            }
            else if (BattleAPI.Type == BattleType.PVE)
            {
                if (actor.unitType == UnitType.Unit_Boss || actor.unitType == UnitType.Unit_End)
                {
                    this.FieldUI.OnBossHP(actor.CurBlood, actor.TotalBlood, actor.LastBlood, actor.Info.Name);
                    isnorm = false;
                }
            }
            if (isnorm)
            {
                this.FieldUI.OnUnitHP(actor.CurBlood, actor.TotalBlood, actor.ID);
            }
        }
    }

    public void DeadCount(int red, int blue)
    {
        this.FieldUI.OnRedMurderNum(red);
        this.FieldUI.OnBlueMurderNum(blue);
    }

    public void TaskString(string s,int index)
    {
        this.FieldUI.OnTaskString(s,index);
    }

    public void OnUnitBuff(int id,string icon,float time)
    {
        this.FieldUI.OnUnitBuff(id, icon,time);
    }

    public void OnMapTarget(int type,float  x,float y)
    {
        this.FieldUI.OnMapCommand(type, x, y);
    }

    public UICompment GetMFUI(string name)
    {
        return FieldUI.GetMFUI(name);
    }

    public void ActorOK()
    {
        // Tells the init data the actor is ready, then starts the tip helper if it still exists.
        FieldData.ActorOk();
        if (TipShow != null)
        {
            TipShow.DoStart();
        }
    }

    public void ActorBirthOK()
    {
        this.FieldUI.OnReliveSuccess(true);
    }

    #endregion


    // 获得像素点坐标（U3D坐标）
    public Vector3 GetU3DPosByUnitCell(CommonAI.RTS.Vector2 cell)
    {
        tempV3 = Vector3.zero;
        tempV3.x = cell.x;
        tempV3.y = 0;
        // Keeps x, puts the point on the ground plane (y 0) and flips the logic y axis into
        // Unity's z. With a zone height of 200, cell (30, 50) becomes (30, 0, 150).
        tempV3.z = this.zoneheight - cell.y;
        return tempV3;
    }

    // 同上
    public Vector3 GetU3DPosByUnitCell(float x,float y)
    {
        tempV3 = Vector3.zero;
        tempV3.x = x;
        tempV3.y = 0;
        tempV3.z = this.zoneheight - y;
        return tempV3;
    }

    // 逻辑还预留
    public CommonAI.RTS.Vector2 GetUnitPosByU3DPos(Vector3 V3Pos)
    {
        // Inverse of the conversions above, ignoring Unity's y: (30, 4, 150) with a zone height of
        // 200 gives (30, 50).
        return new CommonAI.RTS.Vector2 {x = V3Pos.x, y = this.zoneheight - V3Pos.z};
    }

    // 获得游戏对象根节点下子节点（也可以就是自己）
    public GameObject GetChildByName(GameObject root, string name)
    {
        // GetComponentsInChildren includes the root's own Transform and, by default, only active
        // objects, so the root can match and inactive children cannot. The first case-insensitive
        // match in traversal order wins, and null means nothing matched.
        Transform[] ts = root.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
        {
            if (t.gameObject.name.ToLower() == name.ToLower())
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据位置调整Y值
    /// </summary>
    /// <param name="root"></param>
    /// <returns></returns>
    public Vector3 AdjustHeight(Vector3 root)
	{
        float y = 0;
        RaycastHit hit;
        // Casts straight down from 100 units above the point, against the layers in the mask. On a
        // hit only y changes, so (5, 0, 7) over ground at height 2.5 becomes (5, 2.5, 7). With no
        // hit the point comes back unchanged.
        if (Physics.Raycast(root + Vector3.up * 100, Vector3.down, out hit, Mathf.Infinity, 8192))
		{
			y = hit.point.y;
			root.y = y;
			return root;
		}
		return root;
	}

    /// <summary>
    /// 根据位置调整Y值
    /// </summary>
    /// <param name="root"></param>
    /// <returns></returns>
    public Vector3 AdjustHeight(Transform root)
    {
        int old = root.gameObject.layer;
        root.gameObject.layer = 2;
        Vector3 up = root.up;
        float y = 0;
        root.gameObject.layer = old;
        // Casts along the transform's own down axis from 100 units along its up axis, so a tilted
        // transform casts at a slant. Only the hit's y is copied onto the current position; with
        // no hit the position is returned as it is.
        if (Physics.Raycast(root.position + root.up * 100, root.up * -1, out this.hit, Mathf.Infinity, 8192))
        {
            y = this.hit.point.y;
            Vector3 temp = root.position;
            temp.y = y;
            return temp;
        }
        return root.position;
    }

    public void InitSetting()
    {
        if (FieldRes != null)
        {
            FieldRes.SoundSetting();
        }
    }

    #region 调用各种资源
    /// <summary>
    /// These four overloads all end in the full PlayEffect below. The string ones wrap a bare name
    /// in a new LaunchEffect; position overloads pass no target, and GameObject overloads pass a
    /// zero position.
    /// </summary>
    public void PlayEffect(string effectName, Vector3 pos)
    {
        CommonAI.Zone.LaunchEffect effect = new LaunchEffect();
        effect.Name = effectName;
        this.PlayEffect(effect, null,pos);
    }

    public void PlayEffect(string effectName,GameObject go)
    {
        CommonAI.Zone.LaunchEffect effect = new LaunchEffect();
        effect.Name = effectName;
        this.PlayEffect(effect,go,Vector3.zero);
    }

    public void PlayEffect(CommonAI.Zone.LaunchEffect effect, Vector3 pos)
    {
        this.PlayEffect(effect, null, pos);
    }

    public void PlayEffect(CommonAI.Zone.LaunchEffect effect,GameObject go)
    {
        this.PlayEffect(effect, go, Vector3.zero);
    }

    public void PlayMustEffect( CommonAI.Zone.LaunchEffect effect,GameObject go)
    {
        // Goes straight to the resource manager with a zero distance, skipping the hero, distance
        // and result checks that PlayEffect applies.
        this.FieldRes.PlayEffect(effect,go,Vector3.zero,Vector3.zero, 0);
    }

    public void PlayBuildDeadEffect(CommonAI.Zone.LaunchEffect effect, Vector3 pos,Vector3 ang)
    {
        // Also skips those checks, but plays at a given position and angle with no target.
        this.FieldRes.PlayEffect(effect, null, pos, ang, 0);
    }

    public void PlayUnitEffect(CommonAI.Zone.LaunchEffect effect,GameObject go,int id)
    {
        this.PlayEffect(effect, go, Vector3.zero, id);
    }

    public void PlayWeaponEffect(GameObject go,int id)
    {
        // Looks up the effect list for the string InitWeapon returns. Each entry is played bound
        // to its named body part on the given object under the given id, using a path built from a
        // fixed bundle folder and extension. Because it goes through PlayUnitEffect, the usual
        // PlayEffect checks apply.
        string rs = FieldData.InitWeapon();
        List<PetEffectMgr.PetEffect> ns = PetEffectMgr.GetPetEffect(rs);
        foreach (PetEffectMgr.PetEffect n in ns)
        {
            LaunchEffect le = new LaunchEffect();
            le.Name = "/Region/effect/" + n.effect + ".assetBundles";
            le.BindBody = true;
            le.BindPartName = n.parent;
            this.PlayUnitEffect(le, go, id);
        }
        ns.Clear();
        ns = null;
    }

    /// <summary>
    /// Plays at the target's position when a target is given, otherwise at pos lifted onto the
    /// ground by AdjustHeight. Nothing plays before a hero is loaded, after a result is recorded,
    /// or when the chosen point is exactly the zero vector. In PVP the point must also lie within
    /// BattleConst.EFFECTDISTANCE of the hero; other battle types play at any distance.
    /// </summary>
    public void PlayEffect(CommonAI.Zone.LaunchEffect effect, GameObject target,Vector3 pos,int id = -1)
    {
        Vector3 tempEPos = Vector3.zero;			// 调整后的特效播放点
        if (target != null)
        {
            tempEPos = target.transform.position;
        }
        else
        {
            tempEPos = AdjustHeight(pos);			// 高度调整
        }

        if (HeroUnit != null && HeroUnit.Root != null && tempEPos != Vector3.zero && !isResult)
        {
            float tempLen = Vector3.Distance(tempEPos, HeroUnit.Root.transform.position);
            if (BattleAPI.Type == BattleType.PVP)
            {
                if (tempLen < BattleConst.EFFECTDISTANCE)
                {
                    this.FieldRes.PlayEffect(effect, target, tempEPos, Vector3.zero, tempLen, id);
                }
            }
            else
            {
                 this.FieldRes.PlayEffect(effect, target, tempEPos, Vector3.zero, tempLen, id);
            }
        }
    }

    public void StopEffect(string effect,int id)
    {
        this.FieldRes.StopEffect(effect,id);
    }

    public void PauseEffect(string effect, int id)
    {
        this.FieldRes.PauseEffect(effect, id);
    }

    public void RegainEffect(string effect, int id)
    { 
        this.FieldRes.RegainEffect(effect, id);
    }

    public void ShowMap(bool show)
    {
        this.FieldRes.ShowMap(show);
    }

    public void ShowNav(bool show)
    {
        this.FieldRes.ShowNav(show);
    }

    public void PlaySound(string sound)
    {
        // One-off sounds use LoadSound with false; ChangeBGM below uses the same call with true.
        this.FieldRes.LoadSound(sound,false);
    }

    public void HongPing(bool show)
    {
        this.FieldRes.HongPing(show);
    }

    public void CameraAction(string act)
    {
        this.FieldRes.CameraAction(act);
    }

    public void ChangeBGM(string sound)
    {
        this.FieldRes.LoadSound(sound,true);
    }

    /// <summary>
    /// 初始化  BBOSS 总数量
    /// </summary>
    /// <param name="num"></param>
    public void InitBossHp(int num)
    {
        this.FieldUI.OnBossHPNum(num);
    }

    public void ShowCombos(int combos)
    {
        this.FieldUI.showCombos(combos);
    }

    public void LastTime(long time)
    {
        // Integer division before the cast drops the remainder, so 12345 becomes 12.
        this.FieldUI.LastTime((int)(time / 1000));
    }

    #endregion

    /// <summary>
    /// 调用战斗结算面板
    /// </summary>
    public void BattleResult()
    {
        // Shows the result panel and pauses sound, each only while its collaborator is still held.
        // Unlike the overload with arguments, it does not set isResult.
        if (this.FieldUI != null)
        {
            this.FieldUI.BattleResult();
        }
        if (this.FieldRes != null)
        {
            this.FieldRes.PauseSound(true);
        }
    }

    /// <summary>
    /// 暂停BGM
    /// </summary>
    public void PauseSound()
    {
        if (this.FieldRes != null)
        {
            this.FieldRes.PauseSound(true);
        }
    }

    public void  doSwipe(int cd)
    {
        
    }

    /// <summary>
    /// 游戏结束服务器判断逻辑
    /// </summary>
    public void BattleResult(bool win, int hp, int combos, int time = 0)
    {
        // Runs only once until ActorRebirth. It restores normal time scale and clamps hp to 0..100
        // (130 becomes 100, -5 becomes 0). It then hands the result to FieldData and pauses sound,
        // and isResult blocks repeat reports, hit updates and effects.
        if (!this.isResult)
        {
           
            Time.timeScale = 1;
            if (hp > 100)
            {
                hp = 100;
            }
            if (hp < 0)
            {
                hp = 0;
            }
            this.FieldData.Result(win, hp, combos, time);
            FieldRes.PauseSound(true);
            this.isResult = true;
        }
    }

    /// <summary>
    /// 玩家死亡
    /// </summary>
    public void PlayerDead(int type)
    {
        FieldData.PlayerDead(type);
    }
    
    public void ActorRebirth()
    {
        // Clears the result flag and resumes sound, so hit updates, effects and the next
        // BattleResult report are accepted again.
        this.isResult = false;
		FieldRes.PauseSound (false);
    }

    #region 大逃杀游戏方法

    public void OnCharactersDeath(int curNum, int totalNum, int itemId, int itemNum,int time = 10)
    {
        this.FieldUI.OnCharactersDeath(curNum, totalNum, itemId, itemNum, time);
    }
    #endregion

    // 气泡对话
    public void TipMeaaage(string id)
    {
        FieldData.MessageTip(id);
    }

    /// <summary>
    /// 倒计时结束后调用
    /// </summary>
    /// <param name="time"></param>
    public void PVPStart(int time)
    {
        this.FieldUI.OnCountdown(time);
    }

    public void PVPError(bool start)
    {
        this.FieldUI.OnPvPError(start);
    }

    /// <summary>
    /// 清空技能点击状态
    /// </summary>
    public void ClearSkillClick()
    {
        this.FieldUI.ClearSkillClick();
    }

    public void ShowRocker(bool active)
    {
        this.FieldUI.ShowRocker(active);
    }

    public void ShowAuto(bool auto)
    {
        this.FieldUI.ShowAuto(auto);
    }

    public void OnInitItem(string icon, int count)
    {
        this.FieldUI.OnInitItem(icon, count);
    }

    public void OnUseItem(int count)
    {
        this.FieldUI.OnUseItem(count);
    }

    public void OnItemCD(float cd)
    {
        this.FieldUI.OnItemCD(cd);
    }

    public void OnInitNirvana(string icon)
    {
        this.FieldUI.OnInitNirvana(icon);
    }

    public void OnBBattleTalk(string playerId, string talk)
    {
        this.FieldUI.OnBBattleTalk(playerId,talk);
    }

    public void OnBattleChat(int type, string name, string content)
    {
        this.FieldUI.OnBattleChat(type, name, content);
    }

    public void OnCommonTip(string s)
    {
        this.FieldUI.OnCommonTip(s);
    }

    public void ShowGuishu(float y, float k, float j)
    {
        this.FieldUI.OnPointDirection(y, k, j); 
    }

    public void ShowNengYuan(int i)
    {
        this.FieldUI.OnEnergyNum(i); 
    }

    public void ShowPick(bool show)
    {
        this.FieldUI.ShowPick(show);
    }

    public void ShowPickTime(float p)
    {
        this.FieldUI.ShowPickTime(p);
    }

    public void InitAuto(int lv,string tip)
    {
        this.FieldUI.InitAuto(lv, tip);
    }

    public void BattleTip(int id, BattleTipShow.TipType type, string s, bool close = false)
    {
        this.FieldUI.BattleTip(id, type, s, close);
    }

    public void LookAtVip(bool look,Vector3 actor,Vector3 vip)
    {
        this.FieldUI.LookAtVip(look, actor, vip);
    }

    public void YuRenCount(int id, int count)
    {
        this.FieldUI.OnYuRenDead(id, count);
    }

    public void ShowAutoType(bool show)
    {
        this.FieldUI.ShowAutoType(show);
    }

    public void ShowZaiju(bool shang,bool isin)
    {
        this.FieldUI.ShowZaiju(shang, isin);
    }

    public Rect GetNGUIScreenPos(string name)
    {
        return this.FieldUI.GetNGUIScreenPos(name);
    }

    /// <summary>
    /// 设置显示tip（普通接口）
    /// </summary>
    /// <param name="tip"></param>
    public void ShowBattleTip(string tip)
    {
        // Tips are dropped silently once Clear has released TipShow.
        if (TipShow != null)
        {
            TipShow.Show(tip);
        }
    }

    /// <summary>
    /// 设置显示tip（带类型）
    /// </summary>
    public void ShowBattleTip(int t,ref string tip)
    {
        if (TipShow != null)
        {
            TipShow.Show(t,ref tip);
        }
    }

    public void ResponseZhanJi(List<BattleAchieve.ZhanJiPlayer> responce)
    {
        this.FieldUI.ResponseZhanJi(responce);
    }

    public void ShowEudemonsAbyssInfo(string levelName, string tiime,string wave)
    {
        this.FieldUI.ShowEudemonsAbyssInfo(levelName, tiime, wave);
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Clear()
    {
        // Clears the tip helper and releases every collaborator. After this, any method that
        // forwards to FieldUI, FieldRes or FieldData throws a NullReferenceException, so this must
        // be the last call.
        HeroUnit = null;
        if (TipShow != null)
        {
            TipShow.Clear();
            TipShow = null;
        }
        
        FieldData = null;
        FieldRes = null;
        FieldUI = null;
    }
}
