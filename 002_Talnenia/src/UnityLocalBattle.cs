/*
 * Runs a battle entirely on the client. A BattleLocalPlay instance simulates the zone, and this
 * class relays its layer events, places the player's actor and advances the simulation each frame.
 * The constructor subscribes the layer handlers, caches the local Zone and then calls the virtual
 * AddActor, which subclasses override to choose another spawn point. When the actor enters, its
 * death is routed to contral, and Rebirth and Close report back through contral. Clear undoes the
 * subscriptions and disposes the zone.
 */
using CommonAIClient.Client;
using CommonAI.ZoneClient;
using CommonAI.Zone.Instance;
using CommonAI.Zone;
using CommonLang.Protocol;
using HerosCommon.Plugins;
using HerosCommon.BattleMessage;
using CommonAI;
using CommonAI.Zone.ZoneEditor;
using CommonUI.Gemo;

public class UnityLocalBattle : UnityBattleClient
{
    public const string UNIT_ACTOR_NAME = "ACTOR";

    protected EditorScene Zone;
    protected InstanceUnit Actor;

    public UnityLocalBattle(BattleInit _init, BattleRes _res, IBattleHandler _ui)
        : base(_init, _res, _ui)
    {
        client = new CommonAIClient.Client.BattleLocalPlay(BattleTemplate.Templates, _init.LoadSceneData, 4, null);
        AppUserBehavior.GameBehavior("new BattleLocalPlay");
        client.Layer.LayerInit += OnLayerInit;
        client.Layer.GameOver += OnLayerOver;
        client.Layer.ObjectEnter += OnObjectEnter;
        client.Layer.ObjectLeave += OnObjectLeave;
        client.Layer.MessageReceived += Layer_MessageReceived;
        client.Layer.DecorationChanged += Layer_DecorationChanged;
        // Zone must be cached before AddActor below, because AddActor reads it.
        Zone = (client as BattleLocal).Zone;
        AppUserBehavior.GameBehavior("new BattleCompleteC2R()");
        Debuger.LogWarning("     ---------      BattleLocalPlay ");

        AddActor();
        AppUserBehavior.GameBehavior("AddActor()");
    }

    public override void UpDate()
    {
        // contral.MustUpdate runs even while paused; everything after the pause check stops.
        if (contral != null)
        {
            contral.MustUpdate();
        }
        if (isPause)
        {
            return;
        }
        // Converted to whole milliseconds with truncation: 0.0167 s becomes 16.
        int dt = (int)(UnityEngine.Time.deltaTime * 1000);

        if (client != null)
        {
            // The client step begins before the zone is advanced by the same dt.
            client.BeginUpdate(dt);

            (client as BattleLocal).Zone.Update(dt);
        }
        base.UpDate();
    }

    protected virtual void AddActor()
    {
        float face = 0;
        // Without start region 0, or without unit info from init.Init(), nothing is spawned.
        ZoneRegion mr = Zone.GetEditStartRegion(0);
        if (mr != null)
        {
            if (mr.GetAttribute(AttrDefine.bornface) != null)
            {
                string a = (string)mr.GetAttribute(AttrDefine.bornface);
                // TryParse leaves face at 0 when the attribute text is not a valid float.
                float.TryParse(a, out face);
            }

            UnitInfo info = init.Init();
            if (info != null)
            {
                InstanceUnit iu = (client as BattleLocal).Zone.AddUnit(info, UNIT_ACTOR_NAME, (byte)0, 0, mr.Pos.x, mr.Pos.y, face, null);
                // The event is built from the new unit's properties (passed through
                // CUtils.TryClone) and its sync data, and handed to the local client's event
                // handler.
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

    /// <summary>
    /// Called through the OnDead subscription made in OnObjectEnter.
    /// </summary>
    protected virtual void Actor_OnDead(InstanceUnit unit, InstanceUnit attacker)
    {
        if (contral != null)
        {
            contral.ActorDead();
        }
    }

    protected override void OnObjectEnter(ZoneLayer layer, ZoneObject obj)
    {
        if (obj is ZoneActor)
        {
            Debuger.LogWarning("     ---------      OnObjectEnter ");
            Actor = Zone.getUnit(obj.ObjectID);
            if (Actor != null)
            {
                // The rebirth delay is set to int.MaxValue; in this class revival happens through
                // Rebirth calling Actor.rebirth.
                Actor.Info.RebirthTimeMS = int.MaxValue;
                Actor.OnDead += Actor_OnDead;
            }
        }

        base.OnObjectEnter(layer, obj);
    }

    public override void Close(bool win)
    {
        contral.BattleResult(win);
    }

    public override void Rebirth(bool succ, bool net)
    {
        // On success the battle is unpaused before the actor revives. On failure, only a
        // non-network call ends the battle as lost; a failed network rebirth does nothing here.
        if (succ)
        {
            BattleAPI.BattlePause(false);
            Actor.rebirth();
            contral.ActorRebirth();
        }
        else
        {
            if (!net)
            {
                Close(false);
            }
        }
    }

    public override void Clear()
    {
        // The OnDead handler is removed before Actor is dropped, and every layer handler from the
        // constructor is detached before base.Clear runs.
        if (Actor != null)
        {
            Actor.OnDead -= Actor_OnDead;
            Actor = null;
        }
        if (Zone != null)
        {
            Zone.Dispose();
            Zone = null;
        }
        if (client != null)
        {
            client.Layer.LayerInit -= OnLayerInit;
            client.Layer.GameOver -= OnLayerOver;
            client.Layer.ObjectEnter -= OnObjectEnter;
            client.Layer.ObjectLeave -= OnObjectLeave;
            client.Layer.MessageReceived -= Layer_MessageReceived;
            client.Layer.DecorationChanged -= Layer_DecorationChanged;
        }
        
        base.Clear();
    }

    public override void DoValidate(ZoneLayer layer, IMessage msg)
    {

    }
}
