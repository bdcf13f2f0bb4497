/// <summary>
/// Entry limit of an activity level; UNLIMIT has no daily count.
/// </summary>
public enum MSG_ACTIVITY_LEVEL_TYPE
{
    LIMIT = 0,
    UNLIMIT,
}
