/*
 * Reply to accepting a robot match. It carries no fields on success and an error Message
 * otherwise.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 接受机器人匹配协议
    /// </summary>
    [Serializable]
    public class AcceptRobotMatchResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 10035;
        /// <summary>
        /// 错误码
        /// </summary>
        public Message message;

        /// <summary>
        /// 接受机器人匹配协议
        /// </summary>
        public AcceptRobotMatchResponse()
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
            // Success comes from the base Protocol. Only when it is false does the body hold a
            // Message, which is parsed from the start of the buffer.
            if (!Success)
            {
                message = new Message();
                message.parserBytes(fs);
                return fs.currentPos();
            }

            // On success nothing is read and message keeps its previous value.
            return fs.currentPos();
        }
    }
}
