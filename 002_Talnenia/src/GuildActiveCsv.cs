//公会活动类型csv
public class GuildActiveCsv : GuildActiveCsvRaw
{	
	public GuildActiveCsv()
	{
		
	}
	
	/// <summary>
	/// Empty body: calling init changes no state on this row.
	/// </summary>
	public void init()
	{
		
	}
}
