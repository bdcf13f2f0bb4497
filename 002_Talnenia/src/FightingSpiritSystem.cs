/*
 * Keeps the client-side copy of the player's spirit bag and equipped spirits. The copy is seeded
 * by the system response from the server and then patched in place by each later summon, convert,
 * equip, unequip, upgrade and add-to-bag message. HandleOnRecvData routes incoming protocols by
 * message id to private handlers, which edit the lists inside mSpiritSystemReponse through the
 * Add/Remove/Get helpers. It then forwards every protocol to OnRecvMsgHandler, so a listener sees
 * it after the state has changed. The request methods only send messages, and their results arrive
 * later through the same dispatcher.
 */
using System.Collections.Generic;
using Talnenia.Net;
using UnityEngine;


public class FightingSpiritSystem : GameSystemBase
{
    // 战魂类型
    public enum SoulType
    {
        /// <summary>
        /// GetFirstSpirit compares this value against each bag entry's soulType to skip crystals.
        /// </summary>
        SoulCrystal = 99     // 战魂结晶
    };

    /// <summary>
    /// Holds the bag list, equip list and summoner id that every helper reads and edits. A system
    /// response replaces the whole object, so a list reference taken earlier by a caller no longer
    /// tracks later changes.
    /// </summary>
    public SpiritSytemResponse mSpiritSystemReponse = new SpiritSytemResponse();

    /// <summary>
    /// Set only by HandleSoulExchangeResponse when a mall response succeeds with shop type 4, and
    /// null until then.
    /// </summary>
    public MallDataResponse mSoulExchangeDataResponse;

    /// <summary>
    /// 召唤方式
    /// </summary>
    public enum SummonType
    {
        CoinSummon = 0,    // 金币召唤
        DiamondSummon = 1, // 钻石召唤
        OneKeySummon = 2,  // 一键召唤
    }

    public delegate void OnReceiveMsgEventHandler(Protocol protocol);
    /// <summary>
    /// Invoked after the switch for every received protocol, including ids with no case, so panels
    /// refresh from state the handlers have already updated. Dispose resets it to null.
    /// </summary>
    public OnReceiveMsgEventHandler OnRecvMsgHandler = null;

    /// <summary>
    /// Copied from the last accepted mall response and passed into requestBuySoul together with
    /// labelId; both stay 0 until such a response arrives.
    /// </summary>
    public byte Shop_Type = 0;          // 兑换所在的商场类型
    public byte labelId = 0;            // 商店返回的标签页ID

    /// <summary>
    /// Written only through SetSpiritCount and SetSpiritChipCount; no message handler here changes
    /// these two counters.
    /// </summary>
    public int soulNumber = 0;          // 战魂数量
    public int fragmentNumber = 0;      // 战魂碎片数量

    /// <summary>
    /// Replaced each time a successful tab notify arrives, and null before the first one.
    /// </summary>
    public SoulTabNotify soulTabNotify = null; // 功能页签的红点显示和提示

    public FightingSpiritSystem()
    {

    }

    public SpiritSytemResponse SpiritSystemData
    {
        get
        {
            return mSpiritSystemReponse;
        }
    }

    public override void Init()
    {
        base.Init();
    }

    public override uint GetSysID()
    {
        // Takes the system id from the UI table entry of the fighting spirit panel rather than
        // storing one here.
        return MFUIMgr.GetUIData(MFUIConstant.UI_ID_FightingSpiritPanel).SysId;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        uint id = data.ToFullId();
        bool success = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_FightingSpiritPanel);

        return success;
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Each case casts the protocol to its handler's type, so a message whose id matches but
        // whose class differs would throw InvalidCastException. Ids with no case are skipped here
        // but still reach OnRecvMsgHandler below.
        switch (protocol.MessageId())
        {
            case 9217:
                HandleSpiritSytemResponse((SpiritSytemResponse)protocol);
                break;

            case 9221:
                HandleSummonResponse((SummonResponse)protocol);
                break;

            case 9235:
                HandleOneKeySummonResponse((OneKeySummonResponse)protocol);
                break;

            case 9223:
                HandleConverSpiritResponse((ConvertResponse)protocol);
                break;

            case 9225:
                HandleOneKeyConvertResponse((OneKeyConvertResponse)protocol);
                break;

            case 9233:
                HandleEquipSpiritResponse((EquipSpiritResponse)protocol);
                break;
            case 9237:
                HandleUnEquipSpiritResponse((UnEquipSpiritResponse)protocol);
                break;
            case 9239:
                HandleUpgradeSpiritResponse((UpgradeSpiritResponse)protocol);
                break;
            case 5905:
                HandleSoulExchangeResponse((MallDataResponse)protocol);
                break;

            case 9241:
                HandleSpiritAddtoBagNotify((SpiritAddtoBagNotify)protocol);
                break;
            case 9253:
                HandleSoulTabNotify((SoulTabNotify)protocol);
                break;
        }

