/// <summary>
/// Adds nothing to EverGuardCsvRaw beyond a public parameterless constructor.
/// </summary>
public class EverGuardCsv : EverGuardCsvRaw
{
	public EverGuardCsv ()
	{
	}
}
