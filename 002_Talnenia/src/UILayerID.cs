/// <summary>
/// Panel ids of the mail code.
/// </summary>
public enum UILayerID : uint
{
    MFUISocialPanel = MFUIConstant.UI_ID_SocialPanel,
    MFUIWriteMailPanel = MFUIConstant.UI_ID_WriteMailPanel,
}
