/// <summary>
/// Miscellaneous goods entry that adds nothing to the fields of GoodItemBase.
/// </summary>
public class GMiscItem : GoodItemBase
{
}
