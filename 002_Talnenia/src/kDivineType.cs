/// <summary>
/// Kinds of divination: with coins or diamonds, once or ten times, and the two result pages.
/// </summary>
public enum kDivineType
{
    kDivineCoin = 0,
    kDivineCoinTen,
    kDivineDiamond,
    kDivineDiamondTen,
    kDivineG,
    kDivineD,
}
