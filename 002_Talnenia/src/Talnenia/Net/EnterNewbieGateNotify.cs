/*
 * Message 4629 tells the client to enter the newbie gate. Its body is an int scene id followed by
 * a byte profession, written and read only when Success is true.
 */
using System;

namespace Talnenia.Net
{
	[Serializable]
	public class EnterNewbieGateNotify:Protocol
	{
		public int sceneid;//副本id
		public byte prof;//职业
		
		public EnterNewbieGateNotify()
		{
			
		}
		
		public override ushort MessageId()
		{
			return (ushort)4629;
		}
		
		public override byte[] toBytes()
		{
			var writer = new FieldStream();
			if(Success)
			{
				writer.writeInt(sceneid);
				writer.writeByte(prof);
			}
			return writer.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null)
			{
				return 0;
			}	
			// Reading starts at index 0 rather than at begin.
			FieldStream reader = new FieldStream(bytes,0);
			if(Success)
			{
				sceneid = reader.readInt();
				prof = reader.readByte();
			}
			return reader.currentPos();
		}
	}
}
