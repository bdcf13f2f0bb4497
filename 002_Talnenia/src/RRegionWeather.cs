/// <summary>
/// Offers an empty constructor and a WeatherSet call taking a WeatherType.
/// </summary>
public class RRegionWeather
{
    public RRegionWeather()
    {
    }
    public void WeatherSet(WeatherType type)
    {

    }
}
