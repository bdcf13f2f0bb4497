/*
 * Login and Register store the user name, password and Done handler on the instance, because the
 * callbacks read them later when they report to SDKHandler. The callbacks also write shared
 * GameLogic state: m_ServerList for login and server list, and m_VersionUpdateModel for version
 * update. Login and register reuse a GameObject found by name. The second-verify login, server
 * list and version update requests create a new GameObject each time. Only the version update
 * request attaches a timeout handler.
 */
using System;
using UnityEngine;

/// <summary>
/// Runs each passport request by filling a WWWForm and handing it to a new TelveVoSDKHelper on a
/// named GameObject. The result comes back on one of the CallBack methods, which then reports
/// through SDKHandler.
/// </summary>
public class TelveVoSDK : PCSDK
{
    //登陆
    public override void Login(string username, string password, DoneFinishHandler done)
    {
        // A second Login made before the first answer arrives replaces these values, so the first
        // callback reports with the newer credentials and handler.
        UserName = username;
        PassWord = password;
        Done = done;
        YHTLogin();
    }
    //注册
    public override void Register(string username, string password, DoneFinishHandler done)
    {
        // Works like Login: the stored values are read later by PassportRegisterCallBack.
        this.UserName = username;
        this.PassWord = password;
        this.Done = done;
        this.YHTRegister();
    }
    public override void GetServerList(string username)
    {
        this.YHTGetSeverList(username);
    }
    //客户端更新请求
    public void VersionUpdateRequest()
    {
        this.YHTVersionUpdate();
    }

    /// <summary>
    /// Unlike YHTLogin, this form sends channel as the literal "0" and sends no version or
    /// noservlist field. The password goes through getRSAString with the passport public key and
    /// modulus before it is added.
    /// </summary>
    public void YHTRegister()
    {
        Debuger.Log("TelveVoSDK.Register ");
        WWWForm form = new WWWForm();

        form.AddField("appid", PassportConstant.APPID);
        form.AddField("mac", PlatformMgr.PluginGetUUID());
        form.AddField("type", string.Empty + (int)PassportConstant.REQUEST_TYPE.YHT_REG_MOBILE);
        form.AddField("channel", "0");
        form.AddField("logintype", "0");
        form.AddField("ostype", PassportConstant.ostype);
        form.AddField("username", this.UserName);
        form.AddField("password", LormeVelConstant.getRSAString(this.PassWord, PassportConstant.publicKey, PassportConstant.modulus));

        // An existing object with this name is reused, but a new helper component is still added
        // on each call. The helper destroys the whole object when its request ends, which removes
        // every component on it.
        GameObject go = GameObject.Find("PassportRegister");
        if (go == null)
        {
            go = new GameObject("PassportRegister");
        }

        TelveVoSDKHelper helper = go.AddComponent<TelveVoSDKHelper>();
        helper.PassportRegister(form, this);
    }

    private void HandleTelveVoSDKRegistTimeOut(string msgerror)
    {
    }

    /// <summary>
    /// On success the helper passes the server's Message as errorcode, so errorcode can be
    /// non-empty even when success is true.
    /// </summary>
    public void PassportRegisterCallBack(bool success, string errorcode)
    {
        Debuger.Log("TelveVoSDK.PassportRegisterCallBack " + success + " " + UserName + " " + errorcode);
        SDKHandler.OnSdkRegister(success, UserName, PassWord, errorcode, Done);
    }

