/// <summary>
/// Holds a long list of public static string fields, each set to a string literal that repeats the
/// field's own name character for character, with the single exception of BTNMENU_REMOVEFRIEND,
/// which holds "BTNMENU_CANCELFRIEND". The class has no methods and no instance state, so callers
/// read the fields directly through the type name. The runtime's type initializer assigns every
/// field once, before the first access. No field refers to another, so declaration order carries no
/// meaning. Because the fields are neither const nor readonly, any code can replace a value at run
/// time, and every later reader then sees the replacement.
/// </summary>
public class TextConstantName
{
    /// <summary>
    /// DEALY_TIME_TIPS holds exactly the text "DEALY_TIME_TIPS". String == in C# is ordinal and
    /// case-sensitive, so only a string with that exact spelling and casing compares equal to it.
    /// </summary>
    public static string DEALY_TIME_TIPS = "DEALY_TIME_TIPS";
    /// <summary>
    /// ZDLJIA and ZDLJIAN differ only by the trailing N. A test such as StartsWith("ZDLJIA") is
    /// therefore true for both values, and only a full equality check tells the two apart.
    /// </summary>
    public static string ZDLJIA = "ZDLJIA";//+
    public static string ZDLJIAN = "ZDLJIAN";//-
    public static string JS_WU = "JS_WU";

    /// <summary>
    /// 物件栏位显示
    /// </summary>
    public static string EQUIP_WEAPON_STRING = "EQUIP_WEAPON_STRING";
    /// <summary>
    /// Each EQUIP_*_STRING field is its own static slot. The six values share the EQUIP_ prefix and
    /// the _STRING suffix, but no two are equal, so a dictionary keyed by these strings keeps six
    /// separate entries.
    /// </summary>
    public static string EQUIP_AMOUR_STRING = "EQUIP_AMOUR_STRING";
    public static string EQUIP_GLOVE_STRING = "EQUIP_GLOVE_STRING";
    public static string EQUIP_SHOE_STRING = "EQUIP_SHOE_STRING";
    public static string EQUIP_NECK_STRING = "EQUIP_NECK_STRING";
    public static string EQUIP_RING_STRING = "EQUIP_RING_STRING";

    /// <summary>
    /// These fields are static but not const. They therefore cannot serve as case labels in a
    /// switch statement, as attribute arguments or as default parameter values, and code that
    /// branches on them has to use if/else with == or string.Equals.
    /// </summary>
    public static string BTN_COMFIRM = "BTN_COMFIRM";
    public static string BTN_CANCEL = "BTN_CANCEL";
    public static string BTN_AGREE = "BTN_AGREE";
    public static string BTN_REFUSE = "BTN_REFUSE";
    public static string BTN_RECONNECT = "BTN_RECONNECT";
    public static string BTN_NOCARE = "BTN_NOCARE";

    /// <summary>
    /// Editing a literal on the right changes what every reader receives. Renaming the field on the
    /// left leaves the value untouched: renaming HBTS_JBBZ still yields the text "HBTS_JBBZ" unless
    /// the literal is edited too.
    /// </summary>
    public static string PROPERTY_KEY_ERROR = "PROPERTY_KEY_ERROR";
    public static string HBTS_JBBZ = "HBTS_JBBZ";
    public static string HBTS_ZSBBZ = "HBTS_ZSBBZ";
    public static string JSSX_FORMAT = "JSSX_FORMAT";
    public static string PVP_COOLING = "PVP_COOLING";
    public static string PVP_FLEE = "PVP_FLEE";
    public static string PVP_RESETMATCH = "PVP_RESETMATCH";
    public static string FASHION_RENEW_DAY = "FASHION_RENEW_DAY";
    public static string FASHION_RENEW_FOREVER = "FASHION_RENEW_FOREVER";
    public static string FASHION_RENEW_LEVEL = "FASHION_RENEW_LEVEL";

    /// <summary>
    /// Other assemblies read these static fields at run time rather than copying the text in at
    /// compile time, as they would for a const. An edit to a value here reaches those callers
    /// without their being rebuilt.
    /// </summary>
    public static string BTNMENU_LEARN = "BTNMENU_LEARN";
    public static string BTNMENU_PRV = "BTNMENU_PRV";
    public static string BTNMENU_TEAM = "BTNMENU_TEAM";
    public static string BTNMENU_SEACH = "BTNMENU_SEACH";
    public static string BTNMENU_ADDFRIEND = "BTNMENU_ADDFRIEND";
    /// <summary>
    /// This is the one field in the class whose value differs from its name: it holds
    /// "BTNMENU_CANCELFRIEND". Any consumer that matches on the text receives that value. No other
    /// field here holds the same string.
    /// </summary>
    public static string BTNMENU_REMOVEFRIEND = "BTNMENU_CANCELFRIEND";
    public static string BTNMENU_ADDBLACKLIST = "BTNMENU_ADDBLACKLIST";
    public static string BTNMENU_QUITTEAM = "BTNMENU_QUITTEAM";
    public static string BTNMENU_DISBANDTEAM = "BTNMENU_DISBANDTEAM";
    public static string BTNMENU_KICKTEAM = "BTNMENU_KICKTEAM";
    public static string BTNMENU_TRANSFERTEAM = "BTNMENU_TRANSFERTEAM";

