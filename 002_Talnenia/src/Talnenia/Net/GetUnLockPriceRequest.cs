/*
 * Requests the unlock price for a pack line; the byte packLine is written with writeShort, so it
 * goes out widened to a two-byte field.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 扩展格子请求
    /// </summary>
    public class GetUnLockPriceRequest : Protocol
    {
        public Byte packLine;//每次扩展背包格子的行。TAB页
        public GetUnLockPriceRequest() { }

        public override UInt16 MessageId()
        {
            return 0;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeShort(packLine);
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
