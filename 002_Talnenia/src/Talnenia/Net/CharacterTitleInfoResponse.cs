/*
 * Details of one title: name, icon, quality, a count-prefixed list of Prop entries, a state byte,
 * and a condition string present only for one state. toBytes and parseBytes use the same field
 * order, so each can read what the other writes. MessageId returns 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class CharacterTitleInfoResponse : Protocol
	{
		public string name;

		public string icon;

		public byte quality;

		public byte propCount;

		public List<Prop> propList = new List<Prop>();

		public byte state;

		public string cond;

		public CharacterTitleInfoResponse()
		{
		}

		public override ushort MessageId()
		{
			return 0;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeString(this.name);
			fieldStream.writeString(this.icon);
			fieldStream.writeByte(this.quality);
			fieldStream.writeByte(this.propCount);
			// propCount drives the loop, so propList must hold at least that many entries or
			// indexing throws.
			for (int i = 0; i < (int)this.propCount; i++)
			{
				this.propList[i].toBytes(fieldStream);
			}
			fieldStream.writeByte(this.state);
			// cond is written only when state is 1, and parseBytes reads it under the same
			// condition.
			if (this.state == 1)
			{
				fieldStream.writeString(this.cond);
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
				this.name = fieldStream.readString();
				this.icon = fieldStream.readString();
				this.quality = fieldStream.readByte();
				this.propCount = fieldStream.readByte();
				// Each prop reads itself from the shared stream, so the state byte is read only
				// after all propCount entries.
				for (int i = 0; i < (int)this.propCount; i++)
				{
					Prop prop = new Prop();
					prop.parserBytes(fieldStream);
					this.propList.Add(prop);
				}
				this.state = fieldStream.readByte();
				if (this.state == 1)
				{
					this.cond = fieldStream.readString();
				}
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