    public static string MATERIAL_SHOP = "MATERIAL_SHOP";
    public static string MATERIAL_LEVEL = "MATERIAL_LEVEL";
    public static string WAY_GET = "WAY_GET";
    public static string ZBXX_ZY = "ZBXX_ZY";
    public static string ZBXX_BW = "ZBXX_BW";
    public static string ZBXX_DJ = "ZBXX_DJ";
    public static string ZBXX_WXQ = "ZBXX_WXQ";
    /// <summary>
    /// "ZBXX_JCSX" is a prefix of "ZBXX_JCSXMB", so StartsWith("ZBXX_JCSX") is true for both of
    /// these fields. Only exact equality separates them.
    /// </summary>
    public static string ZBXX_JCSXMB = "ZBXX_JCSXMB";
    public static string ZBXX_JCSX = "ZBXX_JCSX";
    public static string ZBXX_BDZT_WBD = "ZBXX_BDZT_WBD";
    public static string ZBXX_BDZT_YBD = "ZBXX_BDZT_YBD";
    public static string ZBXX_BDZT_HDBD = "ZBXX_BDZT_HDBD";
    public static string ZBXX_XZFJ = "ZBXX_XZFJ";
    public static string STAR = "STAR";

    public static string STRENGTHEN_PROP = "STRENGTHEN_PROP";
    public static string STRENGTHEN_PROP2 = "STRENGTHEN_PROP2";
    public static string COMPOUND = "COMPOUND";
    public static string NOT_INLAY = "NOT_INLAY";
    public static string NOT_EQUIP = "NOT_EQUIP";
    public static string SELECTRUNE = "SELECTRUNE";
    public static string DISCHARGE = "DISCHARGE";
    public static string DEBLOCKING_CONDITION = "DEBLOCKING_CONDITION";
    public static string DISCHARGE_PROMPT = "DISCHARGE_PROMPT";

    /// <summary>
    /// UPGRADE_PROMPT and UPGRADE_LEVEL_PROMPT share only the leading "UPGRADE_" and the trailing
    /// "_PROMPT". They never compare equal, and the same holds for the GEM_ and COMPOUND_ prompt
    /// pairs.
    /// </summary>
    public static string GEM_UPGRADE_PROMPT = "GEM_UPGRADE_PROMPT";
    public static string GEM_COMPOUND_PROMPT = "GEM_COMPOUND_PROMPT";


    public static string UPGRADE_LEVEL_PROMPT = "UPGRADE_LEVEL_PROMPT";
    public static string COMPOUND_LEVEL_PROMPT = "COMPOUND_LEVEL_PROMPT";
    public static string UPGRADE_PROMPT = "UPGRADE_PROMPT";
    public static string SOPHION_PROMPT = "SOPHION_PROMPT";
    public static string BAPTIZE_OPEN = "BAPTIZE_OPEN";
    public static string BAPTIZE_CONSUME = "BAPTIZE_CONSUME";
    public static string LOCK_FULL_PROMPT = "LOCK_FULL_PROMPT";

    public static string PROMPT_BIPTIZE_DIAMOND_PROP = "PROMPT_BIPTIZE_DIAMOND_PROP";
    public static string PROMPT_BIPTIZE_GOLD = "PROMPT_BIPTIZE_GOLD";
    public static string PROMPT_BIPTIZE_DIMAND = "PROMPT_BIPTIZE_DIMAND";
    public static string BIPTIZE_PROPERTY = "BIPTIZE_PROPERTY";
    public static string REFINE_PROPERTY = "REFINE_PROPERTY";
    public static string NO_SHOW_NUMERICAL = "NO_SHOW_NUMERICAL";
    public static string MULTIPLE = "MULTIPLE";

    /// <summary>
    /// LINE_FEED holds the nine letters "LINE_FEED", not a newline character. Concatenating the
    /// field itself into a message inserts that word, not a line break.
    /// </summary>
    public static string LINE_FEED = "LINE_FEED";
    public static string CLICK_ADD_EQUIP = "CLICK_ADD_EQUIP";
    public static string RECEIVEAWARDS = "RECEIVEAWARDS";
    public static string GOALACHIEVEMENT = "GOALACHIEVEMENT";
    /// <summary>
    /// THOUSAND and ONE_HUNDRED_MILLION are strings, not numbers. THOUSAND holds "THOUSAND", so
    /// int.Parse on it throws a FormatException, and this class supplies no numeric factor.
    /// </summary>
    public static string THOUSAND = "THOUSAND";
    public static string ONE_HUNDRED_MILLION = "ONE_HUNDRED_MILLION";
    public static string NO_GET = "NO_GET";
    public static string HAS_GET = "HAS_GET";
    public static string HAS_EQUIP = "HAS_EQUIP";
    public static string CH_WZB = "CH_WZB";
    public static string BTN_BUY = "BTN_BUY";
    public static string BTN_RECHARGE = "BTN_RECHARGE";
    public static string BUY_PHYSICAL = "BUY_PHYSICAL";
    public static string INVENTORY_UNLOCK_SLOT_CONFIRM = "INVENTORY_UNLOCK_SLOT_CONFIRM";

    /// <summary>
    /// The type initializer fills the eight WJSH_ fields in textual order. Each is a fresh literal
    /// with no reference to another field, so reordering them changes no value.
    /// </summary>
    public static string WJSH_XL = "WJSH_XL";
    public static string WJSH_JD = "WJSH_JD";
    public static string WJSH_SYCS = "WJSH_SYCS";
    public static string WJSH_SXBF = "WJSH_SXBF";
    public static string WJSH_CZJD = "WJSH_CZJD";
    public static string WJSH_JS_BS = "WJSH_JS_BS";
    public static string WJSH_JS_FP = "WJSH_JS_FP";
    public static string WJSH_JS_FPQB = "WJSH_JS_FPQB";

    public static string REVIAL_TIME = "REVIAL_TIME";

