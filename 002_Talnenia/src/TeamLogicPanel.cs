/*
 * Drives the team HUD and the context menus for teammates and nearby players. SetTeamList rebuilds
 * the team panel from the latest roster and works out isCaptain. SetMenu stores the menu kind in
 * mType and builds the button labels. A button press then goes through OnClickMenu and
 * SendMenuRequest to the handler for that kind, which acts on the role stored in
 * TeamSystem.roleId.
 */
using System;using System.Collections.Generic;
using UnityEngine;
using Talnenia.Net;
using CommonUI;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Sound;

public class TeamLogicPanel 
{
	TeamSystem mSystem;
	MFUITeamPanel mTeamPanel;
	/// <summary>
	/// Set by the last SetMenu call and read when a button is pressed, so a later SetMenu changes
	/// how a click on an earlier open menu is routed.
	/// </summary>
	TeamSystem.TEAMMEUN_TYPE mType;
	/// <summary>
	/// Recomputed on each non-empty SetTeamList; true only while the local player's roster entry
	/// has type 1.
	/// </summary>
	public bool isCaptain = false;
	private bool isTeam = false;
	public TeamLogicPanel(TeamSystem system)
	{
		mSystem = system;
	}

	//释放
	public void Dispose(){
		if (mTeamPanel != null) {
			mTeamPanel.RemoveFromParent(false);
			mTeamPanel.Dispose();
			mTeamPanel = null;
		}
	}

	//展示队伍信息
	public void SetTeamList(List<Talnenia.Net.TeamInfo> info)
	{
		// Each roster update throws away the old panel and builds a fresh one rather than patching
		// it.
		if (mTeamPanel != null) {
			mTeamPanel.RemoveFromParent(false);
			mTeamPanel.Dispose();
			mTeamPanel = null;
		}
		//队伍为0 退出队伍
		if (info.Count == 0) 
		{
			return;
		}
		//组队声音
		SoundManager.GetInstance().PlaySound("s_newmembers");
		mTeamPanel = new MFUITeamPanel();
		// The panel is attached before members are added. If there is no group layer, members are
		// still added to an unattached panel.
		JudgeScene();
		isCaptain = false;	
		for (int i = 0; i < info.Count; i ++) {		
			//判断是不是队长
			if (info[i].roleId ==GameData.Instance.m_Data_CharacterInfo.roleID && info[i].type == 1) {
				isCaptain = true;			
			}
			mTeamPanel.AddTeam(info[i]);
		}
	}

	//是否是主城
	void JudgeScene(){
		if (MFUIMainCityHUD.Instance.SetGroupLayer() != null) {
			MFUIMainCityHUD.Instance.SetGroupLayer().AddChild(mTeamPanel);  //组队位置设置			
		}
	}
	
