/// <summary>
/// Holds a single integer map identifier as public state.
/// </summary>
public class CurrentStatusData
{
    public int mapID;
}
