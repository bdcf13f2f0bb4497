/*
 * Sends the pack index of an item to use under message id 4950 as a single short. The reply is
 * parsed by GoodCellUseResponse, and parseBytes here reads nothing.
 */
using System;

namespace Talnenia.Net
{
    [System.Serializable]
    public class GoodCellUseRequest : Protocol
    {
        public short index;
        public GoodCellUseRequest() { }

        public override UInt16 MessageId()
        {
            return 4950;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeShort(this.index);


            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
