/*
 * Request for PVP battlefield information about the activity identified by openFunId, sent under
 * message id 10008.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// pvp战场信息
    /// </summary>
    [Serializable]
    public class PVPInfoRequest : Protocol
    {
        public int openFunId;

        public PVPInfoRequest()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return 10008;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            // The payload is just openFunId.
            fs.writeInt(openFunId);

            return fs.toBytes();
        }


        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            // Nothing is parsed back for a request.
            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }
}
