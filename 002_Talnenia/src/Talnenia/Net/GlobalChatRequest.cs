/*
 * Carries an outgoing chat message for CS_ChatMsg and writes or reads its fields in one fixed
 * order.
 */
using System;

namespace Talnenia.Net
{
    [Serializable]
    public class GlobalChatRequest : Protocol
    { 
        public byte chatType = (byte)chatTextType.isText;
        public string chatContent = string.Empty;
        public byte channel = (byte)ChannelType.CHANNEL_BATTLE;
        /// <summary>
        /// Written and read only when channel is CHANNEL_PERSONAL.
        /// </summary>
        public long acceptRoleId = -1;
        //是否含有表情
        public byte isContainFace = 0;
        //是否含有链接
        public byte isContainLink = 0;
        public GlobalChatRequest()
		{
		}

		public override ushort MessageId()
		{
			return (ushort)MsgID.CS_ChatMsg;
		}

		/// <summary>
		/// The layout is the channel byte, then the receiver's role ID as a long for the personal
		/// channel only, the chat type byte and the content string, then the link and face flag
		/// bytes only when the type is text. parseBytes must read in exactly this order.
		/// </summary>
		public override byte[] toBytes()
		{
			FieldStream buff = new FieldStream();
            buff.writeByte(channel);//频道
            if (channel == (byte)ChannelType.CHANNEL_PERSONAL)//私聊
            {
                buff.writeLong(acceptRoleId);//接收者的RoleID
            }
            buff.writeByte(chatType);
            buff.writeString(chatContent);//聊天内容
            if (chatType == (byte)chatTextType.isText)
            {
                buff.writeByte(isContainLink);
                buff.writeByte(isContainFace);
            }
			return buff.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			// A null buffer reads nothing and reports 0 bytes consumed.
			if (bytes == null)
			{
				return 0;
			}
			FieldStream buff = new FieldStream(bytes, 0);
            channel = buff.readByte();
            if (channel == (byte)ChannelType.CHANNEL_PERSONAL)
            {
                acceptRoleId = buff.readLong();
            }
            chatType = buff.readByte();
            chatContent = buff.readString();
            if (chatType == (byte)chatTextType.isText)
            {
                isContainLink = buff.readByte();
                isContainFace = buff.readByte();
            }
			return buff.currentPos();
		}
	}
}
