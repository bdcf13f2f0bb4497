
/*
 * Implements the iOS platform layer by overriding SDKManager and passing each call to the
 * UnityNativeSdk singleton. The base constructor stores the new object as the SDKManager instance,
 * so creating an IOSSDKManager makes it the one that getInstance returns. SDKLogin saves the
 * TelveVoSDK object and then starts the native login. On success, UnityNativeSdk.LoginSucess sends
 * a Hashtable back through Notify, which starts the second login check on that saved object.
 */
using System.Collections;
using System.Collections.Generic;

using System.Runtime.InteropServices;

public class IOSSDKManager : SDKManager
{
    public IOSSDKManager()
    {
        hasLoginActivity = true;
        hasPayActivity = true;

        UnityNativeSdk.Instance.Init();
    }

    public override void ShowUserCenter()
    {
        UnityNativeSdk.Instance.ShowUserCenter();
    }

    public override bool IsUserCenter()
    {
        return UnityNativeSdk.Instance.IsUserCenter();
    }

    public override void SDKLogin(TelveVoSDK _TelveVoSDK)
    {
        base.SDKLogin(_TelveVoSDK);
		UnityNativeSdk.Instance.Login();
    }

    public void LoginCallback(string sid)
    {
    }

    public override void Notify(Hashtable table)
    {
        // Adding string.Empty turns each value into a string, so a missing key becomes "" rather
        // than null.
        string funcName = table["funName"] + string.Empty;
        string sid = table["sid"] + string.Empty;
        string expansion = table["expansion"]+ string.Empty;
		string sdkVersion = string.Empty;
		if(table["sdkVersion"] != null) {
			sdkVersion = table["sdkVersion"]+ string.Empty;
		}
        switch(funcName) {
	        case "accountLogin":
	        	MFUIAlertManager.ShowLoadings(true, false, 10, null);
	            // Needs SDKLogin to have run first, because that call sets TelveVoSDK.
	            this.TelveVoSDK.YHTLogin2ndVerify(sid, sdkVersion,expansion);
	        break;
        }
    }

	/// <summary>
	/// The extension argument is ignored, and orderId becomes the second native pay argument.
	/// </summary>
	public override void OpenSDKPayUI(int money, string orderId, string extension)
	{
        Debuger.Log("Purchase");
		UnityNativeSdk.Instance.Pay(money, orderId);
	}

	[DllImport("__Internal")]
	private static extern void showToolBar();

    public override void ShowToolBar()
    {
        showToolBar();
    }

    static private Dictionary<string, int> jj;

    /// <summary>
    /// Only the URL is used; state is ignored.
    /// </summary>
    public override void GameLogicUpdate(string downloadURL, int state)
    {
        UnityNativeSdk.Instance.UpdateIpa(downloadURL);
    }
}
