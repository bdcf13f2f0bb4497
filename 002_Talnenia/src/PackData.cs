/// <summary>
/// One occupied slot of the bag: its position in the pack and the item in it.
/// </summary>
public class PackData
{
    /// <summary>
    /// Slot index in the pack, as the server numbers it (PackItem.packIndex).
    /// </summary>
    public short mIndex;

    /// <summary>
    /// The item in the slot.
    /// </summary>
    public ItemBase mItem;
}