	//展示菜单
	public void SetMenu(TeamSystem.TEAMMEUN_TYPE type)
	{
		mType = type;		
		List<string> list = new List<string>();
		// Each case's label order is the index contract with its handler. For CAPTAIN_CLICK_TEAM,
		// index 0 kicks and 1 transfers leadership, then private chat, view, add friend and
		// blacklist sit at 2 to 5.
		switch(type)
		{
		case TeamSystem.TEAMMEUN_TYPE.CAPTAIN_CLICK_SELF://队长点击自己
			list.Clear();
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_QUITTEAM));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_DISBANDTEAM));
			ShowMenu(list);
			break;
		case TeamSystem.TEAMMEUN_TYPE.CAPTAIN_CLICK_TEAM:
			list.Clear();
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_KICKTEAM));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_TRANSFERTEAM));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_PRV));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_SEACH));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_ADDFRIEND));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_ADDBLACKLIST));
			ShowMenu(list);
			break;
		case TeamSystem.TEAMMEUN_TYPE.TEAM_CLICK_TEAM:
			list.Clear();
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_PRV));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_SEACH));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_ADDFRIEND));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_ADDBLACKLIST));
			ShowMenu(list);
			break;					
		case TeamSystem.TEAMMEUN_TYPE.TEAM_CLICK_SELF:
			list.Clear();
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_QUITTEAM));
			ShowMenu(list);
			break;
		case TeamSystem.TEAMMEUN_TYPE.CLICK_PLAYER://点击世界内玩家
			list.Clear();			
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_PRV));
			// The team button appears when isTeam is false or isCaptain is true. When it is shown,
			// the six labels line up with indices 0 to 5 of ClickPlayer's first branch.
			if (isTeam) {
				if (isCaptain) {
					list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_TEAM));
				}
			}else{
				list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_TEAM));
			}					
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_LEARN));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_SEACH));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_ADDFRIEND));
			list.Add(TextConstant.GetValue(TextConstantName.BTNMENU_ADDBLACKLIST));
			ShowMenu(list);
			break;
		}
		
	}
	
	//展示菜单
	public void ShowMenu(List<string> list) {
		MFUIMenuPanel panel = null;
		if (panel == null) {
			panel = new MFUIMenuPanel();
		}
		// Nothing is shown when the HUD has no show layer; the new panel is then left unattached.
		DisplayNode showNode = MFUIMainCityHUD.Instance.GetShowLayer();
		if (showNode != null) {
			showNode.AddChild(panel);
			// The title is the target's name from TeamSystem.roleName. The menu reports clicks as
			// a byte index into list and closes through CloseMenu.
			panel.Init(list, OnClickMenu, CloseMenu, new Point2D(155.0f, 80.0f+86.0f), MFUIMenuPanel.MFUIMENU_TYPE.E_MENU_HAS_TITLE, mSystem.roleName);
		}
	}
	
	private void OnClickMenu(byte id, DisplayNode sender)  //点击菜单
	{
		SendMenuRequest(mType, id);
	}
	
	/// <summary>
	/// Removes and disposes whichever menu panel raised the close.
	/// </summary>
	private void CloseMenu(DisplayNode sender)
	{
		MFUIMenuPanel panel = (MFUIMenuPanel)sender;
		sender.RemoveFromParent(false);
		sender.Dispose();
		sender = null;
	}

	//发送请求
	private void SendMenuRequest(TeamSystem.TEAMMEUN_TYPE type,int id)
	{
		//展示面板菜单
		switch(type)
		{
		// Dispatch uses the mType saved in SetMenu, not the current roster, so a captain change
		// between opening and clicking still uses the old layout.
		case TeamSystem.TEAMMEUN_TYPE.CAPTAIN_CLICK_SELF://队长点击自己
			CaptainClickSelf(id);
			break;
		case TeamSystem.TEAMMEUN_TYPE.CAPTAIN_CLICK_TEAM://队长点击队员
			CaptainClickTeam(id);
			break;
		case TeamSystem.TEAMMEUN_TYPE.TEAM_CLICK_SELF://队员点击自己
			TeamClickSelf(id);
			break;
		case TeamSystem.TEAMMEUN_TYPE.TEAM_CLICK_TEAM://队员点击队伍
			TeamClickTeam(id);
			break;
		case TeamSystem.TEAMMEUN_TYPE.CLICK_PLAYER://点击世界内玩家
			ClickPlayer(id);
			break;
		}
	}

	//点击人物菜单回调
	void ClickPlayer(int index){
		// Tests the same flags SetMenu used for CLICK_PLAYER, read at click time. Index 1 here
		// sends a team application for the stored roleId.
		if (isCaptain || !isTeam) {
			switch (index) {				
				case 0:
					//聊天
			ChatSystem chat = GameSystem.GetGameSystem<ChatSystem>();
					chat.OpenPrivateChat(mSystem.roleId,mSystem.roleName);
					break;
				case 1:
					//队伍
					mSystem.TeamApplyRequest(mSystem.roleId);
					break;
				case 2:
					//切磋
					LearnSystem learnSys = GameSystem.GetGameSystem<LearnSystem>();
					learnSys.LearnSendInviteRequest(mSystem.roleId);
					break;
				case 3:
					//查看
					LookUpCharactorSystem look = GameSystem.GetGameSystem<LookUpCharactorSystem>();
					look.Look(mSystem.roleId,PANEL_TYPE.NONE);
					break;
				case 4:
					//加好友
					FriendsSystem friend = GameSystem.GetGameSystem<FriendsSystem> ();
					friend.AddFriendOrBlack(FriendsCommon.kFriendReqType.ADD_FRIEND_REQ, mSystem.roleId);
					break;
				case 5:
					//加黑名单
					FriendsSystem blackFriend = GameSystem.GetGameSystem<FriendsSystem> ();
					blackFriend.AddFriendOrBlack(FriendsCommon.kFriendReqType.ADD_BLACK_REQ, mSystem.roleId);
					break;
			}
		} else if (!isCaptain && isTeam) {
			switch (index) {				
				case 0:
					//聊天
			ChatSystem chat = GameSystem.GetGameSystem<ChatSystem>();
					chat.OpenPrivateChat(mSystem.roleId,mSystem.roleName);
					break;
				case 1:
					//查看
					LookUpCharactorSystem look = GameSystem.GetGameSystem<LookUpCharactorSystem>();
					look.Look(mSystem.roleId,PANEL_TYPE.NONE);
					break;
				case 2:
					//加好友
					FriendsSystem friend = GameSystem.GetGameSystem<FriendsSystem> ();
					friend.AddFriendOrBlack(FriendsCommon.kFriendReqType.ADD_FRIEND_REQ, mSystem.roleId);
					break;
				case 3:
					//加黑名单
					FriendsSystem blackFriend = GameSystem.GetGameSystem<FriendsSystem> ();
					blackFriend.AddFriendOrBlack(FriendsCommon.kFriendReqType.ADD_BLACK_REQ, mSystem.roleId);
					break;
			}
		}
	}
	
	//队长点击自己
	private void CaptainClickSelf(int id)
	{
		// Index 0 is quit, matching the first label; any other index disbands the team.
		if (id == 0) {//退出队伍
			mSystem.QuitTeamRequest();	
		} else {//解散队伍
			mSystem.DisbandTeamRequest();
		}
	}
	
	//队长点击队员
	private void CaptainClickTeam(int index)
	{
		switch(index){
			case 0:
				//踢出队伍
				mSystem.KickTeamRequest(mSystem.roleId);
				break;
			case 1:
				//移交队长
				mSystem.TransferTeamRequest(mSystem.roleId);
				break;
			case 2:
				//私聊
			ChatSystem chat = GameSystem.GetGameSystem<ChatSystem>();
				chat.OpenPrivateChat(mSystem.roleId,mSystem.roleName);
				break;
			case 3:
				//查看
				LookUpCharactorSystem look = GameSystem.GetGameSystem<LookUpCharactorSystem>();
				look.Look(mSystem.roleId,PANEL_TYPE.NONE);
				break;
			case 4:
				//加好友
			FriendsSystem friend = GameSystem.GetGameSystem<FriendsSystem> ();
				friend.AddFriendOrBlack(FriendsCommon.kFriendReqType.ADD_FRIEND_REQ, mSystem.roleId);
				break;
			case 5:
				//加黑名单
			FriendsSystem blackFriend = GameSystem.GetGameSystem<FriendsSystem> ();
				blackFriend.AddFriendOrBlack(FriendsCommon.kFriendReqType.ADD_BLACK_REQ, mSystem.roleId);
				break;
		}
	}
	
	//队员点击自己
	private void TeamClickSelf(int index)
	{
		// Only one label exists, so only index 0 acts and others are ignored.
		if (index == 0) {
			mSystem.QuitTeamRequest();	
		}
	}
	
	//队员点击队员
	private void TeamClickTeam(int index)
	{
		switch(index){			
			case 0:
				//私聊
				ChatSystem chat = GameSystem.GetGameSystem<ChatSystem>();
				chat.OpenPrivateChat(mSystem.roleId,mSystem.roleName);
				break;
			case 1:
				//查看
				LookUpCharactorSystem look = GameSystem.GetGameSystem<LookUpCharactorSystem>();
				look.Look(mSystem.roleId,PANEL_TYPE.NONE);
				break;
			case 2:
				//加好友
				FriendsSystem friend = GameSystem.GetGameSystem<FriendsSystem> ();
				friend.AddFriendOrBlack(FriendsCommon.kFriendReqType.ADD_FRIEND_REQ, mSystem.roleId);
				break;
			case 3:
				//加黑名单
				FriendsSystem blackFriend = GameSystem.GetGameSystem<FriendsSystem> ();
				blackFriend.AddFriendOrBlack(FriendsCommon.kFriendReqType.ADD_BLACK_REQ, mSystem.roleId);
				break;
		}
	}	
}
