/*
 * Runs a battle hosted by a remote battle server. The constructor builds a room description from
 * init.token (uuid, driver, host and port, room id), creates a BattleClient through
 * NetModuleSession with the token string, subscribes connection and layer events and calls Start.
 * Two flags track the session. isStart becomes true when the client connects. isStop is set by
 * Close, Leave, Stop and by a reported error. Together with isPlayerAdd, these flags decide
 * whether errors and disconnects are shown to the player, and once isStop is set, per-frame
 * updates stop.
 */
using CommonAI.Zone;
using CommonAI.ZoneClient;
using CommonAI.ZoneServer;
using CommonAIClient.Client;
using CommonLang.Protocol;
using Talnenia.Net;
using HerosCommon.BattleMessage;
using HerosCommon.Plugins;
using RoomService.Net.BsClient;
using System;
using System.Linq;
using UnityEngine;
using CommonUI.Gemo;

public class UnityNetBattle : UnityBattleClient
{
    /// <summary>
    /// Set before any deliberate shutdown, so the disconnect and error handlers treat the
    /// disconnect that follows as expected.
    /// </summary>
    public bool isStop;
    public bool isStart;

    protected void client_HandleError(BattleClient bc, Exception msg)
    {
        Debuger.LogError("client_HandleError:" + msg.ToString());
        // Errors are reported only before connection, or when the player has not been added and
        // the session is not already stopping. Setting isStop first means a later disconnect is
        // not reported again. Editor battles show the text as a tip; others call
        // contral.PVPError(false).
        if (!isStart || (!isPlayerAdd && !isStop))
        {
            if (contral != null)
            {
                isStop = true;
                if (BattleAPI.Type == BattleType.Editor)
                {
                    MFUIAlertManager.Instance.ShowFloatingTips("client_HandleError:" + msg.ToString(), TextConstant.COLOR_RED);
                }
                else
                {
                    contral.PVPError(false);
                }
            }
        }
    }

    protected void client_HandleMessage(BattleClient bc, IMessage msg)
    {
    }
        
    protected void client_Connected(BattleClient bc)
    {
        Debuger.LogWarning("     ---------      client_Connected ");
        isStart = true;
    }

    protected void client_Disconnectd(BattleClient bc)
    {
        Debuger.LogWarning("     ---------      client_Disconnectd  1 " + isStop + "  2  " + bc.KickMessage + "   3  " + BattleAPI.IsConn);
        // An unexpected drop with no kick message gives PVPError(true). After Close, Leave or
        // Stop, isStop is true and neither branch runs. A kick while BattleAPI.IsConn is true
        // falls through to the second branch, which only hides loading if connected before the
        // player was added.
        if ((!isStop && bc.KickMessage == null) || (!isStop && !BattleAPI.IsConn) )
        {
            DoHideLoading();
            if (contral != null)
            {
                contral.PVPError(true);
            }
        }
        else if (isStart && !isPlayerAdd && !isStop)
        {
            DoHideLoading();
        }
    }

    public UnityNetBattle(BattleInit _init, BattleRes _res, IBattleHandler _ui)
        : base(_init, _res, _ui)
    {
        Debuger.LogWarning("     ---------      UnityNetBattle ");
        PlayerWillConnectResponseB2R player = new PlayerWillConnectResponseB2R();
        player.PlayerUUID = init.token.uuid;
        // ClientConnectString joins IP and port in the form host:port.
        player.Room = new RoomInfo
        {
            NetDriverString = init.token.NetDriver,
            ClientConnectString = init.token.IP + ":" + init.token.port,
            RoomID = init.token.ID,
        };
        Debuger.LogWarning("     ---------      Room ");
        client = NetModuleSession.CreateBattleClient(BundlePath.PathXML, player, init.token.tokenString);
        (client as BattleClient).Connected += client_Connected;
        (client as BattleClient).Disconnectd += client_Disconnectd;
        (client as BattleClient).HandleMessage += client_HandleMessage;
        (client as BattleClient).HandleError += client_HandleError;
        Debuger.LogWarning("     ---------      BattleClient ");
        client.Layer.LayerInit += OnLayerInit;
        client.Layer.GameOver += OnLayerOver;
        client.Layer.ObjectEnter += OnObjectEnter;
        client.Layer.ObjectLeave += OnObjectLeave;
        client.Layer.MessageReceived += Layer_MessageReceived;
        client.Layer.DecorationChanged += Layer_DecorationChanged;
        // Subscriptions are made first, so events raised during Start reach the handlers.
        Start();
        Debuger.LogWarning("     ---------      Start ");
    }

