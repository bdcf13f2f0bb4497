/*
 * Game system 401 routes character protocol messages into RoleDataManager and GameData and exposes
 * delegates and events that UI panels subscribe to. HandleOnRecvData dispatches by message ID.
 * Several handlers write the same values to both GameData.Instance.m_Data_CharacterInfo and
 * RoleDataManager's characterInfo, then call NotifyUpdate, which fires OnRecvCharacterInfoMsg and
 * informs OptionsSystem. Request methods send protocols, and the title list and equip requests
 * show a loading overlay that the matching response hides. As a region handler, it defers level-up
 * tips and ability notifications received outside a region until OnRegionLoaded replays them. Init
 * registers the handler and Dispose clears every subscriber before unregistering.
 */
using System.Collections.Generic;
using Talnenia.Net;
using UnityEngine;
using CommonUI.UI;

/// <summary>
/// 新版人物系统.
/// </summary>
public class CharacterSystem : GameSystemBase,IRegionHandler
{
    #region 公共属性
    /// <summary>
    /// Set by Open only when the panel opened, to the tab that was selected.
    /// </summary>
    public uint mTabId { get; set; }
	#endregion
	#region 公共方法
    public enum PANEL_TYPE
    {
        CHARACTER = 0,
        TITLE = 1,
    }

    public PANEL_TYPE mPanelType;
    /// <summary>
    /// Plain delegate fields assigned by UI code. Each is invoked only after a null check, so an
    /// unassigned one is silently skipped.
    /// </summary>
    public HandleCharacterTitleListInfo CharacterTitleListInfo;
    public HandleCharacterTitleInfo CharacterTitleInfo;
    public HandleUpdateTitleList UpdateTitleList;
	public HandleEquipTitleSuccess EquipTitleSuccess;
    public HandleNewTitle NewTitle;

    public event RecvCharacterInfoMsg OnRecvCharacterInfoMsg;

    public event OnMsgCharacterInfoResponse OnMsgCharInfoResponse;

    public event HandleCurrencyNotify OnCurrencyNotify;

    private int curId;
    public override void Init()
    {
        RegionAPI.AddHandler(this);
        base.Init();
    }

    /// <summary>
    /// Dropping every subscriber stops network messages arriving after disposal from calling into
    /// closed panels.
    /// </summary>
    protected override void Dispose()
    {
        // *.* 清除所有receive回调
        OnMsgCharInfoResponse = null;
        OnRecvCharacterInfoMsg = null;
        CharacterTitleListInfo = null;
        CharacterTitleInfo = null;
        UpdateTitleList = null;
        EquipTitleSuccess = null;
        NewTitle = null;
        OnCurrencyNotify = null;

        RegionAPI.RemoveHandler(this);

        base.Dispose();
    }

    public override uint  GetSysID()
    {
        return 401u;
    }

