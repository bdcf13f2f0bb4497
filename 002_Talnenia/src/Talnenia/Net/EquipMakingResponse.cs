/*
 * The only body is a message string, present only when Success is true; when Success is false,
 * toBytes writes nothing and parseBytes reads nothing.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	//装备打造返回
	[Serializable]
	public class EquipMakingResponse : Protocol
	{
		public string msg;
		
		public EquipMakingResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 39320;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs=new FieldStream();
			if(Success)
			{
				fs.writeString(msg);
			}
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
			{
				return 0;
			}
			
			FieldStream fs=new FieldStream(bytes);
			// No bytes decide this branch, so the caller must set Success before parsing.
			if (Success) 
			{
				msg = fs.readString();
			}
			return fs.currentPos();
		}
	}
}
