/*
 * Runs the login camera animation step. Enter finds the scene's camera controller and login
 * animation manager by name, starts the camera animation and plays the role-selection sound.
 * IsOver polls the animation manager, and Exit drops both references. Enter must run before
 * IsOver, which otherwise dereferences null.
 */
using UnityEngine;
using Talnenia.Net;
using CommonLang;
using CommonAI;

public class LoginCameraSwitch
{
	private LoginAnimMgr mLoginAnimMgr = null;
	private CamController mCamController = null;

	// 构造函数
	public LoginCameraSwitch()
	{

	}

	public void Enter()
	{
		Debuger.Log("[CG][LoginCameraSwitchEvent][Init]start");

		mCamController = GameObject.Find("RL_CamController").GetComponent<CamController>();

		//获取场景脚本
		mLoginAnimMgr = LoginCommon.GetAnim<LoginAnimMgr>("RL_GoLogionAnimMgr");

		InitCameraAnim();
        LoginPlaySoundMgr loginsound = LoginAPI.GetLoginPlaySoundMgr();
        loginsound.PlaySelectRoleSound();
        

        Debuger.Log("[CG][LoginCameraSwitchEvent][Init]end");
	}

	void InitCameraAnim()
	{
		if (mLoginAnimMgr == null)
		{
			Debuger.LogError("[CG][LoginArtSystem][InitCameraAnim]mLoginAnim is not exist!!!");
		}

        mLoginAnimMgr.LoginCamAnimLogic();
	}

	public void Update()
	{

	}

	public bool IsOver()
	{
		return mLoginAnimMgr.LoginCamAnimUpdate();
	}

	public void Exit()
	{
		Debuger.Log("[CG][LoginCameraSwitchEvent][UnInit]start");

		mLoginAnimMgr = null;
		mCamController = null;


		Debuger.Log("[CG][LoginCameraSwitchEvent][UnInit]end");
	}

}
