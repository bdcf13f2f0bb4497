//多语言csv
public class LanguageCsv
{
	/// <summary>
	/// Language id; the *Lang fields of other rows resolve their int ids against this text.
	/// </summary>
	public int id;          //id,多语言表里写,后台代码可用
	public string Text;     //文字
	
	public LanguageCsv () {}
}
