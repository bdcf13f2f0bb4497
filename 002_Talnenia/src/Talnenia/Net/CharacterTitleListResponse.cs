/*
 * List of titles prefixed by a short count. Each TitleListInfo reads and writes its own fixed
 * fields, and toBytes mirrors parseBytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class CharacterTitleListResponse : Protocol
	{
		public short count;

		public List<TitleListInfo> titleList = new List<TitleListInfo>();

		public CharacterTitleListResponse()
		{
		}

		public override ushort MessageId()
		{
			return 4403;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeShort(this.count);
			// count, not titleList.Count, bounds the loop, so count must not exceed the list's
			// length; a negative count writes no entries.
			for (int i = 0; i < (int)this.count; i++)
			{
				this.titleList[i].toBytes(fieldStream);
			}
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
				this.count = fieldStream.readShort();
				for (int i = 0; i < (int)this.count; i++)
				{
					TitleListInfo titleListInfo = new TitleListInfo();
					titleListInfo.parserBytes(fieldStream);
					this.titleList.Add(titleListInfo);
				}
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
