/*
 * ISDKBase implementation that holds the entered user name, password and a completion handler.
 * Login, Register and GetServerList are empty virtual methods a subclass can override. SDKHandler
 * is a plain settable listener.
 */
using System;

public class PCSDK : ISDKBase
{
    //PC版本存储当前输入的用户名
    public string UserName;
    public string PassWord;
    public DoneFinishHandler Done;
    private ISDKListener _SDKHandler = null;

    public virtual void Login(string username, string password, DoneFinishHandler done)
    {
    }

    public virtual void Register(string username, string password, DoneFinishHandler done)
    {
    }

    public virtual void GetServerList(string username)
    {
    }

    public string GetError()
    {
        throw new NotImplementedException();
    }

    public ISDKListener SDKHandler
    {
        get { return _SDKHandler; }
        set { _SDKHandler = value; }
    }
}
