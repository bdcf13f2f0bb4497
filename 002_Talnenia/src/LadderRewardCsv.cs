public class LadderRewardCsv : LadderRewardCsvRaw
{
	/// <summary>
	/// 天梯奖励
	/// </summary>
	public LadderRewardCsv ()
	{
	}
}
