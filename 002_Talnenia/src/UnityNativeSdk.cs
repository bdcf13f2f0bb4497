/*
 * A scene-persistent MonoBehaviour singleton that wraps native functions bound through
 * DllImport("__Internal"). Its outgoing methods call those functions. Its string-taking methods
 * store values in fields or in PassportConstant, or forward events into the game. SetExpansion and
 * SetSdkVersion save values that LoginSucess later packs into a Hashtable for SDKManager.Notify,
 * so they must run before LoginSucess for those values to be sent.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using CommonLang;

using System.Collections;
using Talnenia.Net;

/// <summary>
/// purpose:别持IOS平台sdk事件、接口调用
/// </summary>
public class UnityNativeSdk : MonoBehaviour
{

	/// <summary>
	/// Set by SetIap from a numeric string.
	/// </summary>
	public int isIap = 0;

    private static UnityNativeSdk _instance;
	private string mExpansion = string.Empty;
	private string mSdkVersion = string.Empty;
	/// <summary>
	/// Starts at -1 until logoutCallback stores the parsed flag.
	/// </summary>
	public int m_bShowUI = -1;

	[DllImport("__Internal")]
	private static extern void login();

	[DllImport("__Internal")]
	private static extern void pay(int money, string info);

	[DllImport("__Internal")]
	private static extern bool isUserCenter();

	[DllImport("__Internal")]
	private static extern void showUserCenter();

	[DllImport("__Internal")]
	private static extern void logout();

    [DllImport("__Internal")]
    private static extern void updateIpa(string updateUrl);

	[DllImport("__Internal")]
	private static extern void preparePay(string productId);

	[DllImport("__Internal")]
	private static extern void finishTransactionById(string transactionId);

	[DllImport("__Internal")]
	private static extern void openIap();

    public static UnityNativeSdk Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created on first access, and DontDestroyOnLoad keeps it alive across scene
                // loads.
                _instance = new GameObject("UnityNativeSdk").AddComponent<UnityNativeSdk>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    private bool mEnable = false;

    public void Enable(bool bEnable)
    {
        this.mEnable = bEnable;
    }

	public void SetIap(string iap)
	{
		// int.Parse throws FormatException on text that is not numeric.
		isIap = int.Parse (iap);
	}

    /// <summary>
    /// 初始化SDK
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// 第三方登录验证
    /// </summary>
    public void Login()
    {
		login ();
    }

    public void InitCallback()
    {
    }

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="money"></param>
    /// <param name="jsonParm"></param>
	public void Pay(int money, string jsonParm )
	{
		// Outside the iPhone player, for example in the editor, Pay does nothing.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Debug.Log("=============pay ");
			pay(money,jsonParm);
		}
	}

	/// <summary>
	/// 支付准备
	/// </summary>
	/// <param name="productId"></param>
	public void PreparePay(string productId)
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			preparePay(productId);
		}
	}

    public void LoginSucess(string sid)
    {
		Debuger.Log("UnityNativeSdk.LoginSucess " + sid);
		// These keys match what IOSSDKManager.Notify reads, and the funName "accountLogin" selects
		// its login branch.
		Hashtable table = new Hashtable();
		table.Add("funName", "accountLogin");
		table.Add("sid", sid);
		table.Add("expansion", mExpansion);
		table.Add("sdkVersion", mSdkVersion);
		SDKManager.getInstance().Notify(table);
    }
    
    public void LoginFail()
    {
		Debuger.Log("loginFail");
    }

    public void PayResult()
    {
		Debuger.Log("PayResult");
    }

    public void ExitSdk()
    {
		bool loginSceneOpen = false;
		// The null checks let this run before the game logic exists. It acts only while the login
		// state machine is in LoginRegistEvent.
		if(GameLogic.Instance != null && GameLogic.Instance.mLoginEventEntity != null){
			loginSceneOpen = GameLogic.Instance.mLoginEventEntity.GetFSM().CurrentState() is LoginRegistEvent;
		}
		if(loginSceneOpen){
			MFUIMgr.CloseAllUI();
			MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_SDKBackPanel);
		}
    }

	public void logoutCallback(string isShow)
	{
		m_bShowUI = int.Parse (isShow);
		// Logs out only when not in RegistScene and when SceneManager reports that a scene load is
		// allowed.
		if (GameLogic.CurrentScene != ESCENE.RegistScene && SceneManager.IsCanLoad())
		{
			GameLogic.Instance.LogoutGame();
		}
	}

	public void Logout(){
		logout ();
	}

	/// <summary>
	/// 是否有SDK账号中心接口
	/// </summary>
	public bool IsUserCenter()
	{
		return isUserCenter();
	}

	// 打开SDK账号中心
	public void ShowUserCenter()
	{
		showUserCenter();
	}

	/// <summary>
	/// Sets the channel identifier.
	/// </summary>
	/// <param name="channelId">Channel identifier.</param>
	public void SetChannelId(string channelId)
	{
		PassportConstant.CHANNEL_ID = channelId;
	}

	/// <summary>
	/// Sets the expansion.
	/// </summary>
	/// <param name="expansion">Expansion.</param>
	public void SetExpansion(string expansion)
	{
		Debug.Log ("==========expansion:" + expansion);
		mExpansion = expansion;
	}

	public void SetTransaction(string transactionReceipt) {
		string[] strs = new string[]{".shanggu3."};
		// Expects at least three parts around the separator literal: product id, receipt, and
		// transaction id. For example, "p1<sep>R<sep>T" gives "p1", "R" and "T". Fewer parts throw
		// IndexOutOfRangeException.
		string[] arr = transactionReceipt.Split(strs,System.StringSplitOptions.None);
		TransactionReceiptRequest request = new TransactionReceiptRequest();
		
		VIPSystem vipSystem = GameSystem.GetGameSystem<VIPSystem>();
		// The product id is turned into the game's package id through VIPSystem before the request
		// is sent.
		int productId = vipSystem.getPackageIdByAppProductId (arr [0]);
		request.productId = productId;
		request.receipt = arr [1];
		request.transactionId = arr[2];
		Talnenia.Net.NetModule.SendProtocol(request);
	}

    public void ShowToolBar()
    {
    }
	public void SetDeviceToken(string deviceToken)
	{
		PassportConstant.deviceToken = deviceToken;
	}

	public void SetSdkVersion(string sdkVersion)
	{
		mSdkVersion = sdkVersion;
	}

	public void SetLoginType(string loginType)
	{
		PassportConstant.LOGIN_TYPE = loginType;
	}

    IEnumerator StartLogo()
    {
        // Waits one frame, then shows the logo switch.
        yield return 2;
        LogoSwtichPreStart.GetInstance().ShowSwtichPreStart();
    }

    public void InitSucessCallback()
    {
    }

    public void UpdateIpa(string updateUrl)
    {
        updateIpa(updateUrl);
    }


	/// <summary>
	/// 通知ios结束交易
	/// </summary>
	public void FinishTransactionById(string transactionId)
	{
		finishTransactionById(transactionId);
	}

	/// <summary>
	/// 打开ios内购
	/// </summary>
	public void OpenIap()
	{
		openIap();
	}
}
