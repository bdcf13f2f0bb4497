/// <summary>
/// Chat channels as sent in the chat messages (byte values): the same numbers as
/// Talnenia.Net.ChannelType and CHANNEL_CHANNEL_ID (0 comprehensive, 4 private).
/// </summary>
public enum kChatChannel
{
    kSystem = 0,
    kWorld,
    kGuild,
    kTeam,
    kPrivate,
}
