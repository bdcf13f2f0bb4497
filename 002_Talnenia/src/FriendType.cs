/// <summary>
/// The two friend lists, as the type byte of the remove request: 1 friends, 2 blacklist.
/// </summary>
public enum FriendType
{
    FT_FRIEND = 1,
    FT_BLACKLIST = 2,
}
