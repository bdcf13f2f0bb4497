/*
 * Request 10562 to leave the guild. It carries no body, and parseBytes returns 0 because this
 * message is only sent.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildQuitRequest : Protocol
    {
        public override ushort MessageId()
        {
            return 10562;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
