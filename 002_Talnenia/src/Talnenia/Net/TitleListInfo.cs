/*
 * One title-list entry: an int id and three state bytes, read and written in the same order, so
 * parserBytes reads exactly what toBytes writes.
 */
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	public class TitleListInfo : Parserable
	{
		public int id;

		public byte state;

		public byte isNew;

		public byte isHight;

		public TitleListInfo()
		{
		}

		public override void parserBytes(FieldStream stream)
		{
			this.id = stream.readInt();
			this.state = stream.readByte();
			this.isNew = stream.readByte();
			this.isHight = stream.readByte();
		}

		public override void toBytes(FieldStream stream)
		{
			stream.writeInt(this.id);
			stream.writeByte(this.state);
			stream.writeByte(this.isNew);
			stream.writeByte(this.isHight);
		}
	}
}
