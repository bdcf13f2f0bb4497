/*
 * Message 10243 is handled as an incoming team invitation. Parsing fills only messageTip, while
 * toBytes writes type then roleId and sends no tip.
 */
using System;

namespace Talnenia.Net
{
	[System.Serializable]
	public class TeamPromptResponse : Protocol
	{
		public byte type;
		public long roleId;
		public Message messageTip = new Message();//提示

		public override ushort MessageId()
		{			
			return 10243;
		}

		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeByte(type);
			stream.writeLong(roleId);
			return stream.toBytes();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			// The whole payload is read as one Message.
			messageTip.parserBytes(stream);
			return stream.currentPos ();
		}
	}
}
