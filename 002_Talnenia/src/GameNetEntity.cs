/*
 * Owns the game-server session for one NetworkEntity and turns its callbacks into a status in
 * mGameNetType, which GameNetMgrEvent polls each frame. Enter looks up the selected server and
 * opens a NetModuleSession with this object as its handler. The connect callback marks the status
 * Connected and starts a heartbeat thread that keeps sending one shared request through
 * SendProtocol. Received protocols are not handled here but pushed onto the region entity's queue.
 * Quit stops the heartbeat, disposes the session and resets the status to Null, so a later Enter
 * starts from scratch.
 */
using System;
using Talnenia.Net;
using UnityEngine;
using CommonNetwork.Net;

public class GameNetEntity : INetWorkHandler {
	
	
	private NetworkEntity mNetworkEntity;
	private NetStatusCode _mGameNetType;
	
	private NetModuleSession _instance ;
	
	public GameNetEntity(NetworkEntity pe)
	{
		mNetworkEntity = pe;
		mGameNetType = NetStatusCode.Null;
	}
	
	public NetStatusCode mGameNetType
	{
		get { return _mGameNetType; }
		set { _mGameNetType = value; }
	}

	public void Dispose()
	{
		Quit();
		mNetworkEntity = null;
	}
	
	public bool Enter()
	{
		Debuger.Log("[CG][GameNetMgr][Enter]");
		// The status stays Busy until a callback reports otherwise; if the server list is missing
		// it also stays Busy, since only a failed open sets Unconnected.
		mGameNetType = NetStatusCode.Busy;
		
		if(GameLogic.m_ServerList == null)
		{
			return false;
		}
		
		ServerList.ServerInfo se = GameLogic.m_ServerList.getServerInfo(GameData.Instance.m_Data_LoginInfo.m_serverID);
		
		if(TryConnectGameServer(se.serverIp, se.serverPort))
		{
			return true;
		}
		
		mGameNetType = NetStatusCode.Unconnected;
		return false;
	}
	
	public void Update ()
	{
	}
	
	public void Quit()
	{
		Debuger.Log("[CG][GameNetMgr][Quit]");
		
		DisconnectGameServer();
		mGameNetType = NetStatusCode.Null;
	}
	
	public void RecvDataEventHandler(Protocol protocol)
	{
		if(protocol == null)
		{
			Debuger.LogWarning("Can NOT find corresponding protocol!");
		}
		else
		{
			// Message 4096 is only logged here; it is still queued like any other protocol.
			if(protocol.MessageId() == 4096)
			{
				Debuger.LogWarning("Recv MSG ID: NetConstant.MSG_ID_WrongVersionNotify !");
			}
			
			RegionEntity re = mNetworkEntity.mRegionEntity;
			re.PushProtocol(protocol);
		}
	}


	public void ConnectEventHandler(INetSession session)
	{
		Debuger.Log("GameNetEntity.ConnectEventHandler ");
		mGameNetType = NetStatusCode.Connected;
		
		StartHeartBeat();
	}
	
	public void DisconnectEventHandler(INetSession session)
	{
		Debuger.Log("GameNetEntity.DisconnectEventHandler ");
		mGameNetType = NetStatusCode.Unconnected;
	}
	
	public void ErrorEventHandler(int errorCode, Exception e)
	{
		Debuger.Log("GameNetEntity.ErrorEventHandler ");
		mGameNetType = NetStatusCode.Unconnected;
		if(e != null)Debug.LogException(e);
	}
	
	public void SendProtocol(Protocol protocol)
	{
		// Sends are dropped silently when there is no session or it is not connected, so callers
		// such as the heartbeat need no checks of their own.
		if(_instance==null)
		{
			return;
		}
		if(_instance._session == null || !_instance._session.IsConnected){
			return;
		}
		_instance._session.Send(protocol);
	}
	
	public NetModuleSession Session {
		get { return _instance; }
	}
	
	private bool TryConnectGameServer(string ip, int port)
	{
		Debuger.Log("GameNetEntity.TryConnectGameServer ");
		
		mGameNetType = NetStatusCode.Busy;
		_instance = new NetModuleSession(this);
		
		if(_instance.Open(ip, port))
		{
			Debuger.Log("TryConnectGameServer SUCCESS!");
			return true;
		}

		Debuger.LogError("TryConnectGameServer FAILED!");
		return false;
	}
	
	private void DisconnectGameServer()
	{
		Debuger.Log("GameNetEntity.DisconnectGameServer ");
		
		StopHeartBeat();
		Terminate();
	}
	

	public void Terminate() {
		Debuger.Log("GameNetEntity.Terminate");
		
		if (_instance != null) {
			try {
				_instance.Dispose();
				_instance = null;
			} catch (Exception e) {
				Debuger.LogWarning(e);
			} finally {
				_instance = null;
			}
		}
	}
	
	MFThread mMFThread = null;
	private void StartHeartBeat()
	{
		Debuger.Log("GameNetEntity.StartHeartBeat");
		// The null check keeps a second connect callback from starting a second heartbeat thread.
		if(mMFThread == null)
		{
			mMFThread = new MFThread(new ThreadHandle(Heart), 3000);
			mMFThread.StartThread();
		}
	}

	private void StopHeartBeat()
	{
		Debuger.Log("GameNetEntity.StopHeartBeat");
		if(mMFThread != null)
		{
			mMFThread.StopThread();
			mMFThread.Dispose();
			mMFThread = null;
		}
	}
	
	/// <summary>
	/// Being static, this one request object is shared by every beat of every instance.
	/// </summary>
	private static GameHeartBeatRequest hbr = new GameHeartBeatRequest();
	private void Heart()
	{
		SendProtocol( hbr );
	}
	
}
