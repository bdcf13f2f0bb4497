/*
 * Names an item by location type and index, where the index width depends on the type. Type 1
 * sends the index as one byte and any other type as a short. Both methods branch the same way, so
 * the bytes 01 05 decode as type 1, index 5.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	//装备打造信息请求
	[Serializable]
	public class EquipMakingInfoRequest : Protocol
	{
		public short index;
		public byte locType = 1; //1装备 2背包
		public EquipMakingInfoRequest()
		{
		}

		public override ushort MessageId()
		{
			return 39317;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs = new FieldStream();
			fs.writeByte(locType);
			if(locType == 1)
				fs.writeByte((byte)index);
			else
				fs.writeShort(index);
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
				return 0;

			FieldStream fs=new FieldStream(bytes);
			locType = fs.readByte();
			if(locType == 1)
				index = fs.readByte();
			else
				index = fs.readShort();
			return fs.currentPos();
		}
	}
}
