/// <summary>
/// Read-only name and icon name. Nothing in the class assigns either backing field, so both read
/// null.
/// </summary>
public class TitleItemBase
{
	private string _name;

	private string _iconname;

	public string Name
	{
		get
		{
			return _name;
		}
	}

	public string IconName
	{
		get
		{
			return _iconname;
		}
	}

	public TitleItemBase()
	{
	}
}
