/*
 * Reward list reply: a count byte, that many AwardItem records, then the star totals and an
 * animation flag.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
	/// 小副本领取奖励返回
	/// </summary>
	[System.Serializable]
    public class FBAwardListResponse : Protocol
	{
		//奖励个数
		public byte count;

		//总星级
		public short totalStar;

		//奖励星级
		public short awardStar;

        //需要的星级
        public short needStar;

        //是否需要播放动画 1是 0不需要
        public byte needAnimShow;

        //老的星级
        public short oldTotalStar;

        //物品奖励列表
        public List<AwardItem> awardlist = new List<AwardItem>();

		public FBAwardListResponse()
		{}

		public override ushort MessageId()
		{
			return (ushort)ProtocolMessageEnum.MSG_MF_COMBAT;
		}

		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();

			//奖励个数
			stream.writeByte(this.count);
		    // Writes count items from awardlist, so the list needs at least count entries; the
		    // totals after the items are written even when count is zero.
		    for (int i = 0; i < this.count; ++i)
		    {
                awardlist[i].toBytes(stream);
            }

			//总星数
			stream.writeShort(this.totalStar);

			//奖励星数
			stream.writeShort(awardStar);
            stream.writeShort(this.needStar);
            stream.writeByte(this.needAnimShow);
            stream.writeShort(this.oldTotalStar);

            return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
		    if (bytes == null) return 0;

		    // Cleared first so that parsing again does not append to earlier items.
		    this.awardlist.Clear();

		    FieldStream stream = new FieldStream(bytes, 0);
			//物品个数
			this.count = stream.readByte();
		    // Each AwardItem reads its own fields from the shared stream, so the items are read
		    // back to back.
		    for (int i = 0; i < this.count; ++i)
		    {
				AwardItem item = new AwardItem();
				item.parserBytes(stream);
				this.awardlist.Add(item);
			}
            // The totals are read only when at least one item was read; with a count of zero they
            // keep whatever values the object already had.
            if (this.count != 0)
            {
                //总星数
                this.totalStar = stream.readShort();

                //奖励星数
                this.awardStar = stream.readShort();

                //需要的星级
                this.needStar = stream.readShort();
            
                //动画开关
                this.needAnimShow = stream.readByte();
    
                //老的星级总和
                this.oldTotalStar = stream.readShort();
            }
		    return stream.currentPos();
		}
	}
}
