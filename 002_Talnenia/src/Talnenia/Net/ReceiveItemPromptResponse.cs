/*
 * Prompt listing received items: a one-byte count followed by that many ReceiveItemInfo entries,
 * each read by its own parser as two ints. toBytes writes no fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class ReceiveItemPromptResponse : Protocol
	{
		public byte infoCount;

		public List<ReceiveItemInfo> infoList = new List<ReceiveItemInfo>();

		public ReceiveItemPromptResponse()
		{
		}

		public override ushort MessageId()
		{
			return 4945;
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
				this.infoCount = fieldStream.readByte();
				// The byte counter never overflows, because the loop stops once it equals
				// infoCount, which is at most 255. Entries are appended to infoList.
				for (byte b = 0; b < this.infoCount; b += 1)
				{
					ReceiveItemInfo receiveItemInfo = new ReceiveItemInfo();
					receiveItemInfo.parserBytes(fieldStream);
					this.infoList.Add(receiveItemInfo);
				}
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
