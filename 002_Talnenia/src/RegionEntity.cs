/*
 * Region-side end of the game connection. Protocols pushed in by GameNetEntity are sorted under
 * m_MsgLock into chat, player-sync and general queues. Each Update, while the scene can load, the
 * chat and sync queues are handed to GameData whole, and only one general protocol is dispatched.
 * Dispatch reaches NetModule and GameSystem only while connected, a flag set by OnConnect and
 * cleared by OnDisConnect or Quit. Leaving routes the player back to role selection or logout.
 */
using Talnenia.Net;
using UnityEngine;
using System;
using System.Collections.Generic;
using CommonUI;
using JsonFx.Json;
using CommonUI.Node;

public class RegionEntity {
	public enum NetDisReasonCode 
	{
		Null = 0,
		Never_Connect=1,
		Connect_Dis = 2
	}
	public 	List<Protocol> m_MsgList = new List<Protocol>();
	public List<Protocol> m_MsgListChat = new List<Protocol>();
	public List<Protocol> m_MsgListSync = new List<Protocol>();
	public 	object m_MsgLock = new object();
	private bool m_bConnect = false;
	/// <summary>
	/// Stays Never_Connect until a connection that was up drops, so GameNetMgrEvent reconnects only
	/// after at least one successful connect.
	/// </summary>
	public NetDisReasonCode mNetDisReasonCode = NetDisReasonCode.Never_Connect;
	
	private GameNetEntity mGameNetEntity = null;

	public RegionEntity () {
	}
	
	
	
	public void Enter()
	{
		Debuger.Log("RegionEntity.Enter ");
		
		// 尝试连接游戏服务器
		NetworkMgr.GetInstance().EnterGame(this);

		// Reset after EnterGame so each region entry starts as never connected.
		mNetDisReasonCode = NetDisReasonCode.Never_Connect;
	}
	
	public void Update()
	{
		if(SceneManager.IsCanLoad() == false) return;

		LocalReciveProtocol();
		LocalReciveProtocolChat();
		LocalReciveProtocolSync();
	}
	
	public void Quit()
	{
		Debuger.Log("RegionEntity.Quit ");
		m_bConnect = false;
		mGameNetEntity = null;
		
		// 退出联网
		NetworkMgr.GetInstance().QuitGame();

		lock(m_MsgLock)
		{
			m_MsgList.Clear();
			m_MsgListChat.Clear();
			m_MsgListSync.Clear();
		}
	}
	
	public void OnConnect(GameNetEntity ent)
	{
		// GameNetMgrEvent calls this every frame while connected; the guard makes GameSystem's
		// connect event fire only once.
		if(m_bConnect) return;

		Debuger.Log("RegionEntity.OnConnect ");
		m_bConnect = true;
		mGameNetEntity = ent;
		
		GameSystem.ConnectEventHandler();//网络已连接

	}

	// 断线
	public void OnDisConnect()
	{
		if(m_bConnect == false) return;
		
		Debuger.Log("RegionEntity.OnDisConnect ");
		m_bConnect = false;
		mGameNetEntity = null;
		
		GameSystem.DisconnectEventHandler();
		
		mNetDisReasonCode = NetDisReasonCode.Connect_Dis;
	
	}

	public void RecvDataEventHandler (Protocol protocol)
	{
		// This message is acted on even when not connected, so a forced logout still reaches the
		// player.
		if(protocol.MessageId()==4133)//退出登录
		{
			NetworkMgr.GetInstance().QuitGame();
			QuitGameNotify res=(QuitGameNotify)protocol;
			HerosPrompt.Prompt(res.message,OnOKClick);//强制退出
			
			return;
		}
		
		
		if(m_bConnect == false) return;
		
		NetModule.ReviceProtocol(protocol);
		GameSystem.RecvDataEventHandler( protocol );
		
	}
	
	
	public bool SendProtocol(Protocol protocol)
	{
		if(m_bConnect == false) return false;
		
		// Returns true once the protocol is passed on, even if GameNetEntity then drops it for
		// lack of a session.
		mGameNetEntity.SendProtocol(protocol);
		
		return true;
	}

	public void Leave(bool rightnow, string tip = "")
	{
		Debuger.Log("RegionEntity.Leave ");
		GuidePlayer.getInstance().Dispose();
		// 退出联网
		NetworkMgr.GetInstance().QuitGame();
		
		if(rightnow)
		{
			OnOKClick(null);
		}
		else
		{
			MFUIAlertManager.Instance.ShowAlert("", tip, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnOKClick, true);

		}
	}

	public bool IsAutoReconnect()
	{
		if(RegionAPI.IsBattle() && BattleAPI.Type == BattleType.PVP)
		{
			// 不能重连战场
			return false;
		}

		// Outside a region or battle, reconnection is allowed only on the registration scene.
		if(	RegionAPI.IsRegion() == false && 
		   	RegionAPI.IsBattle() == false &&
		    GameLogic.CurrentScene != ESCENE.RegistScene)
		{
			return false;
		}
		
		return true;
	}
	
	private void OnOKClick(DisplayNode sender)
	{
		Debuger.Log("RegionEntity.OnOKClick ");
		if(GameLogic.CurrentScene == ESCENE.RegistScene)
		{
			// 角色选择大厅

			RoleSystem rs = GameSystem.GetGameSystem<RoleSystem>();
			rs.ExitLoginSelectEvent();
			
			GameLogic.m_ServerList = null;
			GameLogic.Instance.QuitRegist();
			GameLogic.Instance.QuitMPQ();
			
			GameLogic.Instance.QuitGame();// 乱序无法ReenterState，手动退出
			GameLogic.Instance.EnterRegist(false, false);// 跳入手动退出会黑屏
		}
		else
		{
			GameLogic.Instance.LogoutGame();
		}
	}
	
	public void PushProtocol(Protocol protocol)
	{	
		lock(m_MsgLock)
		{
			switch(protocol.MessageId())
			{
			case (ushort)MsgID.SC_ChatMsg:
				m_MsgListChat.Add(protocol);
				break;
			case ProtocolID.MAP_PLAYER_SYNC_RESPONSE:
				m_MsgListSync.Add(protocol);
				break;
			default:
				m_MsgList.Add(protocol);
				break;
			}
		}
	}
	
	private void LocalReciveProtocol()
	{	
		// 接收普通消息
		lock(m_MsgLock)
		{
			if(m_MsgList.Count>0)
			{
				// 轮询服务端协议
				if(SceneManager.IsCanLoad() == false) return;
				
				// Only one general protocol is taken per Update, so a burst of N takes N frames;
				// the handler runs with m_MsgLock held, so pushes from other threads wait until it
				// returns.
				Protocol protocol= m_MsgList[0];
				
				m_MsgList.RemoveAt(0);
				RecvDataEventHandler(protocol);

			}
		}
	}
	// 接收聊天消息
	private void LocalReciveProtocolChat()
	{
		lock(m_MsgLock)
		{

			// The queue is cleared right after the handoff, so each chat protocol is passed to
			// GameData in exactly one call.
			if(m_MsgListChat.Count > 0)
			{
				GameData.Instance.PushChatContents(m_MsgListChat);
				m_MsgListChat.Clear();
			}
		}
	}
	// 接收高频消息
	private void LocalReciveProtocolSync()
	{
		lock(m_MsgLock)
		{
			if(m_MsgListSync.Count > 0)
			{
				GameData.Instance.PushSyncContents(m_MsgListSync);
				m_MsgListSync.Clear();
			}
		}
	}
}
