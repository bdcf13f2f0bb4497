/*
 * Tracks what to show after a lost battle and drives the follow-up UI. OpenFailurePanel records
 * the failure type, plays the loss sound and requests that the player leave the battle. Init
 * registers the class as a region handler, so OnRegionLoaded runs when a region finishes loading.
 * If mFailureData names a panel at that point, it queues a BattleFailureEvent whose Begin calls
 * back into ShowGoPanel. Entering a stage clears that choice.
 */
using Talnenia.Net;
using CommonUI;
using CommonUI.Sound;
using UnityEngine;

public class BattleBalanceSystem : GameSystemBase, IRegionHandler
{
    public delegate void FlopCardsData(byte free, GoodItemBase item);
    public delegate void SurplusCardsData(System.Collections.Generic.List<GoodItemBase> itemList);
    /// <summary>
    /// 胜利后翻牌数据
    /// </summary>
    public FlopCardsData OnFlopCardsData;
    /// <summary>
    /// 战败后赠与的道具数据
    /// </summary>
    public SurplusCardsData OnSurplusCardsData;

    /// <summary>
    /// Panels the player can be sent to after a defeat. NULL opens nothing and stops OnRegionLoaded
    /// from queuing an event.
    /// </summary>
    public enum GOPANEL_TYPE
    {
        NULL = 0,
        STRENGTHEN,  //强化面板
        SKILL,       //技能面板
        FIGHT,       //属性面板
        RUNE,        //符文面板
        EQUIP,       //装备面板
        MOUNTS ,     //坐骑面板
        FIRSTRECHARGE,//首充面板
    };

    public GOPANEL_TYPE PanelSelect;


    /// <summary>
    /// The same instance is passed to the region event queue as event data, and its type picks the
    /// panel that ShowGoPanel opens.
    /// </summary>
    public BattleFailureData mFailureData = new BattleFailureData();

    public BattleBalanceSystem()
    {

    }

    public int mFailureType
    {
        get;
        set;
    }

    public override void Init()
    {
        // Registering is what makes OnRegionLoaded and OnRegionUnloaded get called; Dispose
        // removes the registration again.
        RegionAPI.AddHandler(this);
        base.Init();
    }

    protected override void Dispose()
    {
        if (OnFlopCardsData != null)
        {
            OnFlopCardsData = null;
        }
        if (OnSurplusCardsData != null)
        {
            OnSurplusCardsData = null;
        }
        // Unregistering before mFailureData is nulled keeps a later region load from reaching
        // OnRegionLoaded with null data.
        RegionAPI.RemoveHandler(this);
        mFailureData = null;
        base.Dispose();
    }

    public override void HandleOnEnterScene(SceneManager sender)
    {
        switch (sender.EnteringScene)
        {
            case ESCENE.Stage: //主城切换到副本
                // Clears any pending panel when a stage is entered, so an earlier choice does not
                // open again on the next region load.
                mFailureData.type = GOPANEL_TYPE.NULL;
                break;
        }
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {

    }

    /// <summary>
    /// 关闭战斗界面 打开失败面板
    /// </summary>
    public void OpenFailurePanel(int type)
    {
        mFailureType = type;
        SoundManager.GetInstance().PlaySound("s_lose");
        GameSystem.GetGameSystem<BattleSystem>().RequestBattlePlayerLeave();
    }

    public void ShowGoPanel(GOPANEL_TYPE type)
    {
        StrengthenSystem mStrengthen = GameSystem.GetGameSystem<StrengthenSystem>();
        // NULL and any value without a case fall through and open nothing.
        switch (type)
        {
            case GOPANEL_TYPE.STRENGTHEN: //打开强化装备面板
                mStrengthen.OpenStrengthenPanel(StrengthenSystem.StrengthenType.show_Strengthen, 0);
                break;
            case GOPANEL_TYPE.FIGHT: //打开属性面板
                MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_FightingSpiritPanel);
                break;
            case GOPANEL_TYPE.EQUIP: //打开装备面板
                MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_Character_Group_New);
                break;
            case GOPANEL_TYPE.RUNE: //打开符文面板
                mStrengthen.OpenStrengthenPanel(StrengthenSystem.StrengthenType.show_Mosaic, 0);
                break;
            case GOPANEL_TYPE.SKILL: //打开技能面板
                MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_SkillPanel);
                break;
            case GOPANEL_TYPE.MOUNTS: //打开坐骑面板
                var mMountsGemoMannger = GameSystem.GetGameSystem<MountsSystem>();
                mMountsGemoMannger.OpenMountsSystem(kMountTable.kMountDomes);
                break;
            case GOPANEL_TYPE.FIRSTRECHARGE: //打开首充面板
                MFUIMgr.OpenUIPanel(40120301u);
                break;
        }
    }

    public void OnRegionLoaded(int mapid)
    {
        if (mFailureData.type != GOPANEL_TYPE.NULL)
        {
            var param = new REventParam();
            BattleFailureEvent mEvent = new BattleFailureEvent();

            param.obj = mFailureData;
            param.mScene = ESCENE.Region;
            // FightGuide priority orders this event against others in the queue. Its Begin opens
            // the panel, and IsDone reports it finished at once.
            param.priority = REventPriority.FightGuide;
            param.mEvent = mEvent;
            RegionAPI.GetEventMgr().EventPush(param);
        }

    }

    public void OnRegionUnloaded()
    {

    }

}
