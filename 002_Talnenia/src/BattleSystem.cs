/*
 * Runs the battle stage on top of GameSystemBase. When the scene manager prepares to enter the
 * Stage scene, it registers with BattleAPI, keeps the PrepareDone callback, and builds a
 * BattleScene that is updated every frame until the stage is left. Server messages arrive through
 * HandleOnRecvData. An enter-battle response picks a BattleInit subclass by map type and fills it
 * from the response, then GoBattle loads its template and asks GameLogic to load the Stage scene.
 * The Request methods send protocol messages through NetModule, and the result requests also open
 * a loading overlay whose callback ends the battle locally. Disconnects pause and stop BattleAPI,
 * and reconnects unpause it.
 */
using System;
using System.IO;
using UnityEngine;
using CommonUI_Unity3D.Impl;
using Talnenia.Net;
using CommonUI.Node;
using CommonUI;

public class BattleSystem : GameSystemBase, IBattleMgrHandler
{
    /// <summary>
    /// Set only between InitScene and ClearScene; null means no battle scene is running, which
    /// UpdateScene and ClearScene check before touching it.
    /// </summary>
    private BattleScene mBattleScene;
    // 监听一次进入关卡响应消息，等场景加载完了才回调Unity3D
    private PrepareDone mBattleStart = null;

    /// <summary>
    /// Per-battle setup built from the enter-battle response, with a concrete type that depends on
    /// the map type. It stays set until BattleClear, so later rebirth, guard-round and ShenYuan
    /// replies act on whichever battle was entered last.
    /// </summary>
    public BattleInit battleInit;

    /// <summary>
    /// Holds AssetBundleUti.ShowParticleSys as it was before the stage was entered, so leaving the
    /// stage can write it back after DoPrepare forces it on.
    /// </summary>
    bool ShowParticleSys = true;

    /// <summary>
    /// Creates a fresh BattleScene and starts it at once; the only caller clears any previous scene
    /// first, so at most one is held.
    /// </summary>
    private void InitScene()
    {
        mBattleScene = new BattleScene();
        mBattleScene.Start();
    }

    private void UpdateScene()
    {
        if (mBattleScene != null)
        {
            mBattleScene.Update();
        }
    }

    /// <summary>
    /// The null check makes a second call do nothing, and resetting the field stops UpdateScene
    /// from touching a destroyed scene.
    /// </summary>
    private void ClearScene()
    {
        if (mBattleScene != null)
        {
            mBattleScene.OnDestroy();
            mBattleScene = null;
        }
    }

    public override void HandlePrepareEnterScene(SceneManager sender, PrepareDone done)
    {
        // Only entry into Stage is handled here; for any other scene the base handler receives the
        // done callback instead.
        if (sender.EnteringScene == ESCENE.Stage)
        {
            Debuger.LogWarning("     ---------      HandlePrepareEnterScene ");
            // The previous scene is released first: its OnDestroy clears BattleAPI's handlers.
            ClearScene();
            BattleAPI.AddHandler(this);
            // The callback is stored rather than called now, for BattleStart to invoke later.
            mBattleStart = done;
            // Preparation (particle flag saved and forced on, newbie panel handling) happens
            // before the new BattleScene is created and started.
            DoPrepare();
            InitScene();
        }
        else
        {
            base.HandlePrepareEnterScene(sender, done);
        }
    }

    private void DoPrepare()
    {
        // Saves the current particle flag before overwriting it; HandlePrepareLeaveScene writes
        // this saved value back.
        ShowParticleSys = AssetBundleUti.ShowParticleSys;
        AssetBundleUti.ShowParticleSys = true;        
        // For Newbie battles the HeroControl panel is opened and immediately closed, so it ends
        // closed after going through its open path once.
        if(BattleAPI.Type == BattleType.Newbie)
        {
            MFUIMgr.OpenUIPanel((uint) HeroPanel.HeroControl);
            MFUIMgr.CloseUIPanel((uint) HeroPanel.HeroControl);
        }
    }

    /// <summary>
    /// Shows the CharacterHp panel, then invokes the stored PrepareDone with 1f and drops it, so
    /// each stored callback fires only once.
    /// </summary>
    public void BattleStart()
    {
        (((MFUIMgr.GetMFUI((uint)HeroPanel.CharacterHp)) as DisplayNode)).Visible = true;

        mBattleStart.Invoke(this, 1f);
        mBattleStart = null;
        Debuger.LogWarning("     ---------      BattleStart ");
    }

