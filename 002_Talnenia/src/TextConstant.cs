/*
 * Holds colour constants and turns numeric game codes into display text. Text lookups go through
 * GetValue. It first tries ItemManager's gameDictMap, then falls back to the ini parser installed
 * by DefaultIni. If both fail, it logs an error and returns the key itself. Most string helpers
 * map a byte or int code to a key and pass it to GetValue, so their output depends on which source
 * is loaded when they run. Unmatched codes give an empty string, null, a fixed default or a
 * diagnostic string, depending on the method. Colour helpers map item levels and types to packed
 * uint colours, hex strings or Color values.
 */
using System;
using UnityEngine;
using TALMERA;
using CommonLang;

/// <summary>
/// 语言
/// 用于处理各种文字处理，存储各种文字信息
/// </summary>
public class TextConstant
{

    /// <summary>
    /// Colour set returned by GetByteColor, each built from three components in the 0–255 range.
    /// </summary>
    public static TALMERA.Color MFCOLOR_WHITE = new TALMERA.Color(255, 255, 255);

    public static TALMERA.Color MFCOLOR_GREEN = new TALMERA.Color(51, 204, 51);

    public static TALMERA.Color MFCOLOR_BLUE = new TALMERA.Color(51, 0, 255);

    public static TALMERA.Color MFCOLOR_PURPLE = new TALMERA.Color(171, 102, 211);

    public static TALMERA.Color MFCOLOR_ORANGE = new TALMERA.Color(255, 102, 0);

    public static TALMERA.Color MFCOLOR_RED = new TALMERA.Color(255, 0, 0);

    public static TALMERA.Color MFCOLOR_GOLDEN = new TALMERA.Color(255, 255, 51);

    public static TALMERA.Color MFCOLOR_DAMSON = new TALMERA.Color(132, 85, 238);

    public static TALMERA.Color MFCOLOR_PINK = new TALMERA.Color(255, 255, 51);

    public static TALMERA.Color MFCOLOR_GREAVES = new TALMERA.Color(255, 255, 51);

    public static TALMERA.Color MFCOLOR_YELLOW = new TALMERA.Color(255, 255, 0);

    public TextConstant()
    {
    }

    /// <summary>
    /// IDX 语言包
    /// </summary>
    public static IniParser ini;

    /// <summary>
    /// Released and cleared by Dispose.
    /// </summary>
    private static ResData mResData = null;

    /// <summary>
    /// Scratch fields shared by every GetValue call. Because they are static, each call overwrites
    /// what the previous call left in them.
    /// </summary>
    private static ADictionary<int, string> tmp = null;

    private static string value = string.Empty;

    /// <summary>
    /// Packed colours written as eight hex digits, in the same layout that GetColorByItemLv
    /// returns.
    /// </summary>
    public static uint COLOR_RED = 0xF33333FF;
    public static uint COLOR_GREEN = 0x33FF00FF;
    public static uint COLOR_WHITE = 0xFFFFFFFF;
    public static uint COLOR_GREEN2 = 0x00FF00FF;
    public static uint COLOR_BROWN = 0xD2B278FF;
    public static uint COLOR_GRAY = 0xBEB7B4FF;
    public static uint COLOR_ORANGE = 0xFF8831FF;
    public static uint COLOR_YELLOW = 0xFBF322FF;
    public static uint COLOR_TUHUANG = 0xD2B278FF;

    public static int ZDLZTDX = 22;

    /// <summary>
    /// Format string whose {0} placeholder is filled with string.Format.
    /// </summary>
    public static string ESPERSWITCHTIPS = "当前没有{0}品质的幻兽";

