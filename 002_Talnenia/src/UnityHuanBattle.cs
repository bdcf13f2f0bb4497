/*
 * Runs a local battle variant driven by a Battle_HuanShou init object and by script commands
 * coming from the zone. The constructor links mData.DoNext to ResponseNext, so a level supplied
 * later becomes the zone's default unit level. The spawn point and starting HP come from
 * init.shenyuan. Script events named "hslast" and "hsnext" arrive through Layer_MessageReceived.
 * The first records kill count, time and HP percent, and the second forwards those values,
 * together with the next id and type, to mData.RequestNext.
 */
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.ZoneEditor;
using CommonAI.ZoneClient;
using CommonAIClient.Client;
using CommonLang.Protocol;
using HerosCommon.BattleMessage;
using HerosCommon.Plugins;
using System;
using System.Linq;
using UnityEngine;

public class UnityHuanBattle : UnityLocalBattle
{
    public const string CSNUM = "csnum";
    public const string ID = "id";
    public const string MKILL = "mKill";
    public const string MTIME = "mTime";
    public const string MTYPE = "mtype";
    public const string IDNAME = "idname";
    public const string IDTASK1 = "idtask1";
    public const string IDTASK2 = "idtask2";
    public const string REGION = "start";

    private Battle_HuanShou mData;

    private int mTime;
    private int mKill;
    private int mHp;
    private int mId;
    private int mType;


    /// <summary>
    /// The base constructor already calls AddActor, so the override below runs before mData and the
    /// counters are set here and must not rely on them.
    /// </summary>
    public UnityHuanBattle(BattleInit _init, BattleRes _res, IBattleHandler _ui)
        : base(_init, _res, _ui)
    {
        mData = _init as Battle_HuanShou;
        mData.DoNext = ResponseNext;

        mTime = 0;
        mKill = 0;
        mHp = 0;
        mId = 0;
        mType = 0;
    }

    /// <summary>
    /// Publishes count, id and level of init.shenyuan as zone environment variables, then spawns
    /// the actor at the edit flag named REGION plus the id (for id 3, "start3") instead of start
    /// region 0. If that flag is missing or is not a ZoneRegion, no actor is spawned.
    /// </summary>
    protected override void AddActor()
    {
        if (Zone != null)
        {
            Zone.SetEnvironmentVar(CSNUM, init.shenyuan.Count);
            Zone.SetEnvironmentVar(ID, init.shenyuan.Id);
            Zone.SetEnvironmentVar(MTYPE, init.shenyuan.Lv);
            if (Zone.GetEditFlag(REGION + init.shenyuan.Id) != null)
            {
                float face = 0;
                ZoneRegion mr = Zone.GetEditFlag(REGION + init.shenyuan.Id) as ZoneRegion;
                if (mr != null)
                {
                    if (mr.GetAttribute(AttrDefine.bornface) != null)
                    {
                        string a = (string)mr.GetAttribute(AttrDefine.bornface);
                        // A missing or unparsable bornface leaves the facing at 0.
                        float.TryParse(a, out face);
                    }

                    UnitInfo info = init.Init();
                    if (info != null)
                    {
                        InstanceUnit iu = (client as BattleLocal).Zone.AddUnit(info, UNIT_ACTOR_NAME, (byte)0, 0, mr.Pos.x, mr.Pos.y, face, null);
                        LockActorEvent ev = new LockActorEvent();
                        ev.GameServerProp = CommonLang.CUtils.TryClone(iu.Info.Properties);
                        ev.UnitData = iu.GenSyncInfo();
                        (client as BattleLocal).onEventHandler(ev);
                        Debuger.LogWarning("     ---------      UnitInfo ");
                        iu = null;
                        ev = null;
                        info = null;
                    }
                    mr = null;
                }
            }
        }
    }

    protected override void Layer_MessageReceived(ZoneLayer layer, IMessage msg)
    {
        base.Layer_MessageReceived(layer, msg);
        RequestNext(msg);
    }

    protected override void OnObjectEnter(ZoneLayer layer, ZoneObject obj)
    {
        base.OnObjectEnter(layer, obj);
        if (obj is ZoneActor)
        {
            Actor = Zone.getUnit(obj.ObjectID);
            if (Actor != null)
            {
                // init.shenyuan.Hp is applied as a percentage of full health: 60 gives
                // AddHP_Pct(-40), and 100 leaves HP unchanged.
                Actor.AddHP_Pct(init.shenyuan.Hp - 100, Actor);
            }
        }
    }
    private void RequestNext(CommonLang.Protocol.IMessage msg)
    {
        if (msg is CommonAI.Zone.ScriptCommandEvent)
        {
            if (mSc.InitMessage((msg as CommonAI.Zone.ScriptCommandEvent).message))
            {
                // Commands whose parameter count is not 2 are ignored in both branches.
                if (mSc.Method == "hslast")
                {
                    if (mSc.Parameter.Count == 2)
                    {
                        mKill = mSc.Parameter[0];
                        mTime = mSc.Parameter[1];
                        // HP is sampled when hslast arrives. hsnext therefore sends the values
                        // from the most recent hslast, or zeros if none has arrived.
                        mHp = (int)Actor.CurrentHP_Pct;
                    }
                }
                else if (mSc.Method == "hsnext")
                {
                    if (mSc.Parameter.Count == 2)
                    {
                        mId = mSc.Parameter[0];
                        mType = mSc.Parameter[1];
                        mData.RequestNext(mId, mType, mTime, mHp, mKill);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Installed as mData.DoNext in the constructor.
    /// </summary>
    public void ResponseNext(int lv)
    {
        Zone.Data.DefaultUnitLevel = lv;
    }
}