    //给unity调用的函数 玩家退出关卡
    public override void HandlePrepareLeaveScene(SceneManager sender, PrepareDone done)
    {
        // Cleanup happens only when leaving Stage for a different scene. A Stage-to-Stage switch
        // keeps battleInit, and the old BattleScene is then cleared by HandlePrepareEnterScene
        // instead. The particle flag is restored in both cases.
        if (sender.LeavingScene == ESCENE.Stage)
        {
            if (sender.EnteringScene != ESCENE.Stage)
            {
                BattleClear();
            }
            AssetBundleUti.ShowParticleSys = ShowParticleSys;
        }
        // The base handler receives done whether or not the stage was left.
        base.HandlePrepareLeaveScene(sender, done);
    }

    /// <summary>
    /// Tears down the scene first and then the battle setup; both steps are null-guarded, so a
    /// second call does nothing.
    /// </summary>
    public void BattleClear()
    {
        ClearScene();
        if (battleInit != null)
        {
            battleInit.Clear();
            battleInit = null;
        }
    }

    //关卡核心逻程，关卡主循环
    protected override void Update()
    {
        // Base update runs before the scene update each frame.
        base.Update();

        UpdateScene();
        
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Dispatches on message id. The enter-battle response is passed on as received, rebirth
        // and ShenYuan responses are cloned before use, and other ids are ignored.
        switch (protocol.MessageId())
        {
            case (ushort)MessageType.ENTER_BATTLE_RESPONSE: //进入关卡消息回复据码
                {
                    HandleEnterBattleResponse((EnterBattleResponse)protocol);
                }
                break;
            case (ushort)MessageType.BATTLE_REBIRTH_RESPONSE:
                {
                    HandleBattleRebirthResponse(((BattleRebirthResponse)protocol).Clone<BattleRebirthResponse>());
                }
                break;
            case (ushort)MessageType.ENTER_SHENYUAN_RESPONSE:
                {
                    ResponseShenYuan(((EnterShenYuanResponse)protocol).Clone<EnterShenYuanResponse>());
                }
                break;
            default:
                break;
        }
    }

