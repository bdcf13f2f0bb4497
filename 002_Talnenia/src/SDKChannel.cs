/// <summary>
/// Login channel of the SDK in use.
/// </summary>
public enum SDKChannel
{
    None = 0,
}
