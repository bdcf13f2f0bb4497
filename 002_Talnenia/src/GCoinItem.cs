/// <summary>
/// Coin goods entry that adds only a denomination value to GoodItemBase.
/// </summary>
public class GCoinItem : GoodItemBase
{
	public int denomination;
}