    public void HandleEnterBattleResponse(EnterBattleResponse responce)
    {
        // Every enter-battle response, successful or not, marks the battle connection as up and
        // hides the loading overlay.
        BattleAPI.IsConn = true;
        MFUIAlertManager.ShowLoadings(false);
        if (responce.Success)
        {
            // A map type outside BattleEnum.BattleType skips setup, as does a defined type with no
            // case below, leaving battleInit as it was. GoBattle still runs and uses whatever
            // battleInit holds.
            if (Enum.IsDefined(typeof(BattleEnum.BattleType), (int)responce.mapType))
            {
                // The map name and type are stored before the switch, so both are set even for
                // types with no case below.
                test_client.sceneID = responce.mapName;
                BattleAPI.CsvType = (BattleEnum.BattleType)responce.mapType;
                switch (BattleAPI.CsvType)
                {
                    // These three PVE types share Battle_PVE; actor id, attributes, skill levels,
                    // pet and task all come from the response.
                    case BattleEnum.BattleType.XinShou:
                    case BattleEnum.BattleType.PuTong:
                    case BattleEnum.BattleType.JIngYing:
                        {
                            battleInit = new Battle_PVE(responce.mapName, responce.mapGrade, responce.mPackageIndex);
                            battleInit.userId = responce.attribute.ActorId;
                            battleInit.attribute = responce.attribute;
                            battleInit.lvSkill = responce.lvSkill;
                            battleInit.pet = responce.pet;
                            battleInit.task = responce.task;
                        }
                        break;
                    // ZuDui, YiVSYi, TianTi, QieCuo and GongHui all build Battle_PVP and differ
                    // only in the PVPType written to BattleAPI.PType. They take the server token
                    // and wire BattleConn as the connection callback, but no actor attributes.
                    case BattleEnum.BattleType.ZuDui:
                        {
                            battleInit = new Battle_PVP(responce.mapName, responce.mapGrade);
                            BattleAPI.PType = PVPType.E3V0;
                            battleInit.token = responce.token;
                            battleInit.BattleConn = new BattleInit.onBattleConn(BattleConn);
                        }
                        break;
                    // Battle_Guard gets the PVE fields plus hp, buff and DeadCount;
                    // HandleEnterGuardResponse later casts battleInit to this type.
                    case BattleEnum.BattleType.WuJin:
                        {
                            battleInit = new Battle_Guard(responce.mapName, responce.mapGrade, responce.mPackageIndex);
                            battleInit.userId = responce.attribute.ActorId;
                            battleInit.attribute = responce.attribute;
                            battleInit.lvSkill = responce.lvSkill;
                            battleInit.pet = responce.pet;
                            battleInit.task = responce.task;
                            battleInit.hp = responce.hp;
                            battleInit.buff = responce.buff;
                            battleInit.DeadCount = responce.DeadCount;
                        }
                        break;
                    case BattleEnum.BattleType.YuRen:
                        {
                            battleInit = new Battle_YuRen(responce.mapName, responce.mapGrade, responce.mPackageIndex);
                            battleInit.userId = responce.attribute.ActorId;
                            battleInit.attribute = responce.attribute;
                            battleInit.lvSkill = responce.lvSkill;
                            battleInit.pet = responce.pet;
                            battleInit.task = responce.task;
                        }
                        break;
                    case BattleEnum.BattleType.YiVSYi:
                        {
                            battleInit = new Battle_PVP(responce.mapName, responce.mapGrade);
                            BattleAPI.PType = PVPType.P1V1;
                            battleInit.token = responce.token;
                            battleInit.BattleConn = new BattleInit.onBattleConn(BattleConn);
                        }
                        break;
                    case BattleEnum.BattleType.TianTi:
                        {
                            battleInit = new Battle_PVP(responce.mapName, responce.mapGrade);
                            BattleAPI.PType = PVPType.P_TT;
                            battleInit.token = responce.token;
                            battleInit.BattleConn = new BattleInit.onBattleConn(BattleConn);
                        }
                        break;
                    case BattleEnum.BattleType.QieCuo:
                        {
                            battleInit = new Battle_PVP(responce.mapName, responce.mapGrade);
                            BattleAPI.PType = PVPType.P_QC;
                            battleInit.token = responce.token;
                            battleInit.BattleConn = new BattleInit.onBattleConn(BattleConn);
                        }
                        break;
                    case BattleEnum.BattleType.GongHui:
                        {
                            battleInit = new Battle_PVP(responce.mapName, responce.mapGrade);
                            BattleAPI.PType = PVPType.P_GH;
                            battleInit.token = responce.token;
                            battleInit.BattleConn = new BattleInit.onBattleConn(BattleConn);
                        }
                        break;
                    // Battle_HuanShou also takes shenyuan; ResponseShenYuan later casts battleInit
                    // to this type.
                    case BattleEnum.BattleType.HuanShou:
                        {
                            battleInit = new Battle_HuanShou(responce.mapName, responce.mapGrade, responce.mPackageIndex);
                            battleInit.shenyuan = responce.shenyuan;
                            battleInit.userId = responce.attribute.ActorId;
                            battleInit.attribute = responce.attribute;
                            battleInit.lvSkill = responce.lvSkill;
                            battleInit.pet = responce.pet;
                            battleInit.task = responce.task;
                        }
                        break;
                    // Battle_PaiWei takes the PVE fields plus the paiwei data.
                    case BattleEnum.BattleType.PaiWei:
                        {
                            battleInit = new Battle_PaiWei(responce.mapName, responce.mapGrade, responce.mPackageIndex);
                            battleInit.userId = responce.attribute.ActorId;
                            battleInit.attribute = responce.attribute;
                            battleInit.lvSkill = responce.lvSkill;
                            battleInit.pet = responce.pet;
                            battleInit.task = responce.task;
                            battleInit.task = responce.task;
                            battleInit.paiwei = responce.paiwei;
                        }
                        break;
                    default:
                        break;
                }
            }
            GoBattle();
        }
    }
    
    /// <summary>
    /// With no battleInit, an alert naming scene 0 is shown instead of loading anything.
    /// </summary>
    public void GoBattle()
    {
        if (battleInit != null)
        {
            // BattleAPI is initialised before the template loads. Data and UI paths from GameDebug
            // override the defaults only when non-empty.
            BattleAPI.Init();
            if (!string.IsNullOrEmpty(GameDebug.Instance.DataPath))
                BundlePath.PathXML = GameDebug.Instance.DataPath;
            if (!string.IsNullOrEmpty(GameDebug.Instance.UIPath))
                UnityDriver.SetTestDataPath(GameDebug.Instance.UIPath);

            battleInit.LoadTemplate();

            // The scene name is the file name from LoadSceneData without directory or extension,
            // e.g. "a/b/map01.xml" loads "map01".
            GameLogic.LoadScene(ESCENE.Stage, ESCENE.Stage.ToString(), Path.GetFileNameWithoutExtension(battleInit.LoadSceneData.FileName), false);
        }
        else
        {
            NoTemplates(0);
        }
    }

