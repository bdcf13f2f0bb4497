/*
 * Request to enter a child dungeon: toBytes writes the did int and then the type byte, and
 * parseBytes reads them back in that order from the buffer start and returns the position after
 * them.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
	/// 进入副本请求
	/// </summary>
	[System.Serializable]
    public class EnterFBRequest : Protocol
	{

		//小副本Id
		public int did;
		public byte type = 1;

		public EnterFBRequest()
		{}

		public override ushort MessageId()
		{
			return (ushort)ProtocolMessageEnum.MSG_MF_COMBAT;
		}

		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeInt(did);
			stream.writeByte(type);
			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
		    if (bytes == null) return 0;

		    FieldStream stream = new FieldStream(bytes, 0);
		    this.did = stream.readInt();
		    this.type = stream.readByte();
		    return stream.currentPos();
		}
	}
}
