/*
 * One spirit entry whose leading field depends on type. Bag entries read a short item index, and
 * all other types read an int groove id. Item id and level follow. type has to be set before
 * parsing.
 */
using Talnenia.Net;


public class SpiritData : Parserable
{
    public short itemIndex; //背包
    public int itemId;		//道具Id
    public int level;

    public int grooveId;
    public ItemSoul itemSnap;
    public SoulCsv itemProp;

    public SpiritData_Type type = SpiritData_Type.SpiritBag;

    public SpiritData()
    {
    }
    public override void parserBytes(FieldStream stream)
    {
        if (type == SpiritData_Type.SpiritBag)
        {
            itemIndex = stream.readShort();
        }
        else
        {
            grooveId = stream.readInt();
        }

        itemId = stream.readInt();
        level = stream.readInt();
    }
    public override void toBytes(FieldStream stream)
    {

    }
}
