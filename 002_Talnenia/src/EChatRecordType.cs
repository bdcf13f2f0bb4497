/// <summary>
/// Chat channel of a chat record, as its byte code: World is the combined channel's
/// (Talnenia.Net.ChannelType.CHANNEL_BATTLE).
/// </summary>
public enum EChatRecordType
{
    World = 6,
}
