/*
 * Registry of UI panel IDs with their prefab resource paths and module names. Each ID constant is
 * paired with a UINAME path. GetNameByUIID serves BaseUI.GetResName, GetModleNameByUIID groups IDs
 * by module, and UIIdToString formats IDs for logs. The scene aliases reuse existing ID values,
 * and unknown IDs map to an empty string.
 */
using UnityEngine;

public class UIConstant
{
    /// <summary>
    /// ID 0 marks a missing ID. BaseUI.GetID returns it by default, and every lookup here returns
    /// an empty string for it.
    /// </summary>
    public const uint UIID_WRONG_ID                 = 0x00000000;
    public const string UINAME_WRONG_NAME           = "";

    #region Modal UIIDs
    //Common
    public const uint UIID_GENERAL_ALERT            = 0x00020000;
    public const string UINAME_GENERAL_ALERT        = "NGUIPrefabs/Common/General_AlertView";
    public const uint UIID_GENERAL_NOTIFY           = 0x00030000;
    public const string UINAME_GENERAL_NOTIFY       = "NGUIPrefabs/Common/General_NotifyView";
    public const uint UIID_GENERAL_FRAME = 0x00050000;
    public const string UINAME_GENERAL_FRAME = "NGUIPrefabs/Common/Panel_GeneralFrame";

    /// <summary>
    /// The loading and login panels take 0x60000 to 0x90000, and the mask takes 0x100000, all
    /// outside the common 0x2xxxx to 0x5xxxx values.
    /// </summary>
    public const uint UIID_LOADING_GAMELOAD = 0x60000;
    public const string UINAME_LOADING_GAMELOAD = "NGUIPrefabs/Loading/PanelScene_Loading";
	public const uint UIID_LOADING_GAMELOGO = 0x70000;
    public const string UINAME_LOADING_GAMELOGO = "NGUIPrefabs/Login/Panel_Logo";
    public const uint UIID_LOADING_GAMELOAD_MASK = 0x100000;
    public const string UINAME_LOADING_GAMELOAD_MASK = "NGUIPrefabs/Loading/PanelScene_Loading_Mask";
    public const uint UIID_LOADING_EARTH = 0x80000;
    public const string UINAME_LOADING_EARTH = "NGUIPrefabs/Login/Panel_LoginEarth";
    public const uint UIID_LOADING_NET = 0x90000;
    public const string UINAME_LOADING_NET = "NGUIPrefabs/Loading/PanelNet_Loading";
    #endregion
    #region NonModal UIIDs
    //InGame
    public const uint UIID_INGAME_HUD = 0x30010000;
    public const string UINAME_INGAME_HUD = "NGUIPrefabs/Battle/Panel_Battle";
    #endregion

    #region Panels by scene
    /// <summary>Scene loading screen.</summary>
    public const uint UIRootGameLoading = UIID_LOADING_GAMELOAD;
    /// <summary>Mask over the scene loading screen.</summary>
    public const uint UIRootGameLoadingMask = UIID_LOADING_GAMELOAD_MASK;
    /// <summary>The alert view (UIAlertViewNew).</summary>
    public const uint UIAlertViewNew = UIID_GENERAL_ALERT;
    /// <summary>Panel of the Logo scene.</summary>
    public const uint UIRootLogo = UIID_LOADING_GAMELOGO;
    /// <summary>Panel opened on entering RegistScene: the earth loading bar of the patch steps.</summary>
    public const uint UIUserLogin = UIID_LOADING_EARTH;
    /// <summary>Panel kept ready in RegistScene: the network wait indicator of sign-in.</summary>
    public const uint UIRegister = UIID_LOADING_NET;
    /// <summary>Panel of the Stage (battle) scene.</summary>
    public const uint UIRootStage = UIID_INGAME_HUD;
    #endregion


    //通过UIID取得该UI对应模块名称
    public static string GetModleNameByUIID(uint id)
    {
        // UIID_LOADING_GAMELOAD_MASK has no case and falls to the default empty string. The logo,
        // earth and net panels belong to "Login", while scene loading belongs to "Loading".
        switch (id)
        {
            case UIID_WRONG_ID:
                return string.Empty;

            case UIID_LOADING_GAMELOAD:
                return "Loading";

            case UIID_GENERAL_ALERT:
            case UIID_GENERAL_NOTIFY:
            case UIID_GENERAL_FRAME:
                return "Common";


            case UIID_LOADING_GAMELOGO:
            case UIID_LOADING_EARTH:
			case UIID_LOADING_NET:
                return "Login";

                
            case UIID_INGAME_HUD:
                return "Battle";

            default:
                return string.Empty;
        }
    }

    //通过UIID取得该UI对应资源路径
    public static string GetNameByUIID(uint id)
    {
        // Every ID constant above has a path case here, so an empty result means the ID is 0 or
        // unknown.
        switch (id)
        {
            case UIID_WRONG_ID:
                return string.Empty;

            case UIID_GENERAL_ALERT:
                return UINAME_GENERAL_ALERT;
            case UIID_GENERAL_NOTIFY:
                return UINAME_GENERAL_NOTIFY;
            case UIID_GENERAL_FRAME:
                return UINAME_GENERAL_FRAME;

            case UIID_LOADING_GAMELOGO:
                return UINAME_LOADING_GAMELOGO;
            case UIID_LOADING_GAMELOAD:
                return UINAME_LOADING_GAMELOAD;
            case UIID_LOADING_GAMELOAD_MASK:
                return UINAME_LOADING_GAMELOAD_MASK;               
			case UIID_LOADING_EARTH:
                return UINAME_LOADING_EARTH;           
			
			
            case UIID_LOADING_NET:
                return UINAME_LOADING_NET; 

            case UIID_INGAME_HUD:
                return UINAME_INGAME_HUD;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only some IDs are named here. The logo, mask and earth IDs fall to the default, for example
    /// "Unknow UI ID: 0x70000". A named ID gives, for example,
    /// "0x20000\t\tUIConstant.UIID_GENERAL_ALERT".
    /// </summary>
    public static string UIIdToString(uint id)
    {
        switch (id)
        {
            case UIID_WRONG_ID:
                return DecToHex(id) + "\t\tUIConstant.UIID_WRONG_ID";


            case UIID_GENERAL_ALERT:
                return DecToHex(id) + "\t\tUIConstant.UIID_GENERAL_ALERT";
            case UIID_GENERAL_NOTIFY:
                return DecToHex(id) + "\t\tUIConstant.UIID_GENERAL_NOTIFY";
            case UIID_GENERAL_FRAME:
                return DecToHex(id) + "\t\tUIConstant.UIID_GENERAL_FRAME";

            case UIID_LOADING_GAMELOAD:
                return DecToHex(id) + "\t\tUIConstant.UIID_LOADING_GAMELOAD";

            case UIID_LOADING_NET:
                return DecToHex(id) + "\t\tUIConstant.UIID_LOADING_NET";

            case UIID_INGAME_HUD:
                return DecToHex(id) + "\t\tUIConstant.UIID_INGAME_HUD";
            default:
                return "Unknow UI ID: " + DecToHex(id);
        }
    }

    public static string DecToHex(uint id)
    {
        // The "X" format gives uppercase hex without zero padding, so 0x00020000 prints as
        // 0x20000.
        return "0x" + id.ToString("X");
    }

    /// <summary>
    /// The name is not used; every input returns UIID_WRONG_ID.
    /// </summary>
    public static uint GetUIIDByName(string name)
    {
        return UIID_WRONG_ID;
    }
}
