/*
 * Client-side view of one zone unit. It copies the wrapped ZoneUnit's health, mana, level, name
 * and appearance data, and turns the unit's events into animation, effect and buff visuals. The
 * constructor fills these values from the unit's sync and template data and subscribes to the
 * unit's action-change callbacks, which gc_Remove later unsubscribes. Each gc_update runs the
 * position, HP and MP sync hooks, advances any queued skill animation sequence, runs the subclass
 * hook and counts down a pending wait. Events arrive through doEvent; for damage, skill-launch and
 * death events it first cancels the running skill sequence and effect, then dispatches to virtual
 * handlers that subclasses fill in. Two small helper classes parse comma-separated bleed settings
 * and look up key=value attribute strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talnenia.Net;
using CommonAI.Zone;
using CommonAI.Zone.Helper;
using CommonAI.ZoneClient;
using CommonLang;
using HerosCommon;
using HerosCommon.Plugins;
using UnityEngine;

public class UnitCell : CellBase
{
    public UnitType unitType = UnitType.Unit_Mob;

    /// <summary>
    /// Per-unit values taken from server data: force, same-force flag, player UUID, level, name and
    /// profession. InitUnit and InitProperties fill it.
    /// </summary>
    public UnitNetData netData = new UnitNetData();

    /// <summary>
    /// Static, so every UnitCell shares it. InitProperties compares a pet's master object ID with
    /// ActorId and, on a match, stores that pet's object ID in PetId.
    /// </summary>
    public static int ActorId = 0;
    public static int PetId = 0;

    public UnitInfo Info
    {
        // Reads Info from the wrapped ZoneUnit on every access rather than caching it.
        get { return (UnitObj as ZoneUnit).Info; }
    }

    /// <summary>
    /// Current HP as shown. InitNumber sets it and syncHp refreshes it, clamping negatives and
    /// forcing zero once the unit is dead.
    /// </summary>
    public float CurBlood
    {
        get;
        private set;
    }

    /// <summary>
    /// Maximum HP. InitNumber falls back to Info.HealthPoint when MaxHP is zero.
    /// </summary>
    public float TotalBlood
    {
        get;
        private set;
    }

    /// <summary>
    /// 由上一个血量到现在的血量，中间的变化为动态的双触显示血量
    /// </summary>
    public float LastBlood
    {
        get;
        protected set;
    }

    /// <summary>
    /// Current MP, clamped to zero by syncMp.
    /// </summary>
    public float CurMP
    {
        get;
        private set;
    }

    public float TotalMP
    {
        get;
        private set;
    }

    /// <summary>
    /// Template of the unit's base skill. The constructor looks it up once and UnitUnload drops it;
    /// it stays null when Info.BaseSkillID is null.
    /// </summary>
    public SkillTemplate ST
    {
        get;
        private set;
    }

    public GameObject Root
    {
        get;
        protected set;
    }

    public Transform RootTransform
    {
        get;
        protected set;
    }

    /// <summary>
    /// Number of health bars, read from the hpnum attribute by InitMonsterLv. It is zero when the
    /// attribute is absent or not an integer.
    /// </summary>
    public int HPnum = 0;

    public AniEvent AnimationMethod;

    /// <summary>
    /// Stores the camera used by GetScreenPos and DoShake; both skip their work while it is null.
    /// </summary>
    public void InitCamera(UnityEngine.Camera c)
    {  
        mainCam = c;
    }

    protected Camera mainCam;
    protected AssemblerInfo avatar;
    protected string weapEffect;

    /// <summary>
    /// Read from the attribute under AttrDefine.monster_lv; InitMonsterLv explains the 0 and 1
    /// defaults.
    /// </summary>
    public int MonsterLv = 0;
    /// <summary>
    /// Level from SyncInfo, replaced by ServerInfoData.UnitLevel for units that carry
    /// HerosUnitData.
    /// </summary>
    public int UnitLv = 0;
    protected UnitDead unitDead;

    protected bool isGoingToDead = false;		//是否正在准备调用dead动画

    //当玩家死亡时，怪物进入idle状态，但不会执行死亡动画
    protected bool isNotDoDead = false;
    //本次伤害是否致死
    protected bool isHurtDead;

    //是否已死亡
    protected bool isDead;

    protected string HurtAction;

    protected GameObject charactor;
    protected GameObject charactorDefault;
    protected CellSkinProperty showDefault;

    /// <summary>
    /// Animation player used by every skill, buff and single action here. While it is null those
    /// calls skip playback and IsCanDoAction returns false.
    /// </summary>
    protected AnimationFrameMono m_GWA;
    protected BundleMat m_BM;
    protected UnitShadow unitShadow;
    
    protected bool isStartMorph = false;
    protected bool isStopMorph = false;
    protected bool isLoaded = false;
    protected bool isUnLoad = false;
    public GameObject HeadBuff;

    /// <summary>
    /// InitUnit runs before the callbacks are attached, so HP, names and avatar are set before any
    /// action change reaches ChangeAction or OnSkillActionChanged.
    /// </summary>
    public UnitCell(FieldManager wd, ZoneUnit unit)
        : base(wd, unit)
    {
        InitUnit();
        // gc_Remove undoes these two subscriptions. Without that, the ZoneUnit would keep calling
        // into a removed cell.
        unit.OnActionChanged += this.ChangeAction;
        unit.OnSkillActionChanged += OnSkillActionChanged;
        if ((UnitObj as ZoneUnit).Info.BaseSkillID != null)
        {
            ST = BattleTemplate.Templates.Templates.getSkill(Info.BaseSkillID.SkillID);
        }
    }

    /// <summary>
    /// Static force value treated as the player's own side. InitUnit sets SameForce when a unit's
    /// force equals it.
    /// </summary>
    protected static byte ActorForce = 0;     //自己阵营
    
    /// <summary>
    /// Order matters: InitProperties may set UnitName from server data, so the Info.Name fallback
    /// at the end only applies when the name is still empty.
    /// </summary>
    private void InitUnit()
    {
        netData.UnitForce = (byte)(UnitObj as ZoneUnit).Force;
        if (netData.UnitForce == ActorForce)
        {
            netData.SameForce = true;
        }
        InitProperties();
        InitNumber();
        InitMonsterLv();
        InitShowType();

        if (string.IsNullOrEmpty(netData.UnitName))
        {
            netData.UnitName = Info.Name;
        }
    }

    /// <summary>
    /// 初始化角色的属性
    /// </summary>
    private void InitProperties()
    {
        // Units without SyncInfo keep their default level, type and name and get no avatar.
        if ((UnitObj as ZoneUnit).SyncInfo != null)
        {
            UnitLv = (UnitObj as ZoneUnit).SyncInfo.Level;
            // A non-empty player UUID marks the unit as a human player, which later decides
            // whether InitAvatar runs.
            if (!string.IsNullOrEmpty((UnitObj as ZoneUnit).SyncInfo.PlayerUUID))
            {
                Info.UType = UnitInfo.UnitType.PLAYER_HUMANKIND;
                netData.PlayerUUID = (UnitObj as ZoneUnit).SyncInfo.PlayerUUID;
            }
            if ((UnitObj as ZoneUnit).SyncInfo.PlayerInfo != null)
            {
                if ((UnitObj as ZoneUnit).SyncInfo.PlayerInfo.UnitPropData != null)
                {
                    // Pets carry HerosPetData instead of HerosUnitData. Only the pet whose master
                    // is the local actor (ActorId) updates the shared PetId.
                    if (Info.UType == UnitInfo.UnitType.PLAYERPET)
                    {

                        //是自己的宠物，则早前实例化自己的时候已经赋值
                        HerosPetData petData = (((UnitObj as ZoneUnit).SyncInfo.PlayerInfo.UnitPropData) as HerosPetData);
                        if (petData != null)
                        {
                            if (petData.MasterObjectID == ActorId)
                            {
                                PetId = UnitObj.ObjectID;
                            }
                        }
                    }
                    else
                    {
                        // The as-cast yields null for other data types, so level, name and
                        // profession stay unset for those units.
                        HerosUnitData subData = ((UnitObj as ZoneUnit).SyncInfo.PlayerInfo.UnitPropData) as HerosUnitData;
                        if (subData != null && subData.ServerInfoData != null)
                        {
                            netData.UnitLvl = subData.ServerInfoData.UnitLevel;
                            UnitLv = netData.UnitLvl;
                            netData.UnitName = subData.ServerInfoData.UnitName;
                            netData.UnitProf = subData.ServerInfoData.UnitProf;
                        }
                        // Human players get an avatar whenever server info exists; robots get one
                        // only when they also list at least one avatar item.
                        if (Info.UType == UnitInfo.UnitType.PLAYER_HUMANKIND && subData != null && subData.ServerInfoData != null)
                        {
                            InitAvatar(subData);
                        }
                        else if (Info.UType == UnitInfo.UnitType.UNIT_ROBOT && subData != null && subData.ServerInfoData != null
                            && subData.AvatarInfoData != null && subData.AvatarInfoData.AvatarItems.Count > 0)
                        {
                            InitAvatar(subData);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 初始化角色的Avatar
    /// </summary>
    /// <param name="sdata"></param>
    private void InitAvatar(HerosUnitData sdata)
    {
        if (sdata != null && sdata.ServerInfoData != null)
        {
            avatar = new AssemblerInfo();
            avatar.m_ID = (uint)sdata.ServerInfoData.UintId;
            avatar.m_Character = NetConstant.GetResNameByProf(sdata.ServerInfoData.UnitProf);
            avatar.m_HeadElement = avatar.m_Character + "_head_0000";
            avatar.m_BodyElement = avatar.m_Character + "_body_0000";
            // Default weapon hand: warriors hold weapon0001 in the right hand, and every other
            // profession holds weapon2001 in the left.
            if (sdata.ServerInfoData.UnitProf == (int)Profession.Profession_Warrior)
            {
                avatar.m_WeaponR = "weapon0001";
            }
            else
            {
                avatar.m_WeaponL = "weapon2001";
            }
            // Item overrides apply only in the Chuan avatar mode and only when the unit lists
            // items; otherwise the defaults above stay.
            if (BattleAPI.CsvAvatarType == BattleEnum.AvatarType.Chuan
                   && sdata.AvatarInfoData != null && sdata.AvatarInfoData.AvatarItems.Count > 0)
            {
                //变身之前根据产品需求原地不动 // 现在需要穿装备，策划修改了
                ItemBase item = null;
                // Items are applied in list order, so a later item for the same slot overwrites an
                // earlier one.
                foreach (int temp in sdata.AvatarInfoData.AvatarItems)
                {
                    // Items the manager cannot resolve come back null and are skipped.
                    item = ItemManager.getInstance.getItem(temp);
                    if (item != null)
                    {
                        if (item is EquipItem)
                        {
                            int pos = ((EquipItem)item).getEquipPlace();
                            switch (pos)
                            {
                                // Suit-place equipment supplies the weapon model. Warrior and
                                // ranged professions put it in the right hand and magic in the
                                // left; other professions keep the default.
                                case (int)EquipPlaceTypeDefine.Suit:
                                    if (sdata.ServerInfoData.UnitProf == (int)Profession.Profession_Warrior)
                                    {
                                        avatar.m_WeaponR = (item as EquipItem).getEquipModel();
                                    }
                                    if (sdata.ServerInfoData.UnitProf == (int)Profession.Profession_RangeAttack)
                                    {
                                        avatar.m_WeaponR = (item as EquipItem).getEquipModel();
                                    }
                                    if (sdata.ServerInfoData.UnitProf == (int)Profession.Profession_Magic)
                                    {
                                        avatar.m_WeaponL = (item as EquipItem).getEquipModel();
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            //不是武器不需要处理
                        }
                        // Dress items are checked separately from EquipItem. Their 3D effect name
                        // replaces the matching body, head, wing or weapon part.
                        if (item is EquipDress)
                        {
                            ItemDressCsv csv = (item as EquipDress).getItemDressCsv();
                            switch (csv.dressPlace)
                            {
                                case (int)DressPlaceDefine.Body://衣服
                                    avatar.m_BodyElement = csv.effect3D;
                                    break;
                                case (int)DressPlaceDefine.Head://头部
                                    avatar.m_HeadElement = csv.effect3D;
                                    break;
                                // A back item turns on the wing attachment named wing and sets its
                                // element.
                                case (int)DressPlaceDefine.Back://翅膀
                                    avatar.m_Wing = "wing";
                                    avatar.m_WingElement = csv.effect3D;
                                    break;
                                case (int)DressPlaceDefine.Weapon://武器
                                    if (sdata.ServerInfoData.UnitProf == (int)Profession.Profession_Warrior)
                                    {
                                        avatar.m_WeaponR = csv.effect3D;
                                    }
                                    if (sdata.ServerInfoData.UnitProf == (int)Profession.Profession_RangeAttack)
                                    {
                                        avatar.m_WeaponR = csv.effect3D;
                                    }
                                    if (sdata.ServerInfoData.UnitProf == (int)Profession.Profession_Magic)
                                    {
                                        avatar.m_WeaponL = csv.effect3D;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 初始化角色的数值属性
    /// </summary>
    private void InitNumber()
    {
        // Example: MaxHP 0 and HealthPoint 500 give TotalBlood 500 and CurBlood 500. LastBlood
        // starts equal to the maximum.
        TotalBlood = (UnitObj as ZoneUnit).MaxHP;
        CurBlood = (UnitObj as ZoneUnit).HP;
        if (TotalBlood == 0)
        {
            TotalBlood = (UnitObj as ZoneUnit).Info.HealthPoint;
            CurBlood = TotalBlood;
        }
        LastBlood = TotalBlood;
        TotalMP = (UnitObj as ZoneUnit).MaxMP;
        CurMP = (UnitObj as ZoneUnit).MP;
    }
    /// <summary>
    ///初始化怪物的等级
    /// </summary>
    private void InitMonsterLv()
    {
        // UnitCellAttri overwrites p through out, so its initial value is never read. A found,
        // numeric attribute sets MonsterLv directly; found but not numeric gives 1; absent leaves
        // the field at 0. For example, type=3 gives 3 and type=x gives 1.
        string p = "1";
        if (UnitAttri.UnitCellAttri(Info.Attributes, AttrDefine.monster_lv, out p)
        && !int.TryParse(p, out MonsterLv))
        {
            MonsterLv = 1;
        }
        // Same pattern for the health bar count: hpnum=2 gives 2, and a missing or non-numeric
        // value leaves 0.
        string h = "0";
        if (UnitAttri.UnitCellAttri(Info.Attributes, AttrDefine.hpnum, out h)
        && !int.TryParse(h, out HPnum))
        {
            HPnum = 0;
        }
    }
    /// <summary>
    /// 初始化角色的显示类型
    /// </summary>
    protected virtual void InitShowType()
    {
    }

    protected string BuffAction = string.Empty;
    /// <summary>
    /// BuffAction is recorded even when the clip is missing, so IsCanDoAction reports false until
    /// StopBuffAction clears it. If the clip exists it loops at speed 1. The character must be
    /// loaded, because its animation is read directly.
    /// </summary>
    protected virtual void DoBuffAction(string ac)
    {
        BuffAction = ac;
        if (charactor.animation[BuffAction] != null)
        {
            m_GWA.InitAnimation(charactor.animation,
                    BuffAction, WrapMode.Loop, 1);
            m_GWA.Play();
        }
    }

    /// <summary>
    /// Only the action currently locked is cleared. The move or idle animation is then restored to
    /// match the unit's current state; other states are left as they are.
    /// </summary>
    protected virtual void StopBuffAction(string ac)
    {
        if (BuffAction == ac)
        {
            BuffAction = string.Empty;
            if (UnitObj != null)
            {
                if ((UnitObj as ZoneUnit).CurrentState == UnitActionStatus.Moving)
                {
                    OnMove();
                }
                else if ((UnitObj as ZoneUnit).CurrentState == UnitActionStatus.IsIdle)
                {
                    OnIdle();
                }
            }
        }
    }

    /// <summary>
    /// Lets subclasses check whether a normal animation may play: that needs the animation player
    /// and no locked buff action.
    /// </summary>
    protected virtual bool IsCanDoAction()
    {
        if (m_GWA != null && string.IsNullOrEmpty(BuffAction))
        {
            return true;
        }
        return false;
    }

    //事件处理 可接其它响应

    protected string curEffect = String.Empty;

    /// <summary>
    /// stopSkillAction and stopEffect run before dispatch, so a damage, skill-launch or death event
    /// first ends the running skill sequence and current effect before its handler starts.
    /// </summary>
    public override void doEvent(ObjectEvent e)
    {
        stopSkillAction(e);
        stopEffect(e);

        if (e is UnitLaunchSkillEvent)
        {
            UnitLaunchSkillEvent ev = (UnitLaunchSkillEvent)e;
            OnSkill(ev);
        }
        else if (e is UnitHitEvent)
        {
            UnitHitEvent ev = (UnitHitEvent)e;
            OnHit(ev);
        }
        else if (e is UnitDamageEvent)
        {
            UnitDamageEvent ev = (UnitDamageEvent)e;
            OnDamage(ev);
        }
        else if (e is UnitEffectEvent)
        {
            UnitEffectEvent ev = (UnitEffectEvent)e;
            OnEffect(ev);
        }
        else if (e is UnitDeadEvent)
        {
            // isDead is set before syncHp so that CurBlood is forced to 0 before OnDead runs.
            isDead = true;
            syncHp();
            UnitDeadEvent ev = (UnitDeadEvent)e;
            OnDead(ev);
        }
        else if (e is UnitLaunchBuffEvent)
        {
            UnitLaunchBuffEvent ev = (UnitLaunchBuffEvent)e;
            OnLaunchBuff(ev);
        }
        else if (e is UnitStopBuffEvent)
        {
            UnitStopBuffEvent ev = (UnitStopBuffEvent)e;
            OnStopBuff(ev);
        }
        else if (e is UnitRebirthEvent)
        {
            // Clearing isDead stops syncHp from forcing zero HP and lets Waiting call OnWaitDo
            // again.
            isDead = false;
            DoRebirthOk();
        }
        else if (e is UnitUseItemEvent)
        {
            UnitUseItemEvent ev = e as UnitUseItemEvent;
            OnUseItem(ev);
        }
        else if (e is UnitDoActionEvent)
        {
            UnitDoActionEvent ev = e as UnitDoActionEvent;
            DoActionEvent(ev);
        }
        else if (e is HerosCommon.BattleMessage.UnitHitTextEvent)
        {
            HerosCommon.BattleMessage.UnitHitTextEvent ev = e as HerosCommon.BattleMessage.UnitHitTextEvent;
            DoHitText(ev);
        }

    }

    /// <summary>
    /// Per-frame order: state sync first so later steps see current HP and MP, then the skill
    /// sequence, the subclass OnUpdate, the wait countdown, and the debug hook for visible cells
    /// only.
    /// </summary>
    public override void gc_update()
    {
        syncState();
        upDateSkillAction();
        OnUpdate();

        Waiting();

        if (IsVisible())
        {
            OnUpdateDebug();
        }
    }

    public override void syncState()
    {
        OnSyncPos();
        syncHp();
        syncMp();
    }

    /// <summary>
    /// Loading is handed to the subclass through UnitLoad.
    /// </summary>
    public override void gc_Add()
    {
        UnitLoad();
    }

    public override void gc_Remove()
    {
        //取消事件关联
        (UnitObj as ZoneUnit).OnActionChanged -= this.ChangeAction;
        (UnitObj as ZoneUnit).OnSkillActionChanged -= OnSkillActionChanged;
        UnitUnload();
    }

    /// <summary>
    /// 对角色血量的管理
    /// </summary>
    private void syncHp()
    {
        // Skipped when UnitObj is null. Unlike InitNumber, TotalBlood takes MaxHP as it is, with
        // no HealthPoint fallback. Example: HP of -20 after an overkill shows 0, and a dead unit
        // shows 0 whatever HP holds.
        if (UnitObj != null)
        {
            CurBlood = (UnitObj as ZoneUnit).HP;
            //MaxHP和Info.HealthPoint是一样的值

            TotalBlood = (UnitObj as ZoneUnit).MaxHP;
            if (CurBlood < 0)
            {
                CurBlood = 0;
            }

            if (isDead)
            {
                CurBlood = 0;
            }

            OnSyncHp();
        }
    }

    private void syncMp()
    {
        // Reads the wrapped unit's MP and clamps negatives to 0 before calling the OnSyncMp hook.
        CurMP = (UnitObj as ZoneUnit).MP;

        if (CurMP < 0)
        {
            CurMP = 0;
        }

        OnSyncMp();
    }

    public override void BundleLoadBack(UnityEngine.Object o, BundleParameters p)
    {
    }

    public override bool IsSelected(string go)
    {
        return false;
    }

    /// <summary>
    /// Pausing freezes both the animation player and the current effect, and unpausing resumes
    /// both; each is skipped when absent.
    /// </summary>
    public override void OnPause(bool pause)
    {
        if (m_GWA != null)
        {
            if (pause)
            {
                m_GWA.Pause();
            }
            else
            {
                m_GWA.Regain();
            }
        }

        if (!string.IsNullOrEmpty(curEffect))
        {
            if (pause)
            {
                FieldMgr.PauseEffect(curEffect, ID);
            }
            else
            {
                FieldMgr.RegainEffect(curEffect, ID);
            }
        }
    }

    /// <summary>
    /// 物件刷新
    /// </summary>
    public virtual void OnUpdate()
    {
    }

    public virtual void OnUpdateDebug()
    {
    }

    public virtual void OnSyncHp()
    {

    }

    public virtual void OnSyncMp()
    {

    }

    public virtual void OnSyncPos()
    {
    }

    /// <summary>
    /// 角色物体的加载/卸载
    /// </summary>
    public virtual void UnitLoad()
    {
    }

    public virtual void UnitMorph(BuffTemplate bt)
    {
    }

    public virtual void StopMorph()
    {
    }

    /// <summary>
    /// Releases the avatar and skill template and drops the buff effect map before the base Clear.
    /// After this, OnLaunchBuff no longer records effect names because BuffEffects is null.
    /// </summary>
    public virtual void UnitUnload()
    {
        avatar = null;
        ST = null;
        ClearBuffEffect();
        Clear();
    }

    public virtual void OnMove()
    {
    }

    public virtual void OnIdle()
    {
    }

    /// <summary>
    /// Skill sequence state. m_ActionQueue holds the steps and m_TimeQueue optional per-step times
    /// in milliseconds. m_ActionIndex is the step playing, m_ActionTime the milliseconds spent in
    /// it, and m_ActionTimeCount its limit, where 0 means use the step's TotalTimeMS.
    /// </summary>
    private bool isDoSkillAction = false;
    List<UnitActionData> m_ActionQueue;
    int[] m_TimeQueue;
    UnitActionData m_SkillAction;
    protected int skillId;
    float m_ActionTime = 0;
    int m_ActionTimeCount = 0;
    int m_ActionIndex = 0;
    float m_Speed = 0;
    public int m_LastAction;

    /// <summary>
    /// 技能攻击
    /// </summary>
    public virtual void OnSkill(UnitLaunchSkillEvent me)
    {
    }
    /// <summary>
    /// 被技能击中
    /// </summary>
    public virtual void OnHit(UnitHitEvent me)
    {
    }

    public virtual void OnDamage(UnitDamageEvent me)
    {
    }

    public virtual void OnEffect(UnitEffectEvent me)
    {
    }

    public virtual void OnDead(UnitDeadEvent me)
    {
    }

    /// <summary>
    /// 角色状态Buff的加载/卸载
    /// </summary>
    protected CommonLang.HashMap<int, string> BuffEffects = new CommonLang.HashMap<int, string>();

    /// <summary>
    /// StopBuff runs first, so a reapplied buff replaces its earlier morph, locked action and
    /// effect instead of stacking them.
    /// </summary>
    public virtual void OnLaunchBuff(UnitLaunchBuffEvent me)
    {
        BuffTemplate bt = BattleTemplate.Templates.Templates.getBuff(me.buffTemplateID);
        if (bt != null)
        {
            StopBuff(bt);

            if (bt.MakeAvatar)
            {
                StopMorph();
                UnitMorph(bt);
            }
            if (!string.IsNullOrEmpty(bt.LockStateAction))
            {
                DoBuffAction(bt.LockStateAction);
            }

            LaunchEffect lunchEffect = bt.BindingEffect;
            // With an overlay level, the effect at that index replaces the base one when the list
            // is long enough. Level 2 with three entries uses entry 2; with two entries the base
            // BindingEffect stays.
            if (me.IsOverlayLevel && bt.OverlayBindingEffect != null && bt.OverlayBindingEffect.Count > me.overlayLevel)
            {
                lunchEffect = bt.OverlayBindingEffect[me.overlayLevel];
            }
            if (lunchEffect != null)
            {
                FieldMgr.PlayUnitEffect(lunchEffect, this.Root, this.ID);
                if (BuffEffects != null)
                {
                    // The effect name is stored by buff ID so StopBuff can later stop exactly this
                    // effect.
                    BuffEffects.Put(bt.ID, lunchEffect.Name);
                }
            }
        }
        // Runs even when the template is not found, so a unit in the Unknown state is switched to
        // its idle animation.
        DoStun();
    }

    public virtual void OnStopBuff(UnitStopBuffEvent me)
    {
        BuffTemplate bt = BattleTemplate.Templates.Templates.getBuff(me.buffTemplateID);
        if (bt != null)
        {
            StopBuff(bt);
        }
    }

    /// <summary>
    /// Undoes what OnLaunchBuff applied: the morph, the locked action and the recorded effect. The
    /// effect is removed from the map before it is stopped.
    /// </summary>
    protected void StopBuff(BuffTemplate bt)
    {
        if (bt != null)
        {
            if (bt.MakeAvatar)
            {
                StopMorph();
            }
            if (!string.IsNullOrEmpty(bt.LockStateAction))
            {
                StopBuffAction(bt.LockStateAction);
            }
            if (BuffEffects != null)
            {
                string effName = string.Empty;
                if (BuffEffects.TryGetValue(bt.ID, out effName))
                {
                    BuffEffects.RemoveByKey(bt.ID);
                    FieldMgr.StopEffect(effName, ID);
                }
            }

        }
    }
    /// <summary>
    /// 清除附着在角色上的buff
    /// </summary>
    protected void ClearBuff()
    {
        if (UnitObj != null)
        {
            // Stops the visuals of each buff the unit currently reports through GetBuffStatus.
            foreach (ZoneUnit.BuffState buff in (UnitObj as ZoneUnit).GetBuffStatus())
            {
                StopBuff(buff.Data);
            }
        }

    }
    //用于判断是否要播放IdleAnimation
    public void ChangeAction(ZoneUnit unit, UnitActionStatus status, ObjectEvent evt)
    {
        // Called through OnActionChanged. Unknown is handled like idle, and any other state leaves
        // the animation unchanged.
        if (status == UnitActionStatus.IsIdle)
        {
            OnIdle();
        }
        else if (status == UnitActionStatus.Moving)
        {
            OnMove();
        }
        else if (status == UnitActionStatus.Unknown)
        {
            OnIdle();
        }
    }

    public bool DoStun()
    {
        // Returns true only when the unit is in the Unknown state, after switching it to idle.
        // upDateSkillAction uses this result to cancel a skill sequence.
        if (UnitObj != null && (UnitObj as ZoneUnit).CurrentState == UnitActionStatus.Unknown)
        {
            OnIdle();
            return true;
        }

        return false;
    }


    public virtual void OnUseItem(UnitUseItemEvent me)
    {
    }

    public void OnInitBuff()
    {
        if (UnitObj != null)
        {
            // Replays the unit's current buffs as built-up launch events so their visuals appear.
            // Overlay data is passed only for levels above 0.
            List<ZoneUnit.BuffState> buffs = (UnitObj as ZoneUnit).GetBuffStatus();
            if (buffs != null)
            {
                foreach (ZoneUnit.BuffState buff in buffs)
                {
                    UnitLaunchBuffEvent e = new UnitLaunchBuffEvent();
                    e.buffTemplateID = buff.Data.ID;
                    if (buff.OverlayLevel > 0)
                    {
                        e.overlayLevel = buff.OverlayLevel;
                        e.IsOverlayLevel = true;
                    }
                    OnLaunchBuff(e);
                }
            }
        }
    }

    //最好只在客户端管理角色激活用，AI获取数据后采用物件激活比较合理。
    public virtual void UnitActive(bool active)
    {
        Root.SetActive(active); //停用0物件，GameObject都取不到了，所以只能先active物件再改
    }

    /// <summary>
    /// 伤害飘字
    /// </summary>
    /// <param name="me"></param>
    public virtual void DoHitText(HerosCommon.BattleMessage.UnitHitTextEvent me)
    {

    }

    public virtual Vector3 GetScreenPos()
    {
        // Returns Vector3.zero until a camera is set and the character object exists.
        Vector3 pos = Vector3.zero;
        if (mainCam != null && charactor != null)
        {
            pos = mainCam.WorldToScreenPoint(charactor.transform.position);
        }
        return pos;
    }
    //复活分成本地复活，角色变动，做服务器目标点同步，重置角色
    public virtual void DoRebirthOk()
    {
    }

    public void doSkillAction(List<UnitActionData> ActionQueue, int[] times, float speed)
    {
        // ActionQueue must not be null, since its Count is read. times may be null or shorter than
        // the queue; a missing entry means the step runs for its own TotalTimeMS. The speed is
        // kept for the later steps that upDateSkillAction and OnSkillActionChanged start.
        isDoSkillAction = ActionQueue.Count > 0;
        m_ActionQueue = ActionQueue;
        m_TimeQueue = times;

        m_ActionIndex = 0;
        m_ActionTime = 0;
        m_ActionTimeCount = 0;
        m_Speed = speed;
        // An empty queue leaves isDoSkillAction false, so upDateSkillAction does not read
        // m_SkillAction.
        if (m_ActionQueue.Count > 0)
        {
            m_SkillAction = m_ActionQueue[m_ActionIndex];
            if (m_TimeQueue != null && m_TimeQueue.Length > m_ActionIndex)
            {
                m_ActionTimeCount = m_TimeQueue[m_ActionIndex];
            }

            // Cyclic steps loop and the others play once, both at the given speed.
            if (m_GWA != null && charactor != null)
            {
                m_GWA.InitAnimation(charactor.animation,
                    m_SkillAction.ActionName, m_SkillAction.IsCycAction ?
                    WrapMode.Loop : WrapMode.Once, speed);
                m_GWA.Play();
            }
        }
    }

    protected void OnSkillActionChanged(ZoneUnit unit, ZoneUnit.SkillState skill, byte index)
    {
        // Lets the unit jump to the step it reports, but only during a running sequence of the
        // skill in skillId and only for an index inside the queue. The step's timer restarts from
        // 0.
        if (skill.Data.ID == skillId && isDoSkillAction
        && m_ActionQueue != null && index < m_ActionQueue.Count)
        {
            m_ActionIndex = index;
            m_ActionTime = 0;
            m_ActionTimeCount = 0;

            m_SkillAction = m_ActionQueue[m_ActionIndex];
            if (m_TimeQueue != null && m_TimeQueue.Length > m_ActionIndex)
            {
                m_ActionTimeCount = m_TimeQueue[m_ActionIndex];
            }
            if (m_GWA != null && charactor != null)
            {
                m_GWA.InitAnimation(charactor.animation,
                    m_SkillAction.ActionName, m_SkillAction.IsCycAction ?
                    WrapMode.Loop : WrapMode.Once, m_Speed);
                m_GWA.Play();
            }
        }
    }

    public void upDateSkillAction()
    {
        if (isDoSkillAction)
        {
            // Elapsed time is kept in milliseconds so it compares directly with the time queue and
            // TotalTimeMS.
            m_ActionTime += Time.deltaTime * 1000f;
            // Example: times {300, 0} with a second step whose TotalTimeMS is 500 plays step 0 for
            // 300 ms, then step 1 for 500 ms, then ends the sequence.
            if ((m_ActionTimeCount > 0 && m_ActionTime >= m_ActionTimeCount)
                || (m_ActionTimeCount == 0 && m_ActionTime >= m_SkillAction.TotalTimeMS))
            {
                m_ActionTime = 0;
                m_ActionTimeCount = 0;
                // The pre-increment moves to the next step, and the bound check ends the sequence
                // after the last one.
                if (++m_ActionIndex < m_ActionQueue.Count)
                {
                    m_SkillAction = m_ActionQueue[m_ActionIndex];
                    if (m_TimeQueue != null && m_TimeQueue.Length > m_ActionIndex)
                    {
                        m_ActionTimeCount = m_TimeQueue[m_ActionIndex];
                    }
                    if (m_GWA != null && charactor != null)
                    {
                        m_GWA.InitAnimation(charactor.animation,
                            m_SkillAction.ActionName, m_SkillAction.IsCycAction ?
                            WrapMode.Loop : WrapMode.Once, m_Speed);
                        m_GWA.Play();
                    }
                }
                else
                {
                    isDoSkillAction = false;
                }
            }
        }
        // Checked every frame, even with no sequence running, so entering the Unknown state both
        // shows idle and cancels any skill sequence.
        if (DoStun())
        {
            isDoSkillAction = false;
        }
    }

    public  void  stopSkillAction(ObjectEvent e)
    {
        // Damage, skill launch and death interrupt a running sequence. upDateSkillAction then does
        // nothing until doSkillAction starts another.
        if (e is UnitDamageEvent ||e  is  UnitLaunchSkillEvent||e is UnitDeadEvent)
        {
            isDoSkillAction = false;
        }
    }

    public void doSingleAction(UnitActionData a, float speed)
    {
        // Plays one action once, outside the sequence state, so isDoSkillAction is not changed.
        if (m_GWA != null && charactor != null && charactor.animation != null)
        {
            m_GWA.InitAnimation(charactor.animation, a.ActionName, WrapMode.Once, speed);
            m_GWA.Play();
        }
    }

    public void DoActionEvent(UnitDoActionEvent me)
    {
        // Unnamed actions are ignored; named ones play once at speed 1.
        if (!string.IsNullOrEmpty(me.ActionName) && m_GWA != null && charactor != null && charactor.animation != null)
        {
            m_GWA.InitAnimation(charactor.animation, me.ActionName, WrapMode.Once, 1);
            m_GWA.Play();
        }

    }

    protected void stopEffect(ObjectEvent e)
    {
        // The same three event kinds as in stopSkillAction end the current effect; nothing happens
        // when no effect is playing.
        if (!string.IsNullOrEmpty(curEffect))
        {
            if (e is UnitLaunchSkillEvent || e is UnitDeadEvent || e is UnitDamageEvent)
            {
                stopEffect();
            }
        }
    }

    protected void stopEffect()
    {
        FieldMgr.StopEffect(curEffect, this.ID);
        // Clearing curEffect afterwards keeps OnPause and later events from acting on an effect
        // that has ended.
        curEffect = String.Empty;
    }

    public void doDeadEffect()
    {
        // The death effect needs the loaded model, so a cell without Root or a character object
        // shows nothing.
        if (Root == null || charactor == null)
        {
            return;
        }

        if (Info.DeadEffect != null)
        {
            FieldMgr.PlayEffect(Info.DeadEffect, Root);
        }
    }

    /// <summary>
    /// 清楚buff 效果
    /// </summary>
    public void ClearBuffEffect()
    {
        // Only empties the map; the effects named in it are not stopped here. While it is null,
        // StopBuff and OnLaunchBuff skip the map.
        if (BuffEffects != null)
        {
            BuffEffects.Clear();
            BuffEffects = null;
        }
    }
    /// <summary>
    /// Countdown for WaitFor, in milliseconds despite the name. int.MinValue means no wait was ever
    /// set, and Waiting returns at once for any negative value.
    /// </summary>
    public int m_LastFrames = int.MinValue;
    public string m_Name = string.Empty;

    public virtual void WaitFor(int frames, string name)
    {
        // Non-positive counts are ignored and keep any earlier wait; a positive count replaces the
        // pending wait.
        if (frames <= 0)
        {
            return;
        }
        m_LastFrames = frames;
        m_Name = name;
    }

    public virtual void OnWaitDo(string name)
    {
    }

    public void ClearWait()
    {
        // Zero matches neither branch of Waiting, so the pending OnWaitDo never fires.
        m_LastFrames = 0;
    }

    private void Waiting()
    {
        // Example: WaitFor(500, name) with 16 ms frames reaches 500 - 32*16 = -12 on the 32nd
        // update and fires OnWaitDo once; the negative value then blocks further calls. A dead
        // unit still finishes the countdown but skips the callback.
        if (m_LastFrames < 0)
        {
            return;
        }
        if (m_LastFrames > 0)
        {
            m_LastFrames -= (int)(UnityEngine.Time.deltaTime * 1000f);
            if (m_LastFrames <= 0 && !isDead)
            {
                OnWaitDo(m_Name);
            }
            return;
        }
    }

    public void AddSelect()
    {
        if (unitShadow != null)
        {
            unitShadow.DoSelect();
        }
    }

    public void RemoveSelect()
    {
        if (unitShadow != null)
        {
            unitShadow.DoIdle();
        }
    }

    public void AddBuffMat(string MatName)
    {
        if (m_BM != null)
        {
            m_BM.AddBuffMat(MatName);
        }
    }

    public void RemoveBuffMat(string MatName)
    {
        if (m_BM != null)
        {
            m_BM.RemoveBuffMat(MatName);
        }
    }

    public Vector3 GetHeadPos()
    {
        if (Root != null)
        {
            // Head point above the root along its up axis: a BodyHeight of 2 gives a point 2.5
            // units up.
            return this.Root.transform.position + this.Root.transform.up * ((float)this.Info.BodyHeight + 0.5F);
        }
        return Vector3.zero;
    }

    public void GetHead(GameObject go)
    {
        // Caches in HeadBuff the Head_Buff attach point found under the given object.
        HeadBuff = GameMenuCommon.FindAttach(go, "Head_Buff");
    }

    public GameObject GetChest()
    {
        // Returns null when Root is not set; otherwise whatever FindAttach finds for Chest_Buff
        // under Root.
        GameObject go = null;
        if (Root != null)
        {
            go = Root;
            go = GameMenuCommon.FindAttach(go, "Chest_Buff");
        }
        return go;
    }

    public void DoAnimationEvt(string Method, string Parameter)
    {
        // Dispatches animation events by method name. Only shake and sound are handled; other
        // names are ignored.
        if (!string.IsNullOrEmpty(Method))
        {
            switch (Method)
            {
                case "shake":
                    DoShake(Parameter);
                    break;
                case "sound":
                    DoSound(Parameter);
                    break;
            }
        }
    }

    private void DoShake(string s)
    {
        if (!string.IsNullOrEmpty(s))
        {
            float strength = (float)0;
            // The parameter is the shake strength on all three axes for 0.1 seconds, so "2" shakes
            // by (2, 2, 2). Unparsable text or a missing camera does nothing.
            if (float.TryParse(s, out strength))
            {
                if (mainCam != null)
                {
                    iTween.ShakeRotation(mainCam.gameObject, new Vector3(strength, strength, strength), 0.1f);
                }
            }
        }
    }

    private void DoSound(string s)
    {
        if (!string.IsNullOrEmpty(s) && FieldMgr != null)
        {
            FieldMgr.PlaySound(s);
        }
    }
}

/// <summary>
/// Parses a bleed setting given as two comma-separated integers, a flag and then a chance in
/// percent, and rolls once to decide whether the unit bleeds.
/// </summary>
public class AttrBlood
{
    public bool bBlood;
    public int Ratio;
    public AttrBlood(string input)
    {
        // Fewer than two fields, or text that is not an integer, make the index or int.Parse
        // throw.
        string[] valueList = input.Split(new char[] { ',' });
        bBlood = int.Parse(valueList[0]) == 1 ? true : false;
        Ratio = int.Parse(valueList[1]);

        // Random.Range with integer bounds yields 0 to 99, so temp runs from 0.00 to 0.99. With
        // Ratio 30 it is below 0.30 for 30 of 100 values, a 30% chance. The roll decides bBlood
        // whatever the first field held.
        float temp = (float)UnityEngine.Random.Range(0, 100) / 100;
        float ration = Ratio / 100f;
        if (temp < ration)
        {
            bBlood = true;
        }
        else
        {
            bBlood = false;
        }
    }
}
//参与运算的Attribute定义
public class AttrDefine
{
    public AttrDefine()
    {
    }
	/// <summary>
	/// Keys compared against the part before = in unit attribute strings by
	/// UnitAttri.UnitCellAttri.
	/// </summary>
	public static string show_birth = "birth";//重生士兵出现特效
	public static string blood_splatter = "bs";//喷血的怪物 //1 - 不么喷-1喷
	public static string monster_lv = "type";//模型处理层级
	public static string buff_type = "type";//1为染色，2为马赛克
	public static string building_lv = "build";//建筑等级
	public static string monster_show = "show";//怪物特效
	public static string building_pos = "pos";//建筑坐标
	public static string autotip = "autotip";	//精英刷新时显示红标的剩余时间
	public static string autolv = "autolv";	//精英怪物提示字符串漂浮上方精英怪的等级@等级@...结构
	public static string bornface = "face";	//出生表现
	public static string goldnum = "gold";	//金币数量
	public static string hpnum = "hpnum";//血条数量
}
//out value 此类用作为了,参与背景计算的Attribute 直接读取,得到btl文件里的,除了value以外的属性
public class UnitAttri
{
    public UnitAttri (){
    }
    /// <summary>
    /// 角色Attribute 公用 
    /// 用于参与计算的--like pos=@@,@@...
    /// 为包含s.baseAttribute[]角色Cell用,特定事物可继承UnitCell
    /// 除参与计算的属性之外此方法用于直接在角色身上取值
    /// </summary>
public static bool UnitCellAttri (string [] param, string key,out string value)
{
    // Returns the value of the first entry whose key matches exactly. Example: {"type=3",
    // "hpnum=2"} with key hpnum gives "2" and true. Null input or no match gives false with an
    // empty value. Entries that = does not split into exactly two parts, such as pos=1=2, are
    // skipped.
    value = string.Empty;
    if (param == null)
    {return false;}

    for (int i = 0; i < param.Length; i++)
    {
        string[] values = param[i].Split(new char[] { '='});
        if (values == null || values.Length != 2)
        {continue;}
        if (values[0] != key)
        {
            continue;
        }
        value = values[1];
        return true;
    }
    return false;
}

}