    /// <summary>
    /// Builds only the base state: no BattleClient is created and no handlers are subscribed.
    /// </summary>
    public UnityNetBattle(BattleInit _init, BattleRes _res, IBattleHandler _ui, int i)
        : base(_init, _res, _ui)
    {
    }

    protected override void OnLayerInit(ZoneLayer layer)
    {
        base.OnLayerInit(layer);
    }

    public override void UpDate()
    {
        // Once isStop is set, neither the client nor the base frame logic advances. dt is
        // truncated to whole milliseconds.
        if (!isStop)
        {
            int dt = (int)(UnityEngine.Time.deltaTime * 1000);

            client.BeginUpdate(dt);

            base.UpDate();
        }
    }

    public override void UpDateTime()
    {
        // Time updates are skipped while the layer's server time is still 0.
        if (client != null && client.Layer.ServerTimeMS == 0)
        {
            return;
        }

        base.UpDateTime();
    }

    public override void Close(bool isWin)
    {
        // isStop is set first so the resulting disconnect is not shown as an error. A lost battle
        // also leaves the room. Unless BattleAPI.IsPvPResult is set, a loading overlay is shown
        // for 20 seconds, and if it times out, the callback below finishes the battle.
        isStop = true;
        if (!isWin)
        {
            (client as BattleClient).SendLeaveRoom();
        }
        if (!BattleAPI.IsPvPResult)
        {
            MFUIAlertManager.ShowLoadings(true, true, 20f, HandleHandleLoadingTimesUpcallBack);
        }
    }

    /// <summary>
    /// Timeout path: settles the result through BattleAPI, closes the HUD and stage panels, then
    /// reports through contral.PVPError(true).
    /// </summary>
    void HandleHandleLoadingTimesUpcallBack()
    {              
        BattleAPI.BattleResult();
        NGUIApi.CloseUIPanel(UIConstant.UIID_INGAME_HUD);
        MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StagePanel);
        if (contral != null)
        {
            contral.PVPError(true);
        }
    }

    /// <summary>
    /// Only sends the request to the server. A failed rebirth does nothing here, unlike the local
    /// battle.
    /// </summary>
    public override void Rebirth(bool succ, bool net)
    {
        if (succ)
        {
            client.SendAction(new PlayerRebirthRequestC2B());
        }
    }

    public override void Start()
    {
        Debuger.LogWarning("     ---------      Start1 ");
        // A failure in BattleClient.Start is logged and swallowed, so base.Start still runs.
        try
        {
            (client as BattleClient).Start();
        }
        catch (Exception e)
        {
            Debuger.LogWarning("     ---------      Start " + e.Message);
        }
        Debuger.LogWarning("     ---------      Start2 ");
        base.Start();
        Debuger.LogWarning("     ---------      Start3 ");
    }

    public override void Leave()
    {
        isStop = true;
        (client as BattleClient).SendLeaveRoom();
    }

    public override void Stop()
    {
        Debuger.LogWarning("       ------------------      Stop");
        isStop = true;
        (client as BattleClient).Stop();
    }

    public override void Talk(string s)
    {
        (client as BattleClient).SendChatMessage(s, ChatMessageType.All);
    }

    public override int GetPing()
    {
        // Falls back to the base ping when no client exists.
        if (client != null)
        {
            return (client as BattleClient).CurrentPing;
        }
        return base.GetPing();
    }

    public override void PlayerOKRequest()
    {
        // The actor sends a pick request for its own object id before the base handling runs.
        client.Actor.SendUnitPickObject(client.Actor.ObjID);
        base.PlayerOKRequest();
    }

    public override void Clear()
    {
        // Removes each handler the main constructor added, then defers to base.Clear.
        if (client != null)
        {
            (client as BattleClient).Connected -= client_Connected;
            (client as BattleClient).Disconnectd -= client_Disconnectd;
            (client as BattleClient).HandleMessage -= client_HandleMessage;
            (client as BattleClient).HandleError -= client_HandleError;
            client.Layer.LayerInit -= OnLayerInit;
            client.Layer.GameOver -= OnLayerOver;
            client.Layer.ObjectEnter -= OnObjectEnter;
            client.Layer.ObjectLeave -= OnObjectLeave;
            client.Layer.MessageReceived -= Layer_MessageReceived;
            client.Layer.DecorationChanged -= Layer_DecorationChanged;
        }
        base.Clear();
    }
}
