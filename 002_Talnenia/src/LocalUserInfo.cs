/// <summary>
/// An account remembered on this device (offered in the register panel's name list).
/// </summary>
public class LocalUserInfo
{
    public string username;
    public string password;

    public LocalUserInfo(string username, string password)
    {
        this.username = username;
        this.password = password;
    }
}
