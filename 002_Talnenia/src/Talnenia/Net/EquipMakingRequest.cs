/*
 * Sends a byte flag, a byte location type and an index, in that order. As with the info request,
 * the index is one byte when locType is 1 and a short otherwise.
 */
using System;
using Talnenia.Net;


namespace Talnenia.Net
{
	//装备打造请求
	[Serializable]
	public class EquipMakingRequest : Protocol
	{
		public byte keepEnhanceLvl; //是否保留强化等级
		/// <summary>
		/// Unlike the info request, this defaults to 0, so unless it is set to 1 the index is sent
		/// as a short.
		/// </summary>
		public byte locType; //装备类型
		public short index; //请求的装备位置
		public EquipMakingRequest()
		{
		}

		public override ushort MessageId()
		{
			return 39319;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs = new FieldStream();
			fs.writeByte(keepEnhanceLvl);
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
			keepEnhanceLvl = fs.readByte();
			locType = fs.readByte();
			if(locType == 1)
				index = fs.readByte();
			else
				index = fs.readShort();
			return fs.currentPos();
		}
	}
}