    /// <summary>
    /// On success the rebirth callback, if registered, gets (true, true). On failure the server
    /// message is prompted and the callback gets (false, true).
    /// </summary>
    public void HandleBattleRebirthResponse(BattleRebirthResponse responce)
    {
        if (responce.Success)
        {
            if (battleInit != null && battleInit.rebirth != null)
            {
                battleInit.rebirth(responce.Success, true);
            }
        }
        else
        {
            HerosPrompt.Prompt(responce.msgData);
            battleInit.rebirth(false, true);
        }
    }

    /// <summary>
    /// 怪物死亡
    /// </summary>
    public void RequestBattleMonsterDead(int monsterId)
    {
        // Sent without a loading overlay, unlike the result and ShenYuan requests.
        BattleMonsterDeadRequest responce = new BattleMonsterDeadRequest();
        responce.monsterId = monsterId;
        NetModule.SendProtocol(responce);
    }

    /// <summary>
    /// 玩家退出关卡
    /// 离开发送申请
    /// </summary>
    public void RequestBattlePlayerLeave()
    {
        BattlePlayerLeaveRequest responce = new BattlePlayerLeaveRequest();
        NetModule.SendProtocol(responce);
    }

    /// <summary>
    /// 玩家进入  服务器开始计时
    /// </summary>
    public void RequestBattlePlayerStart()
    {
        BattleStartRequest responce = new BattleStartRequest();
        NetModule.SendProtocol(responce);
    }

    /// <summary>
    /// 使用关卡道具
    /// </summary>
    public void RequestUseItem(int id, int count)
    {
        BattleUseItemRequest responce = new BattleUseItemRequest();
        responce.ItemId = id;
        responce.ItemCount = count;
        NetModule.SendProtocol(responce);
    }

    /// <summary>
    /// 玩家胜利结算
    /// </summary>
    public void RequestBattleResult(byte win, int health, int combos)
    {
        BattleResultRequest responce = new BattleResultRequest();
        responce.win = win;
        responce.health = health;
        // Combos are narrowed to short, so values outside its range wrap, e.g. 40000 becomes
        // -25536.
        responce.combos = (short)combos;
        NetModule.SendProtocol(responce);
        // After sending, a loading overlay is shown with 15.0f and
        // HandleHandleLoadingTimesUpcallBack as its callback.
        MFUIAlertManager.ShowLoadings(true, true, 15.0f, HandleHandleLoadingTimesUpcallBack);
    }

    /// <summary>
    /// Overload for reports with extra counts: yrC is narrowed to byte (e.g. 300 becomes 44), and
    /// the yrId and idC arrays are attached as given.
    /// </summary>
    public void RequestBattleResult(byte win, int health, int combos, int yrC, int[] yrId, int[] idC)
    {
        BattleResultRequest responce = new BattleResultRequest();
        responce.win = win;
        responce.health = health;
        responce.combos = (short)combos;
        responce.yrCount = (byte)yrC;
        responce.yrId = yrId;
        responce.idCount = idC;
        NetModule.SendProtocol(responce);
        MFUIAlertManager.ShowLoadings(true, true, 15.0f, HandleHandleLoadingTimesUpcallBack);
    }

    /// <summary>
    /// Ends the battle without a server result. BattleAPI.BattleResult is called and two panels are
    /// closed, then BattleConn(false) tells BConn about the disconnect and detaches battleInit's
    /// connection callback.
    /// </summary>
    private void HandleHandleLoadingTimesUpcallBack()
    {
        BattleAPI.BattleResult();
        NGUIApi.CloseUIPanel(805371904u);
        MFUIMgr.CloseUIPanel((uint)HeroPanel.CharacterHp);
        BattleConn(false);
    }

    public void RequestBattleLeave()
    {
        BattleLeaveRequest responce = new BattleLeaveRequest();
        NetModule.SendProtocol(responce);
    }

