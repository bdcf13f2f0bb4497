/*
 * Keeps the client's inventory and equipment state in step with the server and lets the UI act on
 * it. Incoming protocols reach HandleOnRecvData, which routes them by type or message id to
 * handlers. The handlers store snapshots in GameData.Instance, update RoleDataManager's pack and
 * equip data and refresh per-item profession masks through CheckRecommondEquip. They then raise a
 * typed event or pass the protocol on through OnMsgHandle. The request methods build a protocol
 * and hand it to NetModule; many also show a loading overlay that the reply's handler hides again.
 * Lookup methods read either the last full inventory snapshot in GameData or RoleDataManager's
 * pack list, which also takes incremental changes, and Init must run before GetStrenthenColorIndex
 * because it loads the table that method reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Talnenia.Net;

using CommonUI;
using CommonUI.Sound;


using UnityEngine;

public class InventorySystem : GameSystemBase, IFeedBack
{
    private const int IS_NEED = 1;

    //私有数据
    public delegate void InventoryChangeNotifyEventHandler(Talnenia.Net.InventoryChangeNotify notify);
    /// <summary>
    /// Raised last in HandlePackChangeNotify, after RoleDataManager has applied the removed and
    /// covered slots and the masks were refreshed, so handlers read the updated pack list.
    /// </summary>
    public event InventoryChangeNotifyEventHandler OnInventoryChangeNotify;
    public delegate void EquipChangeNotifyEventHandler(Talnenia.Net.EquipChangeNotify notify);
    /// <summary>
    /// Raised by HandleEquipChangeNotify after RoleDataManager's equip data has been replaced from
    /// the notify.
    /// </summary>
    public event EquipChangeNotifyEventHandler OnEquipChangeNotify;
    public delegate void EquipItemResponseEventHandler(Talnenia.Net.EquipItemResponse response);
    /// <summary>
    /// Raised for every equip reply, failed ones included, after the prompt and, on success, the
    /// sound and any fashion refresh.
    /// </summary>
    public event EquipItemResponseEventHandler OnEquipItemResponse;
    public delegate void UnEquipItemResponseEventHandler(Talnenia.Net.UnEquipItemResponse response);
    /// <summary>
    /// Raised for every unequip reply; on success the slot has already been removed from
    /// RoleDataManager when handlers run.
    /// </summary>
    public event UnEquipItemResponseEventHandler OnUnEquipItemResponse;
    public delegate void SellItemResponseEventHandler(Talnenia.Net.SellItemResponse response);
    /// <summary>
    /// Raised for every sell reply; the pack is not changed here, only the prompt and, on success,
    /// the coin sound.
    /// </summary>
    public event SellItemResponseEventHandler OnSellItemResponse;
    public delegate void ReloadInventoryDataEventHandler(Talnenia.Net.CharacterInventoryNotify response);
    /// <summary>
    /// Raised by HandleCharacterInventoryNotify once the full pack snapshot is stored in both
    /// GameData and RoleDataManager and the masks are refreshed.
    /// </summary>
    public event ReloadInventoryDataEventHandler OnReloadInventoryData;

    public delegate void HandleComposeClick(byte type, short place);
    public HandleComposeClick OnClickCompose;

    //对包裹里东西进行排序
    private InventoryCompareHelper mSortHelper;
    private GetNewStuffTipHelper mEquipRecommondHelper;

    /// <summary>
    /// Strengthen config table filled in Init; GetStrenthenColorIndex looks rows up by the band
    /// number as a string and reads their strengthen_color value.
    /// </summary>
    XMLTable mEquipmentNameTable = new XMLTable();

    public delegate void UnlockSlotEventHandler(Talnenia.Net.UnlockInventorySlotResponse response);
    /// <summary>
    /// Raised for every unlock reply; on success RoleDataManager.packTotalNum already holds the
    /// server's new capacity.
    /// </summary>
    public event UnlockSlotEventHandler OnUnlockSlot;
	
    private bool hasRecommondEquip = false;
    /// <summary>
    /// Pack index of the last item sent for identification; SendItemIdentifyRequest sets it and
    /// ShowIdentifyItem uses it to find that item again.
    /// </summary>
    public short mEquipIndex = 0;

    #region 角色穿上装备后战斗力公式
    public int handCombat = 0;
    public int bodyCombat = 0;
    public int footCombat = 0;
    public int neckCombat = 0;
    public int gloveCombat = 0;
    public int ringCombat = 0;
    #endregion
    #region 一键装备
    /// <summary>
    /// Pack entries queued for one-tap equipping. SendYJZBRequest sends their pack indices and then
    /// empties the list, and GetAutoLoadEquipList hands out this same instance, so callers holding
    /// it see that clear.
    /// </summary>
    List<PackData> mAutoLoadEquipList = null;
    #endregion

    public delegate void OnHandleMsg(Protocol protocol);
    /// <summary>
    /// Single delegate that receives, through DispatchProtocol, the protocols with no typed event
    /// of their own: level-up, use item, unlock price, decomposition and its info, compound and
    /// identify. Assigning with = replaces any earlier subscriber, unlike the events above.
    /// </summary>
    public OnHandleMsg OnMsgHandle;

    private EquipItem hand;
    private EquipItem body;
    private EquipItem foot;
    private EquipItem neck;
    private EquipItem glove;
    private EquipItem ring;

	public InventorySystem()
    {

    }

    /// <summary>
    /// Releases the owned helpers and list, then unregisters the Backpack feedback entry that Init
    /// added; each field is nulled, so a second call skips their Dispose and Clear calls.
    /// </summary>
    protected override void Dispose()
    {
        if (mEquipmentNameTable != null)
        {
            mEquipmentNameTable.Dispose();
            mEquipmentNameTable = null;
        }

        mSortHelper = null;

        if (mEquipRecommondHelper != null)
        {
            mEquipRecommondHelper.Dispose();
            mEquipRecommondHelper = null;
        }

        if (mAutoLoadEquipList != null)
        {
            mAutoLoadEquipList.Clear();
            mAutoLoadEquipList = null;
        }
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Backpack);

        hand = null;
        body = null;
        foot = null;
        neck = null;
        glove = null;
        ring = null;

        base.Dispose();
    }

    /// <summary>
    /// Creates the recommendation helper on first use and returns the same instance afterwards;
    /// HandlePackChangeNotify creates it the same way, so either path may be the first.
    /// </summary>
    public GetNewStuffTipHelper GetEquipRecommondHelper()
    {
        if (mEquipRecommondHelper == null)
        {
            mEquipRecommondHelper = new GetNewStuffTipHelper();
        }

        return mEquipRecommondHelper;
    }

    private InventoryCompareHelper GetSortHelper()
    {
        if (mSortHelper == null)
        {
            mSortHelper = new InventoryCompareHelper();
        }

        return mSortHelper;
    }

    public override void Init()
    {
        base.Init();

        mEquipmentNameTable.AnalysisXml("xml/strengthen/strengthen_config", "strengthen_configs", "level");
        // Registers this object as the Backpack target so FeedBackSystem can call Open on it;
        // Dispose removes the entry again.
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Backpack, this);
    }

    public string GetStrenthenName(int strengthCount)
    {
        return "+";
    }

    /// <summary>
    /// Maps a strengthen count to its band of ten and returns that band's colour index from the
    /// config table. Counts 1 to 10 give band 1, 11 to 20 band 2 and 21 to 30 band 3, and 0 also
    /// gives band 1.
    /// </summary>
    public byte GetStrenthenColorIndex(int strengthCount)
    {
        int level = 0;//0~9 0

        // Exact multiples of ten stay in the lower band: 20 gives 20/10 = 2, while 21 gives 21/10
        // + 1 = 3. Zero is excluded here, so it falls to the else branch and gives 0/10 + 1 = 1
        // instead of 0.
        if (strengthCount % 10 == 0 && strengthCount != 0)
        {
            level = strengthCount / 10;
        }
        else
        {
            level = strengthCount / 10 + 1;
        }

        // The band must exist as a row in the loaded table; a missing key yields null, and the
        // next line then throws NullReferenceException.
        Hashtable ht = (Hashtable)mEquipmentNameTable.Table[level.ToString()];

        // The column holds text, so it is parsed; byte.Parse throws FormatException for
        // non-numeric text and OverflowException for values outside 0 to 255.
        return byte.Parse((string)ht["strengthen_color"]);
    }

    /// <summary>
    /// Appends the suffix with no space: 12 gives "12lv.".
    /// </summary>
    public string ConvertLevel(int level)
    {
        return level + "lv.";
    }

    #region 响应服务器消息

    /// <summary>
    /// Entry point for every received protocol: one type test first, then a switch on MessageId.
    /// Ids with no case are ignored.
    /// </summary>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        // GetItemDecompositionInfoResponse and GetUnLockPriceResponse both report message id 0, so
        // this type test must come before the switch. Without it, case 0 would cast a
        // decomposition info reply to GetUnLockPriceResponse and throw InvalidCastException.
        GetItemDecompositionInfoResponse decompositionInfo = protocol as GetItemDecompositionInfoResponse;
        if (decompositionInfo != null)
        {
            HandleGetItemDescompositionInfoResponse(decompositionInfo);
            return;
        }
        switch (protocol.MessageId())
        {
            case 4865:
                HandleCharacterInventoryNotify((CharacterInventoryNotify)protocol);
                break;
            case 4867:
                HandleCharacterEquipmentNotify((CharacterEquipmentNotify)protocol);
                break;
            case 4871:
                HandlePackChangeNotify((InventoryChangeNotify)protocol);
                break;
            case 4873:
                HandleEquipChangeNotify((EquipChangeNotify)protocol);
                break;
            case 4887:
                HandleUseItemResponse((UseItemResponse)protocol);
                break;
            case 4883:
                HandleUnEquipItemResponse((UnEquipItemResponse)protocol);
                break;
            case 4881:
                HandleEquipItemResponse((EquipItemResponse)protocol);
                break;
            case 4885:
                HandleSellItemResponse((SellItemResponse)protocol);
                break;
            case 4889:
                HandleUnlockInventorySlotResponse((UnlockInventorySlotResponse)protocol);
                break;
            case 4935:
                HandleEquipAllItemResponse((EquipAllItemResponse)protocol);
                break;
            // Id 0 is what GetUnLockPriceResponse.MessageId returns; the type test above has
            // already taken out the other reply with id 0.
            case 0:
                HandleGetUnLockPriceResponse((GetUnLockPriceResponse)protocol);
                break;
            case 4929:
                HandleItemDescompositionResponse((ItemDecompositionResponse)protocol);
                break;
            case 4947:
                HandleItemCompoundResponse((ItemCompoundResponse)protocol);
                break;
            case 4905:
                HandleItemIdentifyResponse((ItemIdentifyResponse)protocol);
                break;
            case 4951:
                HandleGoodCellUseResponse((GoodCellUseResponse)protocol);
                break;
        }
    }

    /// <summary>
    /// Forwards to OnMsgHandle when a handler is assigned; with none, the protocol is dropped after
    /// the calling handler's own work.
    /// </summary>
    private void DispatchProtocol(Protocol protocol)
    {
        if (OnMsgHandle != null)
        {
            OnMsgHandle(protocol);
        }
    }

    /// <summary>
    /// Not reached through the switch above but public. It re-runs the profession mask pass before
    /// passing the notify on, so listeners see refreshed masks.
    /// </summary>
    public void HandleCharacterLevelUpNotify(CharacterLevelUpNotify protocol)
    {
        CheckRecommondEquip();
        DispatchProtocol(protocol);
    }

    #region 背包相关
    private void HandleCharacterInventoryNotify(CharacterInventoryNotify response)
    {
        // Stored in GameData first because GetAllItem, GetInventoryInfo, GetItemNumByID and the
        // count methods read this snapshot. SetPackData rebuilds RoleDataManager's pack list,
        // which GetInventoryInfoByLoc and CheckRecommondEquip iterate.
        GameData.Instance.Data_Inventory=response;
        RoleDataManager.getInstance().SetPackData(response.packItemLsit, response.packNum);
        // Must follow SetPackData, since the mask pass walks the pack list that call has just
        // rebuilt.
        CheckRecommondEquip();

        // The event fires last so subscribers see both stores and the masks already updated.
        if (this.OnReloadInventoryData != null)
        {
            this.OnReloadInventoryData(response);
        }
    }
    #endregion

    #region 装备相关
    /// <summary>
    /// Full equipment snapshot: GameData keeps it for GetEquipInfoByLoc, and RoleDataManager
    /// rebuilds its equip data before the masks are recomputed.
    /// </summary>
    private void HandleCharacterEquipmentNotify(CharacterEquipmentNotify response)
    {
        GameData.Instance.m_Data_Equip=response;
        RoleDataManager.getInstance().InitEquipData(response.equipDataList);
        CheckRecommondEquip();
    }    
    #endregion
    #region 处理背包变化通知
    /// <summary>
    /// Applies a partial pack update. Only RoleDataManager's pack list changes here; this handler
    /// does not touch GameData.Instance.Data_Inventory, so methods reading that snapshot keep the
    /// contents of the last full notify.
    /// </summary>
    private void HandlePackChangeNotify(InventoryChangeNotify notify)
    {
        // Removals go in before covered entries are added, and empty lists skip the
        // RoleDataManager calls.
        if (notify.m_ReduceItemList.Count > 0)
        {
            RoleDataManager.getInstance().DeletePackIndexData(notify.m_ReduceItemList);
        }

        if (notify.m_CoverItemList.Count > 0)
        {
            RoleDataManager.getInstance().AddPackIndexData(notify.m_CoverItemList);
        }

        CheckRecommondEquip();

        if (this.OnInventoryChangeNotify != null)
        {
            OnInventoryChangeNotify(notify);
        }

        // Same lazy creation as GetEquipRecommondHelper, so the helper exists for the AddEquip and
        // RemoveEquip calls below.
        if (mEquipRecommondHelper == null)
        {
            mEquipRecommondHelper = new GetNewStuffTipHelper();
        }

        // Newly covered items are offered to the helper only while the character panel is closed;
        // with it open they are not queued. RemoveEquip still runs in both cases.
        if (!MFUIMgr.GetInstance().IsActive(MFUIConstant.UI_ID_Character_Group_New))
        {
            foreach (PackItem item in notify.m_CoverItemList)
            {
                mEquipRecommondHelper.AddEquip(item);
            }
        }
        mEquipRecommondHelper.RemoveEquip();
    }
    #endregion
    #region 处理装备变化通知
    /// <summary>
    /// Replaces RoleDataManager's equip data from the notify. Unlike
    /// HandleCharacterEquipmentNotify, it neither updates GameData.m_Data_Equip nor re-runs
    /// CheckRecommondEquip.
    /// </summary>
    private void HandleEquipChangeNotify(EquipChangeNotify notify)
    {
        RoleDataManager.getInstance().InitEquipData(notify.mEquipDataList);

        if (this.OnEquipChangeNotify != null)
        {
            OnEquipChangeNotify(notify);
        }
    }
    #endregion

    #region 脱装备
    private void HandleUnEquipItemResponse(UnEquipItemResponse response)
    {
        // The server message is shown whether or not the unequip succeeded.
        HerosPrompt.Prompt(response.message);

        if (response.Success)
        {
            // On success the slot is dropped from RoleDataManager, and for locations 1 and 2 the
            // fashion system is told to refresh.
            RoleDataManager.getInstance().DeleteEquipData(response.equipLoc);
            UpdateBasicEquip(response.equipLoc);
        }

        if (this.OnUnEquipItemResponse != null)
        {
            OnUnEquipItemResponse(response);
        }
    }
    #endregion
    #region 穿装备
    private void HandleEquipItemResponse(EquipItemResponse response)
    {
        HerosPrompt.Prompt(response.message);

        // Hides the overlay that RequestEquipItem showed, on success and failure alike.
        MFUIAlertManager.ShowLoadings(false);

        if (response.Success)
        {
            // 穿装备成功播放声音
            SoundManager.GetInstance().PlaySound("s_usezhuangbei");
     
            // The equip place is read from the item found at response.packIndex in
            // RoleDataManager's pack list; if no entry is there, the fashion refresh is skipped.
            PackData pe = GetInventoryInfoByLoc(response.packIndex);
            if (pe != null)
            {
                EquipItem eItem = pe.mItem as EquipItem;
                UpdateBasicEquip((byte)eItem.getEquipPlace());
            }
        }

        if (this.OnEquipItemResponse != null)
        {
            OnEquipItemResponse(response);
        }
    }
    #endregion
    #region 一键装备
    private void HandleEquipAllItemResponse(EquipAllItemResponse response)
    {
    }
    #endregion
    #region 卖物品
    /// <summary>
    /// Reply to RequestSellItem, which shows no loading overlay, so none is hidden here.
    /// </summary>
    private void HandleSellItemResponse(SellItemResponse response)
    {
        HerosPrompt.Prompt(response.message);

        if (response.Success)
        {
            // 卖出物品播放声音
            SoundManager.GetInstance().PlaySound("s_jinbi");
        }
        
        if (this.OnSellItemResponse != null)
        {
            OnSellItemResponse(response);
        }
    }
    #endregion
    #region 扩展格子前的请求价格
    /// <summary>
    /// Hides the overlay from SendGetUnLockPriceRequest and passes the price reply on through
    /// OnMsgHandle.
    /// </summary>
    private void HandleGetUnLockPriceResponse(GetUnLockPriceResponse protocol)
    {
        MFUIAlertManager.ShowLoadings(false);
		DispatchProtocol (protocol);
    }
    #endregion
    #region 扩格
    private void HandleUnlockInventorySlotResponse(UnlockInventorySlotResponse protocol)
    {
        MFUIAlertManager.ShowLoadings(false);
        if (protocol.Success)
        {
			// The server's capacity replaces the stored total rather than being added to it.
			RoleDataManager.getInstance().packTotalNum=protocol.curPackNum;
        }

        if (this.OnUnlockSlot != null)
        {
            OnUnlockSlot(protocol);
        }
    }
    #endregion
    #region 使用物品
    /// <summary>
    /// SendUseItemRequest shows no overlay, so the reply is only forwarded.
    /// </summary>
    private void HandleUseItemResponse(UseItemResponse protocol)
    {
        DispatchProtocol(protocol);
    }
    #endregion
    #region 获取分解物品信息
    /// <summary>
    /// Reached from HandleOnRecvData by type, before the message id switch.
    /// </summary>
    private void HandleGetItemDescompositionInfoResponse(GetItemDecompositionInfoResponse protocol)
    {
        MFUIAlertManager.ShowLoadings(false);
        DispatchProtocol(protocol);
    }
    #endregion
    #region 请求分解物品
    private void HandleItemDescompositionResponse(ItemDecompositionResponse protocol)
    {
        MFUIAlertManager.ShowLoadings(false);
        DispatchProtocol(protocol);
    }
    #endregion

    #region 请求合成物品
    private void HandleItemCompoundResponse(ItemCompoundResponse protocol)
    {
        MFUIAlertManager.ShowLoadings(false);
        HerosPrompt.Prompt(protocol.message);
        DispatchProtocol(protocol);
    }
    #endregion
    #region 请求鉴定物品
    private void HandleItemIdentifyResponse(ItemIdentifyResponse protocol)
    {
        MFUIAlertManager.ShowLoadings(false);
        HerosPrompt.Prompt(protocol.message);
        DispatchProtocol(protocol);
    }
    #endregion

    /// <summary>
    /// Hides the overlay from RequestGoodCellUse and shows the reply's text, if any, as a notice
    /// for 2 seconds. The reply is not passed to OnMsgHandle.
    /// </summary>
    private void HandleGoodCellUseResponse( GoodCellUseResponse response )
    {
        MFUIAlertManager.ShowLoadings(false);

        string text = response.msg;
        if (!string.IsNullOrEmpty(text))
        {
            MFUIAlertManager.Instance.ShowNotifyView(text, 2f);
        }
    }

    #endregion

    #region 发送给服务器
    /// <summary>
    /// Sends the pack index to equip and shows the loading overlay, which HandleEquipItemResponse
    /// hides.
    /// </summary>
    public void RequestEquipItem(short loc)
    {
        EquipItemRequest request = new EquipItemRequest();
        request.index = loc;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings();
    }

    /// <summary>
    /// No overlay here; HandleSellItemResponse reports the result.
    /// </summary>
    public void RequestSellItem(short loc, int count)
    {
        DEBUG.InventoryLog("RequestSellItem. loc: " + loc + " count: " + count);
        SellItemRequest request = new SellItemRequest();
        request.index = loc;
        // The count is narrowed to short without a check: 40000 becomes -25536 in the request.
        request.count = (short)count;
        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// Sends the equipment location to clear; HandleUnEquipItemResponse applies the result on
    /// success.
    /// </summary>
    public void RequestUnequipItem(byte loc)
    {
        DEBUG.InventoryLog("RequestUnequipItem. loc: " + loc);
        UnEquipItemRequest request = new UnEquipItemRequest();
        request.loc = loc;
        NetModule.SendProtocol(request);
    }
    #region 整理请求
    public void SendOrganizeInventoryRequest()
    {
        OrganizeInventoryRequest organizeInventoryRequest = new OrganizeInventoryRequest();
        NetModule.SendProtocol(organizeInventoryRequest);
    }
    #endregion

    #region 一键装备请求 
    /// <summary>
    /// Sends the queued one-tap equip list. A null or empty list returns before anything is sent or
    /// the overlay is shown.
    /// </summary>
    public void SendYJZBRequest()
    {
        if (mAutoLoadEquipList == null || mAutoLoadEquipList.Count == 0)
        {
            return;
        }
        int count = mAutoLoadEquipList.Count;
        EquipAllItemRequest request = new EquipAllItemRequest();
        short[] index = new short[count];
        for (int i = 0; i < count; i++)
        {
            // Only pack indices go on the wire, in list order: entries with mIndex 3 and 9 give
            // [3, 9].
            index[i] = mAutoLoadEquipList[i].mIndex;
        }
        request.indexList = index;
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings();
        // Cleared after sending, so a second call does nothing until the list is refilled.
        mAutoLoadEquipList.Clear();
    }
    #endregion

    #region 使用道具
    /// <summary>
    /// Sends the pack index and amount without an overlay; HandleUseItemResponse forwards the reply
    /// through OnMsgHandle.
    /// </summary>
    public void SendUseItemRequest(short loc,int num)
    {
        UseItemRequest request = new UseItemRequest();
        request.mIndex = loc;
        request.num = num;
        NetModule.SendProtocol(request);
    }
    #endregion

    #region 合成 请求
    /// <summary>
    /// HandleItemCompoundResponse prompts the reply's message and forwards it through OnMsgHandle.
    /// </summary>
    public void SendCompoundItemRequest(short loc, byte type, short place)
    {
        ItemCompoundRequest request = new ItemCompoundRequest();
        request.mIndex = loc;
        request.selectType = type;
        request.selectPlace = place;
        NetModule.SendProtocol(request);
    }
    #endregion

    #region 扩展格子请求
    /// <summary>
    /// Sends the line to unlock and shows the overlay; HandleUnlockInventorySlotResponse hides it
    /// and stores the new capacity.
    /// </summary>
    public void SendUnLockSlotRequest(byte packLine)
    {

        UnlockInventorySlotRequest request = new UnlockInventorySlotRequest();
        request.packLine = packLine;

        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings();
    }
    #endregion
    #region 扩展格子前的请求价格
    /// <summary>
    /// Price query for a line; the reply reaches OnMsgHandle through HandleGetUnLockPriceResponse,
    /// which hides this overlay.
    /// </summary>
    public void SendGetUnLockPriceRequest(byte packLine)
    {
        GetUnLockPriceRequest request = new GetUnLockPriceRequest();
        request.packLine = packLine;

        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings();
    }
    #endregion

    private void HandleOnAlertViewClose_SellItem_Cancel(MFUIAlertViewNew sender)
    {
       
    }

    #region 物品分解请求
    /// <summary>
    /// 分解物品信息请求
    /// </summary>
    /// <param name="packIndex"></param>
    public void SendGetItemDecompositionInfoRequest(short packIndex)
    {
        GetItemDecompositionInfoRequest request = new GetItemDecompositionInfoRequest();
        request.packIndex = packIndex;

        // The reply is matched by type in HandleOnRecvData, because its message id is shared, and
        // that handler hides this overlay.
        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings();
    }
    /// <summary>
    /// 分解请求
    /// </summary>
    /// <param name="packIndex"></param>
    public void SendItemDecompositionRequest(short packIndex)
    {
        ItemDecompositionRequest request = new ItemDecompositionRequest();
        request.packIndex = packIndex;

        NetModule.SendProtocol(request);

        // HandleItemDescompositionResponse hides this overlay and forwards the reply.
        MFUIAlertManager.ShowLoadings();
    }
    /// <summary>
    /// 快捷分解请求
    /// </summary>
    /// <param name="quality">要分解的物品品质</param>
    public void AllDecompositionRequest(List<byte> quality)
    {
        AllDecompositionRequest request = new AllDecompositionRequest();
        // The count is narrowed to byte, and toBytes writes only that many qualities, so a list of
        // 256 entries would go out as count 0 with none of them.
        request.qualityCount = (byte)quality.Count;
        request.quality = quality.ToArray();
        NetModule.SendProtocol(request);

        MFUIAlertManager.ShowLoadings();
    }
    #endregion

    #region 物品鉴定请求

    /// <summary>
    /// 鉴定请求
    /// </summary>
    /// <param name="packIndex"></param>
    public void SendItemIdentifyRequest(short packIndex)
    {
        // Kept so ShowIdentifyItem can look this item up again.
        mEquipIndex = packIndex;

        ItemIdentifyRequest request = new ItemIdentifyRequest();
        request.packIndex = packIndex;

        NetModule.SendProtocol(request);

        MFUIAlertManager.ShowLoadings();
    }
    #endregion

    /// <summary>
    /// Sends the pack index to use; HandleGoodCellUseResponse hides the overlay and shows the
    /// reply's text.
    /// </summary>
    public void RequestGoodCellUse( short packIndex )
    {
        GoodCellUseRequest request = new GoodCellUseRequest();
        request.index = packIndex;

        NetModule.SendProtocol(request);
        MFUIAlertManager.ShowLoadings();
    }

    #endregion
    #region 获取背包物品信息
    /// <summary>
    /// Collects the itemProp of every entry in the last full snapshot whose code matches, across
    /// stacks; no match gives an empty list. The snapshot must already exist, as Data_Inventory is
    /// dereferenced without a check.
    /// </summary>
    public List<GoodItemBase> GetAllItem(int code)
    {
        List<GoodItemBase> list = new List<GoodItemBase>();
        CharacterInventoryNotify response = GameData.Instance.Data_Inventory;
        for (int i = 0; i < response.packList.Count; i++)
        {
            GoodItemBase info = response.packList[i].itemProp;
            if (info.code == code)
            {
                list.Add(info);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the item now at the index remembered by SendItemIdentifyRequest, or null if
    /// RoleDataManager's pack list has no entry there.
    /// </summary>
    public ItemBase ShowIdentifyItem()
    {
        PackData pItem = GetInventoryInfoByLoc(mEquipIndex);

        if (pItem != null)
            return (pItem.mItem);
        else
            return null;
    }

    /// <summary>
    /// Returns the first equip entry at the given location from the last full equipment snapshot,
    /// or null.
    /// </summary>
    public EquipElement GetEquipInfoByLoc(byte loc)
    {
        CharacterEquipmentNotify response = GameData.Instance.m_Data_Equip;
        for (int i = 0; i < response.equipList.Count; i++)
        {
            EquipElement info = response.equipList[i];
            if (info.equipLoc == loc)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches RoleDataManager's pack list, which includes incremental changes, and returns the
    /// first entry with that index or null.
    /// </summary>
    public PackData GetInventoryInfoByLoc(short loc)
    {
        CharacterInventoryNotify response = GameData.Instance.Data_Inventory;

        List<PackData> packList = RoleDataManager.getInstance().GetPackList();

        for (int i = 0; i < packList.Count; i++)
        {
            PackData info = packList[i];
            if (info.mIndex == loc)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取背包物品
    /// </summary>
    /// <param name="code">物品code</param>
    /// <returns>如果没有，返回null</returns>
    public GoodItemBase GetInventoryInfo(int code)
    {
        CharacterInventoryNotify response = GameData.Instance.Data_Inventory;
        // Returns the first matching stack only; GetItemNumByID gives the total across stacks.
        for (int i = 0; i < response.packList.Count; i++)
        {
            GoodItemBase info = response.packList[i].itemProp;
            if (info.code == code)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Sums packNum over every stack with the code: stacks of 20 and 5 give 25, and no match gives
    /// 0.
    /// </summary>
    public int GetItemNumByID(int code)
    {
        int num = 0;
        CharacterInventoryNotify response = GameData.Instance.Data_Inventory;
        int count = response.packList.Count;
         for (int i = 0; i < count; i++)
        {
            GoodItemBase info = response.packList[i].itemProp;
            if (info.code == code)
            {
                num += info.packNum;
            }
        }
         return num;
    }

    /// <summary>
    /// 获取背包物品(PackElement)
    /// </summary>
    /// <param name="code">物品code</param>
    /// <returns>如果没有，返回null</returns>
    public PackElement GetInventoryPackElementInfo(int code)
    {
        CharacterInventoryNotify response = GameData.Instance.Data_Inventory;
        // Same scan as GetInventoryInfo, but returns the PackElement wrapper instead of its
        // itemProp.
        for (int i = 0; i < response.packList.Count; i++)
        {
            GoodItemBase info = response.packList[i].itemProp;
            if (info.code == code)
            {
                return response.packList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取背包物品数量
    /// </summary>
    /// <returns></returns>
    public int GetInventoryCount()
    {
        CharacterInventoryNotify response = GameData.Instance.Data_Inventory;
        // Counts occupied entries in the last full snapshot, not the sum of stack sizes.
        return response.packList.Count;
    }

    /// <summary>
    /// 获取背包空余数量
    /// </summary>
    /// <returns></returns>
    public int GetEmptyInventoryCount()
    {
        CharacterInventoryNotify response = GameData.Instance.Data_Inventory;
        // Capacity minus occupied entries from the same snapshot: 60 slots with 45 entries give
        // 15.
        return response.packNum - response.packList.Count;
    }

    public bool HasRecommndEquip()
    {
        return hasRecommondEquip;
    }

    #endregion

    #region 方法

    /// <summary>
    /// True when the last full snapshot holds any equipment not yet identified (isIdentify 0), or
    /// when the recommendation flag is set; returns at the first hit.
    /// </summary>
    public bool IsRemind()
    {
        List<PackElement> list = GameData.Instance.Data_Inventory.packList;
        for (int i = 0; i < list.Count; i++)
        {
            // Each entry is cast to GEquipItem. Non-equipment entries give null here and are skipped.
            GEquipItem gei = list[i].itemProp as GEquipItem;
            if (gei != null && gei.isIdentify == 0)
                return true;
        }
        if (hasRecommondEquip)
            return true;
        return false;
    }

    #endregion

    #region 各部位战力
    private void CalAllEquipCombat()
    {
        handCombat = 0;
        bodyCombat = 0;
        footCombat = 0;
        neckCombat = 0;
        gloveCombat = 0;
        ringCombat = 0;
        CharacterInitInfoNotify info = GameData.Instance.m_Data_CharacterInfo;
        List<PackData> packList = RoleDataManager.getInstance().GetPackList();
        ItemBase itemBase = null;
        EquipItem eI = null;
        for (int i = 0, n = packList.Count; i < n; i++)
        {
            itemBase = packList[i].mItem;
            if (itemBase.getItemType() != 2)
            {
                continue;
            }
            eI = itemBase as EquipItem;
            if (eI.getEquipProf() != info.prof)
            {
                continue;
            }
            switch (eI.getEquipPlace())
            {
                case 1:
                    handCombat=Math.Max(eI.getPower(), handCombat);
                    break;
                case 2:
                    bodyCombat=Math.Max(eI.getPower(),bodyCombat);
                    break;
                case 4:
                    footCombat=Math.Max(eI.getPower(),footCombat);
                    break;
                case 5:
                    neckCombat=Math.Max(eI.getPower(),neckCombat);
                    break;
                case 3:
                    gloveCombat=Math.Max(eI.getPower(),gloveCombat);
                    break;
                case 6:
                    ringCombat=Math.Max(eI.getPower(),ringCombat);
                    break;
                default:
                    break;
            }

        }
    }
    #endregion

    #region 一键装备
    private void SetAutoLoadEquipList(PackData pe)
    {
        if (mAutoLoadEquipList == null)
        {
            mAutoLoadEquipList = new List<PackData>();
        }
        if (Optimize(pe))
        {
            mAutoLoadEquipList.Add(pe);
        }

    }
    public List<PackData> GetAutoLoadEquipList()
    {
        return mAutoLoadEquipList;
    }
    private void ClearAutoLoadEquipList()
    {
        if (mAutoLoadEquipList != null)
        {
            mAutoLoadEquipList.Clear();
        }
    }
    private bool Optimize(PackData pe)
    {
        if (mAutoLoadEquipList.Count > 0)
        {
            for (int i = mAutoLoadEquipList.Count, n = 0; n < i; n++)
            {
                EquipItem eItem = mAutoLoadEquipList[n].mItem as EquipItem;
                EquipItem eItem2 = pe.mItem as EquipItem;
                if (eItem.getEquipProf() == eItem2.getEquipProf())
                {

                    if (eItem.getPower() > eItem2.getPower())
                    {
                        return false;
                    }
                    if (eItem.getPower() == eItem2.getPower())
                    {
                        return false;
                    }
                    mAutoLoadEquipList[n] = pe;
                    return false;
                }
            }
            return true;
        }
        else
        {
            return true;
        }
    }



	/// <summary>
	/// Lets RoleDataManager recompute recommendations, then sets showMask on each equipment and
	/// dress item in the pack list. An item is masked when its profession differs from the
	/// character's and is not 0, so profession 0 fits everyone. With character profession 2, items
	/// of profession 3 are masked while 0 and 2 are not. Other item types keep their mask as it
	/// was.
	/// </summary>
	public void CheckRecommondEquip() {
		RoleDataManager.getInstance ().recommendEquip ();
		foreach (PackData pd in RoleDataManager.getInstance ().GetPackList()) {
			if (pd.mItem.getItemType () == (int)ItemBase.ItemType.EQUIP) {
				EquipItem ei = pd.mItem as EquipItem;
				if (ei.getEquipProf () != RoleDataManager.getInstance ().characterInfo.prof && ei.getEquipProf () != 0) {
					pd.mItem.showMask = true;
				} else {
					pd.mItem.showMask = false;
				}
			}
            else if (pd.mItem.getItemType() == (int)ItemBase.ItemType.DRESS)
            {
                // Dress items carry their profession in getTips() rather than getEquipProf(), but
                // follow the same rule.
                EquipDress ed = pd.mItem as EquipDress;
                if (ed.getTips().prof != RoleDataManager.getInstance().characterInfo.prof && ed.getTips().prof != 0)
                {
                    pd.mItem.showMask = true;
                }
                else
                {
                    pd.mItem.showMask = false;
                }
            }
		}
	}

    private void GetEquipElementItemId()
    {
        this.hand = null;
        this.body = null;
        this.foot = null;
        this.neck = null;
        this.glove = null;
        this.ring = null;
        foreach (EquipItem eq_item in RoleDataManager.getInstance().GetEquipData().Values)
        {
            switch (eq_item.getEquipPlace())
            {
                case 1:
                    this.hand = eq_item;
                    break;
                case 2:
                    this.body = eq_item;
                    break;
                case 4:
                    this.foot = eq_item;
                    break;
                case 5:
                    this.neck = eq_item;
                    break;
                case 3:
                    this.glove = eq_item;
                    break;
                case 6:
                    this.ring = eq_item;
                    break;
                default:
                    break;
            }
        }
    }


    private void EquipComare(EquipItem desc, EquipItem guide)
    {
        if (desc.getIdentify() == 0)
        {
            desc.isRecommond = false;
            return;
        }
        if (guide == null)
        {
            desc.isRecommond = true;
            hasRecommondEquip = true;
            return;
        }

        if (guide is EquipItem)
        {
            if ((desc).getPower() > (guide).getPower())
            {
                desc.isRecommond = true;
                hasRecommondEquip = true;
            }
            else
            {
                desc.isRecommond = false;
            }
        }
    }


    private void CalCharacterEquip()
    {
        CharacterEquipmentNotify response = GameData.Instance.m_Data_Equip;
        CharacterInitInfoNotify charInfo = GameData.Instance.m_Data_CharacterInfo;
        List<EquipElement> list = response.equipList;

        for (int i = 0, n = list.Count; i < n; i++)
        {
            list[i].Update(charInfo.lvl);
        }
    }

    /// <summary>
    /// Only locations 1 and 2 trigger a fashion refresh; other locations do nothing.
    /// </summary>
    private void UpdateBasicEquip(byte equipLoc)
    {
        switch (equipLoc)
        {
            //武器、衣服
            case 1:
            case 2:
                GameSystem.GetInstance().GetFashionSystem().NotifyUpdate();
                break;
        }
    }
    #endregion

    #region IFeedBack implement

    /// <summary>
    /// Identifies this handler to FeedBackSystem as the Backpack entry, the same key used in Init
    /// and Dispose.
    /// </summary>
    public FeedBackSystem.FeedBackSysType FBT
    {
        get
        {
            return FeedBackSystem.FeedBackSysType.Backpack;
        }
    }

    /// <summary>
    /// Opens the character group panel and reports success whatever the type and parameters are.
    /// </summary>
    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_Character_Group_New);
        return true;
    }

    #endregion
    /// <summary>
    /// 对物品进行排序
    /// </summary>
    class InventoryCompareHelper : IComparer<PackItem>
    {
        public InventoryCompareHelper()
        {

        }

        public int Compare(PackItem x, PackItem y)
        {
            if (x.packIndex > y.packIndex)
            {
                return 1;
            }
            if (x.packIndex < y.packIndex)
            {
                return -1;
            }

            return 0;
        }
    }
}
