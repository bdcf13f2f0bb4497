/// <summary>
/// Game-logic state that ties a RegionEntity's lifetime to the state: entering starts it, each
/// frame updates it and exiting quits it.
/// </summary>
public class RegionEvent : State<GameLogicEntity>
{
	private static RegionEvent self;

	public static RegionEvent g_Instance()
	{
		if(self == null)
		{
			self = new RegionEvent();
		}
		return self;
	}
	
	protected override void Enter(GameLogicEntity pe)
	{
		pe.mRegionEntity.Enter();
	}
	
	protected override void Execute (GameLogicEntity pe)
	{
		pe.mRegionEntity.Update();
	}
	
	protected override void Exit (GameLogicEntity pe)
	{
		pe.mRegionEntity.Quit();
	}
}
