/*
 * A Unity component that works as a singleton and owns the single NetworkEntity for the whole
 * client. MFAwake records the instance, keeps the object alive across scene loads, and loads the
 * protocol type assembly and the protocol CSV table. MFStart creates and registers the entity.
 * Update pumps both the entity and NetModule every frame. EnterGame attaches a RegionEntity and
 * moves the entity's state machine into the game state, QuitGame reverses that, and SendProtocol
 * sends through whichever region is attached. Teardown is split: OnApplicationQuit disposes the
 * entity, and MFOnDestroy unloads the factory tables.
 */
using System;
using Talnenia.Net;
using CommonNetwork.Net;

using CommonLang.Protocol;

public class NetworkMgr : MFMonoBehaviour
{
    private NetworkEntity mNetworkEntity;

    private static NetworkMgr m_Instance = null;

    /// <summary>
    /// Returns the instance recorded in MFAwake, so it is null until that has run.
    /// </summary>
    public static NetworkMgr GetInstance()
    {
        return m_Instance;
    }

    public void EnterGame(RegionEntity ent)
    {
        Debuger.Log("NetworkMgr.EnterGame ");
        mNetworkEntity.mRegionEntity = ent;
        mNetworkEntity.GetFSM().ChangeState(GameNetMgrEvent.Instance());
    }

    public void QuitGame()
    {
        Debuger.Log("NetworkMgr.QuitGame ");
        // The state change happens while the region is still attached; the reference is cleared
        // only afterwards.
        mNetworkEntity.GetFSM().ChangeState(NoNetMgrEvent.Instance());
        mNetworkEntity.mRegionEntity = null;
    }

    public void SendProtocol(Protocol protocol)
    {
        // Protocols sent while no region is attached, before EnterGame or after QuitGame, are
        // dropped without any log.
        if (mNetworkEntity.mRegionEntity == null)
        {
            return;
        }
        mNetworkEntity.mRegionEntity.SendProtocol(protocol);
    }

    protected override void MFAwake()
    {
        base.MFAwake();
        Debuger.Log("Platform UNITY");
        m_Instance = this;
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        // loadProtocol caches the assembly that createProtocol scans. LoadCsv fills the
        // request/response tables from the protocol CSV.
        ProtocolFactory.loadProtocol();
        ProtocolFactory.LoadCsv();
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
        ProtocolFactory.UnloadCsv();
        ProtocolFactory.UnloadProtocal();
    }

    public NetworkEntity NetworkEntityInstance
    {
        get
        {
            return mNetworkEntity;
        }
    }

    protected override void MFStart()
    {
        // The guard keeps a repeated MFStart from creating and registering a second entity.
        if (mNetworkEntity == null)
        {
            mNetworkEntity = new NetworkEntity(gameObject.GetInstanceID(), gameObject);
            EntityManager.Instance().RegisterEntity(mNetworkEntity);
        }
    }

    void Update()
    {
        // This relies on MFStart having already created the entity.
        mNetworkEntity.Update();
        NetModule.Update();
    }

    void OnApplicationQuit()
    {
        if (null != mNetworkEntity)
        {
            EntityManager.Instance().RemoveEntity(mNetworkEntity);
            mNetworkEntity.Dispose();
            mNetworkEntity = null;
        }

        DEBUG.NETLog("OnApplicationQuit !");
    }


    public static float RealTimeSinceStartup()
    {
        return UnityEngine.Time.realtimeSinceStartup;
    }

    public static float DeltaTime()
    {
        return UnityEngine.Time.deltaTime;
    }

}