    /// <summary>
    /// An instance method that clears static state. After it runs, GetValue can no longer fall back
    /// to the ini parser until DefaultIni is called again.
    /// </summary>
    public void Dispose()
    {
        ini = null;
        if (mResData != null)
        {
            mResData.Dispose();
            mResData = null;
        }
    }
    /// <summary>
    /// 获取语言包
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetValue(string key)
    {
        // Resets the shared scratch fields so a failed dictionary lookup cannot leave an earlier
        // key's text in value.
        value = string.Empty;
        tmp = null;
        // Any exception from the dictionary lookup is logged as a warning and treated as a miss,
        // so the ini fallback still runs.
        try
        {
            // When gameDictMap is null, the dictionary step is skipped without error and the ini
            // source is tried.
            if (ItemManager.getInstance.gameDictMap !=null)   
            {
                // The row found for the key is then read at index 1 of its languageMap.
                tmp = ItemManager.getInstance.gameDictMap.getValue(key, "gameDict");
                if (tmp != null)
                {
                    value = tmp.getValue(1, "languageMap");
                    // A dictionary entry is accepted only when it is non-empty and differs from
                    // the key. An entry equal to the key counts as a miss and falls through to the
                    // ini source.
                    if (!string.IsNullOrEmpty(value) && value != key)
                    {
                        return value;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }



        // ini is set only by DefaultIni and cleared by Dispose, so before DefaultIni runs this
        // step is skipped.
        if (ini != null)
        {
            //宿主
            value = ini.GetSetting(key);
            // An empty ini value is also treated as a miss.
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
        }
        // Example: GetValue("MAX_HP") with neither source holding the key logs an error and
        // returns "MAX_HP", so missing text shows as its key rather than as null.
        Debuger.LogError("TextConstant.GetValue Null" + key);
        return key;
    }

    public static void DefaultIni(string content)
    {
        try
        {
            // The parsed table is also handed to HerosComAny.Parser. If the IniParser constructor
            // throws, ini keeps its previous value. If only the second assignment throws, ini has
            // already been replaced.
            ini = new IniParser(content, true);
            Talnenia.Net.HerosComAny.Parser = ini;
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    #region TextConstant
    #region PropType

    /// <summary>
    /// Codes 1–24 and 99 have keys, and any other code is logged and returns an empty string. Note
    /// that 6, 7 and 8 map to POJIA, KANGJI and BAOJI.
    /// </summary>
    public static string PropTypeToString(byte type)
    {
        string typeString = string.Empty;
        switch (type)
        {
            case 1:
                typeString = TextConstant.GetValue("MAX_HP");
                break;
            case 2:
                typeString = TextConstant.GetValue("PUGONG");
                break;
            case 3:
                typeString = TextConstant.GetValue("PUFANG");
                break;
            case 4:
                typeString = TextConstant.GetValue("JIGONG");
                break;
            case 5:
                typeString = TextConstant.GetValue("JIFANG");
                break;
            case 8:
                typeString = TextConstant.GetValue("BAOJI");
                break;
            case 7:
                typeString = TextConstant.GetValue("KANGJI");
                break;
            case 6:
                typeString = TextConstant.GetValue("POJIA");
                break;
            case 9:
                typeString = TextConstant.GetValue("RENXING");
                break;
            case 10:
                typeString = TextConstant.GetValue("HP_PERCENT");
                break;
            case 11:
                typeString = TextConstant.GetValue("PUGONG_PERCENT");
                break;
            case 12:
                typeString = TextConstant.GetValue("PUFANG_PERCENT");
                break;
            case 13:
                typeString = TextConstant.GetValue("POJIA_PERCENT");
                break;
            case 14:
                typeString = TextConstant.GetValue("KANGJI_PERCENT");
                break;
            case 15:
                typeString = TextConstant.GetValue("BAOJI_PERCENT");
                break;
            case 16:
                typeString = TextConstant.GetValue("RENXING_PERCENT");
                break;
            case 17:
                typeString = TextConstant.GetValue("EWAI_DAMAGE");
                break;
            case 18:
                typeString = TextConstant.GetValue("BAOJI_DAMAGE");
                break;
            case 19:
                typeString = TextConstant.GetValue("XIXUE_RATE");
                break;
            case 20:
                typeString = TextConstant.GetValue("BAOJI_RATE");
                break;
            case 21:
                typeString = TextConstant.GetValue("COOLING_DOWN");
                break;
            case 22:
                typeString = TextConstant.GetValue("BATTLE_MOVE_SP");
                break;
            case 23:
                typeString = TextConstant.GetValue("BATTLE_MOVE_SP_PERCENT");
                break;
            case 24:
                typeString = TextConstant.GetValue("REGION_MOVE_SP");
                break;
            case 99:
                typeString = TextConstant.GetValue("RANDOM");
                break;
            default:
                Debuger.Log("[TextConstant][PropTypeToString]type:" + type);
                break;
        }
        return typeString;
    }

    /// <summary>
    /// Uses the same codes as PropTypeToString but looks up each key with a 1 suffix, except 99,
    /// which shares the RANDOM key. Unknown codes are logged under the PropTypeToString tag and
    /// return an empty string.
    /// </summary>
    public static string RunePropTypeToString(byte type)
    {
        string typeString = string.Empty;
        switch (type)
        {
            case 1:
                typeString = TextConstant.GetValue("MAX_HP1");
                break;
            case 2:
                typeString = TextConstant.GetValue("PUGONG1");
                break;
            case 3:
                typeString = TextConstant.GetValue("PUFANG1");
                break;
            case 4:
                typeString = TextConstant.GetValue("JIGONG1");
                break;
            case 5:
                typeString = TextConstant.GetValue("JIFANG1");
                break;
            case 8:
                typeString = TextConstant.GetValue("BAOJI1");
                break;
            case 7:
                typeString = TextConstant.GetValue("KANGJI1");
                break;
            case 6:
                typeString = TextConstant.GetValue("POJIA1");
                break;
            case 9:
                typeString = TextConstant.GetValue("RENXING1");
                break;
            case 10:
                typeString = TextConstant.GetValue("HP_PERCENT1");
                break;
            case 11:
                typeString = TextConstant.GetValue("PUGONG_PERCENT1");
                break;
            case 12:
                typeString = TextConstant.GetValue("PUFANG_PERCENT1");
                break;
            case 13:
                typeString = TextConstant.GetValue("POJIA_PERCENT1");
                break;
            case 14:
                typeString = TextConstant.GetValue("KANGJI_PERCENT1");
                break;
            case 15:
                typeString = TextConstant.GetValue("BAOJI_PERCENT1");
                break;
            case 16:
                typeString = TextConstant.GetValue("RENXING_PERCENT1");
                break;
            case 17:
                typeString = TextConstant.GetValue("EWAI_DAMAGE1");
                break;
            case 18:
                typeString = TextConstant.GetValue("BAOJI_DAMAGE1");
                break;
            case 19:
                typeString = TextConstant.GetValue("XIXUE_RATE1");
                break;
            case 20:
                typeString = TextConstant.GetValue("BAOJI_RATE1");
                break;
            case 21:
                typeString = TextConstant.GetValue("COOLING_DOWN1");
                break;
            case 22:
                typeString = TextConstant.GetValue("BATTLE_MOVE_SP1");
                break;
            case 23:
                typeString = TextConstant.GetValue("BATTLE_MOVE_SP_PERCENT1");
                break;
            case 24:
                typeString = TextConstant.GetValue("REGION_MOVE_SP1");
                break;
            case 99:
                typeString = TextConstant.GetValue("RANDOM");
                break;
            default:
                Debuger.Log("[TextConstant][PropTypeToString]type:" + type);
                break;
        }
        return typeString;
    }

    #endregion

    #region ItemType

    /// <summary>
    /// Item levels 1–7 each select a packed colour. Any other level, 0 included, keeps the initial
    /// 0xfbfefbff.
    /// </summary>
    public static uint GetColorByItemLv(byte lv)
    {
        uint color = 0xfbfefbff;
        switch (lv)
        {
            case 1:
                color = 0xffffffff;// 白
                break;
            case 2:
                color = 0x23ff00ff;//绿色 
                break;
            case 3:
                color = 0x0cb2feff;// 蓝色
                break;
            case 4:
                color = 0xab28ffff;// 紫色
                break;
            case 5:
                color = 0xffa200ff;// 橙色
                break;
            case 6:
                color = 0xe55bb4ff;// 粉色
                break;
            case 7:
                color = 0xf33333ff;// 红色
                break;
        }
        return color;
    }

    /// <summary>
    /// Hex-string counterpart of GetColorByItemLv for levels 1–7. Levels 9 and 10 reuse the strings
    /// for levels 6 and 7, and level 8 or any other value returns the initial string.
    /// </summary>
    public static string GetColorStringByItemLv(byte lv)
    {
        string color = "fffbfefb";
        switch (lv)
        {
            case 1:
                color = "ffffffff";// 白
                break;
            case 2:
                color = "23ff00ff";//绿色 
                break;
            case 3:
                color = "0cb2feff";// 蓝色
                break;
            case 4:
                color = "ab28ffff";// 紫色
                break;
            case 5:
                color = "ffa200ff";// 橙色
                break;
            case 6:
                color = "e55bb4ff";// 粉色
                break;
            case 7:
                color = "f33333ff";// 红色
                break;
            case 9:
                color = "e55bb4ff";// 粉色
                break;
            case 10:
                color = "f33333ff";// 红色
                break;
        }
        return color;
    }

    /// <summary>
    /// Role codes 1–3 map to their names, and every other code, 0 included, maps to the UNLIMITED
    /// text.
    /// </summary>
    public static string ConvertRoleName(byte type)
    {
        switch (type)
        {
            case 1:
                return GetValue("CHARACTER_TYPE_WARRIOR");
            case 2:
                return GetValue("CHARACTER_TYPE_THIEF");
            case 3:
                return GetValue("CHARACTER_TYPE_ARCANEARCHER");
            default:
                return GetValue("UNLIMITED");
        }
    }
    #endregion

    #region EquipItem
    /// <summary>
    /// Each property below calls GetValue on every read, so results follow whichever text source is
    /// loaded at that moment.
    /// </summary>
    public static String EQUIP_WEAPON_STRING
    {
        get { return GetValue("EQUIP_WEAPON_STRING"); }
    }
    public static String EQUIP_AMOUR_STRING
    {
        get { return GetValue("EQUIP_AMOUR_STRING"); }
    }
    public static String EQUIP_GLOVE_STRING
    {
        get { return GetValue("EQUIP_GLOVE_STRING"); }
    }
    public static String EQUIP_SHOE_STRING
    {
        get { return GetValue("EQUIP_SHOE_STRING"); }
    }
    public static String EQUIP_NECK_STRING
    {
        get { return GetValue("EQUIP_NECK_STRING"); }
    }
    public static String EQUIP_RING_STRING
    {
        get { return GetValue("EQUIP_RING_STRING"); }
    }

    /// <summary>
    /// Slot codes 1–6 go through the properties above. Other codes return an empty string rather
    /// than a key.
    /// </summary>
    public static string EquipCTypeToString(byte cType)
    {
        switch (cType)
        {
            case 1:
                return EQUIP_WEAPON_STRING;
            case 2:
                return EQUIP_AMOUR_STRING;
            case 3:
                return EQUIP_GLOVE_STRING;
            case 4:
                return EQUIP_SHOE_STRING;
            case 5:
                return EQUIP_NECK_STRING;
            case 6:
                return EQUIP_RING_STRING;
            default:
                return string.Empty;
        }

    }

    #endregion

    #region XLType
    /// <summary>
    /// Only the NORMAL and EPIC values of XLTYPE get their own colour; anything else returns
    /// 0xFFFFFFFF.
    /// </summary>
    public static uint GetColorByXLType(byte type)
    {
        uint color = 0xFFFFFFFF;
        switch (type)
        {
            case (byte)XLTYPE.NORMAL:
                color = 0xD3C22AFF;
                break;
            case (byte)XLTYPE.EPIC:
                color = 0xED7E07FF;
                break;
            default:
                break;
        }
        return color;
    }
    #endregion

    #region Econmic

    /// <summary>
    /// Economic names, read through GetValue on each access and used by GetEconmicNameByType.
    /// </summary>
    public static string ECONOMIC_GAMECOIN
    {
        get { return GetValue("ECONOMIC_GAMECOIN"); }
    }

    public static string ECONOMIC_DIAMOND
    {
        get { return GetValue("ECONOMIC_DIAMOND"); }
    }
    public static string ECONOMIC_HONORPOINT
    {
        get { return GetValue("ECONOMIC_HONORPOINT"); }
    }
    public static string ECONOMIC_EXP
    {
        get { return GetValue("ECONOMIC_EXP"); }
    }
    public static String ECONOMIC_SKILLPOINT
    {
        get { return GetValue("ECONOMIC_SKILLPOINT"); }
    }
    public static String ECONOMIC_MOUNTSPOINT
    {
        get { return GetValue("ECONOMIC_MOUNTSPOINT"); }
    }
    /// <summary>
    /// Unlike most lookups here, an unmatched type returns null rather than an empty string.
    /// </summary>
    public static string GetEconmicNameByType(byte type)
    {
        string name = null;
        switch (type)
        {
            case (byte)E_ECONOMIC_TYPE.GAMECOIN:
                name = ECONOMIC_GAMECOIN;
                break;
            case (byte)E_ECONOMIC_TYPE.DIAMOND:
                name = ECONOMIC_DIAMOND;
                break;
            case (byte)E_ECONOMIC_TYPE.HONORPOINT:
                name = ECONOMIC_HONORPOINT;
                break;
            case (byte)E_ECONOMIC_TYPE.EXP:
                name = ECONOMIC_EXP;
                break;
            case (byte)E_ECONOMIC_TYPE.SKILLPOINT:
                name = ECONOMIC_SKILLPOINT;
                break;
            case (byte)E_ECONOMIC_TYPE.MOUNTSPOINT:
                name = ECONOMIC_MOUNTSPOINT;
                break;
            default:
                break;
        }
        return name;
    }

    /// <summary>
    /// Below 100000 the plain number is returned. From 100000 up, it is integer-divided by 10000
    /// and suffixed with the THOUSAND text. For example, 123456 becomes 12 followed by that text,
    /// with the remainder dropped. Negative numbers always take the plain branch.
    /// </summary>
    public static string NumberToString(int num)
    {
        string execuateStr = num.ToString();
        if (num >= 100000)
        {
            int newNum = num / 10000;
            execuateStr = newNum + TextConstant.GetValue(TextConstantName.THOUSAND);
        }
        return execuateStr;
    }

    /// <summary>
    /// Codes 1–11 each pick a colour field, with 6 and 10 both returning MFCOLOR_RED. Any other
    /// code returns MFCOLOR_WHITE.
    /// </summary>
    public static TALMERA.Color GetByteColor(byte type)
    {
        switch (type)
        {
            case 1:
                return TextConstant.MFCOLOR_WHITE;
            case 2:
                return TextConstant.MFCOLOR_GREEN;
            case 3:
                return TextConstant.MFCOLOR_BLUE;
            case 4:
                return TextConstant.MFCOLOR_PURPLE;
            case 5:
                return TextConstant.MFCOLOR_ORANGE;
            case 6:
                return TextConstant.MFCOLOR_RED;
            case 7:
                return TextConstant.MFCOLOR_GOLDEN;
            case 8:
                return TextConstant.MFCOLOR_DAMSON;
            case 9:
                return TextConstant.MFCOLOR_PINK;
            case 10:
                return TextConstant.MFCOLOR_RED;
            case 11:
                return TextConstant.MFCOLOR_GREAVES;
            default:
                return TextConstant.MFCOLOR_WHITE;
        }
    }

    /// <summary>
    /// A read-only constant, unlike the assignable colour fields above.
    /// </summary>
    public static uint TIPS_MASK_COLOR
    {
        get
        {
            return 0x00000077;
        }
    }

    #endregion


    /// <summary>
    /// Guild rank names, fetched through GetValue on each read.
    /// </summary>
    public static string GUILD_PHASE_LEADER
    {
        get { return GetValue("GUILD_PHASE_LEADER"); }
    }
    public static string GUILD_PHASE_DEPLEADER
    {
        get { return GetValue("GUILD_PHASE_DEPLEADER"); }
    }
    public static string GUILD_PHASE_ELITE
    {
        get { return GetValue("GUILD_PHASE_ELITE"); }
    }
    public static string GUILD_PHASE_MEMBER
    {
        get { return GetValue("GUILD_PHASE_MEMBER"); }
    }



    #region Mission

    /// <summary>
    /// Task按钮状态
    /// </summary>
    /// <param name="_taskStatus"></param>
    /// <returns></returns>
    public static string TaskStatusToBtnString(int _taskStatus)
    {
        // Status 1 and any code outside 1–5 give an empty string; only 2–5 look up text.
        string txt = string.Empty;

        switch (_taskStatus)
        {
            case 1:
                break;
            case 2:
                txt = TextConstant.GetValue("TASK_STATUS_ACCEPTABLE");
                break;
            case 3:
                txt = TextConstant.GetValue("TASK_STATUS_ACTIVE");
                break;
            case 4:
                txt = TextConstant.GetValue("TASK_STATUS_CONDITION_ACHIEVED");
                break;
            case 5:
                txt = TextConstant.GetValue("TASK_STATUS_SUBMITTED");
                break;
        }

        return txt;
    }
    /// <summary>
    /// Only the MAIN, BRANCH, GUILD and DAILY values of E_GMTYPE have text; any other type returns
    /// an empty string.
    /// </summary>
    public static string TaskTypeToString(byte type)
    {
        string txt = string.Empty;
        switch (type)
        {
            case (byte)E_GMTYPE.MAIN:
                txt = TextConstant.GetValue("RWLB_LX_ZHUXIAN");
                break;
            case (byte)E_GMTYPE.BRANCH:
                txt = TextConstant.GetValue("RWLB_LX_ZHIXIAN");
                break;
            case (byte)E_GMTYPE.GUILD:
                txt = TextConstant.GetValue("RWLB_LX_GH");
                break;
            case (byte)E_GMTYPE.DAILY:
                txt = TextConstant.GetValue("RWLB_LX_RC");
                break;
        }

        return txt;
    }

    /// <summary>
    /// Task列表状态
    /// </summary>
    /// <param name="_taskStatus"></param>
    /// <returns></returns>
    public static string TaskStatusToString(int _taskStatus)
    {
        // Unlike TaskStatusToBtnString, status 1 has text here and each key carries a 1 suffix.
        // Codes outside 1–5 return an empty string.
        string txt = string.Empty;

        switch (_taskStatus)
        {
            case 1:
                txt = TextConstant.GetValue("TASK_STATUS_LOCKED1");
                break;
            case 2:
                txt = TextConstant.GetValue("TASK_STATUS_ACCEPTABLE1");
                break;
            case 3:
                txt = TextConstant.GetValue("TASK_STATUS_ACTIVE1");
                break;
            case 4:
                txt = TextConstant.GetValue("TASK_STATUS_CONDITION_ACHIEVED1");
                break;
            case 5:
                txt = TextConstant.GetValue("TASK_STATUS_SUBMITTED1");
                break;
        }

        return txt;
    }

    #endregion

    /// <summary>
    /// Each known P_TYPE value is looked up through GetValue.
    /// </summary>
    public static string ItemPTypeToString(byte type)
    {
        string name = string.Empty;
        switch (type)
        {
            case (byte)GoodItemBase.P_TYPE.EQUIP:
                name = TextConstant.GetValue("PTYPE_EQUIP");
                break;
            case (byte)GoodItemBase.P_TYPE.MISC:
                name = TextConstant.GetValue("PTYPE_MISC");
                break;
            case (byte)GoodItemBase.P_TYPE.CHEST:
                name = TextConstant.GetValue("PTYPE_CHEST");
                break;
            case (byte)GoodItemBase.P_TYPE.FASHION:
                name = TextConstant.GetValue("PTYPE_FASHION");
                break;
            case (byte)GoodItemBase.P_TYPE.RUNE:
                name = TextConstant.GetValue("PTYPE_RUNE");
                break;
            case (byte)GoodItemBase.P_TYPE.GOOD:
                name = TextConstant.GetValue("PTYPE_GOOD");
                break;
            default:
                // Unknown types skip GetValue and return a fixed string that includes the raw
                // code, so the code is visible in the result.
                name = "ItemPTypeToString UnknowType " + type;
                break;
        }

        return name;
    }

    #endregion

}
