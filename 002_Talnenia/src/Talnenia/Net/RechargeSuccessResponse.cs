/*
 * Message 6405, whose body is a single PackageInfo (an int id, then an int time) parsed into info.
 * Serializing produces an empty payload.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class RechargeSuccessResponse:Protocol
	{
		public RechargeSuccessResponse()
		{

		}

		public override ushort MessageId(){
			return 6405;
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
			info.parserBytes (stream);
			// Returns the stream position after the package, which is the number of bytes consumed
			// from index 0.
			return stream.currentPos ();

		}

		public PackageInfo info = new PackageInfo();

	}
}
