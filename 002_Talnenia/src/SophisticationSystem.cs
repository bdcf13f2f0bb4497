/*
 * Runs the equipment re-roll feature on the client. It collects worn and backpack equipment that
 * has extra properties into three parallel lists for the UI. It sends info, re-roll and replace
 * requests, and passes the server replies to the subscribers of its events. A re-roll reply whose
 * Opt() is 0 sets isSophoning, and a replace reply clears it. The material and diamond-cost
 * helpers both read the equipment's needStuffList by lock count, and the class registers with the
 * feedback system as Baptize between Init and Dispose.
 */
using UnityEngine;
using System.Collections.Generic;
using Talnenia.Net;

public class SophisticationSystem : GameSystemBase, IFeedBack
{
	/************************************************/
	// 委托
	// 封装洗练信息响应
	public delegate void SophonInfoEventHandler(SophonInfoResponse response);
	// 封装完成响应事件
	public delegate void SophonEventHandler(SophonResponse response);
	// 封装替换响应事件
	public delegate void SophonReplaceEventHandler(SophonReplaceResponse response);
	/************************************************/

	/************************************************/
	// 事件
	public event SophonInfoEventHandler OnSophonInfoResponse;
	public event SophonEventHandler OnSophonResponse;
	public event SophonReplaceEventHandler OnSophonReplaceResponse;
	/************************************************/

	private const int DIAMOND_ID = 20100002;


	//封装背包再造界面显示
	public int totalPackNum; //背包总格子数，应该是16/32/48/64/80
	/// <summary>
	/// Kept aligned with indexList and sourceList: entry i of each list describes the same piece of
	/// equipment.
	/// </summary>
	public List<GEquipItem> equipList = new List<GEquipItem>();
	public List<int> indexList = new List<int>(); //装备_背包索引按顺序对应
	/// <summary>
	/// 1 means the item is worn, with its index taken from equipLoc; 0 means it is in the backpack,
	/// with its index taken from packIndex.
	/// </summary>
	public List<byte> sourceList = new List<byte>();
	//每个装备显示，数据从euqipItem中获得，以下是封装目前有的背包格子,包括可以执行洗练操作的装备


	public bool isSophoning = false;

	// 构造函数
	public SophisticationSystem()
	{

	}

