/*
 * Handles the daily activity network messages: responses for the activity list and for treasure
 * boxes are forwarded to OnMsgHandle listeners and clear the loading indicator that the send
 * methods show, and the activity list response is cached for CheckActivityGeted. It also opens the
 * daily activity panel and reports its system id.
 */
using System.Collections.Generic;
using UnityEngine;
using Talnenia.Net;

public class DailyActivitySystem : GameSystemBase
{
	public const int ACTIVITY_ID = 20100009; 	
	
	public delegate void OnHandleMsg(Protocol protocol);
	public OnHandleMsg OnMsgHandle;

	public Dictionary<int,byte> treasureInfolist;
	private List<BaseTask> mDailyActivityList = null;

	public DailyActivitySystem() 
	{

	}
	
	protected override void Dispose()
	{
		this.OnMsgHandle = null;
		base.Dispose();
	}
	
	/// <summary>
	/// Casts the protocol to the response type matching its message id; other ids are ignored.
	/// </summary>
	protected override void HandleOnRecvData(Protocol protocol)
	{
		switch ((MessageCenter.MessageId)protocol.MessageId())
		{
		
			//日常活动信息请求回复
		case MessageCenter.MessageId.S_NEW_GETDAILYACTIVITYINFO_RESPONSE:
			HandleGetDailayActivityInfoResponse((GetDailyActivityInfoResponse)protocol);
			break;
		//领取宝箱回复
		case MessageCenter.MessageId.S_NEW_GETTREASUREBOX_RESPONSE:
			HandleGetTreasureBoxResponse((GetTreasureBoxResponse)protocol);
			break;
		default:
			break;
			
		}
	}
	/// <summary>
	/// Does nothing when no listener is set, which is also the state after Dispose.
	/// </summary>
	private void DispatchProtocol(Protocol protocol)
	{
		if (null != OnMsgHandle)
			OnMsgHandle(protocol);
	}
	/*--日常活动部分分发--*/
	//处理获取日常活动回复
	private void HandleGetDailayActivityInfoResponse(GetDailyActivityInfoResponse protocol)
	{	
		mDailyActivityList = protocol.mNodeInfoList;
		DispatchProtocol(protocol);
		MFUIAlertManager.ShowLoadings(false, false);
	}

	//处理获取宝箱回复
	private void HandleGetTreasureBoxResponse(GetTreasureBoxResponse protocol)
	{
		DispatchProtocol(protocol);
		MFUIAlertManager.ShowLoadings(false, false);
	}
	
	/*--日常活动部分发送--*/
	//发送 获取日常活动 请求
	public void SendGetDailyActivityInfoRequest()
	{
		GetDailyActivityInfoRequest request = new GetDailyActivityInfoRequest();
		NetModule.SendProtocol(request);
		MFUIAlertManager.ShowLoadings(true, false);
	}
	//发送 获取宝箱 请求
	public void SendGetTreasureBoxRequest(int boxID)
	{
		GetTreasureBoxRequest request = new GetTreasureBoxRequest();
		request.rewardID = boxID;
		NetModule.SendProtocol(request);
		MFUIAlertManager.ShowLoadings(true, false);
	}
	
	public override uint GetSysID()
	{
		return MFUIMgr.GetUIData((uint)UIControllerID.DailyActivity).SysId;
	}
	
	public override bool Open(UIData data, ref string errorcode)
	{
		uint uid = data.ToFullId();
		return MFUIMgr.OpenUIPanel((uint)UIControllerID.DailyActivity);
	}

	/// <summary>
	/// Gives the points stored under ACTIVITY_ID, or 0 when the dictionary is null or lacks that
	/// key.
	/// </summary>
	public int GetActivityValue(Dictionary<int, int> rewardDict)
	{
		int value = 0;
		if (null != rewardDict) {
				foreach(KeyValuePair<int, int> item in rewardDict)
				{
					if (item.Key == ACTIVITY_ID)
					{	
						value = item.Value;
						break;
					}
				}
		}

		return value;
	}


	/// <summary>
	/// The result comes from the first entry enumerated: true when its value is 2; an empty
	/// dictionary yields false.
	/// </summary>
	public  bool CheckTreasureGeted()
	{
		foreach(KeyValuePair<int, byte> item in treasureInfolist)
		{
			return (item.Value == 2);
		}


		return false;
	}

	/// <summary>
	/// False before any activity list response has been cached; otherwise true if any cached task
	/// has status 4.
	/// </summary>
	public bool  CheckActivityGeted()
	{
		if (null == mDailyActivityList) return false;

		foreach(BaseTask item in mDailyActivityList)
		{
			if (item.status == 4)
			{
				return true;
			}
		}

		return false;
	}

}
