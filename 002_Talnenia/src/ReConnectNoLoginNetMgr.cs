/// <summary>
/// Singleton network state with empty callbacks; entering it leaves the network entity idle until
/// another state is set.
/// </summary>
public class ReConnectNoLoginNetMgr : State<NetworkEntity>
{
	private static ReConnectNoLoginNetMgr self;
	
	public static ReConnectNoLoginNetMgr Instance()
	{
		if(self == null)
		{
			self = new ReConnectNoLoginNetMgr();
		}
		return self;
	}
	protected override void Enter (NetworkEntity pe)
	{

	}
	
	protected override void Execute (NetworkEntity pe)
	{
	}
	
	protected override void Exit (NetworkEntity pe)
	{
	}
}
