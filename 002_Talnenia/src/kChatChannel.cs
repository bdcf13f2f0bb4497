/// <summary>
/// Chat channels as sent in the chat messages (byte values): the same numbers as
/// Talnenia.Net.ChannelType and CHANNEL_CHANNEL_ID (6 comprehensive, 1 world ... 4 private).
/// </summary>
public enum kChatChannel
{
    kSystem = 6,
    kWorld = 1,
    kGuild = 2,
    kTeam = 3,
    kPrivate = 4,
}
