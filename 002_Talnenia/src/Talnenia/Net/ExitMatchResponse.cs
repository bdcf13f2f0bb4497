/*
 * Reply to leaving the match queue. Its body is always a Message, which is parsed whatever the
 * base Success flag says.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 离开匹配队列
    /// </summary>
    [Serializable]
    public class ExitMatchResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 10025;
        /// <summary>
        /// 提示消息
        /// </summary>
        public Message message;

        public ExitMatchResponse()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return MessageID;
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

            // A fresh Message is created on each parse, replacing any earlier one.
            message = new Message();
            message.parserBytes(fs);

            return fs.currentPos();
        }
    }
}
