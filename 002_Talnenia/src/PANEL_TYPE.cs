/// <summary>
/// Panel another player's details were opened from (LookUpCharactorSystem.Look), so closing them
/// can return there.
/// </summary>
public enum PANEL_TYPE
{
    NONE = 0,
    FRIEND_PANEL = 1,
}
