/// <summary>
/// Pairs a language id with its text, both defaulting to empty strings.
/// </summary>
public class language_table
{
   	public string id = string.Empty;		//编号
	public string text = string.Empty;		//文本
}
