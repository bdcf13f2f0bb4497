/*
 * Sends the sign-in reward request, whose body is todayNum written as a single byte; parseBytes
 * reads no fields.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class SignRewardRequest : Protocol
    {
        public byte todayNum;
        public SignRewardRequest() { }

        public override ushort MessageId()
        {
            return 13856;
        }

        public override byte[] toBytes()
        {
            FieldStream sio = new FieldStream();
            sio.writeByte(todayNum);
            return sio.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream sio = new FieldStream(bytes, 0);
            return sio.currentPos();
        }
    }
}
