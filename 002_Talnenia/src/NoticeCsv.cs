public class NoticeCsv : NoticeCsvRaw
{
	/// <summary>
	/// 弹窗跳转NPC
	/// </summary>
	public NoticeCsv ()
	{
	}
}
