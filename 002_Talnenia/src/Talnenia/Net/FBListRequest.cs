/*
 * Requests the dungeon list: toBytes writes defaultId, type, isSelectTouch and gatewayId in that
 * order, and parseBytes reads the same four fields back in that order and returns the stream
 * position after them.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
	/// 请求副本列表
	/// </summary>
    [System.Serializable]
    public class FBListRequest : Protocol
	{
        public short defaultId;//请求最小vip对应的副本id
		public byte type = 1;
        public byte isSelectTouch;//0是第二个tab，1第一个tab
        public int gatewayId;//当前的关卡id

		public FBListRequest()
		{}

		public override ushort MessageId()
		{
			return (ushort)ProtocolMessageEnum.MSG_MF_COMBAT;
		}

		/// <summary>
		/// The order of these writes is the wire layout; reordering them changes what the receiver
		/// reads.
		/// </summary>
		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
            stream.writeShort(this.defaultId);
			stream.writeByte(type);
			stream.writeByte(isSelectTouch);
			stream.writeInt(gatewayId);
			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
		    if (bytes == null) return 0;

		    FieldStream stream = new FieldStream(bytes, 0);
            this.defaultId = stream.readShort();
		    this.type = stream.readByte();
			this.isSelectTouch = stream.readByte();
			this.gatewayId = stream.readInt();
		    return stream.currentPos();
		}
	}
}
