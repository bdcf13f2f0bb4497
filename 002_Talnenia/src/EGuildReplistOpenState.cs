/// <summary>
/// Open state of the guild replica as sent by the server: open, or why not yet.
/// </summary>
public enum EGuildReplistOpenState
{
    GUILD_REPLIC_OPEN_STATE_OPEN = 0,
    GUILD_REPLIC_OPEN_STATE_READY,
    GUILD_REPLIC_OPEN_STATE_LORD_VENUE,
    GUILD_REPLIC_OPEN_STATE_LORD_GRADE,
    GUILD_REPLIC_OPEN_STATE_GUILD_GRADE,
}
