/// <summary>
/// Chat channels as sent in the chat messages (byte values).
/// </summary>
public enum kChatChannel
{
    kWorld = 0,
    kGuild,
    kTeam,
    kPrivate,
    kSystem,
}
