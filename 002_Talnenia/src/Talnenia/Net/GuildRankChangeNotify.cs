/*
 * Notification 10547 that a guild rank changed. When Opt() yields 0, it reads the rank id as one
 * byte followed by the new name string. For 1, or any other value, nothing is read and RankId and
 * RankName keep their previous values.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildRankChangeNotify : Protocol
    {
        public GuildRankChangeNotify()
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
            return 10547;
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
                        this.RankId   = stream.readByte();
                        this.RankName = stream.readString();

                        break;
                    }

                case 1:
                    {
                        break;
                    }
            }


            // When Opt() is 0, this is 1 plus the bytes taken by RankName.
            return stream.currentPos();
        }
    }
}
