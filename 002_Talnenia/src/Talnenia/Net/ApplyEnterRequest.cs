/*
 * Request to apply for entry to the activity identified by openFunId, with an extra exit byte.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class ApplyEnterRequest : Protocol
    {
        public int openFunId;
        public byte exit;

        public ApplyEnterRequest()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return 9984;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            // The payload is the int openFunId followed by the exit byte.
            fs.writeInt(openFunId);
            fs.writeByte(exit);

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
