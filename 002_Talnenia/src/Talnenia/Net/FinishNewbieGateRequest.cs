/*
 * Message 4630, sent by NewbieGateSystem.FinishNewbie when the newbie battle ends. It has no body,
 * so writing yields an empty stream and parsing consumes nothing from index 0.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class FinishNewbieGateRequest:Protocol
	{
		public FinishNewbieGateRequest()
		{
		}
		
		public override ushort MessageId()
		{
			return (ushort)4630;
		}
		
		public override byte[] toBytes()
		{
			FieldStream writer = new FieldStream();
			return writer.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null) 
			{
				return 0;
			}
			FieldStream reader = new FieldStream(bytes,0);
			
			return reader.currentPos();
		}
	}
}
