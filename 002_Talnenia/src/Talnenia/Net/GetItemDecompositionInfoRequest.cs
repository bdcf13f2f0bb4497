/*
 * Asks, under message id 4944, what decomposing the item at packIndex would yield, writing only
 * that short. The reply arrives as GetItemDecompositionInfoResponse, and parseBytes here reads
 * nothing.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 获得可获得的分解物品
    /// </summary>
    public class GetItemDecompositionInfoRequest : Protocol
    {
        public short packIndex;
        public GetItemDecompositionInfoRequest() { }

        public override UInt16 MessageId()
        {
            return 4944;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeShort(packIndex);

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
