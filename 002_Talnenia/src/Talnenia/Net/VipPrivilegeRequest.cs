/*
 * Request whose body is a single byte, vipLv, which toBytes writes and parseBytes reads back.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class VipPrivilegeRequest:Protocol
	{
		public VipPrivilegeRequest()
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
		/// Stored as a byte, so only levels 0 to 255 fit on the wire.
		/// </summary>
		public byte vipLv;
	}
}
