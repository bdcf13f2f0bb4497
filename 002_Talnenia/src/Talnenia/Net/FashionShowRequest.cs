/*
 * An outgoing message that carries a single isShow byte under id 4400; parseBytes reads nothing
 * and returns 0.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	[System.Serializable]
	public class FashionShowRequest : Protocol
	{
		public byte isShow = 0;
		public FashionShowRequest()
		{}
		
		public override ushort MessageId()
		{
			return 4400;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeByte(isShow);
			return stream.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			return 0;
		}
	}
}
