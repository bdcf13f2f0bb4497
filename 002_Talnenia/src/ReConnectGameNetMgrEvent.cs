/*
 * Reconnect state. On entry it falls back to NoNetMgrEvent when the scene cannot reconnect or ten
 * attempts have been used. Otherwise it counts an attempt and waits a one-second cooldown, after
 * which Execute switches to GameNetMgrEvent to connect again.
 */
using UnityEngine;

public class ReConnectGameNetMgrEvent : State<NetworkEntity>
{
	private static ReConnectGameNetMgrEvent self;
	
	public static ReConnectGameNetMgrEvent Instance()
	{
		if(self == null)
		{
			self = new ReConnectGameNetMgrEvent();
		}
		return self;
	}

	private string tip;

	private NetworkEntity mNetworkEntity;		
	protected override void Enter (NetworkEntity pe)
	{
		mNetworkEntity = pe;

		pe.mGameNetEntity.mGameNetType = NetStatusCode.Null;
		
		if(!pe.mRegionEntity.IsAutoReconnect())
		{
			// 不能重连的场景 直接退回登录
			pe.GetFSM().ChangeState(NoNetMgrEvent.Instance());
			MFUIAlertManager.ShowLoadingsTip(string.Empty);
			return;
		}
		
		pe.EnterReconnectShow();
		
		// The counter starts at 0 and rises on every accepted entry, so entries 1 to 10 each try
		// once, and the eleventh sees 10 and leaves the region with an alert.
		if(pe.mReconnectGameNetTime == 10)
		{
			pe.mReconnectGameNetTime = 0;
			pe.QuitReconnectShow();
			pe.GetFSM().ChangeState(NoNetMgrEvent.Instance());

			pe.mRegionEntity.Leave(false,TextConstant.GetValue(TextConstantName.BATTLE_CLOSE));

		}
		else
		{
			// 尝试重连
			pe.mReconnectCoolDown = 1;
			pe.mReconnectGameNetTime++;
			
			pe.mGameNetEntity.mGameNetType = NetStatusCode.Null;//从connected进来的 重置
		}
	}
	
	protected override void Execute (NetworkEntity pe)
	{
		if(pe.mReconnectCoolDown > 0)
		{
			pe.mReconnectCoolDown -= Time.deltaTime;
		}
		else
		{	
			LoadingTimesUp();
		}
	}
	
	protected override void Exit (NetworkEntity pe)
	{
		pe.mReconnectCoolDown = 0;
	}
	
	private void LoadingTimesUp()
	{
		Debuger.Log("ReConnectGameNetMgrEvent.LoadingTimesUp");
		mNetworkEntity.GetFSM().ChangeState(GameNetMgrEvent.Instance());
	}
}
