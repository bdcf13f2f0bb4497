/*
 * The whole body is a single location byte, written by toBytes and read back unchanged by
 * parseBytes from the start of the array.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	//脱掉装备请求
	[Serializable]
	public class UnEquipItemRequest : Protocol
	{
		public byte loc;
		
		public UnEquipItemRequest()
		{
		}
		
		public override ushort MessageId()
		{
			return 4882;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs = new FieldStream();
			fs.writeByte(loc);
			return fs.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes==null)
				return 0;

			FieldStream fs=new FieldStream(bytes);
			loc = fs.readByte();
			return fs.currentPos();
		}
	}
}
