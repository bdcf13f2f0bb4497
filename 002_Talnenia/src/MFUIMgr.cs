/*
 * Unity component that holds the single MFUIManager and exposes it through static calls. MFAwake
 * stores the instance, creates the manager and keeps the object across scene loads; MFOnDestroy
 * disposes the manager and clears both references. Ids whose quotient by 100000 is 401 are decoded
 * into UIData and opened through OpenUI(UIData); other ids go to OpenUI(uint).
 */
using System;
using UnityEngine;
using Assets.Scripts.Game.Soul;

public class MFUIMgr : MFMonoBehaviour
{
	public MFUIMgr()
	{
	}

	private MFUIManager mMFUImanager;

	private static MFUIMgr s_Instance = null;

	public static MFUIMgr GetInstance()
	{
		return s_Instance;
	}

	protected override void MFAwake()
	{
		base.MFAwake();
		s_Instance = this;
		mMFUImanager = new MFUIManager();
		DontDestroyOnLoad(base.gameObject);
	}

	protected override void MFOnDestroy()
	{
		base.MFOnDestroy();
		DestoryAllUI();
		mMFUImanager = null;
		s_Instance = null;
	}

	public static bool OpenUIPanel(uint fullId)
	{
		// Returns false before MFAwake has run or after the object is destroyed.
		if (s_Instance == null)
		{
			return false;
		}
		return s_Instance.OpenPanel(fullId);
	}

	/// <summary>
	/// Opens the panel like OpenUIPanel(fullId); for a 401SSSTT id the user data travels on the
	/// panel's UIData.
	/// </summary>
	public static bool OpenUIPanel(uint fullId, object userData)
	{
		if (s_Instance == null || s_Instance.mMFUImanager == null)
		{
			return false;
		}
		if (fullId / 100000 == 401)
		{
			UIData data = GetUIData(fullId);
			data.Userdata = userData;
			return s_Instance.mMFUImanager.OpenUI(data);
		}
		return s_Instance.OpenPanel(fullId);
	}

	public static UIData GetUIData(uint fullId)
	{
		UIData uIData = new UIData();
		if (fullId / 100000 == 401)
		{
			// The last five digits split into a system id and a two-digit tab: 40112305 gives
			// 12305, so SysId 123 and TabId 5. Any other id yields a UIData with neither set.
			uint num = fullId % 100000;
			uIData.SysId = num / 100;
			uIData.TabId = num % 100;
		}
		return uIData;
	}

	public static bool CloseUIPanel(uint fullId)
	{
		if (s_Instance == null)
		{
			return false;
		}
		return s_Instance.mMFUImanager.CloseUI(fullId);
	}

	public bool IsActive(uint uiid)
	{
		return mMFUImanager.IsOpen(uiid);
	}

	public bool IsFullScreenUIActive()
	{
		return mMFUImanager.HasFullScreenUI();
	}

	public bool IsUIPressed()
	{
		if (mMFUImanager.HasUIOpened())
		{
			return true;
		}
		return false;
	}

	public void DestoryAllUI()
	{
		if (mMFUImanager != null)
		{
			// Passing true stops per-form dispose errors from being logged during shutdown.
			mMFUImanager.Dispose(true);
		}
		mMFUImanager = null;
	}

	private bool OpenPanel(uint fullid)
	{
		if (mMFUImanager == null)
		{
			return false;
		}
		if (fullid / 100000 == 401)
		{
			return mMFUImanager.OpenUI(GetUIData(fullid));
		}
		// Only Sucess counts; PermissionDenied, TargetNotFound and Other all become false.
		return mMFUImanager.OpenUI(fullid) == MFUIManager.OpenUIResult.Sucess;
	}

	public static MFUIFormBase GetMFUI(uint uiid)
	{
		// Requires a live instance, since s_Instance is dereferenced without a check.
		return s_Instance.mMFUImanager.GetMFUI(uiid);
	}

	public static void CloseAllUI()
	{
		MFItemOP.CloseAll();
		s_Instance.mMFUImanager.CloseAllUI();
	}

	public static void ShowHUDTips(TipsBase tb)
	{
		s_Instance.mMFUImanager.ShowHUDTips(tb);
	}

	public static void Dispose()
	{
		try
		{
			// Unlike DestoryAllUI, this keeps the manager after disposing so forms can be opened
			// again, and errors are logged.
			MFItemOP.CloseAll();
			if (s_Instance.mMFUImanager != null)
			{
				s_Instance.mMFUImanager.Dispose();
			}
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
		}
	}
}
