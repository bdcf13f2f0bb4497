/*
 * Tracks the seconds left until the online reward can be claimed. Notify 13843 sets the timer and
 * starts counting when it is positive. Update then calls TickStep about once a second of real
 * time. TickStep counts down and reports to the panel callback and the HUD. Replies 13845 and
 * 13847 go to the panel's callbacks and close the loading indicator that the request methods
 * opened. Each region load refreshes the HUD marker through checkOnlineReward.
 */
using System;
using Talnenia.Net;
using CommonLang;


public class OnlineCumulativeSystem : GameSystemBase, IRegionHandler
{
	private bool mBeginCount;
	private float mlastTime;
	/// <summary>
	/// A positive value is seconds left, 0 means claimable and -1 means claimed. TickStep sets -2
	/// when a countdown ends, which checkOnlineReward treats like 0.
	/// </summary>
	public Int32 mOLTimeLeft;
	private float mUpdateInterval = 1;
	public string canReceiv = string.Empty;
	public string receiveDesc = string.Empty;
	public string reseiveOver = string.Empty;
	
	public delegate void OnOLInfoHandler(OnlineCumulativeResponse protocol);
	public delegate void OnOLRewardHandler(OnlineCumulativeRewardResponse protocol);
	public delegate void OnUpdateTimesEventHandler(int times);
	
	public OnOLInfoHandler OnOnlineInfoEnter;
	public OnOLRewardHandler OnOnlineRewardHandler;
	public OnUpdateTimesEventHandler OnUpdateTimesEvent;   // 每秒通知
	
	
	public OnlineCumulativeSystem()
	{
		// The three texts are entries 1, 2 and 3 under the receiveDesc dictionary key.
		canReceiv = ItemManager.getInstance.gameDictMap.getValue("receiveDesc", "gameDictMap1").getValue(1,"gameDictMap2");
		receiveDesc = ItemManager.getInstance.gameDictMap.getValue("receiveDesc", "gameDictMap1").getValue(2,"gameDictMap2");
		reseiveOver = ItemManager.getInstance.gameDictMap.getValue("receiveDesc", "gameDictMap1").getValue(3,"gameDictMap2");
	}
	
	public override UInt32 GetSysID()
	{
		var data = MFUIMgr.GetUIData(MFUIConstant.UI_ID_OnlineCumulativePanel);
		return data.SysId;
	}
	
	public override bool Open(UIData data, ref string errorcode)
	{	
		UInt32 uiId = data.ToFullId();
		bool result = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_OnlineCumulativePanel);
		return result;
	}
	
	private void TickStep()
	{
		if(mOLTimeLeft > 0)
		{
			// Decrements, then reports. Starting from 3, the panel gets 2, 1 and 0 on successive
			// ticks. The next tick sees 0, reports 0 again, sets the HUD to -2 and stops counting.
			mOLTimeLeft--;
			if(OnUpdateTimesEvent != null)
			{
				OnUpdateTimesEvent(mOLTimeLeft);
			}
			MFUIMainCityHUD.Instance.EnableOnline(true,mOLTimeLeft);
		}else if(mOLTimeLeft == 0){
			
			if(OnUpdateTimesEvent != null){
				OnUpdateTimesEvent(mOLTimeLeft);
			}
			MFUIMainCityHUD.Instance.EnableOnline(true,-2);
			mOLTimeLeft = -2;
			mBeginCount = false;
		}
	}
	/*
	 * 1、时间大于0 开始倒计时，倒计时过程中按钮不可点击 (//)UI显示，计时显示
	 * 2、时间等于0 奖励可以领取，UI可以显示，已开启红点标志
	 * 3、时间等于-1  奖励领取完毕 红点标志消失
	 * */
	public void checkOnlineReward()
	{
		// -1 hides the HUD marker, and 0 or -2 show it as claimable. Positive values leave the HUD
		// as it is here.
		if(mOLTimeLeft == -1)
		{
			MFUIMainCityHUD.Instance.EnableOnline(false,0);
		}else if(mOLTimeLeft == 0 || mOLTimeLeft == -2){
		
			MFUIMainCityHUD.Instance.EnableOnline(true,-2);
		}
	}

	protected override void HandleOnRecvData(Protocol protocol)
	{		
		int id = protocol.MessageId();
		switch( id ) 
		{
		case 13843://在线累计通知
			HandleOnlineCumulativenotify(protocol as OnlineCumulativeNotify);
			break;
		case 13845:
			OnlineCumulativeResponse responeOne = protocol as OnlineCumulativeResponse;
			HandleOnlineInfoResponse(responeOne);
			MFUIAlertManager.ShowLoadings(false);
			break;
		case 13847:
			OnlineCumulativeRewardResponse responeTwo = protocol as OnlineCumulativeRewardResponse;
			HerosPrompt.Prompt(responeTwo.messageTip, null, null, false);
			HandleOnlineRewardResponse(responeTwo);
			MFUIAlertManager.ShowLoadings(false);
			break;
		}
	}
	
	void HandleOnlineCumulativenotify(OnlineCumulativeNotify notify)
	{
		mOLTimeLeft = notify.mOLTimeLeft; 
		// Counting runs only for a positive time. Otherwise the HUD is refreshed straight away.
		if(mOLTimeLeft >0){
			mBeginCount = true;
		}else{
			checkOnlineReward();
			mBeginCount = false;
		}
	}

	void HandleOnlineInfoResponse(OnlineCumulativeResponse protocol)
	{
		// A reply is forwarded only when Opt() is 0 and a panel is listening.
		if(OnOnlineInfoEnter != null && protocol.Opt() == 0){
			OnOnlineInfoEnter(protocol);
		}
	}
	
	void HandleOnlineRewardResponse(OnlineCumulativeRewardResponse protocol)
	{
		if(OnOnlineRewardHandler != null){
			OnOnlineRewardHandler(protocol);
		}
	}
	
	protected override void Update()
	{
		if (mBeginCount)
		{
			float current = UnityEngine.Time.realtimeSinceStartup;
			// Real time is used, so Time.timeScale does not affect the count. mlastTime is set to
			// the current frame's time, so slow frames stretch the countdown instead of catching
			// up.
			if (current > mlastTime + mUpdateInterval)
			{
				TickStep();
				mlastTime = current;
			}
		}
		base.Update();
	}
	
	public void requestOnlineCumulative()
	{
		OnlineCumulativeRequest onlineReq = new OnlineCumulativeRequest();
		NetModule.SendProtocol(onlineReq);
		MFUIAlertManager.ShowLoadings(true);
	}
	
	
	public void requestOnlineCumulativeReward()
	{
		OnlineCumulativeRewardRequest onlineRew = new OnlineCumulativeRewardRequest();
		NetModule.SendProtocol(onlineRew);
		MFUIAlertManager.ShowLoadings(true);
	}
	
	//IRegionHandler
	public void OnRegionLoaded(int mapid)
	{
		this.checkOnlineReward();
	}
	//IRegionHandler
	public void OnRegionUnloaded()
	{
		
	}
	
	public override void Init()
	{
		base.Init();
		// Registering as a region handler is what makes OnRegionLoaded refresh the HUD; Dispose
		// removes it.
		RegionAPI.AddHandler(this);
		
	}
	
	protected override void Dispose()
	{
		base.Dispose();
		RegionAPI.RemoveHandler(this);
	}
}
