/// <summary>
/// Adds nothing to GameConfigCsvRaw beyond a public parameterless constructor.
/// </summary>
public class GameconfigCsv : GameConfigCsvRaw
{
	public GameconfigCsv ()
	{
	}
}
