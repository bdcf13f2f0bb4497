/// <summary>
/// Chest goods entry that adds a level and prof byte to GoodItemBase.
/// </summary>
public class GChestItem : GoodItemBase
{
	public int level;

	public byte prof;
}
