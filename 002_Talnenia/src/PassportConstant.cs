using System;

/// <summary>
/// 通行证常量配置类
/// </summary>
public class PassportConstant
{
    /// <summary>
    /// Decimal string of the RSA public exponent, turned into bytes by LormeVelConstant.GetBytes.
    /// </summary>
    public const string publicKey = "65537";

    /// <summary>
    /// Modulus (decimal) of the passport's RSA key: the PASSPORT_MODULUS setting of ProjectSystem,
    /// else the key written here.
    /// </summary>
    public static string modulus
    {
        get
        {
            return ProjectSystem.GetSetting("PASSPORT_MODULUS") ??
        "9446975077577915259011074484362631336959847878979744841824112327212841217175239862620933003732561807083079816738401533735419657074389096559127020850161131";
        }
    }

    public const string ClientRegion = "CHN";

    /// <summary>
    /// 客户端手机类型
    /// </summary>
    public static int ostype
    {
        get
        {
                // Always 6, whatever the device.
                return 6;
        }
    }

    /** 29 版本验证 **/
    public const int MSG_ID_VersionVerify = 29;

    /** 1 注册 **/
    public const int MSG_ID_Rigister = 1;

    /** 2 登陆 **/
    public const int MSG_ID_Login = 2;

    /** 101 定区-serverlist **/
    public const int MSG_ID_GetServerList = 101;

    /** 15 用户名,昵称重名验证 **/
    public const int MSG_ID_AccountVerify = 15;

    /** 账户密码验证 **/
    public const int MSG_ID_PasswordVerify = 16;

    /** 3 密码修改 **/
    public const int MSG_ID_PasswordModify = 3;

    // 绑定手机
    public const int MSG_ID_PhoneBind = 23;

    // 找回密码
    public const int MSG_ID_PasswordRetrieve = 26;

    // 发送解除绑定验证码
    public const int MSG_ID_UnbindVerifyCodeRequest = 24;

    // 解绑手机
    public const int MSG_ID_PhoneUnbind = 25;

    /// <summary>
    /// Values of the passport form field "type": the request ids above.
    /// </summary>
    public enum REQUEST_TYPE
    {
        YHT_REG_MOBILE = MSG_ID_Rigister,
        YHT_LOGIN = MSG_ID_Login,
        YHT_SERVERLIST = MSG_ID_GetServerList,
        YHT_DOWNLOADLIST = MSG_ID_VersionVerify,
    }

    /// <summary>
    /// Defaults only. SDKPlugin.InitXMLConfig and the UnityNativeSdk setters overwrite these at run
    /// time.
    /// </summary>
    public static string CHANNEL_ID = "0";
    public static string VERSION_ID = "1400";
    public static string LOGIN_TYPE = "1";
    public static string APPID = "30";
    /// <summary>
    /// Stays empty unless something assigns it.
    /// </summary>
    public static string CHANNEL_SID = String.Empty;
    public static string deviceToken = String.Empty;
}
