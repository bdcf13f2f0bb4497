/// <summary>
/// Idle network state and the NetworkEntity's initial one. Each callback only records the entity,
/// and it is also where reconnecting gives up.
/// </summary>
public class NoNetMgrEvent : State<NetworkEntity>
{


	private static NoNetMgrEvent self;

	public static NoNetMgrEvent Instance()
	{
		if(self == null)
		{
			self = new NoNetMgrEvent();
		}
		return self;
	}
	private NetworkEntity mNetworkEntity;
	protected override void Enter (NetworkEntity pe)
	{
		mNetworkEntity = pe;
	}
	
	protected override void Execute (NetworkEntity pe)
	{
		mNetworkEntity = pe;
	}
	
	protected override void Exit (NetworkEntity pe)
	{
		mNetworkEntity = pe;
	}
}
