/*
 * Info reply 8497. When Success is set, the fields are read in declaration order. isOpen comes as
 * a byte, then six ints from freeTimes to curBuff, a byte-counted buff ID list, itemId, itemNum,
 * isChallenge as a byte, resetNum and resetMaxNum. Otherwise only a Message is read.
 */
using System.Collections.Generic;
namespace Talnenia.Net
{
	// 8497,服务端返回GraceG信息
    public class GetEndlessDefenceInfoResponse : Protocol
    {
		//是否已开启
        public byte isOpen;
        // 免费次数
        public int freeTimes;
        // 重置花费
        public int resetCons;
        // 当前波数
        public int curWaves;
        // 最多波数
        public int maxWaves;
        // 阵营血量
        public int campBlood;
        // 当前buff
        public int curBuff;
        /// <summary>
        /// Filled only by parseBytes on success, and stays empty on failure.
        /// </summary>
        public List<int> buffList = new List<int>();

        // 免费打开节点物品id
        public int itemId;

        // 免费打开节点物品数量
        public int itemNum;

        // 是否已经挑战
        public byte isChallenge;

        //已重围次数
        public int resetNum;

        //重围上限
        public int resetMaxNum;

        public Message message;

		public GetEndlessDefenceInfoResponse()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8497;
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
            if (Success)
            {
                isOpen = stream.readByte();
                freeTimes = stream.readInt();
                resetCons = stream.readInt();
                curWaves = stream.readInt();
                maxWaves = stream.readInt();
                campBlood = stream.readInt();
                curBuff = stream.readInt();
                // The count is a byte, so 0 to 255 buff IDs follow. A count of 0 goes straight on
                // to itemId.
                byte buffLen = stream.readByte();
                for (int i = 0; i < buffLen; i++)
                {
                    int buffId = stream.readInt();
                    buffList.Add(buffId);
                }
                itemId = stream.readInt();
                itemNum = stream.readInt();
                isChallenge = stream.readByte();
                resetNum = stream.readInt();
                resetMaxNum = stream.readInt();
            }
            else
            {
                message = new Message();
                message.parserBytes(stream);
            }
			return stream.currentPos();
		}
	}
}
