/// <summary>
/// Panels of the patch and login start: the NGUI earth loading bar and the "touch to enter" CG panel.
/// </summary>
public enum UIPanelID : uint
{
    EarthLoadPanelUI = UIConstant.UIID_LOADING_EARTH,
    CGPanelUI = MFUIConstant.UI_ID_StartGamePanel,
}
