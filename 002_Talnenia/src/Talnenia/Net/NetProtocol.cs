/*
 * Defines the network messages for the touch menu and the team actions. Each is a Protocol
 * subclass that returns a fixed message id and converts itself to and from bytes through
 * FieldStream. Only TouchMenuRequest, KickTeamRequest and TeamApplyRequest write fields in
 * toBytes. The team responses hand the stream to a Message that parses a tip. Every parseBytes
 * returns 0 for a null array; otherwise it reads from the start of the array and returns the
 * stream position. Ids come in pairs where the response id is the request id plus one, for example
 * 10240 and 10241.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Talnenia.Net
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class TouchMenuRequest : Protocol
	{
		public byte touchFrom;

		public long roleId;

		public TouchMenuRequest()
		{
		}

		public override ushort MessageId()
		{
			return 4408;
		}

		/// <summary>
		/// Wire order is roleId as a long, then touchFrom as a byte, which is the reverse of the
		/// field declaration order; the receiver must read them in this order.
		/// </summary>
		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeLong(this.roleId);
			fieldStream.writeByte(this.touchFrom);
			return fieldStream.toBytes();
		}

		/// <summary>
		/// Reads no fields, so the result is the position of a fresh stream over the bytes.
		/// </summary>
		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			return fieldStream.currentPos();
		}
	}
	/// <summary>
	/// One touch-menu entry as decoded by TouchMenuResponse: a menu id and its status byte.
	/// </summary>
	public class NetMenuItem
	{
		public int menuId;

		public byte status;

		public NetMenuItem()
		{
		}

		public NetMenuItem(int menuId, byte status)
		{
			this.menuId = menuId;
			this.status = status;
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class TouchMenuResponse : Protocol
	{
		public string mRoleName;

		public long mRoleId;

		public byte touchFrom;

		/// <summary>
		/// Entry count, read as a single byte, so one response can hold at most 255 entries.
		/// </summary>
		public byte menuMum;

		/// <summary>
		/// Cleared and refilled on each parse, so a reused response object holds only the latest
		/// entries.
		/// </summary>
		public List<NetMenuItem> menList = new List<NetMenuItem>();

		public TouchMenuResponse()
		{
		}

		public override ushort MessageId()
		{
			return 4409;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		/// <summary>
		/// Read order: role id (long), role name (string), touchFrom (byte), entry count (byte),
		/// then an int menu id and a byte status for each entry. For example, a count of 2 reads
		/// two int/byte pairs and leaves two items in menList.
		/// </summary>
		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			this.mRoleId = fieldStream.readLong();
			this.mRoleName = fieldStream.readString();
			this.touchFrom = fieldStream.readByte();
			this.menList.Clear();
			this.menuMum = fieldStream.readByte();
			for (int i = 0; i < (int)this.menuMum; i++)
			{
				int menuId = fieldStream.readInt();
				byte status = fieldStream.readByte();
				NetMenuItem item = new NetMenuItem(menuId, status);
				this.menList.Add(item);
			}
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class AcceptTeamRequest : Protocol
	{
		public byte type;

		public long id;

		public AcceptTeamRequest()
		{
		}

		public override ushort MessageId()
		{
			return 10244;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class AcceptTeamResponse : Protocol
	{
		/// <summary>
		/// Created with the response. parseBytes lets it read its own fields from the shared
		/// stream.
		/// </summary>
		public Message messageTip = new Message();

		public AcceptTeamResponse()
		{
		}

		public override ushort MessageId()
		{
			return 10245;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			// The tip is the only content this response reads.
			this.messageTip.parserBytes(fieldStream);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class DisbandTeamRequest : Protocol
	{
		/// <summary>
		/// Has no fields; the message id alone identifies the request.
		/// </summary>
		public DisbandTeamRequest()
		{
		}

		public override ushort MessageId()
		{
			return 10256;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class DisbandTeamResponse : Protocol
	{
		public Message messageTip = new Message();

		public DisbandTeamResponse()
		{
		}

		public override ushort MessageId()
		{
			return 10257;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			// As with the other team responses, the whole read is the tip parsed from the stream.
			this.messageTip.parserBytes(fieldStream);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class KickTeamRequest : Protocol
	{
		public long id;

		public KickTeamRequest()
		{
		}

		public override ushort MessageId()
		{
			return 10248;
		}

		/// <summary>
		/// Sends the target id as one long, and parseBytes reads the same long back, so both
		/// directions share this layout.
		/// </summary>
		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeLong(this.id);
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			this.id = fieldStream.readLong();
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class KickTeamResponse : Protocol
	{
		public Message messageTip = new Message();

		public KickTeamResponse()
		{
		}

		public override ushort MessageId()
		{
			return 10249;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			// The tip is parsed from the same stream, and the stream position after it is the
			// result.
			this.messageTip.parserBytes(fieldStream);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class QuitTeamRequest : Protocol
	{
		/// <summary>
		/// Has no fields; the message id alone identifies the request.
		/// </summary>
		public QuitTeamRequest()
		{
		}

		public override ushort MessageId()
		{
			return 10258;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class QuitTeamResponse : Protocol
	{
		public Message messageTip = new Message();

		public QuitTeamResponse()
		{
		}

		public override ushort MessageId()
		{
			return 10259;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			// Only the tip is read; the position after it is returned.
			this.messageTip.parserBytes(fieldStream);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class RefusalTeamRequest : Protocol
	{
		public byte type;

		public long id;

		public RefusalTeamRequest()
		{
		}

		public override ushort MessageId()
		{
			return 10246;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class RefusalTeamResponse : Protocol
	{
		public Message messageTip = new Message();

		public RefusalTeamResponse()
		{
		}

		public override ushort MessageId()
		{
			return 10247;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			// Parses the tip from the stream and returns the position that follows it.
			this.messageTip.parserBytes(fieldStream);
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class TeamApplyRequest : Protocol
	{
		public long id;

		public TeamApplyRequest()
		{
		}

		public override ushort MessageId()
		{
			return 10240;
		}

		/// <summary>
		/// Carries the target id as a single long, and parseBytes reads that same long back.
		/// </summary>
		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			fieldStream.writeLong(this.id);
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			this.id = fieldStream.readLong();
			return fieldStream.currentPos();
		}
	}
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[Serializable]
	public class TeamApplyResponse : Protocol
	{
		public Message messageTip = new Message();

		public TeamApplyResponse()
		{
		}

		public override ushort MessageId()
		{
			return 10241;
		}

		public override byte[] toBytes()
		{
			FieldStream fieldStream = new FieldStream();
			return fieldStream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
			if (bytes == null)
			{
				return 0;
			}
			FieldStream fieldStream = new FieldStream(bytes, 0);
			// Only the tip is read; the stream position after it is the return value.
			this.messageTip.parserBytes(fieldStream);
			return fieldStream.currentPos();
		}
	}
}
