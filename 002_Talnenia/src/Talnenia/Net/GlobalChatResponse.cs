/*
 * Carries a chat message sent by the server. Under operation SSend it holds the sender's ID, name
 * and VIP value, the chat type, the content and the channel; under SMessage it holds a Message
 * instead. toBytes and parseBytes use the same field order for each operation, and any other
 * operation writes or reads nothing.
 */
namespace Talnenia.Net
{
    public class GlobalChatResponse : Protocol
    {

        //发送者ID
        public long roleId;
        //发送者姓名
        public string rolename = string.Empty;
        //厢堂
        public int vip;  
        //发送文字类型
        public byte chatType = (byte)chatTextType.isText;
        //内容
        public string chatContent = string.Empty;
        public byte channel = (byte)ChannelType.CHANNEL_BATTLE;
        /// <summary>
        /// Null until parseBytes handles an SMessage operation; toBytes under SMessage needs it to
        /// be set.
        /// </summary>
        public Message message;
        public GlobalChatResponse()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)MsgID.SC_ChatMsg;
        }

        public override byte[] toBytes()
        {
            FieldStream buff = new FieldStream();
            switch (Opt())
            { 
                case (int)OptType.SSend:
                    buff.writeLong(roleId);
                    buff.writeString(rolename);
                    buff.writeInt(vip);
                    buff.writeByte(chatType);
                    buff.writeString(chatContent);
                    buff.writeByte(channel);
                    break;
                case (int)OptType.SMessage:
                    message.toBytes(buff);
                    break;
            
            }
            return buff.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }
            FieldStream buff = new FieldStream(bytes, 0);
            switch (Opt())
            {
                case (int)OptType.SSend:
                    this.roleId = buff.readLong();
                    this.rolename = buff.readString();
                    this.vip = buff.readInt();
                    this.chatType = buff.readByte();
                    this.chatContent = buff.readString();
                    this.channel = buff.readByte();
                    break;
                case (int)OptType.SMessage:
                    this.message = new Message();
                    this.message.parserBytes(buff);
                    global::Debuger.Log("id:" + message.id);
                    global::Debuger.Log("count:" + message.count);
                    foreach (string str in this.message.strParam)
                    {
                        global::Debuger.Log("strParam:" + str);
                    }
                    break;

            }

           
            // Returns the position after the last field read, counted from offset 0 of bytes; a
            // null buffer returned 0 above.
            return buff.currentPos();
        }
	}
}
