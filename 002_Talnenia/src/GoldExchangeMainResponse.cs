/*
 * Message 4389 carrying gold exchange counts. parseBytes reads four ints in a fixed order (curNum,
 * maxNum, diamond, money) and returns the stream position as the number of bytes consumed. Null
 * input returns 0 and leaves the fields unchanged.
 */
using Talnenia.Net;

public class GoldExchangeMainResponse : Protocol
{
    public int curNum;
    public int maxNum;
    public int diamond;
    public int money;

    public GoldExchangeMainResponse()
    {
        Clear();
    }

    public void Clear()
    {

    }

    public override ushort MessageId()
    {
        return 4389;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream input = new FieldStream(bytes, 0);

        // The read order must match the sender's layout; swapping two reads would silently swap
        // their values.
        curNum  = input.readInt();
        maxNum  = input.readInt();
        diamond = input.readInt();
        money   = input.readInt();

        return input.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream output = new FieldStream();
        return output.toBytes();
    }
}