    /// <summary>
    /// psl is null only when the web request reported an error. Any reply that parses is treated as
    /// success here, with no status check.
    /// </summary>
    public void PassportGetServerListCallBack(PassportServerListBack psl)
    {
        string error = string.Empty;
        bool success = false;
        if (null != psl)
        {
            // The last three constructor arguments are left empty. PassportLoginCallBack fills
            // those positions with the user name, sign and time.
            ServerList tmp_sl = new ServerList(psl.Srvlist, psl.Recomlist, String.Empty, String.Empty, String.Empty);
            // An existing list is refilled in place instead of replaced. This keeps the token,
            // user name and time from the earlier login, and any code holding the same object sees
            // the new servers.
            if (GameLogic.m_ServerList == null)
            {
                GameLogic.m_ServerList = tmp_sl;
            }
            else
            {
                GameLogic.m_ServerList.serverList.Clear();
                GameLogic.m_ServerList.RecommendServerList.Clear();
                GameLogic.m_ServerList.serverList.AddRange(tmp_sl.serverList);
                GameLogic.m_ServerList.RecommendServerList.AddRange(tmp_sl.RecommendServerList);
                // tmp_sl now points at the kept object, so the logs below show the login values
                // and not the empty ones from the temporary list.
                tmp_sl = GameLogic.m_ServerList;
            }
            success = true;
            
            Debuger.Log(string.Format("[TelveVoSDK][PassportGetServerListCallBack]token:{0}", tmp_sl.token));
            Debuger.Log(string.Format("[TelveVoSDK][PassportGetServerListCallBack]userName:{0}", tmp_sl.userName));
            Debuger.Log(string.Format("[TelveVoSDK][PassportGetServerListCallBack]time:{0}", tmp_sl.time));
        }
        else
        {
            // A failed request drops the shared list entirely, including any login data it held.
            GameLogic.m_ServerList = null;
            Debuger.LogError(string.Format("[TelveVoSDK][PassportGetServerListCallBack] Error"));
  
        }
        // error stays empty on both paths, so callers can tell a failure only through success.
        SDKHandler.OnSdkServerList(success, error);
    }

    /// <summary>
    /// Sends the stored UserName and PassWord. channel comes from CHANNEL_ID, and version is
    /// included, unlike the register form.
    /// </summary>
    public void YHTLogin()
    {
        Debuger.Log("TelveVoSDK.Login ");
        WWWForm form = new WWWForm();
        form.AddField("username", this.UserName);
        form.AddField("password", LormeVelConstant.getRSAString(this.PassWord, PassportConstant.publicKey, PassportConstant.modulus));
        form.AddField("appid", PassportConstant.APPID);
        form.AddField("mac", PlatformMgr.PluginGetUUID());
        form.AddField("type", string.Empty + (int)PassportConstant.REQUEST_TYPE.YHT_LOGIN);
        form.AddField("channel", PassportConstant.CHANNEL_ID);
        form.AddField("logintype", "0");
        form.AddField("ostype", PassportConstant.ostype);
        form.AddField("noservlist", "0");
        form.AddField("version", PassportConstant.VERSION_ID);

        GameObject go = GameObject.Find("PassportLogin");
        if (go == null)
        {
            go = new GameObject("PassportLogin");
        }
        

        TelveVoSDKHelper helper = go.AddComponent<TelveVoSDKHelper>();
        helper.PassportLogin(form, this);
    }

    /// <summary>
    /// plb is non-null only when success is true, because the helper passes null on network or
    /// status failure.
    /// </summary>
    public void PassportLoginCallBack(bool success, PassportLoginBack plb, string errorcode)
    {
        Debuger.Log("TelveVoSDK.PassportLoginCallBack " + success + " " + errorcode);
        if (success)
        {
            // The list is rebuilt from the reply. Right after this callback returns,
            // TelveVoSDKHelper.LoginCallBack writes plb.Username into m_ServerList.userName, and
            // that write depends on this assignment having made the list non-null.
            GameLogic.m_ServerList = new ServerList(plb.Srvlist, plb.Recom, plb.Username, plb.Sign, plb.Time);
            ServerList sl = GameLogic.m_ServerList;
            SDKManager.getInstance().SDKLoginSuccess(plb.Username);


            Debuger.Log(string.Format("[TelveVoSDK][PassportLoginCallBack]token:{0}", sl.token));
            Debuger.Log(string.Format("[TelveVoSDK][PassportLoginCallBack]userName:{0}", sl.userName));
            Debuger.Log(string.Format("[TelveVoSDK][PassportLoginCallBack]time:{0}", sl.time));
            
            
            // An empty token or user name only shows an alert, and the login is still reported as
            // a success below.
            if (String.IsNullOrEmpty(sl.token))
            {
                NGUIApi.ShowAlert(string.Empty, string.Format("[TelveVoSDK][PassportGetServerListCallBack]token:{0}", sl.token), TextConstant.GetValue(TextConstantName.BTN_COMFIRM));
            }

            if (string.IsNullOrEmpty(sl.userName))
            {
                NGUIApi.ShowAlert(string.Empty, string.Format("[TelveVoSDK][PassportGetServerListCallBack]userName:{0}", sl.userName), TextConstant.GetValue(TextConstantName.BTN_COMFIRM));
            }

            SDKHandler.OnSdkLogin(success, this.UserName, this.PassWord, errorcode, Done);
        }
        else
        {
            GameLogic.m_ServerList = null;
            Debuger.LogError("TelveVoSDK.PassportLoginCallBack " + errorcode);
            SDKHandler.OnSdkLogin(success, this.UserName, this.PassWord, errorcode, Done);
        }
    }