    /// <summary>
    /// 玩家保活
    /// </summary>
    public void RequestBattleRebirth(bool send = true, bool timeout = false)
    {
        // Does nothing unless a battle with a rebirth callback exists. With send and timeout,
        // failure (false, false) is reported locally and nothing is sent. With send alone, a
        // request goes out and HandleBattleRebirthResponse reports the outcome. Without send the
        // callback gets !timeout, so send=false, timeout=false reports success locally.
        if (battleInit != null && battleInit.rebirth != null)
        {
            if (send)
            {
                if (timeout)
                {
                    battleInit.rebirth(false, false);
                    return;
                }
                BattleRebirthRequest responce = new BattleRebirthRequest();
                NetModule.SendProtocol(responce);
            }
            else
            {
                battleInit.rebirth(!timeout, false);
            }
        }
    }
    
    public void HandleEnterGuardResponse(EndlessDefenceRoundResponse response)
    {
        // A finished round series is reported as a win via Result(true, 100, 0, 0). Otherwise the
        // next round's data goes to the Battle_Guard built for WuJin maps.
        if (response.isEnd)
        {
            if (battleInit != null)
                //显示战斗成功
                battleInit.Result(true, 100, 0, 0);
        }
        else
        {
            if (battleInit != null)
                (battleInit as Battle_Guard).DoAdd(response.DoNotNet());
        }
    }
    protected override void Dispose()
    {
        base.Dispose();
    }

    public override void OnOption()
    {
        base.OnOption();
        // After the base option handling, settings are reapplied to the running battle.
        if (battleInit != null)
        {
            battleInit.InitBySetting();
        }
    }

    /// <summary>
    /// The single-letter parameters go, in order, into id, type, duringTime, hpPrecent and killNum.
    /// The loading overlay shown here is hidden by ResponseShenYuan.
    /// </summary>
    public void RequestShenYuan(int i, int t, int d, int h, int k)
    {
        EnterShenYuanRequest responce = new EnterShenYuanRequest();
        responce.id = i;
        responce.type = t;
        responce.duringTime = d;
        responce.hpPrecent = h;
        responce.killNum = k;
        NetModule.SendProtocol(responce);
        MFUIAlertManager.ShowLoadings(true);
    }

    public void ResponseShenYuan(EnterShenYuanResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);
        // Advances the battle with the response grade, casting battleInit to Battle_HuanShou, the
        // type built for HuanShou maps.
        if (battleInit != null)
        {
            (battleInit as Battle_HuanShou).ResponseNext(response.grade);
        }
    }

    /// <summary>
    /// 得到道具
    /// </summary>
    /// <param name="itemId">物品编号</param>
    public void GetItem(int itemId, int itemNum)
    {
        GetItemRequest mGetItem = new GetItemRequest();
        mGetItem.itemId = itemId;
        mGetItem.itemNum = itemNum;
        NetModule.SendProtocol(mGetItem);
    }

    protected override void HandleOnDisconnect()
    {
        // A lost connection settles the battle through BattleAPI.BattleResult, then pauses and
        // stops it and marks it disconnected.
        BattleAPI.BattleResult();
        BattleAPI.BattlePause(true);
        BattleAPI.BattleStop();
        BattleAPI.IsConn = false;
        base.HandleOnDisconnect();
    }

    protected override void HandleOnConnect()
    {
        // Only unpauses; the result, stop and IsConn changes from a disconnect are not reversed
        // here.
        BattleAPI.BattlePause(false);
        base.HandleOnConnect();
    }

    public void BattleConn(bool Conn)
    {
        // true forwards client_Connected to BConn. false forwards client_Disconnectd and also
        // clears battleInit.BattleConn.
        if (Conn)
        {
            if (BConn != null)
            {
                BConn.client_Connected();
            }
        }
        else
        {
            if (BConn != null)
            {
                BConn.client_Disconnectd();
            }
            battleInit.BattleConn = null;
        }
    }

    /// <summary>
    /// Both BattleConn branches skip this listener while it is null.
    /// </summary>
    public IBattleConn BConn;
    
    /// <summary>
    /// The id only appears in the alert text; GoBattle passes 0.
    /// </summary>
    private void NoTemplates(int id)
    {
        MFUIAlertManager.Instance.ShowAlertAndTips("Can not find scene " + id.ToString(), string.Empty,
                                   TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null, false, false, null);
    }
}
