/// <summary>
/// Pages of the operations-activity panel.
/// </summary>
public enum kOperStyle
{
    kNormal = 1,
    kCDKey,
    kEat,
    kCode4Ad,
    kExchange,
}
