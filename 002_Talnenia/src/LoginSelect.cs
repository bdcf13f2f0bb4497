/*
 * Handles the role-selection screen. Enter finds the scene's animation and finger-gesture
 * components, opens and initializes the select-role panel, and enables gestures. Exit undoes this
 * and drops the references, so it must only follow Enter.
 */
using UnityEngine;

/// <summary>
/// 选择职业界面
/// </summary>
public class LoginSelect
{
	public MFUISelectRoleTC mSelectRole;
	private LoginFGSwitch mLoginFGSwitch;

	public LoginAnimMgr mLoginAnimMgr;

	public LoginSelect ()
	{

	}

	public void Enter(){
		Debuger.Log("LoginSelect.Enter ");
		CamController camcontrol = LoginCommon.GetAnim<CamController>("RL_CamController");
		mLoginAnimMgr = LoginCommon.GetAnim<LoginAnimMgr>("RL_GoLogionAnimMgr");
		mLoginAnimMgr.EnableController();

		mLoginFGSwitch = LoginCommon.GetAnim<LoginFGSwitch>("LoginScene_FingerGestures");
		MFUIMgr.OpenUIPanel(1342439425u);
		// The `as` cast yields null if the panel has another type, and the next line then throws.
		mSelectRole = MFUIMgr.GetMFUI(1342439425u) as MFUISelectRoleTC;
		mSelectRole.InitSelectRole();
		mLoginFGSwitch.EnableFG();
	}

	public void Exit(){
		Debuger.Log("LoginSelect.Exit ");
		mLoginFGSwitch.DisEnableFG();
        mLoginAnimMgr.ClearLoginLogic();
		mSelectRole = null;
		mLoginFGSwitch = null;
		mLoginAnimMgr = null;
	}
}
