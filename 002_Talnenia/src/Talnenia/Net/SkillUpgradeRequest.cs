/*
 * Request that carries a single skill id, written by toBytes as one int and read back by
 * parseBytes from offset 0. MessageId returns 0, and parseBytes returns 0 for null bytes;
 * otherwise it returns the read position.
 */
using Talnenia.Net;
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talnenia.Net
{
	[Serializable]
	public class SkillUpgradeRequest : Protocol
    {
		public int skillId;

		public SkillUpgradeRequest()
		{
		}

		public override ushort MessageId()
		{
			return 0;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeInt(this.skillId);
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin = 4)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			this.skillId = fieldStream.readInt();
			return fieldStream.currentPos();
		}
	}
}
