/*
 * Request 10552 that sends the guild settings: needAudit as a byte, needLv as a short, then
 * needBattle.
 */
namespace Talnenia.Net
{
    using System;

    [Serializable]
    public class GuildSettingRequest : Protocol
    {
        public GuildSettingRequest()
        {
        }

        public override ushort MessageId()
        {
            return 10552;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            stream.writeByte(this.needAudit);
            stream.writeShort(this.needLv);
            // needBattle is widened to long before writing, so the wire field is a long while the
            // property is an int. Every int value fits without loss.
            stream.writeLong((long)this.needBattle);

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }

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
