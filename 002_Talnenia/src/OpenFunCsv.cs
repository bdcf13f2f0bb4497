public class OpenFunCsv : OpenFunCsvRaw
{
	public OpenFunCsv ()
	{
	}
}
