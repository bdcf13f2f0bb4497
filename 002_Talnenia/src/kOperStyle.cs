/// <summary>
/// Pages of the operations-activity panel.
/// </summary>
public enum kOperStyle
{
    kNormal = 0,
    kCDKey,
    kEat,
    kCode4Ad,
    kExchange,
}
