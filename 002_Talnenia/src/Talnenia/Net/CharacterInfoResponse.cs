/*
 * Reply describing a character. parseBytes branches on Opt() and reads either the full profile or
 * a Message. The profile is read in a fixed order and ends with two count-prefixed item lists,
 * each entry parsed as ItemNetData and converted with GetItemBaseByType. toBytes writes no fields.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	public class CharacterInfoResponse : Protocol
	{
		public long roleID;

		public string rolePre = string.Empty;

		public string roleName = string.Empty;

		public byte prof;

		public int titleId;

		public int ability;

		public int vipLv;

		public int lv;

		public string factionName = string.Empty;

		public byte equipNum;

		public List<global::ItemBaseNetData> equip = new List<global::ItemBaseNetData>();

		public byte fashionNum;

		public List<global::ItemBaseNetData> fashion = new List<global::ItemBaseNetData>();

		public Message message;

		public CharacterInfoResponse()
		{
		}

		public override ushort MessageId()
		{
			return 4371;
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
				// Opt() 0 reads the profile and 1 reads only the message; any other value reads
				// nothing.
				switch (this.Opt())
				{
				case 0:
				{
					this.roleID = fieldStream.readLong();
					this.rolePre = fieldStream.readString();
					this.roleName = fieldStream.readString();
					this.prof = fieldStream.readByte();
					// lv is read before vipLv even though the fields are declared the other way
					// round; the read order, not the declaration order, must match the sender.
					this.lv = fieldStream.readInt();
					this.vipLv = fieldStream.readInt();
					this.factionName = fieldStream.readString();
					this.titleId = fieldStream.readInt();
					this.ability = fieldStream.readInt();
					this.equipNum = fieldStream.readByte();
					// Both lists are cleared before filling, so parsing again into the same
					// instance does not add to old entries. Each count is one byte, which caps a
					// list at 255 entries.
					this.equip.Clear();
					for (byte b = 0; b < this.equipNum; b += 1)
					{
						global::ItemNetData itemNetData = new global::ItemNetData();
						itemNetData.parserBytes(fieldStream);
						this.equip.Add(itemNetData.GetItemBaseByType());
					}
					this.fashionNum = fieldStream.readByte();
					this.fashion.Clear();
					for (byte b2 = 0; b2 < this.fashionNum; b2 += 1)
					{
						global::ItemNetData itemNetData2 = new global::ItemNetData();
						itemNetData2.parserBytes(fieldStream);
						this.fashion.Add(itemNetData2.GetItemBaseByType());
					}
					break;
				}
				case 1:
					this.message = new Message();
					this.message.parserBytes(fieldStream);
					break;
				}
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
