/// <summary>
/// Panel ids of the auction house.
/// </summary>
public enum PanelID : uint
{
    AuctionHousePanel = MFUIConstant.UI_ID_AuctionHousePanel,
}
