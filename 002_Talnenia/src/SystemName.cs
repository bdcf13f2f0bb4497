/// <summary>
/// System ids (the SSS of a 401SSSTT panel id) of the auction house.
/// </summary>
public enum SystemName : uint
{
    AUCTION_HOUSE_SYSTEM = 998,
}
