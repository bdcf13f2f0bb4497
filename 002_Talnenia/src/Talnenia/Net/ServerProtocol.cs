/*
 * Message classes for login-phase traffic. Each Protocol subclass reports its message id, writes
 * its fields to a FieldStream in toBytes, and reads them back in parseBytes in the same order.
 * parseBytes returns the stream's position after reading, and a null buffer yields 0. ServerInfo
 * is a Parserable record read and written inside other streams, and ServerListResponse holds the
 * three server lists that the server panel reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talnenia.Net
{
	/**
	<server protocol>
		Message := MessageCode MessageParams
		MessageCode := ShortInt
		MessageParams := varint | Strings | Byte | NULL
		 
	*/
	/**
	<client protocol>
		Packet := MessageType MessageLength MesasgeValue
		MessageType := ShortInt
		MessageLength := 32bit_Integer
		MesasgeValue := BYTES
	*/



	[Serializable]
	public class DisconnectNotify : Protocol
	{
		public const ushort Id = 20001;

		public DisconnectNotify ()
		{
		}

		public override ushort MessageId ()
		{
			return DisconnectNotify.Id;
		}

		public override byte[] toBytes ()
		{
			FieldStream stream = new FieldStream ();
			return stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			
			FieldStream stream = new FieldStream (bytes, 0);
			return stream.currentPos ();
		}
	}

	[Serializable]
	public class QuitGameNotify : Protocol
	{
		public Message message;
		public QuitGameNotify ()
		{
		}

		public override ushort MessageId ()
		{
			return 4133;
		}

		public override byte[] toBytes ()
		{
			// No body is serialised for this message; toBytes returns null rather than an empty
			// array.
			return null;
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			
			FieldStream stream = new FieldStream (bytes, 0);
			// The Message body is read only when the inherited Success flag is set; otherwise
			// message stays null.
			if (Success) {
				message = new Message();
				message.parserBytes (stream);
			}
			return stream.currentPos ();
		}
	}

	[Serializable]
	public class ServerInfo : Parserable
	{
		public int id;
		public string name;
		public byte state;
		
		public ServerInfo ()
		{
		}

		/// <summary>
		/// Reads id, name and state in the same order toBytes writes them; changing one side alone
		/// shifts every later field.
		/// </summary>
		public override void parserBytes (FieldStream stream)
		{
			id = stream.readInt();
			name = stream.readString();
			state = stream.readByte ();
		}

		public override void toBytes (FieldStream stream)
		{
			stream.writeInt (id);
			stream.writeString (name);
			stream.writeByte(state);
		}
	}

	[Serializable]
	public class ServerListResponse{
		/// <summary>
		/// All three lists start empty, so a response that never fills one still has a zero Count
		/// rather than null.
		/// </summary>
		public List<ServerInfo> visitedServerList = new List<ServerInfo>();
		public List<ServerInfo> allServerList = new List<ServerInfo>();
		public List<ServerInfo> RecommendServer = new List<ServerInfo>();

	}

	// 验证（登陆服版本新增协议）
	//====================================================
	[Serializable]
	public class AccountVerifyRequest : Protocol
	{
		// 此设备的激活码
		public string activateCode = string.Empty;
		// 登陆服务器的账号 === 登陆服务器的账户ID
		public string account = string.Empty;
		//SDK 的 channel
		public int channel;
		//UI界面的账号  登陆服务器的账户ID=SDK的appChannel-UI界面的账号
	


		public AccountVerifyRequest ()
		{
		}

		public override ushort MessageId ()
		{
			return 4130;
		}

		public override byte[] toBytes ()
		{
			// The field order here must match parseBytes: activateCode, account, then the int
			// channel.
			FieldStream stream = new FieldStream ();
			stream.writeString (activateCode);
			stream.writeString (account);
			stream.writeInt(channel);//发送SDK的渠道
			return stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			
			FieldStream stream = new FieldStream (bytes, 0);
			activateCode = stream.readString ();
			account = stream.readString ();
			channel = stream.readInt();
				
			return stream.currentPos ();
		}
	}

	[Serializable]
	public class AccountVerifyResponse : Protocol
	{
		public Message message;
		
		public AccountVerifyResponse ()
		{
		}
		
		public override ushort MessageId ()
		{
			return 4131;
		}
		
		public override byte[] toBytes ()
		{
			FieldStream stream = new FieldStream ();
			return stream.toBytes ();
		}
		
		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			
			FieldStream stream = new FieldStream (bytes, 0);
			// Opt() selects the body layout: 0 carries nothing more, 1 carries a Message, and any
			// other value leaves message unset.
			switch (Opt()) {
				case 0://成功
                    break;
				case 1://失败
                    message = new Message();
	                 message.parserBytes (stream);
                    break;
			}
			return stream.currentPos ();
		}
	}

	/**
 * 玩家注册协议
 */
	// 创建角色信息
	//====================================================
	[Serializable]
	public class CreateCharacterRequest : Protocol
	{
		// 角色名
		public string name;
		// 职业类型
		public byte prof;
		
		public CreateCharacterRequest ()
		{
		}

		public override ushort MessageId ()
		{
			return 4114;
		}

		public override byte[] toBytes ()
		{
			FieldStream stream = new FieldStream ();
			stream.writeString (name);
			stream.writeByte (prof);
			return stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			
			// Reads name then prof, mirroring the write order in toBytes.
			FieldStream stream = new FieldStream (bytes, 0);
			name = stream.readString ();
			prof = stream.readByte ();
				
			return stream.currentPos ();
		}
	}

	[Serializable]
	public class CreateCharacterResponse : Protocol
	{
		public Message message;
		
		public CreateCharacterResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 4115;
		}

		public override byte[] toBytes ()
		{
			FieldStream stream = new FieldStream ();
			return stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			
			FieldStream stream = new FieldStream (bytes, 0);
			// Unlike the verify response, the Message body here is read unconditionally, replacing
			// any earlier value.
			message = new Message();
			message.parserBytes (stream);
			return stream.currentPos ();
		}
	}

	// 随机名字
	//====================================================
	[Serializable]
	public class RandomNameRequest : Protocol
	{
		public RandomNameRequest ()
		{
		}

		public override ushort MessageId ()
		{
			return 4116;
		}

		public override byte[] toBytes ()
		{
			// The request has no fields, so only an empty stream is serialised.
			FieldStream stream = new FieldStream ();
			return stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			
			FieldStream stream = new FieldStream (bytes, 0);
			return stream.currentPos ();
		}
	}

	[Serializable]
	public class RandomNameResponse : Protocol
	{
		public string name;
		
		public RandomNameResponse ()
		{
		}

		public override ushort MessageId ()
		{
			return 4117;
		}

		public override byte[] toBytes ()
		{
			FieldStream stream = new FieldStream ();
			stream.writeString (name);
			return stream.toBytes ();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			if (bytes == null) {
				return 0;
			}
			
			FieldStream stream = new FieldStream (bytes, 0);
			name = stream.readString ();
			return stream.currentPos ();
		}
	}
}
