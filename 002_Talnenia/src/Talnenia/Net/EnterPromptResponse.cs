/*
 * Server message carrying one level id, which is read whether or not the base Success flag is set.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class EnterPromptResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 9989;
        public int levelId;

        public EnterPromptResponse()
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

            // The whole body is a single int.
            levelId = fs.readInt();

            return fs.currentPos();
        }
    }
}
