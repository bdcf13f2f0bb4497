/*
 * Requests the reward list of a parent dungeon: toBytes writes the parentDid short and then the
 * type byte, and parseBytes reads them back in the same order and returns the position after them.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
	/// 副本奖励列表请求
	/// </summary>
	[System.Serializable]
    public class FBAwardListRequest : Protocol
	{
		//副本Id
		public short parentDid;
		public byte type = 1;

		public FBAwardListRequest()
		{}

		public override ushort MessageId()
		{
			return (ushort)ProtocolMessageEnum.MSG_MF_COMBAT;
		}

		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			stream.writeShort(parentDid);
			stream.writeByte(type);
			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
		    if (bytes == null) return 0;

		    FieldStream stream = new FieldStream(bytes, 0);
		    this.parentDid = stream.readShort();
		    this.type = stream.readByte();
		    return stream.currentPos();
		}
	}
}
