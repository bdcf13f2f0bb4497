/*
 * Drives the login and registration flow and receives the SDK's results as an ISDKListener. Enter
 * either shows a bulletin panel once, while the current time falls inside the version-update
 * window, or starts a short coroutine that ends in OpenRegistPanel. OpenRegistPanel chooses
 * between SDK login, the local register panel, or a server panel. Register and Login pass requests
 * to the UserSystemMgr created in the constructor. That manager then calls back into
 * OnSdkRegister, OnSdkLogin and OnSdkServerList. Each failure callback shows an error and restarts
 * registration through GameLogic's QuitGame, QuitRegist and EnterRegist sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using JsonFx.Json;
using CommonUI.Node;

public class LoginRegistEntity : ISDKListener
{
	private UserSystemMgr mUserSystemMgr = null;
	/// <summary>
	/// Set once the bulletin panel has been opened, so later Enter calls skip it; it is cleared
	/// only by Dispose.
	/// </summary>
	private bool mIsOpenedBBS = false;

	public LoginRegistEntity ()
	{
		mUserSystemMgr = new UserSystemMgr();
		// Registers this object so the manager's results arrive at the On* callbacks below.
		mUserSystemMgr.SetListener(this);
	}

	public void Dispose ()
	{
		mUserSystemMgr = null;
		mIsOpenedBBS = false;
	}
	
	public void Enter ()
	{
		if (CheckIsOpenBBS())
		{
			MFUIMgr.OpenUIPanel(1342701569u);
			mIsOpenedBBS = true;
		}
		else
		{
			//进入
			GameSystem.GetInstance().StartCoroutine(delayShowSDKLoginUI());
		}

	}

	/// <summary>
	/// Runs on GameSystem's coroutine host because this class is not a MonoBehaviour. When an SDK
	/// login activity exists and the player has just logged out, it waits five end-of-frame points,
	/// then one more frame, before opening the panel.
	/// </summary>
	IEnumerator delayShowSDKLoginUI()
	{
		if(SDKManager.getInstance ().hasLoginSDKActivity () && GameLogic.bIsLogout)
		{
			for(int i=0; i != 5; ++i)
				yield return new UnityEngine.WaitForEndOfFrame();
		}
		yield return null;
		OpenRegistPanel();
	}

	/// <summary>
	/// With no server list or no user name yet, the player is not signed in, so this shows SDK
	/// login or the local register panel. Otherwise it goes straight to the SDK login panel or the
	/// user server panel.
	/// </summary>
	public void OpenRegistPanel ()
	{
		Debuger.Log("LoginRegistEntity.OpenRegistPanel ");
		if (GameLogic.m_ServerList == null || string.IsNullOrEmpty(GameLogic.m_ServerList.userName))
		{
			if (SDKManager.getInstance().hasLoginSDKActivity())
			{
				SDKManager.getInstance().SDKLogin(mUserSystemMgr.ServerListSDK);
			}
			else
			{
				if (MFUIMgr.OpenUIPanel(1342242817u))
				{
                    MFUIRegistPanel mFUIRegistPanel = (MFUIRegistPanel)MFUIMgr.GetMFUI(1342242817u);
					// Gives the panel this entity so its input can call Register and Login.
					mFUIRegistPanel.SetEntity(this);
				}
			}
		}
		else
		{
			if (SDKManager.getInstance().hasLoginSDKActivity())
		    {
				MFUIMgr.OpenUIPanel(1342767105u);
			}
			else
			{
				MFUIMgr.OpenUIPanel(1342373889u);
			}
		}
    }

	public void Quit ()
	{
		MFUIMgr.CloseUIPanel(1342242817u);
	}
	
	public void Register (string account, string pwd, string comfirpwd, string platform, string mac, DoneFinishHandler doneFinish = null)
	{
		Debuger.Log("[CG][LoginSystem][RegisterRequest] start");
		MFUIAlertManager.ShowLoadings(true, false, 10.0f, null);
		mUserSystemMgr.PCPlatform.Register(account, pwd, doneFinish);
		Debuger.Log("[CG][LoginSystem][RegisterRequest] end");
	}
	
	/// <summary>
	/// The 15 second loading overlay calls HandleLoginTimesUpCB when it times out. Game data is
	/// saved before the request is sent.
	/// </summary>
	public void Login (string account, string pwd, string mac, DoneFinishHandler finishLogin = null)
	{
		Debuger.Log("[CG][LoginSystem][LoginRequest] start");
		MFUIAlertManager.ShowLoadings(true, true, 15.0f, HandleLoginTimesUpCB);
		GameData.Instance.Save();
		mUserSystemMgr.PCPlatform.Login(account, pwd, finishLogin);
		Debuger.Log("[CG][LoginSystem][LoginRequest]end");
	}

	private void HandleLoginTimesUpCB()
	{
		Debuger.Log("[CG][LoginSystem][HandleLoginTimesUpCB]start");
		Debuger.Log("[CG][LoginSystem][HandleLoginTimesUpCB]end");
	}

	public void GetServerListRequest()
	{
		Debuger.Log("[CG][LoginSystem][GetServerListRequest]start");
		mUserSystemMgr.ServerListSDK.GetServerList(GameData.Instance.m_Data_LoginInfo.m_account);
		Debuger.Log("[CG][LoginSystem][GetServerListRequest]end");
	}

	/// <summary>
	/// The user name is stored as the account even when registration fails.
	/// </summary>
	public void OnSdkRegister(bool sucess, string username, string password, string error, DoneFinishHandler done = null)
	{
		Debuger.Log("LoginRegistEntity.OnSdkRegister start");
		GameData.Instance.m_Data_LoginInfo.m_account = username;
		MFUIAlertManager.ShowLoadings(false, false, 10.0f);
		Debuger.Log("LoginRegistEntity.OnSdkRegister is not iphone SDK");

		if (sucess)
		{
			GameData.Instance.m_Data_LoginInfo.m_pwd = password;
			// After a successful registration, this logs in at once with the new credentials,
			// including the stored mac.
			Login(
				GameData.Instance.m_Data_LoginInfo.m_account, 
				GameData.Instance.m_Data_LoginInfo.m_pwd, 
				GameData.Instance.m_Data_LoginInfo.m_mac
				);

			PlayerProfile.SaveUserInfo(GameData.Instance.m_Data_LoginInfo.m_account, GameData.Instance.m_Data_LoginInfo.m_pwd);
		}
		else
		{
			Debuger.LogWarning("LoginRegistEntity.OnSdkRegister  " + error);
			MFUIAlertManager.Instance.ShowAlert(string.Empty, error, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), HandleRegisterOrLoginCloseOk, false);
			// These three calls tear down the current state and re-enter registration. The same
			// sequence is used in every failure branch here.
			GameLogic.Instance.QuitGame();
			GameLogic.Instance.QuitRegist();
			GameLogic.Instance.EnterRegist(true, false);
		}
		Debuger.Log("[CG][LoginSystem][Register]end");
	}

	public void OnSdkLogin(bool sucess, string username, string password, string error, DoneFinishHandler done = null)
	{
		Debuger.Log("LoginRegistEntity.OnSdkLogin start");
		MFUIAlertManager.ShowLoadings(false, false, 10.0f);
		Debuger.Log("LoginRegistEntity.OnSdkLogin GameData.Instance.m_Data_LoginInfo.m_account:" + username);
		if (sucess)
		{
			
			
			PlayerProfile.SaveUserInfo(username, password);
			
			MFUIMgr.CloseAllUI();
			
			// Opens the same panels as the signed-in branch of OpenRegistPanel.
			if (SDKManager.getInstance ().hasLoginSDKActivity ()) 
			{
				MFUIMgr.OpenUIPanel(1342767105u);
			}
			else
			{
				MFUIMgr.OpenUIPanel(1342373889u);
			}
		}
		else
		{
			Debuger.LogError("LoginRegistEntity.OnSdkLogin " + error);
			MFUIAlertManager.Instance.ShowAlert(string.Empty, error, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), (MFAlertEventHandler)null, false);
			GameLogic.Instance.QuitGame();
			GameLogic.Instance.QuitRegist();
			GameLogic.Instance.EnterRegist(true, false);
		}
		Debuger.Log("LoginRegistEntity.OnSdkLogin end");
	}

	public void OnSdkServerList(bool sucess, string error)
	{
		Debuger.Log("LoginRegistEntity.OnSdkServerList start");
		if (sucess)
		{
			// Sends the event to the SDK login panel if it is still alive. Otherwise it goes to
			// the user server panel, and if neither is open the list is not forwarded.
			MFUISDKLoginPanel mFUISDKLoginPanel = (MFUISDKLoginPanel)MFUIMgr.GetMFUI(1342767105u);
			if (mFUISDKLoginPanel != null && !mFUISDKLoginPanel.IsDispose)
			{
				mFUISDKLoginPanel.HandleServerListEvent();
			}
			else
			{
				MFUIUserServerPanel mFUIUserServerPanel = (MFUIUserServerPanel)MFUIMgr.GetMFUI(1342373889u);
				if( mFUIUserServerPanel != null && !mFUIUserServerPanel.IsDispose )
				{
					mFUIUserServerPanel.HandleServerListEvent();
				}
			}
 			
		}
		else
		{
			MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.SERVER_LIST_ERROR));
			MFUIMgr.CloseUIPanel(1342373889u);
			GameLogic.Instance.QuitGame();
			GameLogic.Instance.QuitRegist();
			GameLogic.Instance.EnterRegist(true, false);
		}
		Debuger.Log("LoginRegistEntity.OnSdkServerList end");
	}

	public void OnSdkVersionUpdate(bool sucess, string error)
	{
	}

	private void HandleRegisterOrLoginCloseOk(MFUIAlertViewNew sender)
	{
		Debuger.Log("[CG][LoginSystem][HandleRegisterOrLoginCloseOk]start");
		Debuger.Log("[CG][LoginSystem][HandleRegisterOrLoginCloseOk]end");
	}

	/// <summary>
	/// Measures seconds from 1970-01-01 using the local clock, not UTC.
	/// </summary>
	private double GetNowSeconds()
	{
		DateTime beijing = DateTime.Now;
		DateTime dt = new DateTime(1970, 1, 1);
		TimeSpan span = beijing.Subtract(dt);
		double ret = span.TotalSeconds;
		return ret;

	}

	//检查是否打开论坛界面
	private bool CheckIsOpenBBS()
	{
		bool ret = false;

		//比较当前时间、活动开始时间，活动结束时间
		double nowTime = GetNowSeconds();
		// Each difference must exceed 0.00001. For example, start=100, end=200, now=150 gives 50,
		// 50 and 100, so the result is true. A zero start and end fails the third test.
		ret = NotZero(nowTime - GameLogic.m_VersionUpdateModel.mStartTime) && NotZero(GameLogic.m_VersionUpdateModel.mEndTime - nowTime) && NotZero(GameLogic.m_VersionUpdateModel.mEndTime - GameLogic.m_VersionUpdateModel.mStartTime);
		ret = ret && !mIsOpenedBBS;
		return ret;
	}

	private bool NotZero(double p)
	{
		double DELTA = 0.00001;
		return p - DELTA > 0;
	}
}
