/// <summary>
/// General goods entry that adds only a useLevel value to GoodItemBase.
/// </summary>
public class GGoodItem : GoodItemBase
{
	public int useLevel;
}
