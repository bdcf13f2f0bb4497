/*
 * Parses the reply to message 10567. Whichever of the two Opt() outcomes arrives, 0 or 1, the body
 * is a single Message tip. Callers therefore read messageTip in both cases and tell the outcomes
 * apart by Opt().
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildReplaceLeaderResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10567;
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

            switch (this.Opt())
            {
                case 0:
                    {
                        this.messageTip.parserBytes(stream);
                        break;
                    }

                case 1:
                    {
                        this.messageTip.parserBytes(stream);
                        break;
                    }
            }
            // Any other Opt() value reads nothing, and the result is 0.
            return stream.currentPos();
        }

        public Message messageTip = new Message();
    }
}
