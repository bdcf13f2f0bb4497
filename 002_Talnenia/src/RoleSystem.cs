/*
 * Game system for role creation and selection. It sends create-character, random-name and
 * account-verify requests, each with a loading indicator. HandleOnRecvData routes each response to
 * a handler that hides the indicator and acts on Opt(): closing panels, storing the random name
 * and raising OnRandomNameEvent, or asking LoginSystem for regions. Update drives a
 * LoginCameraSwitch until IsOver, then exits it and enters LoginSelect; a successful character
 * creation exits LoginSelect.
 */
using Talnenia.Net;


public class RoleSystem : GameSystemBase
{
	/// <summary>
	/// 当前选中副职业
	/// </summary>
	public byte CurrentRoleType;


	public delegate void RandomNameEventHandler();
	public event RandomNameEventHandler OnRandomNameEvent;
	public MFUISelectCacheData m_MFUISelectCacheData;

	public bool CurrentLock { get; set; }
	private LoginCameraSwitch mLoginCameraSwitch;
	private LoginSelect mLoginSelect;
	private void InitData()
	{
		m_MFUISelectCacheData = new MFUISelectCacheData();
	}

	private void ClearData()
	{
		m_MFUISelectCacheData = null;
	}

	public override void Init()
	{
		base.Init();
		InitData();
	}
	/// <summary>
	/// 协议处理
	/// </summary>
	/// <param name="protocol"></param>
	protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
	{
		switch (protocol.MessageId())
		{
			case Talnenia.Net.SC.CreateCharacterResponse.MsgID://创建角色返回
				HandleCreateCharacterResponse(protocol);
				break;
			case Talnenia.Net.SC.RandomNameResponse.MsgID://随机返回名字
				HandleRandomNameResponse(protocol);
				break;
			case Talnenia.Net.SC.AccountVerifyResponse.MsgID:
				HandleAccountVerifyResponse(protocol as Talnenia.Net.AccountVerifyResponse);
				break;
				
		}
	}
	public delegate void AccountVerifyEventHandler(string msg);
	public event AccountVerifyEventHandler OnAccountVerifyEvent;

	private void HandleCreateCharacterResponse(Talnenia.Net.Protocol protocol)
	{
		MFUIAlertManager.ShowLoadings(false, false, 10f);
        Talnenia.Net.CreateCharacterResponse response = (Talnenia.Net.CreateCharacterResponse)protocol;
		// Opt() 0 closes the registration panel and leaves the selection; 1 shows the server
		// message; any other value only hides the loading indicator.
		if(response.Opt() == 0)
		{
			MFUIMgr.CloseUIPanel(UI_ID.RegistUI);
            ExitLoginSelectEvent();
		}
		else if(response.Opt() == 1)
		{
			HerosPrompt.Prompt(response.message);
		}
	}

