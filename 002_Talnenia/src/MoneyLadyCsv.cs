/// <summary>
/// Adds nothing to MoneyLadyCsvRaw beyond a public parameterless constructor.
/// </summary>
public class MoneyLadyCsv : MoneyLadyCsvRaw
{
	public MoneyLadyCsv ()
	{
	}
}
