/*
 * Request 10598 for instance information. The body is empty, and parseBytes returns 0 because
 * nothing is parsed here.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildReplicInfoRequest : Protocol
    {
        public override ushort MessageId()
        {
            return 10598;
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
