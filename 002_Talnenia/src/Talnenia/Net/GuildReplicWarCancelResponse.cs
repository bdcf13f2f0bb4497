/*
 * Parses the reply to message 10611. Nothing is read on success; a Message tip is read when
 * Success is false.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildReplicWarCancelResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10611;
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
            if (!Success)
            {
               this.messageTip.parserBytes(stream); 
            }
            
            // The result is therefore 0 on success and the tip's length on failure.
            return stream.currentPos();
        }

        public Message messageTip = new Message();
    }
}
