/*
 * Requests the details of one child dungeon: toBytes writes the did int and then the type byte,
 * and parseBytes reads them back in the same order from the buffer start and returns the position
 * after them.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
	///小副本界面请求
	/// </summary>
    [System.Serializable]
    public class FBDescriptionRequest : Protocol
	{
        /// <summary>
        /// 小副本ID
        /// </summary>
		public int did;
        /// <summary>
        /// 类型
        /// </summary>
        public byte type = 1;

		public FBDescriptionRequest()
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
