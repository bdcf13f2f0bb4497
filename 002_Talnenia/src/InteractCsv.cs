//玩家交互动作csv
public class InteractCsv : InteractCsvRaw
{
	/// <summary>
	/// Parameterless constructor; the class adds no members to InteractCsvRaw.
	/// </summary>
	public InteractCsv()
	{
		
	}
}
