/// <summary>
/// Item colours (quality), from white upwards.
/// </summary>
public enum ItemChipNetColor
{
    White = 1,
}
