/*
 * Carries a single short index as its whole body; toBytes writes it and parseBytes reads it back
 * from the start of the given array.
 */
using System;
using Talnenia.Net;


namespace Talnenia.Net
{
	//穿戴装备请求
	[Serializable]
	public class EquipItemRequest : Protocol
	{	
		public short index;
		public EquipItemRequest()
		{
		}

		public override ushort MessageId()
		{
			return 4880;
		}

		public override byte[] toBytes()
		{
			FieldStream fs = new FieldStream();
			fs.writeShort(index);
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
				return 0;

			FieldStream fs=new FieldStream(bytes);
			index = fs.readShort();
			return fs.currentPos();
		}
	}
}