    /// <summary>
    /// 公会创建
    /// </summary>
    public static string GUILD_CREATE_NULL = "GUILD_CREATE_NULL";
    /// <summary>
    /// Because the fields are not readonly, a statement such as TextConstantName.GUILD_OFFLINE =
    /// "X" anywhere in the program changes what every later read returns. The class does nothing to
    /// guard or synchronize such writes across threads.
    /// </summary>
    public static string GUILD_OFFLINE = "GUILD_OFFLINE";
    public static string GUILD_MENU_CHECKINFO = "GUILD_MENU_CHECKINFO";
    public static string GUILD_MENU_INVITETEAM = "GUILD_MENU_INVITETEAM";
    public static string GUILD_MENU_ADDFRIEDN = "GUILD_MENU_ADDFRIEDN";
    public static string GUILD_MENU_PRIVATECHAT = "GUILD_MENU_PRIVATECHAT";
    public static string GUILD_MENU_SENDMAIL = "GUILD_MENU_SENDMAIL";
    public static string GUILD_MENU_BATTLE = "GUILD_MENU_BATTLE";
    /// <summary>
    /// Sorted ordinally, the four phase values come out as GUILD_PHASE_DEPLEADER,
    /// GUILD_PHASE_ELITE, GUILD_PHASE_LEADER and GUILD_PHASE_MEMBER, because D &lt; E &lt; L &lt;
    /// M. Sorting by these strings gives alphabetical order and nothing more.
    /// </summary>
    public static string GUILD_PHASE_LEADER = "GUILD_PHASE_LEADER";
    public static string GUILD_PHASE_DEPLEADER = "GUILD_PHASE_DEPLEADER";
    public static string GUILD_PHASE_ELITE = "GUILD_PHASE_ELITE";
    public static string GUILD_PHASE_MEMBER = "GUILD_PHASE_MEMBER";
    public static string GUILD_NOTICE_DEFAULT = "GUILD_NOTICE_DEFAULT";
    public static string GUILD_AUDIT_LEADER = "GUILD_AUDIT_LEADER";
    public static string GUILD_AUDIT_OTHER = "GUILD_AUDIT_OTHER";
    public static string GUILD_KICK_MEMBER = "GUILD_KICK_MEMBER";
    public static string GUILD_EXIT = "GUILD_EXIT";
    public static string GUILD_MEMBER_LEVEL = "GUILD_MEMBER_LEVEL";
    public static string GUILD_TASK_ACCEPT = "GUILD_TASK_ACCEPT";
    public static string GUILD_TASK_SUBMIT = "GUILD_TASK_SUBMIT";
    public static string GUILD_TECH_NOTOPEN = "GUILD_TECH_NOTOPEN";
    public static string GUILD_TECH_ACTIVE = "GUILD_TECH_ACTIVE";
    public static string GUILD_TECH_NEED_LEVEL = "GUILD_TECH_NEED_LEVEL";
    public static string GUILD_TECH_LEVEL_TOP = "GUILD_TECH_LEVEL_TOP";
    public static string GUILD_LOG_CONTENT = "GUILD_LOG_CONTENT";
    public static string GUILD_FIGHT_MAX = "GUILD_FIGHT_MAX";
    public static string GUILD_FIGHT_MIN = "GUILD_FIGHT_MIN";
    public static string GUILD_FIGHT_SHOWSELF = "GUILD_FIGHT_SHOWSELF";
    public static string GUILD_FIGHT_SHOWOTHER = "GUILD_FIGHT_SHOWOTHER";

    /// <summary>
    /// HONOR_RANK_1000 holds text, not the number 1000. The digits are just characters in the
    /// value, and this class stores no threshold.
    /// </summary>
    public static string HONOR_RANK_UNRANK = "HONOR_RANK_UNRANK";
    public static string HONOR_RANK_1000 = "HONOR_RANK_1000";
    public static string HONOR_RANK_NULL = "HONOR_RANK_NULL";
    public static string HONOR_BATTLE1V1 = "HONOR_BATTLE1V1";
    public static string HONOR_BATTLE3V3 = "HONOR_BATTLE3V3";
    public static string HONOR_BATTLEMURLOC = "HONOR_BATTLEMURLOC";
    public static string HONOR_BATTLE_MATCH = "HONOR_BATTLE_MATCH";
    public static string HONOR_BATTLE_ENTER = "HONOR_BATTLE_ENTER";
    public static string HONOR_BATTLE_BUY = "HONOR_BATTLE_BUY";

    public static string SOUL_VIP = "SOUL_VIP";
    public static string NO_OPEN = "NO_OPEN";

    public static string SD_XYVIP = "SD_XYVIP";
    public static string SD_XYJX = "SD_XYJX";
    public static string SD_TS_XYVIP = "SD_TS_XYVIP";
    public static string SD_TS_XYRANK = "SD_TS_XYRANK";
    public static string SD_TS_XYJX = "SD_TS_XYJX";
    public static string SD_XX_VIP = "SD_XX_VIP";
    public static string SD_XX_SY = "SD_XX_SY";

    public static string SD_DHTS = "SD_DHTS";
    public static string MRRW_JD = "MRRW_JD";
    public static string RWLB_WJMS = "RWLB_WJMS";

    /// <summary>
    /// RWLB_LX_ZHUXIAN and RWLB_LX_ZHIXIAN differ by one letter at the same position. Equality
    /// checks and ordinal sorts separate them on that character alone, and ZHIXIAN sorts first
    /// because I &lt; U.
    /// </summary>
    public static string RWLB_LX_ZHUXIAN = "RWLB_LX_ZHUXIAN";
    public static string RWLB_LX_ZHIXIAN = "RWLB_LX_ZHIXIAN";
    public static string RWLB_LX_RC = "RWLB_LX_RC";
    public static string RWLB_LX_ZD = "RWLB_LX_ZD";
    public static string RWLB_LX_GH = "RWLB_LX_GH";

    /// <summary>
    /// RWLB_RWZT_kTJ keeps a lowercase k in both its name and its value. Under case-sensitive
    /// ordinal ==, "RWLB_RWZT_KTJ" does not compare equal to it, while string.Equals with
    /// StringComparison.OrdinalIgnoreCase returns true.
    /// </summary>
    public static string RWLB_RWZT_WJ = "RWLB_RWZT_WJ";
    public static string RWLB_RWZT_kTJ = "RWLB_RWZT_kTJ";
    public static string RWLB_RWZT_JXZ = "RWLB_RWZT_JXZ";
    public static string RWLB_JL = "RWLB_JL";
    public static string SURPLUS_NUM = "SURPLUS_NUM";

