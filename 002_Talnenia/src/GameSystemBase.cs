/*
 * Base for game subsystems. Every constructed instance is counted in mRef and kept in a static
 * list until Dispose removes it. Init logs and registers the system as a SceneManager listener
 * through InitEventHandler. The host drives it through Loop, OnApplicationPause and
 * OnApplicationQuit, which forward to the overridable Update, Pause and Dispose. The receive,
 * connect and disconnect event handlers forward to HandleOnRecvData, HandleOnConnect and
 * HandleOnDisconnect, which do nothing by default.
 */
using System.Collections.Generic;
using Talnenia.Net;
using UnityEngine;

public abstract class GameSystemBase : IOption, IScene
{
    public static int mRef = 0;
    static List<GameSystemBase> mReferenceList = new List<GameSystemBase>();

    protected GameSystemBase()
    {
        ++mRef;
        mReferenceList.Add(this);
    }

    public static string DumpGameSystemBaseList()
    {
        string text = string.Empty;
        // Walks from newest to oldest, writing one ToString per entry, each followed by CRLF.
        for (int i = mReferenceList.Count - 1; i >= 0; i--)
        {
            text += mReferenceList[i].Log();
            text += "\r\n";
        }

        return text;
    }

    //reference
    public string Log()
    {
        return ToString();
    }

    public virtual bool Command(string[] content)
    {
        return false;
    }

    public virtual void Init()
    {
        DEBUG.LogTracer(ToString() + " Init");
        InitEventHandler();
    }

    /// <summary>
    /// Undoes the constructor's bookkeeping and the Init registration, so an override must call
    /// base.Dispose or the instance stays in the static list.
    /// </summary>
    protected virtual void Dispose()
    {
        --mRef;
        mReferenceList.Remove(this);
        SceneManager.RemoveListen(this);
    }

    public virtual uint GetSysID()
    {
        return 0;
    }

    public virtual bool Open(UIData data, ref string errorcode)
    {
        errorcode = string.Empty;
        return false;
    }

    //Loop
    public void Loop()
    {
        Update();
    }

    public void OnApplicationPause()
    {
        Pause();
    }

    public void OnApplicationQuit()
    {
        Dispose();
    }
    //Loop over

    //Event handler
    protected virtual void InitEventHandler()
    {
        SceneManager.AddListener(this);
    }

    #region 提供给事件代理调用
    protected internal void RecvDataEventHandler(Protocol protocol)
    {
        HandleOnRecvData(protocol);
    }

    protected internal void ConnectEventHandler()
    {
        HandleOnConnect();
    }

    protected internal void DisconnectEventHandler()
    {
        HandleOnDisconnect();
    }

    protected internal void ErrorEventHandler(int errorCode)
    {

    }
    #endregion

    #region 实际继承到组件类的时候的事件回调
    protected virtual void Update()
    {

    }

    protected virtual void Pause()
    {

    }

    #region SceneManager 以及事件处理回调
    public virtual void HandleOnLeaveScene(SceneManager sender)
    {

    }

    public virtual void HandleOnEnterScene(SceneManager sender)
    { 
        
    }

    /// <summary>
    /// Signals done immediately with 1; overrides that do preparation work call done themselves
    /// when they finish.
    /// </summary>
    public virtual void HandlePrepareEnterScene(SceneManager sender, PrepareDone done)
    {
        done(this, 1);
    }

    public virtual void HandlePrepareLeaveScene(SceneManager sender, PrepareDone done)
    {
        done(this, 1);
    }
    #endregion

    //networking
    protected virtual void HandleOnConnect()
    {

    }

    protected virtual void HandleOnDisconnect()
    {

    }

    protected virtual void HandleOnRecvData(Protocol protocol)
    {

    }
    #endregion

    public virtual void OnOption()
    {
    }
}
