/*
 * Owns the client's team state and the traffic behind it. It sends team requests, turns server
 * replies into prompts or a refreshed roster, and records which nearby player was last touched.
 * OnCellIdled and OnCellSelected store that player in roleId and roleName, which TeamLogicPanel
 * reads for its menu actions and title. RequetTouchMenu shows a loading indicator and asks the
 * server for a menu, and the 4409 reply hides the indicator and opens the menu.
 */
using System;using System.Collections.Generic;
using UnityEngine;
using CommonUI;
using CommonUI.Node;
using CommonUI.Sound;
using Talnenia.Net;

public class TeamSystem : GameSystemBase,IRegionCellHandler
{
	public delegate void TouchMenuEventHandler(TouchMenuResponse response);
	/// <summary>
	/// Called for server-opened menus when touchFrom is not the right-click source; if it is unset,
	/// the reply opens nothing.
	/// </summary>
	public TouchMenuEventHandler OnTouchMenuHandler;
	
	public enum TEAMMEUN_TYPE
	{
		CAPTAIN_CLICK_SELF,//队长点击自己
		CAPTAIN_CLICK_TEAM,//队长点击队员
		TEAM_CLICK_SELF,//队员点击自己
		TEAM_CLICK_TEAM,//队员点击队员
		CLICK_PLAYER,//点击世界内玩家		
	}
	

	/// <summary>
	/// Target of the current menu; overwritten each time a player cell is idled on or selected.
	/// </summary>
	public long roleId;
	public string roleName = string.Empty;
	public List<TeamInfo> teamInfo = new List<TeamInfo>();//队伍成员
	public TeamLogicPanel mTeamLogicPanel;
	/// <summary>
	/// promptList, typeList and roleList hold pending invites by position. ShowApplyPrompt reads
	/// promptList[0], and ClearPrompt drops the first entry of the other two.
	/// </summary>
	public List<string> promptList = new List<string>();//请求消息 
	public List<byte> typeList = new List<byte>();//请求类型消息
	public List<long> roleList = new List<long>();//请求人id消息
	
	public TeamSystem()
	{
		
	}
	
	public override void Init()
	{
		// Created before base.Init and before this system is registered for region cell events.
		mTeamLogicPanel = new TeamLogicPanel(this);
		base.Init();
		RegionAPI.AddCellHandler(this);	
	}
	
	/// <summary>
	/// Drops the roster and tears down the panel but keeps the TeamLogicPanel object, so the next
	/// roster reply can rebuild it.
	/// </summary>
	protected override void HandleOnDisconnect()
	{
		teamInfo.Clear ();
		if (mTeamLogicPanel != null) {
			mTeamLogicPanel.Dispose();
		}
	}
	
	protected override void Dispose()
	{
		if (mTeamLogicPanel != null) {
			mTeamLogicPanel.Dispose();
			mTeamLogicPanel = null;
		}
		if (teamInfo != null) {
			teamInfo.Clear();
			teamInfo = null;
		}
		if (promptList != null) {
			promptList.Clear();
			promptList = null;
		}
		if (typeList != null) {
			typeList.Clear();
			typeList = null;
		}
		if (roleList != null) {
			roleList.Clear();
			roleList = null;
		}
		RegionAPI.RemoveCellHandler(this);
		base.Dispose();
	}
	
	public override void HandleOnEnterScene(SceneManager sender)
	{
		switch(sender.EnteringScene)
		{
		case ESCENE.Stage:
			
			break;
		case ESCENE.Region:		
			break;
		}
	}
	
