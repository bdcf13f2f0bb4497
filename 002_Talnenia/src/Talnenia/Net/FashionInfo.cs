/*
 * One fashion entry: a location byte, an item id and a time limit, read and written in the same
 * order; loc is 1 until parsed.
 */
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	public class FashionInfo : Parserable
	{
		public byte loc = 1;

		public int itemId;

		public int timeLimit;

		public FashionInfo()
		{
		}

		public override void parserBytes(FieldStream stream)
		{
			this.loc = stream.readByte();
			this.itemId = stream.readInt();
			this.timeLimit = stream.readInt();
		}

		public override void toBytes(FieldStream stream)
		{
			stream.writeByte(this.loc);
			stream.writeInt(this.itemId);
			stream.writeInt(this.timeLimit);
		}
	}
}
