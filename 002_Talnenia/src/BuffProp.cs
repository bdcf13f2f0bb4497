/*
 * Holds one buff's data read from a FieldStream. The fields are read in a fixed order: buffID,
 * buffName, buffIcon, buffQul, costType, price, bufferDesc.
 */
using Talnenia.Net;



public class BuffProp : Parserable
{
    //buff属性

    public int buffID    ;
    public string  buffName  ;
    public string buffIcon  ;
    public byte buffQul  ;
    public byte costType ;
    public int price;
    public string bufferDesc;

    #region implemented abstract members of Parserable
    public override void parserBytes(FieldStream stream)
    {
        // The server's field order must match these reads exactly. A swapped pair would shift
        // every later field.
        buffID = stream.readInt();
        buffName = stream.readString();
        buffIcon = stream.readString();
        buffQul = stream.readByte();
        costType = stream.readByte();
        price = stream.readInt();
        bufferDesc = stream.readString();

    }

    public override void toBytes(FieldStream stream)
    {

    }
    #endregion
}
