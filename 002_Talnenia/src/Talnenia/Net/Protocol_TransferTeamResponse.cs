/*
 * Server reply to a leadership transfer, message 10261. It is empty when sent, and when received
 * it carries one Message that TeamSystem shows as a prompt.
 */
using System;

namespace Talnenia.Net
{
	[System.Serializable]
	public class TransferTeamResponse : Protocol
	{
		public Message messageTip = new Message();//消息提示
		
		public override ushort MessageId()
		{			
			return 10261;
		}
		
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			return stream.toBytes();
		}
		
		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			FieldStream stream = new FieldStream (bytes, 0);
			messageTip.parserBytes(stream);
			return stream.currentPos ();
		}
	}
}
