/*
 * Request whose body is a single byte, vipLv, which toBytes writes and parseBytes reads back from
 * the same position.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class VipRewardRequest:Protocol
	{
		public VipRewardRequest()
		{

		}

		public override ushort MessageId(){
			return 0;
		}

		public override byte[] toBytes(){
			FieldStream stream = new FieldStream ();
			stream.writeByte (vipLv);
			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin){
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			vipLv = stream.readByte ();
			return stream.currentPos ();

		}
		/// <summary>
		/// Byte-sized, so values above 255 cannot be sent.
		/// </summary>
		public byte vipLv;
	}
}
