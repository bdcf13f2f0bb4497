/*
 * Notification carrying one int title id. parseBytes reads it and returns the stream position
 * after it, or 0 for a null array; toBytes writes no fields.
 */
using System;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class GetNewTitleResponse : Protocol
	{
		public int titleId;

		public GetNewTitleResponse()
		{
		}

		public override ushort MessageId()
		{
			return 4417;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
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
				this.titleId = fieldStream.readInt();
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
