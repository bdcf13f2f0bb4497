//NPC
public class NpcCsv : NpcCsvRaw
{
	/// <summary>
	/// Parameterless constructor; the class adds no members to NpcCsvRaw.
	/// </summary>
	public NpcCsv ()
	{
	}
}
