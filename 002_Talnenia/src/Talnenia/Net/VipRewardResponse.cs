/*
 * Response whose body is one short result code. Parsing also fills message by passing that code to
 * HerosComAny.ComCode, while serializing writes only the code.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class VipRewardResponse:Protocol
	{
		public VipRewardResponse()
		{

		}

		public override ushort MessageId(){
			return 0;
		}

		public override byte[] toBytes(){
			FieldStream stream = new FieldStream ();
			stream.writeShort (messageCode);
			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin){
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			messageCode = stream.readShort ();
			message = HerosComAny.ComCode (messageCode);
			return stream.currentPos ();

		}

		public short messageCode;
		/// <summary>
		/// Only parseBytes sets this; toBytes does not send it.
		/// </summary>
		public string message;
	}
}
