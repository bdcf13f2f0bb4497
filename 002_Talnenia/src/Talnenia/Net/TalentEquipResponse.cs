/*
 * Talent equip reply, message 5121, matched by SkillSystem's 5121 case. parseBytes reads only a
 * Message, which SkillSystem shows as a prompt; toBytes writes an empty body. Returns 0 when bytes
 * is null.
 */
using Talnenia.Net;
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talnenia.Net
{
	[Serializable]
	public class TalentEquipResponse : Protocol
    {
		public Message message;

		public TalentEquipResponse()
		{
		}

		public override ushort MessageId()
		{
			return 5121;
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
			this.message = new Message();
			this.message.parserBytes(fieldStream);
			return fieldStream.currentPos();
		}
	}
}
