/*
 * Game-state singleton for the login and registration screen of the GameLogicEntity state machine.
 * On Enter it prepares the camera, animation and sound, then hands over to the entity's
 * LoginRegistEntity. On Exit it closes the register panel through Quit. SetInit and SetBackToLogin
 * must be called before the state is entered, because Init reads both flags and then clears them.
 */
using UnityEngine;

public class LoginRegistEvent : State<GameLogicEntity>
{
	static private LoginRegistEvent self;
    bool mIsInit = false;
    bool mIsBackToLogin = false;

	public LoginRegistEvent ()
	{
	
	}
	
	/// <summary>
	/// Creates the single instance on first call and returns it on every call after that.
	/// </summary>
	public static LoginRegistEvent g_Instance ()
	{
		if (self == null) {
			self = new LoginRegistEvent ();
		}
		return self;
	}

	protected override void Enter(GameLogicEntity pe){
		Debuger.Log("[CG][LoginRegistEvent][Enter]start");
		Init();
		// Init runs first so the scene and base panel are ready before the entity opens login
		// panels.
		pe.mLoginRegistEntity.Enter();
		Debuger.Log("[CG][LoginRegistEvent][Enter]end");
	}

	protected override void Execute(GameLogicEntity pe){

	}

	protected override void Exit(GameLogicEntity pe){
		Debuger.Log("[CG][LoginRegistEvent][Exit]start");
		pe.mLoginRegistEntity.Quit();
		UnInit();
		Debuger.Log("[CG][LoginRegistEvent][Exit]end");

	}

    public void SetInit(bool isInit)
    {
        mIsInit = isInit;
    }

    public void SetBackToLogin(bool isBackToLogin)
    {
        mIsBackToLogin = isBackToLogin;
    }

	private void Init(){
		Debuger.Log("[CG][LoginRegistEvent][Init]start");
		CamController camcontrol = LoginCommon.GetAnim<CamController>("RL_CamController");
		LoginAnimMgr rlcontrol = LoginCommon.GetAnim<LoginAnimMgr>("RL_GoLogionAnimMgr");
		// The first-entry path runs only when neither flag is set. Setting mIsInit alone skips all
		// camera and animation resets.
		if (!mIsInit && !mIsBackToLogin)
		{
			NGUIApi.CloseUIPanel(524288u);
			LoginPlaySoundMgr loginPlaySoundMgr = LoginCommon.GetAnim<LoginPlaySoundMgr>("GoAudioMgr");
			if (!loginPlaySoundMgr.IsPlayLoginSound())
			{
				loginPlaySoundMgr.PlayLoginSound();
			}

			GameObject obj = GameObject.Find("zimu");
			if (obj != null)
			{
				obj.SetActive(false);
			}
			obj = null;

			camcontrol.OpenCamCG();
			camcontrol.ReSetCamCGTf();
			rlcontrol.InitLoginAnim();
		}

		// A return to login resets only the camera and animation, without sound or the other
		// first-entry steps.
		if (mIsBackToLogin)
		{
			camcontrol.OpenCamCG();
			camcontrol.ReSetCamCGTf();
			rlcontrol.InitLoginAnim();
		}

        // Both flags apply to one entry only.
        mIsInit = false;
        mIsBackToLogin = false;

		MFUIMgr.OpenUIPanel(1342177281u);
		Debuger.Log("[CG][LoginRegistEvent][Init]end");
	}
	
	private void UnInit(){

	}
}
