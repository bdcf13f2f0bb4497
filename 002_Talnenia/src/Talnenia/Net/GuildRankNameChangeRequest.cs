/*
 * Request 10544 that renames a guild rank. Set RankId and RankName before calling toBytes.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildRankNameChangeRequest : Protocol
    {
        public GuildRankNameChangeRequest()
        {
        }

        public byte RankId
        {
            get;
            set;
        }

        public string RankName
        {
            get;
            set;
        }

        public override ushort MessageId()
        {
            return 10544;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            // The body is one byte of rank id, then the name string: the same order in which
            // GuildRankChangeNotify reads them.
            stream.writeByte(RankId);
            stream.writeString(RankName);

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
