/*
 * Request with no body: MessageId returns 0, toBytes writes nothing, and parseBytes reads nothing,
 * returning 0 for null bytes and otherwise the untouched read position.
 */
using Talnenia.Net;
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talnenia.Net
{
    [Serializable]

	public class TalentListRequest : Protocol
    {
		public TalentListRequest()
		{
		}

		public override ushort MessageId()
		{
			return 0;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin = 4)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			return fieldStream.currentPos();
		}
	}
}
