/*
 * Sends a short item index followed by a short count, and parseBytes reads them back in the same
 * order. Both are signed 16-bit, so counts above 32767 cannot be sent.
 */
using System;
using Talnenia.Net;


namespace Talnenia.Net
{
	//卖出物品
	[Serializable]
	public class SellItemRequest : Protocol
	{
		public short index;
		public short count;
		
		public SellItemRequest()
		{
		}

		public override ushort MessageId()
		{
			return 4884;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs = new FieldStream();
			fs.writeShort(index);
			fs.writeShort(count);
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
				return 0;

			FieldStream fs=new FieldStream(bytes);
			index = fs.readShort();
			count = fs.readShort();
			return fs.currentPos();
		}
	}
}
