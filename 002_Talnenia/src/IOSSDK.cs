/*
 * Abstract MonoBehaviour that implements ISDKBase. It holds a settable listener, leaves IsHaveUI
 * and ActiveUI to subclasses, and has virtual hooks that log a login success (with the sid) or a
 * login failure.
 */
using UnityEngine;
using System;
using CommonLang;
using Talnenia.Net;


public abstract class IOSSDK : MonoBehaviour, ISDKBase
{
    private ISDKListener _SDKHandler = null;

    public abstract bool IsHaveUI();
    public abstract void ActiveUI();

    public ISDKListener SDKHandler
    {
        get { return _SDKHandler; }
        set { _SDKHandler = value; }
    }

    public string GetError()
    {
        throw new NotImplementedException();
    }

    public void EnterSdk()
    {
    }

    public virtual void LoginSucess(string sid)
    {
        Debuger.Log("IOSSDK.LoginSucess" + sid);
    }

    public virtual void LoginFail()
    {
        Debuger.Log("loginFail");
    }

    /// <summary>
    /// The base version logs and then opens a UI panel through MFUIMgr with a fixed id; a subclass
    /// can override this.
    /// </summary>
    public virtual void ExitSdk()
    {
        Debuger.Log("OpenUIPanel : UI_ID_SDKBackPanel");
        MFUIMgr.OpenUIPanel(1342504961u);
    }
}
