/// <summary>
/// Tabs of the mount panel; the values are the tab ids of UIData (1 and 2 as in MFUIConstant.UI_ID_MountsDomes/UI_ID_MountsStar).
/// </summary>
public enum kMountTable : uint
{
    kMountDomes = 1,
    kMountStar = 2,
    kMountSkill = 3,
    kMountForm = 4,
    kMountBook = 5,
}
