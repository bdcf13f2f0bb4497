/*
 * parserBytes reads an int item id and then an int count; toBytes writes nothing.
 */
using System;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class ReceiveItemInfo : Parserable
	{
		public int itemId;

		public int itemNum;

		public ReceiveItemInfo()
		{
		}

		public override void parserBytes(FieldStream stream)
		{
			this.itemId = stream.readInt();
			this.itemNum = stream.readInt();
		}

		public override void toBytes(FieldStream stream)
		{
		}
	}
}
