/// <summary>
/// Panel ids of the mall.
/// </summary>
public enum MFUIForms : uint
{
    UI_ID_MALLMAINPANEL = MFUIConstant.UI_ID_MallPanel,
}
