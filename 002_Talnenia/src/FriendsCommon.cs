/// <summary>
/// Names shared by the friend code.
/// </summary>
public static class FriendsCommon
{
    /// <summary>
    /// Request types of FriendsSystem.AddFriendOrBlack: 1 adds a friend, 4 blacklists.
    /// </summary>
    public static class kFriendReqType
    {
        public const byte ADD_FRIEND_REQ = 1;
        public const byte ADD_BLACK_REQ = 4;
    }
}
