/// <summary>
/// Weather of a region.
/// </summary>
public enum WeatherType
{
    None = 0,
}