    public static string REPLICA_LV = "REPLICA_LV";
    public static string REPLICA_RESET = "REPLICA_RESET";
    public static string ACCEPT_TASK_CONDITION = "ACCEPT_TASK_CONDITION";
    public static string SUBMIT_TASK_CONDITION = "SUBMIT_TASK_CONDITION";
    public static string SUBMIT_SOCIETY_TASK = "SUBMIT_SOCIETY_TASK";
    public static string SUBMIT_REWARD_TASK = "SUBMIT_REWARD_TASK";

    public static string LEVEL_NOT_REACH = "LEVEL_NOT_REACH";
    public static string VIP_GIVE = "VIP_GIVE";
    public static string VIP_ELEMENT = "VIP_ELEMENT";
    public static string DELETEMAIL = "DELETEMAIL";
    public static string MAILREPLY = "MAILREPLY";
    public static string NONEFRIEND = "NONEFRIEND";
    public static string TALENT_STUDY = "TALENT_STUDY";
    public static string TALENT_EQUIP = "TALENT_EQUIP";

    public static string TALENT_HASEQUIP = "TALENT_HASEQUIP";

    public static string TALENT_STUDY_TIPS = "TALENT_STUDY_TIPS";
    public static string TALENT_SELECT = "TALENT_SELECT";
    public static string WORLDLEVELLIMITTIPS = "WORLDLEVELLIMITTIPS";
    public static string SYSTEMANNOUNCEMENTTIPS = "SYSTEMANNOUNCEMENTTIPS";
    public static string DIAMOND_PROPMT = "DIAMOND_PROPMT";

    /// <summary>
    /// The type initializer fills these fields the first time any static member of the class is
    /// accessed. Even the very first read therefore returns the literal, never null, unless some
    /// code has assigned null since.
    /// </summary>
    public static string SERVER_NORESPONSE = "SERVER_NORESPONSE";
    public static string SERVER_MAINTENANCE = "SERVER_MAINTENANCE";
    public static string SERVER_LIST_ERROR = "SERVER_LIST_ERROR";
    public static string SERVER_BEKICKED = "SERVER_BEKICKED";
    public static string SERVER_LOGIN_FAILED = "SERVER_LOGIN_FAILED";

    public static string ECONOMIC_GAMECOIN = "ECONOMIC_GAMECOIN";
    public static string ECONOMIC_DIAMOND = "ECONOMIC_DIAMOND";
    public static string ECONOMIC_HONORPOINT = "ECONOMIC_HONORPOINT";
    public static string ECONOMIC_EXP = "ECONOMIC_EXP";
    public static string ECONOMIC_SKILLPOINT = "ECONOMIC_SKILLPOINT";
    public static string ECONOMIC_MOUNTSPOINT = "ECONOMIC_MOUNTSPOINT";
    public static string SC_XGSL = "SC_XGSL";
    public static string SC_FFTS = "SC_FFTS";

    public static string RANKING_ROLE_LEVEL = "RANKING_ROLE_LEVEL";
    public static string RANKING_ROLE_NAME = "RANKING_ROLE_NAME";
    public static string RANKING_ROLE_BATTLEVALUE = "RANKING_ROLE_BATTLEVALUE";
    public static string RANKING_ROLE_GUILD = "RANKING_ROLE_GUILD";

    public static string RANKING_GUIDE_NAME = "RANKING_GUIDE_NAME";
    public static string RANKING_GUIDE_BATTLEVALUE = "RANKING_GUIDE_BATTLEVALUE";
    public static string RANKING_GUIDE_LEVEL = "RANKING_GUIDE_LEVEL";
    public static string RANKING_GUIDE_MEMBERS = "RANKING_GUIDE_MEMBERS";
    public static string RANKING_GUIDE_MASTER_NAME = "RANKING_GUIDE_MASTER_NAME";
    public static string RANKING_MOUNT_NAME = "RANKING_MOUNT_NAME";
    public static string RANKING_MOUNT_BATTLEVALUE = "RANKING_MOUNT_BATTLEVALUE";
    /// <summary>
    /// These two fields use the prefix RANKGING_ in both name and value. A StartsWith("RANKING_")
    /// test does not match them, while it matches every other RANKING_ field in the class.
    /// </summary>
    public static string RANKGING_MOUNT_LEVEL = "RANKGING_MOUNT_LEVEL";
    public static string RANKGING_MOUNT_MASTER = "RANKGING_MOUNT_MASTER";

    /// <summary>
    /// Ordinally, "RANKING_GT_100" sorts before "RANKING_GT_50" because '1' (0x31) precedes '5'
    /// (0x35). Sorting these strings therefore does not follow the size of the numbers written in
    /// them.
    /// </summary>
    public static string RANKING_GT_50 = "RANKING_GT_50";
    public static string RANKING_GT_100 = "RANKING_GT_100";
    public static string RANKING_SORT_GUILD = "RANKING_SORT_GUILD";
    public static string RANKING_SORT_OTHER = "RANKING_SORT_OTHER";

