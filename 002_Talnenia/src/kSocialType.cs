/// <summary>
/// Tabs of the social panel. Tab buttons carry the value boxed in UserData and read it back as uint,
/// so the underlying type is uint.
/// </summary>
public enum kSocialType : uint
{
    kMailList = 1,
    kFriends,
    kMessages,
    kBlacklist,
}
