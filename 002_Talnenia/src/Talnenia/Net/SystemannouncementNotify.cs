/*
 * Server announcement packet, message id 8195. parseBytes fills only the fields that belong to the
 * packet's option code. toBytes writes no fields.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
    /// 系统通知
    /// </summary>
[Serializable]
        public class SystemannouncementNotify : Protocol
        {
    	
    		/// <summary>
        	/// GM公告内容opt2（string）
        	/// </summary>
        	public string messageContent;
    		
    		/// <summary>
        	/// 播放逻辑opt2（int）
        	/// </summary>
        	public int	showOrder;
    		
    		/// <summary>
        	/// 单次轮次opt2（short）
        	/// </summary>
        	public short	rollNumberOnce;
    		
    		/// <summary>
        	/// 发送时间opt1,2,3,4（long）
        	/// </summary>
        	public long	sendTime;
    		
    		/// <summary>
        	/// 角色Id opt4（long）
        	/// </summary>
        	public long	roleId;
    		
    		/// <summary>
        	/// 消息opt1,3,4（Message）
        	/// </summary>
        	public Message message = new Message();
    

        public SystemannouncementNotify(){}

        public override ushort MessageId()
        {
            // AnnounceSystem.HandleOnRecvData switches on this id to route the packet.
            return 8195;
        }


        /// <summary>
        /// 序列化
        /// </summary>

        public override byte[] toBytes()
        {
            // No field is written to the stream before its bytes are returned.
            FieldStream stream = new FieldStream();
            
            //以下字段为空非空类型0值初始化且不参与序列化 
	    //Opt
	    //messageContent
	    //showOrder
	    //rollNumberOnce
	    //sendTime
	    //roleId
	    //message
    		return stream.toBytes();
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        public override int parseBytes(byte[] bytes, int begin)
        {


            // A null buffer reads nothing and reports 0.
            if (bytes == null)
            {
                return 0;
            }
            
            // Reading starts at offset 0 of the buffer, and the returned position counts from
            // there.
            FieldStream stream = new FieldStream(bytes, 0);

            // The read order for each option must match the sender's layout. Option 4 reads roleId
            // before sendTime. An unknown option reads nothing and returns the starting position.
            switch(Opt())
            {
        	case 1: 
				message.parserBytes(stream);
				sendTime = stream.readLong();
				break;
			case 2: 
				messageContent = stream.readString();
				showOrder = stream.readInt();
				rollNumberOnce = stream.readShort();
				sendTime = stream.readLong();
				break;
			case 3: 
				message.parserBytes(stream);
				sendTime = stream.readLong();
				break;
			case 4: 
				message.parserBytes(stream);
				roleId = stream.readLong();
				sendTime = stream.readLong();
				break;
        }
            return stream.currentPos();
        }

    }
}
