/*
 * Keeps the client's view of worn fashion items in step with the server and rebuilds the player's
 * avatar description from it. Each public request method stores the slot or backpack entry it acts
 * on in a private field and then sends a protocol message. HandleOnRecvData dispatches the reply
 * to a handler that reads that same field back, so each request must be answered before another of
 * its kind is sent. On success the handlers update RoleDataManager's dress list and
 * fashionItemMap. NotifyUpdate then calls UpdateAvatarInfo to write a new AssemblerInfo into
 * GameData and raises the avatar and fashion events. Disposal and disconnect clear the map and the
 * raw message subscribers.
 */
using UnityEngine;
using System.Collections;
using Talnenia.Net;
using System.Collections.Generic;
using System;

public class FashionSystem : GameSystemBase
{
    /// <summary>
    /// Says whether a renewal targets a backpack entry (eINVENTORY) or a worn slot (eEQUIP); eNum
    /// is only the starting value of mItemSelectType before any renewal request.
    /// </summary>
    public enum FASHION_ITEM_SELECT_TYPE
    {
        eINVENTORY,
        eEQUIP,
        eNum,
    }
    
    /// <summary>
    /// Worn slot (an item's place) chosen by the last unequip request or equipped renewal; the
    /// unequip and buy handlers read it back, and so does GetSelectedEquipFashion.
    /// </summary>
    private byte mFashionEquipSelectedLoc;
    /// <summary>
    /// Holds a backpack index after an inventory renewal request, and is overwritten with the
    /// matching item's place each time GetSelectedInventoryFashion finds a match, so its meaning
    /// depends on which call ran last; the equip handler compares it against places.
    /// </summary>
    private byte mFashionInventorySelectedLoc;

    public delegate void FashionEquipMsg();
    /// <summary>
    /// Raised after a successful equip response, once NotifyUpdate has already run.
    /// </summary>
    public FashionEquipMsg OnFashionEquip;

    public Dictionary<byte, GFashionItem> fashionItemList = new Dictionary<byte, GFashionItem>();

    /// <summary>
    /// Keyed by place; place 0 is never stored. UpdateAvatarInfo reads it, so non-expired entries
    /// here override the default head, body, weapon and wing resources.
    /// </summary>
    public Dictionary<byte, EquipDress> fashionItemMap = new Dictionary<byte, EquipDress>();    // Curren fashion equip
    /// <summary>
    /// Backpack entry captured by RequestFashionItem; the equip response treats its item as the
    /// newly worn piece.
    /// </summary>
    private PackData m_TempPackElement;
    private EquipDress m_TempFashionItem;

    /// <summary>
    /// Set by RequestFashionRenew so that HandleFashionBuyResponse knows which selection field to
    /// resolve.
    /// </summary>
    private FashionSystem.FASHION_ITEM_SELECT_TYPE mItemSelectType = FashionSystem.FASHION_ITEM_SELECT_TYPE.eNum;
    public delegate void OnReceiveMsgEventHandler(Protocol protocol);
    public delegate void RecvFashionMsg();

    public delegate void RecvAvatarUpdateMsg(AssemblerInfo info);

    /// <summary>
    /// Receives every protocol, fashion-related or not, after the specific handler below has
    /// updated state.
    /// </summary>
    public event OnReceiveMsgEventHandler OnRecvMsgHandler;
    public event RecvFashionMsg OnRecvFashionMsg;
    /// <summary>
    /// Listeners receive the result of Clone() on GameData's player info, not the stored instance
    /// itself.
    /// </summary>
    public event RecvAvatarUpdateMsg OnRecvAvatarMsg;

