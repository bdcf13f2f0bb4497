/// <summary>
/// Movement state of the player in a region.
/// </summary>
public enum PlayerStatus
{
    Null = 0,
    Normal,
    Riding,
}
