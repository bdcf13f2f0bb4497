/*
 * Response for a skill upgrade whose parseBytes reads skillId as an int and skillLv as a short
 * only when the inherited Success flag is set, then always reads a Message. So a success body is
 * int, short, message, and a failure body is just the message. toBytes writes nothing.
 */
using Talnenia.Net;
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talnenia.Net
{
	[Serializable]
	public class SkillUpgradeResponse : Protocol
    {
		public int skillId;

		public short skillLv;

		public Message message;

		public SkillUpgradeResponse()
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
			if (this.Success)
			{
				this.skillId = fieldStream.readInt();
				this.skillLv = fieldStream.readShort();
			}
			this.message = new Message();
			this.message.parserBytes(fieldStream);
			return fieldStream.currentPos();
		}
	}
}
