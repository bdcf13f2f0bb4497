/// <summary>
/// Which skill snapshot button (left or right) an action comes from.
/// </summary>
public enum SnapShotType
{
    LEFT_SNAPSHOT = 1,
    RIGHT_SNAPSHOT,
}
