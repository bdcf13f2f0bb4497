/*
 * Shows a quick-entry login panel with a last-visited or recommended server, an enter button and a
 * switch-account button. Init, run from the constructor after the layout is loaded, fills the
 * server slot and starts a coroutine on the game system that requests the server list every 30
 * seconds; HandleServerListEvent refreshes the slot when a list arrives. Entering stores the
 * chosen server id and starts the game, while having no server sends the player to the server
 * list. Switching account clears the cached server list and opens the registration panel, and
 * UnInit, also run by Dispose, stops the coroutine.
 */
using System.Collections;
using Talnenia.Net;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;

public class MFUISDKLoginPanel : MFUIFormBase
{
	private const int REFRESH_INTERVAL = 30;

	private UECanvas lastLoginServer;

	private UERoot mRoot;

	private UETextButton btnSwitchAccount;

	private UETextButton btnLogin;

	private bool mHasFindCompment;

	private Coroutine refreshCoroutine;

	private ServerInfo serverInfo;

	public MFUISDKLoginPanel()
	{
		LoadFile();
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_SDKLoginPanel;
	}

	private void LoadFile()
	{
		mRoot = (UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_morendenglu.gui.xml") as UERoot);
		AddChild(mRoot);
		Init();
	}

	protected override void FindCompment()
	{
		lastLoginServer = mRoot.GetUI("xuanqu") as UECanvas;
		btnSwitchAccount = mRoot.GetUI("qiehuanzhanghao") as UETextButton;
		btnLogin = mRoot.GetUI("jinruyouxi") as UETextButton;
		mHasFindCompment = true;
	}

	public override void Init()
	{
		if (!mHasFindCompment)
		{
			FindCompment();
		}
		InitServer();
		btnLogin.OnTouchClick = onLogin;
		btnSwitchAccount.OnTouchClick = onSwitchAccount;
		refreshCoroutine = GameSystem.GetInstance().StartCoroutine(refreshServerList());
	}

	/// <summary>
	/// Requests the list immediately and then every 30 seconds without end; it runs on the game
	/// system object, so only the StopCoroutine call in UnInit ends it.
	/// </summary>
	private IEnumerator refreshServerList()
	{
		while (true)
		{
			GameLogic.Instance.mLoginEventEntity.mLoginRegistEntity.GetServerListRequest();
			yield return new WaitForSeconds(30f);
		}
	}

	public override void UnInit()
	{
		GameSystem.GetInstance().StopCoroutine(refreshCoroutine);
		btnSwitchAccount.OnTouchClick = null;
		btnLogin.OnTouchClick = null;
		lastLoginServer.OnTouchClick = null;
		btnSwitchAccount = null;
		btnLogin = null;
		lastLoginServer = null;
		mRoot = null;
	}

	public void HandleServerListEvent()
	{
		InitServer();
	}

	public override bool IsDynamicUI()
	{
		return true;
	}

	public override bool IsFullScreen()
	{
		return false;
	}

	protected override void CloseSelf()
	{
		MFUIMgr.CloseUIPanel(GetID());
	}

	public override void Dispose()
	{
		UnInit();
		base.Dispose();
	}

	private void onSwitchServer(DisplayNode sender)
	{
		CloseSelf();
		MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_UserServerPanel);
	}

	/// <summary>
	/// Server states 3 and 7 block entry with a maintenance tip. With no server picked, the player goes
	/// to the server list instead.
	/// </summary>
	private void onLogin(DisplayNode sender)
	{
		if (serverInfo != null)
		{
			if (serverInfo.state == 3 || serverInfo.state == 7)
			{
				MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.SERVER_MAINTENANCE));
				return;
			}
			GameData.Instance.m_Data_LoginInfo.m_serverID = serverInfo.id;
			GameLogic.Instance.QuitRegist();
			GameLogic.Instance.EnterGame();
		}
		else
		{
			onSwitchServer(null);
		}
	}

	private void onSwitchAccount(DisplayNode sender)
	{
		GameLogic.m_ServerList = null;
		GameLogic.Instance.mLoginEventEntity.mLoginRegistEntity.OpenRegistPanel();
	}

	/// <summary>
	/// Prefers the first visited server, then the first recommended one. serverInfo is reset first,
	/// so a response with both lists empty leaves it null and onLogin opens the server list. The
	/// switch-server button inside the slot is rebound on every refresh.
	/// </summary>
	private void InitServer()
	{
		MFUIServerItem serverItem = new MFUIServerItem();
		serverInfo = null;
		if (GameLogic.m_ServerListResponse.visitedServerList.Count > 0)
		{
			serverInfo = GameLogic.m_ServerListResponse.visitedServerList[0];
		}
		else if (GameLogic.m_ServerListResponse.RecommendServer.Count > 0)
		{
			serverInfo = GameLogic.m_ServerListResponse.RecommendServer[0];
		}
		if (serverInfo != null)
		{
			serverItem.Init(serverInfo.state, serverInfo.name, serverInfo.id, lastLoginServer);
		}
		else
		{
			serverItem.Init(lastLoginServer);
		}
		UETextButton switchServerButton = lastLoginServer.GetUI("btn_xuanqu") as UETextButton;
		switchServerButton.OnTouchClick = onSwitchServer;
	}
}
