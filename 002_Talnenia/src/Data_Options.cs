/*
 * Holds the player's client options and builds their defaults from the settings table in
 * ItemManager.getInstance.settingMap, keyed by setting id. The parameterless constructor reads
 * quality, camera positions, audio and prompt defaults from that table. It then replaces the
 * quality with a level picked from the device's fill rate and screen size, and finally applies the
 * Low toggle preset. OptionsSystem calls Check on options loaded from disk to refresh camera
 * positions and to rebuild the push and prompt dictionaries, so that only ids still in the table
 * survive while keeping stored values for them. SetLevel maps a quality level to the region,
 * battle and asset-bundle toggles and pushes the asset-bundle ones into AssetBundleUti.
 * OptionQualityData is a separate component that only logs device capabilities.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class OptionData
{
    //光影设置
    public enum QuaLvlType
    {
        /// <summary>
        /// Members are -1, 0, 2 and 4, not a contiguous range; the gaps matter because table
        /// defaults are tested with Enum.IsDefined.
        /// </summary>
        None = -1,
        Low,
        Mid = 2,
        High = 4,
    }
    public enum CamLvlType
    {
        None,//dont change now
        /// <summary>
        /// Far, Mid and Near are 1, 2 and 3; CameraPos subtracts one to index CameraPosArr, so None
        /// (0) has no slot.
        /// </summary>
        Far,
        Mid,
        Near,
    }
    public QuaLvlType Quality = QuaLvlType.Mid;
    public CamLvlType Camera = CamLvlType.Far;
    /// <summary>
    /// Three slots, one per non-None camera level, filled from setting row 92001002 by the
    /// constructor and by Check; slots that no valid entry reaches are left at Vector3.zero.
    /// </summary>
    [System.NonSerialized]
    private Vector3[] CameraPosArr = new Vector3[3];

    public bool Music = true;
    public bool Sound = true;


    //要重登生效的设置
    [System.NonSerialized]
    public bool AlterSyncPlayer = true;
    public bool CameraShake = true;
    public bool TeamInvite = true;
    public bool Singled=true;//双击技能释放施法
    //给服务器的设置
    public Dictionary<int, bool> NoMorePushDict = new Dictionary<int, bool>();
    //给客户端的设置
    public Dictionary<int, PromptEnum> NoMorePromptDict = new Dictionary<int, PromptEnum>();
    /// <summary>
    /// The constructor leaves this and the next dictionary empty; they are filled only through
    /// their Save methods below or copied by the copy constructor.
    /// </summary>
    public Dictionary<int, bool> QualitySettingDict = new Dictionary<int, bool>();
    public Dictionary<int, bool> EquipDecomposeDict = new Dictionary<int, bool>();

    public bool IsFirstLogin = true;

    //光影设置拓展
    public SkinQuality AB_SkinMeshRenderer_Toogle;
    public bool AB_Particle_Toogle = true;
    public bool Region_Particle_Toogle = true;
    public bool Region_Fog_Toogle = true;
    public bool Region_SyncPlayer_Toogle = true;
    public bool Region_Animation_Toogle = true;
    public bool Battle_Particle_Toogle = true;
    public bool Battle_Fog_Toogle = true;

    /// <summary>
    /// If the settings table is not loaded yet it returns at once. That leaves the field
    /// initializers (Quality Mid, Camera Far, every bool true, empty dictionaries) and a zeroed
    /// camera array, and AssetBundleUti is not touched.
    /// </summary>
    public OptionData()
    {
        Dictionary<int, SettingsCsv> dict = ItemManager.getInstance.settingMap;
        if (dict == null)
        {
            return;
        }

        // 读表赋值游戏质量
        SettingsCsv opt = null;
        // The quality read here is provisional: on this path the hardware check further down
        // always overwrites Quality.
        if (dict.TryGetValue(92001001, out opt))
        {
            // Example: a default of 2 gives Mid, while a default of 1 names no member and gives
            // None.
            if (Enum.IsDefined(typeof(QuaLvlType), opt.settingDefault))
            {
                Quality = (QuaLvlType)opt.settingDefault;
            }
            else
            {
                Quality = QuaLvlType.None;
            }
        }

        // 读表赋值摄像机位置
        if (dict.TryGetValue(92001002, out opt))
        {
            // settingParas holds up to three "x,y,z" triples separated by ';'. Example:
            // "1,2,3;bad;4,5,6" fills slot 0 with (1,2,3) and slot 1 with (4,5,6), skips "bad"
            // without using a slot, and leaves slot 2 zero.
            string[] posStrs = opt.settingParas.Split(';');
            int len = 0;
            for (int i = 0; i < posStrs.Length; i++)
            {
                string[] coms = posStrs[i].Split(',');
                float x, y, z;
                // A part needs at least three comma-separated numbers, parsed with the current
                // culture's number format; components after the third are ignored.
                if (coms.Length > 2
                    && float.TryParse(coms[0], out x)
                    && float.TryParse(coms[1], out y)
                    && float.TryParse(coms[2], out z)
                    )
                {
                    CameraPosArr[len] = new Vector3(x, y, z);
                    // len counts accepted triples; once the third is stored the loop stops, so a
                    // fourth triple can never index past the array.
                    if (++len > 2) { break; }
                }
            }
            for (int i = len; i < 3; i++)
            {
                CameraPosArr[i] = Vector3.zero;
            }

            // Same membership test as quality: defaults 1 to 3 pick Far, Mid or Near, and 0 or any
            // other value gives None, which makes CameraPos return zero.
            if (Enum.IsDefined(typeof(CamLvlType), opt.settingDefault))
            {
                Camera = (CamLvlType)opt.settingDefault;
            }
            else
            {
                Camera = CamLvlType.None;
            }
        }

        // 读表赋值音量
        defaultSetting(dict, 92001003, ref Music);
        // Defaults of 1 and 2 set Music and Sound; any other value keeps them true.
        defaultSetting(dict, 92001004, ref Sound);

        // 检查所支持最高画质
        int lvlLen = getSupportBestQuality();
        // lvlLen counts the fill-rate thresholds the device passes: 3 or more gives High, 1 or 2
        // gives Mid, and 0 gives Low. A None read from the table is replaced here as well.
        if (lvlLen > 2)
        {
            Quality = QuaLvlType.High;
        }
        else if (lvlLen > 0)
        {
            Quality = QuaLvlType.Mid;
        }
        else
        {
            Quality = QuaLvlType.Low;
        }

        // 读表赋值其他项

        //重登角色生效的设置
        AlterSyncPlayer = true;

        //读表的提示设置
        defaultSetting(dict, 92002002, ref CameraShake);
        defaultSetting(dict, 92002003, ref TeamInvite);
        defaultSetting(dict, 92002004, ref Singled);


        // Each row with settingTabEnum 3 lists several ids in settingParas separated by ';'. Every
        // parsable id gets that row's default, which is true only for default 1 because
        // TargetValue starts false. Example: "101;102;x" with default 1 adds 101 and 102 as true
        // and skips "x".
        foreach (var pair in dict)
        {
            if (pair.Value.settingTabEnum == 3)
            {
                bool TargetValue = false;
                defaultSetting(dict, pair.Value.settingId, ref TargetValue);
                string[] ids = pair.Value.settingParas.Split(';');
                for (int i = 0; i < ids.Length; i++)
                {
                    int sID = 0;
                    if (int.TryParse(ids[i], out sID))
                    {
                        // An id already added by an earlier row is overwritten rather than added
                        // twice, which would throw.
                        if (!NoMorePushDict.ContainsKey(sID))
                        {
                            NoMorePushDict.Add(sID, TargetValue);
                        }
                        else
                        {
                            NoMorePushDict[sID] = TargetValue;
                        }
                    }
                }
            }
        }

        // Each row with settingTabEnum 4 carries one id in settingParas; default 1 stores NoPrompt
        // and any other default stores Prompt. Example: settingParas "55" with default 1 gives
        // {55: NoPrompt}, while a non-integer settingParas adds nothing.
        foreach (var pair in dict)
        {
            if (pair.Value.settingTabEnum == 4)
            {
                bool TargetValue = false;
                defaultSetting(dict, pair.Value.settingId, ref TargetValue);
                int sID = 0;
                if (int.TryParse(pair.Value.settingParas, out sID))
                {
                    PromptEnum p = TargetValue ? PromptEnum.NoPrompt : PromptEnum.Prompt;
                    if (!NoMorePromptDict.ContainsKey(sID))
                    {
                        NoMorePromptDict.Add(sID, p);
                    }
                    else
                    {
                        NoMorePromptDict[sID] = p;
                    }
                }
            }
        }
        // On this path the toggles start from the Low preset, whatever Quality was chosen above;
        // this also pushes Low's particle and skin values into AssetBundleUti.
        SetLevel(QuaLvlType.Low);
    }

    /// <summary>
    /// Copies another instance for OptionsSystem.Save. The dictionaries get new instances holding
    /// bool or enum values, so later edits on either side stay separate. AB_SkinMeshRenderer_Toogle
    /// and Region_SyncPlayer_Toogle keep their initial values here; Save calls SetLevel right after
    /// copying, which sets the former unless Quality is None.
    /// </summary>
    public OptionData(OptionData data)
    {
        Region_Particle_Toogle = data.Region_Particle_Toogle;
        Region_Fog_Toogle = data.Region_Fog_Toogle;
        Region_Animation_Toogle = data.Region_Animation_Toogle;
        Battle_Particle_Toogle = data.Battle_Particle_Toogle;
        Battle_Fog_Toogle = data.Battle_Fog_Toogle;

        AB_Particle_Toogle = data.AB_Particle_Toogle;

        Quality = data.Quality;
        Camera = data.Camera;
        Music = data.Music;
        Sound = data.Sound;
        AlterSyncPlayer = data.AlterSyncPlayer;
        CameraShake = data.CameraShake;
        TeamInvite = data.TeamInvite;
        Singled = data.Singled;
        // The same array object is shared, so a later Check on either instance changes the camera
        // positions that both see.
        CameraPosArr = data.CameraPosArr;

        IsFirstLogin = data.IsFirstLogin;

        NoMorePushDict = new Dictionary<int, bool>(data.NoMorePushDict);
        NoMorePromptDict = new Dictionary<int, PromptEnum>(data.NoMorePromptDict);
        QualitySettingDict = new Dictionary<int, bool>(data.QualitySettingDict);
        EquipDecomposeDict = new Dictionary<int, bool>(data.EquipDecomposeDict);
    }

    /// <summary>
    /// Leaves Quality, Camera and the bool options as loaded, and only refreshes camera positions
    /// and the two id dictionaries from the current table.
    /// </summary>
    public void Check()
    {
        // 读表赋值摄像机位置
        Dictionary<int, SettingsCsv> dict = ItemManager.getInstance.settingMap;
        SettingsCsv opt = null;
        if (dict.TryGetValue(92001002, out opt))
        {
            string[] posStrs = opt.settingParas.Split(';');
            int len = 0;
            for (int i = 0; i < posStrs.Length; i++)
            {
                string[] coms = posStrs[i].Split(',');
                float x, y, z;
                if (coms.Length > 2
                    && float.TryParse(coms[0], out x)
                    && float.TryParse(coms[1], out y)
                    && float.TryParse(coms[2], out z)
                    )
                {
                    CameraPosArr[len] = new Vector3(x, y, z);
                    if (++len > 2) { break; }
                }
            }
            // Needed here because the array may already hold positions from an earlier fill, or be
            // shared with a copy; slots that no valid triple reached are reset to zero.
            for (int i = len; i < 3; i++)
            {
                CameraPosArr[i] = Vector3.zero;
            }
        }

        // 检查：服务器通知设置
        // 去掉已失效的配置，保留配置的有效位
        Dictionary<int, bool> newNoMorePushDict = new Dictionary<int, bool>();
        // First the table defaults for every current tab-3 id are collected, then stored values
        // are laid over them only for ids still present. Ids dropped from the table vanish, and
        // new ids get their default.
        foreach (KeyValuePair<int, SettingsCsv> pair in dict)
        {
            if (pair.Value.settingTabEnum == 3)
            {
                bool TargetValue = false;
                defaultSetting(dict, pair.Value.settingId, ref TargetValue);
                string[] ids = pair.Value.settingParas.Split(';');
                for (int i = 0; i < ids.Length; i++)
                {
                    int sID = 0;
                    if (int.TryParse(ids[i], out sID))
                    {
                        // A duplicate id across rows keeps the value from the last row iterated.
                        newNoMorePushDict[sID] = TargetValue;
                    }
                }
            }
        }

        foreach (KeyValuePair<int, bool> pair in NoMorePushDict)
        {
            // Example: stored {101: false, 999: true} and a table that now lists 101 and 102 with
            // default 1 give {101: false, 102: true}.
            if (newNoMorePushDict .ContainsKey(pair.Key))
            {
                newNoMorePushDict[pair.Key] = pair.Value;
            }
        }

        NoMorePushDict = newNoMorePushDict;

        // 检查:本地提示设置
        // 去掉已失效的配置，保留配置的有效位
        Dictionary<int, PromptEnum> newNoMorePromptDict = new Dictionary<int, PromptEnum>();
        // The prompt map is rebuilt with Prompt for every current tab-4 id, not with the row's
        // default; a stored choice then replaces it for ids still in the table.
        foreach (KeyValuePair<int, SettingsCsv> pair in dict)
        {
            if (pair.Value.settingTabEnum == 4)
            {
                bool TargetValue = false;
                defaultSetting(dict, pair.Value.settingId, ref TargetValue);
                int sID = 0;
                if (int.TryParse(pair.Value.settingParas, out sID))
                {
                    newNoMorePromptDict.Add(sID, PromptEnum.Prompt);
                }
            }
        }
        foreach (KeyValuePair<int, PromptEnum> pair in NoMorePromptDict)
        {
            if (newNoMorePromptDict.ContainsKey(pair.Key))
            {
                newNoMorePromptDict[pair.Key] = pair.Value;
            }
        }
        NoMorePromptDict = newNoMorePromptDict;

    }


    /// <summary>
    /// Applies a table default to a bool: settingDefault 1 sets true, 2 sets false, and a missing
    /// id or any other value leaves the caller's value as it was. Example: default 0 on a field
    /// initialized true keeps it true.
    /// </summary>
    private void defaultSetting(Dictionary<int, SettingsCsv> cfgDict, int id, ref bool setting)
    {
        SettingsCsv def = null;
        if (cfgDict.TryGetValue(id, out def))
        {
            if (def.settingDefault == 1)
            {
                setting = true;
            }
            else if (def.settingDefault == 2)
            {
                setting = false;
            }
        }
    }

    // 获取支持的最高画质索引
    private int getSupportBestQuality()
    {

        // needGPU below is the screen pixel count plus 120000, scaled by cpuSpt / 1000000; each
        // threshold multiplies it by an entry of lvlPowers.
        int cpuSpt = 30;
        int fillrate = SystemInfo.graphicsPixelFillrate;
        int shaderLevel = SystemInfo.graphicsShaderLevel;
        int GPURAM = SystemInfo.graphicsMemorySize;
        int cpuCores = SystemInfo.processorCount;

        //如果无法获取GPU能力(fillrate==-1)，自己估算一个
        if (fillrate < 0)
        {
            // Example estimate: shader level 30 gives 3000, four cores double it to 6000, and 1024
            // MB of graphics memory doubles it again to 12000; 128 MB or less would halve it
            // instead.
            if (shaderLevel < 10)
            {
                fillrate = 1000;
            }
            else if (shaderLevel < 20)
            {
                fillrate = 1300;
            }
            else if (shaderLevel < 30)
            {
                fillrate = 2000;
            }
            else
            {
                fillrate = 3000;
            }

            if (cpuCores >= 6)
            {
                fillrate *= 3;
            }
            else if (cpuCores >= 3)
            {
                fillrate *= 2;
            }


            if (GPURAM >= 512)
            {
                fillrate *= 2;
            }
            else if (GPURAM <= 128)
            {
                fillrate /= 2;
            }
        }

        // Example: 1920x1080 gives (2073600 + 120000) * 0.00003 = 65.808.
        float needGPU = (Screen.width * Screen.height + 120000) * (cpuSpt / 1000000.0f);
        float[] lvlPowers = new float[] { 5, 30, 80, 130, 200, 320 };
        int lvlLen = 0;
        // Each pass compares against the next threshold, needGPU * lvlPowers[lvlLen + 1], and
        // stops at the first one the fill rate does not exceed. The count is capped by the number
        // of Unity quality levels minus one and by 5. With needGPU 65.808 and fill rate 12000, the
        // thresholds 1974, 5265 and 8555 are passed and 13162 is not, so 3 is returned when at
        // least four quality levels exist.
        for (; lvlLen < QualitySettings.names.Length - 1 && lvlLen < lvlPowers.Length - 1; lvlLen++)
        {
            if (fillrate <= needGPU * lvlPowers[lvlLen + 1]) { break; }
        }

        return lvlLen;
    }

    /// <summary>
    /// Far, Mid and Near read slots 0, 1 and 2; None, or a slot left unparsed, yields Vector3.zero.
    /// </summary>
    public Vector3 CameraPos
    {
        get
        {
            if (Camera != CamLvlType.None)
            {
                return CameraPosArr[(int)Camera - 1];
            }
            return Vector3.zero;
        }
    }

    /// <summary>
    /// 获取画面质量设置字典
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, bool> GetQualitySettingDict()
    {
        // Returns a copy, so callers can edit it freely but must pass it back through
        // SaveQualitySettingDict to keep changes.
        return new Dictionary<int, bool>(QualitySettingDict);
    }

    /// <summary>
    /// 保存画面质量设置字典
    /// </summary>
    /// <param name="dict">画面质量设置字典</param>
    public void SaveQualitySettingDict(Dictionary<int, bool> dict)
    {
        // A null argument clears the settings; the argument is copied, so later edits by the
        // caller do not reach this object.
        if (dict == null)
        {
            dict = new Dictionary<int, bool>();
        }
        QualitySettingDict = new Dictionary<int, bool>(dict);
        // Save copies this object into a new OptionsSystem.Option and writes it to disk without a
        // prompt. Afterwards the stored options are that copy, not this instance. Without a
        // registered OptionsSystem, only this field changes.
        OptionsSystem optionsSystem = GameSystem.GetGameSystem<OptionsSystem>();
        if (optionsSystem != null)
        {
            optionsSystem.Save(this, true, false);
        }
    }


    /// <summary>
    /// 获取装备分解设置字典
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, bool> GetEquipDecomposeDict()
    {
        // Also a copy; changes take effect only through SaveEquipDecomposeDict.
        return new Dictionary<int, bool>(EquipDecomposeDict);
    }

    /// <summary>
    /// 保存装备分解设置字典
    /// </summary>
    /// <param name="dict">装备分解设置字典</param>
    public void SaveEquipDecomposeDict(Dictionary<int, bool> dict)
    {
        if (dict == null)
        {
            dict = new Dictionary<int, bool>();
        }

        // Same copy-then-save path as SaveQualitySettingDict.
        EquipDecomposeDict = new Dictionary<int, bool>(dict);
        OptionsSystem optionsSystem = GameSystem.GetGameSystem<OptionsSystem>();
        if (optionsSystem != null)
        {
            optionsSystem.Save(this, true, false);
        }
    }

    /// <summary>
    /// Quality None matches no case, so the toggles keep their current values, but the two
    /// AssetBundleUti fields are still reassigned from them.
    /// </summary>
    public void SetLevel(QuaLvlType type)
    {

        Debuger.Log("OptionData.SetLevel " + type.ToString());
        switch (type)
        {
            case QuaLvlType.High:
                {
                    Region_Particle_Toogle = true;
                    Region_Fog_Toogle = true;
                    Region_Animation_Toogle = true;
                    Battle_Particle_Toogle = true;
                    Battle_Fog_Toogle = true;

                    //老代码
                    AB_Particle_Toogle = true;
                    AB_SkinMeshRenderer_Toogle = SkinQuality.Auto;
                    break;
                }
            case QuaLvlType.Mid:
                {
                    Region_Particle_Toogle = true;
                    Region_Fog_Toogle = false;
                    Region_Animation_Toogle = false;
                    Battle_Particle_Toogle = true;
                    Battle_Fog_Toogle = false;

                    //老代码
                    AB_Particle_Toogle = false;
                    AB_SkinMeshRenderer_Toogle = SkinQuality.Bone2;
                    break;
                }
            case QuaLvlType.Low:
                {
                    Region_Particle_Toogle = false;
                    Region_Fog_Toogle = false;
                    Region_Animation_Toogle = false;
                    Battle_Particle_Toogle = false;
                    Battle_Fog_Toogle = false;

                    //老代码
                    AB_Particle_Toogle = false;
                    AB_SkinMeshRenderer_Toogle = SkinQuality.Bone1;
                    break;
                }
        }

        // AssetBundleUti holds these in static fields, so the most recent SetLevel call on any
        // instance decides them.
        AssetBundleUti.ShowParticleSys = AB_Particle_Toogle;
        AssetBundleUti.ShowSkinMeshRenderer = AB_SkinMeshRenderer_Toogle;
    }
}

/// <summary>
/// Diagnostic component: on Start it writes device and graphics capabilities to the log, then
/// support for each RenderTextureFormat, and stores nothing.
/// </summary>
public class OptionQualityData : MonoBehaviour
{


    void Start()
    {
        Debuger.Log("******************** OptionQualityData SystemInfo Begin ********************");
        Debuger.Log("SystemInfo.deviceModel    " + SystemInfo.deviceModel);
        Debuger.Log("SystemInfo.deviceName    " + SystemInfo.deviceName);
        Debuger.Log("SystemInfo.deviceType    " + SystemInfo.deviceType);
        Debuger.Log("SystemInfo.deviceUniqueIdentifier    " + SystemInfo.deviceUniqueIdentifier);
        Debuger.Log("SystemInfo.graphicsDeviceID    " + SystemInfo.graphicsDeviceID);
        Debuger.Log("SystemInfo.graphicsDeviceName    " + SystemInfo.graphicsDeviceName);
        Debuger.Log("SystemInfo.graphicsDeviceVendor    " + SystemInfo.graphicsDeviceVendor);
        Debuger.Log("SystemInfo.graphicsDeviceVendorID    " + SystemInfo.graphicsDeviceVendorID);
        Debuger.Log("SystemInfo.graphicsDeviceVersion    " + SystemInfo.graphicsDeviceVersion);
        Debuger.Log("SystemInfo.graphicsMemorySize    " + SystemInfo.graphicsMemorySize.ToString());
        Debuger.Log("SystemInfo.graphicsPixelFillrate    " + SystemInfo.graphicsPixelFillrate.ToString());
        Debuger.Log("SystemInfo.graphicsShaderLevel    " + SystemInfo.graphicsShaderLevel.ToString());
        Debuger.Log("SystemInfo.maxTextureSize    " + SystemInfo.maxTextureSize.ToString());
        Debuger.Log("SystemInfo.npotSupport    " + SystemInfo.npotSupport.ToString());
        Debuger.Log("SystemInfo.operatingSystem    " + SystemInfo.operatingSystem.ToString());
        Debuger.Log("SystemInfo.processorCount    " + SystemInfo.processorCount.ToString());
        Debuger.Log("SystemInfo.processorType    " + SystemInfo.processorType.ToString());
        Debuger.Log("SystemInfo.supportedRenderTargetCount    " + SystemInfo.supportedRenderTargetCount.ToString());
        Debuger.Log("SystemInfo.supports3DTextures    " + SystemInfo.supports3DTextures.ToString());
        Debuger.Log("SystemInfo.supportsAccelerometer    " + SystemInfo.supportsAccelerometer.ToString());
        Debuger.Log("SystemInfo.supportsComputeShaders    " + SystemInfo.supportsComputeShaders.ToString());
        Debuger.Log("SystemInfo.supportsGyroscope    " + SystemInfo.supportsGyroscope.ToString());
        Debuger.Log("SystemInfo.supportsImageEffects    " + SystemInfo.supportsImageEffects.ToString());
        Debuger.Log("SystemInfo.supportsInstancing    " + SystemInfo.supportsInstancing.ToString());
        Debuger.Log("SystemInfo.supportsLocationService    " + SystemInfo.supportsLocationService.ToString());
        Debuger.Log("SystemInfo.supportsRenderTextures    " + SystemInfo.supportsRenderTextures.ToString());
        Debuger.Log("SystemInfo.supportsShadows    " + SystemInfo.supportsShadows.ToString());
        Debuger.Log("SystemInfo.supportsSparseTextures    " + SystemInfo.supportsSparseTextures.ToString());
        Debuger.Log("SystemInfo.supportsStencil    " + SystemInfo.supportsStencil.ToString());
        Debuger.Log("SystemInfo.supportsVertexPrograms    " + SystemInfo.supportsVertexPrograms.ToString());
        Debuger.Log("SystemInfo.systemMemorySize    " + SystemInfo.systemMemorySize.ToString());
        var enumValues = Enum.GetValues(typeof(RenderTextureFormat));
        // Logs one support flag per format value, in enum order.
        foreach (int item in enumValues)
        {
            RenderTextureFormat renderTextureFormat = (RenderTextureFormat)item;
            Debuger.Log("SystemInfo.systemMemorySize    " + SystemInfo.SupportsRenderTextureFormat(renderTextureFormat));
        }
        Debuger.Log("******************** OptionQualityData SystemInfo End ********************");

    }

}
