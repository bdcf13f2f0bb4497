using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 新玩家‘这局数据不计入信息
    /// </summary>
    [Serializable]
    public class PVPTipsResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 10037;
        public string name;
        /// <summary>
        /// 1今天次数已用完 2 等级不足
        /// </summary>
        public byte type;
        /// <summary>
        /// type为1 不显示
        /// </summary>
        public string battleName;
        /// <summary>
        /// type为1 不显示
        /// </summary>
        public byte limitType;
        /// <summary>
        /// type为1 不显示
        /// </summary>
        public int time;

        public PVPTipsResponse()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return MessageID;
        }

        /// <summary>
        /// Writes no battleName, so it does not mirror parseBytes, which reads battleName between
        /// type and limitType.
        /// </summary>
        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();
            fs.writeString(name);
            fs.writeByte(type);
            fs.writeByte(limitType);
            fs.writeInt(time);

            return fs.toBytes();
        }


        /// <summary>
        /// All five fields are read with no Success check.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream fs = new FieldStream(bytes, 0);

            name = fs.readString();
            type = fs.readByte();
            battleName = fs.readString();
            limitType = fs.readByte();
            time = fs.readInt();

            return fs.currentPos();
        }
    }
}
