/// <summary>
/// Actions of the player menu (MFItemOP); the byte value is the menu item's tag.
/// </summary>
public enum kMenuType
{
    kLookOver = 0,
    kFight,
    kChat,
    kMail,
    kInvTeam,
    kAddTeam,
    kAddFriend,
    kRemFriend,
    kAddBlack,
    kRemBlack,
    kReplaceRank,
    kAppointRank,
    kInvGuild,
    kRemGuild,
}
