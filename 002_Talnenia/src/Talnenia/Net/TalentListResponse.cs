/*
 * Talent list reply, message 5127: a one-byte count followed by that many entries, each an int id
 * and a byte state. SkillSystem turns talentList into an id-to-state dictionary for the player's
 * skill data. TalentInfo only reads; its toBytes writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talnenia.Net
{
	public class TalentInfo : Parserable
	{
		public int id;

		public byte state;

		public override void parserBytes(FieldStream stream)
		{
			this.id = stream.readInt();
			this.state = stream.readByte();
		}

		public override void toBytes(FieldStream stream)
		{
		}
	}

	[Serializable]
	public class TalentListResponse : Protocol
	{
		public List<TalentInfo> talentList = new List<TalentInfo>();

		public TalentListResponse()
		{
		}

		public override ushort MessageId()
		{
			return 5127;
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
			// The count is a byte, so one reply holds at most 255 entries; a count of 2 means two
			// id-and-state pairs follow.
			byte b = fieldStream.readByte();
			for (int i = 0; i < (int)b; i++)
			{
				TalentInfo talentInfo = new TalentInfo();
				talentInfo.parserBytes(fieldStream);
				this.talentList.Add(talentInfo);
			}
			return fieldStream.currentPos();
		}
	}
}
