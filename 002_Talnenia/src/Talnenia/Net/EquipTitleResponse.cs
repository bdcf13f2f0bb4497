/*
 * Reply that begins with a Message; the type byte and the two title ids follow only when
 * base.Success is true. toBytes writes no fields.
 */
using System;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
	[Serializable]
	public class EquipTitleResponse : Protocol
	{
		public byte type;

		public int id;

		public int hightId;

		public Message message;

		public EquipTitleResponse()
		{
		}

		public override ushort MessageId()
		{
			return 4405;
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
				this.message = new Message();
				this.message.parserBytes(fieldStream);
				// When Success is false, the payload fields keep their previous values and the
				// returned position stops after the message.
				if (base.Success)
				{
					this.type = fieldStream.readByte();
					this.id = fieldStream.readInt();
					this.hightId = fieldStream.readInt();
				}
				result = fieldStream.currentPos();
			}
			return result;
		}
	}
}