    /// <summary>
    /// Opens the character panel group and selects the requested tab. When the panel fails to open,
    /// it returns false and neither touches errorcode nor records the tab.
    /// </summary>
    public override bool  Open(UIData data, ref string errorcode)
    {
        uint fullId = data.ToFullId();
        bool idStatE = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_Character_Group_New);
        if (idStatE)
        {
            MFUICharacterGroupNew group = (MFUICharacterGroupNew)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_Character_Group_New);
            group.OpenTab(data.TabId);
            mTabId = data.TabId; 
        }

        return idStatE;
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Each known ID is cast to its protocol type. The default case recognises title info
        // responses by type test rather than by ID.
        switch (protocol.MessageId())
        {
            case (ushort)MessageID.CHARACTER_INIT_INFO_NOTIFY_4353:
                HandleCharacterInitInfoNotify((CharacterInitInfoNotify)protocol);
                break;
            case (ushort)MessageID.CHARACTER_ABILITY_NOTIFY_4355:
                HandleCharacterAbilityNotify((CharacterAbilityNotify)protocol);
                break;
            case (ushort)MessageID.CHARACTER_LEVELUP_NOTIFY_4357:
                HandleCharacterLevelUpNotify((CharacterLevelUpNotify)protocol);
                break;
            case (ushort)MessageID.CHARACTER_EXP_NOTIFY_4359:
                HandleCharacterExpNotify((CharacterExpNotify)protocol);
                break;
            case (ushort)MessageID.CHARACTER_MONEY_NOTIFY_4361:
                HandleCharacterMoneyNotify((CharacterMoneyNotify)protocol);
                break;
            case (ushort)MessageID.CHARACTER_VIT_NOTIFY_4369:
                HandleCharacterVitNotify((CharacterVitNotify)protocol);
                break;
            case (ushort)MessageID.CHARACTER_INFOR_RESPONSE_4371:
                HandleCharacterInfoResponse((CharacterInfoResponse)protocol);
                break;
            // The loading overlay is hidden and the server message is shown whether or not the
            // equip succeeded. Local title state changes only on success.
            case (ushort)MessageID.EQUIP_TITLE_RESPONSE_4405:
                EquipTitleResponse equipResponse = (EquipTitleResponse)protocol;
                if (equipResponse.Success)
                {
                    HandleEquipTitle (equipResponse);
                }
                MFUIAlertManager.ShowLoadings(false, false);
                HerosPrompt.Prompt(equipResponse.message);
                break;
            case (ushort)MessageID.CHARACTER_TITLELIST_RESPONSE_4403:
                HandleCharacterTitleList((CharacterTitleListResponse)protocol);
                break;
            case (ushort)MessageID.GETNEWTITLE_RESPONSE_4417:
                HandleGetNewTitle ((GetNewTitleResponse)protocol);
                break;
            // One prompt per received item.
            case (ushort)MessageID.RECEIVEITEMPROMPT_RESPONSE_4945:
                ReceiveItemPromptResponse itemResponse = (ReceiveItemPromptResponse)protocol;
                ShowItemValueEffect(itemResponse.infoList);
                break;
            default:
                CharacterTitleInfoResponse titleInfoResponse = protocol as CharacterTitleInfoResponse;
                if (titleInfoResponse != null)
                {
                    HandleCharacterTilteInfo(titleInfoResponse);
                }
                break;
        }
    }

	// 请求角色信息
	/*
	* param
	* roleID 要查看的角色id
	*/
    private void RequestCharacterInfo(int roleID)
    {
        NetModule.SendProtocol(new CharacterInfoRequest
        {
            roleID = roleID,
        });
    }

    public void RequestClearNewTitleTag (int id)
    {
        NetModule.SendProtocol(new ClearNewTitleTagRequest
        {
            id = id,
        });
    }

	/// <summary>
	/// The loading overlay shown here is hidden in HandleCharacterTitleList.
	/// </summary>
	public void RequestCharacterTitleList()
    {
        MFUIAlertManager.ShowLoadings(true, false);
        CharacterTitleListRequest request = new CharacterTitleListRequest();
        NetModule.SendProtocol(request);
    }
    /// <summary>
    /// 称号信息请求.
    /// </summary>
    public void RequestCharacterTitleInfo(int id)
    {
        // Remembers the title whose details were last requested.
        curId = id;
        NetModule.SendProtocol(new CharacterTitleInfoRequest
        {
            id = id
        });
    }

    /// <summary>
    /// Sends the equip title request.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="type">装备（1）、卸载（0）.</param>
    public void RequestEquipTitle (int id, byte type)
    {
        // The overlay is hidden in the EQUIP_TITLE_RESPONSE case of HandleOnRecvData, on success
        // and failure alike.
        MFUIAlertManager.ShowLoadings(true, false);
        EquipTitleRequest request = new EquipTitleRequest();
        request.id = id;
        request.SetOpt(type);
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Title IDs missing from the item manager's title table are ignored. Known ones are handed to
    /// the equip recommendation helper with the fixed values 0, 1, 1.
    /// </summary>
    private void HandleGetNewTitle (GetNewTitleResponse protocol)
    {
        GetNewTitleResponse response = protocol;
        if (ItemManager.getInstance.titleMap.ContainsKey(response.titleId))
        {
            TitleCsv title = ItemManager.getInstance.titleMap[response.titleId];
            GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().AddTitle(new TitleInfo(title.titleId, title.titleNameLang, title.titleColor, 0, 1, 1));
        }
    }

	/// <summary>
	/// The overlay is hidden even when no panel listens for the list.
	/// </summary>
	private void HandleCharacterTitleList(CharacterTitleListResponse protocol)
    {
        if(CharacterTitleListInfo != null)
        {
            CharacterTitleListInfo(protocol.titleList);
        }
        MFUIAlertManager.ShowLoadings(false, false);
    }

    /// <summary>
    /// 称号信息响应处理.
    /// </summary>
    private void HandleCharacterTilteInfo(CharacterTitleInfoResponse protocol)
    {
        if (CharacterTitleInfo != null)
        {
            CharacterTitleInfo (protocol);
        }
    }

    /// <summary>
    /// 装备称号响应处理.
    /// </summary>
	private void HandleEquipTitle(EquipTitleResponse response)
    {
        // Type 0 stores the response's title ID. Any other type clears the title to 0 in both the
        // character info and the player's title data.
        if (response.type == 0)
        {
            RoleDataManager.getInstance().characterInfo.titleId = response.id;
            RoleDataManager.getInstance().getPlayer().titleData.SetTitleInfo(response.id);
        }
        else
        {
            RoleDataManager.getInstance().characterInfo.titleId = 0;
            RoleDataManager.getInstance().getPlayer().titleData.SetTitleInfo(0);
        }
        if(EquipTitleSuccess != null)
        {
            EquipTitleSuccess(response.type, response.id, response.hightId);
        }
        if (response.Success)
        {
            NotifyUpdate();
        }
    }

    /// <summary>
    ///玩家初始化信息.
    /// </summary>
    private void HandleCharacterInitInfoNotify(CharacterInitInfoNotify protocol)
    {
        // Both holders receive the same protocol instance before the player is initialised from
        // it.
        GameData.Instance.m_Data_CharacterInfo = protocol;
        RoleDataManager.getInstance().characterInfo = protocol;
        RoleDataManager.getInstance().initPlayer();
        SDKManager.getInstance().SDKExtendInfoSubmit();
        NotifyUpdate();
    }

    /// <summary>
    ///玩家战斗数据改变后初始化信息.
    /// </summary>
    private void HandleCharacterAbilityNotify(CharacterAbilityNotify protocol)
    {
        // Inside a region, the prompts are computed first because they diff against
        // RoleDataManager's current values. Updating the stored data first would make every
        // difference zero.
        if(RegionAPI.IsRegion())
        {
            ShowPropertyValueEffect(protocol);
            for (int i = 0; i < protocol.ability.combatList.Count; i++)
            {
                // Only combat entries of type 0 produce a prompt.
                if (protocol.ability.combatList[i].type == 0)
                {
                    ShowCombatEffect(protocol.ability.combatList[i].combat);
                }
            }

            GameData.Instance.m_Data_CharacterInfo.ability.OnAbilityNotify(protocol);
            RoleDataManager.getInstance().AttrAndCombatNotify(protocol.ability);
            NotifyUpdate();
        }
        else
        {
            // Outside a region, only the latest notification is kept. A later one overwrites an
            // earlier one before OnRegionLoaded replays it.
            ability = protocol;
            isRegion = true;
        }
    }
    /// <summary>
    /// Pending ability notification and its flag, both consumed by OnRegionLoaded.
    /// </summary>
    private CharacterAbilityNotify ability;
    private bool isRegion = false;

    /// <summary>
    /// 玩家等级改变.
    /// </summary>
    private void HandleCharacterLevelUpNotify(CharacterLevelUpNotify protocol)
    {
        GameData.Instance.m_Data_CharacterInfo.lvl = protocol.lvl;
        GameData.Instance.m_Data_CharacterInfo.exp = protocol.curExp;
        GameData.Instance.m_Data_CharacterInfo.nextExp = protocol.nextExp;
        RoleDataManager.getInstance().characterInfo.lvl = protocol.lvl;
        RoleDataManager.getInstance().characterInfo.exp = protocol.curExp;
        RoleDataManager.getInstance().characterInfo.nextExp = protocol.nextExp;

        // The level-up tip is raised before listeners refresh. The inventory system is told last.
        OnReceiveLvUpNotify(protocol);

        NotifyUpdate();
        GameSystem.GetInstance().GetInventorySystem().HandleCharacterLevelUpNotify(protocol);
    }

    /// <summary>
    /// 玩家经验改变.
    /// </summary>
    private void HandleCharacterExpNotify(CharacterExpNotify protocol)
    {
        GameData.Instance.m_Data_CharacterInfo.exp = protocol.exp;
        RoleDataManager.getInstance().characterInfo.exp = protocol.exp;

        NotifyUpdate();
    }

    /// <summary>
    /// 玩家钻石金币改变.
    /// </summary>
    private void HandleCharacterMoneyNotify(CharacterMoneyNotify protocol)
    {
        // Each resource ID's amount replaces the stored value. The currency event fires before the
        // general update.
        for (int i = 0; i < protocol.resList.Count; ++i)
        {
            CharacterRes characterRes = protocol.resList[i];
            RoleDataManager.getInstance().setCurrencyMap(characterRes.resId, characterRes.num);
        }

        if (OnCurrencyNotify != null)
            OnCurrencyNotify();
        NotifyUpdate();
    }

    /// <summary>
    /// 体力改变.
    /// </summary>
    private void HandleCharacterVitNotify(CharacterVitNotify protocol)
    {
        GameData.Instance.m_Data_CharacterInfo.vit = protocol.curVit;
        GameData.Instance.m_Data_CharacterInfo.maxvit = protocol.maxVit;
        RoleDataManager.getInstance().characterInfo.vit = protocol.curVit;
        RoleDataManager.getInstance().characterInfo.maxvit = protocol.maxVit;

        NotifyUpdate();
    }

    /// <summary>
    /// Only option 0 is forwarded to OnMsgCharInfoResponse. Option 1 and any other value are
    /// dropped.
    /// </summary>
    private void HandleCharacterInfoResponse(CharacterInfoResponse response)
    {
        switch(response.Opt())
        {
            case 0:
                if (OnMsgCharInfoResponse != null)
                    OnMsgCharInfoResponse(response);
                break;
            case 1:
                break;
        }
    }

    /// <summary>
    /// 玩家数据改变通知.
    /// </summary>
    private void NotifyUpdate()
    {
        if (OnRecvCharacterInfoMsg != null)
        {
            OnRecvCharacterInfoMsg();
        }

        OptionsSystem system = GameSystem.GetGameSystem<OptionsSystem>();
        if (system != null)
        {
            system.OnCharacterUpdate();
        }
    }

    #endregion

    #region 私有方法

    private void HandleOnClickCharacterInfo(int id)
    {
        RequestCharacterInfo(id);
    }

    #endregion

    #region 界面处理部分

    /// <summary>
    /// 称号信息相应时处理方法.
    /// </summary>
    public delegate void HandleCharacterTitleInfo(CharacterTitleInfoResponse titleInfo);
    public delegate void HandleCharacterTitleListInfo(List<TitleListInfo> infoList);
    public delegate void HandleUpdateTitleList(int curId, int nextId);
    //装备称号成功，type: 0-装备，1-卸载
    public delegate void HandleEquipTitleSuccess (byte type, int id, int hightId);
    public delegate void HandleNewTitle (string name);

    public delegate void OnMsgCharacterInfoResponse(CharacterInfoResponse response);
    public delegate void RecvCharacterInfoMsg();
    public delegate void HandleCurrencyNotify();

    #endregion

    /// <summary>
    /// Inside a region, the tip shows at once. Otherwise a flag is set, so several level-ups
    /// outside a region produce one tip when the region loads.
    /// </summary>
    private void OnReceiveLvUpNotify(CharacterLevelUpNotify protocol)
    {
        if (RegionAPI.IsRegion())
        {
            MFUISystem.UIStage.LayerAddChild(new LevelUpTips(), UILayer.Tip);
            HerosPrompt.Prompt(new Talnenia.Net.Message(60300166, null));
        }
        else
        {
            playEffect = true;
        }
        
    }
    private bool playEffect = false;
    /// <summary>
    /// The difference is taken against the stored type 0 combat value. Going from 1200 to 1350
    /// shows the gain message with 150. Going from 1350 to 1200 shows the loss message with 150 via
    /// Abs. No change shows nothing.
    /// </summary>
    private void ShowCombatEffect(int newV)
    {
        int tempV = RoleDataManager.getInstance().GetCombatByType(0);
        int v = newV - tempV;
        string name = ItemManager.getInstance.getAttrEnumValue(0);
        if (v > 0)
        {
            Talnenia.Net.Message tip = new Talnenia.Net.Message();
            tip.id = 60300044;
            tip.count = 2;
            tip.strParam = new string[] { name, v.ToString() };
            HerosPrompt.Prompt(tip);
        }
        else if (v < 0)
        {
            Talnenia.Net.Message tip = new Talnenia.Net.Message();
            tip.id = 60300045;
            tip.count = 2;
            tip.strParam = new string[] { name, Mathf.Abs(v).ToString() };
            HerosPrompt.Prompt(tip);

        }
    }

    /// <summary>
    /// Attribute keys above 13 are skipped. For each other key the new value is diffed against the
    /// stored one, so 80 to 95 prompts a gain of 15 and an unchanged value prompts nothing.
    /// </summary>
    private void ShowPropertyValueEffect(CharacterAbilityNotify protocol)
    {
        for (int i =0;i<protocol.ability.attrList.Count; i++)
        {
            if (protocol.ability.attrList[i].attrKey > 13)
            {
                continue;
            }
            int tempV = RoleDataManager.getInstance().GetAttrById(protocol.ability.attrList[i].attrKey);
            int v =( protocol.ability.attrList[i].attrNum - tempV);

            uint colorId ;
            string name = ItemManager.getInstance.getAttrEnumValue(protocol.ability.attrList[i].attrKey);
            if (v > 0)
            {
                colorId = TextConstant.COLOR_GREEN2;
                Talnenia.Net.Message tip = new Talnenia.Net.Message();
                tip.id = 60300044;
                tip.count = 2;
                tip.strParam = new string[]{name,v.ToString()};   
                HerosPrompt.Prompt(tip);
            }
            else if (v < 0)
            {
                colorId = TextConstant.COLOR_RED;
                Talnenia.Net.Message tip = new Talnenia.Net.Message();
                tip.id = 60300045;
                tip.count = 2;
                tip.strParam = new string[] { name, Mathf.Abs(v).ToString() };
                HerosPrompt.Prompt(tip);
            }
            else
            {
                continue;
            }

        }
    }

    /// <summary>
    /// The prompt takes three parameters: the item ID twice, then the count.
    /// </summary>
    private void ShowItemValueEffect(List<ReceiveItemInfo> infoList)
    {
        for (var i = 0; i < infoList.Count; i++)
        {
            ItemBase itemBase =ItemManager.getInstance.getItem(infoList[i].itemId);
            HerosPrompt.Prompt(new Talnenia.Net.Message(60300110,new string[]{infoList[i].itemId.ToString(),infoList[i].itemId.ToString(),infoList[i].itemNum.ToString()}));
        }
    }

    /// <summary>
    /// Replays what was deferred while outside a region. The stored notification goes back through
    /// HandleCharacterAbilityNotify, so when RegionAPI.IsRegion() is true it gets the same prompts
    /// and data updates as a live one. The flag is cleared after the replay, but the stored
    /// notification itself is kept.
    /// </summary>
    public void OnRegionLoaded(int mapid)
    {
        if (playEffect == true)
        {
            MFUISystem.UIStage.LayerAddChild(new LevelUpTips(), UILayer.Tip);
            HerosPrompt.Prompt(new Talnenia.Net.Message(60300166, null));
            playEffect = false;
        }
        if (isRegion == true&&ability!=null)
        {
            HandleCharacterAbilityNotify(ability);
            isRegion = false;
        }
    }

    /// <summary>
    /// Unloading a region needs no action.
    /// </summary>
    public void OnRegionUnloaded()
    {

    }
}
