/*
 * Request asking the server to accept a robot match for a level at a chosen difficulty. Only the
 * outgoing payload carries data.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 接受机器人匹配请求
    /// </summary>
    [Serializable]
    public class AcceptRobotMatchRequest : Protocol
    {
        /// <summary>
        /// 关卡Id
        /// </summary>
        public int levelId;
        /// <summary>
        /// 难易程度
        /// </summary>
        public byte difficulty;

        /// <summary>
        /// 接受机器人匹配请求
        /// </summary>
        public AcceptRobotMatchRequest()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return 10034;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            // The payload is levelId followed by the difficulty byte, in that order.
            fs.writeInt(levelId);
            fs.writeByte(difficulty);

            return fs.toBytes();
        }


        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            // Nothing is read back, so the position returned is that of a fresh stream.
            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }
}
