/*
 * Reply to an enter-dungeon request whose fields depend on Opt(). A plain reply carries the price.
 * Error replies carry an error code, sometimes with a parameter string, and parseBytes turns these
 * into display text in error.
 */
using System;

namespace Talnenia.Net
{
    /// <summary>
	/// 进入副本返回
	/// </summary>
    [System.Serializable]
    public class EnterFBResponse : Protocol
	{
        //脏字
        public string error;
        private short errorCode;
        private string messageParam;
        //副本价格
        public short price;

		public EnterFBResponse()
		{}

		public override ushort MessageId()
		{
			return (ushort)ProtocolMessageEnum.MSG_MF_COMBAT;
		}

		public override byte[] toBytes()
		{
			FieldStream stream = new FieldStream();
			// Writes the same per-Opt fields that parseBytes reads, but not the derived error
			// text.
			switch(Opt())
			{
			case (int)ProtocolMessageOpt.MSG_RESPONSE:
				stream.writeShort(this.price);
				break;
			case (int)ProtocolMessageOpt.MSG_ERROR:
			case (int)ProtocolMessageOpt.MSG_DIRTY_RESPONSE:
				stream.writeShort(this.errorCode);
				break;
			case (int)ProtocolMessageOpt.MSG_ERROR_FORMAT_PARAM:
			case (int)ProtocolMessageOpt.MSG_DIRTY_FORMAT_PARAM_RESPONSE:
				stream.writeShort(this.errorCode);
				stream.writeString(this.messageParam);
				break;
			}
			return stream.toBytes();
		}

		public override int parseBytes(byte[] bytes, int begin)
		{
		    if (bytes == null) return 0;

		    FieldStream stream = new FieldStream(bytes, 0);
		    // Example: for an error with a format parameter, the short code and the string are
		    // read, and HerosComAny builds the text from them with '|' as the separator. Opt
		    // values outside these cases read nothing.
		    switch(Opt())
		    {
		        case (int)ProtocolMessageOpt.MSG_RESPONSE:
		            this.price = stream.readShort();
		            break;
		        case (int)ProtocolMessageOpt.MSG_ERROR:
		        case (int)ProtocolMessageOpt.MSG_DIRTY_RESPONSE:
		            this.errorCode = stream.readShort();
		            this.error = HerosComAny.ComCode(this.errorCode);
		            break;
		        case (int)ProtocolMessageOpt.MSG_ERROR_FORMAT_PARAM:
		        case (int)ProtocolMessageOpt.MSG_DIRTY_FORMAT_PARAM_RESPONSE:
		            this.errorCode = stream.readShort();
		            this.messageParam = stream.readString();
		            this.error = HerosComAny.ComCodeAppendParamBySplit(this.errorCode, this.messageParam, '|');
		            break;
		    }
		    return stream.currentPos();
		}
	}
}
