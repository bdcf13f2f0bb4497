/*
 * Parses a Message first and then, only if Success is true, one location byte. The messageCode,
 * msg and combatEffect fields are not filled by parseBytes, and toBytes writes only messageCode.
 */
using System;
using Talnenia.Net;


namespace Talnenia.Net
{
	//脱掉装备响应数据
	[Serializable]
	public class UnEquipItemResponse : Protocol
	{
        public short messageCode;
		public string msg;
        public byte equipLoc; //脱掉的装备类型
        public int combatEffect; //装备属性对应的战斗力
        public Message message;

		public UnEquipItemResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 4883;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs=new FieldStream();
            fs.writeShort(messageCode);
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
            // Message parsing does not touch Success, so it must be set before this call for
            // equipLoc to be read.
            if (Success)
            {
                equipLoc = fs.readByte();
            }

			return fs.currentPos();
		}
	}
}
