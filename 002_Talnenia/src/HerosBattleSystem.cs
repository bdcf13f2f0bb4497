/// <summary>
/// Lazily created singleton: Instance builds the object on first access and returns that same
/// object afterwards, and Clear has an empty body.
/// </summary>
public class HerosBattleSystem
{
    private static HerosBattleSystem _instance;

    private HerosBattleSystem()
    {
        _instance = this;
    }

    public static HerosBattleSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HerosBattleSystem();
            }
            return _instance;
        }
    }

    public void Clear()
    {
    }
}
