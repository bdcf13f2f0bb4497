/// <summary>
/// Carries the chosen panel through the region event queue. BattleFailureEvent.Begin opens it
/// through ShowGoPanel, returns false for other data, and always reports itself done.
/// </summary>
public class BattleFailureData : REventData
{
    public BattleBalanceSystem.GOPANEL_TYPE type;
}

public class BattleFailureEvent : IRegionEvent
{
    public BattleFailureEvent()
    {
    }

    public bool Begin(REventData data)
    {
        if (data is BattleFailureData)
        {
            var mBBS = GameSystem.GetGameSystem<BattleBalanceSystem>();
            mBBS.ShowGoPanel(((BattleFailureData)data).type);
            return true;
        }
        return false;
    }

    public bool IsDone()
    {
        return true;
    }
}
