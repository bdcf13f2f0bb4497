/*
 * Message is a parsed notice made of an int id, a byte count and that many strings.
 * EquipItemResponse reads a Message first and then, only on Success, a short pack index. Its
 * toBytes writes only messageCode, so encoding and parsing do not share a layout.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	public class Message : Parserable
	{
		public int id;
		public byte count;
		public string[] strParam;

		public Message() {}

		public Message(string _str, string[] _strParam)
		{
			// int.Parse throws a FormatException if the text is not a whole number.
			id = int.Parse(_str);
			strParam = _strParam;
		}
		
		public Message(int _id, params string[] _strParam)
		{
			id = _id;
			strParam = _strParam;
		}

		public override void parserBytes(FieldStream stream)
		{
			id = stream.readInt();
			count = stream.readByte();
			// The count is a byte, so a notice holds at most 255 strings; a count of 0 yields an
			// empty array.
			strParam = new string[count];
			for(int i = 0; i < strParam.Length; i++) 
			{
				strParam[i] = stream.readString();
			}
		}
		
		public override void toBytes(FieldStream stream)
		{
		}
	}
	
	//穿戴装备响应数据
	[Serializable]
	public class EquipItemResponse : Protocol
	{
		public short messageCode;
		public string msg;
		public Message message;
		public short packIndex;

		public EquipItemResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 4881;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs=new FieldStream();
			fs.writeShort(messageCode);
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
			{
				return 0;
			}
			
			FieldStream fs=new FieldStream(bytes);
			// A fresh Message is built on each parse, so an earlier result is replaced rather than
			// merged.
			message = new Message();
			message.parserBytes(fs);
			if(Success)
			{
				packIndex = fs.readShort();
			}
			
			return fs.currentPos();
		}
	}
}
