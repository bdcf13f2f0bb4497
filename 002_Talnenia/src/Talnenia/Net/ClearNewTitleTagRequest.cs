/*
 * Request carrying one int title id, the only field: toBytes writes it and parseBytes reads it
 * back. parseBytes returns the stream position after the read, or 0 for a null array.
 */
using System;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class ClearNewTitleTagRequest : Protocol
	{
		public int id;

		public ClearNewTitleTagRequest()
		{
		}

		public override ushort MessageId()
		{
			return 4406;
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
