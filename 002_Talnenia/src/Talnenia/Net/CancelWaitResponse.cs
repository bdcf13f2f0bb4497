/*
 * Reply to a wait cancellation, whose body exists only on failure.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class CancelWaitResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 9987;
        /// <summary>
        /// 弹出提示
        /// </summary>
        public Message message;

        public CancelWaitResponse()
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

            // A new Message is parsed only when the base Success flag is false. On success message
            // keeps whatever it held before.
            if (!Success)
            {
                message = new Message();
                message.parserBytes(fs);
            }

            return fs.currentPos();
        }
    }
}
