/*
 * Request with message id 10052 and an empty payload. Parsing reads nothing.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class ResetMatchRequest : Protocol
    {
        public ResetMatchRequest()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return 10052;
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