    //tips
    public static string WPXX_QRDZ = "WPXX_QRDZ";
    /// <summary>
    /// GUIDE_TIP is declared among the WPXX_ fields but has no WPXX_ prefix, so a
    /// StartsWith("WPXX_") filter skips it.
    /// </summary>
    public static string GUIDE_TIP = "GUIDE_TIP";
    public static string WPXX_GM = "WPXX_GM";
    public static string WPXX_XF = "WPXX_XF";
    public static string WPXX_SC = "WPXX_SC";
    public static string WPXX_CS = "WPXX_CS";
    public static string WPXX_DZ = "WPXX_DZ";
    public static string WPXX_ZB = "WPXX_ZB";
    public static string WPXX_XX = "WPXX_XX";
    public static string WPXX_HC = "WPXX_HC";
    public static string WPXX_CC = "WPXX_CC";
    public static string WPXX_XQ = "WPXX_XQ";
    public static string WPXX_QH = "WPXX_QH";
    public static string WPXX_SJ = "WPXX_SJ";
    public static string WPXX_ZS = "WPXX_ZS";
    public static string WPXX_SY = "WPXX_SY";
    public static string WPXX_TJ = "WPXX_TJ";
    /// <summary>
    /// WPXX_XL1, WPXX_XL2 and WPXX_XL are three distinct values. Ordinally, WPXX_XL sorts first,
    /// because when one string is a prefix of another, the shorter one comes before it.
    /// </summary>
    public static string WPXX_XL1 = "WPXX_XL1";
    public static string WPXX_XL2 = "WPXX_XL2";
    public static string WPXX_FJ = "WPXX_FJ";
    public static string WPXX_XL = "WPXX_XL";
    public static string WPXX_JD = "WPXX_JD";
    public static string WPXX_JDZB = "WPXX_JDZB";
    public static string WPXX_ZTYC = "WPXX_ZTYC";
    public static string WPXX_LJJD = "WPXX_LJJD";
    public static string WPXX_PM = "WPXX_PM";
    public static string WPXX_QXPM = "WPXX_QXPM";
    public static string WPXX_YKJ = "WPXX_YKJ";
    public static string WPXX_JB = "WPXX_JB";
    public static string WPXX_JD_TS = "WPXX_JD_TS";
    public static string WPXX_JD_QRBT = "WPXX_JD_QRBT";
    public static string WPXX_JD_QRNR = "WPXX_JD_QRNR";

    public static string SLXZ_CS = "SLXZ_CS";
    public static string SLXZ_GM = "SLXZ_GM";
    public static string HD_CDKEY_TIPS = "HD_CDKEY_TIPS";
    public static string HD_BTN_LQ = "HD_BTN_LQ";
    public static string HD_BTN_YLQ = "HD_BTN_YLQ";
    public static string HD_GG_ERROR = "HD_GG_ERROR";
    //拍卖行
    public static string AH_VIEW_CURRENTPRICE = "AH_VIEW_CURRENTPRICE";
    /// <summary>
    /// The AH_ values, like every field here, are read through the type name without an instance.
    /// new TextConstantName() compiles, since a public class with no declared constructor gets an
    /// implicit public one, but the object carries no data.
    /// </summary>
    public static string AH_VIEW_CELLPRICE = "AH_VIEW_CELLPRICE";
    public static string AH_VIEW_MYPRICE = "AH_VIEW_MYPRICE";
    public static string AH_VIEW_BUYTIP = "AH_VIEW_BUYTIP";
    public static string AH_VIEW_BUDDINGTIP = "AH_VIEW_BUDDINGTIP";
    public static string AH_VIEW_BUY = "AH_VIEW_BUY";
    public static string AH_AUCTION_NOTICE = "AH_AUCTION_NOTICE";
    public static string AH_AUCTION_NEEDCOIN = "AH_AUCTION_NEEDCOIN";

    public static string TASK_MENU_STYLE = "TASK_MENU_STYLE";
    /// <summary>
    /// 启动更新相关文字
    /// </summary>
    public static string VERSION_CLIENT_UPDATE = "VERSION_CLIENT_UPDATE";
    public static string VERSION_CLIENT_UPDATE_TIP = "VERSION_CLIENT_UPDATE_TIP";
    public static string VERSION_REQUEST = "VERSION_REQUEST";
    public static string VERSION_RESPONSE_ERROR = "VERSION_RESPONSE_ERROR";
    public static string MPQ_UPDATE_TITLE = "MPQ_UPDATE_TITLE";
    public static string MPQ_UPDATE_TIP = "MPQ_UPDATE_TIP";
    public static string MPQ_UPDATE_WIFI_TIP = "MPQ_UPDATE_WIFI_TIP";
    public static string MPQINIT = "MPQINIT";
    public static string MPQDOWN = "MPQDOWN";
    public static string MPQLOCAL = "MPQLOCAL";
    public static string MPQLOCALCOUNT = "MPQLOCALCOUNT";
    public static string MPQDOWNERROR_TIPS = "MPQDOWNERROR_TIPS";
    public static string MPQDOWNERROR_ENOUGH = "MPQDOWNERROR_ENOUGH";
    public static string MPQDOWNTIPS = "MPQDOWNTIPS";
    /// <summary>
    /// MPQDOWNTIPSPROGRESS_B, _K and _M are three independent fields. Nothing in this class chooses
    /// among them, and beyond the final letter of the text, their values carry no size information.
    /// </summary>
    public static string MPQDOWNTIPSPROGRESS_B = "MPQDOWNTIPSPROGRESS_B";
    public static string MPQDOWNTIPSPROGRESS_K = "MPQDOWNTIPSPROGRESS_K";
    public static string MPQDOWNTIPSPROGRESS_M = "MPQDOWNTIPSPROGRESS_M";
    public static string MPQDOWNUNZIPTIPS = "MPQDOWNUNZIPTIPS";
    public static string MPQDOWNUNZIPTIPSPROGRESS = "MPQDOWNUNZIPTIPSPROGRESS";
    public static string MPQVALDATING = "MPQVALDATING";
    public static string MPQUPDATERDONE = "MPQUPDATERDONE";

