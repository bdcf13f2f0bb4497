/*
 * Parses message 10499, the guild overview. When Opt() gives 0, the body is a fixed run of guild
 * fields, then a one-byte count of log entries each decoded as a Message, then the remaining join
 * count. When Opt() gives 1, only an error Message tip is read. FieldStream reads by position, so
 * the order must match the sender byte for byte: any shift misreads every later field. toBytes
 * yields an empty body.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    [System.Serializable]
    public class GuildOverViewResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10499;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
 
             FieldStream stream = new FieldStream(bytes, 0);


            switch (this.Opt())
            {
                case 0:
                    {
                        // The read order is the wire order: name, level (short), leader, power
                        // (int), member count (short), donation, tokens and prestige (ints), then
                        // three strings for the notice, its editor and its time.
                        this.guildName        = stream.readString();
                        this.guildLv          = stream.readShort();
                        this.leaderName       = stream.readString();
                        this.battle           = stream.readInt();
                        this.memberCount      = stream.readShort();
                        this.donate           = stream.readInt();
                        this.token            = stream.readInt();
                        this.prestige         = stream.readInt();
                        this.notice           = stream.readString();
                        this.updateName       = stream.readString();
                        this.updateTime       = stream.readString();

                        this.logSize          = stream.readByte();
                        // The list is cleared first, so parsing the same object again replaces the
                        // log instead of appending to it.
                        this.messageList.Clear();

                        // logSize is a byte, so there are at most 255 entries. A byte counter is
                        // enough because the loop stops at logSize; for example, 255 ends the loop
                        // after i = 254.
                        for (byte i = 0; i < logSize; i++)
                        {
                            Message message = new Message();

                            message.parserBytes(stream);

                            this.messageList.Add(message);
                        }

                        // leftAddCount follows the log, so it lines up only after all logSize
                        // messages have been consumed.
                        leftAddCount = stream.readInt();

                        break;
                    }

                case 1:
                    {
                        this.messageTip.parserBytes(stream);
                        break;
                    }
            }
            return stream.currentPos();
        }

        /// <summary>
        /// 公会名称
        /// </summary>
        public string guildName;

        /// <summary>
        /// 公会等级
        /// </summary>
        public short guildLv;

        /// <summary>
        /// 会长名称
        /// </summary>
        public string leaderName;

        /// <summary>
        /// 战力
        /// </summary>
        public int battle;

        /// <summary>
        /// 成员数量
        /// </summary>
        public short memberCount;

        /// <summary>
        /// 当前捐赠
        /// </summary>
        public int donate;

        /// <summary>
        /// 当前代币
        /// </summary>
        public int token;

        /// <summary>
        /// 声望
        /// </summary>
        public int prestige;

        /// <summary>
        /// 公告
        /// </summary>
        public string notice = string.Empty;

        /// <summary>
        /// 修改人
        /// </summary>
        public string updateName;

        /// <summary>
        /// 公告时间
        /// </summary>
        public string updateTime;

        /// <summary>
        /// 日志大小
        /// </summary>
        public byte logSize;

        /// <summary>
        /// 公会日志
        /// </summary>
        public List<Message> messageList = new List<Message>();
        public Message           messageTip = new Message();

        /// <summary>
        /// 剩余加入公会次数
        /// </summary>
        public int leftAddCount;
    }
}
