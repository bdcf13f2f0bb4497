/*
 * Holds a single optional callback for opening an item info box; CallShowItemInfoBox forwards the
 * item only when a callback is set, and Dispose clears it.
 */
using CommonUI.Editor;


public class DailyTaskSystem : GameSystemBase
{
    public delegate void ShowItemInfoBox(GoodItemBase info);
    private DailyTaskSystem.ShowItemInfoBox HandleShowInfoBox = null;

    #region lifetime
	public DailyTaskSystem()
	{

	}


    #endregion

	#region public

    public void SetShowItemInfoCallBack(DailyTaskSystem.ShowItemInfoBox callBack)
    {
        // Assigning replaces any earlier callback rather than adding to it.
        HandleShowInfoBox = callBack;
    }

    public void CallShowItemInfoBox(GoodItemBase info)
    {
        if(HandleShowInfoBox != null)
        {
            HandleShowInfoBox(info);
        }
    }
	#endregion

	#region override
    protected override void Dispose()
	{
        HandleShowInfoBox = null;
	}
	#endregion
}
