/// <summary>
/// Tabs of the social panel by name (MFUISocialPanel.OpenTab).
/// </summary>
public enum SocialTab : uint
{
    SocialTabMail = (uint)kSocialType.kMailList,
}
