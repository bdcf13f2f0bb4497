/// <summary>
/// Holds compile-time message IDs grouped into regions by system. Most are ushort, but the last six
/// are uint. The Help text lists command usage whose leading numbers match MSG_ID_RegionUISystem
/// (999) and MSG_ID_OptionsSystem (407). Its embedded CRLF and padding spaces are part of the
/// displayed layout.
/// </summary>
public class GSConstant
{
    #region 英雄系统
    public const ushort MSG_ID_CHARACTER = 401;
    #endregion

    #region 技能系统
    public const ushort MSG_ID_SKILL = 405;
    #endregion

    public const ushort MSG_ID_RECHARGE = 203;
    public const ushort MSG_ID_MALL = 209;

    public const ushort MSG_ID_VIP = 501;
    public const ushort MSG_ID_GoldExchange = 502;
    public const ushort MSG_ID_Physical = 503;



    #region 强化系统
    public const ushort MSG_ID_STRENGTHEN = 402;
    #endregion

    #region 活动系统
    public const ushort MSG_ID_ACTIVITY = 210;
    #endregion

    #region 神谕系统
    public const ushort MSG_ID_DIVINE = 202;
    #endregion

    #region 天赋系统
    public const ushort MSG_ID_BOOKPOWER = 212;
    #endregion

    #region 社交系统
    public const ushort MSG_ID_SOCIAL = 406;
    #endregion

    #region 调试系统
    public const ushort MSG_ID_RegionUISystem = 999;

    public const string Help =
        "   打开关闭UI图标:     999 [openfunid] [1/0]\r\n                                    返回登录界面:       407 logout\r\n                                ";

    #endregion

    public const ushort MSG_ID_OptionsSystem = 407;
    public const ushort MSG_ID_GuildSystem = 408;

    public const uint MSG_ID_StoreSystem = 990;
    public const uint MSG_ID_HonourShop = 991;
    public const uint MSG_ID_BattleSelect = 888;
    public const uint MSG_ID_BattleResult = 666;
    public const uint MSG_ID_AuctiinHouse = 998;
    public const uint MSG_ID_Region = 111;
}
