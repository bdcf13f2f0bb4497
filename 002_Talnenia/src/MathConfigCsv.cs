/// <summary>
/// Adds nothing to MathConfigCsvRaw beyond a public parameterless constructor.
/// </summary>
public class MathConfigCsv : MathConfigCsvRaw
{
	public MathConfigCsv ()
	{
	}
}