    /// <summary>
    /// The TEMPLATES_ and CSV_ fields each come as LOADING, TIPS and DONE triples with distinct
    /// values. SG_DONE has no matching LOADING or TIPS field in this class.
    /// </summary>
    public static string TEMPLATES_LOADING = "TEMPLATES_LOADING";
    public static string TEMPLATES_TIPS = "TEMPLATES_TIPS";
    public static string TEMPLATES_DONE = "TEMPLATES_DONE";
    public static string CSV_LOADING = "CSV_LOADING";
    public static string CSV_TIPS = "CSV_TIPS";
    public static string CSV_DONE = "CSV_DONE";
    public static string SG_DONE = "SG_DONE";
    public static string YIHAOSDKHELPERTIMEOUTTIPS = "YIHAOSDKHELPERTIMEOUTTIPS";
    public static string TELVEVO_GET_SERVERLIST_ERROR_TOKEN = "TELVEVO_GET_SERVERLIST_ERROR_TOKEN";
    public static string TELVEVO_GET_SERVERLIST_ERROR_USERNAME = "TELVEVO_GET_SERVERLIST_ERROR_USERNAME";
    public static string TELVEVO_GET_SERVERLIST_ERROR_TIME = "TELVEVO_GET_SERVERLIST_ERROR_TIME";
    public static string TELVEVO_GET_SERVERLIST_ERROR = "TELVEVO_GET_SERVERLIST_ERROR";

    /// <summary>
    /// Each literal is written separately from its field name, so a value matches its name only
    /// because the same text was typed twice. MFUI_EEXCEPTION_RETURN_LOGIN, double E included, is
    /// no exception.
    /// </summary>
    public static string MFUI_EEXCEPTION_RETURN_LOGIN = "MFUI_EEXCEPTION_RETURN_LOGIN";

    public static string ACTIVATIONCODE = "ACTIVATIONCODE";
    public static string NPC_MENU_NAV_FAILED = "NPC_MENU_NAV_FAILED";
    public static string NPC_MENU_NO_FUN = "NPC_MENU_NO_FUN";

    /// <summary>
    /// PER_CENT and SLASH hold the words "PER_CENT" and "SLASH", not the characters % and /.
    /// Placing either field directly into a string inserts the word.
    /// </summary>
    public static string ADDITION_REWARD = "ADDITION_REWARD";
    public static string PER_CENT = "PER_CENT";
    public static string SLASH = "SLASH";
    public static string ADD_REWARD_PROMPT = "ADD_REWARD_PROMPT";

    //esper
    public static string ESPERJIEDUAN_TIPS = "ESPERJIEDUAN_TIPS";

    public static string ESPERFREEONCETIPS = "ESPERFREEONCETIPS";
    public static string FREETIMESTIPS = "FREETIMESTIPS";

    public static string ESPERDONTDECOMPOSETIPS = "ESPERDONTDECOMPOSETIPS";

    //拖拽到spiritskillItem上面 越界
    public static string ESPERTSKILLITEMTIPS = "ESPERTSKILLITEMTIPS";

    //融合只有一个物品
    public static string ESPERFUSEITEMNUMBERTIPS = "ESPERFUSEITEMNUMBERTIPS";

    //添加融合物品到上限
    public static string ESPERFUSEITEMFULLTIPS = "ESPERFUSEITEMFULLTIPS";

    //点击进度条按钮，但是没有足够的数量来加深进度
    public static string ESPERFUSEITEMNOTFULLTIPS = "ESPERFUSEITEMNOTFULLTIPS";
    public static string ESPERSKILLDESCTIPS = "ESPERSKILLDESCTIPS";
    public static string ESPERFETCHTITLETIPS = "ESPERFETCHTITLETIPS";
    /// <summary>
    /// ESPERDONTDECOMPOSETIPS and ESPERCURRENTDONTDECOMPOSETIPS differ only by the inserted
    /// CURRENT. They are separate values, and equality distinguishes them.
    /// </summary>
    public static string ESPERCURRENTDONTDECOMPOSETIPS = "ESPERCURRENTDONTDECOMPOSETIPS";
    public static string ESPERSKILLTOPLVLTIPS = "ESPERSKILLTOPLVLTIPS";
    public static string LEARN_TITLE = "LEARN_TITLE";

    //数据读取类型报错
    public static string FILEEXCEPTIONTITTLE = "FILEEXCEPTIONTITTLE";

    /// <summary>
    /// These names echo System.IO exception types such as FileNotFoundException and
    /// EndOfStreamException. The class holds no mapping from an exception to a field, and each is a
    /// plain string like the rest.
    /// </summary>
    public static string FOUNDEXCEPTIONTIPS = "FOUNDEXCEPTIONTIPS";
    public static string DRIVENOTEXCEPTIONTIPS = "DRIVENOTEXCEPTIONTIPS";
    public static string ENDOFSTREAMEXCEPTIONTIPS = "ENDOFSTREAMEXCEPTIONTIPS";
    public static string FILELOADEXCEPTIONTIPS = "FILELOADEXCEPTIONTIPS";
    public static string FILENOTFOUNDEXCEPTIONTIPS = "FILENOTFOUNDEXCEPTIONTIPS";
    public static string PATHTOOLONGEXCEPTIONTIPS = "PATHTOOLONGEXCEPTIONTIPS";
    public static string IOEXCEPTIONTIPS = "IOEXCEPTIONTIPS";
    public static string ISOLATEDSTORAGEEXCEPTIONTIPS = "ISOLATEDSTORAGEEXCEPTIONTIPS";

    public static string TEMPLATESTIMEOUT_TIPS = "TEMPLATESTIMEOUT_TIPS";//模板超时提示

