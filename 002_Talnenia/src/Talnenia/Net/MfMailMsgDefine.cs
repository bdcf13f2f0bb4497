/*
 * Defines the mail protocol messages as request/response pairs whose MessageId values are
 * consecutive, with an even request id followed by the odd response id (8706 and 8707 for the mail
 * list). Protocol classes write fields into a FieldStream in toBytes and read them back in
 * parseBytes, which returns 0 for null input and otherwise the stream position reached.
 * MailListResponse parses its MailInfo entries inline, and the text of prompt-based mail is
 * resolved from ids through HerosPrompt.TryGetStr. Most responses carry only a Message result.
 */
namespace Talnenia.Net
{
	using System;
	using System.Collections.Generic;
	
	// request mail list
	[Serializable]
	public class MailListRequest : Protocol
	{
		public MailListRequest()
		{
		}
		
		
	
		public override ushort MessageId()
		{
			return 8706;
		}
	
		/// <summary>
		/// The body is empty: the message id alone requests the list, so toBytes yields an empty
		/// FieldStream payload.
		/// </summary>
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			return s.toBytes();
		}
	
		/// <summary>
		/// Each parseBytes here opens the stream at offset 0 and never reads begin; null input
		/// returns 0 without parsing.
		/// </summary>
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
		
			return s.currentPos();
		}
	
	}
	
	// response mail list
	[Serializable]
    public class MailInfo : Parserable
    {
        public long mailId;
        public byte type;
        public byte readFlag;
        public string time;
        public string sender;
        public string topic;
        /// <summary>
        /// The fixed head is a long id, a byte type, a byte readFlag and a string time. For type 2,
        /// sender and topic arrive as prompt ids that are resolved locally; any other type sends
        /// them as literal strings. Example type 2 tail: int sender id, int topic id, byte 2, then
        /// two strings that fill the topic's parameters.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
          
            mailId = stream.readLong();
            type = stream.readByte();
            readFlag = stream.readByte();
            time = stream.readString();
            if (type == 2)
            {
                int id = stream.readInt();
                HerosPrompt.TryGetStr(new Message(id, null), out sender);
                id = stream.readInt();
                byte paramcount = stream.readByte();
                // paramcount is an unsigned byte, so there are at most 255 parameters; zero gives
                // an empty array.
                string[] param = new string[paramcount];
                for(int i=0;i<paramcount;i++)
                    param[i] = (stream.readString());
                HerosPrompt.TryGetStr(new Message(id,param), out topic);
            }
            else
            {
                sender = stream.readString();
                topic = (stream.readString());
            }
           
        }
        public override void toBytes(FieldStream stream)
        {
           
        }

    }
	[Serializable]
	public class MailListResponse : Protocol
	{
        /// <summary>
        /// size is the entry count written ahead of the entries; toBytes indexes mailInfo up to
        /// size, so size must not exceed mailInfo.Count.
        /// </summary>
        public short size;
        public List<MailInfo> mailInfo = new List<MailInfo>();
		public MailListResponse()
		{
		}
		
	
		public override ushort MessageId()
		{
			return 8707;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			s.writeShort(size);
			for (short i = 0; i < size; i++)
			{
				mailInfo[i].toBytes(s);
			}
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

            // Clearing first makes parsing into a reused instance replace the entries rather than
            // append to them. A size of zero or less yields an empty list.
            mailInfo.Clear();
			FieldStream s = new FieldStream(bytes,0);
			size = s.readShort();
			for (short i = 0; i < size; i++)
			{
                MailInfo info = new MailInfo();
                info.parserBytes(s);
                mailInfo.Add(info);
			}
			return s.currentPos();
		}
	
	}
	// new mail 
	[Serializable]
	public class NewMailRequest : Protocol
	{
		public NewMailRequest()
		{
		}
		
		
	
		public override ushort MessageId()
		{
			return 8704;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
		
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
		
			return s.currentPos();
		}
	
	}
	
	[Serializable]
	public class NewMailResponse : Protocol
	{
		/// <summary>
		/// Count of new mails reported by the server, carried as a short.
		/// </summary>
		public short mailNum;
		public NewMailResponse()
		{
		}
		
		
	
		public override ushort MessageId()
		{
			return 8705;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			s.writeShort(mailNum);

			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
			mailNum = s.readShort();

			return s.currentPos();
		}
	
	}
	
	// read mail
	[Serializable]
	public class ReadMailRequest : Protocol
	{
		/// <summary>
		/// The long id of the mail to open, the same id MailInfo carries.
		/// </summary>
		public long mailId;
		public ReadMailRequest()
		{
		}
		
	
		public override ushort MessageId()
		{
			return 8708;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
            s.writeLong(mailId);
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
            mailId = s.readLong();
			return s.currentPos();
		}
	
	}
	
	[Serializable]
	public class ReadMailResponse : Protocol
	{
		public byte type;
		//邮件发件人
		public string sender;
		//邮件主题
		public string topic;
		public string[] topicParam;
		//邮件内容
		public string content;
		public string[] contentParam;
		public byte haveReceive;
		public byte itemCount;
		public string icon;
        public Message message;
        public List<ItemBaseNetData> rewardItem = new List<ItemBaseNetData>();
		public ReadMailResponse()
		{
		}
	
		public override ushort MessageId()
		{
			return 8709;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			return s.toBytes();
		}
	
		/// <summary>
		/// The layout depends on Success from the Protocol base. On success a type byte picks one
		/// of three layouts; otherwise only a Message result follows. A type other than 1, 2 or 3
		/// reads nothing after the type byte and leaves the text fields as they were.
		/// </summary>
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

            // Cleared before parsing so rewards from an earlier parse of this instance do not
            // remain.
            rewardItem.Clear();
			FieldStream s = new FieldStream(bytes,0);
            if (this.Success)
            {
                type = s.readByte();
                switch (type)
                {
                    // Type 1: plain sender, topic and content strings with no reward section.
                    case 1:
                        sender = (s.readString());
                        topic = (s.readString());
                        content = (s.readString());
                        break;
                    // Type 2: ids are resolved through HerosPrompt, the topic and the content each
                    // take their own parameter list, and rewards follow. Example: topicId,
                    // contentId, byte 1 with one topic parameter string, byte 0 for no content
                    // parameters, then the reward count byte.
                    case 2:
                        int senderId = s.readInt();
                        HerosPrompt.TryGetStr(new Message(senderId, null), out sender);
                        int topicId = s.readInt();
                        int contentId = s.readInt();
                        byte paramCount = s.readByte();
                        string[] param = new string[paramCount];
                        for (int i = 0; i < paramCount; i++)
                            param[i] = (s.readString());
                        HerosPrompt.TryGetStr(new Message(topicId, param), out topic);

                        paramCount = s.readByte();
                        param = new string[paramCount];
                        for (int i = 0; i < paramCount; i++)
                            param[i] = (s.readString());
                        HerosPrompt.TryGetStr(new Message(contentId, param), out content);
                        byte count = s.readByte();
                       
                        // Each reward is parsed as ItemNetData and converted with
                        // GetItemBaseByType before it is stored.
                        for (int i = 0; i < count; i++)
                        {
                            ItemNetData netData = new ItemNetData();
                            netData.parserBytes(s);
                            rewardItem.Add(netData.GetItemBaseByType());
                        }
                        haveReceive = s.readByte();
                        // The icon string is present on the wire only when haveReceive exceeds 1;
                        // values 0 and 1 end the payload here.
                        if (haveReceive > 1)
                            icon = (s.readString());
                        break;
                    // Type 3: literal strings as in type 1, plus the same reward and haveReceive
                    // tail as type 2. count is declared in the type 2 section, and assigning it
                    // here compiles because all switch sections share one scope.
                    case 3:
                        sender = (s.readString());
                        topic = (s.readString());
                        content = (s.readString());
                        count = s.readByte();
                        
                        for (int i = 0; i < count; i++)
                        {
                            ItemNetData netData = new ItemNetData();
                            netData.parserBytes(s);
                            rewardItem.Add(netData.GetItemBaseByType());
                        }
                        haveReceive = s.readByte();
                        if (haveReceive > 1)
                            icon = (s.readString());
                        break;

                }
            }
            else
            {
                // On failure the payload holds only a Message describing the result, in place of
                // mail data.
                message = new Message();
                message.parserBytes(s);
            }
			return s.currentPos();
		}
	
	}

	
	// receive item
	[Serializable]
	public class ReceiveItemRequest : Protocol
	{
		public long mailId;
        /// <summary>
        /// Written as one byte after mailId; parseBytes reads back only mailId.
        /// </summary>
        public byte isDelete;
        
		public ReceiveItemRequest()
		{
		}
	
		public override ushort MessageId()
		{
			return 8710;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
            s.writeLong(mailId);
            s.writeByte(isDelete);
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;
			FieldStream s = new FieldStream(bytes,0);
            mailId = s.readLong();
			return s.currentPos();
		}	
	}
	
	[Serializable]
	public class ReceiveItemResponse : Protocol
	{
		public Message message;
		public ReceiveItemResponse()
		{
		}
	
		public override ushort MessageId()
		{
			return 8711;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
			// The reply to a reward claim is only a Message result.
			message = new Message();
			message.parserBytes(s);
			return s.currentPos();
		}
	
	}
	
	// delete mail
	[Serializable]
	public class DeleteMailRequest : Protocol
	{
		public long mailId;
		public DeleteMailRequest()
		{
		}
		
	
		public override ushort MessageId()
		{
			return 8720;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			// The mail to delete is identified only by its long id.
			s.writeLong(mailId);
		
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
			mailId = s.readLong();

			return s.currentPos();
		}
	
	}
	
	[Serializable]
	public class DeleteMailResponse : Protocol
	{
		public Message message;
		public DeleteMailResponse()
		{
		}
		
	
		public override ushort MessageId()
		{
			return 8721;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
            message = new Message();
            message.parserBytes(s);
			return s.currentPos();
		}
	
	}
	
	//send mail
	[Serializable]
	public class SendMailRequest : Protocol
	{
		public string recipients;
		public string topic;
		public string content;
		public SendMailRequest()
		{
		}
		
	
		public override ushort MessageId()
		{
			return 8722;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			// The three strings are written in this order and read back in the same order by
			// parseBytes, so the order is the wire format.
			s.writeString(recipients);
			s.writeString(topic);
			s.writeString(content);
		
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
			recipients =(s.readString());
			topic =(s.readString());
			content =(s.readString());

			return s.currentPos();
		}
	
	}
	
	[Serializable]
	public class SendMailResponse : Protocol
	{
		public Message message;

		public SendMailResponse()
		{
		}
		
		
	
		public override ushort MessageId()
		{
			return 8723;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
			message = new Message();
			message.parserBytes(s);
			return s.currentPos();
		}
	
	}
    
     // recv all mail item
	[Serializable]
	public class ReceiveAllItemRequest : Protocol
	{
		public ReceiveAllItemRequest()
		{
		}
		
		
	
		public override ushort MessageId()
		{
			return 8724;
		}
	
		/// <summary>
		/// Empty payload; the message id alone carries the request.
		/// </summary>
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
		
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
		
			return s.currentPos();
		}
	
	}
	
	
	[Serializable]
	public class ReceiveAllItemResponse : Protocol
	{
		public Message message;
		public ReceiveAllItemResponse()
		{
		}
		
		
	
		public override ushort MessageId()
		{
			return 8725;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
			message = new Message();
			message.parserBytes(s);
			return s.currentPos();
		}
	
	}
    /// <summary>
    /// Takes no parameters and sends an empty payload; its response, like the other action replies,
    /// holds only a Message.
    /// </summary>
    [Serializable]
	public class DeleteAllMailRequest : Protocol
	{
		public DeleteAllMailRequest()
		{
		}
		
		
	
		public override ushort MessageId()
		{
			return 8726;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
		
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
		
			return s.currentPos();
		}
	
	}
	
	
	[Serializable]
	public class DeleteAllMailResponse : Protocol
	{
		public Message message;
		public DeleteAllMailResponse()
		{
		}
		
		
	
		public override ushort MessageId()
		{
			return 8727;
		}
	
		public override byte[] toBytes()
		{
			FieldStream s = new FieldStream();
			return s.toBytes();
		}
	
		public override int parseBytes(byte[] bytes, int begin)
		{
			if(bytes == null) return 0;

			FieldStream s = new FieldStream(bytes,0);
			message = new Message();
			message.parserBytes(s);
			return s.currentPos();
		}
	
	}
}
