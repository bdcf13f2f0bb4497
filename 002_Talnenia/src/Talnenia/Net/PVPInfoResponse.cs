using System;

namespace Talnenia.Net
{
    /// <summary>
    /// PVP战场信息协议
    /// </summary>
    [Serializable]
    public class PVPInfoResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 10009;
        public byte isOpen;//3 新玩家 1 开启
        /// <summary>
        /// 当前Pvp人数 -1 则没有结果
        /// </summary>
        public int curNum;
        /// <summary>
        /// 服务器开启的次数 -1 则没有结果
        /// </summary>
        public short totalNum;
        /// <summary>
        /// 花仙坠购买金额
        /// </summary>
        public int price;
        /// <summary>
        /// 当天已购买次数
        /// </summary>
        public byte buyNum;
        /// <summary>
        /// 每天最多可以购次数
        /// </summary>
        public byte maxBuyNum;
        /// <summary>
        /// 本月总参战次数
        /// </summary>
        public int challengeTotalNum;
        /// <summary>
        /// 本月总胜利次数
        /// </summary>
        public int challengeWinNum;

        /// <summary>
        /// PVP战场信息协议
        /// </summary>
        public PVPInfoResponse()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return MessageID;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }


        /// <summary>
        /// Fields are read in this fixed order, only on success.
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null) return 0;
            FieldStream fs = new FieldStream(bytes, 0);

            if (Success)
            {
                isOpen = fs.readByte();
                curNum = fs.readInt();
                totalNum = fs.readShort();
                price = fs.readInt();
                buyNum = fs.readByte();
                maxBuyNum = fs.readByte();
                challengeTotalNum = fs.readInt();
                challengeWinNum = fs.readInt();
            }

            return fs.currentPos();
        }
    }
}
