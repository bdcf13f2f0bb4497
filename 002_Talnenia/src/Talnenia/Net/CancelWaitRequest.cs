/*
 * Request with message id 9986 and an empty payload. Parsing reads nothing.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class CancelWaitRequest : Protocol
    {

        public CancelWaitRequest()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return 9986;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }


        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }
}
