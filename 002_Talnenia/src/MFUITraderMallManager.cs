/// <summary>
/// The trader mall's panel.
/// </summary>
public static class MFUITraderMallManager
{
    public const uint PanelID = MFUIConstant.UI_ID_MallPanel;
}
