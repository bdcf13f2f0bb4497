/*
 * A key byte followed by a current and a next int value, read in that order. toBytes writes
 * nothing.
 */
using Talnenia.Net;


public class SoulProp : Parserable
{
    public byte propKey = 1;	//属性类型 > 0
    public int propValue;
    public int nextValue;

    public SoulProp()
    {
    }
    public override void parserBytes(FieldStream stream)
    {
        propKey = stream.readByte();
        propValue = stream.readInt();
        nextValue = stream.readInt();
    }
    public override void toBytes(FieldStream stream)
    {

    }
}
