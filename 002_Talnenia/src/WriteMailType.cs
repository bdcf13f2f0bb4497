/// <summary>
/// Kind of mail the write-mail panel composes.
/// </summary>
public enum WriteMailType
{
    COMMON = 0,
}