	protected override void HandleOnRecvData(Protocol protocol)
	{
		// Cases other than 4409 cast directly to the class for their id, so a protocol carrying
		// that id but of another type throws.
		switch(protocol.MessageId())
		{
		case 4409:{
			TouchMenuResponse response = protocol as TouchMenuResponse;
			// Only an Opt() value of 0 opens a menu; other values just end the loading state
			// below.
			if (response.Opt() == 0) {	
				//客户端打开菜单

				if(response.touchFrom == (byte)kTouchFrom.kGameRoleSetRightClick)
				{
					DisplayNode showNode = MFUIMainCityHUD.Instance.GetShowLayer();
					MFPlayerMenu.ShowMFUIMenuPanel(showNode, response);
				}
				else if (OnTouchMenuHandler != null) 
				{// 服务器打开菜单
					OnTouchMenuHandler(response);
				} 		
			}
			// Hides the indicator shown by RequetTouchMenu, whatever the reply's outcome.
			MFUIAlertManager.ShowLoadings(false, false, 10, null);
			break;}			
		case 10241:{
			TeamApplyResponse applyRes = (TeamApplyResponse)protocol;
			HerosPrompt.Prompt(applyRes.messageTip, null, null, false);
            break;}
		case 10245:{
			AcceptTeamResponse rap = (AcceptTeamResponse)protocol;
			HerosPrompt.Prompt(rap.messageTip, null, null, false);
			break;}
		case 10247:{
			RefusalTeamResponse ref1 = (RefusalTeamResponse)protocol;
			HerosPrompt.Prompt(ref1.messageTip, null, null, false);
			break;}
		case 10249:{
			KickTeamResponse kickres = (KickTeamResponse)protocol;
			HerosPrompt.Prompt(kickres.messageTip, null, null, false);
			break;}
		case 10257:{
			DisbandTeamResponse disbandres = (DisbandTeamResponse)protocol;
			HerosPrompt.Prompt(disbandres.messageTip, null, null, false);
			break;}
		case 10259:{
			QuitTeamResponse quitres = (QuitTeamResponse)protocol;
			HerosPrompt.Prompt(quitres.messageTip, null, null, false);
			break;}
		case 10261:{
			TransferTeamResponse transferres = (TransferTeamResponse)protocol;
			HerosPrompt.Prompt(transferres.messageTip, null, null, false);
			break;}
		case 10263:
			TeamInfoResponse teamres = (TeamInfoResponse)protocol;
			// Example: with 2 members stored and a reply of 3, the group tab opens. Going from 3
			// to 2 leaves the tab as it is, and any reply of 0 closes it.
			int teamBefore = teamInfo.Count;
			teamInfo.Clear();
			teamInfo.AddRange(teamres.teamInfo);
			int teamAfter = teamres.teamInfo.Count;
			if(teamAfter > 0)
			{
				SoundManager.GetInstance().PlaySound("s_dissolution");
			}
			
			// Rebuilds the panel from teamInfo, including the empty case, which removes it.
			ShowTeamList();
			if (teamBefore < teamAfter) {
				MFUIMainCityHUD.Instance.ToggleGroupTab(true);
			}
			if (teamAfter  == 0) {
				MFUIMainCityHUD.Instance.ToggleGroupTab(false);
			}
			break;
		case 10243:
			TeamPromptResponse promptRes = (TeamPromptResponse)protocol;
			// Invites are refused automatically while the guide has not finished or the TeamInvite
			// option is off. Otherwise the player answers through OnClickOk or OnClickCanel.
			if (!GuidePlayer.getInstance ().isEnd() || !OptionsSystem.Option.TeamInvite)
			{
				//加入拒绝队伍协议
				RefusalTeamRequest();
			}
			else
			{
				HerosPrompt.Prompt(promptRes.messageTip, OnClickOk, OnClickCanel, false);
			}
	    break;
		}
	}

	public void ShowTeamList(){
		if (mTeamLogicPanel != null) {
			mTeamLogicPanel.SetTeamList(teamInfo);
		}
	}
	
	//邀请提示框
	public void ShowApplyPrompt() 
	{
		// Nothing is shown while no invite text is queued.
		if (promptList.Count > 0) {
			MFUIAlertManager.Instance.ShowAlert(string.Empty,promptList[0],
			                               TextConstant.GetValue(TextConstantName.BTN_AGREE),OnClickOk,
			                               TextConstant.GetValue(TextConstantName.BTN_REFUSE),OnClickCanel,
			                               null, false);
		}
	}

	void OnClickOk(MFUIAlertViewNew sender) 
	{
		// Uses the parameterless overload, so the request carries no type or id set here.
		AcceptTeamRequest();
	}

	void OnClickCanel(MFUIAlertViewNew sender) 
	{
		RefusalTeamRequest();
	}
	
	//清除邀请缓存
	public void ClearPrompt()
	{
		// Removes the head entries. List.RemoveAt throws ArgumentOutOfRangeException if either
		// list is empty, so call it only with an invite queued.
		typeList.RemoveAt(0);
		roleList.RemoveAt(0);
	}

	
	//向服务器发送申请组队
	public void TeamApplyRequest(long id)
	{
		TeamApplyRequest applyReq = new TeamApplyRequest();
		applyReq.id = id;
		NetModule.SendProtocol(applyReq);
	}
	
