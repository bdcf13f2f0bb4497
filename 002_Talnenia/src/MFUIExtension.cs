/// <summary>
/// Builds a UIData for a form through MFUIMgr and sets its tab; a null form gets a default UIData.
/// ToFunId computes Head × 100000 + SysId × 100, and ToFullId adds TabId to that, e.g. system 406
/// with tab 2 gives 40140602.
/// </summary>
public static class MFUIExtension
{
	public static UIData GetUIData(this MFUIFormBase uibase, uint tabid = 1)
	{
        if(uibase != null)
        {
            UIData data = MFUIMgr.GetUIData(uibase.GetID());
            data.TabId = tabid;
            return data;
        }
        return new UIData();
	}


	public static uint ToFullId(this UIData data)
	{
		return ToFunId(data) + data.TabId;
	}
	public static uint ToFunId(this UIData data)
	{
		return data.Head * 100000u + data.SysId * 100u;
	}
}
