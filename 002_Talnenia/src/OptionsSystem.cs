/*
 * Owns the single shared OptionData in a static field, loading it from an XML file in the storage
 * folder on first access or in Init. The file name includes an MD5 of the publish version, so a
 * different version finds no file and starts from table defaults. Save replaces the options with a
 * copy of the edited ones and reapplies the quality presets. It then optionally writes the file
 * and, only when AlterSyncPlayer changed, sends an OptionsUpdateRequest whose reply just reports
 * failures. Subscribers to OnOptionDataUpdateCallback hear of each replacement, including the null
 * set by Dispose.
 */
using System;
using Talnenia.Net;
using System.IO;
using CommonLang.Xml;
using System.Xml;
using UnityEngine;
public class OptionsSystem : GameSystemBase
{
    private static OptionData mOptionData;

    //player info change callback
    public Action<OptionData> OnOptionDataUpdateCallback;

    // 玩家配置文件路径
    static string defaultCFGPath = ProjectSystem.StorageFolder + "/Options_" + MD5.ComContent(BuildProject.BPData.GetInstance().BP_PubilshVersion) + ".xml";

    /// <summary>
    /// Loads lazily on first read. The private setter fires OnOptionDataUpdateCallback only when
    /// the reference actually changes and an OptionsSystem is registered.
    /// </summary>
    public static OptionData Option
    {
        get
        {
            if (mOptionData == null)
            {
                mOptionData = LoadCFG();
            }
            return mOptionData;
        }
        private set
        {
            if (value != mOptionData)
            {
                mOptionData = value;
                var optionsSystem = GameSystem.GetGameSystem<OptionsSystem>();
                if (optionsSystem != null && optionsSystem.OnOptionDataUpdateCallback != null)
                {
                    optionsSystem.OnOptionDataUpdateCallback(value);
                }
            }
        }
    }

    /// <summary>
    /// Loads again unconditionally, replacing any lazily loaded instance through the field, so no
    /// callback fires.
    /// </summary>
    public override void Init()
    {
        base.Init();
        mOptionData = LoadCFG();
        this.setGameQuality(OptionsSystem.Option.Quality);
    }

    public void OnCharacterUpdate()
    {
        // setStatus 1 means true; any other value means false.
        OptionsSystem.Option.AlterSyncPlayer = RoleDataManager.getInstance().characterInfo.setStatus == 1 ? true : false;
    }

    #region 覆盖方法
    public override uint GetSysID()
    {
        return 407u;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        return MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_Options);
    }

    public override bool Command(string[] content)
    {
        // Only "logout" is handled; any other first word returns false.
        if (content[0] == "logout")
        {
            GameLogic.Instance.LogoutGame();
            return true;
        }
        return false;
    }
    #endregion

    void setGameQuality(OptionData.QuaLvlType level)
    {
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {

        UInt16 hProtocolId = protocol.MessageId();
        switch (hProtocolId)
        {
            case (ushort)MessageID.OPTION_UPDATE_RESP:
                this.OnGameOptionUpdateResponse(protocol);
                break;
        }
    }

    void RequestTimeout()
    {
        MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.OPTIONUPDATETIMEOUT));
    }

    private void GameOptionUpdateRequest(OptionData od)
    {
        // RequestTimeout is passed as the callback that shows a floating tip; the response handler
        // hides the indicator.
        MFUIAlertManager.ShowLoadings(true, true, 10f, RequestTimeout);
        OptionsUpdateRequest req = new OptionsUpdateRequest();
        // The server receives only AlterSyncPlayer, as 1 or 0.
        req.status = (byte)(od.AlterSyncPlayer == true ? 1 : 0);
        NetModule.SendProtocol(req);
    }

    private void OnGameOptionUpdateResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        OptionsUpdateResponse dataResponse = protocol as OptionsUpdateResponse;
        if (dataResponse.Success == false && dataResponse != null)
        {
            HerosPrompt.Prompt(dataResponse.msgData, null, null, false);
        }
    }

    // 读取玩家配置
    private static OptionData LoadCFG()
    {
        // A missing file yields table defaults with hardware-detected quality; a read or parse
        // error is logged and also yields defaults.
        try
        {
            if (!File.Exists(defaultCFGPath))
            {
                return new OptionData();
            }

            XmlDocument doc = XmlUtil.LoadXML(defaultCFGPath);

            OptionData cfg = XmlUtil.XmlToObject(typeof(OptionData), doc) as OptionData;
            // SetLevel restores the toggles from the saved Quality and republishes them to
            // AssetBundleUti. Check then drops ids no longer in the table, but only once an
            // OptionsSystem is registered.
            cfg.SetLevel(cfg.Quality);
            if (cfg != null)
            {
                var optionsSystem = GameSystem.GetGameSystem<OptionsSystem>();

                if (optionsSystem != null)
                {
                    cfg.Check();
                }
            }
            else
            {
                // 未找到配置时返回初始数据
                cfg = new OptionData();
            }

            return cfg;
        }
        catch (Exception e)
        {
            Debuger.LogError(e.Message);
            return new OptionData();
        }
    }
    #region 释放系统资源
    protected override void Dispose()
    {

        // Goes through the setter, so when options were loaded, subscribers receive null.
        Option = null;
        base.Dispose();
    }
    #endregion

    /// <summary>
    /// 保存配置
    /// </summary>
    /// <param name="optData">更改后的配置</param>
    /// <param name="saveLocal">true:保存到本地</param>
    /// <param name="needPrompt">是否需要提示用户结果 true：需要 false:不需要</param>
    public void Save(OptionData optData, bool saveLocal = true, bool needPrompt = true)
    {
        if (optData != null)
        {
            // This must be compared before the replacement below; afterwards the stored value
            // would already equal optData's.
            if (OptionsSystem.Option.AlterSyncPlayer != optData.AlterSyncPlayer)
            {
                GameOptionUpdateRequest(optData);
            }
            OptionsSystem.Option = new OptionData(optData);//使界面关闭时不影响数据
            GameSystem.OnOption();
            this.setGameQuality(OptionsSystem.Option.Quality);
            // The preset for Quality overrides any individual toggle values carried in optData,
            // unless Quality is None.
            OptionsSystem.Option.SetLevel(OptionsSystem.Option.Quality);
            if (saveLocal)
            {
                bool succeed = IntenalSave();
                if (needPrompt)
                {
                    Message msg = null;
                    if (succeed)
                    {
                        msg = new Message() { id = 60300112 };//游戏设置保存成功！
                    }
                    else
                    {
                        msg = new Message() { id = 60300114 };//游戏设置失败
                    }

                    HerosPrompt.Prompt(msg, null, null, false);
                }
            }
        }
    }

    /// <summary>
    /// 本地保存设置
    /// </summary>
    /// <returns></returns>
    private bool IntenalSave()
    {
        try
        {
            // Serializes whatever Option holds now, which Save has just replaced; an exception is
            // logged and reported as false.
            XmlDocument xmldoc = XmlUtil.ObjectToXml(OptionsSystem.Option);
            xmldoc.Save(defaultCFGPath);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
            return false;
        }

        return true;
    }

}
