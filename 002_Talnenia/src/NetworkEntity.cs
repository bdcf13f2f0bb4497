/*
 * Game entity that holds the network state machine, which starts in NoNetMgrEvent, and the
 * GameNetEntity created in its constructor; Update advances the machine once per call. The network
 * states read and write the reconnect fields, and EnterReconnectShow/QuitReconnectShow show or
 * hide the reconnect loading overlay.
 */
using UnityEngine;

public class NetworkEntity : BaseGameEntity {

	private StateMachine<NetworkEntity> m_pStateMachine;
	public RegionEntity mRegionEntity = null;
	public GameNetEntity mGameNetEntity = null;

	/// <summary>
	/// Counts reconnect attempts; ReConnectGameNetMgrEvent gives up at 10 and GameNetMgrEvent
	/// clears it on connect.
	/// </summary>
	public int mReconnectGameNetTime = 0;
	public float mReconnectCoolDown = 0;

	/// <summary>
	/// Guards the overlay so repeated enters or quits show or hide it only once.
	/// </summary>
	private bool mReconnectState = false;

	public NetworkEntity(int ID,GameObject obj) : base(ID)
	{
		InitGNE();
		
		m_pStateMachine = new StateMachine<NetworkEntity>(this);
		m_pStateMachine.SetCurrentState(NoNetMgrEvent.Instance());
	}
	
	public void Dispose ()
	{
		UninitGNE();
		m_pStateMachine = null;
	}
	
	public override void Update ()
	{
		m_pStateMachine.Update();
	}
	
	
	public StateMachine<NetworkEntity> GetFSM()
	{
		return m_pStateMachine;
	}
	
	public override bool HandleMessage (Telegram msg)
	{
		return false;
	}
	
	private void InitGNE()
	{
		Debuger.Log("NetworkEntity.InitGNE ");
		if (mGameNetEntity == null) {
			mGameNetEntity = new GameNetEntity(this);
		}
	}
	
	private void UninitGNE()
	{
		Debuger.Log("NetworkEntity.UninitGNE ");
		if (mGameNetEntity != null) {
			mGameNetEntity.Dispose ();
			mGameNetEntity = null;
		}
	}

	public void EnterReconnectShow()
	{
		if(mReconnectState == true)
		{
			return;
		}
		
		mReconnectState = true;
		MFUIAlertManager.ShowLoadings(true, true, 10, null);
		MFUIAlertManager.ShowLoadingsTip(TextConstant.GetValue(TextConstantName.RECONNECT_COOLDOWN_TIP));
	}
	
	public void QuitReconnectShow()
	{
		if(mReconnectState == true)
		{
			MFUIAlertManager.ShowLoadings(false, false, 10, null );
			MFUIAlertManager.ShowLoadingsTip(string.Empty);
		}
		
		mReconnectState = false;

	}
}
