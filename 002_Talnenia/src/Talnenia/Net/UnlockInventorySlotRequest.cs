/*
 * The body is the single packLine byte. parseBytes reads nothing and returns 0 for any input.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	//解锁仓库请求
	[Serializable]
	public class UnlockInventorySlotRequest : Protocol
	{
		public byte packLine;
		public byte isUseDiamond;
		
		public UnlockInventorySlotRequest()
		{
		}
		
		public override ushort MessageId()
		{
			return 4888;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs = new FieldStream();
			fs.writeByte(packLine);
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes, int begin)
		{
			return 0;
		}
	}
}
