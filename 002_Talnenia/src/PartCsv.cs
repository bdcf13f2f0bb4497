/// <summary>
/// 战队派系
/// </summary>
public class PartCsv : PartCsvRaw
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PartCsv"/> class.
	/// </summary>
	public PartCsv ()
	{
	}
}
