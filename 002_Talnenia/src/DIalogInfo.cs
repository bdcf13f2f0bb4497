/// <summary>
/// Data holders: a team chat entry (name, cd, text) and a dialog id with text.
/// </summary>
public class TeamChatInfo
{
    public string name;
    public int cd;
    public string str;
}

public class DialogInfo
{
    public int id;
    public string str;
}
