/*
 * Message carrying one int experience value, written and read in the same one-field layout;
 * parseBytes returns the stream position after the read, or 0 for a null array.
 */
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	public class CharacterExpNotify : Protocol
	{
		public int exp;

		public CharacterExpNotify()
		{
		}

		public override ushort MessageId()
		{
			return 4359;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeInt(this.exp);
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			int result;
			if (bytes == null)
			{
				result = 0;
			}
			else
			{
				FieldStream fieldStream = new FieldStream(bytes, 0);
				this.exp = fieldStream.readInt();
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
