/*
 * Mid-round sync request 8512, filled in by SendEndlessDefenceRoundRequest.
 */
namespace Talnenia.Net
{
	// 8512,客户端同步中场数据
	public class EndlessDefenceRoundRequest : Protocol {
	
        public int packageLinear;

        public int VipHpPer;
        public int ActorHp;
        public int DeadCount;

		public EndlessDefenceRoundRequest()
            : base()
        {
		}
		
		public override ushort MessageId()
		{
			return 8512;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
            // Wire order is packageLinear, ActorHp, VipHpPer, DeadCount. parseBytes reads back
            // only ActorHp and then VipHpPer.
            stream.writeInt(packageLinear);
            stream.writeInt(ActorHp);
            stream.writeInt(VipHpPer);
            stream.writeInt(DeadCount);
			return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
            if (bytes == null)
            {
                return 0;
            }
			FieldStream stream = new FieldStream(bytes, 0);
            ActorHp = stream.readInt();
            VipHpPer = stream.readInt();
			return stream.currentPos();
		}
	}
}
