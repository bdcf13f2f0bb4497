/// <summary>
/// State of a dungeon level in the level list.
/// </summary>
public enum eFB_STATE
{
    SS_LOCK = 0,
    SS_UNLOCK,
    SS_COMPLETE,
}
