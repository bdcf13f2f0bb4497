/*
 * Parses the unlock price reply as one byte for the pack line followed by an int price, with no
 * status code read. Null input returns 0 and leaves both fields unchanged.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 扩展格子返回
    /// </summary>
    public class GetUnLockPriceResponse : Protocol
    {
        public byte packLine;
        public int packPrice;

        public GetUnLockPriceResponse() { }

        public override UInt16 MessageId()
        {
            // Shares id 0 with GetItemDecompositionInfoResponse; InventorySystem's type test runs
            // first to tell them apart.
            return 0;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes, 0);

            this.packLine = fs.readByte();
            this.packPrice = fs.readInt();

            return fs.currentPos();
        }
    }
}
