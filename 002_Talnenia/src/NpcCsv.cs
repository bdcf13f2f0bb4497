//NPC
public class NpcCsv : NpCsvRaw
{
	public NpcCsv ()
	{
	}
}
