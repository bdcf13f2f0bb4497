/// <summary>
/// Chat channel of a chat record, as its byte code.
/// </summary>
public enum EChatRecordType
{
    World = 0,
}
