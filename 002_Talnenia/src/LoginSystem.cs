/*
 * Drives the game-server login. RegionRequest sends a GameServerLoginRequest built from
 * GameLogic.m_ServerList, passport constants and device data, behind a loading overlay whose
 * time-out returns to the register scene. HandleOnRecvData routes the login response, the
 * enter-game response and the quit notice by message id. mFirstLogin, cleared after the first
 * accepted login, selects the login type sent and how time-outs and errors return to registration.
 * mRegionStatus decides whether a reconnect resends the request.
 */
using UnityEngine;
using Talnenia.Net;

public class LoginSystem : GameSystemBase
{
    private enum RegionStatus
    {
        Null,
        RoleSelect,
        Region,
    }
    /// <summary>
    /// Panel ids passed to MFUIMgr to open, close or check UI panels.
    /// </summary>
    private const uint USER_SERVER_PANEL_ID = 1342373889u;
    private const uint REGIST_PANEL_ID = 1342242817u;
    private const uint SDK_LOGIN_PANEL_ID = 1342767105u;
    private const uint ACTIVATECODE_OPEN_PANEL_ID = 1342636033u;
    /// <summary>
    /// Becomes false after the first login that the server accepts with Opt 0 or 0xff.
    /// </summary>
    private bool mFirstLogin = true;
    private bool mOnConnect = true;
    /// <summary>
    /// Set to Region when role select is entered or enter-game succeeds, and to Null when
    /// enter-game fails; HandleOnConnect resends the login in both cases.
    /// </summary>
    private RegionStatus mRegionStatus;
    public LoginSystem()
	{
	}
    /// <summary>
    /// Message ids not listed here are ignored.
    /// </summary>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 4113:
                {
                    HandleGameServerLoginResponse(protocol);
                    break;
                }
            case 4119:
                {
                    HandleEnterGameResponse(protocol);
                    break;
                }
            case 4133:
                {
                    HandleQuitGameNotify(protocol);
                    break;
                }
        }
    }
    /// <summary>
    /// Leaving the register scene closes the server panel if it is still open.
    /// </summary>
    public override void HandleOnLeaveScene(SceneManager sender)
    {
        if (sender.LeavingScene == ESCENE.RegistScene)
        {
            if (MFUIMgr.GetInstance().IsActive(USER_SERVER_PANEL_ID))
            {
                MFUIMgr.CloseUIPanel(USER_SERVER_PANEL_ID);
            }
        }
    }
    /// <summary>
    /// A server quit notice drops the connection, shows the loading overlay and then shows the
    /// server's message.
    /// </summary>
    private void HandleQuitGameNotify(Protocol protocol)
    {
        NetworkMgr.GetInstance().QuitGame();
        MFUIAlertManager.ShowLoadings(true, true, 5f, null);
        QuitGameNotify _msg = (QuitGameNotify) protocol;
        HerosPrompt.Prompt(_msg.message, null, null, false);
    }

    /// <summary>
    /// Hides the request's loading overlay first. Opt 1 shows the server message with a callback
    /// that returns to registration. Any other value saves the server id, closes the login panels
    /// and branches: 0 enters role select, 2 opens the activation-code panel, and 0xff only clears
    /// the first-login flag.
    /// </summary>
    private void HandleGameServerLoginResponse(Protocol protocol)
    {
        Debuger.Log("[CG][LoginSystem][HandleGameServerLoginResponse] start");
        GameServerLoginResponse Response = protocol as GameServerLoginResponse;
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        if (Response.Opt() == 1)
        {
            MFUIMgr.CloseUIPanel(USER_SERVER_PANEL_ID);
            PromptType type = HerosPrompt.Prompt(Response.message, new MFAlertEventHandler(this.HandleMSGGameServerLoginResponse), null, false);
            // The prompt result is only logged when it is not AlertOk; the method returns either
            // way.
            if (type != PromptType.AlertOk)
            {
                Debuger.LogError("LoginSystem.HandleGameServerLoginResponse " + type);
            }
            return;
        }
        else
        {
            PlayerPrefs.DeleteKey("serverId");
            PlayerPrefs.SetInt("serverId", GameData.Instance.m_Data_LoginInfo.m_serverID);
            MFUIMgr.CloseUIPanel(USER_SERVER_PANEL_ID);
            MFUIMgr.CloseUIPanel(REGIST_PANEL_ID);
            MFUIMgr.CloseUIPanel(SDK_LOGIN_PANEL_ID);
            switch (Response.Opt())
            {
                case 0:
                    if (this.mFirstLogin)
                    {
                        this.mFirstLogin = false;
                    }
                    this.EnterRoleSelect(Response);
                    break;

                case 1:
                    break;

                case 2:
                    this.ActiveCode(Response);
                    break;

                case 0xff:
                    if (this.mFirstLogin)
                    {
                        this.mFirstLogin = false;
                    }
                    break;
            }
        }
        Debuger.Log("[CG][LoginSystem][HandleGameServerLoginResponse] end");
    }

    private void HandleEnterGameResponse(Protocol protocol)
    {
        EnterGameResponse _msg = protocol as EnterGameResponse;
        Debuger.Log("LoginSystem.HandleEnterGameResponse");
        if (_msg.Success)
        {
            this.mRegionStatus = RegionStatus.Region;
        }
        else
        {
            this.mRegionStatus = RegionStatus.Null;
        }
    }

    /// <summary>
    /// Stores the offered name and the result of SerializeHelper.Clone of the response in shared
    /// game data, then starts the login camera switch.
    /// </summary>
    private void EnterRoleSelect(GameServerLoginResponse response)
    {
        Debuger.Log("LoginSystem.EnterRoleSelect ");
        this.mRegionStatus = RegionStatus.Region;
        GameData.Instance.m_Data_LoginInfo.m_randName = response.name;
        GameLogic.m_GameServerLoginResponse = SerializeHelper.Clone<GameServerLoginResponse>(response);
        GameSystem.GetGameSystem<RoleSystem>().EnterLoginCameraSwitch();
    }

    private void ActiveCode(GameServerLoginResponse response)
    {
        Debuger.Log("LoginSystem.ActiveCode ");
        GameData.Instance.m_Data_LoginInfo.m_randName = response.name;
        GameLogic.m_GameServerLoginResponse = SerializeHelper.Clone<GameServerLoginResponse>(response);
        MFUIMgr.OpenUIPanel(ACTIVATECODE_OPEN_PANEL_ID);
    }

    /// <summary>
    /// The loading overlay's time-out calls HandleMSGGameServerLoginResponseTimesUpcallBack.
    /// logintype is 0 on the first login and 1 afterwards. An empty userName is only logged and the
    /// request is still sent. int.Parse throws if CHANNEL_ID is not a number.
    /// </summary>
    public void RegionRequest()
    {
        Debuger.Log("LoginSystem.RegionRequest ");
        MFUIAlertManager.ShowLoadings(true, true, 10f, new MFUILoadingTimesUp(this.HandleMSGGameServerLoginResponseTimesUpcallBack));
        TouchScreenKeyboard.hideInput = false;
        GameServerLoginRequest _msgRequest = new GameServerLoginRequest();
        if (this.mFirstLogin)
        {
            _msgRequest.logintype = 0;
        }
        else
        {
            _msgRequest.logintype = 1;
        }
        if (string.IsNullOrEmpty(GameLogic.m_ServerList.userName))
        {
            Debug.LogError("LoginSystem.RegionRequest " + GameLogic.m_ServerList.userName);
        }
        _msgRequest.account = GameLogic.m_ServerList.userName;
        _msgRequest.clientChannel = int.Parse(PassportConstant.CHANNEL_ID);
        _msgRequest.token = GameLogic.m_ServerList.token;
        _msgRequest.devictType = PlatformMgr.PluginGetDeviceType().ToString();
        _msgRequest.time = GameLogic.m_ServerList.time;
        _msgRequest.sid = PassportConstant.CHANNEL_SID;
        _msgRequest.deviceMac = PlatformMgr.PluginGetUUID();
        _msgRequest.clientRegion = "CHN";
        _msgRequest.clientVersion = PassportConstant.VERSION_ID;
        _msgRequest.serverId = -1;
        _msgRequest.resid = GameSystem.GetGameSystem<ResSystem>().GetResIDByName(ProjectSystem.UPDATE_DEFAULT_RESNAME);
        NetModule.SendProtocol(_msgRequest);
    }

    /// <summary>
    /// On a time-out, it shows a tip, closes the server panel and quits the game. The first login
    /// returns to registration with EnterRegist(true, false); later logins leave role select first
    /// and use EnterRegist(true, true).
    /// </summary>
    private void HandleMSGGameServerLoginResponseTimesUpcallBack()
    {
        Debuger.Log("LoginSystem.HandleMSGGameServerLoginResponseTimesUpcallBack ");
        MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.SERVER_NORESPONSE));
        MFUIMgr.CloseUIPanel(USER_SERVER_PANEL_ID);
        GameLogic.Instance.QuitGame();
        if (this.mFirstLogin)
        {
            GameLogic.Instance.EnterRegist(true, false);
        }
        else
        {
            RoleSystem gameSystem = GameSystem.GetGameSystem<RoleSystem>();
            if (gameSystem != null)
            {
                gameSystem.ExitLoginSelectEvent();
            }
            GameLogic.Instance.QuitGame();
            GameLogic.Instance.EnterRegist(true, true);
        }
    }

    /// <summary>
    /// Callback of the rejection prompt. It follows the same split as the time-out handler but also
    /// quits the MPQ step.
    /// </summary>
    private void HandleMSGGameServerLoginResponse(MFUIAlertViewNew sender)
    {
        Debuger.Log("[CG][LoginSystem][HandleMSGGameServerLoginResponse]");
        if (this.mFirstLogin)
        {
            GameLogic.Instance.QuitGame();
            GameLogic.Instance.QuitMPQ();
            GameLogic.Instance.EnterRegist(true, false);
        }
        else
        {
            RoleSystem gameSystem = GameSystem.GetGameSystem<RoleSystem>();
            gameSystem.ExitLoginSelectEvent();
            GameLogic.Instance.QuitGame();
            GameLogic.Instance.QuitMPQ();
            GameLogic.Instance.EnterRegist(true, true);
        }
    }

    /// <summary>
    /// The reconnect tip appears only after a successful first login. Status Null or Region resends
    /// the login request, and RoleSelect sends nothing.
    /// </summary>
    protected override void HandleOnConnect()
    {
        Debuger.Log("LoginSystem.OnConnect ");
        if (!this.mFirstLogin)
        {
            MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.RECONNECT_TIP));
        }
        switch (this.mRegionStatus)
        {
            case RegionStatus.Null:
            case RegionStatus.Region:
                this.RegionRequest();
                return;

            case RegionStatus.RoleSelect:
                return;
        }
    }

    /// <summary>
    /// Only shows a tip and keeps mRegionStatus, so the next HandleOnConnect acts on the state held
    /// before the drop.
    /// </summary>
    protected override void HandleOnDisconnect()
    {
        Debuger.Log("LoginSystem.OnDisconnect ");
        MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.DISCONNECT_TIP));
    }
}