	private void HandleRandomNameResponse(Talnenia.Net.Protocol protocol)
	{
		MFUIAlertManager.ShowLoadings(false, false, 10f);
		Talnenia.Net.RandomNameResponse response = (Talnenia.Net.RandomNameResponse)protocol;
		if (response.Opt() == 0)
		{
			// The name is stored on GameData before the event fires, so subscribers read it from
			// m_Data_LoginInfo.m_randName.
			GameData.Instance.m_Data_LoginInfo.m_randName = response.name;
			if (OnRandomNameEvent != null)
			{
				OnRandomNameEvent();
			}
		}
		else
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.SELECTROLE_ROLENAME_FAILD), TextConstant.GetValue(TextConstantName.BTN_COMFIRM));
		}
	}

	private void HandleAccountVerifyResponse(Talnenia.Net.AccountVerifyResponse response)
	{
		MFUIAlertManager.ShowLoadings(false, false, 10f);
		switch(response.Opt())
		{
			case 0:
				MFUIMgr.CloseUIPanel(UI_ID.PopLogin);
				LoginSystem system = GameSystem.GetGameSystem<LoginSystem>();
				system.RegionRequest();
				break;
			case 1:
				// With Opt() 1, nothing is shown unless OnAccountVerifyEvent has a subscriber; the
				// message id is passed to it as a string.
				if(OnAccountVerifyEvent != null)
				{
					HerosPrompt.Prompt(response.message);
					OnAccountVerifyEvent(response.message.id.ToString());
				}
				break;
		}
	}
	protected override void Dispose()
	{
		ClearData();
		OnRandomNameEvent = null;
		base.Dispose();
	}

	protected override void Update()
	{
		base.Update();

		UpdateLoginCameraSwitch();
	}
	
	public void CreateCharacter(string name, byte _prof)
	{
		MFUIAlertManager.ShowLoadings(true, false, 10f);
		// Only prof 1 or 2 passes without a warning, but the request is sent either way.
		if(_prof != (byte)1 && _prof != (byte)2)
		{
			DEBUG.NETLogWarning("CreateCharacter Wrong Prof !");
		}
		Talnenia.Net.CreateCharacterRequest request = new Talnenia.Net.CreateCharacterRequest();
		request.name = name;
		request.prof = _prof;
		Talnenia.Net.NetModule.SendProtocol(request);
	}
	
	public void GetRandomName()
	{
		MFUIAlertManager.ShowLoadings(true, false, 10f);
		Talnenia.Net.RandomNameRequest request = new Talnenia.Net.RandomNameRequest();
		Talnenia.Net.NetModule.SendProtocol(request);
	}

	public void RequestAccountVerify(string account, string activateCode, int channel)
	{
		MFUIAlertManager.ShowLoadings(true, false, 10f);
		Talnenia.Net.AccountVerifyRequest request = new Talnenia.Net.AccountVerifyRequest();
		request.account = account;
		request.activateCode = activateCode;
		request.channel = channel;
		Talnenia.Net.NetModule.SendProtocol(request);
	}

	public void EnterLoginCameraSwitch()
	{
		// A second call while a switch is running does nothing; a new one can start only after
		// ExitLoginCameraSwitch clears the field.
		if (mLoginCameraSwitch == null)
		{
			mLoginCameraSwitch = new LoginCameraSwitch();
			mLoginCameraSwitch.Enter();
		}
	}
	
	private void UpdateLoginCameraSwitch()
	{
		if (mLoginCameraSwitch != null)
		{
			mLoginCameraSwitch.Update();
			if (mLoginCameraSwitch.IsOver())
			{
				// The camera switch is released before LoginSelect is entered. This check runs
				// every frame through the Update override.
				ExitLoginCameraSwitch();
				//大动画结束
				EnterLoginSelectEvent();
			}
		}
	}
	
	private void ExitLoginCameraSwitch()
	{
		if (mLoginCameraSwitch != null)
		{
			mLoginCameraSwitch.Exit();
			mLoginCameraSwitch = null;
		}
	}

	public void EnterLoginSelectEvent()
	{
		Debuger.Log("RoleSystem.EnterLoginSelectEvent ");
		
		if (mLoginSelect == null)
		{
			mLoginSelect = new LoginSelect();
			mLoginSelect.Enter();
		}
	}
	
	public void ExitLoginSelectEvent()
	{
		Debuger.Log("RoleSystem.ExitLoginSelectEvent ");
		
		MFUIMgr.CloseUIPanel(UI_ID.RegistUI);
		if (mLoginSelect != null)
		{
			mLoginSelect.Exit();
			mLoginSelect = null;
		}
	}

    /// <summary>
    /// 获取登录动画类
    /// </summary>
    /// <returns></returns>
    public LoginAnimMgr GetLoginAnim()
    {
        // mLoginSelect is non-null only between EnterLoginSelectEvent and ExitLoginSelectEvent, so
        // call this only in that window.
        return mLoginSelect.mLoginAnimMgr;
    }

	/// <summary>
	/// 选中边上职业时的角色逻辑
	/// </summary>
	public void SelectedRoleByType(FinishSlideHandler slideHandler)
	{
		// Needs an active LoginSelect. With no selected role, the callback runs at once so the
		// caller is not left waiting for a slide.
		if(mLoginSelect.mSelectRole == null)
		{
			if(slideHandler != null)
			{
				slideHandler();
			}
			return;
		}
		RoleSystem system = GameSystem.GetGameSystem<RoleSystem>();
		// Types 1 and 3 swap and 2 stays the same: for example, 1 becomes 3 before SwitchRoleInfo.
		// Any other value passes unchanged.
		switch(system.CurrentRoleType)
		{
			case 1:
				system.CurrentRoleType = 3;
				break;
			case 2:
				system.CurrentRoleType = 2;
				break;
			case 3:
				system.CurrentRoleType = 1;
				break;
			default:
				break;
		}
		mLoginSelect.mSelectRole.SwitchRoleInfo(system.CurrentRoleType, slideHandler, true);
	}

	public void SelectedRoleShowUI()
	{
		// Does nothing when no selection is active or no role is selected.
		if(mLoginSelect == null)
		{
			return;
		}
		if(mLoginSelect.mSelectRole != null)
		{
			mLoginSelect.mSelectRole.ShowObject();
		}
	}

}
