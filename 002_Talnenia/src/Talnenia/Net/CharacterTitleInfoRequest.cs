/*
 * Request carrying one int title id: toBytes writes it and parseBytes reads it back, returning 0
 * for a null array. MessageId returns 0, as in the matching response.
 */
using System;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class CharacterTitleInfoRequest : Protocol
	{
		public int id;

		public CharacterTitleInfoRequest()
		{
		}

		public override ushort MessageId()
		{
			return 0;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeInt(this.id);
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
				this.id = fieldStream.readInt();
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