	//接受组队邀请
	public void AcceptTeamRequest(byte type,long id)
	{
		AcceptTeamRequest acceptReq = new AcceptTeamRequest();
		acceptReq.type = type;
		acceptReq.id = id;
		NetModule.SendProtocol(acceptReq);
	}

	//接受组队邀请
	public void AcceptTeamRequest()
	{
		AcceptTeamRequest acceptReq = new AcceptTeamRequest();
		NetModule.SendProtocol(acceptReq);
	}
	
	//拒绝组队邀请
	public void RefusalTeamRequest(byte type,long id)
	{
		RefusalTeamRequest refusalReq = new RefusalTeamRequest();
		refusalReq.type = type;
		refusalReq.id = id;
		NetModule.SendProtocol(refusalReq);
	}

	//拒绝组队邀请
	public void RefusalTeamRequest()
	{
		RefusalTeamRequest refusalReq = new RefusalTeamRequest();
		NetModule.SendProtocol(refusalReq);
	}
	
	//队长踢出队员
	public void KickTeamRequest(long id)
	{
		KickTeamRequest kickReq = new KickTeamRequest();
		kickReq.id = id;
		NetModule.SendProtocol(kickReq);
	}
	
	//队长解散
	public void DisbandTeamRequest()
	{
		DisbandTeamRequest  disbandreq = new DisbandTeamRequest();
		NetModule.SendProtocol(disbandreq);
	}
	
	//退出队伍
	public void QuitTeamRequest()
	{
		QuitTeamRequest quit = new QuitTeamRequest();
		NetModule.SendProtocol(quit);
	}
	
	//队长移交
	public void TransferTeamRequest(long id)
	{
		TransferTeamRequest transferReq = new TransferTeamRequest();
		transferReq.id = id;
		NetModule.SendProtocol(transferReq);
	}
	
	#region IRegionCellHandler implementacja
	public void OnCellIdled (IRegionData data, Vector3 target)
	{
		Vector3 p0 = RegionAPI.GetPlayer().GetRoot().transform.position;
	}
	
	public bool OnCellIdled(IRegionData data,IRegionData target) 
	{		
		{
			if (target is RSyncPlayerCell)
			{
				// Distance from the local player to the touched player is measured in world units,
				// and only a distance under 5 sends a menu request.
				Vector3 p0 = RegionAPI.GetPlayer().GetRoot().transform.position;
				Vector3 p1 = target.GetRoot().transform.position;
				
				RSyncPlayerCell player = (RSyncPlayerCell)target;
				// Stored even when the player is too far away, so later menu actions use this
				// target.
				roleId = player.GetID();	
				roleName = player.GetName();
				
				if (Vector3.Distance(p0, p1) < 5.0f)
				{
					RequetTouchMenu(kTouchFrom.kGameWorld, roleId);
				}
				
				// Returns true for any player cell, near or far; other cells return false.
				return true;
			}
		}
		return false;
	}
	
	public void RequetTouchMenu(kTouchFrom fromType,long roleId)
	{	
		//添加条件，添加转发菜单请求
		if (roleId == GameData.Instance.m_Data_CharacterInfo.roleID) 
		{
			return;
		}
		MFUIAlertManager.ShowLoadings(true,false,10,null);	
		TouchMenuRequest reqApply = new TouchMenuRequest();
		reqApply.touchFrom = (byte)fromType;
		reqApply.roleId = roleId;
		NetModule.SendProtocol(reqApply);
		
	}
	/// <summary>
	/// Records the selected player as the menu target but opens no menu, and returns false for
	/// every cell.
	/// </summary>
	public bool OnCellSelected (IRegionData target)
	{
		Vector3 p0 = RegionAPI.GetPlayer().GetRoot().transform.position;
		Vector3 p1 = target.GetRoot().transform.position;

		if (target is RSyncPlayerCell)
		{
			RSyncPlayerCell player = (RSyncPlayerCell)target;
			roleId = player.GetID();
			roleName = player.GetName();

			if (Vector3.Distance(p0, p1) < 5.0f)
			{
			}
		}
		return false;	
	}
	
	public void OnCellCreate (IRegionData data)
	{
		
	}
	
	public void OnCellDestroy (IRegionData data)
	{
		
	}
	
	public void OnCellEnter (IRegionData data)
	{
		
	}
	
	public void OnCellQuit (IRegionData data)
	{
		
	}
	
	public void OnNavigateCancel (IRegionData data)
	{
		
	}
	#endregion
}
