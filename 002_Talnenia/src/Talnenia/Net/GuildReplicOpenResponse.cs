/*
 * Parses the reply to message 10601. The body is empty on success; a Message tip is read only when
 * the base class reports Success as false.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildReplicOpenResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10601;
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

            if (!this.Success)
            {
                this.messageTip.parserBytes(stream);
            }

            // Returns 0 on success, because nothing is read.
            return stream.currentPos();
        }

        public Message messageTip = new Message();
    }
}
