/// <summary>
/// Adds nothing to MountPromCsvRaw beyond a public parameterless constructor.
/// </summary>
public class MountPromCsv : MountPromCsvRaw
{
	public MountPromCsv ()
	{
	}
}