	public override void Init()
	{
		base.Init();
		FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Baptize, this);
	}

	protected override void Dispose()
	{
		FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Baptize);
		this.OnSophonInfoResponse = null;
		this.OnSophonReplaceResponse = null;
		this.OnSophonResponse = null;
		
		base.Dispose();
	}
		
	/// <summary>
	/// Appends to all three lists in one call so that their positions stay matched.
	/// </summary>
	private void  SetEquipList(int index, GEquipItem equipItem,byte source)
	{
		indexList.Add(index);
		equipList.Add(equipItem);
		sourceList.Add(source);
	}

	//封装洗练界面装备及背包界面信息并显示
	public void  ShowSophisticationPack()
	{
		// Without clearing, each call would add the same equipment again.
		equipList.Clear();
		indexList.Clear();
		sourceList.Clear();
		//整理全部装备
		List<EquipElement> sourceEquip = GameData.Instance.m_Data_Equip.equipList;
		for (int i = 0; i < sourceEquip.Count; i++)
		{
			// The as-cast skips item props that are not GEquipItem, and items with no extra
			// properties are left out.
			GEquipItem equipItem = sourceEquip[i].itemProp as GEquipItem;
			if (equipItem != null && equipItem.extraPropList.Count > 0) 
			{
				int equipIndex = sourceEquip[i].equipLoc;
				SetEquipList(equipIndex, equipItem, 1);
			}   
		}

		//整理背包里的装备
		for (int index = 0; index < GameData.Instance.Data_Inventory.packList.Count; index++)
		{
			// A ptype of 0 is treated as equipment, and the direct cast on the next line relies on
			// that.
			if (GameData.Instance.Data_Inventory.packList[index].itemProp.ptype == 0)
			{
				GEquipItem equipItem = (GEquipItem)(GameData.Instance.Data_Inventory.packList[index].itemProp);
				if (equipItem.extraPropList.Count > 0)
				{
					int pickIndex = GameData.Instance.Data_Inventory.packList[index].packIndex;
					SetEquipList(pickIndex, equipItem, 0);
				}
			}
		}
	
		//获取背包格子数
		int lockedSlotNum = 80 - GameData.Instance.Data_Inventory.packNum; //剩余格子数
		int emptySlotNum = GameData.Instance.Data_Inventory.packNum - GameData.Instance.Data_Inventory.packList.Count; //空背包格子数

		int equipNum = equipList.Count; //可洗练装备数
		totalPackNum = equipNum + emptySlotNum + lockedSlotNum;

      
		// Rounds the total up to the next multiple of 16, up to 80. A total above 80 is kept as it
		// is.
		if (totalPackNum <= 16)
			totalPackNum = 16;
		else if (totalPackNum <= 32)
			totalPackNum = 32;
		else if (totalPackNum <= 48)
			totalPackNum = 48;
		else if (totalPackNum <= 64)
			totalPackNum = 64;
		else if (totalPackNum <= 80)
			totalPackNum = 80;
             
	}
	 
	//发送洗练信息请求
	public void SendSophonInfoRequest(short backpackIndex,byte curPropSource)
	{
		SophonInfoRequest request = new SophonInfoRequest();
		request.backpackIndex = backpackIndex;
		request.isEquip = curPropSource;
		NetModule.SendProtocol(request);
	}

	//发送洗练请求
	public void SendSophonRequest(byte equipLoc, List<int> propertyIdList, byte isNeedDiamond)
	{
        // The loading indicator is hidden again when a re-roll or replace reply arrives. The info
        // and replace requests do not show it.
        MFUIAlertManager.ShowLoadings(true, false);
		SophonRequest request = new SophonRequest();
		request.equipLoc = equipLoc;
		request.propertyIdList = propertyIdList;
		request.isNeedDiamond = isNeedDiamond;
		NetModule.SendProtocol(request);
	}

	//发送替换请求

	public void SendReplaceRequest(short backpackIndex,byte type, byte curPropSource)
	{
		SophonReplaceRequest request = new SophonReplaceRequest();
		request.backpackIndex = backpackIndex;
		request.type = type;
		request.isEquip = curPropSource;
		NetModule.SendProtocol(request);
	}

    protected override void HandleOnRecvData(Protocol protocol)
	{
        DEBUG.GYMLog("HandleOnRecvData");
		// Replace, re-roll and info replies are dispatched. Other message ids are ignored.
		switch (protocol.MessageId())
		{
		case (int)RequestID.MSC_SOPHON_REPLACE_RESPONSE:
			this.HandleSophonReplaceResponse(protocol as SophonReplaceResponse);
			break;
		case (int)RequestID.MSC_SOPHON_RESPONSE:
			HandleEquipSophonResponse(protocol as SophonResponse);
			break;
		default:
			// The info reply is matched by its type rather than by its message id.
			if (protocol is SophonInfoResponse)
			{
				HandleEquipSophonInfoResponse(protocol);
			}
			break;
		}
	}

	//处理替换响应
	private void HandleSophonReplaceResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false, false);
		// A replace reply ends the re-roll state, whatever the subscriber does.
		isSophoning = false;//是否洗练中为假
		SophonReplaceResponse response = protocol as SophonReplaceResponse;
		if (this.OnSophonReplaceResponse != null)
		{
			// The sound plays only when a handler is subscribed.
			CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_xilian");			
			this.OnSophonReplaceResponse(response);
		}
	}

	//处理洗练信息响应
	private void HandleEquipSophonInfoResponse(Protocol protocol)
	{
		SophonInfoResponse response = protocol as SophonInfoResponse;
		if (this.OnSophonInfoResponse != null)
		{
			this.OnSophonInfoResponse(response);
		}
	}

	// 装备洗练处理
	private void HandleEquipSophonResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false, false);
		SophonResponse response = protocol as SophonResponse;
		// Only an Opt() of 0 sets the flag. Any other value leaves it unchanged but is still
		// passed to subscribers.
		if (response.Opt() == 0)
		{
			isSophoning = true; //是否洗练中为真
		}
		if (this.OnSophonResponse != null)
		{
			this.OnSophonResponse(response);
		}
	}

	//获得锁定材料List
	public List<ItemBase.ItemSimpleInfo> GetBaptizeMaterial(byte equipLoc,int lockNum)
	{
		List<ItemBase.ItemSimpleInfo> result = new List<ItemBase.ItemSimpleInfo>();

	    // Returns an empty list if no EquipItem is found at this place.
	    EquipItem equipItem = RoleDataManager.getInstance().getEquipDataByPlace(equipLoc) as EquipItem;
		if (equipItem != null)
		{
			EquipItem.EquipExtraUI equipExtraUI = equipItem.getEquipExtraUI();
            if (equipExtraUI.needStuffList.Count > 0)
            {
                // lockNum is used as an index. For example, 2 reads the third entry, and a value
                // outside the list makes the indexer throw.
                List<ItemBase.ItemSimpleInfo> itemSimpleInfolist = equipExtraUI.needStuffList[lockNum];
                foreach (ItemBase.ItemSimpleInfo itemInfo in itemSimpleInfolist)
                {
                    
                    // Diamonds are left out here because GetLockPropertyConsume reports them
                    // separately.
                    if (itemInfo.itemId == DIAMOND_ID)
                    {
                        continue;
                    }

                    result.Add(itemInfo);
                }
            }
		}		

		return result;
	}


	//获取解锁属性扣除钻石量
	public int GetLockPropertyConsume(byte equipLoc, int lockNum)
	{
		EquipItem equipItem = RoleDataManager.getInstance().getEquipDataByPlace(equipLoc) as EquipItem;
		if (equipItem != null)
		{
			EquipItem.EquipExtraUI equipExtraUI = equipItem.getEquipExtraUI();
			// Unlike GetBaptizeMaterial, there is no Count check before indexing.
			List<ItemBase.ItemSimpleInfo> itemSimpleInfolist = equipExtraUI.needStuffList[lockNum];
			foreach (ItemBase.ItemSimpleInfo itemInfo in itemSimpleInfolist)
			{
				if (itemInfo.itemId == DIAMOND_ID)
				{
					// Returns the number1 of the first diamond entry. It returns 0 when there is
					// no such entry or no equipment.
					return itemInfo.number1;
				}
			}			
		}
		return 0;
	}

	#region FeedBack system

	public FeedBackSystem.FeedBackSysType FBT
	{
		get { return FeedBackSystem.FeedBackSysType.Baptize; }
	}

	/// <summary>
	/// Ignores type and parmList, always opens the strengthen panel on its baptize view, and
	/// returns true.
	/// </summary>
	public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
	{
        StrengthenSystem strengthenSystem = GameSystem.GetInstance().GetStrengthenSystem();
		strengthenSystem.OpenStrengthenPanel(StrengthenSystem.StrengthenType.show_Baptize,0);
		return true;
	}
    #endregion
}
