/*
 * Message 6400 with an empty body. toBytes writes no fields, and parseBytes reads none before
 * returning the stream position.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class VipRechargeInfoRequest:Protocol
	{
		public VipRechargeInfoRequest()
		{

		}

		public override ushort MessageId(){
			return 6400;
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
			return stream.currentPos ();

		}

	}
}
