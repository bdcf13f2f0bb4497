/*
 * Writes no body. Parsing reads only a Message, an int id plus byte-counted strings, and does so
 * whether or not Success is set.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	//卖出物品响应数据
	[Serializable]
	public class SellItemResponse : Protocol
	{
		public Message message;

		public SellItemResponse()
		{
		}

		public override ushort MessageId()
		{
			return 4885;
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

			return fs.currentPos();
		}
	}
}
