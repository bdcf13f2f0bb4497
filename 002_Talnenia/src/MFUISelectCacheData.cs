/// <summary>
/// Holds a selected role name, empty by default, and a selected profession byte, 1 by default,
/// behind get and set methods, plus a public update flag.
/// </summary>
public class MFUISelectCacheData
{
	private string mSelectRoleName = string.Empty;

	private byte m_SelectProf = 1;

	public bool bIsUpdateData;

	public MFUISelectCacheData()
	{
	}

	public string GetRoleName()
	{
		return mSelectRoleName;
	}

	public void SetRoleName(string roleName)
	{
		mSelectRoleName = roleName;
	}

	public byte GetSelectProf()
	{
		return m_SelectProf;
	}

	public void SetSelectProf(byte selectProf)
	{
		m_SelectProf = selectProf;
	}
}