    /// <summary>
    /// Sends a login that uses the sid as user name with an empty password, and LOGIN_TYPE in place
    /// of "0". It returns false without sending when sid is null or empty. It returns true once the
    /// request has started, not when the login succeeds.
    /// </summary>
    public bool YHTLogin2ndVerify(string sid, string sdkVersion = "", string expansion = "")
    {
        Debuger.Log("YHTLoginIOS sid" + sid);
        if (String.IsNullOrEmpty(sid))
        {
            Debuger.LogError("TelveVoSDK.YHTLoginIOS Empty sid");
            return false;
        }

        // The sid is kept in the shared PassportConstant.CHANNEL_SID field as well as being sent.
        PassportConstant.CHANNEL_SID = sid;
        Debuger.Log("APPID" + PassportConstant.APPID);

        WWWForm form = new WWWForm();

        form.AddField("username", sid);

        form.AddField("password", string.Empty);

        form.AddField("appid", PassportConstant.APPID);

        form.AddField("mac", PlatformMgr.PluginGetUUID());

        form.AddField("type", string.Empty + (int)PassportConstant.REQUEST_TYPE.YHT_LOGIN);

        form.AddField("channel", PassportConstant.CHANNEL_ID);

        form.AddField("logintype", PassportConstant.LOGIN_TYPE);

        form.AddField("ostype", PassportConstant.ostype + string.Empty);

        form.AddField("noservlist", "0");

        form.AddField("version", PassportConstant.VERSION_ID);
        Debuger.Log("mac=" + PlatformMgr.PluginGetUUID() + "...");

        //扩展字段
        if (sdkVersion != string.Empty)
        {
            form.AddField("sdkversion", sdkVersion);
        }
        if (expansion != string.Empty)
        {
            form.AddField("expansion", expansion);
        }
        if (PassportConstant.deviceToken != string.Empty)
        {
            form.AddField("apnsID", PassportConstant.deviceToken);
            Debuger.Log("apnsID"+ PassportConstant.deviceToken);
        }

        // This path does not set UserName, PassWord or Done. PassportLoginCallBack therefore
        // reports with values left by an earlier Login, or with their defaults.
        GameObject go = new GameObject("PassportLogin");

        TelveVoSDKHelper helper = go.AddComponent<TelveVoSDKHelper>();
        helper.PassportLogin(form, this);
        return true;
    }

    /// <summary>
    /// 获取服务器列表
    /// </summary>
    /// <param name="username"></param>
    /// <returns></returns>
    public bool YHTGetSeverList(string username)
    {
        // Returns false without sending when username is null or empty. The answer arrives in
        // PassportGetServerListCallBack.
        if (String.IsNullOrEmpty(username))
        {
            Debuger.LogError("TelveVoSDK.YHTLoginIOS Empty username:" + username);
            return false;
        }

        // This form carries only appid, type, version and username, with no mac, channel or
        // ostype.
        WWWForm form = new WWWForm();

        form.AddField("appid", PassportConstant.APPID);

        form.AddField("type", string.Empty + (int)PassportConstant.REQUEST_TYPE.YHT_SERVERLIST);

        form.AddField("version", PassportConstant.VERSION_ID);

        form.AddField("username", username);

        GameObject go = new GameObject("PassportSeverList");

        TelveVoSDKHelper helper = go.AddComponent<TelveVoSDKHelper>();
        helper.PassportGetSeverList(form, this);

        return true;
    }

