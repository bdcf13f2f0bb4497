/*
 * Response carrying VIP experience progress and a diamond count. The body is three ints (curExp,
 * nextExp, diamondsNum) followed by the isCharge byte.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class VipBaseInfoResponse:Protocol
	{
		public int curExp;
		public int nextExp;
		public int diamondsNum;
		public byte isCharge;
		public VipBaseInfoResponse()
		{

		}

		public override ushort MessageId(){
			return 0;
		}

		public override byte[] toBytes(){
			FieldStream stream = new FieldStream ();
			stream.writeInt (curExp);
			stream.writeInt (nextExp);
			stream.writeInt (diamondsNum);
			stream.writeByte (isCharge);
			return stream.toBytes();

		}

		public override int parseBytes(byte[] bytes, int begin){
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			// Fields are read in the same order toBytes writes them, so the two methods must be
			// changed together.
			curExp = stream.readInt ();
			nextExp = stream.readInt ();
			diamondsNum = stream.readInt ();
			isCharge = stream.readByte ();
			return stream.currentPos ();

		}

	}
}
