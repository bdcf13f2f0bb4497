/// <summary>
/// Network state that opens the game-server connection on entry, then reacts each frame to the
/// status GameNetEntity reports. Connected clears the reconnect counter and overlay and tells the
/// region entity. Unconnected or Error hands over to ReConnectGameNetMgrEvent when the region's
/// disconnect reason is Connect_Dis (a connection that had been up dropped), and quits the game
/// otherwise. Busy and Null match no branch, so the state just waits. Exit closes the connection,
/// which also happens before each reconnect attempt.
/// </summary>
public class GameNetMgrEvent : State<NetworkEntity>
{


	private static GameNetMgrEvent self;

	public static GameNetMgrEvent Instance()
	{
		if(self == null)
		{
			self = new GameNetMgrEvent();
		}
		return self;
	}

	protected override void Enter (NetworkEntity pe)
	{
		Debuger.Log("GameNetMgrEvent.Enter ");
		
		if(!pe.mGameNetEntity.Enter())
		{
			MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.TRY_CONNECT_FAILED), TextConstant.COLOR_RED, 120);
			return;
		}
	}
	
	protected override void Execute (NetworkEntity pe)
	{
		if(pe.mGameNetEntity.mGameNetType == NetStatusCode.Connected)
		{	
			pe.mReconnectGameNetTime = 0;
			pe.QuitReconnectShow();
			pe.mRegionEntity.OnConnect (pe.mGameNetEntity);
		}
		else if(pe.mGameNetEntity.mGameNetType == NetStatusCode.Unconnected)
		{
			pe.mRegionEntity.OnDisConnect ();

			// Unlike the Error branch, this branch waits until the scene can load before deciding.
			if(SceneManager.IsCanLoad() == true)
			{
				if(pe.mRegionEntity.mNetDisReasonCode == RegionEntity.NetDisReasonCode.Connect_Dis)
				{
					//首次登录不尝试重连，服务器状态不正常，显示登录失败
					pe.GetFSM().ChangeState(ReConnectGameNetMgrEvent.Instance());
				}
				else
				{
					GameLogic.Instance.QuitGame();
				}
			}
		}
		else if(pe.mGameNetEntity.mGameNetType == NetStatusCode.Error)
		{
			pe.mRegionEntity.OnDisConnect ();
			if(pe.mRegionEntity.mNetDisReasonCode == RegionEntity.NetDisReasonCode.Connect_Dis)
			{
				pe.GetFSM().ChangeState(ReConnectGameNetMgrEvent.Instance());
			}
			else
			{
				GameLogic.Instance.QuitGame();
			}
			
		}
	}
	
	protected override void Exit (NetworkEntity pe)
	{
		Debuger.Log("GameNetMgr.Exit ");
		pe.mGameNetEntity.Quit();
	}
}