    /// <summary>
    /// 版本更新
    /// </summary>
    public bool YHTVersionUpdate()
    {
        Debuger.Log("[CG][TelveVoSDK][YHTVersionUpdate]start");
        WWWForm form = new WWWForm();
        form.AddField("appid", PassportConstant.APPID);//应用id
        form.AddField("mac", PlatformMgr.PluginGetUUID());//唯一识别码
        form.AddField("type", string.Empty + (int)PassportConstant.REQUEST_TYPE.YHT_DOWNLOADLIST);//参数类型
        form.AddField("channel", PassportConstant.CHANNEL_ID);//渠道id
        form.AddField("version", PassportConstant.VERSION_ID);//版本id
        form.AddField("ostype", PassportConstant.ostype);//操作系统

        GameObject go = new GameObject("PassportVersionUpdate");
        TelveVoSDKHelper helper = go.AddComponent<TelveVoSDKHelper>();
        helper.PassportVersionUpdate(form, this);
        // The handler is set in the same call that starts the coroutine, and the helper first
        // checks the timeout in a later frame's Update, so the handler is always attached before
        // any check.
        helper.TelveVoSDKTimeOutEvent = VersionUpdateDownloadTimeOutEventHandler;
        Debuger.Log("[CG][TelveVoSDK][YHTVersionUpdate]end");
        return true;
    }

    /// <summary>
    /// 销毁版本更新临时对象
    /// </summary>
    private static void DestroyPassprotVersionUpdate()
    {
        // GameObject.Find returns one active object with this name. If several version update
        // requests are pending, only one object is removed per call.
        GameObject go = GameObject.Find("PassportVersionUpdate");
        if (go != null)
        {
            UnityEngine.Object.Destroy(go);
            // This only clears the local variable; the object itself is removed by Destroy at the
            // end of the frame.
            go = null;
        }
    }

    /// <summary>
    /// 更新下载超时事件
    /// </summary>
    private void VersionUpdateDownloadTimeOutEventHandler() 
    {
        // The helper calls this handler and then destroys its own object, so reaching the second
        // destroy here through Find is harmless if the object is already marked.
        SDKHandler.OnSdkVersionUpdate(false, "Version Update Download TimeOut 15 Seconds");
        DestroyPassprotVersionUpdate();
    }

    /// <summary>
    /// 版本更新返回
    /// </summary>
    /// <param name="success"></param>
    /// <param name="pvub"></param>
    /// <param name="errorcode"></param>
    public void PassportVersionUpdateCallBack(bool success, PassportVersionUpdateBack pvub, string errorcode)
    {
        Debuger.Log("TelveVoSDK.PassportVersionUpdateCallBack " + success + " " + errorcode);
        if (success)
        {
            // pvub is non-null on success, because the helper only passes a parsed entity when
            // ParseXmlToEntity returned true.
            GameLogic.m_VersionUpdateModel = new VersionUpdateModel(pvub);
        }
        else
        {
            // A failure clears the model and shows an alert before SDKHandler is told. errorcode
            // is either the WWW error or "ParseXmlToEntity Error".
            GameLogic.m_VersionUpdateModel = null;
            Debuger.Log("TelveVoSDK.PassportVersionUpdateCallBack " + errorcode);
            NGUIApi.ShowAlert(string.Empty, "TelveVoSDK.PassportServerCallBack failed ", TextConstant.GetValue(TextConstantName.BTN_COMFIRM));
        }
        SDKHandler.OnSdkVersionUpdate(success, errorcode);
        DestroyPassprotVersionUpdate();
    }
}
