/*
 * Bridges the game to a native Android SDK object through Unity's Java wrappers. The constructor
 * fetches that object from a static getInstance call, reads two capability flags, then runs the
 * config step. Each later method forwards a call by name to the object and checks for null first,
 * so without the native object most calls do nothing, while exit and config fall back to
 * Application.Quit and the pre-start screen. Role and server data are flattened into "key:value"
 * strings for makeXmlString before submission or payment. The native side reports back through
 * Notify, which dispatches on an XML element's funName attribute.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

/// <summary>
/// android SDK Manager
/// This class is android SDK operation manager instance
/// AndroidJavaClass can only be used in the Android
/// </summary>
public class AndroidSDKManager : SDKManager
{
    /// <summary>
    /// SDK object interface
    /// </summary>
    static AndroidJavaObject SDKInstance = null;

	static Dictionary<string, int> ji = null;
    /// <summary>
    /// Set by SDKLoginSuccess and sent as userName in both extended-info and payment data; it stays
    /// empty until a login succeeds.
    /// </summary>
    string mSdkUsername = string.Empty;
	
    
    /// <summary>
    /// constructor obtains the native SDK manager instance
    /// </summary>
	public AndroidSDKManager()
	{
        // If the Java class cannot be loaded or any of these calls throws, SDKInstance ends up
        // null and every method takes its fallback path; the two flags are then not assigned by
        // this constructor.
        try
        {
            // The using block releases only the class handle; the object returned by getInstance
            // is kept in the static field, so every instance shares it.
            using (AndroidJavaClass jclass = new AndroidJavaClass("com.lormevel.sg3.SDKManager"))
            {
                SDKInstance = jclass.CallStatic<AndroidJavaObject>("getInstance");
            }

            hasLoginActivity = SDKInstance.Call<bool>("hasLoginSDKActivity");
            hasPayActivity = SDKInstance.Call<bool>("hasPaySDKActivity");
        }
        catch (System.Exception e)
        {
            SDKInstance = null;
            Debuger.LogWarning("AndroidJavaClass Exception not implements!");
        }
        
        // Runs even when the native object failed to load, so the pre-start screen is still
        // reached through the else branch.
        InitXMLConfig();
	}

    public override void InitXMLConfig()
    {
        if (SDKInstance != null)
        {
            // A false result shows the pre-start screen at once; on true it appears later, when
            // Notify receives initSDK with result "true".
            bool swtich = SDKInstance.Call<bool>("initGSConfig");
            if (!swtich)
            {
                LogoSwtichPreStart.GetInstance().ShowSwtichPreStart();
            }
        }
        else
        {
            Debuger.Log("AndroidJavaClass == null");
            LogoSwtichPreStart.GetInstance().ShowSwtichPreStart();
        }
    }
    
	/// <summary>
    /// No parameters, SDK initialization
	/// </summary>
    public override void SDKInit()
    {
        if (SDKInstance != null)
        {
        	Debuger.Log("SDKInit true");
            SDKInstance.Call("SDKInit");
        }
        else
        {
            Debuger.Log("SDKInit false");
        }
    }
	
    /// <summary>
	/// Exit SDK
    /// </summary>
	public override void SDKExit()
	{
        if (SDKInstance != null)
        {
            SDKInstance.Call("SdkExit");
        }
        else
        {
            // With a native object, exit goes through the SDK, which reports "SDKExit" back to
            // Notify, and Notify then quits.
            Application.Quit();
        }
	}

    /// <summary>
    /// Login SDK
    /// </summary>
    public override void SDKLogin(TelveVoSDK _TelveVoSDK)
    {
        // The base call runs first, whether or not the native object exists.
        base.SDKLogin(_TelveVoSDK);
        if (SDKInstance != null)
        {
            SDKInstance.Call("SDKLogin", "null");
        }
    }

    /// <summary>
    /// strands the login successfully by the retrieved relevant information Login
    /// </summary>  
    /// <param name="username">userName from Login</param>
    public override void SDKLoginSuccess(string username)
    {
        mSdkUsername = username;

        if (SDKInstance != null)
        {
            // Forwards the username together with the app and channel constants from
            // PassportConstant.
            SDKInstance.Call("SDKLoginSuccess", username,PassportConstant.APPID,PassportConstant.CHANNEL_ID);
        }
    }

    /// <summary>
    /// SDK creates the floating Ball
    /// </summary>
    public override void SdkCreateFloatButton()
    {
        // The button is created only when the constructor read true from hasLoginSDKActivity.
        if (hasLoginActivity && SDKInstance != null)
        {
            SDKInstance.Call("SdkCreateFloatButton");
        }
    }

    /// <summary>
    /// Logout login account
    /// </summary>
    public override void SDKLogout()
    {
        Debuger.Log("SDK Logout");

        if (SDKInstance != null)
        {
            SDKInstance.Call("SDKLogout");
        }
    }
	
    /// <summary>
    /// SDK shows a suspended state Ball
    /// </summary>
    public override void SdkShowFloatButton()
    {
        Debuger.Log("SDK Show Float Button");
        if (SDKInstance != null)
        {
            SDKInstance.Call("SdkShowFloatButton");
        }
    }

    /// <summary>
    ///The SDK hides the floating ball
    /// </summary>
    public override void SdkHideFloatButton()
    {
        Debuger.Log("SDK Hide Float Button");
        if (SDKInstance != null)
        {
            SDKInstance.Call("SdkHideFloatButton");
        }
    }

    /// <summary>
    ///SDK destroy Ball
    /// </summary>
    public override void SdkDestoryFloatButton()
    {
        Debuger.Log("SDK Destroy Float Button");
        if (SDKInstance != null)
        {
            SDKInstance.Call("SdkDestoryFloatButton");
        }
    }

    /// <summary>
    ///Extended information submitted to the sdk
    /// </summary>
    public override void SDKExtendInfoSubmit()
    {
        // These values are read before the null check, so role and server data must be loaded even
        // when there is no native object.
        int gold = RoleDataManager.getInstance().getItemCount(20100001);
        int vipLv = RoleDataManager.getInstance().characterInfo.vipLvl;
        int roleLv = RoleDataManager.getInstance().characterInfo.lvl;
        string roleprof = TextConstant.ConvertRoleName(RoleDataManager.getInstance().characterInfo.prof);
        string roleName = RoleDataManager.getInstance().characterInfo.name;
        long roleId = RoleDataManager.getInstance().characterInfo.roleID;
        ServerList.ServerInfo srvInfo = GameLogic.m_ServerList.getServerInfo(GameData.Instance.m_Data_LoginInfo.m_serverID);
        string serverName = srvInfo.serverName;
        int serverId = srvInfo.serverId;

        // Each entry joins a key and a value with a colon. For example, vipLvl 3 gives
        // "vipLevel:3". The role id is sent twice, under "roleid" and under "roleId".
        string allData = makeXmlString(new string[]{"roleid:"+roleId, "balance:" + gold, "vipLevel:" + vipLv,
            "roleLevel:" + roleLv,"prof:"+roleprof,
            "roleName:"+roleName, "roleId:" + roleId,
            "serverId:" + serverId, "serverName:" + serverName, "userName:"+mSdkUsername});
        if (SDKInstance != null)
        {
            SDKInstance.Call("SDKExtendInfoSubmit", allData);
        }

    }

    public override void OpenSDKPayUI(int money, string orderId, string extension)
    {
        if (SDKInstance != null)
        {
            Debuger.Log("MFSDK.Purchase");
            int gold = RoleDataManager.getInstance().getItemCount(20100001);
            int vipLv = RoleDataManager.getInstance().characterInfo.vipLvl;
            int roleLv = RoleDataManager.getInstance().characterInfo.lvl;
            string roleprof = TextConstant.ConvertRoleName(RoleDataManager.getInstance().characterInfo.prof);
            string roleName = RoleDataManager.getInstance().characterInfo.name;
            long roleId = RoleDataManager.getInstance().characterInfo.roleID;
            ServerList.ServerInfo srvInfo = GameLogic.m_ServerList.getServerInfo(GameData.Instance.m_Data_LoginInfo.m_serverID);
            string serverName = srvInfo.serverName;
            int serverId = srvInfo.serverId;

            // Same entries as the extended-info submission, plus orderId. All of them are gathered
            // only inside the null check.
            string allData = makeXmlString(new string[]{"roleid:"+roleId, "orderId:" + orderId, "balance:" + gold, "vipLevel:" + vipLv,
            "roleLevel:" + roleLv,"prof:"+roleprof,
            "roleName:"+roleName, "roleId:" + roleId,
            "serverId:" + serverId, "serverName:" + serverName, "userName:"+mSdkUsername});
            

            // money and extension are passed through unchanged, and only allData carries the role
            // and server details.
            SDKInstance.Call("openSDKPayUI", money,allData,extension);
        }
    }

    public override void GameLogicUpdate(string downloadURL, int state)
    {
        if (SDKInstance != null)
        {
            SDKInstance.Call("downLoadGame", downloadURL, state);
        }
    }


	/// <summary>
	/// Notify  to do things, and large parameters passing xml format
	/// SDKCallBackMgr
	/// </summary>
	public override void Notify(XmlElement element)
	{
		// The element must carry funName. A name with no matching case falls through the switch
		// and nothing happens.
		string funName = element.Attributes["funName"].Value;
		
		switch (funName)
		{
		case "initSDK":
			if (element.Attributes["result"].Value == "true")
			{
				Debuger.Log("initSDK success");
				// This is the other half of the deferred path in InitXMLConfig, taken when
				// initGSConfig returned true.
				LogoSwtichPreStart.GetInstance().ShowSwtichPreStart();
			}
			break;
		case "accountLogin":
			if (element.Attributes["result"].Value == "true")
			{
				Debuger.Log("accountLogin success");
                // A loading indicator is shown before the second-step verification is started.
                MFUIAlertManager.ShowLoadings(true, false, 10);
				// sid must be present, while sdkVersion and expansion are optional and default to
				// empty strings.
				string uin = element.Attributes["sid"].Value;
                
				string sdkVersion = (element.Attributes["sdkVersion"] == null) ? string.Empty : element.Attributes["sdkVersion"].Value;
                string expansion = (element.Attributes["expansion"] == null) ? string.Empty : element.Attributes["expansion"].Value;
                Debuger.Log("sid= sdkVersion=" + sdkVersion + " expansion=" + expansion);
				TelveVoSDK.YHTLogin2ndVerify(uin, sdkVersion, expansion);
			}
			break;
        case "exitLogin":
            // Opens a UI panel by its numeric id.
            MFUIMgr.OpenUIPanel(1342504961u);
            break;
		case "accountLogout":
			// Logout goes ahead only when the SDK reports success and SceneManager allows a load;
			// otherwise the notification is ignored.
			if (element.Attributes["result"].Value == "true" && SceneManager.IsCanLoad())
			{
				GameLogic.Instance.LogoutGame();
			}
			break;
        case "SDKExit":
            Application.Quit();
            break;
		}
	}
	
    /// <summary>
    /// Destroy and release memory when the game exits
    /// </summary>
    public override void Dispose()
    {
        if (SDKInstance != null)
        {
            // Nulling after Dispose sends later calls from any instance to their fallback paths,
            // because the field is static. The base cleanup runs last.
            SDKInstance.Dispose();
            SDKInstance = null;
        }
        base.Dispose();
    }
}
