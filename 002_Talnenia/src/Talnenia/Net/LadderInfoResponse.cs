/*
 * Decodes reply 8561. It holds the player's ladder summary: open flag, current rank and score, a
 * total, a win field, and highest rank and score. Then comes a list of rank rows whose length is
 * given by one byte. A list of raw bytes follows, also counted by one byte, but only when isFixed
 * equals 1.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    public class LadderInfoResponse : Protocol
    {
		public byte isOpen;
		public short curRank;
		public int curScore;
		public int totalNum;
		/// <summary>
		/// winNum arrives as a string, not a number, and is stored as read.
		/// </summary>
		public string winNum;
		public short highestRank;
		public int highestScore;
		public List<LadderRankInfo> infoList = new List<LadderRankInfo>();

		public byte isFixed;
		public List<byte> fixedInfo = new List<byte>();	
		
		public override ushort MessageId ()
        {
            return 8561;
        }

        public override byte[] toBytes()
        {
			FieldStream stream = new FieldStream();
		
			return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
			if(bytes == null)
				return 0;
			FieldStream stream = new FieldStream(bytes,0);

			isOpen = stream.readByte();
			curRank = stream.readShort();
			curScore = stream.readInt();
			totalNum = stream.readInt();
			winNum = stream.readString();
			highestRank = stream.readShort();
			highestScore = stream.readInt();

			// The count is one byte, so there are at most 255 rank rows. Each row reads from the
			// shared stream.
			byte listLength = stream.readByte();
			for(int i = 0; i < listLength; i++)
			{
				LadderRankInfo info = new LadderRankInfo();
				info.parserBytes(stream);
				infoList.Add(info);
			}

			isFixed = stream.readByte();
			// Any isFixed value other than 1 means no fixed block follows, so fixedInfo stays
			// empty and parsing ends.
			if(isFixed == 1)
			{
				byte lengthF = stream.readByte();
				for(int i = 0; i < lengthF; i++)
				{
					byte value = stream.readByte();
					fixedInfo.Add(value);
				}
			}

			return stream.currentPos();
        }
    }

	public class LadderRankInfo : Parserable
	{
		public short rank;
		public long roleId;
		public string roleName;
		public int ladderScore;
	
		/// <summary>
		/// Wire order per row: short rank, long roleId, string roleName, int ladderScore.
		/// </summary>
		public override void parserBytes(FieldStream stream)
		{
			rank = stream.readShort();
			roleId = stream.readLong();
			roleName = stream.readString();
			ladderScore = stream.readInt();
		}
		
		public override void toBytes(FieldStream stream)
		{
		}
	}
}
