/*
 * Two iOS-side SDK adapters, MFSDK and PPSDK, follow the same pattern. EnterSdk stores a
 * TelveVoSDK, a successful login shows a loading indicator and hands the sid to that object's
 * second-step verification, and a failed login reports false to the handler. Purchase passes an
 * amount and a payload to UnityNativeSdk. UserSystemMgr builds the platform objects, gives each
 * the same listener in SetListener, and exposes them through read-only properties. EnterSdk must
 * run before LoginSucess, since _TelveVoSDK starts out null.
 */
using System.Collections;
using UnityEngine;
public class MFSDK : IOSSDK
{
	TelveVoSDK _TelveVoSDK;

	public MFSDK()
	{
	}

	/// <summary>
	/// Keeps the shared TelveVoSDK so a successful login can hand the sid on for second-step
	/// verification.
	/// </summary>
	public void EnterSdk(TelveVoSDK sdk)
	{
		Debuger.Log("MFSDK.EnterSdk");
		_TelveVoSDK = sdk;
	}

	public void Purchase(string serverId, int channel, int money)
	{
		Debuger.Log("MFSDK.Purchase");
        ServerList.ServerInfo srvInfo = GameLogic.m_ServerList.getServerInfo(GameData.Instance.m_Data_LoginInfo.m_serverID);
        string serverName = srvInfo.serverName;
        long roleId = GameData.Instance.m_Data_CharacterInfo.roleID;
        // The key "serverid" holds the server name, not its id, and the role id is stored as a
        // string. For example, roleID 42 becomes "42" before JSON serialization.
        Hashtable h = new Hashtable();
        h.Add("serverid", serverName);
        h.Add("channel", PassportConstant.CHANNEL_ID);
        h.Add("roleid", roleId.ToString());

        string responseStr = JsonFx.Json.JsonWriter.Serialize(h);

	    // The serialized JSON goes along with money as the payment payload.
	    UnityNativeSdk.Instance.Pay(money,responseStr);
	}

	public override void LoginSucess(string sid)
	{
		base.LoginSucess(sid);
		Debuger.Log("MFSDK.LoginSucess");
        MFUIAlertManager.ShowLoadings(true, false, 10);
		// Version and expansion are sent empty here, whereas the Android path reads them from the
		// callback's attributes.
		_TelveVoSDK.YHTLogin2ndVerify(sid, string.Empty, string.Empty);
	}
	public override void LoginFail()
	{
		base.LoginFail();
		Debuger.Log("MFSDK.LoginFail");
		// A failed login is reported as false with all detail arguments null.
		this.SDKHandler.OnSdkLogin(false, null, null, null, null);
	}
	public override void ExitSdk()
	{
		base.ExitSdk();
		Debuger.Log("MFSDK.ExitSdk");
	}

	/// <summary>
	/// This SDK has no screens of its own.
	/// </summary>
	public override bool IsHaveUI()
	{
		return false;
	}

	public override void ActiveUI()
	{
	}
}
public class PPSDK : IOSSDK
{
	TelveVoSDK _TelveVoSDK;

	public PPSDK()
	{
	}

	public void EnterSdk(TelveVoSDK sdk)
	{
		Debuger.Log("PPSDK.EnterSdk");
		_TelveVoSDK = sdk;
	}

    /// <param name="money">单位是分</param>
    public void Purchase(string parm, int channel, int money)
	{
		Debuger.Log("PPSDK.Purchase");
        // parm is forwarded unchanged as the payment payload.
        UnityNativeSdk.Instance.Pay(money, parm);
	}

	public override void LoginSucess(string sid)
	{
		base.LoginSucess(sid);
		Debuger.Log("PPSDK.LoginSucess");
        MFUIAlertManager.ShowLoadings(true, false, 10);
		_TelveVoSDK.YHTLogin2ndVerify(sid, string.Empty, string.Empty);
	}
	public override void LoginFail()
	{
		base.LoginFail();
		Debuger.Log("PPSDK.LoginFail");
		this.SDKHandler.OnSdkLogin(false, null, null, null, null);
	}
	public override void ExitSdk()
	{
		base.ExitSdk();
		Debuger.Log("PPSDK.ExitSdk");
	}

	/// <summary>
	/// This SDK has no screens of its own.
	/// </summary>
	public override bool IsHaveUI()
	{
		return false;
	}

	public override void ActiveUI()
	{
	}
}

/// <summary>
/// 用户系统管理
/// </summary>
public class UserSystemMgr
{
    SDKChannel mSDKChannel;
    IOSSDK _mIOSSDK;
    PCSDK _mPCSDK;
    TelveVoSDK _TelveVoSDK;
	public UserSystemMgr()
	{
		
	}
	
	/// <summary>
	/// SDK渠道
	/// </summary>
	public void
	SetChannel(SDKChannel channel)
	{
		mSDKChannel = channel;
	}
	
	/// <summary>
	/// 设置监听器
	/// </summary>
	public void SetListener(ISDKListener handler)
	{
		// Each platform object created here gets the same handler. Assignments further down
		// replace _mPCSDK and _TelveVoSDK whatever this check returns.
		if(!SDKManager.getInstance().hasLoginSDKActivity())
		{
			_mPCSDK = new TelveVoSDK();
			_mPCSDK.SDKHandler = handler;
		}
		// PPSDK is the iOS adapter that IOSPlatform returns.
		_mIOSSDK = new PPSDK();
		_mIOSSDK.SDKHandler = handler;
        Debuger.Log("ppsdk");
        
		_TelveVoSDK = new TelveVoSDK();
		_TelveVoSDK.SDKHandler = handler;
		
		_mPCSDK = new TelveVoSDK();
		_mPCSDK.SDKHandler = handler;
		
		_TelveVoSDK = new TelveVoSDK();
		_TelveVoSDK.SDKHandler = handler;

    }

    /// <summary>
    /// Each of these properties returns null until SetListener has run.
    /// </summary>
    public IOSSDK IOSPlatform
    {
        get { return _mIOSSDK; }
    }

    public PCSDK PCPlatform
    {
        get { return _mPCSDK; }
    }

    public TelveVoSDK ServerListSDK
    {
        get { return _TelveVoSDK; }
    }

}
