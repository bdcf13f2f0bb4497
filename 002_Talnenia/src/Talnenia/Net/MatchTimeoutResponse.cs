using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 匹配超时
    /// </summary>
    [Serializable]
    public class MatchTimeoutResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 10033;
        /// <summary>
        /// 关卡Id
        /// </summary>
        public int levelId;
        /// <summary>
        /// 难易程度
        /// </summary>
        public byte difficulty;

        /// <summary>
        /// 匹配超时
        /// </summary>
        public MatchTimeoutResponse()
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
            // Fields stay at their defaults when the reply is not a success.
            if (Success)
            {
                levelId = fs.readInt();
                difficulty = fs.readByte();
            }

            return fs.currentPos();
        }
    }
}
