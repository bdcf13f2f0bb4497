/*
 * Parses the reply to message 10609. On success, a state byte follows, and a Message tip comes
 * after it only when state is 1. On failure, the body is just the tip.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildReplicWarResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10609;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes==null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);

            if (Success)         //报名成功
            {
                state = stream.readByte();
                if (state == 1)   //未报满，需要判断是否支付
                {
                    messageTip.parserBytes(stream);
                }
            }
            else //未满足条件
            {
                messageTip.parserBytes(stream);
            }

            return stream.currentPos();
        }

        /// <summary>
        /// state is read only on the success path, so it keeps its previous value when Success is
        /// false.
        /// </summary>
        public byte state;

        public Message messageTip = new Message();
    }
}
