/*
 * Game system whose StopWay halts every kind of automatic movement at once, through the shared
 * GameSystem instance: task auto-routing, material way finding and the region UI's NPC search.
 * Init, HandleOnRecvData and Dispose add nothing beyond the base class.
 */
using Talnenia.Net;

public class WaySystem : GameSystemBase
{
	private bool isWaying;

	public WaySystem()
	{
	}

	public override void Init()
	{
	}

	protected override void HandleOnRecvData(Protocol protocol)
	{
	}

	public void StopWay()
	{
		GameSystem.GetInstance().GetTaskSystem().StopAutoRountingTask();
		GameSystem.GetInstance().GetFeedBackSystem().StopMaterialWay();
		GameSystem.GetInstance().GetRegionUISystem().StopLookForNpc();
	}

	protected override void Dispose()
	{
		base.Dispose();
	}
}
