/// <summary>
/// Where a player name was touched, deciding the menu of actions offered (the server echoes it back).
/// </summary>
public enum kTouchFrom
{
    kGameWorld = 1,
    kChatRoom,
    kChatRoomFriend,
    kSocial,
    kGuild,
    kRank,
    kRankKF,
    kGameRoleSetRightClick,
}