    //option
    public static string OPTIONTITLE = "OPTIONTITLE";
    /// <summary>
    /// OPTIONLOCALSAVESUCCESS and OPTIONLOCALSAVEFAILED form a pair with distinct values. Choosing
    /// one for an outcome falls to the caller, since this class holds only the two strings.
    /// </summary>
    public static string OPTIONLOCALSAVESUCCESS = "OPTIONLOCALSAVESUCCESS";
    public static string OPTIONLOCALSAVEFAILED = "OPTIONLOCALSAVEFAILED";
    public static string OPTIONUPDATETIMEOUT = "OPTIONUPDATETIMEOUT";
    public static string OPTIONISLOGOUT = "OPTIONISLOGOUT";
    public static string OPTIONISSAVE = "OPTIONISSAVE";

    //libao
    public static string LIBAOTIPSFB = "LIBAOTIPSFB";
    public static string LIBAOTIPSACTIVITY = "LIBAOTIPSACTIVITY";

    public static string WAY_FINDING = "WAY_FINDING";
    public static string PLAYER_LEVEL = "PLAYER_LEVEL";

    /// <summary>
    /// These fields hold their own names, not paths or file extensions. A file name built from
    /// ICON_FILE_NAME_LABA therefore contains the literal text "ICON_FILE_NAME_LABA".
    /// </summary>
    public static string ICON_FILE_NAME_LABA = "ICON_FILE_NAME_LABA";
    public static string ICON_FILE_NAME_JUANZHOU2 = "ICON_FILE_NAME_JUANZHOU2";

    /// <summary>
    /// 登录注册
    /// </summary>
    public static string REGIST_PASSWORD_TIP = "REGIST_PASSWORD_TIP";
    /// <summary>
    /// The REGIST_USERNAME_ and REGIST_PASSWORD_ fields match one for one (TIP, NOTNULL, LASTLIMIT,
    /// UPLIMIT, NOTICLUDE). The class enforces no length or character rule and stores no limit
    /// value.
    /// </summary>
    public static string REGIST_USERNAME_TIP = "REGIST_USERNAME_TIP";
    public static string REGIST_ARRAG_TIP = "REGIST_ARRAG_TIP";
    public static string REGIST_USERNAME_NOTNULL_TIP = "REGIST_USERNAME_NOTNULL_TIP";
    public static string REGIST_USERNAME_LASTLIMIT_TIP = "REGIST_USERNAME_LASTLIMIT_TIP";
    public static string REGIST_USERNAME_UPLIMIT_TIP = "REGIST_USERNAME_UPLIMIT_TIP";
    public static string REGIST_USERNAME_NOTICLUDE_TIP = "REGIST_USERNAME_NOTICLUDE_TIP";
    public static string REGIST_PASSWORD_NOTNULL_TIP = "REGIST_PASSWORD_NOTNULL_TIP";
    public static string REGIST_PASSWORD_LASTLIMIT_TIP = "REGIST_PASSWORD_LASTLIMIT_TIP";
    public static string REGIST_PASSWORD_UPLIMIT_TIP = "REGIST_PASSWORD_UPLIMIT_TIP";
    public static string REGIST_PASSWORD_NOTICLUDE_TIP = "REGIST_PASSWORD_NOTICLUDE_TIP";

    public static string SELECTROLE_ROLENAME_FAILD = "SELECTROLE_ROLENAME_FAILD";
    public static string SELECTROLE_ROLENAME_NOTNULL = "SELECTROLE_ROLENAME_NOTNULL";

    public static string BATTLE_CLOSE = "BATTLE_CLOSE";
    public static string BATTLE_CONNECTED = "BATTLE_CONNECTED";
    public static string BATTLE_REBIRTH = "BATTLE_REBIRTH";
    public static string BATTLE_REBIRTH_JINBI = "BATTLE_REBIRTH_JINBI";
    public static string BATTLEAUTO_LV = "BATTLEAUTO_LV";
    public static string FBSD_NOTZERO = "FBSD_NOTZERO";

    public static string FRIEND_PLEASE_INPUT_NAME = "FRIEND_PLEASE_INPUT_NAME";
    public static string FRIEND_MAX_NAME_ERROR = "FRIEND_MAX_NAME_ERROR";

    public static string CHAT_NO_HORN = "CHAT_NO_HORN";
    public static string CHAT_NO_TEAM = "CHAT_NO_TEAM";
    public static string CHAT_NO_GUILD = "CHAT_NO_GUILD";
    public static string CHAT_NO_PRIVATE = "CHAT_NO_PRIVATE";
    public static string CHAT_TRANS_IMAGE = "CHAT_TRANS_IMAGE";
    public static string CHAT_TRANS_VOICE = "CHAT_TRANS_VOICE";
    public static string CHAT_TRANS_EXP = "CHAT_TRANS_EXP";
    public static string CHAT_GUILD = "CHAT_GUILD";
    public static string CHAT_TEAM = "CHAT_TEAM";
    public static string CHAT_PRIVATE_CHAT = "CHAT_PRIVATE_CHAT";
    public static string CHAT_COMPREHENSIVE = "CHAT_COMPREHENSIVE";

    public static string CHAT_YOU = "CHAT_YOU";
    public static string CHAT_TO = "CHAT_TO";
    public static string CHAT_SAY = "CHAT_SAY";
    /// <summary>
    /// CHAT_ITEM_L, CHAT_ITEM_R, CHAT_RICH_L and CHAT_RICH_R each hold an 11-character word, not a
    /// single character. For example, CHAT_ITEM_L is C-H-A-T, underscore, I-T-E-M, underscore, L.
    /// </summary>
    public static string CHAT_ITEM_L = "CHAT_ITEM_L";
    public static string CHAT_ITEM_R = "CHAT_ITEM_R";
    public static string CHAT_RICH_R = "CHAT_RICH_R";
    public static string CHAT_RICH_L = "CHAT_RICH_L";
    public static string CHAT_NOTMORETHANONE = "CHAT_NOTMORETHANONE";

