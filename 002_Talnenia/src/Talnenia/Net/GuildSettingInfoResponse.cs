/*
 * Parses message 10583, the guild settings. When Opt() yields 0, it reads needAudit as a byte,
 * needLv as a short and needBattle as an int, in that order. For 1 or any other value, nothing is
 * read.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildSettingInfoResponse : Protocol
    {
        public GuildSettingInfoResponse()
        {
        }

        public override ushort MessageId()
        {
            return 10583;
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
                        this.needAudit  = stream.readByte();
                        this.needLv     = stream.readShort();
                        this.needBattle = stream.readInt();
                        break;
                    }

                case 1:
                    {
                        break;
                    }
            }
            
            return stream.currentPos();
        }

        public Message messageTip = new Message();

        /// <summary>
        /// These are read-write properties with the same names and types as those on
        /// GuildSettingRequest, so parsed values can be assigned to that request one for one.
        /// </summary>
        public byte needAudit
        {
            get;
            set;
        }

        public short needLv
        {
            get;
            set;
        }

        public int needBattle
        {
            get;
            set;
        }
    }
}
