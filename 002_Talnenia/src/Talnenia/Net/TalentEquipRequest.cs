/*
 * Talent equip request, message 5120, whose body is the talent id as an int followed by the state
 * byte. SkillSystem sends it with state 1, and the reply arrives as 5121. parseBytes reads no
 * fields.
 */
using Talnenia.Net;
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talnenia.Net
{
	[Serializable]
	public class TalentEquipRequest : Protocol
    {
		public int talentId;

		public byte state;

		public TalentEquipRequest()
		{
		}

		public override ushort MessageId()
		{
			return 5120;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeInt(this.talentId);
			fieldStream.writeByte(this.state);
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
