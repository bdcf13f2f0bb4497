//属性相关csv
public class AttrCsv : AttrCsvRaw
{
	/// <summary>
	/// String counterpart to the int attrText column; this class itself never sets it.
	/// </summary>
	public string attrTextLang;
	
	public AttrCsv () {}
}
