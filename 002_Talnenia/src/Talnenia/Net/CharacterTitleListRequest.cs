/*
 * Request with no body: toBytes writes no fields and parseBytes reads nothing. parseBytes returns
 * the starting stream position, or 0 for a null array, so only MessageId sets this request apart.
 */
using System;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class CharacterTitleListRequest : Protocol
	{
		public CharacterTitleListRequest()
		{
		}

		public override ushort MessageId()
		{
			return 4402;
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
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
