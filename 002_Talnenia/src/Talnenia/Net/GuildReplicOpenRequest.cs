/*
 * Request 10600 to open an instance level. toBytes writes only levelId as an int, so set levelId
 * before sending.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildReplicOpenRequest : Protocol
    {
        public override ushort MessageId()
        {
            return 10600;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            stream.writeInt(levelId);

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }

        public int levelId;
    }
}