    /// <summary>
    /// Routes the five fashion message ids to their handlers using as-casts; any other id falls
    /// through. In both cases the protocol is then passed to OnRecvMsgHandler, so subscribers see
    /// it after local state has changed.
    /// </summary>
    protected override void   HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case (ushort)Talnenia.Net.MessageType.FashionEquipResponse:
                HandleFashionEquipResponse(protocol as FashionEquipResponse);
                break;
            case (ushort)Talnenia.Net.MessageType.FashionUnequipResponse:
                HandleFashionUnequipResponse(protocol as FashionUnequipResponse);
                break;
            case (ushort)Talnenia.Net.MessageType.FashionInfoNotify:
                HandleFashionInfoNotify(protocol as FashionInfoNotify);
                break;
            case (ushort)Talnenia.Net.MessageType.FashionBuyResponse:
                HandleFashionBuyResponse(protocol as FashionBuyResponse);
                break;
            case (ushort)Talnenia.Net.MessageType.FasionExpireNotify:
                HandleFasionExpireNotify(protocol as FasionExpireNotify);
                break;
            default:
                break;
        }

        if (null != OnRecvMsgHandler)
            OnRecvMsgHandler(protocol);
    }

    //解除装备
    public void RequestUnEquipFashionItem(int itemId)
    {
        // Resolves the item id to a slot, first from fashionItemMap and then from the dress list;
        // an unknown id gives slot 0, which is still sent.
        mFashionEquipSelectedLoc = GetFashionEquipPart(itemId);
        // GetSelectedEquipFashion reads mFashionEquipSelectedLoc, so this call has to come after
        // the slot is stored.
        m_TempFashionItem = GetSelectedEquipFashion();

        FashionUnequipRequest request = new FashionUnequipRequest();
        request.loc = mFashionEquipSelectedLoc;
        // The unequip handler relies on mFashionEquipSelectedLoc still holding this slot when the
        // reply arrives.
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// For eEQUIP, index is an item id converted into a worn slot. For any other type it is a
    /// backpack index that is sent unchanged but cast to byte for the selection field, so an index
    /// of 300 would be stored as 44.
    /// </summary>
    public void RequestFashionRenew(short day, int index, FashionSystem.FASHION_ITEM_SELECT_TYPE type)
    {
        FashionBuyRequest request = new FashionBuyRequest();
        mItemSelectType = type;
        if (type == FashionSystem.FASHION_ITEM_SELECT_TYPE.eEQUIP)
        {
            request.SetOpt((byte)FASHION_BUY_OPT.eEQUIP);
            mFashionEquipSelectedLoc = GetFashionEquipPart(index);
            request.index = mFashionEquipSelectedLoc;
            request.renewDay = day;
        }
        else
        {
            request.SetOpt((byte)FASHION_BUY_OPT.eINVENTORY);
            mFashionInventorySelectedLoc = (byte)index;
            request.index = (short)index;
            request.renewDay = day;
        }

        NetModule.SendProtocol(request);
    }

    //对方是否可浏览我的时装
    public void FashionShowRequest(byte isShow)
    {
        // Sends the flag as given and changes no local state.
        FashionShowRequest request = new global::Talnenia.Net.FashionShowRequest();
        request.isShow = isShow;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Replaces the dress data with the server's full list, indexes each item by place into
    /// fashionItemMap and rebuilds the avatar without raising events. The map is only added to or
    /// overwritten here, so entries whose place is absent from the new list stay in it.
    /// </summary>
    private void HandleFashionInfoNotify(FashionInfoNotify protocol)
    {
        RoleDataManager.getInstance().InitDressData(protocol.dressList);

        List<ItemBase> dressList = RoleDataManager.getInstance().GetDressData();
        for (int i = 0; i < dressList.Count; ++i)
        {
            HandleGetFashionItemDone(dressList[i]);
        }

        UpdateAvatarInfo();
    }

    private void HandleFashionEquipResponse(FashionEquipResponse protocol)
    {
        DEBUG.FashionLog("HandleFashionEquipResponse");
        // Opt 0 is treated as success; whatever the outcome, the message data is shown through
        // HerosPrompt afterwards.
        if (protocol.Opt() == 0)
        {
            //先卸下原来的同位置的装备
            List<ItemBase> dressList = RoleDataManager.getInstance().GetDressData();
            // mFashionInventorySelectedLoc was set to the new item's place when RequestFashionItem
            // looked it up, so this loop finds the piece already in that slot; only the first
            // match is removed.
            for (int i = 0; i < dressList.Count; ++i)
            {
                EquipDress equip = dressList[i] as EquipDress;
                if (equip.getTips().place == mFashionInventorySelectedLoc)
                {
                    RoleDataManager.getInstance().DeleteDressData(mFashionInventorySelectedLoc);
                    RemoveFashionItem(mFashionInventorySelectedLoc);
                    DEBUG.FashionLog("FashionInfoNotify Remove: " + mFashionInventorySelectedLoc);
                    break;
                }
            }

            // Takes the new item from m_TempPackElement, so this depends on RequestFashionItem
            // having run for this response.
            EquipDress equipItem = m_TempPackElement.mItem as EquipDress;
            RoleDataManager.getInstance().AddDressData(equipItem);
            HandleGetFashionItemDone(equipItem);
            // NotifyUpdate runs before OnFashionEquip, so equip listeners already see the rebuilt
            // avatar.
            NotifyUpdate();

            if (OnFashionEquip != null)
                OnFashionEquip();
        }
        HerosPrompt.Prompt(protocol.messageData);
    }

    private void HandleFashionUnequipResponse(FashionUnequipResponse protocol)
    {
        DEBUG.FashionLog("HandleFashionUnequipResponse");
        // Uses the slot that RequestUnEquipFashionItem stored and removes the first dress in that
        // slot from both RoleDataManager and fashionItemMap.
        if (protocol.Opt() == 0)
        {
            //先卸下原来的同位置的装备
            List<ItemBase> dressList = RoleDataManager.getInstance().GetDressData();
            for (int i = 0; i < dressList.Count; ++i)
            {
                EquipDress equip = dressList[i] as EquipDress;
                if (equip.getTips().place == mFashionEquipSelectedLoc)
                {
                    RoleDataManager.getInstance().DeleteDressData(mFashionEquipSelectedLoc);
                    RemoveFashionItem(mFashionEquipSelectedLoc);
                    DEBUG.FashionLog("FashionInfoNotify Remove: " + mFashionEquipSelectedLoc);
                    break;
                }
            }

            NotifyUpdate();
        }
        HerosPrompt.Prompt(protocol.messageData);
    }

    /// <summary>
    /// Applies the server's new time limit to the item resolved from the selection saved by
    /// RequestFashionRenew.
    /// </summary>
    private void HandleFashionBuyResponse(FashionBuyResponse protocol)
    {
        if (protocol.Opt() == 0)
        {
            if (mItemSelectType == FashionSystem.FASHION_ITEM_SELECT_TYPE.eINVENTORY)
            {
                // Called without an argument, so it looks up mFashionInventorySelectedLoc as a
                // backpack index and then overwrites that field with the item's place.
                PackData Temp = GetSelectedInventoryFashion();
                Temp.mItem.setItemPeriod(protocol.timeLimit);
            }
            else
            {
                EquipDress equip = GetSelectedEquipFashion();
                equip.setItemPeriod(protocol.timeLimit);

                byte loc = (byte)equip.getTips().place;
                // The worn piece is updated in fashionItemMap as well as in the dress list; the
                // dictionary indexer throws KeyNotFoundException if that slot has no entry.
                EquipDress item = fashionItemMap[loc];
                item.setItemPeriod(protocol.timeLimit);
            }

            NotifyUpdate();
        }
        HerosPrompt.Prompt(protocol.messageData);
    }

    /// <summary>
    /// A period of -1 marks an item as expired, and UpdateAvatarInfo skips such map entries, so an
    /// expired worn piece falls back to default visuals. Only the equipped branch calls
    /// NotifyUpdate.
    /// </summary>
    private void HandleFasionExpireNotify(FasionExpireNotify protocol)
    {
        if (protocol.source == (byte)FASION_EXPIRE_NOTIFY_SRC.eINV)
        {
            // Here protocol.index is a backpack index; the lookup also rewrites
            // mFashionInventorySelectedLoc as a side effect.
            global::ItemBase item = GetSelectedInventoryFashion(protocol.index).mItem;
            if (item != null)
            {
                item.setItemPeriod(-1);
            }
        }
        else if (protocol.source == (byte)FASION_EXPIRE_NOTIFY_SRC.eEQUIP)
        {
            // Here protocol.index is a worn slot, cast to byte to match the map's keys.
            EquipDress equip = fashionItemMap[(byte)protocol.index];
            if (equip != null)
            {
                equip.setItemPeriod(-1);
            }
            NotifyUpdate();
        }
    }

    /// <summary>
    /// Rebuilds the avatar info first so that OnRecvAvatarMsg receives the updated AssemblerInfo,
    /// then signals fashion listeners with no data.
    /// </summary>
    public void NotifyUpdate()
    {
        UpdateAvatarInfo();

        if (OnRecvAvatarMsg != null)
        {
            OnRecvAvatarMsg(GameData.Instance.m_Data_PlayerInfo.Clone());
        }

        if (OnRecvFashionMsg != null)
        {
            OnRecvFashionMsg();
        }
    }

    public FashionSystem.FASHION_ITEM_SELECT_TYPE FashionItemSelectType
    {
        get { return mItemSelectType; }
    }

    /// <summary>
    /// An index of -1 (the default) means the stored selection is used. Matching is done on
    /// PackData.mIndex, not on place. On a match the selection field is rewritten to the item's
    /// place, so a later call without an argument searches mIndex for that place value. Logs and
    /// returns null when nothing matches.
    /// </summary>
    public PackData GetSelectedInventoryFashion(short index = -1)
    {
        if (index == -1)
            index = mFashionInventorySelectedLoc;
        List<PackData> packList = RoleDataManager.getInstance().GetPackDressList();

        for (int i = 0; i < packList.Count; ++i)
        {
            if (packList[i].mIndex == index)
            {
                mFashionInventorySelectedLoc = (byte)(packList[i].mItem as EquipDress).getTips().place;
                return packList[i];
            }
        }

        DEBUG.LogError("FashionSystem GetSelectedInventoryFashion wrong! InventorySelectedLoc:" + mFashionInventorySelectedLoc);
        return null;
    }

    /// <summary>
    /// Caches the pack entry before sending, and through the lookup sets the selection field to the
    /// item's place; the equip response needs both.
    /// </summary>
    public void RequestFashionItem(short index)
    {
        m_TempPackElement = GetSelectedInventoryFashion(index);
        FashionEquipRequest request = new FashionEquipRequest();
        request.index = index;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Builds resource names from the profession prefix. The defaults are prefix + "_head_0000" and
    /// prefix + "_body_0000". Hand equipment supplies the weapon and body resources, and
    /// non-expired fashion items override them slot by slot. For prefix "ck" it returns without
    /// touching GameData.
    /// </summary>
    public void UpdateAvatarInfo()
    {
        ItemBase rightItem = RoleDataManager.getInstance().getEquipDataByPlace((int)EnumEquipPlace.EQUIP_RHAND);
        // The left-hand item is used for the body resource below, not for a weapon.
        ItemBase leftItem = RoleDataManager.getInstance().getEquipDataByPlace((int)EnumEquipPlace.EQUIP_LHAND);
        string res = NetConstant.GetResNameByProf(GameData.Instance.m_Data_CharacterInfo.prof);
        if (res.Equals("ck"))
        {
            DEBUG.Assert(false, "'CK' Fashion is not implemented!");
            return;
        }
        
        string weaponResR = string.Empty;
        string weaponResL = string.Empty;
        // With prefix "ss" the right-hand item feeds the left weapon name and the right name stays
        // empty; with any other prefix it feeds the right name and the left stays empty.
        if (res.Equals("ss"))
        {
            weaponResL = rightItem == null ? NetConstant.GetDefaultLeftWeaponNameByProf(GameData.Instance.m_Data_CharacterInfo.prof) : (rightItem as EquipItem).getTips().effect3D;
        }
        else
        {
            weaponResR = rightItem == null ? NetConstant.GetDefaultRightWeaponNameByProf(GameData.Instance.m_Data_CharacterInfo.prof) : (rightItem as EquipItem).getTips().effect3D;
        }

        string head = res + "_head_0000";
        string body = (null == leftItem) ? (res + "_body_0000") : (leftItem as EquipItem).getTips().effect3D;

        string wingStr = string.Empty;
        string wingStrEle = string.Empty;

        // Each slot writes its own variable, so the dictionary's iteration order does not change
        // the result; expired items and slots other than the four checked are ignored.
        foreach (KeyValuePair<byte, EquipDress> it in fashionItemMap)
        {
            if (it.Value.getItemPeriod() == -1)
                continue;
            if (it.Key == (byte)EnumEquipPlace.EQUIP_RHAND)
            {
                if (res.Equals("ss"))
                {
                    weaponResL = it.Value.getTips().effect3D;
                }
                else
                {
                    weaponResR = it.Value.getTips().effect3D;
                }
            }
            else if (it.Key == (byte)EnumEquipPlace.EQUIP_HEAD)
            {
                head = it.Value.getTips().effect3D;
            }
            else if (it.Key == (byte)EnumEquipPlace.EQUIP_BODY)
            {
                body = it.Value.getTips().effect3D;
            }
            else if (it.Key == (byte)EnumEquipPlace.EQUIP_WING_FASH)
            {
                // A worn wing sets wingStr to the literal "wing" and the element name to the
                // item's resource; without one, both stay empty.
                wingStr = "wing";
                wingStrEle = it.Value.getTips().effect3D;
            }
        }
        DEBUG.FashionLog("Prof: " + GameData.Instance.m_Data_CharacterInfo.prof + " res: " + res + " head: " + head + " body: " + body + " weaponR: " + weaponResR + " weaponL: " + weaponResL + " wing: " + wingStr + " wingEle: " + wingStrEle);
        string gemStr = string.Empty;
        if (res.Equals("ck"))
        {
            gemStr = string.Empty;
        }
        // Replaces GameData's player info with a new object instead of editing the old one; the
        // gem string is always empty at this point.
        GameData.Instance.m_Data_PlayerInfo = new AssemblerInfo(0, res, head, body, gemStr, weaponResR, weaponResL, wingStr, wingStrEle);
    }

    public AssemblerInfo GetCurrentInfo()
    {
        return GameData.Instance.m_Data_PlayerInfo.Clone();
    }


    /// <summary>
    /// Inserts or replaces the dress under its place; items with place 0 are ignored and never
    /// reach fashionItemMap.
    /// </summary>
    private void HandleGetFashionItemDone(ItemBase item)
    {
        EquipDress fashionItem = item as EquipDress;
        byte loc = (byte)fashionItem.getTips().place;

        if (0 != loc)
        {
            if (fashionItemMap.ContainsKey(loc))
            {
                fashionItemMap[loc] = fashionItem;
            }
            else
            {
                fashionItemMap.Add(loc, fashionItem);
            }
        }
    }

    /// <summary>
    /// Returns the first dress whose place equals mFashionEquipSelectedLoc, or logs and returns
    /// null.
    /// </summary>
    public EquipDress GetSelectedEquipFashion()
    {
        List<ItemBase> dressList = RoleDataManager.getInstance().GetDressData();

        for (int i = 0; i < dressList.Count; ++i)
        {
            EquipDress equip = dressList[i] as EquipDress;
            if (equip.getTips().place == mFashionEquipSelectedLoc)
                return equip;
        }

        DEBUG.LogError("FashionSystem GetSelectedEquipFashion wrong! EquipSelectedLoc: " + mFashionEquipSelectedLoc);
        return null;
    }

    /// <summary>
    /// Searches the worn map first and then the whole dress list. Returns 0 when the id is not
    /// found, and 0 is a place that HandleGetFashionItemDone never stores.
    /// </summary>
    private byte GetFashionEquipPart(int itemId)
    {
        foreach (byte key in fashionItemMap.Keys)
        {
            EquipDress fashion = fashionItemMap[key];
            if (fashion.getItemId() == itemId)
                return key;
        }

        List<ItemBase> dressList = RoleDataManager.getInstance().GetDressData();
        for (int i = 0; i < dressList.Count; ++i)
        {
            if (dressList[i].getItemId() == itemId)
            {
                EquipDress equip = dressList[i] as EquipDress;
                return (byte)equip.getTips().place;
            }
        }
        return 0;
    }

    private void RemoveFashionItem(byte loc)
    {
        if (fashionItemMap.ContainsKey(loc))
        {
            fashionItemMap.Remove(loc);
        }
    }

    /// <summary>
    /// Returns the period of the first dress with this id, or 0 if there is none.
    /// </summary>
    private int GetFashionItemLimit(int itemId)
    {
        List<ItemBase> dressList = RoleDataManager.getInstance().GetDressData();
        for (int i = 0; i < dressList.Count; ++i)
        {
            if (dressList[i].getItemId() == itemId)
            {
                return dressList[i].getItemPeriod();
            }
        }
        return 0;
    }

    /// <summary>
    /// 时装物品比较器：比较等级和部位类型
    /// </summary>
    private class FashionCompareHelper : IComparer<Talnenia.Net.PackElement>
    {
        public FashionCompareHelper() { }


        /// <summary>
        /// Puts elements whose ptype is EQUIP ahead of all other ptypes and orders by ascending
        /// ctype otherwise; two non-equip elements with different ptypes are ordered by ctype
        /// alone.
        /// </summary>
        public int Compare(Talnenia.Net.PackElement x, Talnenia.Net.PackElement y)
        {
            if (x.itemProp.ptype == y.itemProp.ptype)
            {
                return CompareLoc(x, y);
            }
            else
            {
                if (x.itemProp.ptype == (int)ItemBase.ItemType.EQUIP)
                {
                    return -1;
                }

                if (y.itemProp.ptype == (int)ItemBase.ItemType.EQUIP)
                {
                    return 1;
                }

                return CompareLoc(x, y);
            }
        }

        /// <summary>
        /// Ascending ctype order, e.g. ctype 2 against 5 gives -1.
        /// </summary>
        private int CompareLoc(Talnenia.Net.PackElement x, Talnenia.Net.PackElement y)
        {
            if (x.itemProp.ctype == y.itemProp.ctype)
                return 0;

            if (x.itemProp.ctype < y.itemProp.ctype)
                return -1;

            if (x.itemProp.ctype > y.itemProp.ctype)
                return 1;

            return 0;
        }
    }

    /// <summary>
    /// Clears the worn map and drops raw-protocol subscribers before base disposal; the other
    /// events and RoleDataManager's dress data are left unchanged.
    /// </summary>
    protected override void Dispose()
    {
        if (null != fashionItemMap)
            fashionItemMap.Clear();
        OnRecvMsgHandler = null;
        base.Dispose();
    }

    /// <summary>
    /// Clearing here keeps old slots from surviving a reconnect until the next FashionInfoNotify
    /// refills the map.
    /// </summary>
    protected override void HandleOnDisconnect()
    {
        if (null != fashionItemMap)
            fashionItemMap.Clear();
        OnRecvMsgHandler = null;
        base.HandleOnDisconnect();
    }
}