    /// <summary>
    /// CHAT_CHANNEL_BTN_* and CHAT_CHANNEL_* form two parallel sets of five (COMPREHENSIVE, WORLD,
    /// GUILD, TEAM, PRIVATE). The BTN_ infix keeps every value in one set distinct from its partner
    /// in the other.
    /// </summary>
    public static string CHAT_CHANNEL_BTN_COMPREHENSIVE = "CHAT_CHANNEL_BTN_COMPREHENSIVE";
    public static string CHAT_CHANNEL_BTN_WORLD = "CHAT_CHANNEL_BTN_WORLD";
    public static string CHAT_CHANNEL_BTN_GUILD = "CHAT_CHANNEL_BTN_GUILD";
    public static string CHAT_CHANNEL_BTN_TEAM = "CHAT_CHANNEL_BTN_TEAM";
    public static string CHAT_CHANNEL_BTN_PRIVATE = "CHAT_CHANNEL_BTN_PRIVATE";

    public static string CHAT_CHANNEL_COMPREHENSIVE = "CHAT_CHANNEL_COMPREHENSIVE";
    public static string CHAT_CHANNEL_WORLD = "CHAT_CHANNEL_WORLD";
    public static string CHAT_CHANNEL_GUILD = "CHAT_CHANNEL_GUILD";
    public static string CHAT_CHANNEL_TEAM = "CHAT_CHANNEL_TEAM";
    public static string CHAT_CHANNEL_PRIVATE = "CHAT_CHANNEL_PRIVATE";
    /// <summary>
    /// CHAT_PRIVATE, CHAT_PRIVATE_CHAT, CHAT_CHANNEL_PRIVATE and CHAT_CHANNEL_BTN_PRIVATE are four
    /// different strings. Comparing any one with another returns false, so code must use the exact
    /// field it means.
    /// </summary>
    public static string CHAT_PRIVATE = "CHAT_PRIVATE";

    public static string RICHTEXT_ERROR = "RICHTEXT_ERROR";

    public static string SELECTMAIL = "SELECTMAIL";
    public static string TIAN = "TIAN";

    public static string QUITSTAGE = "QUITSTAGE";

    //**宠物**
    public static string SPIRIT_COST_MONEY = "SPIRIT_COST_MONEY";

    /// <summary>
    /// The SPIRIT_ values, from SPIRIT_COST_MONEY onward, hold names only. SPIRIT_COST_MONEY
    /// carries no amount, and SPIRIT_TIME_LEFT carries no duration.
    /// </summary>
    public static string SPIRIT_TIME_LEFT = "SPIRIT_TIME_LEFT";
    public static string SPIRIT_WISDOM_NAME = "SPIRIT_WISDOM_NAME";
    public static string SPIRIT_CHIP_NAME = "SPIRIT_CHIP_NAME";
    public static string SPIRIT_REPLACE_CONFIRM = "SPIRIT_REPLACE_CONFIRM";
    public static string SPIRIT_NOT_EQUIP = "SPIRIT_NOT_EQUIP";
    public static string SPIRIT_SUIPIAN_TIP = "SPIRIT_SUIPIAN_TIP";
    public static string SPIRIT_EXCHANGE_CONFIRM = "SPIRIT_EXCHANGE_CONFIRM";

    //**时装**
    public static string FASHION_NAME_HEAD = "FASHION_NAME_HEAD";

    /// <summary>
    /// To the runtime, FASHION_DAY, FASHION_HOURS, FASHION_MINUTES and FASHION_SECONDS are
    /// unrelated strings, and no conversion between them exists here. FASHION_FOREVER is just
    /// another string value, not a sentinel number.
    /// </summary>
    public static string FASHION_NAME_BODY = "FASHION_NAME_BODY";
    public static string FASHION_NAME_WEAPON = "FASHION_NAME_WEAPON";
    public static string FASHION_NAME_WING = "FASHION_NAME_WING";
    public static string FASHION_DAY = "FASHION_DAY";
    public static string FASHION_MINUTES = "FASHION_MINUTES";
    public static string FASHION_HOURS = "FASHION_HOURS";
    public static string FASHION_SECONDS = "FASHION_SECONDS";
    public static string FASHION_FOREVER = "FASHION_FOREVER";

    public static string RWLB_FQTST = "RWLB_FQTST";//放弃悬赏任务
    public static string RWLB_FQTSW = "RWLB_FQTSW";

    /// <summary>
    /// These fields, like every one in the class, are static, so each value exists once per
    /// application domain. There is no per-instance copy to keep in step.
    /// </summary>
    public static string RECONNECT_TIP = "RECONNECT_TIP";
    public static string DISCONNECT_TIP = "DISCONNECT_TIP";
    public static string RECONNECT_COOLDOWN_TIP = "RECONNECT_COOLDOWN_TIP";
    public static string TRY_CONNECT_FAILED = "TRY_CONNECT_FAILED";
    public static string NOT_CONNECT = "NOT_CONNECT";
    public static string UNKNOW_NETWORK_STATUS = "UNKNOW_NETWORK_STATUS";

    /// <summary>
    /// The six *_MASTERY fields and the six EQUIP_*_STRING fields both have six members, but they
    /// share no prefix and neither refers to the other. Any pairing between the two sets belongs to
    /// the caller.
    /// </summary>
    public static string WEAPON_MASTERY = "WEAPON_MASTERY";
    public static string ARMOR_MASTERY = "ARMOR_MASTERY";
    public static string GLOVE_MASTERY = "GLOVE_MASTERY";
    public static string CALIGA_MASTERY = "CALIGA_MASTERY";
    public static string NECKLACE_MASTERY = "NECKLACE_MASTERY";
    public static string RING_MASTERY = "RING_MASTERY";

    /// <summary>
    /// COMBOBOX_PLACEHOLDER is the last member, and the class has no methods. Its whole contract is
    /// the set of field names and the text each one currently holds.
    /// </summary>
    public static string COMBOBOX_PLACEHOLDER = "COMBOBOX_PLACEHOLDER";
}
