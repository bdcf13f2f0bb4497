/*
 * Parses a Message followed, only on Success, by two shorts (oldPackNum, curPackNum) and a
 * one-byte flag. toBytes writes nothing, and msgCode and errorMsg are never set by parseBytes.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	//解锁仓库格子响应数据
	[Serializable]
	public class UnlockInventorySlotResponse : Protocol
	{
        public short msgCode;
        public short oldPackNum;
        public short curPackNum;
        public byte isItemOpen;
        public string errorMsg;
        public Message message;

		public UnlockInventorySlotResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 4889;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs=new FieldStream();
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
			{
				return 0;
			}

			FieldStream fs=new FieldStream(bytes);
            message = new Message();
            message.parserBytes(fs);

			// Success is not derived from the Message bytes, so it must be known before parsing
			// for the slot fields to be read.
			if(Success)
			{
				oldPackNum = fs.readShort();
				curPackNum = fs.readShort();
				isItemOpen = fs.readByte();
			}
				
			return fs.currentPos();
		}
	}
}
