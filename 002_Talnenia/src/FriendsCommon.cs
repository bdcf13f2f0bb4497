/// <summary>
/// Values shared by the friend screens.
/// </summary>
public class FriendsCommon
{
    /// <summary>
    /// Request types that FriendsSystem.AddFriendOrBlack takes: 1 asks to add a friend, 4 to
    /// blacklist (the list its request kinds follow).
    /// </summary>
    public static class kFriendReqType
    {
        public const byte ADD_FRIEND_REQ = 1;
        public const byte ADD_BLACK_REQ = 4;
    }
}
