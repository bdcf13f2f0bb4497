/*
 * Request 10498 for the guild overview. Its body is empty, and parseBytes returns 0 because this
 * message is only sent.
 */
namespace Talnenia.Net
{
    [System.Serializable]
    class GuildOverViewRequest : Protocol
    {
        public override ushort MessageId()
        {
            return 10498;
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
