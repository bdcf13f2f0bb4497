/*
 * Heartbeat request, message id 0x10F2, with an empty body: toBytes writes no fields and
 * parseBytes reads none.
 */
using System;


namespace Talnenia.Net
{
    [Serializable]
    public class GameHeartBeatRequest : Protocol
    {

        public GameHeartBeatRequest()
        {
        }

        override public UInt16 MessageId()
        {
            return 0x10F2;
        }

        override public byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        override public int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            // begin is not used; the stream is opened at 0 and nothing is read.
            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }
}
