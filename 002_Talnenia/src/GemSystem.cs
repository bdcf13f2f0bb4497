/*
 * Client-side gem logic: it turns player clicks into gem requests sent through NetModule, turns
 * the matching server responses into UI callbacks, and keeps a sorted snapshot of the backpack's
 * gems. Each request method shows the loading overlay, and the matching response handler reached
 * from HandleOnRecvData hides it again. ShowSemPack has to run before GemInfo or
 * GetRecommendRuneList, because both read GemList and only ShowSemPack fills it. A level-up
 * response moves equipment holes whose open level has been reached from the unopened list to the
 * open one. Unloading records the chosen hole in curGrooveLoc, which RemoveEquippedRune later
 * reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Talnenia.Net;

public class GemSystem : GameSystemBase
{
    /// <summary>
    /// Fired by GemInfo with GemList itself, so handlers see the same list that ShowSemPack
    /// rebuilds.
    /// </summary>
    public delegate void GemInfoEventHandler(List<GRuneItem> GemList);

    /// <summary>
    /// Carries levelUpNum and currentNum from a gem info response with opt 0, plus its item cast to
    /// GRuneItem.
    /// </summary>
    public delegate void GemNumInfoDataEventHandler(int levelUpNum, int currentNum, GRuneItem item);

    //兼容旧的
    public delegate void RuneSynthesisInfoEventHandler(byte needNum, short curNum, GoodItemBase itemProp);
    //兼容旧的
    public delegate void RuneSynthesisEventHadler(GemSynthesisResponse response);

    public delegate void GemCompoundEventHadler(GemSynthesisResponse response);

    public delegate void GemSynthesisSuccessEventHandler(int curNum,string message);

    public delegate void GemSynthesisFiledEventHandler(string message);

    /// <summary>
    /// gemAction is 1 for a mosaic response and 3 for an unload response; unload passes gemId -1
    /// because that response carries no gem id.
    /// </summary>
    public delegate void GemEventHandler(Message msg, bool success, byte gemLoc, byte equipLoc, int gemId, int gemAction);

    public delegate void GemUnloadFiledEventHandler(string message);

    public delegate void GemViewEventHandler(GRuneItem itemProp);


    public event GemInfoEventHandler OnGemInfoData;

    public event GemNumInfoDataEventHandler OnGemNumInfoData;

    /// <summary>
    /// These three are plain delegate fields rather than events, so any caller can assign or invoke
    /// them directly.
    /// </summary>
    public RuneSynthesisInfoEventHandler OnRuneSynthesisInfo;

    public RuneSynthesisEventHadler OnRuneSynthesis;

    /// <summary>
    /// Receives every synthesis response, right after OnRuneSynthesis.
    /// </summary>
    public GemCompoundEventHadler OnGemPrompt;

    public event GemSynthesisSuccessEventHandler OnGemSynthesisSuccess;

    public event GemSynthesisFiledEventHandler OnGemSynthesisFiled;

    public event GemEventHandler OnGem;

    public event GemUnloadFiledEventHandler OnGemUnloadFiled;

    public event GemViewEventHandler OnGemView;

    /// <summary>
    /// Bounds the equipment slot loop in OpenLockHole to slots 0 through 5.
    /// </summary>
    private const int TOTAL_EQUIP_LOC_NUM = 6;//总共6个装备位
    private const int RUNE_NUM = 1;

    /// <summary>
    /// Hole index from the last unload request; written by GemUnloadHandlerClick and read by
    /// RemoveEquippedRune.
    /// </summary>
    private byte curGrooveLoc;
    /// <summary>
    /// Backpack gems, rebuilt by ShowSemPack and ordered by level, highest first.
    /// </summary>
    public List<GRuneItem> GemList = new List<GRuneItem>();
    
    /// <summary>
    /// Backpack indexes of the gems in GemList, in GemList order.
    /// </summary>
    public List<int> indexList = new List<int>();
    /// <summary>
    /// Backpack indexes of the gems whose packNum has reached their synthesisCnt.
    /// </summary>
    public List<int> gemIndexList = new List<int>();
    public List<int> gemCombat = new List<int>();

    /// <summary>
    /// Non-gem backpack items collected by ShowSemPack.
    /// </summary>
    public List<GoodItemBase> propList = new List<GoodItemBase>();
    /// <summary>
    /// 1.符文或宝石;
    /// </summary>
    public const int IS_RUNE = 1;
    /// <summary>
    /// Same value that GemSynthesisRequest.isInlay and GemSynthesisResponse.compoundWay use for
    /// inlaying; PACKBACK (1) is the value that request's comment gives for gem upgrade.
    /// </summary>
    public const byte INLAY = 2;//镶嵌
    public const byte PACKBACK = 1;
    /// <summary>
    /// Number of slots in the gem pack grid, computed in ShowSemPack and rounded up to a multiple
    /// of 16.
    /// </summary>
    public int totalPackNum;

    public GemSystem()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Dispatches by message id; ids not listed here are ignored.
        switch (protocol.MessageId())
        {
            case (ushort)MessageID.SMSG_GEM_SYNTHESIS_RESPONSE:
                GemSynthesisResponse(protocol);
                break;
            case (ushort)MessageID.SMSG_GEM_INFO_RESPONSE:
                GemInfoResponse(protocol);
                break;
            case (ushort)MessageID.SMSG_GEM_UNLOAD_RESPONSE:
                GemUnloadResponse(protocol);
                break;
            case (ushort)MessageID.SMSG_GEM_MOSAIC_RESPONSE:
                GemMosaicResponse(protocol);
                break;
            case (ushort)MessageID.SMSG_GEM_VIEW_RESPONSE:
                GemViewResponse(protocol);
                break;
            case (ushort)MessageID.SMSG_UNLOCK_INVENTORY_SLOT_RESPONSE:
                GemPackUnlockResponse(protocol);
                break;
            case (ushort)MessageID.SMSG_LEVEL_UP_RESPONSE:
                // A level-up can unlock holes, so the equipped items' unopened holes are checked
                // again against the new level.
                OpenLockHole();
                break;
        }
    }


    /// <summary>
    /// 开孔
    /// </summary>
    private void OpenLockHole()
    {
        // Scans the six equipment slots, skips empty ones, and moves each unopened hole whose
        // openLv is at or below the character level into runeHoleList.
        InventorySystem inventorySystem = GameSystem.GetInstance().GetInventorySystem();

        for (byte equipLoc = 0; equipLoc < TOTAL_EQUIP_LOC_NUM; equipLoc++)
        {
            EquipElement equip = inventorySystem.GetEquipInfoByLoc(equipLoc);
            if (equip == null)
            {
                continue;
            }
            List<RuneHoleProp> openLevelHoleList = equip.unopenRuneHoleList;
            RuneHoleProp runeHoleProp;
            // Each pass removes at most one qualifying hole and then starts over, until a pass
            // finds none.
            do
            {
            runeHoleProp = null;
            foreach (RuneHoleProp rune in openLevelHoleList)
            {
                if (rune.openLv <= GameData.Instance.m_Data_CharacterInfo.lvl)
                {
                    runeHoleProp = rune;
                    // Removing from the list being enumerated works here only because break leaves
                    // the foreach before the enumerator advances again.
                    openLevelHoleList.Remove(rune);
                    break;
                }
            }
            if (runeHoleProp != null)
            {
                // A newly opened hole starts with isNeed 0, the value GetRecommendRuneList treats
                // as not filled.
                runeHoleProp.isNeed = 0;
                equip.runeHoleList.Add(runeHoleProp);
            }
            } while (runeHoleProp != null);
        }
    }
    

    private void GemPackUnlockResponse(Protocol protocol)
    {
        UnlockInventorySlotResponse response = (UnlockInventorySlotResponse)protocol;
        if (response.Success)
        {          
        }
    }

    private void GemViewResponse(Protocol protocol)
    {
        // Hides the overlay shown by GemViewHandlerClick.
        MFUIAlertManager.ShowLoadings(false);

        GemViewResponse response = (GemViewResponse)protocol;

        if (OnGemView != null)
        {
            // The item is cast to GRuneItem; the response's field comment limits it to gems and
            // runes.
            OnGemView(((GRuneItem)response.itemProp));
        }            
    }

    private void GemUnloadResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false);

        GemUnloadResponse response = (GemUnloadResponse)protocol;
        if (OnGem != null)
        {
            // Unload report: gemId -1 and action 3.
            OnGem(response.messageTips, response.Success, response.gemLoc, response.equipLoc, -1, 3);
        }
        
    }

    /// <summary>
    /// Replaces the entry whose holeIndex matches rune.holeIndex; if none matches, the list stays
    /// unchanged.
    /// </summary>
    private void UpdateRuleList(List<RuneHoleProp> runeList, RuneHoleProp rune)
    {
        for (int i = 0; i < runeList.Count; i++)
        {
            if (runeList[i].holeIndex == rune.holeIndex)
            {
                runeList[i] = rune;
                return;
            }
        }
    }

    /// <summary>
    /// Sets isNeed 0 on the first hole of the StrengthenSystem equipment whose holeIndex equals
    /// curGrooveLoc, the hole named in the last unload request.
    /// </summary>
    private void RemoveEquippedRune(byte equipIndex)
    {
        StrengthenSystem strengthenSystem = GameSystem.GetInstance().GetStrengthenSystem();
        EquipElement equip = strengthenSystem.GetEquipLocData(equipIndex);


        List<RuneHoleProp> runeHoleList = equip.runeHoleList;

        for (int i = 0; i < runeHoleList.Count; i++)
        { 
            if(runeHoleList[i].holeIndex == curGrooveLoc)
            {
                runeHoleList[i].isNeed = 0;
                break;
            }
        }
    }
    private void GemMosaicResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false);

        GemMosaicResponse response = (GemMosaicResponse)protocol;
        if (OnGem != null)
        {
            // Mosaic report: the server's gemId and action 1.
            OnGem(response.messageTips, response.Success, response.gemLoc, response.equipLoc, response.gemId, 1);
        }             
    }

    /// <summary>
    /// Hands the same response object to the legacy callback first, then to OnGemPrompt.
    /// </summary>
    void GemSynthesisResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false);

        GemSynthesisResponse response = (GemSynthesisResponse)protocol;

        //兼容旧的
        if (OnRuneSynthesis != null)
        {
            OnRuneSynthesis(response);
        }
        if (OnGemPrompt != null)
        {
            OnGemPrompt(response);
        }
    }

    void GemInfoResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false);

        GemInfoResponse response = (GemInfoResponse)protocol;

        // Opt 0 reports the gem's counts, opt 1 a failure message; any other opt value reaches
        // only the legacy path below.
        switch (response.Opt())
        {
            case 0:
                if (OnGemNumInfoData != null)
                {
                    OnGemNumInfoData(response.levelUpNum, response.currentNum, ((GRuneItem)response.itemProp));
                }
                
                break;
            case 1:
                if (OnGemSynthesisFiled != null)
                {
                    OnGemSynthesisFiled(response.message);
                }                
                break;
        }


        //兼容旧的
        GemInfoResponse response1 = (GemInfoResponse)protocol;
        if (response1.Success)
        {
            if (OnRuneSynthesisInfo != null)
            {
                OnRuneSynthesisInfo(response.levelUpNum, response.currentNum, response.itemProp);
            }
            
        }
        else
        { 
            //兼容旧的
            if (OnRuneSynthesisInfo != null)
            {
                // On failure the legacy callback receives need 1, have 0 and no item.
                OnRuneSynthesisInfo(1, 0, null);
            }
        }
    }
    /// <summary>
    /// Rebuilds GemList, propList and both index lists from the inventory; the lists are cleared
    /// first because SetRuneIndex only appends to them.
    /// </summary>
    public void ShowSemPack()
    {
        GemList.Clear();
        gemIndexList.Clear();
        indexList.Clear();
        propList.Clear();
        for (int i = 0; i < GameData.Instance.Data_Inventory.packList.Count; ++i)
        {
            if (GameData.Instance.Data_Inventory.packList[i].itemProp.ptype == (int)ItemBase.ItemType.GEM)
            {
                GRuneItem rune = ((GRuneItem)GameData.Instance.Data_Inventory.packList[i].itemProp);
                int level = rune.level;
                // Stores the inventory slot on the gem so recommendations and requests can refer
                // to it through packbackIndex.
                rune.packbackIndex = GameData.Instance.Data_Inventory.packList[i].packIndex;
                GemList.Add(rune);
            }else
            {
                propList.Add(GameData.Instance.Data_Inventory.packList[i].itemProp);
            }
        }
        GemList.Sort(new Comparison<GRuneItem>(IdCompFun));
        // The level sort runs last and sets the final order: highest level first.
        GemList.Sort(new Comparison<GRuneItem>(LVCompFun));
        SetRuneIndex();
        // restPack counts the slots still locked below 80, packSpace the unlocked empty slots, and
        // the grid holds both plus the gems. Example: packNum 40 with 30 items and 5 gems gives 40
        // + 10 + 5 = 55, which rounds up to 64.
        int restPack = 80 - GameData.Instance.Data_Inventory.packNum;
        int packSpace = GameData.Instance.Data_Inventory.packNum - GameData.Instance.Data_Inventory.packList.Count;
        int gemNum = GemList.Count;
        totalPackNum = gemNum + packSpace + restPack;
        
        // Rounds up to the next multiple of 16 between 16 and 80; a total above 80 is left as
        // computed.
        if (totalPackNum <= 16)
        {
            totalPackNum = 16;
        }
        else if (totalPackNum <= 32)
        {
            totalPackNum = 32;
        }
        else if (totalPackNum <= 48)
        {
            totalPackNum = 48;
        }
        else if (totalPackNum <= 64)
        {
            totalPackNum = 64;
        }
        else if (totalPackNum <= 80)
        {
            totalPackNum = 80;
        }
    }

    /// <summary>
    /// Only appends, which is why ShowSemPack clears indexList and gemIndexList first.
    /// </summary>
    private void SetRuneIndex()
    {   
        foreach (GRuneItem rune in GemList)
        {
            int index = rune.packbackIndex;
            indexList.Add(index);
            // A gem whose backpack count has reached synthesisCnt also goes into gemIndexList.
            if (rune.packNum >= rune.synthesisCnt)
            {
                gemIndexList.Add(index);
            }
        }
    }

    public void GemInfo()
    {
        if (OnGemInfoData != null)
        {
            OnGemInfoData(GemList);
        }
    }

    /// <summary>
    /// Asks the server for a gem's counts by id; the answer arrives as a GemInfoResponse.
    /// </summary>
    public void GemInfoHandlelClick(int id)
    {
        MFUIAlertManager.ShowLoadings(true);
        GemInfoRequest request = new GemInfoRequest();
        request.gemId = id;
        NetModule.SendProtocol(request);
    }
    /// <summary>
    /// compoundWay selects the payload: INLAY sends equipLoc and gemLoc, and any other value sends
    /// index and num (see GemSynthesisRequest.toBytes).
    /// </summary>
    public void GemSynthesisHandleClick(byte compoundWay, short index, short num, byte equipLoc = 0, byte gemLoc = 0)
    {
        MFUIAlertManager.ShowLoadings(true);

        GemSynthesisRequest request = new GemSynthesisRequest();
        request.isInlay = compoundWay;
        request.runeIndex = index;
        request.runeNum = num;
        request.equipLoc = equipLoc;
        request.gemLoc = gemLoc;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Only the backpack index and the equipment index are sent, narrowed to short and byte.
    /// </summary>
    public void GemMosaicHandlerClick(int packIndex, int equipIndex, int trench)
    {
        MFUIAlertManager.ShowLoadings(true);
        GemMosaicRequest request = new GemMosaicRequest();
        request.packIndex = (short)packIndex;
        request.equipIndex = (byte)equipIndex;
        NetModule.SendProtocol(request);
    }

    public void GemUnloadHandlerClick(int gemIndex, int equipIndex)
    {
        MFUIAlertManager.ShowLoadings(true);
        GemUnloadRequest request = new GemUnloadRequest();
        request.gemIndex = (byte)gemIndex;
        request.equipIndex = (byte)equipIndex;
        // Saved for RemoveEquippedRune.
        curGrooveLoc = (byte)gemIndex;
        NetModule.SendProtocol(request);
    }

    public void GemViewHandlerClick(int gemIndex, int equipIndex)
    {
        MFUIAlertManager.ShowLoadings(true);
        GemViewRequest request = new GemViewRequest();
        request.equipIndex = (byte)equipIndex;
        request.gemIndex = (byte)gemIndex;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Returns 1 when x has the lower level, so a sort puts higher levels first.
    /// </summary>
    private int LVCompFun(GRuneItem x, GRuneItem y)
    {
        if (x.level < y.level) {
            return 1;
        }
        else if (x.level > y.level) {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Same descending order, by code.
    /// </summary>
    private int IdCompFun(GRuneItem x, GRuneItem y)
    {
        if (x.code < y.code) {
            return 1;
        }
        else if (x.code > y.code) {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Descending order by combatEffect, used by GetRecommendRuneList.
    /// </summary>
    private int FightCapacity(GRuneItem rune1, GRuneItem rune2)
    {
        if (rune1.combatEffect < rune2.combatEffect)
        {
            return 1;
        }
        else if (rune1.combatEffect > rune2.combatEffect)
        {
            return -1;
        }
        return 0;
    }

    //获取推荐列表
    public List<int> GetRecommendRuneList(byte equipLoc)
    {
        InventorySystem inventorySystem = GameSystem.GetInstance().GetInventorySystem();
        EquipElement equip = inventorySystem.GetEquipInfoByLoc(equipLoc);

        List<RuneHoleProp> equipHoleList = equip.runeHoleList;
        List<GRuneItem> choseGemList = new List<GRuneItem>();
        List<int> recommendList = new List<int>();       
        List<byte> gemTypeList = new List<byte>();
        List<int> combatEffectList = new List<int>(); 
        List<int> gemTypechose = new List<int>();

        foreach (GRuneItem gemItem in GemList)
        {
            choseGemList.Add(gemItem);
        }
        foreach (RuneHoleProp equipHole in equipHoleList)
        {
            GRuneItem gItem = new GRuneItem(); 
            if (equipHole.isNeed == 1)
            {
                gItem.combatEffect = equipHole.runeCombatEffect;
                gItem.packbackIndex = -1;
                gItem.ctype = equipHole.runeType;
                choseGemList.Add(gItem);
                gemTypeList.Add(gItem.ctype);
                combatEffectList.Add(gItem.combatEffect);              
            }             
        }
        // Example: two holes, one filled with type 3 effect 100, and a backpack gem of type 4
        // effect 150 at index 7. The sort gives the gem, then the placeholder. The gem's type is
        // new and unmatched, so the count drops 2 to 1 and 7 is added. The placeholder drops it to
        // 0 and the loop stops with [7].
        choseGemList.Sort(new Comparison<GRuneItem>(FightCapacity));
        // Counts every hole in runeHoleList, filled or not.
        int gemTypeChoseCnt = equipHoleList.Count;
        for (int i = 0; i < choseGemList.Count; ++i)
        {
            int packIndex = choseGemList[i].packbackIndex;
            if ((false == gemTypechose.Contains(choseGemList[i].ctype)) && (-1 != packIndex))
            {
                // Type and effect are looked up in separate lists, so the two need not belong to
                // the same filled hole.
                if (gemTypeList.Contains(choseGemList[i].ctype) && combatEffectList.Contains(choseGemList[i].combatEffect))
                {
                    continue;
                }
                gemTypechose.Add(choseGemList[i].ctype);
                gemTypeChoseCnt--;
                // On the last pick, a placeholder with the same effect later in the list keeps the
                // filled hole: the list is returned without this gem.
                if (0 == gemTypeChoseCnt)
                {
                    for (int j = i + 1; j <= choseGemList.Count - 1; ++j)
                    {
                        if (choseGemList[i].combatEffect != choseGemList[j].combatEffect)
                        {
                            break;
                        }
                        if (choseGemList[j].packbackIndex < 0)
                        {
                            return recommendList;
                        }
                    }
                }
                recommendList.Add(packIndex);
            }
            else if (-1 == packIndex)
            {
                gemTypechose.Add(choseGemList[i].ctype);
                gemTypeChoseCnt--;
            }
            if (0 == gemTypeChoseCnt)
            {
                break;
            }
        }
        DEBUG.GYMLog("recommendIndex count" + recommendList.Count);
        return recommendList;
    }

    /// <summary>
    /// Clears the event and legacy callbacks before the base disposal.
    /// </summary>
    protected override void Dispose()
    {
        OnGemInfoData = null;
        OnGemNumInfoData = null;
        OnGemSynthesisFiled = null;
        OnGem = null;
        OnGemSynthesisSuccess = null;
        OnGemUnloadFiled = null;
        OnGemView = null;
        //兼容旧的
        OnRuneSynthesis = null;
        OnRuneSynthesisInfo = null;
        base.Dispose();
    }

    /// <summary>
    /// True when the gem has a next level (getNextGemId is not 0) and the backpack count plus the
    /// one inlaid copy reaches getNeedGemCount. Example: need 3 with 2 in the backpack gives 3
    /// &gt;= 3, so true.
    /// </summary>
    public bool CheckGemUpgrade(int loc, EquipGem gem)
    {
        if (gem.getNextGemId() == 0)
            return false;
        int itemCnt = RoleDataManager.getInstance().getItemCount(gem.getItemId())+1;
        if (itemCnt >= gem.getNeedGemCount())
            return true;
        return false;
    }

    /// <summary>
    /// True when gemArray has an empty slot and some backpack gem's type differs from every gem
    /// already inlaid.
    /// </summary>
    private bool CheckInlay(List<PackData> backpackGemList, ItemBase[] gemArray)
    {
        int index = 0;
        // Finds the first null slot; if there is none, nothing can be inlaid and the result is
        // false.
        while (index != gemArray.Length)
        {
            if (gemArray[index] == null)
                break;
            ++index;
        }
        if (index == gemArray.Length)
            return false;

        foreach (PackData packData in backpackGemList)
        {
            int gemTypeIndex = 0;
            int gemCnt = gemArray.Length;
            if (gemCnt == 0)
                return false;
            for (; gemTypeIndex < gemCnt; ++gemTypeIndex)
            {
                EquipGem packGem = packData.mItem as EquipGem;
                if (gemArray[gemTypeIndex] == null)
                    continue;
                if (packGem.getGemType() == ((EquipGem)gemArray[gemTypeIndex]).getGemType())
                {  
                    break;
                }              
            }
            // The inner loop finished without a type match, so this backpack gem has a type that
            // is not yet inlaid.
            if (gemTypeIndex == gemArray.Length)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Prompt check for the equipment at loc: true if any inlaid gem can be upgraded, checked
    /// first, or if a new gem type can be inlaid.
    /// </summary>
    public bool CheckPrompt(int loc)
    {
        EquipItem equip = RoleDataManager.getInstance().getEquipDataByPlace(loc) as EquipItem;

        EquipItem.EquipGemsUI equipGemsUI = equip.getEquipGemsUI();
        List<PackData> haveGemList = equipGemsUI.haveGemList;
        ItemBase[] useGemArray = equipGemsUI.useGemArray;
        foreach (ItemBase item in useGemArray)
        {
            if (item != null)
            {
                EquipGem gem = item as EquipGem;
                if (CheckGemUpgrade(loc, gem))
                    return true;
            }
        }
        if (CheckInlay(haveGemList, useGemArray))
            return true;
        return false;
    }
}
