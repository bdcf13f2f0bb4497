/*
 * Message 4393, which reads two ints from the body: vipLv, then vipExp. toBytes writes neither, so
 * serializing gives an empty payload.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class VipLvUpdateResponse:Protocol
	{
		public VipLvUpdateResponse()
		{

		}

		public override ushort MessageId(){
			return 4393;
		}

		public override byte[] toBytes(){
			FieldStream stream = new FieldStream ();
			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin){
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			vipLv = stream.readInt ();
			vipExp = stream.readInt ();
			return stream.currentPos ();

		}

		public int vipLv;
		public int vipExp;

	}
}