        if (OnRecvMsgHandler != null)
        {
            OnRecvMsgHandler(protocol);
        }
    }

    private void HandleSpiritSytemResponse(SpiritSytemResponse response)
    {
        // Replaces the entire cached state, discarding any local edits that earlier handlers made
        // to the old lists.
        mSpiritSystemReponse = response;
    }


    private void HandleSummonResponse(SummonResponse response)
    {
        // Hides the loading overlay shown by requestSummon, whether or not the summon succeeded.
        MFUIAlertManager.ShowLoadings(false);
        // An Opt() of 0 takes the path that builds the new spirit from the response fields and
        // appends it to the bag.
        if (response.Opt() == 0)
        {
            CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_zhanhunshi");

            SpiritData info = new SpiritData();
            info.itemId = response.itemId;
            info.itemIndex = response.itemIndex;
            info.level = response.level;
            // The item snapshot is looked up once here; the 'as' cast leaves itemSnap null when
            // the item is not an ItemSoul.
            info.itemSnap = ItemManager.getInstance.getItem(response.itemId) as ItemSoul;

            AddBagSpiritInfo(info);
        }

        // The prompt is shown whenever message data is present, on success and failure alike.
        if (response.messageData != null)
        {
            HerosPrompt.Prompt(response.messageData, null);
        }
    }

    private void HandleOneKeySummonResponse(OneKeySummonResponse response)
    {
        MFUIAlertManager.ShowLoadings(false);

        if (response.Success)
        {
            CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_zhanhunshi");

            // Also records the summoner id the server reports, so GetCurSummonerId reflects the
            // state after the whole summon chain.
            mSpiritSystemReponse.summonerID = response.summonerId;
            for (int i = 0; i < response.summonInfoList.Count; i++)
            {
                OneKeySummonResponse.SummonInfo info = response.summonInfoList[i];
                // Each spirit gets its item snapshot filled in before it is appended to the bag,
                // in the server's order.
                info.spiritInfo.itemSnap = ItemManager.getInstance.getItem(info.spiritInfo.itemId) as ItemSoul;

                AddBagSpiritInfo(info.spiritInfo);
            }
        }
        else if (response.msgData != null)
        {
            // Here the prompt appears only on failure, unlike the single summon handler, which
            // prompts in both cases.
            HerosPrompt.Prompt(response.msgData, null);
        }
    }

    /// <summary>
    /// 处理战魂正常转换返回
    /// </summary>
    /// <param name="response"> 战魂转换请求返回信息 </param>
    private void HandleConverSpiritResponse(ConvertResponse response)
    {
        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_changesoul");

        // Removes by bag slot index (itemIndex), not by item id, and no success flag is checked
        // first.
        RemoveBagSpiritInfo(response.index);

        if (response.msgData != null)
        {
            HerosPrompt.Prompt(response.msgData, null);
        }
    }

    private void HandleOneKeyConvertResponse(OneKeyConvertResponse response)
    {
        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_changesoul");

        // Indices are removed one at a time; an index absent from the bag is simply ignored by
        // RemoveBagSpiritInfo.
        for (int i = 0; i < response.indices.Count; i++)
        {
            RemoveBagSpiritInfo(response.indices[i]);
        }

        if (response.msgData != null)
        {
            HerosPrompt.Prompt(response.msgData, null);
        }

    }

    private void HandleEquipSpiritResponse(EquipSpiritResponse response)
    {
        if (response.Success)
        {
            CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_usesoul");

            // Both lookups run before either list changes, so orgEquipInfo is whatever occupied
            // the target groove beforehand. Example: equipping bag slot 5 into groove 2, which
            // holds spirit B, moves the bag spirit into groove 2 and puts B into bag slot 5, a
            // swap.
            SpiritData bagInfo = GetBagSpiritInfo(response.bagIndex);
            SpiritData orgEquipInfo = GetEquipSpiritInfo(response.grooveId);

            if (bagInfo != null)
            {
                RemoveBagSpiritInfo(response.bagIndex);

                bagInfo.grooveId = response.grooveId;
                // AddEquipSpiritInfo first drops any entry with this grooveId, which removes
                // orgEquipInfo from the equip list before it is re-added to the bag below.
                AddEquipSpiritInfo(bagInfo);
            }
            if (orgEquipInfo != null)
            {
                orgEquipInfo.itemIndex = response.bagIndex;
                AddBagSpiritInfo(orgEquipInfo);
            }
        }

        // Called on both success and failure.
        HerosPrompt.Prompt(response.msgData, null);
    }
    private void HandleUnEquipSpiritResponse(UnEquipSpiritResponse response)
    {
        if (response.Success)
        {
            CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_soulremove");

            SpiritData equipInfo = GetEquipSpiritInfo(response.grooveId);
            if (equipInfo != null)
            {
                // The spirit takes the bag slot chosen by the server, then moves from the equip
                // list to the bag list.
                equipInfo.itemIndex = response.packIndex;
                RemoveEquipSpiritInfo(response.grooveId);
                AddBagSpiritInfo(equipInfo);
            }
        }

        HerosPrompt.Prompt(response.msgData, null);
    }
    private void HandleUpgradeSpiritResponse(UpgradeSpiritResponse response)
    {
        if (response.Success)
        {
            CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_soullevelup"); 
            
            SpiritData equipInfo = response.spiritInfo;
            // The server's upgraded copy replaces the old entry in the same groove, because
            // AddEquipSpiritInfo removes any entry with that grooveId first.
            AddEquipSpiritInfo(equipInfo);
        }

        HerosPrompt.Prompt(response.msgData, null);
    }

    /// <summary>
    /// 处理进入战魂兑换页面回复协议
    /// </summary>
    /// <param name="response"> 战魂商店数据 </param>
    private void HandleSoulExchangeResponse(MallDataResponse response)
    {
        // Keeps only responses for shop type 4, the type requestExchangeData asks for; other mall
        // responses reaching this dispatcher are ignored.
        if (response.Success && response.shopType == 4)
        {                              
            mSoulExchangeDataResponse = response;
            Shop_Type = response.shopType;
            labelId = response.currentLabelId;
        }
    }

    private void HandleSpiritAddtoBagNotify(SpiritAddtoBagNotify response)
    {
        if (response.Success)
        {
            for (int i = 0; i < response.spiritDataList.Count; i++)
            {
                // Entries are appended in list order, with no check for an existing entry at the
                // same bag index.
                AddBagSpiritInfo(response.spiritDataList[i]);
            }
        }
    }

    // 战魂功能页签的红点显示和提示
    private void HandleSoulTabNotify(SoulTabNotify response)
    {
        if (response.Success)
        {
            soulTabNotify= response;
        }
    }

    /// <summary>
    /// 请求战魂系统数据
    /// </summary>
    public void requestFightingSpiritData()
    {
        // The reply arrives as a SpiritSytemResponse, which replaces the cached state wholesale.
        MFUIAlertManager.ShowLoadings(true);
        SpiritSytemRequest request = new SpiritSytemRequest();
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// 请求战魂兑换界面
    /// </summary>
    public void requestExchangeData()
    {
        MallDataRequest request = new MallDataRequest();
        // Shop type 4 matches the filter in HandleSoulExchangeResponse. The label sent is 0, and
        // the label the server actually uses comes back in currentLabelId.
        request.shopType = 4;
        request.labelId = 0;

        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings(true);
    }

    // 兑换请求
    public void requestBuySoul(int itemId)
    {
        // Buys a single unit through the mall system using the shop type and label stored from the
        // last accepted exchange response. An exchange response should therefore have arrived
        // first; otherwise both values are still 0.
        MallSystem.PurchaseOrder order = new MallSystem.PurchaseOrder();
        order.type = MallSystem.PurchaseOrder.PurchaseType.eSingle;
        order.labelID = labelId;
        order.itemID = itemId;
        order.count = 1;
        GameSystem.GetInstance().GetMallSystem().SendBuyMallItemRequest(order, Shop_Type);
    }

    /// <summary>
    /// 请求装备战魂
    /// </summary>
    public void requestEquipSpirit(int bagIndex, int grooveId)
    {
        // bagIndex is narrowed to short to fit the request field, so values outside the short
        // range wrap in the default unchecked context.
        NetModule.SendProtocol(new EquipSpiritRequest { bagIndex = (short)bagIndex, grooveId = grooveId });
    }

    /// <summary>
    /// 请求召唤
    /// </summary>
    /// <param name="summonId"></param>
    public void requestSummon(int summonId)
    {
        MFUIAlertManager.ShowLoadings(true);
        // The result arrives as message 9221 and is handled by HandleSummonResponse, which hides
        // this overlay.
        NetModule.SendProtocol(new SummonRequest { summonerId = summonId });
    }

    /// <summary>
    /// 请求一键召唤
    /// </summary>
    public void requestOneKeySummon()
    {
        MFUIAlertManager.ShowLoadings(true);
        OneKeySummonRequest request = new OneKeySummonRequest();
        NetModule.SendProtocol(request);
    }

    public void requestSoulUpgrade(int grooveId)
    {
        // No loading overlay is shown here; the reply is applied by HandleUpgradeSpiritResponse.
        NetModule.SendProtocol(new UpgradeSpiritRequest { grooveId = grooveId });
    }

    /// <summary>
    /// 获取包裹的魂魄列表
    /// </summary>
    /// <returns> 魂魄列表 </returns>
    public List<SpiritData> GetSpiritBagList()
    {
        if (mSpiritSystemReponse == null)
        {
            return null;
        }

        return mSpiritSystemReponse.spiritBagList;
    }

    /// <summary>
    /// 获取包裹中第一个不是战魂结晶的魂魄
    /// </summary>
    /// <returns> 魂魄id </returns>
    public int GetFirstSpirit()
    {
        // Walks the bag in list order and returns the item id of the first spirit whose type is
        // not SoulCrystal. It returns 0 when the bag is empty or holds only crystals.
        List<SpiritData> bagList = GetSpiritBagList();

        // 没魂，就返回0
        if (bagList.Count == 0)
        {
            return 0;
        }
        for (int i = 0; i < bagList.Count; i++)
        {
            // 查看物品数据
            if (bagList[i].itemProp == null)
            {
                // Caches the property row on the spirit itself, so later calls skip the dictionary
                // lookup.
                bagList[i].itemProp = GetSoulProperty(bagList[i].itemId);
            }

            // 不是战魂结晶，就是我们要的魂魄
            if (bagList[i].itemProp.soulType != ((int)FightingSpiritSystem.SoulType.SoulCrystal))
            {
                return bagList[i].itemId;
            }
        }

        return 0;
    }

    /// <summary>
    /// 根据bagIndex获取包裹的魂魄信息
    /// </summary>
    /// <param name="bagIndex"> index </param>
    /// <returns> 魂魄信息 </returns>
    public SpiritData GetBagSpiritInfo(short bagIndex)
    {
        if (mSpiritSystemReponse == null)
        {
            return null;
        }

        // Linear scan; when several entries share an index, the first match wins.
        for (int i = 0; i < mSpiritSystemReponse.spiritBagList.Count; i++)
        {
            SpiritData info = mSpiritSystemReponse.spiritBagList[i];
            if (info.itemIndex == bagIndex)
            {
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// 删除包裹的魂魄信息
    /// </summary>
    /// <param name="bagIndex"> index </param>
    public void RemoveBagSpiritInfo(short bagIndex)
    {
        if (mSpiritSystemReponse == null)
        {
            return;
        }

        for (int i = 0; i < mSpiritSystemReponse.spiritBagList.Count; i++)
        {
            SpiritData info = mSpiritSystemReponse.spiritBagList[i];
            if (info.itemIndex == bagIndex)
            {
                // The loop stops right after Remove, so only the first entry with this index is
                // removed and iteration never continues over a list it just changed.
                mSpiritSystemReponse.spiritBagList.Remove(info);

                break;
            }
        }
    }

    /// <summary>
    /// 添加包裹的魂魄信息
    /// </summary>
    /// <param name="info"> 魂魄信息 </param>
    public void AddBagSpiritInfo(SpiritData info)
    {
        if (mSpiritSystemReponse == null)
        {
            return;
        }

        // Appends without checking for duplicates; GetLastSoulData relies on the newest entry
        // being last.
        mSpiritSystemReponse.spiritBagList.Add(info);
    }

    public byte GetOpenedEquipCount()
    {
        if (mSpiritSystemReponse == null)
        {
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// 获取已装备的魂魄列表
    /// </summary>
    /// <returns> 装备魂魄列表 </returns>
    public List<SpiritData> GetSpiritEquipList()
    {
        if (mSpiritSystemReponse == null)
        {
            return null;
        }

        return mSpiritSystemReponse.spiritEquipList;
    }

    /// <summary>
    /// 根据grooveId(装备位置)获取装备的魂魄信息
    /// </summary>
    /// <param name="grooveId"> 位置 </param>
    /// <returns> 魂魄信息 </returns>
    public SpiritData GetEquipSpiritInfo(int grooveId)
    {
        if (mSpiritSystemReponse == null)
        {
            return null;
        }

        // Matches on grooveId, the equip slot, and returns the first hit or null.
        for (int i = 0; i < mSpiritSystemReponse.spiritEquipList.Count; i++)
        {
            SpiritData info = mSpiritSystemReponse.spiritEquipList[i];
            if (info.grooveId == grooveId)
            {
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// 删除装备的魂魄信息
    /// </summary>
    /// <param name="grooveId"> 装备位置 </param>
    public void RemoveEquipSpiritInfo(int grooveId)
    {
        if (mSpiritSystemReponse == null)
        {
            return;
        }

        for (int i = 0; i < mSpiritSystemReponse.spiritEquipList.Count; i++)
        {
            SpiritData info = mSpiritSystemReponse.spiritEquipList[i];
            if (info.grooveId == grooveId)
            {
                mSpiritSystemReponse.spiritEquipList.Remove(info);
                break;
            }
        }
    }

    /// <summary>
    /// 添加装备的魂魄信息
    /// </summary>
    /// <param name="info"> 魂魄信息 </param>
    public void AddEquipSpiritInfo(SpiritData info)
    {
        if (mSpiritSystemReponse == null)
        {
            return;
        }

        // Removing first keeps one entry per groove for entries added here, so adding also acts as
        // replacing.
        RemoveEquipSpiritInfo(info.grooveId);

        mSpiritSystemReponse.spiritEquipList.Add(info);
    }

    // 获取战魂数量
    public int GetSpiritCount()
    {
        return soulNumber;
    }

    // 获取战魂碎片数量
    public int GetSpiritChipCount()
    {
        return fragmentNumber;
    }

    // 设置战魂数量
    public void SetSpiritCount(int num)
    {
        soulNumber = num;
    }

    // 设置战魂碎片数量
    public void SetSpiritChipCount(int num)
    {
        fragmentNumber = num;
    }    

    /// <summary>
    /// 获取当前召唤士ID
    /// </summary>
    /// <returns> 召唤士ID </returns>
    public int GetCurSummonerId()
    {
        if (mSpiritSystemReponse == null)
        {
            return 0;
        }

        // Returns 0 when no state is held; otherwise returns the id from the last system response
        // or one-key summon.
        return mSpiritSystemReponse.summonerID;
    }
    
    /// <summary>
    /// 根据soulId获取soul的属性
    /// </summary>
    /// <param name="soulId"> soulId </param>
    /// <returns> soul属性 </returns>
    public SoulCsv GetSoulProperty(int soulId)
    {
        // Unknown soul ids yield null rather than throwing.
        Dictionary<int, SoulCsv> soulCsvMap = ItemManager.getInstance.soulCsvMap;
        if (soulCsvMap.ContainsKey(soulId))
        {
            return soulCsvMap[soulId];
        }

        return null;
    }   

    public void Clear()
    {
        // Delegates to the response object's own Clear; the reference itself is kept.
        mSpiritSystemReponse.Clear();
    }

    /// <summary>
    /// Returns the most recently appended bag entry (after a summon, the spirit just added), or
    /// null when the bag is empty or no state is held.
    /// </summary>
    public SpiritData GetLastSoulData()
    {
        if (mSpiritSystemReponse != null)
        {
            int count = mSpiritSystemReponse.spiritBagList.Count;
            if (count == 0)
            {
                return null;
            }
            return mSpiritSystemReponse.spiritBagList[count - 1];
        }

        return null;
    }

    protected override void Dispose()
    {
        OnRecvMsgHandler = null;
        if (mSpiritSystemReponse != null)
        {
            mSpiritSystemReponse = null;
            // Swaps in a fresh empty response, so helpers called after disposal find empty lists
            // rather than the previous player's data.
            mSpiritSystemReponse = new SpiritSytemResponse();
        }
        base.Dispose();
    }
}
