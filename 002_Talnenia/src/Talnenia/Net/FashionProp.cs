/*
 * Pairs a location byte with an embedded GoodProp, which reads and writes itself right after the
 * location in both directions.
 */
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	public class FashionProp : Parserable
	{
		public byte loc = 1;

		public global::GoodProp itemProp = new global::GoodProp();

		public FashionProp()
		{
		}

		public override void parserBytes(FieldStream stream)
		{
			this.loc = stream.readByte();
			this.itemProp.parserBytes(stream);
		}

		public override void toBytes(FieldStream stream)
		{
			stream.writeByte(this.loc);
			this.itemProp.toBytes(stream);
		}
	}
}
