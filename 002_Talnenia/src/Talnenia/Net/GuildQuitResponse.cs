/*
 * Parses the reply to message 10563. No fields are read when Opt() yields 0; a Message tip is read
 * when it yields 1.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildQuitResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10563;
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
                        break;
                    }

                case 1:
                    {
                        this.messageTip.parserBytes(stream);
                        break;
                    }
            }
            // Returns the bytes consumed from offset 0: zero when nothing was read, otherwise the
            // tip's length. A null buffer returns 0 before any stream is built.
            return stream.currentPos();
        }

        public Message messageTip = new Message();
    }
}
