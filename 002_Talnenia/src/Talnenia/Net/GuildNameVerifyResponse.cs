/*
 * Parses the reply to message 10533 and sends an empty body. When the base-class Opt() yields 1 it
 * reads a Message tip; when it yields 0 nothing is read.
 */
namespace Talnenia.Net
{
    [System.Serializable]
   public class GuildNameVerifyResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10533;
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

            switch (Opt())
            {
                case 0:
                    break;
                case 1:
                    this.messageTip.parserBytes(stream);
                    break;
            }

            // The result is the bytes consumed from offset 0. It is 0 when Opt() is 0 or any value
            // other than 1, otherwise the tip's length.
            return stream.currentPos();
        }

        public Message messageTip = new Message();
    }
}
