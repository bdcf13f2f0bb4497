/*
 * Integer message IDs for alerts, grouped into hex ranges by feature. The 0x100xx values cover
 * login, account and character creation, the 0x3xxxx values group per screen, and 0x40000 and
 * 0x60001 stand apart. UIAlertView.Init takes such an ID and returns it through MsgID, so a close
 * handler can tell which alert closed.
 */
using UnityEngine;

public class UIAlertConstant
{
    //通用提示信息
    public const int E_LOADING = 0;     //loading游戏
    /// <summary>
    /// 0x100xx covers network setup, login, registration and the server list.
    /// </summary>
    public const int E_NETINITFAILED        = 0x10000;
    public const int E_GUESTLOGINFAILED     = 0x10001;
    public const int E_LOGINFAILED          = 0x10002;
    public const int E_SERVERLIST           = 0x10003;
    public const int E_PASSWORDFAILED       = 0x10004;
    public const int E_REGISTFAILED         = 0x10005;
    /// <summary>
    /// 0x101xx covers the game network connection and character creation.
    /// </summary>
    public const int E_GAMENETINTOFiAILED   = 0x10100;
    public const int E_GAMENETINITFiAILED   = 0x10101;
    public const int E_GAMENETLOGINFiAILED  = 0x10102;
    public const int E_CHARACTERINITINFO    = 0x10103;
    public const int E_CRATECHARACTERFIAILED = 0x10104;
    public const int E_CharacterEquipment = 0x10105;
    public const int E_RANDNAMEFIAILED = 0x10106;
    /// <summary>
    /// 0x102xx covers input checks. The values are hex, so 0x10210 comes after 0x10209 and 0x1020A
    /// to 0x1020F are unused.
    /// </summary>
    public const int E_PASSWORDCOMFRIM      = 0x10201;
    public const int E_ACCOUNTNOTNULL       = 0x10202;
    public const int E_PASSWORDNOTNULL      = 0x10203;
    public const int E_RANDNAMENOTNULL      = 0x10204;
    public const int E_ACCOUNTDOWNLEN       = 0x10205;
    public const int E_ACCOUNTUPLEN			= 0x10206;
    public const int E_PASSWORDDOWNLEN      = 0x10207;
	public const int E_PASSWORDUPLEN        = 0x10208;
    public const int E_ACCOUNTNOTWORD       = 0x10209;
    public const int E_PASSWORDNOTWORD      = 0x10210;
    //FBUI
    public const int E_FBERROR              = 0x30001;
    public const int E_FBSDSHOP             = 0x30002;
    public const int E_FBENTERSHOP          = 0x30003;
    public const int E_FBSDATONCE           = 0x30004;
    public const int E_FBAWARDLISTSUCCESS   = 0x30005;
    public const int E_FBAWARDLISTFAILD     = 0x30006;
    public const int E_FBSDZERO             = 0x30007;
    public const int E_FBSDVIT              = 0x30008;

    //MAILUI
    public const int E_MAILDELETE = 0x30101;
    public const int E_MAILRETURN = 0x30102;

    //SkillUI
    public const int E_SKILLWSAHPOINT = 0x30601;
    /// <summary>
    /// This value falls in the 0x301xx range next to the mail IDs, not in the 0x306xx range of
    /// E_SKILLWSAHPOINT.
    /// </summary>
    public const int E_GEMUNLOCK      = 0x30103;

    //FriendUI
    public const int E_FRIEND_ADDENEMY = 0x30110;   //加敌人
    public const int E_FRIEND_TRACEENEMY = 0x30111; //取消敌人

    //ChatUI
    public const int E_CHATPARAM = 0x30201;
    public const int E_CHAT      = 0x30202;
    public const int E_SEACHFRIENDERROR = 0x30203;
    public const int E_CHATNOTSELFERROR = 0x30204;
    public const int E_CHATNOTONLEERROR = 0x30205;
    public const int E_CHATNOTMORETHANONE = 0x30206;


    //EquipmentUI
    public const int E_CHARACTERINFOERROR = 0x30301;

    //FightingPowerUI
    public const int E_FIGHTING_EXCHANGE_CONFIRM = 0x30401;
    public const int E_FIGHTING_CONVERT_CONFIRM = 0x30402;

    //PassUI
    public const int E_BUFFERACTIVE = 0x30503;
    public const int E_BUFFERREFRESH = 0x30504;

    public const int E_FREEREFRESH  = 0x30505;

    //robwargame
    public const int E_RWLBGIVEUPTASK = 0x40000;
    //rob ifdialog and stronghold
    public const int R_IFENTERSTRONGHOLD = 0x60001;
}
