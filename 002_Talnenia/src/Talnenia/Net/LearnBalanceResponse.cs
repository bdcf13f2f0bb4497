/*
 * Decodes balance message 10023, which LearnSystem passes to OnBalanceData. The payload is a
 * result byte, then the player's own LearnPlayerInfo and then the opponent's, read back to back
 * from one stream.
 */
using System;

namespace Talnenia.Net
{
    public class LearnBalanceResponse : Protocol
    {
		public byte result;
		/// <summary>
		/// Both infos are created up front, so parsing fills them in place and they are never null.
		/// </summary>
		public LearnPlayerInfo ownInfo = new LearnPlayerInfo();
		public LearnPlayerInfo hostileInfo = new LearnPlayerInfo();
		
		public override ushort MessageId ()
        {
            return 10023;
        }

        public override byte[] toBytes()
        {
		 	FieldStream stream = new FieldStream();
			
			return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
			if(bytes == null)
			{
				return 0;
			}
			FieldStream stream = new FieldStream(bytes,0);
				
			// The balance panel reads this as 0 for win, 1 for lose and 3 for draw.
			result = stream.readByte();
			ownInfo.parserBytes(stream);
			hostileInfo.parserBytes(stream);
			
			return stream.currentPos();
        }
    }
	
    [Serializable]
    public class LearnPlayerInfo : Parserable 
	{
		public long id;
		public string name;
		public short lv;
		public int combat;
		public int duelTotal;
		public int winNum;
		
		/// <summary>
		/// Wire order: long, string, short, then three ints. The balance panel derives the win rate
		/// from duelTotal and winNum.
		/// </summary>
		public override void parserBytes(FieldStream stream)
		{
			id = stream.readLong();
			name = stream.readString();
			lv = stream.readShort();
			combat = stream.readInt();
			duelTotal = stream.readInt();
			winNum = stream.readInt();
		}
		
		public override void toBytes(FieldStream stream)
		{
		}
	}
}
