/*
 * Reply to an entry application. On success it carries a level id and a wait time; on failure it
 * carries an error Message.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class ApplyEnterResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 9985;
        /// <summary>
        /// 匹配成功返回关卡id
        /// </summary>
        public int levelId;
        /// <summary>
        /// 匹配失败要等待的时间
        /// </summary>
        public int waitTime;
        /// <summary>
        /// Filled only when the base Success flag is false.
        /// </summary>
        public Message message;

        public ApplyEnterResponse()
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

            // The success body is levelId then waitTime. The failure body is a Message instead, so
            // each parse sets only one of the two groups.
            if (Success)
            {
                levelId = fs.readInt();
                waitTime = fs.readInt();
            }
            else
            {
                message = new Message();
                message.parserBytes(fs);
            }

            return fs.currentPos();
        }

    }
}
