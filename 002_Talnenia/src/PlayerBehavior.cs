/// <summary>
/// Behaviour of the player in a region.
/// </summary>
public enum PlayerBehavior
{
    Idle = 0,
    Run,
}
